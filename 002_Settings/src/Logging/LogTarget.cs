using System;
using System.Collections.Generic;

using LogEvents;
namespace Logging {
	public abstract partial class LogTarget {
		/// <summary>
		/// Returns the name field cast to string; the field is readonly and never assigned here, so
		/// this yields null unless set elsewhere.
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
