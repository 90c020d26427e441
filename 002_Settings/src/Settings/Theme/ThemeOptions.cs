/*
 * Offers two static getters, each casting a static object field shared by all instances to
 * LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Theme {

    public class ThemeOptions : LogTarget {

        private static object themeName;
        private static object accent;

        /// <summary>
        /// A null field returns null.
        /// </summary>
        public static LogEvent GetThemeName() {
            return (LogEvent)themeName;
        }

        public static LogEvent GetThemeAccent() {
            return (LogEvent)accent;
        }
    }
}
