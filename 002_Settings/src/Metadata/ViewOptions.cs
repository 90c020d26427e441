using Logging;
using LogEvents;

namespace Metadata {

    /// <summary>
    /// Log categories for the view settings: zoom, layout, cursor and margin.
    /// </summary>
    public class ViewOptions : LogTarget {

        private static object zoom;
        private static object layout;
        private static object cursor;
        private static object margin;

        /// <summary>
        /// Each getter casts its stored object to LogEvent.
        /// </summary>
        public static LogEvent GetZoom() {
            return (LogEvent)zoom;
        }

        public static LogEvent GetLayout() {
            return (LogEvent)layout;
        }

        public static LogEvent GetCursor() {
            return (LogEvent)cursor;
        }

        public static LogEvent GetMargin() {
            return (LogEvent)margin;
        }
    }
}
