/*
 * Keeps three log events in static object fields shared by every instance, each read through a
 * getter that casts it to LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Export {

    public class ExportOptions : LogTarget {

        private static object format;
        private static object encoding;
        private static object filters;

        /// <summary>
        /// A null field gives null here rather than an exception.
        /// </summary>
        public static LogEvent GetExportFormat() {
            return (LogEvent)format;
        }

        public static LogEvent GetExportFilters() {
            return (LogEvent)filters;
        }

        public static LogEvent GetExportEncoding() {
            return (LogEvent)encoding;
        }
    }
}
