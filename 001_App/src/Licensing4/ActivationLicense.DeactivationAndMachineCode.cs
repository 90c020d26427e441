/*
 * Builds a machine code and keeps license values and deactivation records in the registry under
 * registryRoot. GetLocalMachineCode joins several readable values, with ';' and '/' in them
 * replaced by '_', and appends an MD5 hex digest of further hardware values; SplitMachineCode cuts
 * such a string apart again at ';' and '/'. The static collectors fill shared static fields
 * through WMI and fall back to a resource string on any failure, and the instance getters only
 * read those fields, so the collectors must run first. Deactivation records are registry values
 * named by an id, where only presence counts, and each registry method returns early while a
 * generator is in use.
 */
using System;
using System.Management;
using Microsoft.Win32;
using System.Text;
using LogicNP.CryptoLicensing;

namespace Licensing4
{
	/// <summary>
	/// Methods for creating a machine code and for storing license
	/// and deactivation records in the registry.
	/// </summary>
	internal partial class ActivationLicense : CryptoLicense
	{
		#region Installation methods

		/// <summary>
		/// Stores the license information in the Windows Registry
		/// </summary>
		internal void SaveLicenseValues()
		{
			// While the generator uses this license nothing is written and no error is raised.
			if (IsInUseByGenerator(this))
				return;

			// Every failure below is logged with its original exception and rethrown as a plain
			// Exception carrying only a message with the product code, so callers lose the
			// original type; security and access errors get their own messages.
			try
			{
				// Write data to the license information to the Windows Registry
				RegistryKey regKey = (RegistryKey)CreateRegistrySubKey(registryRoot, GetProductCode());

				try
				{
					// Four string values go under the product-code subkey; the first three pass
					// through SetRegistryValue while the last uses RegistryKey.SetValue directly.
					SetRegistryValue(regKey, GetResourceString(167570), keyValueText, RegistryValueKind.String);
					SetRegistryValue(regKey, GetResourceString(167702), fallbackText, RegistryValueKind.String);
					SetRegistryValue(regKey, Resources3.ResourceStrings.GetString(167818), lastReadValue, RegistryValueKind.String);
					regKey.SetValue(Resources3.ResourceStrings.GetString(168218), contactEmailBacking, RegistryValueKind.String);
				}
				finally
				{
					// Disposing in finally releases the key handle even when a write throws and a
					// catch block below runs.
					if (regKey != null)
						((System.IDisposable)regKey).Dispose();
				}
			}
			catch (System.Security.SecurityException err)
			{
				string errorMsg = (string)ConcatStrings(GetResourceString(169760), GetProductCode());

				WriteLog(errorMsg);
				LogException(err);
				throw new System.Exception(errorMsg);
			}

			catch (System.UnauthorizedAccessException err)
			{
				string errorMsg = (string)ConcatStrings(GetResourceString(169902), GetProductCode());

				WriteLog(errorMsg);
				LogException(err);
				throw new System.Exception(errorMsg);
			}
			catch (Exception err)
			{
				string errorMsg = (string)ConcatStrings(GetResourceString(170044), GetProductCode());

				WriteLog(errorMsg);
				LogException(err);
				throw new System.Exception(errorMsg);
			}
		}

		/// <summary>
		/// Writes only contactPhone to the product-code subkey, with the same log-and-rethrow
		/// handling as SaveLicenseValues, but its messages do not include the product code.
		/// </summary>
		internal void WriteFlagValue()
		{
			if (IsInUseByActivationGenerator)
				return;

			try
			{
				// Write data to the license information to the Windows Registry
				RegistryKey regKey = ((RegistryKey)registryRoot).CreateSubKey(GetProductCode());

				try
				{
					SetRegistryValue(regKey, Resources3.ResourceStrings.GetString(167198), contactPhone, RegistryValueKind.String);
				}
				finally
				{
					if (regKey != null)
						DisposeObject(regKey);
				}
			}
			catch (System.Security.SecurityException err)
			{
				string errorMsg = (string)GetResourceString(170132);

				WriteLog(errorMsg);
				LogException(err);
				throw new System.Exception(errorMsg);
			}

			catch (System.UnauthorizedAccessException err)
			{
				string errorMsg = (string)GetResourceString(170270);

				WriteLog(errorMsg);
				LogException(err);
				throw new System.Exception(errorMsg);
			}
			catch (Exception err)
			{
				string errorMsg = Resources3.ResourceStrings.GetString(170408);

				WriteLog(errorMsg);
				LogException(err);
				throw new System.Exception(errorMsg);
			}
		}

		#endregion

		#region Deactivation records

