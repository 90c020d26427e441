/*
 * A LogTarget whose single static LogEvent is read through General; Log registers one instance.
 */
using ay;
using LogEvents;
using Logging;

namespace App.Sinks.General
{
	public class GeneralSink : LogTarget
	{
		private static LogEvent general;

		public static LogEvent General {
			get {
				return general;
			}
		}

		static GeneralSink() {
			ResourceStrings.Initialize();
		}
	}
}
