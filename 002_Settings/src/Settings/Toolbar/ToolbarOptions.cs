/*
 * Offers two static getters that cast shared static object fields to LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Toolbar {

    public class ToolbarOptions : LogTarget {

        private static object history;
        private static object toolbar;

        /// <summary>
        /// A null field gives null; a field of another type throws.
        /// </summary>
        public static LogEvent GetHistory() {
            return (LogEvent)history;
        }

        public static LogEvent GetToolbar() {
            return (LogEvent)toolbar;
        }
    }
}