		/// <summary>
		/// Marks id as deactivated by storing a random DWord under the GetContactName() subkey;
		/// only the value's name matters, since IsDeactivationRecordPresent checks that the value
		/// exists and never reads it. Returns false when the key is null or an exception occurs,
		/// which is logged rather than thrown.
		/// </summary>
		public override bool CreateDeactivationRecord(string id)
		{
			// Reports success without writing while the generator uses this license.
			if (IsInUseByGenerator(this))
				return true;

			try
			{
				System.Random randomNumber = new Random();
				RegistryKey regKey = ((RegistryKey)registryRoot).CreateSubKey(GetContactName());

				try
				{
					if (regKey == null)
						return false;

					// Next(1000000000) yields 0 to 999999999, which fits a DWord.
					SetRegistryValue(regKey, id, randomNumber.Next(1000000000), RegistryValueKind.DWord);
					return true;
				}
				finally
				{
					if (regKey != null)
						DisposeObject(regKey);
				}
			}
			catch (System.Exception err)
			{
				WriteLog((string)GetResourceString(170492));
				LogException(err);
			}

			return false;
		}

		/// <summary>
		/// Returns true once the subkey opened for writing and the delete call returned, and false
		/// when the subkey is missing or an exception was logged.
		/// </summary>
		public override bool DeleteDeactivationRecord(string id)
		{
			bool ret = false;

			// Add this so that the local activation generator can't be
			//		used to delete deactivation records!!!
			if (IsInUseByGenerator(this))
				return true;

			try
			{
				RegistryKey regKey = (RegistryKey)OpenRegistrySubKeyWritable(registryRoot, GetContactName(), true);

				try
				{
					if (regKey != null)
					{
						DeleteRegistryValue(regKey, id, false);
						ret = true;
					}
				}

				finally
				{
					if (regKey != null)
						DisposeObject(regKey);
				}

			}
			catch (System.Exception err)
			{
				WriteLog((string)GetResourceString(170588));
				LogException(err);
			}

			// Don't throw an exception
			return ret;
		}

		/// <summary>
		/// Returns true only when the subkey exists and holds a value named id; a missing subkey, a
		/// missing value or any logged exception gives false.
		/// </summary>
		public override bool IsDeactivationRecordPresent(string id)
		{
			// Add this so that the local activation generator can't be
			//		used to check for deactivation records!!!
			if (IsInUseByActivationGenerator)
				return false;

			try
			{
				// A read-only open is enough for a presence check.
				RegistryKey regKey = ((RegistryKey)registryRoot).OpenSubKey(GetContactName());

				try
				{
					if (regKey != null)
					{
						if (GetRegistryValue(regKey, id) != null)
						{
							return true;
						}
					}
				}
				finally
				{
					if (regKey != null)
						DisposeObject(regKey);
				}
			}
			catch (System.Exception err)
			{
				WriteLog(Resources3.ResourceStrings.GetString(170692));
				LogException(err);
				return false;
			}

			return false;
		}

		#endregion

		#region Local machine code

		/// <summary>
		/// For example, values "C", "A" and "O" give C, separator, A, separator, O, a fixed
		/// resource string and then the digest, returned as bytes through the ASCII encoding.
		/// </summary>
		public override byte[] GetLocalMachineCode()
		{
			ASCIIEncoding encoding = new ASCIIEncoding();
			StringBuilder sb = new StringBuilder();

			// Build the code
			string cpu = GetMachineName();
			// Replacing ';' and '/' keeps the characters SplitMachineCode cuts at out of the
			// values themselves.
			cpu = cpu.Replace(';', '_');
			cpu = (string)ReplaceChars(cpu, '/', '_');

			string adapters = GetOfficeLocationValue();
			adapters = (string)ReplaceChars(adapters, ';', '_');
			adapters = adapters.Replace('/', '_');

			string officelocation = OfficeLocation;
			officelocation = (string)ReplaceChars(officelocation, ';', '_');
			officelocation = officelocation.Replace('/', '_');

			sb.Append(cpu);
			AppendText(sb, GetResourceString(125226));
			AppendText(sb, adapters);

			// An empty office location drops both the segment and its separator, so the code has
			// one fewer part.
			if (officelocation != "")
			{
				sb.Append(GetResourceString(125226));
				AppendText(sb, officelocation);
			}

			AppendText(sb, Resources3.ResourceStrings.GetString(170812));

			// Now create an MD5 hash
			StringBuilder sb2 = new StringBuilder();
			// These values appear only inside the digest, so any change in them changes the
			// trailing hex text without showing which value changed.
			sb2.Append(GetHardwareInfo());
			AppendText(sb2, GetResourceString(125226));
			sb2.Append(GetHardwareIds());
			AppendText(sb2, GetResourceString(125226));
			AppendText(sb2, ReadMachineKey());

			// Append the hash to the end of the machine code, and return
			AppendText(sb, ComputeMd5Hex(sb2.ToString()));

			return (byte[])GetUtf8Bytes(encoding, sb.ToString());
		}

