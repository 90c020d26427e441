/*
 * Offers two static getters that cast shared static object fields to LogEvent.
 */
using Logging;
using LogEvents;

namespace Settings.Spelling {

    public class SpellingOptions : LogTarget {

        private static object language;
        private static object dictionary;

        /// <summary>
        /// Gives null while the field is null.
        /// </summary>
        public static LogEvent GetSpellLanguage() {
            return (LogEvent)language;
        }

        public static LogEvent GetSpellDictionary() {
            return (LogEvent)dictionary;
        }
    }
}
