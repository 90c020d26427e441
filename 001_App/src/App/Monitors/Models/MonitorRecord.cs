using System;
using App.Dpi.Models;
using App.Native.Monitor;

namespace App.Monitors.Models
{
    /// <summary>
    ///     Represents information about a physical monitor.
    /// </summary>
    public class MonitorRecord
    {
        /// <summary>
        /// The handle, info and settings are set once in the constructor and never changed.
        /// </summary>
        private readonly nint handle;

        private readonly NativeMonitor.MonitorInfo info;

        /// <summary>
        /// This is null when the monitors were listed without DPI values.
        /// </summary>
        private readonly DpiSettings settings;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="handle">Monitor handle.</param>
        /// <param name="info">Monitor info.</param>
        /// <param name="settings">Monitor DPI.</param>
        public MonitorRecord(nint handle, NativeMonitor.MonitorInfo info, DpiSettings settings)
        {
            this.handle = handle;
            this.info = info;
            this.settings = settings;
        }

        public nint GetHandle()
        {
            return handle;
        }

        public NativeMonitor.MonitorInfo GetInfo()
        {
            return info;
        }

        /// <summary>
        /// Returns null when the monitors were listed without DPI values.
        /// </summary>
        public DpiSettings GetSettings()
        {
            return settings;
        }
    }
}
