using ou;

namespace pr
{
    /// <summary>
    /// PROCESS_DPI_AWARENESS, the argument of SetProcessDpiAwareness.
    /// </summary>
    public enum PROCESS_DPI_AWARENESS
    {
        Unaware = 0,
        SystemAware = 1,
        PerMonitorAware = 2
    }
}

/// <summary>
/// MONITOR_DPI_TYPE, the kind of DPI that GetDpiForMonitor reads.
/// </summary>
public enum MONITOR_DPI_TYPE
{
    EffectiveDpi = 0,
    AngularDpi = 1,
    RawDpi = 2
}

/// <summary>
/// The MonitorEnumProc callback of EnumDisplayMonitors; returning true goes on to the next monitor.
/// </summary>
public delegate bool MonitorEnumProc(nint monitor, nint hdc, ref NativeRect rect, nint data);
