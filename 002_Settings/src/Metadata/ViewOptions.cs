/*
 * Holds four log events in static fields, so each new instance replaces them. The static getters
 * return the most recent instance's events, or null before any is built.
 */
using Logging;
using LogEvents;

namespace Metadata {

    public class ViewOptions : LogTarget {

        private static object zoom;
        private static object layout;
        private static object cursor;
        private static object margin;

        /// <summary>
        /// Log builds the one instance, which makes the four events and lists them as its entries.
        /// </summary>
        public ViewOptions() {
            zoom = new LogEvent("Zoom", "Zoom", this);
            layout = new LogEvent("Layout", "Layout", this);
            cursor = new LogEvent("Cursor", "Cursor", this);
            margin = new LogEvent("Margin", "Margin", this);
            // Each event gets this instance as its third argument and is then registered through
            // the inherited AddEntry.
            AddEntry((LogEvent)zoom);
            AddEntry((LogEvent)layout);
            AddEntry((LogEvent)cursor);
            AddEntry((LogEvent)margin);
        }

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
