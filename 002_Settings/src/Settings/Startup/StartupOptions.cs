/*
 * Exposes one static log event through the General property, casting a shared object field to
 * LogEvent or giving null while it is null.
 */
using Logging;
using LogEvents;

namespace Settings.Startup {

    public class StartupOptions : LogTarget {

        private static object general;

        public static LogEvent General {
            get {
                return (LogEvent)general;
            }
        }
    }
}
