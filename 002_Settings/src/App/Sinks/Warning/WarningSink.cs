/*
 * A LogTarget with one static LogEvent context, read via GetContext; Log registers one instance.
 */
using ay;
using LogEvents;
using Logging;

namespace App.Sinks.Warning
{
	public class WarningSink : LogTarget
	{
		private static LogEvent context;

		public static LogEvent GetContext() {
			return context;
		}

		static WarningSink() {
			ResourceStrings.Initialize();
		}
	}
}
