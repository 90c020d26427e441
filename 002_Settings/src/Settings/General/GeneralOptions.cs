/*
 * Exposes three static log events, one through the General property and two through getters, each
 * casting its shared object field to LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.General {

    public class GeneralOptions : LogTarget {

        private static object general;
        private static object paths;
        private static object startupChoice;

        /// <summary>
        /// Uses the same cast as the getters, so a null field reads as null.
        /// </summary>
        public static LogEvent General {
            get {
                return (LogEvent)general;
            }
        }

        public static LogEvent GetStartupChoice() {
            return (LogEvent)startupChoice;
        }

        public static LogEvent GetPaths() {
            return (LogEvent)paths;
        }
    }
}
