using System;
using System.Runtime.InteropServices;

namespace Stroke
{
    //Структура Power Management события
    public class POWER_BROADCAST
    {
        private byte[] m_data;

        public POWER_BROADCAST(int size)
        {
            m_data = new byte[size];
        }
        public byte[] Data { get { return m_data; } }
        /// <summary>
        /// The buffer layout is read as Int32 fields in machine byte order: message at offset 0,
        /// flags at 4, length at 8, and the system power state bytes from offset 12.
        /// </summary>
        public PowerEventType Message
        {
            get { return (PowerEventType)BitConverter.ToInt32(m_data, 0); }
        }
        public PowerState Flags
        {
            get { return (PowerState)BitConverter.ToInt32(m_data, 4); }
        }
        public int Length
        {
            get { return BitConverter.ToInt32(m_data, 8); }
        }
        /// <summary>
        /// Returns a fresh copy each call. It throws if Length plus 12 goes beyond the buffer or if
        /// Length is negative.
        /// </summary>
        public byte[] SystemPowerState
        {
            get
            {
                byte[] data = new byte[Length];
                Buffer.BlockCopy(m_data, 12, data, 0, Length);
                return data;
            }
        }
    }

    /// <summary>
    /// Класс работы с функциями ОС связанными с очередями сообщений
    /// </summary>
    public class MsgQueue : IDisposable
    {
        // INTERFACES USED FOR P/INVOKE DECLARATIONS ///////////////
        // Системный вызов функции создания очереди сообщений
        [DllImport("Coredll.dll")]
        static extern IntPtr CreateMsgQueue([MarshalAs(UnmanagedType.LPWStr)]
		    string lpszName, MSGQUEUEOPTIONS lpOptions);
        // Системный вызов функции чтения сообщений из очереди
        [DllImport("Coredll.dll")]
        static extern bool ReadMsgQueue(IntPtr hMsgQ,
		    byte[] lpBuffer, int cbBufferSize, ref int lpNumberOfBytesRead,
		    int dwTimeout, ref int pdwFlags);
        // Системный вызов функции закрытия очереди
        [DllImport("Coredll.dll")]
        static extern bool CloseMsgQueue(IntPtr hMsgQ);

        // Объявление поля, хранящего дескриптор очереди сообщений
        private IntPtr _hQueue;

        // Поле хранящее параметры очереди
        private MSGQUEUEOPTIONS _mqo;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public MsgQueue()
        {
            _mqo = new MSGQUEUEOPTIONS();
            _mqo.dwSize = Marshal.SizeOf(typeof(MSGQUEUEOPTIONS));
            _mqo.dwFlags = 0;
            _mqo.bReadAccess = 1;
            // The message limit also sets how many reads Clear performs.
            _mqo.dwMaxMessages = 12;
            // Each message is capped at 100 bytes, so the 1024-byte buffer in Clear always holds
            // any message.
            _mqo.cbMaxMessage = 100;
            _hQueue = IntPtr.Zero;
            // Создание очереди с дефолтовыми параметрами, за исключением
            //   - Доступа на чтение
            //   - Максимального количества сообщений 12 (по количеству типов событий)
            _hQueue = CreateMsgQueue(null, _mqo);
        }

        /// <summary>
        /// Конструктор создания с параметрами
        /// </summary>
        /// <param name="bReadAccess">Доступ на чтение в очередь</param>
        /// <param name="dwMaxMessages">Максимальное количество сообщений в очереди</param>
        public MsgQueue(int bReadAccess, int dwMaxMessages)
        {
            _mqo = new MSGQUEUEOPTIONS();
            _mqo.dwSize = Marshal.SizeOf(typeof(MSGQUEUEOPTIONS));
            _mqo.dwFlags = 0;
            _mqo.bReadAccess = bReadAccess;
            _mqo.dwMaxMessages = dwMaxMessages;
            _mqo.cbMaxMessage = 100;
            _hQueue = IntPtr.Zero;
            // Создание безымянной очереди с заданными параметрами
            _hQueue = CreateMsgQueue(null, _mqo);
        }

        /// <summary>
        /// Функция чтения сообщений системной очереди в которую попадают сообщения об 
        /// аппаратных событиях
        /// </summary>
        /// <param name="pb">Содержимое прочитаного сообщения</param>
        public bool Read(ref POWER_BROADCAST pb)
        {
            // Объявление временных переменных
            int numBytesRead = 0;
            int pdwFlags = 0;

            // Чтение очереди сообщений до первого сообщения
            return ReadMsgQueue(_hQueue, pb.Data, pb.Data.Length, ref numBytesRead, 0, ref pdwFlags);
        }

        /// <summary>
        /// Функция очистки очереди сообщений перед закрытием
        /// </summary>
        public bool Clear()
        {
            // Буфер под получаемые данные
            POWER_BROADCAST pb = new POWER_BROADCAST(1024);
            // Объявление временных переменных
            int numBytesRead = 0;
            int pdwFlags = 0;

            // Чтение всех оставшихся в очереди сообщений
            for (int i = 0; i < _mqo.dwMaxMessages; i++)
            {
            	ReadMsgQueue(_hQueue, pb.Data, pb.Data.Length, ref numBytesRead, 0, ref pdwFlags);
            }
            return true;
        }

        // Закрытие очереди сообщений 
        private bool Close()
        {
            return CloseMsgQueue(_hQueue);
        }

        // Свойство хранящее дескриптор очереди сообщений
        public IntPtr hQueue
        {
            get { return _hQueue; }
        }
        // Свойство с параметрами очереди сообщений
        public MSGQUEUEOPTIONS mqo
        {
            get { return _mqo; }
        }
        // Реализация интерфейса IDisposable для автоматического закрытия 
        // и освобождения ресурсов
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Класс для хранения параметров очереди сообщений
        /// </summary>
        public class MSGQUEUEOPTIONS
        {
            // INSTANCE DATA /////////////////////////////////
            // Поле размера структуры
            public int dwSize;
            // Параметры очереди
            public int dwFlags;
            // Максимальное количество сообщений в очереди
            public int dwMaxMessages;
            // Размер одного сообщения в очереди
            public int cbMaxMessage;
            // Флаг доступа на чтение для процесса
            public int bReadAccess;
        }
    }

    //Возвращаемое значение при создании процесса
    [StructLayout(LayoutKind.Sequential)]
    public class ProcessInfo
    {
        public int Process;
        public int Thread;
        public int ProcessID;
        public int ThreadID;
    }
}
