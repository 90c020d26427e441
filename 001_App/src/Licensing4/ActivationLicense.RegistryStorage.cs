/*
 * Keeps license state in a registry subkey named by GetProductCode() under registryRoot. It also
 * brackets the base CryptoLicensing load, save and remove calls by forcing registry storage and
 * then setting it back to Automatic. ReadStoredLicense fills four text fields and
 * ReadRegistryState fills the flag, code, data, attempt and check fields. SaveToRegistry writes
 * the flag, code and data back, reusing the same resource ids that ReadRegistryState reads from.
 * The read and save methods return at once when their generator check is true.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Windows.Forms;
namespace Licensing4
{
    partial class ActivationLicense : LogicNP.CryptoLicensing.CryptoLicense
    {
        /// <summary>
        /// Reads four values in turn, opening and disposing the subkey for each one. A failure
        /// reading one value is logged, and the next value is still attempted.
        /// </summary>
        void ReadStoredLicense()
        {
            if (IsInUseByActivationGenerator)
            {
                return;
            }
            try
            {
                try
                {
                    // Cleared before the read so that a missing subkey or a thrown exception
                    // leaves it empty. The outer finally then replaces that empty text with
                    // GetStoredLicenseA().
                    keyValueText = "";
                    RegistryKey key = (RegistryKey)OpenRegistrySubKey(registryRoot, GetProductCode());
                    try
                    {
                        if (key != null)
                        {
                            // GetStoredLicenseA() is passed here as the third argument and is also
                            // the fallback used in the finally below. So an absent value, an empty
                            // value and a failed read all end with that same text.
                            object value = GetRegistryValueDefault(key, GetResourceString(167570), GetStoredLicenseA());
                            if (value != null)
                            {
                                keyValueText = Convert.ToString(value);
                            }
                        }
                    }
                    finally
                    {
                        if (key != null)
                        {
                            key.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog((string)GetResourceString(167962));
                    LogException(ex);
                }
            }
            finally
            {
                // Runs after the catch as well, so the fallback applies on every exit path. For
                // example, a missing subkey leaves "" here, and then the GetStoredLicenseA()
                // result is assigned.
                if (((string)keyValueText).Length == 0)
                {
                    keyValueText = GetStoredLicenseA();
                }
            }
            try
            {
                try
                {
                    // Same pattern as the first block, using GetStoredLicenseB() as both the read
                    // argument and the empty-value fallback.
                    fallbackText = "";
                    RegistryKey key = (RegistryKey)OpenRegistrySubKey(registryRoot, GetProductCode());
                    try
                    {
                        if (key != null)
                        {
                            object value = GetRegistryValueDefault(key, GetResourceString(167702), GetStoredLicenseB());
                            if (value != null)
                            {
                                fallbackText = ToStringValue(value);
                            }
                        }
                    }
                    finally
                    {
                        if (key != null)
                        {
                            DisposeObject(key);
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(Resources3.ResourceStrings.GetString(168048));
                    LogException(ex);
                }
            }
            finally
            {
                if (((string)fallbackText).Length == 0)
                {
                    fallbackText = GetStoredLicenseB();
                }
            }
            // The third and fourth values pass "" as the read argument and have no fallback
            // finally. They stay empty when the subkey or value is missing or the read throws.
            try
            {
                lastReadValue = "";
                RegistryKey key = (RegistryKey)OpenRegistrySubKey(registryRoot, GetProductCode());
                try
                {
                    if (key != null)
                    {
                        object value = GetRegistryValueDefault(key, Resources3.ResourceStrings.GetString(167818), "");
                        if (value != null)
                        {
                            lastReadValue = ToStringValue(value);
                        }
                    }
                }
                finally
                {
                    if (key != null)
                    {
                        DisposeObject(key);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog((string)GetResourceString(168126));
                LogException(ex);
            }
            try
            {
                contactEmailBacking = "";
                RegistryKey key = (RegistryKey)OpenRegistrySubKey(registryRoot, GetProductCode());
                try
                {
                    if (key != null)
                    {
                        object value = GetRegistryValueDefault(key, GetResourceString(168218), "");
                        if (value != null)
                        {
                            contactEmailBacking = ToStringValue(value);
                        }
                    }
                }
                finally
                {
                    if (key != null)
                    {
                        DisposeObject(key);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog((string)GetResourceString(168246));
                LogException(ex);
            }
        }
        /// <summary>
        /// CreateSubKey opens the product subkey, or creates it when absent, and then three values
        /// are written to it.
        /// </summary>
        void SaveToRegistry()
        {
            if (IsInUseByActivationGenerator)
            {
                return;
            }
            try
            {
                RegistryKey key = ((RegistryKey)registryRoot).CreateSubKey(GetProductCode());
                try
                {
                    // The flag and code are stored as DWord values and the license data as a
                    // string. ReadRegistryState reads them back under the same resource ids
                    // 168334, 168412 and 168470.
                    SetRegistryValue(key, GetResourceString(168334), activatedFlag, RegistryValueKind.DWord);
                    SetRegistryValue(key, Resources3.ResourceStrings.GetString(168412), activationCode, RegistryValueKind.DWord);
                    key.SetValue(Resources3.ResourceStrings.GetString(168470), LicenseData, RegistryValueKind.String);
                }
                finally
                {
                    if (key != null)
                    {
                        DisposeObject(key);
                    }
                }
            }
            catch (System.Security.SecurityException ex)
            {
                string message = (string)ConcatStrings(GetResourceString(168534), GetProductCode());
                WriteLog(message);
                LogException(ex);
                throw new Exception(message);
            }
            catch (UnauthorizedAccessException ex)
            {
                string message = string.Concat((string)GetResourceString(168664), GetProductCode());
                WriteLog(message);
                LogException(ex);
                throw new Exception(message);
            }
            catch (Exception ex)
            {
                string message = (string)ConcatStrings(GetResourceString(168794), GetProductCode());
                WriteLog(message);
                LogException(ex);
                throw new Exception(message);
            }
        }
        /// <summary>
        /// Resets every field to its starting value before opening the key. A missing subkey, or an
        /// exception part way through, therefore leaves those starting values in any field not yet
        /// read.
        /// </summary>
        void ReadRegistryState()
        {
            if (IsInUseByGenerator(this))
            {
                return;
            }
            try
            {
                activatedFlag = true;
                activationCode = 56445;
                LicenseData = "";
                attemptCount = 56444;
                checkCode = 56446;
                RegistryKey key = (RegistryKey)OpenRegistrySubKey(registryRoot, GetProductCode());
                try
                {
                    if (key != null)
                    {
                        // Each read passes the same default that was assigned during the reset
                        // above, so an absent value leaves the field unchanged.
                        object flag = GetRegistryValueDefault(key, Resources3.ResourceStrings.GetString(168334), true);
                        if (flag != null)
                        {
                            activatedFlag = ToBool(flag);
                        }
                        object code = GetRegistryValueDefault(key, GetResourceString(168412), 56445);
                        if (code != null)
                        {
                            activationCode = ToInt(code);
                        }
                        // License data and attempt count are read through key.GetValue directly
                        // rather than the helper, still with defaults matching the reset values.
                        object data = key.GetValue((string)GetResourceString(168470), "");
                        if (data != null)
                        {
                            LicenseData = ToStringValue(data);
                        }
                        object attempts = key.GetValue((string)GetResourceString(168870), 56444);
                        if (attempts != null)
                        {
                            attemptCount = ToInt(attempts);
                        }
                        object check = GetRegistryValueDefault(key, GetResourceString(168946), 56446);
                        if (check != null)
                        {
                            checkCode = ToInt(check);
                        }
                    }
                }
                finally
                {
                    if (key != null)
                    {
                        key.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(Resources3.ResourceStrings.GetString(169034));
                LogException(ex);
            }
        }
        /// <summary>
        /// Writes values through SaveLicenseValues and WriteFlagValue. It then forces registry
        /// storage for the base SaveLicense call and sets Automatic mode again only when that call
        /// succeeds.
        /// </summary>
        internal void TryApplyStorage(bool rethrow, System.Windows.Forms.IWin32Window owner)
        {
            try
            {
                SaveLicenseValues();
                WriteFlagValue();
                base.StorageMode = LogicNP.CryptoLicensing.LicenseStorageMode.ForceRegistry;
                if (!SaveLicense(this))
                {
                    // A false return from SaveLicense becomes an exception so it follows the same
                    // logging and reporting path as a thrown failure. When the failure comes after
                    // the mode was forced, the storage mode stays ForceRegistry.
                    throw new System.Exception(Resources3.ResourceStrings.GetString(169164));
                }
                SetStorageMode(this, LogicNP.CryptoLicensing.LicenseStorageMode.Automatic);
            }
            catch (System.Exception ex)
            {
                WriteLog(Resources3.ResourceStrings.GetString(169248));
                LogException(ex);
                // With rethrow set, the original exception propagates unchanged. Otherwise the
                // user sees a message box owned by owner. It holds the exception message, a
                // further resource text and a formatted line containing GetStoragePath().
                if (rethrow)
                {
                    throw;
                }
                string m = (string)GetExceptionMessage(ex);
                m = (string)ConcatStrings(m, Resources3.ResourceStrings.GetString(169330));
                m = (string)ConcatStrings(m, FormatString(GetResourceString(169338), GetStoragePath()));
                ShowMessageBox(owner, m);
            }
        }
        /// <summary>
        /// Loads the license with registry storage forced, then sets Automatic. If LoadLicense
        /// throws, the mode is left at ForceRegistry.
        /// </summary>
        internal void ConfigureRegistryStorage()
        {
            base.StorageMode = LogicNP.CryptoLicensing.LicenseStorageMode.ForceRegistry;
            LoadLicense(this);
            SetStorageMode(this, LogicNP.CryptoLicensing.LicenseStorageMode.Automatic);
        }
        /// <summary>
        /// Removes the stored license with registry storage forced, then returns to Automatic, the
        /// same bracketing the load and save methods above use.
        /// </summary>
        internal void SwitchStorageMode()
        {
            SetStorageMode(this, LogicNP.CryptoLicensing.LicenseStorageMode.ForceRegistry);
            RemoveLicense(this);
            SetStorageMode(this, LogicNP.CryptoLicensing.LicenseStorageMode.Automatic);
        }
    }
}
