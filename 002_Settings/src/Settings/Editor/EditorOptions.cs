/*
 * Exposes three static log event fields shared by all instances; each getter casts its field to
 * LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Editor {

    public class EditorOptions : LogTarget {

        private static object grid;
        private static object ruler;
        private static object tooltips;

        /// <summary>
        /// Yields null while the field is null and throws InvalidCastException if it holds another
        /// type.
        /// </summary>
        public static LogEvent GetGrid() {
            return (LogEvent)grid;
        }

        public static LogEvent GetRuler() {
            return (LogEvent)ruler;
        }

        public static LogEvent GetTooltips() {
            return (LogEvent)tooltips;
        }
    }
}
