namespace pj
{
    /// <summary>
    /// The DPI awareness kinds, in the order of the native awareness contexts
    /// (App.Native.Types.DpiAwarenessContext: Unaware is -1, UnawareGdiScaled is -5).
    /// </summary>
    public enum DefaultsSet
    {
        Invalid = 0,
        Unaware = 1,
        SystemAware = 2,
        PerMonitorAware = 3,
        PerMonitorAwareV2 = 4,
        UnawareGdiScaled = 5
    }
}