		/// <summary>
		/// Cuts at ';' into up to three parts, then cuts the last part at '/' and keeps its last
		/// piece as trailer. Example: "A;B;C/D" gives A, B, C and trailer D; "A;B/X/Y" gives A, B,
		/// empty third and trailer Y, with X dropped; parts after the third are ignored.
		/// </summary>
		internal static void SplitMachineCode(object machineCode, out string first,
		   out string second, out string third, out string trailer)
		{
			// Outputs start empty so missing parts come back as "" rather than null.
			first = "";
			second = "";
			third = "";
			trailer = "";

			string[] parts = (string[])SplitString(machineCode, new char[] { ';' });

			// Split the last part at the slash
			int count = parts.Length;

			if (count > 0)
			{
				string[] lastParts = (string[])SplitString(parts[count - 1], new char[] { '/' });

				// Only the last part is cut at '/', so a slash in an earlier part stays in that
				// part.
				parts[count - 1] = lastParts[0];

				if (lastParts.Length > 1)
				{
					trailer = lastParts[lastParts.Length - 1];
				}
			}

			if (count > 0)
			{
				first = parts[0];

				if (count > 1)
				{
					second = parts[1];

					if (count > 2)
					{
						third = parts[2];
					}
				}
			}
		}

		/// <summary>
		/// Hashes the UTF-8 bytes of text with MD5 and writes each of the 16 digest bytes in order
		/// with a resource format string.
		/// </summary>
		private string ComputeMd5Hex(string text)
		{
			// Returns an MD5 hashed version of the given string
			StringBuilder sb = new StringBuilder();
			System.Security.Cryptography.MD5 md5Hasher = (System.Security.Cryptography.MD5)CreateMd5();

			try
			{
				// Convert the input string to a byte array and compute the hash.
				byte[] data = md5Hasher.ComputeHash((byte[])GetUtf8Bytes(GetUtf8Encoding(), text));

				for (int j = 0; j < data.Length; j++)
				{
					sb.Append(data[j].ToString(Resources3.ResourceStrings.GetString(170820)));
				}
			}
			finally
			{
				if (md5Hasher != null)
					((System.IDisposable)md5Hasher).Dispose();
			}

			// Return the hexadecimal string
			return sb.ToString();
		}

		/// <summary>
		/// Runs a WMI query and joins one property of each returned object into the static
		/// hardwareIds; a separator is added whenever hardwareIds is already non-empty, even before
		/// an object whose property is null. Any exception discards partial results and stores the
		/// fallback resource string.
		/// </summary>
		private static void CollectHardwareIds()
		{
			// Resetting first keeps a repeated call from appending to the previous result.
			hardwareIds = "";

			try
			{
				ManagementObjectSearcher searcher =
					new ManagementObjectSearcher(
						(string)GetResourceString(170828));

				try
				{
					ManagementObjectCollection allProcessors = (ManagementObjectCollection)ExecuteWmiQuery(searcher);

					try
					{
						ManagementObjectCollection.ManagementObjectEnumerator enumerator =
							(ManagementObjectCollection.ManagementObjectEnumerator)GetWmiEnumerator(allProcessors);

						try
						{
							while (MoveNextWmi(enumerator))
							{
								ManagementObject processor = (ManagementObject)enumerator.Current;

								if (GetStringLength(hardwareIds) > 0)
								{
									hardwareIds = ConcatStrings(hardwareIds, GetResourceString(95684));
								}

								object value = null;

								if (processor != null)
								{
									value = GetWmiPropertyValue(processor, Resources3.ResourceStrings.GetString(170890));
								}

								if (value != null)
								{
									hardwareIds = ConcatStrings(hardwareIds, value.ToString());
								}
							}
						}
						finally
						{
							// Enumerator, collection and searcher are disposed innermost first,
							// each in its own finally.
							if (enumerator != null)
								DisposeObject(enumerator);
						}
					}
					finally
					{
						if (allProcessors != null)
							DisposeObject(allProcessors);
					}
				}
				finally
				{
					if (searcher != null)
						DisposeObject(searcher);
				}
			}
			catch (Exception)
			{
				// No WMI access, use the fallback value
				hardwareIds = GetResourceString(170916);
			}
		}

		/// <summary>
		/// Reads the static field only, so CollectHardwareIds must have run for the digest to
		/// include the WMI values.
		/// </summary>
		private string GetHardwareIds() { return (string)hardwareIds; }

		/// <summary>
		/// Binds one WMI object by path, loads it and stores one property's text in the static
		/// boardId; a null property makes ToString throw, which lands in the catch and stores the
		/// fallback resource string instead.
		/// </summary>
		private static void CollectBoardId()
		{
			boardId = "";

			try
			{
				ManagementObject bootconfig =
					new ManagementObject((string)GetResourceString(170942));

				try
				{
					GetWmiObject(bootconfig);
					boardId = (bootconfig[(string)GetResourceString(171008)]).ToString();
				}
				finally
				{
					if (bootconfig != null)
						((System.IDisposable)bootconfig).Dispose();
				}
			}
			catch (Exception)
			{
				// No WMI access, use the fallback value
				boardId = GetResourceString(171048);
			}
		}

		/// <summary>
		/// Returns whatever CollectBoardId last stored.
		/// </summary>
		private string GetBoardId() { return (string)boardId; }

		#endregion
	}
}
