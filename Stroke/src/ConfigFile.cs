using System;
using System.IO;

namespace Stroke
{
    /// <summary>
    /// Файл настроек VELTADEX Stroke (config.dat)
    /// </summary>
    public class ConfigFile
    {
        string configFileName;
        /// <summary>
        /// Запрашивать подтверждение перед выполнением команды
        /// </summary>
        public bool Confirmation;
        /// <summary>
        /// Блокировать экран во время разговора
        /// </summary>
        public bool LockingScreenInTimeTalk;
        /// <summary>
        /// Номер аппаратной кнопки, показывающей окно. 0 - не задана
        /// </summary>
        public uint NumberHardwareButton;

        /// <summary>
        /// Читает настройки из файла
        /// </summary>
        public ConfigFile(string fileName)
        {
            configFileName = fileName;
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            BinaryReader reader = new BinaryReader(fileStream);
            Confirmation = reader.ReadBoolean();
            LockingScreenInTimeTalk = reader.ReadBoolean();
            NumberHardwareButton = reader.ReadUInt32();
            reader.Close();
            fileStream.Close();
        }

        /// <summary>
        /// Записывает настройки в файл
        /// </summary>
        public void SaveData()
        {
            FileStream fileStream = new FileStream(configFileName, FileMode.Create, FileAccess.Write, FileShare.Write);
            BinaryWriter writer = new BinaryWriter(fileStream);
            writer.Write(Confirmation);
            writer.Write(LockingScreenInTimeTalk);
            writer.Write(NumberHardwareButton);
            writer.Close();
            fileStream.Close();
        }
    }
}
