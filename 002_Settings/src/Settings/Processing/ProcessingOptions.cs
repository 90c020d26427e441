/*
 * Exposes one static log event through the Processing property, casting a shared object field to
 * LogEvent and giving null while it is null.
 */
using Logging;
using LogEvents;

namespace Settings.Processing {

    public class ProcessingOptions : LogTarget {

        private static object processing;

        public static LogEvent Processing {
            get {
                return (LogEvent)processing;
            }
        }
    }
}
