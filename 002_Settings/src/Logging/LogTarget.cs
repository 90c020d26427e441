using System;
using System.Collections.Generic;

using LogEvents;
namespace Logging {
	public abstract partial class LogTarget {
		/// <summary>
		/// ALL is the starting mode and writes nothing, FAILURE writes by the event's level and
		/// SUCCESS writes every entry; Default and Always are the names Log reads them by.
		/// </summary>
		public enum WriteMode {
			ALL,
			FAILURE,
			SUCCESS,
			Default = FAILURE,
			Always = SUCCESS
		}

		/// <summary>
		/// Each category is named after its own class.
		/// </summary>
		protected LogTarget() {
			_name = GetType().Name;
		}

		/// <summary>
		/// Returns the category's name, which the log entries and the settings file show.
		/// </summary>
		public string GetFormat() {
			return (string)_name;
		}
		public WriteMode AllowWriteToFile {
			get { return _allow_write_to_file; }
			set { _allow_write_to_file = value; }
		}
		public WriteMode AllowWriteToConsole {
			get { return _allow_write_to_console; }
			set { _allow_write_to_console = value; }
		}

		public void AddEntry(LogEvent msgEvent) {
			_panic_alarm.Add(msgEvent);
		}
		public IEnumerable<LogEvent> GetEntries() { return _panic_alarm; }

		/// <summary>
		/// Throws for any WriteMode value other than ALL, FAILURE or SUCCESS, including undefined
		/// casts.
		/// </summary>
		public static string ToModeString(WriteMode val) {
			switch (val) {
				case WriteMode.ALL:
					return (string)LookupString(3292);
				case WriteMode.FAILURE:
					return ResourceStrings.aqv(3346);
				case WriteMode.SUCCESS:
					return ResourceStrings.aqv(3406);
			}
			throw new ArgumentOutOfRangeException((string)LookupString(3464), val, null);
		}

		/// <summary>
		/// Runs the string table setup once before any lookup on this type.
		/// </summary>
		static LogTarget() {
			ResourceStrings.aqq();
		}

		internal static object LookupString(int id) {
			return ResourceStrings.aqv(id);
		}

		private WriteMode _allow_write_to_file = WriteMode.ALL;
		private WriteMode _allow_write_to_console = WriteMode.ALL;
		private readonly object _name;
		/// <summary>
		/// Entries are kept in insertion order with duplicates allowed; GetEntries hands out the
		/// live list, not a copy.
		/// </summary>
		private readonly List<LogEvent> _panic_alarm = new List<LogEvent>();
	}
}
