/*
 * Holds one monitor's effective, angular and raw DPI as (x, y) pairs, filled once in the
 * constructor by three GetDpiForMonitor calls and read-only afterward.
 */
using App.Native.Dpi;

namespace App.Dpi.Models
{
    public partial class DpiSettings
    {
        /// <summary>
        /// Reads the three kinds of DPI of one monitor.
        /// </summary>
        public DpiSettings(nint monitor)
        {
            // The same x and y locals are reused by each call, so each pair is stored before the
            // next call overwrites them.
            DpiNative.GetDpiForMonitor(monitor, MONITOR_DPI_TYPE.EffectiveDpi, out uint x, out uint y);
            EffectiveDpi = (x, y);
            DpiNative.GetDpiForMonitor(monitor, MONITOR_DPI_TYPE.AngularDpi, out x, out y);
            AngularDpi = (x, y);
            DpiNative.GetDpiForMonitor(monitor, MONITOR_DPI_TYPE.RawDpi, out x, out y);
            RawDpi = (x, y);
        }

        public (uint x, uint y) EffectiveDpi { get; }

        public (uint x, uint y) AngularDpi { get; }

        public (uint x, uint y) RawDpi { get; }
    }
}
