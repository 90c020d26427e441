/*
 * Reads, writes and removes license-related values under a per-product registry subkey, named by
 * GetProductCode and placed under registryRoot. Each method opens or creates that subkey, works on
 * one or more named values, and disposes the key in a finally block. Most readers and removers
 * return early when the instance is in use by a generator, and catch any exception, log a message
 * plus the exception, and leave their defaults in place. StoreLicenseData neither checks generator
 * use nor catches errors.
 */
using System;
using Microsoft.Win32;
using Resources3;

namespace Licensing4
{
	internal partial class ActivationLicense : LogicNP.CryptoLicensing.CryptoLicense
	{
		private void ClearActivationState()
		{
			if (IsInUseByGenerator(this))
			{
				return;
			}
			try
			{
				// Creates the subkey if it is absent rather than only opening it; the value
				// removed is the one StoreLicenseData writes its licenseData under.
				RegistryKey registryKey = (RegistryKey)CreateRegistrySubKey(registryRoot, GetProductCode());
				try
				{
					DeleteRegistryValue(registryKey, GetResourceString(166664), false);
				}
				finally
				{
					if (registryKey != null)
					{
						DisposeObject(registryKey);
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog((string)GetResourceString(166894));
				LogException(ex);
			}
		}

		/// <summary>
		/// Returns false when skipped, when the subkey or value is absent (the default
		/// bool.FalseString converts to false), or when the stored text is not a boolean, because
		/// Convert.ToBoolean then throws and the catch leaves result unchanged.
		/// </summary>
		private bool ReadActivationFlag()
		{
			bool result = false;
			if (IsInUseByGenerator(this))
			{
				return result;
			}
			try
			{
				RegistryKey registryKey = ((RegistryKey)registryRoot).OpenSubKey(GetProductCode());
				try
				{
					if (registryKey != null)
					{
						// Reads the same value name that StoreLicenseData sets on its second
						// write.
						object obj = GetRegistryValueDefault(registryKey, ResourceStrings.GetString(166996), bool.FalseString);
						if (obj != null)
						{
							result = Convert.ToBoolean(obj);
						}
					}
				}
				finally
				{
					if (registryKey != null)
					{
						DisposeObject(registryKey);
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog((string)GetResourceString(167064));
				LogException(ex);
			}
			return result;
		}

		/// <summary>
		/// Writes two string values: the license data under one name, and a fixed resource string
		/// under the name ReadActivationFlag reads. Registry errors are not caught here, so they
		/// reach the caller.
		/// </summary>
		internal void StoreLicenseData(string licenseData)
		{
			RegistryKey registryKey = (RegistryKey)CreateRegistrySubKey(registryRoot, GetProductCode());
			try
			{
				SetRegistryValue(registryKey, GetResourceString(166664), licenseData, RegistryValueKind.String);
				SetRegistryValue(registryKey, GetResourceString(166996), ResourceStrings.GetString(167186), RegistryValueKind.String);
			}
			finally
			{
				if (registryKey != null)
				{
					DisposeObject(registryKey);
				}
			}
		}

		private void LoadRegisteredName()
		{
			// Cleared before the generator check so a skipped or failed read leaves an empty
			// string rather than a stale value.
			contactPhone = "";
			if (IsInUseByGenerator(this))
			{
				return;
			}
			try
			{
				RegistryKey registryKey = (RegistryKey)OpenRegistrySubKey(registryRoot, GetProductCode());
				try
				{
					if (registryKey != null)
					{
						object obj = GetRegistryValueDefault(registryKey, GetResourceString(167198), "");
						if (obj != null)
						{
							contactPhone = Convert.ToString(obj);
						}
					}
				}
				finally
				{
					if (registryKey != null)
					{
						DisposeObject(registryKey);
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog(ResourceStrings.GetString(167234));
				LogException(ex);
			}
		}

		private void LoadLicenseKey()
		{
			// Cleared first for the same reason; this method checks IsInUseByActivationGenerator
			// instead of IsInUseByGenerator.
			LicenseKey = "";
			if (IsInUseByActivationGenerator)
			{
				return;
			}
			try
			{
				RegistryKey registryKey = (RegistryKey)OpenRegistrySubKey(registryRoot, GetProductCode());
				try
				{
					if (registryKey != null)
					{
						// A missing value yields the "" default, so LicenseKey stays empty.
						object obj = registryKey.GetValue((string)GetResourceString(167330), (object)"");
						if (obj != null)
						{
							LicenseKey = ToStringValue(obj);
						}
					}
				}
				finally
				{
					if (registryKey != null)
					{
						((IDisposable)registryKey).Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog((string)GetResourceString(167374));
				LogException(ex);
			}
		}

		private void RemoveLicenseKey()
		{
			if (IsInUseByActivationGenerator)
			{
				return;
			}
			try
			{
				RegistryKey registryKey = (RegistryKey)CreateRegistrySubKey(registryRoot, GetProductCode());
				try
				{
					// Removes the value that LoadLicenseKey reads, since both use the same name.
					DeleteRegistryValueByName(registryKey, GetResourceString(167330));
				}
				finally
				{
					if (registryKey != null)
					{
						DisposeObject(registryKey);
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog(ResourceStrings.GetString(167470));
				LogException(ex);
			}
		}

		/// <summary>
		/// Makes three checks, each in its own try block, so an exception in one is logged and does
		/// not stop the others. Each check is true only for a non-empty string value. Example: no
		/// license data, a stored key "ABC" and an empty third value give false, true, false, so
		/// the method returns true.
		/// </summary>
		internal bool IsLicensedInRegistry()
		{
			bool hasLicenseData = false;
			try
			{
				RegistryKey registryKey = (RegistryKey)OpenRegistrySubKey(registryRoot, GetProductCode());
				try
				{
					if (registryKey != null)
					{
						object obj = GetRegistryValueDefault(registryKey, GetResourceString(167570), "");
						if (obj != null && !IsNullOrEmptyString(ToStringValue(obj)))
						{
							hasLicenseData = true;
						}
					}
				}
				finally
				{
					if (registryKey != null)
					{
						DisposeObject(registryKey);
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog((string)GetResourceString(167596));
				LogException(ex);
			}

			bool hasLicenseKey = false;
			try
			{
				// OpenSubKey opens read-only and returns null for a missing subkey, which keeps
				// hasLicenseKey false.
				RegistryKey registryKey2 = ((RegistryKey)registryRoot).OpenSubKey(GetProductCode());
				try
				{
					if (registryKey2 != null)
					{
						object obj2 = registryKey2.GetValue((string)GetResourceString(167702), (object)"");
						if (obj2 != null && !IsNullOrEmptyString(ToStringValue(obj2)))
						{
							hasLicenseKey = true;
						}
					}
				}
				finally
				{
					if (registryKey2 != null)
					{
						DisposeObject(registryKey2);
					}
				}
			}
			catch (Exception ex2)
			{
				WriteLog((string)GetResourceString(167720));
				LogException(ex2);
			}

			bool hasRegisteredValue = false;
			try
			{
				RegistryKey registryKey3 = ((RegistryKey)registryRoot).OpenSubKey(GetProductCode());
				try
				{
					if (registryKey3 != null)
					{
						object value = GetRegistryValueDefault(registryKey3, GetResourceString(167818), "");
						if (value != null && !IsNullOrEmptyString(ToStringValue(value)))
						{
							hasRegisteredValue = true;
						}
					}
				}
				finally
				{
					if (registryKey3 != null)
					{
						DisposeObject(registryKey3);
					}
				}
			}
			catch (Exception ex3)
			{
				WriteLog((string)GetResourceString(167850));
				LogException(ex3);
			}

			// All three flags are already computed, so the non-short-circuit | simply yields true
			// if any one is set.
			return hasLicenseData | hasLicenseKey | hasRegisteredValue;
		}
	}
}
