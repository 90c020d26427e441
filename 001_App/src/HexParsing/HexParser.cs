/*
 * Reads a licence-service reply, a string whose first two characters are a hex reply code, and
 * stores that code as a ByteCode. ReadField pulls fields from the rest of the reply. Each field is
 * four hex digits giving a length, followed by that many characters. The caller keeps a shared
 * offset that ReadField moves forward. A failed read sets the offset to -1, so every later read
 * returns an empty string. FormattedKind puts the numeric code into a format string loaded by id.
 */
using System;
using System.Runtime.CompilerServices;
using ResourceStrings = Resources3.ResourceStrings;

namespace HexParsing
{
	internal partial class HexParser
	{
		/// <summary>
		/// The reply codes of the licence service, read from the first two hex digits of a reply.
		/// NoResponse is set by the caller when no reply came.
		/// </summary>
		internal enum ByteCode : byte
		{
			Success = 0,
			Expired = 1,
			VersionTooHigh = 2,
			Revoked = 3,
			Deactivated = 4,
			InvalidIPAddress = 5,
			Denied = 6,
			TransferFailed = 7,
			AllActivationsTaken = 8,
			Failed = 9,
			NoResponse = 98,
			Unknown = 99
		}

		private ByteCode kind;

		private static object instance;

		[CompilerGenerated]
		internal ByteCode Kind()
		{
			return kind;
		}

		[CompilerGenerated]
		internal string FormattedKind()
		{
			// Kind is cast to byte so the format argument is the number, for example 5, rather
			// than the enum name.
			return (string)FormatString(LoadString(235110), (byte)Kind());
		}

		internal HexParser(string a)
		{
			EnsureLoaded();
			// Unknown stays when the reply is null or shorter than two characters; non-hex digits
			// make Convert.ToInt32 throw FormatException.
			kind = ByteCode.Unknown;
			if (a != null && GetLength(a) >= 2)
			{
				int offset = 0;
				string text = (string)Substring3(a, offset, 2);
				offset += 2;
				// The value is cast without a range check: "05" gives InvalidIPAddress, while "FF"
				// gives 255, which has no named member.
				kind = (ByteCode)ParseHex(text, 16);
			}
		}

		private string ReadField(string a, ref int b)
		{
			// -1 means an earlier read failed, so the offset is left as it is.
			if (b == -1)
			{
				return "";
			}
			if (GetLength(a) < b + 4)
			{
				b = -1;
				return "";
			}
			// Example: with "0003abc" and b = 0, length is 3, b becomes 4, then "abc" is returned
			// and b ends at 7.
			int length = ParseHex(Substring3(a, b, 4), 16);
			b += 4;
			if (GetLength(a) < b + length)
			{
				b = -1;
				return "";
			}
			object result = Substring3(a, b, length);
			b += length;
			return (string)result;
		}

		static HexParser()
		{
			Initialize();
		}

		internal static object LoadString(int a)
		{
			return ResourceStrings.xhw(a);
		}

		internal static object FormatString(object a, object b)
		{
			return string.Format((string)a, b);
		}

		internal static bool IsInstanceNull()
		{
			return instance == null;
		}

		internal static HexParser GetInstance()
		{
			return (HexParser)instance;
		}

		internal static void EnsureLoaded()
		{
			Bootstrap.InitGuard.EnsureInitialized();
		}

		internal static int GetLength(object a)
		{
			return ((string)a).Length;
		}

		internal static object Substring3(object a, int b, int c)
		{
			return ((string)a).Substring(b, c);
		}

		internal static int ParseHex(object a, int b)
		{
			return Convert.ToInt32((string)a, b);
		}

		internal static void Initialize()
		{
			ResourceStrings.xhr();
		}
	}
}
