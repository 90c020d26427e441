/*
 * Exposes one static log event through the General property, which casts a shared object field to
 * LogEvent and yields null while it is null.
 */
using Logging;
using LogEvents;

namespace Settings.Logging {

    public class LoggingOptions : LogTarget {

        private static object general;

        public static LogEvent General {
            get {
                return (LogEvent)general;
            }
        }
    }
}
