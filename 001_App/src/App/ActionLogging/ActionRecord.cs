/*
 * Holds one logged action (source id, asset id, machine code, action kind and time, plus free-form
 * detail, owner and category strings) and copies it to and from a DataRow whose column names are
 * looked up in the resource string table. Instances come either from an existing row or from
 * explicit values, and both constructors run startup initialization first. The static constructor
 * prepares the resource table before any lookup. Display helpers turn the action kind into
 * resource text, and the machine code is Base64-decoded as ASCII and split into four parts, with
 * each accessor returning one part.
 */
using System;
using System.Data;
using System.Text;

using Bootstrap;
using Licensing4;
using Resources3;

namespace App.ActionLogging
{
	internal partial class ActionRecord
	{
		private long logSourceId;
		private int assetId;
		private string machineCode;
		private ActionKind actionType;
		private DateTime actionTime;
		private string detail;
		private string owner;
		private string category;

		/// <summary>
		/// Runs once, before the type is first used, so the resource table is ready for every
		/// GetResource call below.
		/// </summary>
		static ActionRecord()
		{
			ResourceStrings.Initialize();
		}

		/// <summary>
		/// Each of the five columns is read as text and parsed, so a DBNull or non-numeric cell
		/// makes the parse throw FormatException. Detail, owner and category are not read from the
		/// row and stay null.
		/// </summary>
		internal ActionRecord(DataRow row)
		{
			EnsureStartup();
			LogSourceId = ParseLongId(row[(string)GetResource(151316)].ToString());
			AssetId = int.Parse(GetColumnValue(row, GetResource(151330)).ToString());
			// The as cast yields null instead of throwing when the cell is not a string, for
			// example DBNull.
			MachineCode = GetColumnValue(row, GetResource(150746)) as string;
			ActionType = (ActionKind)ParseActionType(GetColumnValue(row, GetResource(151348)).ToString());
			ActionTime = ParseActionTime(GetColumnValue(row, GetResource(151372)).ToString());
		}

		internal ActionRecord(long logSourceId, int assetId, ActionKind actionType, string machineCode, DateTime actionTime)
		{
			EnsureStartup();
			LogSourceId = logSourceId;
			AssetId = assetId;
			MachineCode = machineCode;
			ActionType = actionType;
			ActionTime = actionTime;
		}

		internal long LogSourceId
		{
			get
			{
				return logSourceId;
			}
			set
			{
				logSourceId = value;
			}
		}

		internal int AssetId
		{
			get
			{
				return assetId;
			}
			set
			{
				assetId = value;
			}
		}

		internal string MachineCode
		{
			get
			{
				return machineCode;
			}
			set
			{
				machineCode = value;
			}
		}

		internal ActionKind ActionType
		{
			get
			{
				return actionType;
			}
			set
			{
				actionType = value;
			}
		}

		internal DateTime ActionTime
		{
			get
			{
				return actionTime;
			}
			set
			{
				actionTime = value;
			}
		}

		internal string GetDetail()
		{
			return detail;
		}

		internal void SetDetail(string a)
		{
			detail = a;
		}

		internal string GetOwner()
		{
			return owner;
		}

		internal void SetOwner(string a)
		{
			owner = a;
		}

		internal string GetCategory()
		{
			return category;
		}

		internal void SetCategory(string a)
		{
			category = a;
		}

		public string ActionTimeText()
		{
			return ActionTime.ToString();
		}

		/// <summary>
		/// CreateUserAccount and any value outside the listed cases share the default text.
		/// </summary>
		public string ActionDescription()
		{
			switch (ActionType)
			{
				case ActionKind.CreateUser:
					return (string)GetResource(151188);
				case ActionKind.PasswordReset:
					return (string)GetResource(151208);
				case ActionKind.AdminPasswordReset:
					return (string)GetResource(151232);
				case ActionKind.MachineReset:
					return ResourceStrings.GetString(151252);
				case ActionKind.AdminMachineReset:
					return (string)GetResource(151232);
				case ActionKind.CreateUserAccount:
				default:
					return (string)GetResource(151288);
			}
		}

