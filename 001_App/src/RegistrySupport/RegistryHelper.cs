/*
 * Copies a fixed set of per-user settings from an older registry root under HKEY_CURRENT_USER into
 * a newer one, and keeps a flag so callers can tell whether that copy has been done.
 * LoadRegistrySettings reads two subkeys of the old root. It turns stored colour text into ARGB
 * integers and checks enum text before writing it. Negative or empty values are skipped.
 * MarkRegistryMigrated writes the flag under the same value name that
 * HavePreviousVersionRegistrySettingsBeenMigratedToThisVersion reads back. Every key and value
 * name comes from LookupString.
 */
using System;
using System.Drawing;
using System.Linq;
using Microsoft.Win32;
using PedestrianCrossings;

namespace RegistrySupport
{
	public abstract class RegistryHelper
	{
		/// <summary>
		/// Reads false when the root key or the flag value is missing. Otherwise it returns
		/// Convert.ToBoolean of the stored value, so the true written by MarkRegistryMigrated reads
		/// back as true. The object argument is cast to string, so any other type throws.
		/// </summary>
		public static bool HavePreviousVersionRegistrySettingsBeenMigratedToThisVersion(object strNewAppRegistryRootName)
		{
			using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey((string)strNewAppRegistryRootName))
			{
				object value = null;
				if (registryKey != null)
					value = registryKey.GetValue(LookupString(38028), false);
				if (value == null)
					value = false;
				return Convert.ToBoolean(value);
			}
		}

