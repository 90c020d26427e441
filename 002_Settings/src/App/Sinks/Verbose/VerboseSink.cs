/*
 * A LogTarget whose two static LogEvent contexts are exposed through getters; Log creates one
 * instance and registers it.
 */
using ay;
using LogEvents;
using Logging;

namespace App.Sinks.Verbose
{
	public class VerboseSink : LogTarget
	{
		private static LogEvent primaryContext;

		private static LogEvent secondaryContext;

		public static LogEvent GetPrimaryContext() {
			return primaryContext;
		}

		public static LogEvent GetSecondaryContext() {
			return secondaryContext;
		}

		static VerboseSink() {
			ResourceStrings.Initialize();
		}
	}
}