		/// <summary>
		/// Throws when MachineCode is null or not valid Base64. Of the four split parts, this
		/// method returns the second.
		/// </summary>
		public string DecodeMachineCodeValue()
		{
			string text;
			string secretKey;
			string text2;
			string text3;
			ActivationLicense.SplitMachineCode(DecodeBytes(GetAsciiEncoding(), DecodeBase64(MachineCode)), out text, out secretKey, out text2, out text3);
			return secretKey;
		}

		/// <summary>
		/// Same decode path as above, but returns the first part.
		/// </summary>
		public string DecodeMachineCodeAscii()
		{
			string text;
			string text2;
			string text3;
			string text4;
			ActivationLicense.SplitMachineCode(DecodeBytes(Encoding.ASCII, Convert.FromBase64String(MachineCode)), out text, out text2, out text3, out text4);
			return text;
		}

		/// <summary>
		/// Returns the third part.
		/// </summary>
		public string MachineCodeAscii()
		{
			string text;
			string text2;
			string emailAddress;
			string text3;
			ActivationLicense.SplitMachineCode(DecodeBytes(Encoding.ASCII, DecodeBase64(MachineCode)), out text, out text2, out emailAddress, out text3);
			return emailAddress;
		}

		/// <summary>
		/// Returns the fourth part.
		/// </summary>
		public string DecodeMachineCodeFourth()
		{
			string text;
			string text2;
			string text3;
			string result;
			ActivationLicense.SplitMachineCode(DecodeBytes(GetAsciiEncoding(), Convert.FromBase64String(MachineCode)), out text, out text2, out text3, out result);
			return result;
		}

		/// <summary>
		/// For PasswordReset this joins category, a resource separator and owner, and string.Concat
		/// treats a null part as empty. Unlisted kinds get an empty string.
		/// </summary>
		public string DisplayText()
		{
			switch (ActionType)
			{
				case ActionKind.CreateUser:
				case ActionKind.AdminPasswordReset:
				case ActionKind.MachineReset:
				case ActionKind.AdminMachineReset:
					return GetDetail();
				case ActionKind.PasswordReset:
					return (string)ConcatStrings(GetCategory(), ResourceStrings.GetString(151306), GetOwner());
				default:
					return "";
			}
		}

		/// <summary>
		/// The ids are stored as text, the kind as its enum value, and the time as a DateTime. The
		/// row is only written through and never reassigned, so the caller's reference stays the
		/// same.
		/// </summary>
		internal void WriteToRow(ref DataRow row)
		{
			SetColumnValue(row, GetResource(151316), LogSourceId.ToString());
			SetColumnValue(row, GetResource(151330), AssetId.ToString());
			SetColumnValue(row, ResourceStrings.GetString(150746), MachineCode);
			SetColumnValue(row, GetResource(151348), (object)ActionType);
			row[(string)GetResource(151372)] = ActionTime;
		}

		/// <summary>
		/// Returns object, so each caller casts the result to string.
		/// </summary>
		internal static object GetResource(int id)
		{
			return ResourceStrings.GetString(id);
		}

		internal static object GetAsciiEncoding()
		{
			return Encoding.ASCII;
		}

		/// <summary>
		/// The input must be a string; otherwise the cast throws InvalidCastException.
		/// </summary>
		internal static object DecodeBase64(object text)
		{
			return Convert.FromBase64String((string)text);
		}

		internal static object DecodeBytes(object encoding, object bytes)
		{
			return ((Encoding)encoding).GetString((byte[])bytes);
		}

		internal static object ConcatStrings(object first, object second, object third)
		{
			return string.Concat((string)first, (string)second, (string)third);
		}

		internal static void EnsureStartup()
		{
			InitGuard.EnsureInitialized();
		}

		internal static long ParseLongId(object text)
		{
			return long.Parse((string)text);
		}

		/// <summary>
		/// Indexes the row by column name, which throws ArgumentException when no column has that
		/// name.
		/// </summary>
		internal static object GetColumnValue(object row, object column)
		{
			return ((DataRow)row)[(string)column];
		}

		internal static int ParseActionType(object text)
		{
			return int.Parse((string)text);
		}

		/// <summary>
		/// Parsing uses the current culture, so the text must match that culture's date format.
		/// </summary>
		internal static DateTime ParseActionTime(object text)
		{
			return DateTime.Parse((string)text);
		}

		internal static void SetColumnValue(object row, object column, object value)
		{
			((DataRow)row)[(string)column] = value;
		}
	}
}
