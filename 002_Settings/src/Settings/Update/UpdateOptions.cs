/*
 * Exposes one static log event, the shared channel field cast to LogEvent, or null while it is
 * null.
 */
using Logging;
using LogEvents;

namespace Settings.Update {

    public class UpdateOptions : LogTarget {

        private static object channel;

        public static LogEvent GetUpdateChannel() {
            return (LogEvent)channel;
        }
    }
}
