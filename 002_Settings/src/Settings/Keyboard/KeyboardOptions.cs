/*
 * Offers two static getters, each casting a shared static object field to LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Keyboard {

    public class KeyboardOptions : LogTarget {

        private static object bindings;
        private static object chords;

        /// <summary>
        /// A null field yields null rather than an exception.
        /// </summary>
        public static LogEvent GetKeyBindings() {
            return (LogEvent)bindings;
        }

        public static LogEvent GetKeyChords() {
            return (LogEvent)chords;
        }
    }
}
