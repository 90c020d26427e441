/*
 * P/Invoke declarations for the Shcore and user32 functions that read and set DPI awareness and
 * per-monitor DPI.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using App.Native.Types;

namespace App.Native.Dpi
{
    public static partial class DpiNative
    {
        /// <summary>
        /// Returns an HRESULT as int.
        /// </summary>
        [DllImport("Shcore.dll", SetLastError = true)]
        public static extern int SetProcessDpiAwareness(pr.PROCESS_DPI_AWARENESS value);
        
        /// <summary>
        /// Returns an HRESULT and fills dpiX and dpiY for the requested DPI kind.
        /// </summary>
        [SecurityCritical]
        [DllImport("Shcore.dll", SetLastError = true)]
        public static extern uint GetDpiForMonitor(IntPtr hMonitor, MONITOR_DPI_TYPE dpiType, out uint dpiX, out uint dpiY);
        
        /// <summary>
        /// The returned handle is marshalled directly into DpiAwarenessContext, whose only field is
        /// a pointer-sized handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern DpiAwarenessContext GetDpiAwarenessContextForProcess(IntPtr hProcess);
        
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SetProcessDpiAwarenessContext(int value);
        
        [SecurityCritical]
        [DllImport("user32.dll")]
        public static extern DpiAwarenessContext GetThreadDpiAwarenessContext();
        
        [DllImport("user32.dll")]
        public static extern int GetAwarenessFromDpiAwarenessContext(IntPtr dpiAwarenessContext);
        
        [DllImport("user32.dll")]
        [SecurityCritical]
        public static extern DpiAwarenessContext SetThreadDpiAwarenessContext(IntPtr dpiContext);
        
        /// <summary>
        /// Compares two contexts by their awareness rather than by handle value; the
        /// DpiAwarenessContext == and != operators call it.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool AreDpiAwarenessContextsEqual(IntPtr dpiContextA, IntPtr dpiContextB);
    }
}
