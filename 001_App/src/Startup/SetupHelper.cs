/*
 * Static helper whose type initializer runs the resource string setup.
 */
namespace Startup
{
    static class SetupHelper
    {
        static SetupHelper()
        {
            EnsureInitialized();
        }

        internal static void EnsureInitialized() =>
            Resources3.ResourceStrings.xhr();
    }
}
