/*
 * Offers three static getters, each casting one static object field shared across instances to
 * LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Search {

    public class SearchOptions : LogTarget {

        private static object scope;
        private static object searchCase;
        private static object wrap;

        /// <summary>
        /// Returns null while the field is null; a non-LogEvent value throws InvalidCastException.
        /// </summary>
        public static LogEvent GetSearchScope() {
            return (LogEvent)scope;
        }

        public static LogEvent GetSearchCase() {
            return (LogEvent)searchCase;
        }

        public static LogEvent GetSearchWrap() {
            return (LogEvent)wrap;
        }
    }
}
