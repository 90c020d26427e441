/*
 * Offers five static getters, each casting one static object field shared by all instances to
 * LogEvent; the getters do not follow the fields' declared order.
 */
using Logging;
using LogEvents;

namespace Settings.Network {

    public class NetworkOptions : LogTarget {

        private static object proxyHost;
        private static object proxyPort;
        private static object timeouts;
        private static object retries;
        private static object cookies;

        /// <summary>
        /// Reading does no lookup or creation, so a null field yields null and a value of another
        /// type throws InvalidCastException.
        /// </summary>
        public static LogEvent GetRetries() {
            return (LogEvent)retries;
        }

        public static LogEvent GetCookies() {
            return (LogEvent)cookies;
        }

        public static LogEvent GetProxyHost() {
            return (LogEvent)proxyHost;
        }

        public static LogEvent GetProxyPort() {
            return (LogEvent)proxyPort;
        }

        public static LogEvent GetTimeouts() {
            return (LogEvent)timeouts;
        }
    }
}
