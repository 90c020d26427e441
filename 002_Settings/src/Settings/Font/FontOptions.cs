/*
 * Offers static getters for three log events kept as object fields shared across instances.
 */
using Logging;
using LogEvents;

namespace Settings.Font {

    public class FontOptions : LogTarget {

        private static object panels;
        private static object fonts;
        private static object tabs;

        /// <summary>
        /// The cast returns null for a null field and throws InvalidCastException for a
        /// non-LogEvent value.
        /// </summary>
        public static LogEvent GetPanels() {
            return (LogEvent)panels;
        }

        public static LogEvent GetFonts() {
            return (LogEvent)fonts;
        }

        public static LogEvent GetTabs() {
            return (LogEvent)tabs;
        }
    }
}
