/*
 * Reads keyboard state through the Win32 GetKeyState call.
 */
using System.Runtime.InteropServices;

namespace FensaNia
{
    /// <summary>
    /// 系统键盘状态
    /// </summary>
    public static class CIRInteropServices
    {
        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        /// <summary>
        /// 大写锁定是否打开（VK_CAPITAL 的切换位）
        /// </summary>
        public static bool CapsLockStatus
        {
            // The low-order bit of GetKeyState's result is the key's toggle state, so 1 means Caps
            // Lock is on.
            get { return (GetKeyState(0x14) & 1) == 1; }
        }
    }
}
