/*
 * Offers eight static getters, one per static object field, and each casts its field to LogEvent
 * on every call. The fields are static, so all instances share one value.
 */
using Logging;
using LogEvents;

namespace Settings.Render {

    public class RenderOptions : LogTarget {

        /// <summary>
        /// These are declared as object rather than LogEvent, which is why every getter needs its
        /// cast.
        /// </summary>
        private static object quality;
        private static object antialias;
        private static object gamma;
        private static object scaling;
        private static object shadows;
        private static object reflections;
        private static object filtering;
        private static object caching;

        /// <summary>
        /// Getters hold no state of their own: a null field reads as null, and a value that is not
        /// a LogEvent throws InvalidCastException at the call.
        /// </summary>
        public static LogEvent GetQuality() {
            return (LogEvent)quality;
        }

        public static LogEvent GetAntialias() {
            return (LogEvent)antialias;
        }

        public static LogEvent GetGamma() {
            return (LogEvent)gamma;
        }

        public static LogEvent GetScaling() {
            return (LogEvent)scaling;
        }

        public static LogEvent GetShadows() {
            return (LogEvent)shadows;
        }

        public static LogEvent GetReflections() {
            return (LogEvent)reflections;
        }

        public static LogEvent GetFiltering() {
            return (LogEvent)filtering;
        }

        public static LogEvent GetCaching() {
            return (LogEvent)caching;
        }
    }
}
