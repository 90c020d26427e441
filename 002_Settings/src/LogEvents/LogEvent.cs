/*
 * Holds one log entry's source text, message and target category, plus a file level and a console
 * level that can be changed after construction while the texts and target stay fixed.
 */
using Logging;
using App.Logging;

namespace LogEvents {
	public class LogEvent {
		/// <summary>
		/// Both levels default to Information; messageLevel becomes the file level and
		/// minimalLogLevel becomes the console level.
		/// </summary>
		public LogEvent(string comment, string message, LogTarget eventLog, Log.LogLevel messageLevel = Log.LogLevel.Information, Log.LogLevel minimalLogLevel = Log.LogLevel.Information) {
			_comment = comment;
			_message = message;
			_event_log = eventLog;
			_message_level = messageLevel;
			_minimal_log_level = minimalLogLevel;
		}
		public LogTarget GetTarget() {
			return _event_log;
		}
		public string GetSource() {
			return _comment;
		}
		public string GetMessage() {
			return _message;
		}
		public Log.LogLevel GetFileLevel() {
			return _message_level;
		}
		public void SetFileLevel(Log.LogLevel value) {
			_message_level = value;
		}
		public Log.LogLevel GetConsoleLevel() {
			return _minimal_log_level;
		}
		public void SetConsoleLevel(Log.LogLevel value) {
			_minimal_log_level = value;
		}
		private readonly string _comment;
		private readonly string _message;
		private Log.LogLevel _message_level;
		private Log.LogLevel _minimal_log_level;
		private readonly LogTarget _event_log;
	}
}