		/// <summary>
		/// True only when the root exists and also holds the subkey (38152) that
		/// LoadRegistrySettings reads colours and distances from.
		/// </summary>
		public static bool RegistryKeyExists(object registryRootName)
		{
			using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey((string)registryRootName))
			{
				if (registryKey == null)
					return false;
				using (RegistryKey subKey = registryKey.OpenSubKey(LookupString(38152)))
				{
					return subKey != null;
				}
			}
		}

		/// <summary>
		/// The new root is created before the old root is checked. So after any call it exists,
		/// even when there was nothing to copy.
		/// </summary>
		public static void LoadRegistrySettings(object previousRootName, object newRootName)
		{
			using (RegistryKey previousKey = Registry.CurrentUser.OpenSubKey((string)previousRootName))
			using (RegistryKey newKey = Registry.CurrentUser.CreateSubKey((string)newRootName))
			{
				if (previousKey == null)
					return;

				using (RegistryKey sourceKey = previousKey.OpenSubKey(LookupString(38152)))
				{
					if (sourceKey != null)
					{
						using (RegistryKey colourKey = newKey.CreateSubKey(LookupString(38218)))
						{
							// Where the two ids match, the value keeps its name; where they
							// differ, it is renamed in the new key.
							CopyColourValue(sourceKey, 38256, colourKey, 38336);
							CopyColourValue(sourceKey, 38402, colourKey, 38402);
							CopyColourValue(sourceKey, 38470, colourKey, 38518);
							CopyColourValue(sourceKey, 38552, colourKey, 38552);
							CopyColourValue(sourceKey, 38602, colourKey, 38602);
							CopyColourValue(sourceKey, 38646, colourKey, 38696);

							// A default of -1 acts as a "missing" marker. An absent value gives -1
							// and is not written, and so does any stored negative number, while 0
							// or more is copied.
							double colourSetting = Convert.ToDouble(sourceKey.GetValue(LookupString(38732), -1));
							if (colourSetting >= 0d && colourKey != null)
								colourKey.SetValue(LookupString(38768), colourSetting);
						}

						using (RegistryKey crossingKey = newKey.CreateSubKey(LookupString(38808)))
						{
							// This value is always written as ToFurthestEdge, whatever the old
							// root held.
							PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod measurementMethod = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge;
							if (crossingKey != null)
								crossingKey.SetValue(LookupString(38908), measurementMethod.ToString());

							double firstDistance = Convert.ToDouble(sourceKey.GetValue(LookupString(39038), -1));
							if (firstDistance >= 0d && crossingKey != null)
								crossingKey.SetValue(LookupString(39080), firstDistance);

							int wholeSetting = Convert.ToInt32(sourceKey.GetValue(LookupString(39160), -1));
							if (wholeSetting >= 0 && crossingKey != null)
								crossingKey.SetValue(LookupString(39230), wholeSetting);

							double secondDistance = Convert.ToDouble(sourceKey.GetValue(LookupString(39346), -1));
							if (secondDistance >= 0d && crossingKey != null)
								crossingKey.SetValue(LookupString(39382), secondDistance);
						}
					}
				}

				using (RegistryKey policyKey = previousKey.OpenSubKey(LookupString(39440)))
				{
					// A return here leaves the whole method, but the colour and crossing values
					// above have already been written.
					if (policyKey == null)
						return;

					// This is the same subkey name (38808) as the crossing section, so these
					// values land beside the ones written there.
					using (RegistryKey targetKey = newKey.CreateSubKey(LookupString(38808)))
					{
						quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy stopLinePolicy;
						// When the value is missing, the fallback text (39582) is parsed instead.
						// Text that does not parse as the enum writes nothing.
						if (Enum.TryParse<quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy>(policyKey.GetValue(LookupString(39512), LookupString(39582)).ToString(), out stopLinePolicy) && targetKey != null)
							targetKey.SetValue(LookupString(39606), stopLinePolicy.ToString());

						double numericSetting = Convert.ToDouble(policyKey.GetValue(LookupString(39696), -1));
						if (numericSetting >= 0d && targetKey != null)
							targetKey.SetValue(LookupString(39802), numericSetting);

						quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy intergreenPolicy;
						if (Enum.TryParse<quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy>(policyKey.GetValue(LookupString(39916), LookupString(39582)).ToString(), out intergreenPolicy) && targetKey != null)
							targetKey.SetValue(LookupString(40006), intergreenPolicy);

						numericSetting = Convert.ToDouble(policyKey.GetValue(LookupString(40128), -1));
						if (numericSetting >= 0d && targetKey != null)
							targetKey.SetValue(LookupString(40234), numericSetting);

						// An absent or empty string is skipped, so an existing target value is
						// never blanked.
						string textSetting = Convert.ToString(policyKey.GetValue(LookupString(40348), ""));
						if (!string.IsNullOrEmpty(textSetting) && targetKey != null)
							targetKey.SetValue(LookupString(40390), textSetting);

						textSetting = Convert.ToString(policyKey.GetValue(LookupString(40454), ""));
						if (!string.IsNullOrEmpty(textSetting) && targetKey != null)
							targetKey.SetValue(LookupString(40494), textSetting);

						textSetting = Convert.ToString(policyKey.GetValue(LookupString(40556), ""));
						if (!string.IsNullOrEmpty(textSetting) && targetKey != null)
							targetKey.SetValue(LookupString(40602), textSetting);
					}
				}
			}
		}

		/// <summary>
		/// The root is created if needed before the flag is set to true.
		/// </summary>
		public static void MarkRegistryMigrated(object registryRootName)
		{
			using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey((string)registryRootName))
			{
				if (registryKey == null)
					return;
				registryKey.SetValue(LookupString(38028), true);
			}
		}

		private static void CopyColourValue(RegistryKey sourceKey, int sourceNameId, RegistryKey targetKey, int targetNameId)
		{
			string colourText = Convert.ToString(sourceKey.GetValue(LookupString(sourceNameId), ""));
			// An empty or missing colour is not copied. Unparseable text makes ParseColorValue
			// throw, which stops the whole migration.
			if (colourText.Length <= 0)
				return;
			Color colour = ParseColorValue(colourText);
			if (targetKey != null)
				targetKey.SetValue(LookupString(targetNameId), colour.ToArgb());
		}

		private static Color ParseColorValue(string value)
		{
			// Unknown names come back with alpha 0 and fall through to "r,g,b" parsing. For
			// example, "10,20,30" becomes an opaque colour (10,20,30).
			Color result = Color.FromName(value);
			if (result.A != 0)
				return result;
			// Parts after the third are ignored. Fewer than three parts throws
			// IndexOutOfRangeException, and non-numeric parts throw FormatException.
			int[] components = value.Split(new char[] { ',' }).Select(part => int.Parse(part)).ToArray();
			return Color.FromArgb(components[0], components[1], components[2]);
		}

		private static string LookupString(int id)
		{
			return Resources3.ResourceStrings.xhw(id);
		}
	}
}
