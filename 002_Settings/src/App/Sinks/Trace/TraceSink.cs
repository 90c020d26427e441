/*
 * A LogTarget with one static LogEvent context; Log registers one instance.
 */
using ay;
using LogEvents;
using Logging;

namespace App.Sinks.Trace
{
	public class TraceSink : LogTarget
	{
		private static LogEvent context;

		public static LogEvent GetContext() {
			return context;
		}

		static TraceSink() {
			ResourceStrings.Initialize();
		}
	}
}
