/*
 * Sends a string to another client's window as a WM_COPYDATA message. The target is found either
 * by window title or by process name. The struct layout matches the Win32 COPYDATASTRUCT, and
 * lpData is marshalled as a UTF-16 string.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace FensaNia
{
    /// <summary>
    /// Admin、Designer、Monitor 之间以 WM_COPYDATA 互发消息（仅 Windows）。接收方在窗口过程中把 lParam 还原为 CopyDataStruct。
    /// </summary>
    public static class ProcessMessager
    {
        public const int WM_COPYDATA = 0x4A;

        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            /// <summary>
            /// Byte count of lpData, including its terminating null.
            /// </summary>
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        private static extern IntPtr SendCopyData(IntPtr hWnd, int msg, IntPtr wParam, ref CopyDataStruct lParam);

        /// <summary>
        /// 发给标题为 title 的窗口
        /// </summary>
        public static void SendMessage(string title, string message)
        {
            // A null class name lets FindWindow match any window class whose title equals title.
            Send(FindWindow(null, title), message);
        }

        /// <summary>
        /// 发给名为 processName 的进程的主窗口
        /// </summary>
        public static void SendMessageByProcess(string processName, string message)
        {
            // Every process with that name receives the message, not just the first.
            foreach (Process p in Process.GetProcessesByName(processName))
                Send(p.MainWindowHandle, message);
        }

        private static void Send(IntPtr hWnd, string message)
        {
            // UTF-16 uses 2 bytes per character plus a 2-byte terminator: "abc" gives (3 + 1) * 2
            // = 8. dwData stays zero.
            CopyDataStruct cds = new CopyDataStruct { lpData = message, cbData = (message.Length + 1) * 2 };
            SendCopyData(hWnd, WM_COPYDATA, IntPtr.Zero, ref cds);
        }
    }
}
