/*
 * Holds one ban record for a machine (session id, machine identifier, ban date, notes) and copies
 * it into a DataRow whose column names are looked up as resource strings by integer id. The static
 * constructor initializes those resource strings before any lookup, and the instance constructor
 * runs the shared init guard before assigning fields.
 */
using System;
using System.Data;

namespace App.Bans
{
	class MachineBan
	{
		private long sessionId;

		private string machineIdentifier;

		private DateTime banDate;

		private string notes;

		internal long SessionId
		{
			get
			{
				return sessionId;
			}
			set
			{
				sessionId = value;
			}
		}

		internal string MachineIdentifier
		{
			get
			{
				return machineIdentifier;
			}
			set
			{
				machineIdentifier = value;
			}
		}

		internal DateTime BanDate
		{
			get
			{
				return banDate;
			}
			set
			{
				banDate = value;
			}
		}

		internal string Notes
		{
			get
			{
				return notes;
			}
			set
			{
				notes = value;
			}
		}

		public string GetMachineIdentifier()
		{
			return MachineIdentifier;
		}

		/// <summary>
		/// DateTime.ToString() with no format uses the current culture, so the text varies by
		/// machine locale.
		/// </summary>
		public string GetBanDateText()
		{
			return BanDate.ToString();
		}

		public string GetNotes()
		{
			return Notes;
		}

		/// <summary>
		/// The session id is stored as text, but the ban date stays a DateTime. The row must
		/// already have all four looked-up columns, or the DataRow indexer throws.
		/// </summary>
		internal void WriteToRow(ref DataRow row)
		{
			SetRowValue(row, GetColumnName(151316), SessionId.ToString());
			row[(string)GetColumnName(151660)] = MachineIdentifier;
			SetRowValue(row, GetColumnName(151698), BanDate);
			row[(string)GetColumnName(44128)] = Notes;
		}

		internal MachineBan(long sessionId, string machineIdentifier, DateTime banDate, string notes)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			SessionId = sessionId;
			MachineIdentifier = machineIdentifier;
			BanDate = banDate;
			Notes = notes;
		}

		static MachineBan()
		{
			InitializeLibrary();
		}

		internal static object GetColumnName(int id)
		{
			return Resources3.ResourceStrings.GetString(id);
		}

		internal static void SetRowValue(object row, object column, object value)
		{
			((DataRow)row)[(string)column] = value;
		}

		internal static void InitializeLibrary()
		{
			Resources3.ResourceStrings.Initialize();
		}
	}
}
