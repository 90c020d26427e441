using ou;

namespace pr
{
    /// <summary>
    /// PROCESS_DPI_AWARENESS, the argument of SetProcessDpiAwareness.
    /// </summary>
    public enum alo
    {
        Unaware = 0,
        SystemAware = 1,
        PerMonitorAware = 2
    }
}

/// <summary>
/// MONITOR_DPI_TYPE, the kind of DPI that GetDpiForMonitor reads.
/// </summary>
public enum alm
{
    EffectiveDpi = 0,
    AngularDpi = 1,
    RawDpi = 2
}

/// <summary>
/// The MonitorEnumProc callback of EnumDisplayMonitors; returning true goes on to the next monitor.
/// </summary>
public delegate bool alq(nint monitor, nint hdc, ref NativeRect rect, nint data);
