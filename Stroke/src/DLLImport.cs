/*
 * Declares the native entry points and constants the program calls through P/Invoke. These are a
 * recognition engine in Dragon_engine.dll and Windows CE system calls in Coredll.dll for windows,
 * waits, mutexes, processes and power notifications. The constants and the two flag enums supply
 * the numeric arguments those calls expect, so callers pass named values rather than raw numbers.
 */
using System;
using System.Runtime.InteropServices;


namespace Stroke
{
    /// <summary>
    /// Holds only constants and extern declarations. No import sets SetLastError, so
    /// Marshal.GetLastWin32Error is not filled in after any of these calls.
    /// </summary>
    public static class SystemCall
    {
        public const uint WM_CLOSE = 0x0010;
        /// <summary>
        /// WaitForSingleObject returns this value when the handle it waits on is signaled.
        /// WaitForMultipleObjects returns it plus the index of the signaled handle.
        /// </summary>
        public const int WAIT_OBJECT_0 = 0;
        /// <summary>
        /// The native timeout is a 32-bit DWORD; keep the managed declarations and this value in
        /// agreement.
        /// </summary>
        public const uint INFINITE = 0xFFFFFFFF;
        /// <summary>
        /// These are the nCmdShow values for ShowWindow. StrokeLogic passes SW_HIDE to hide the
        /// sender window once it has started an action.
        /// </summary>
        public const int SW_HIDE = 0;
        public const int SW_SHOWNORMAL = 1;
        public const int SW_SHOW = 5;
        public const int SW_SHOWNA = 8;
        /// <summary>
        /// These are the uCmd relations for GetWindow. GetWindow declares uCmd as uint, so these
        /// int constants need a cast at the call.
        /// </summary>
        public const int GW_HWNDFIRST = 0;
        public const int GW_HWNDLAST = 1;
        public const int GW_HWNDNEXT = 2;
        public const int GW_HWNDPREV = 3;
        public const int GW_OWNER = 4;
        public const int GW_CHILD = 5;
        public const int GW_MAX = 5;

        [DllImport("Dragon_engine.dll")]
        public static extern void Begin();
        /// <summary>
        /// The three ref parameters go to the native side as pointers to 16-bit values. The data
        /// array goes as a pointer to its first Int16. No separate count is passed for data, so
        /// strokeLength is the only length argument.
        /// </summary>
        [DllImport("Dragon_engine.dll")]
        public static extern bool EXP_SaveEtalon(
                [In]
                ref UInt16 strokeLength,

                [In]
                ref Int16 coordBeginStrokeX,
                [In]
                ref Int16 coordBeginStrokeY,
                [In]
                Int16[] data,

                string name);

        /// <summary>
        /// pFlags receives the current state as PowerState bits. Length gives the size of pBuffer
        /// in characters.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern int GetSystemPowerState([MarshalAs(UnmanagedType.LPWStr)] string pBuffer, int Length, ref int pFlags);

        /// <summary>
        /// Flags is a combination of PowerEventType bits. The returned handle is the one
        /// StopPowerNotifications takes, and IntPtr.Zero means the request failed.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern IntPtr RequestPowerNotifications(IntPtr hMsgQ, PowerEventType Flags);
        [DllImport("Coredll.dll")]
        public static extern bool StopPowerNotifications(IntPtr h);

        [DllImport("Coredll.dll")]
        public static extern int CloseHandle(IntPtr hHandle);
        /// <summary>
        /// The ref passes the address of one IntPtr, and the native side reads nCount consecutive
        /// handles starting at that address.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern int WaitForMultipleObjects(int nCount, ref IntPtr lpHandles, bool fWaitAll, uint dwMilliseconds);
        [DllImport("Coredll.dll")]
        public static extern int WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("Coredll.dll")]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("Coredll.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("Coredll.dll")]
        public static extern bool SetWindowText(IntPtr hWnd, string lpString);

        [DllImport("Coredll.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("Coredll.dll")]
        public static extern bool DestroyWindow(IntPtr hWnd);

        [DllImport("Coredll.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("Coredll.dll")]
        public static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// lpMutexAttributes is declared as an int where the native side takes a pointer, so
        /// passing 0 gives it a null pointer.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern IntPtr CreateMutex(int lpMutexAttributes, bool bInitialOwner, string lpName);

        [DllImport("Coredll.dll")]
        public static extern bool ReleaseMutex(IntPtr hMutex);

        /// <summary>
        /// When Msg is WM_CLOSE, the target window is asked to close. The int result is whatever
        /// that window's procedure returns.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// bArray sits in the startup-info position of the native signature, and oProc receives the
        /// new process and thread handles. A nonzero result means the process was created.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern int CreateProcess(string strImageName,
                string strCmdLine,
                IntPtr pProcessAttributes,
                IntPtr pThreadAttributes,
                int bInheritsHandle,
                int wCreationFlags,
                IntPtr pEnvironment,
                IntPtr pCurrentDir,
                byte[] bArray,
                ProcessInfo oProc);
    }
    /// <summary>
    /// These are bit flags for RequestPowerNotifications; combine them with | to request several
    /// kinds of notification at once.
    /// </summary>
    [Flags]
    public enum PowerEventType
    {
        PBT_TRANSITION = 0x00000001,
        PBT_RESUME = 0x00000002,
        PBT_POWERSTATUSCHANGE = 0x00000004,
        PBT_POWERINFOCHANGE = 0x00000008,
        PBT_SUSPENDKEYPRESSED = 0x00000100,
        PBT_OEMBASE = 0x00010000
    }

    /// <summary>
    /// These are the bits reported through pFlags of GetSystemPowerState. Several can be set
    /// together, so test them with &amp; rather than ==.
    /// </summary>
    [Flags]
    public enum PowerState
    {
        POWER_STATE_ON = 0x00010000, // System is on
        POWER_STATE_OFF = 0x00020000, // Off but powered (having standby power)
        POWER_STATE_CRITICAL = 0x00040000, // Off and Critical (standby power low)
        POWER_STATE_BOOT = 0x00080000, // Just between on and off, for startup
        POWER_STATE_IDLE = 0x00100000, // Working, but in an idle state (screen off etc)
        POWER_STATE_SUSPEND = 0x00200000, // Suspended (on but inactive)
        POWER_STATE_UNATTENDED = 0x00400000, // Screen off.. system might still work
        POWER_STATE_RESET = 0x00800000, // Resetting
        POWER_STATE_USERIDLE = 0x01000000, // Going into an idle state due to inactivity
        POWER_STATE_BACKLIGHTON = 0x02000000, // Backlight came on
        POWER_STATE_PASSWORD = 0x10000000 // screen finished powering on, and password required
    }
}
