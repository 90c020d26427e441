/*
 * Exposes two static log events, one as the General property and one through GetCertificates, each
 * casting a shared object field.
 */
using Logging;
using LogEvents;

namespace Settings.Security {

    public class SecurityOptions : LogTarget {

        private static object general;
        private static object certificates;

        /// <summary>
        /// A null field reads as null here.
        /// </summary>
        public static LogEvent General {
            get {
                return (LogEvent)general;
            }
        }

        public static LogEvent GetCertificates() {
            return (LogEvent)certificates;
        }
    }
}
