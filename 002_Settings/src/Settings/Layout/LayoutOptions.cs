/*
 * Exposes three static log events, one as the General property and two through getters, each
 * casting a static object field shared by all instances.
 */
using Logging;
using LogEvents;

namespace Settings.Layout {

    public class LayoutOptions : LogTarget {

        private static object general;
        private static object grid;
        private static object panes;

        public static LogEvent General {
            get {
                return (LogEvent)general;
            }
        }

        /// <summary>
        /// A null field returns null; any non-LogEvent value throws InvalidCastException.
        /// </summary>
        public static LogEvent GetLayoutGrid() {
            return (LogEvent)grid;
        }

        public static LogEvent GetLayoutPanes() {
            return (LogEvent)panes;
        }
    }
}
