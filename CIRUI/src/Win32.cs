/*
 * Wraps user32 GetCursorPos, which fills the passed POINT with the cursor's screen coordinates and
 * returns success.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace CIRUI
{
    public static class Win32
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCursorPos(ref POINT point);
 
        // member struct defined
        public struct POINT
        {
            public int X;
            public int Y;
        }
    }
}
