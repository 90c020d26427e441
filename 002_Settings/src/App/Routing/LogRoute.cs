/*
 * Immutable record of one routing decision made by Log.CreateRoute: whether to write to the
 * console and to the file, plus the event and level stamped on entries. Write passes it to
 * Log.WriteRouted, which uses these flags rather than the global ones.
 */
using System.Runtime.CompilerServices;

using App.Logging;
using ay;
using LogEvents;

namespace App.Routing
{ 
	public readonly partial struct LogRoute
	{
		private readonly bool allowToDisplay;

		private readonly bool allowToLog;

		private readonly LogEvent essenceOfLoggingEvent;

		private readonly Log.LogLevel messageSourceLogLevel;

		public LogRoute(bool allowToDisplay, bool allowToLog, LogEvent essenceOfLoggingEvent, Log.LogLevel messageSourceLogLevel) {
			this.allowToDisplay = allowToDisplay;
			this.allowToLog = allowToLog;
			this.essenceOfLoggingEvent = essenceOfLoggingEvent;
			this.messageSourceLogLevel = messageSourceLogLevel;
		}

		public bool IsWriteEnabled() {
			if (!allowToDisplay) {
				return allowToLog;
			}

			return true;
		}

		public bool IsConsoleEnabled() {
			return allowToDisplay;
		}

		public bool IsFileEnabled() {
			return allowToLog;
		}

		public LogEvent GetSource() {
			return essenceOfLoggingEvent;
		}

		public Log.LogLevel GetLevel() {
			return messageSourceLogLevel;
		}

		/// <summary>
		/// The caller attributes capture the call site of Write itself, and those values are passed
		/// on unchanged.
		/// </summary>
		public void Write(string strMessage, [CallerFilePath] string strCallingFilePath = "", [CallerMemberName] string strCallingMemberName = "",
			[CallerLineNumber] int callerLineNumber = 0) {
			Log.WriteRouted(strMessage, this, strCallingFilePath, strCallingMemberName, callerLineNumber);
		}

		static LogRoute() {
			ResourceStrings.Initialize();
		}
	}
}
