/*
 * Exposes three static log events as read-only properties, each casting a static object field
 * shared by all instances to LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Graphics {

    public class GraphicsOptions : LogTarget {

        private static object general;
        private static object direct2D;
        private static object gdi;

        /// <summary>
        /// Each read repeats the cast, so a null field gives null and a field of another type
        /// throws InvalidCastException.
        /// </summary>
        public static LogEvent General {
            get {
                return (LogEvent)general;
            }
        }

        public static LogEvent Direct2D {
            get {
                return (LogEvent)direct2D;
            }
        }

        public static LogEvent GDI {
            get {
                return (LogEvent)gdi;
            }
        }
    }
}
