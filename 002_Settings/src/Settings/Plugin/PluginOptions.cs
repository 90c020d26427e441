/*
 * Exposes one static log event, the shared pluginList field cast to LogEvent, or null while it is
 * null.
 */
using Logging;
using LogEvents;

namespace Settings.Plugin {

    public class PluginOptions : LogTarget {

        private static object pluginList;

        public static LogEvent GetPluginList() {
            return (LogEvent)pluginList;
        }
    }
}
