/*
 * Translates between the DefaultsSet enumeration and native DpiAwarenessContext handles, and
 * reports the DPI awareness of the current process or thread. Readings from DpiNative are mapped
 * back through FromContext, and ToContext goes the other way for callers that set a thread's
 * awareness. Display names come from ResourceStrings.xhw lookups.
 */
using System;
using System.Diagnostics;
using App.Native.Dpi;
using App.Native.Types;
using pj;
using Resources3;

namespace App.Dpi
{
    public abstract class DpiAwarenessHelper
    {
        /// <summary>
        /// Runs once before any member of the class is first used, so ResourceStrings.xhr is called
        /// before any xhw lookup below.
        /// </summary>
        static DpiAwarenessHelper()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Passes the current process's handle to GetDpiAwarenessContextForProcess and maps the
        /// returned context through FromContext.
        /// </summary>
        public static DefaultsSet CurrentProcessAwareness()
        {
            return FromContext(DpiNative.GetDpiAwarenessContextForProcess(GetProcessHandle(Process.GetCurrentProcess())));
        }

        public static DefaultsSet ThreadAwareness()
        {
            return FromContext(DpiNative.GetThreadDpiAwarenessContext());
        }

        public static string AwarenessName(DefaultsSet awareness)
        {
            // Only the six listed values have names; any other integer cast to DefaultsSet throws
            // ArgumentOutOfRangeException.
            switch (awareness)
            {
                case DefaultsSet.Invalid:           { return ResourceStrings.xhw(235598); }
                case DefaultsSet.Unaware:           { return ResourceStrings.xhw(235636); }
                case DefaultsSet.SystemAware:       { return ResourceStrings.xhw(235654); }
                case DefaultsSet.PerMonitorAware:   { return ResourceStrings.xhw(235670); }
                case DefaultsSet.PerMonitorAwareV2: { return ResourceStrings.xhw(235706); }
                case DefaultsSet.UnawareGdiScaled:  { return ResourceStrings.xhw(235742); }
                default:                            { throw new ArgumentOutOfRangeException(ResourceStrings.xhw(235796), awareness, null); }
            }
        }

        internal static DpiAwarenessContext ToContext(DefaultsSet awareness)
        {
            // Maps each of the same six values to its predefined context; any other value throws,
            // as in AwarenessName.
            switch (awareness)
            {
                case DefaultsSet.Invalid:           { return DpiAwarenessContext.Invalid; }
                case DefaultsSet.Unaware:           { return DpiAwarenessContext.Unaware; }
                case DefaultsSet.SystemAware:       { return DpiAwarenessContext.SystemAware; }
                case DefaultsSet.PerMonitorAware:   { return DpiAwarenessContext.PerMonitorAware; }
                case DefaultsSet.PerMonitorAwareV2: { return DpiAwarenessContext.PerMonitorAwareV2; }
                case DefaultsSet.UnawareGdiScaled:  { return DpiAwarenessContext.UnawareGdiScaled; }
                default:                            { throw new ArgumentOutOfRangeException(ResourceStrings.xhw(235796), awareness, null); }
            }
        }

        /// <summary>
        /// Each test uses the (nint, DpiAwarenessContext) operator, so it asks
        /// AreDpiAwarenessContextsEqual instead of comparing raw handle values; a context matching
        /// none of the five yields Invalid.
        /// </summary>
        private static DefaultsSet FromContext(DpiAwarenessContext context)
        {
            if (context == DpiAwarenessContext.Unaware) return DefaultsSet.Unaware;
            if (context == DpiAwarenessContext.SystemAware) return DefaultsSet.SystemAware;
            if (context == DpiAwarenessContext.PerMonitorAware) return DefaultsSet.PerMonitorAware;
            if (context == DpiAwarenessContext.PerMonitorAwareV2) return DefaultsSet.PerMonitorAwareV2;
            if (context == DpiAwarenessContext.UnawareGdiScaled) return DefaultsSet.UnawareGdiScaled;
            return DefaultsSet.Invalid;
        }

        /// <summary>
        /// The argument must be a Process; any other object fails the cast with
        /// InvalidCastException.
        /// </summary>
        internal static nint GetProcessHandle(object process)
        {
            return ((Process)process).Handle;
        }
    }
}
