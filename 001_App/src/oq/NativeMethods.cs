using System;
using System.Runtime.InteropServices;
using ou;

namespace oq
{
    /// <summary>
    /// The window functions of user32 that the pin button uses.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        public static extern bool wrt(HandleRef hWnd, out NativeRect rect);

        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        public static extern IntPtr wru(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        public static extern int wrv(IntPtr hWnd, IntPtr hDC);
    }
}
