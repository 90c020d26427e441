/*
 * Offers three static getters, each casting a static object field shared by all instances to
 * LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Print {

    public class PrintOptions : LogTarget {

        private static object margins;
        private static object headers;
        private static object footers;

        /// <summary>
        /// A null field gives null; a value that is not a LogEvent throws InvalidCastException.
        /// </summary>
        public static LogEvent GetPrintMargins() {
            return (LogEvent)margins;
        }

        public static LogEvent GetPrintHeaders() {
            return (LogEvent)headers;
        }

        public static LogEvent GetPrintFooters() {
            return (LogEvent)footers;
        }
    }
}
