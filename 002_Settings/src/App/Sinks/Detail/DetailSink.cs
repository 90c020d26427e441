/*
 * A LogTarget whose two static LogEvent contexts are exposed through getters; Log creates one
 * instance and registers it.
 */
using ay;
using LogEvents;
using Logging;

namespace App.Sinks.Detail
{
	public class DetailSink : LogTarget
	{
		private static LogEvent primaryContext;

		private static LogEvent secondaryContext;

		public static LogEvent GetPrimaryContext() {
			return primaryContext;
		}

		public static LogEvent GetSecondaryContext() {
			return secondaryContext;
		}

		static DetailSink() {
			ResourceStrings.Initialize();
		}
	}
}
