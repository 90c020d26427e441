using System;
using System.Runtime.InteropServices;
using ou;

namespace App.Native.Monitor
{
    public partial class NativeMonitor
    {
        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(nint hMonitor, ref NativeMonitor.MonitorInfo info);

        [DllImport("user32.dll")]
        public static extern bool EnumDisplayMonitors(nint hdc, nint clip, MonitorEnumProc callback, nint data);

        /// <summary>
        ///     MONITORINFO structure
        /// </summary>
        public struct MonitorInfo
        {
            /// <summary>
            /// Must be set to the structure size before GetMonitorInfo is called.
            /// </summary>
            public uint Size;

            /// <summary>
            /// The full monitor area, in coordinates that depend on the calling thread's awareness.
            /// </summary>
            public NativeRect Monitor;

            /// <summary>
            /// The monitor area minus the space reserved for elements such as the taskbar.
            /// </summary>
            public NativeRect WorkArea;

            /// <summary>
            ///     The attributes of the display monitor. 
            ///     
            ///     This member can be the following value:
            ///        1 : MONITORINFOF_PRIMARY
            /// </summary>
            public uint Flags;
        }
    }
}
