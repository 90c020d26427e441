/*
 * A LogTarget with one static LogEvent context; Log registers one instance.
 */
using ay;
using LogEvents;
using Logging;

namespace App.Sinks.Info
{
	public class InfoSink : LogTarget
	{
		private static LogEvent context;

		public static LogEvent GetContext() {
			return context;
		}

		static InfoSink() {
			ResourceStrings.Initialize();
		}
	}
}
