using System;
using System.Runtime.InteropServices;

namespace FensaNia
{
    /// <summary>
    /// 窗口操作（仅 Windows）
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// 把另一个程序的窗口切到前台（fAltTab 为 true 时如同 Alt+Tab 切换，最小化的窗口会被还原）
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);
    }
}
