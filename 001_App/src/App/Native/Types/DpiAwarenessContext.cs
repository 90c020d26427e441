/*
 * Wraps a DPI_AWARENESS_CONTEXT handle with implicit conversions to and from nint, so it can be
 * passed to and returned from DpiNative calls and compared with the predefined contexts.
 */
using System;
using App.Native.Dpi;

namespace App.Native.Types
{
    /// <summary>
    ///     Minimal implementation of DPI_AWARENESS_CONTEXT.
    /// </summary>
    public struct DpiAwarenessContext
    {
        private nint handle;

        public static readonly DpiAwarenessContext Invalid = IntPtr.Zero;

        /// <summary>
        /// Values -1 to -5 are the Windows DPI_AWARENESS_CONTEXT pseudo-handles; each is built
        /// through the implicit nint conversion.
        /// </summary>
        public static readonly DpiAwarenessContext Unaware = new IntPtr(-1);

        public static readonly DpiAwarenessContext SystemAware = new IntPtr(-2);

        public static readonly DpiAwarenessContext PerMonitorAware = new IntPtr(-3);

        public static readonly DpiAwarenessContext PerMonitorAwareV2 = new IntPtr(-4);

        public static readonly DpiAwarenessContext UnawareGdiScaled = new IntPtr(-5);

        /// <summary>
        /// Declared after the five fields it lists, so static initialisation in textual order fills
        /// it with their set values; Invalid is left out.
        /// </summary>
        public static DpiAwarenessContext[] All = new DpiAwarenessContext[] { Unaware, SystemAware, PerMonitorAware, PerMonitorAwareV2, UnawareGdiScaled };

        private DpiAwarenessContext(nint handle)
        {
            this.handle = handle;
        }

        /// <summary>
        ///     Cast IntPtr to DPI awareness context.
        /// </summary>
        public static implicit operator DpiAwarenessContext(nint handle)
        {
            return new DpiAwarenessContext(handle);
        }

        /// <summary>
        ///     Cast DPI awareness context to IntPtr.
        /// </summary>
        public static implicit operator nint(DpiAwarenessContext context)
        {
            return context.handle;
        }

        /// <summary>
        /// Declared only with nint on the left; comparing two contexts converts the left one
        /// implicitly, and the test goes through the native call.
        /// </summary>
        public static bool operator ==(nint handle, DpiAwarenessContext context)
        {
            return DpiNative.AreDpiAwarenessContextsEqual(handle, context);
        }

        public static bool operator !=(nint handle, DpiAwarenessContext context)
        {
            return !DpiNative.AreDpiAwarenessContextsEqual(handle, context);
        }

        /// <summary>
        /// Uses ValueType equality on the stored handle, so it can disagree with ==, which asks the
        /// system.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
