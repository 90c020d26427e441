/*
 * Returns its one static log event cast to LogEvent, or null while the field is null.
 */
using Logging;
using LogEvents;

namespace Settings.Color {

    public class ColorOptions : LogTarget {

        private static object colors;

        public static LogEvent GetColors() {
            return (LogEvent)colors;
        }
    }
}
