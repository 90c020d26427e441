/*
 * Wraps a LicenseManager behind a gate: every incoming argument is decrypted with a fixed key
 * before use, and results are encrypted before they leave. The constructor builds the manager only
 * when the decrypted serial number matches a fixed pattern. Each later call passes through CanUse,
 * which needs that manager to exist and the serial passed to that call to match again. Gated
 * string readers return the decrypted serial followed by the result, encrypted as one value, or an
 * empty string when refused. Gated setters and dialog launchers do nothing when refused.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Licensing;
using nu;
using Resources3;

namespace Configuration2
{
    internal class SettingsStore
    {
        /// <summary>
        /// Stays null when construction saw an invalid serial, which makes CanUse refuse every
        /// later call.
        /// </summary>
        private LicenseManager lic;

        // Constructor 
        internal SettingsStore(string serialNumber, string productID, string productName, string authorizationAlgorithm, string encryptionAlgorithm, string productVersion, string signaturePublicKey, string encryptionKey, bool evaluation)
        {
            if (ValidSerialNumber(serialNumber))
            {
                // Each string argument arrives encrypted, so each is decrypted first; the version
                // string must parse as a System.Version or the constructor throws.
                lic = new LicenseManager(
                    ReadProperty(productID),
                    ReadProperty(productName),
                    ReadProperty(authorizationAlgorithm),
                    ReadProperty(encryptionAlgorithm),
                    new Version(ReadProperty(productVersion)),
                    ReadProperty(signaturePublicKey),
                    ReadProperty(encryptionKey),
                    evaluation
                );
            }
            else
            {
                lic = null;
            }
        }

        // Instance methods
        internal string ReadPrimarySetting(string serialNumber)
        {
            // The && stops evaluation when CanUse fails, so IsActivated is never called on a null
            // manager.
            if (CanUse(serialNumber) && lic.IsActivated())
            {
                return WriteProperty(serialNumber, ResourceStrings.GetString(75044));
            }

            // A refused call and a false license check both give the same empty string, so callers
            // cannot tell them apart.
            return "";
        }

        internal string ReadBackupSetting(string serialNumber)
        {
            if (CanUse(serialNumber) && lic.HasValidLicence())
            {
                return WriteProperty(serialNumber, ResourceStrings.GetString(75044));
            }

            return "";
        }

        internal string ReadStoredValue(string serialNumber)
        {
            if (CanUse(serialNumber))
            {
                // Unlike the readers above, this one passes the manager's own result through
                // rather than a fixed resource string.
                return WriteProperty(serialNumber, lic.GetLicenseeDetails());
            }

            return "";
        }

        internal string ReadAlternateValue(string serialNumber)
        {
            if (CanUse(serialNumber))
            {
                return WriteProperty(serialNumber, lic.GetLicenseStatus());
            }

            return "";
        }

        internal void WriteValue(string serialNumber, string value)
        {
            if (CanUse(serialNumber))
            {
                // The key is decrypted here, so callers must pass it encrypted, like every other
                // argument.
                lic.SetLicenceKey(ReadProperty(value));
            }
        }

        internal void WriteBackupValue(string serialNumber, string value)
        {
            if (CanUse(serialNumber))
            {
                lic.SetLicenseeName(ReadProperty(value));
            }
        }

        internal void RemoveEntry(string serialNumber, string value)
        {
            if (CanUse(serialNumber))
            {
                lic.SetProductCode(ReadProperty(value));
            }
        }

        internal void SaveDictionary(string serialNumber, string key, string name, string value)
        {
            Dictionary<string, string> properties;

            if (CanUse(serialNumber))
            {
                properties = new Dictionary<string, string>();

                // With a single entry, no duplicate key can arise here.
                properties.Add(ReadProperty(name), ReadProperty(value));

                lic.SetAdditionalData(ReadProperty(key), properties);
            }
        }

        internal void SaveEntries(string serialNumber, string key, string name1, string value1, string name2, string value2)
        {
            Dictionary<string, string> properties;

            if (CanUse(serialNumber))
            {
                properties = new Dictionary<string, string>();

                properties.Add(ReadProperty(name1), ReadProperty(value1));
                // Dictionary.Add throws ArgumentException when name2 decrypts to the same text as
                // name1.
                properties.Add(ReadProperty(name2), ReadProperty(value2));

                lic.SetAdditionalData(ReadProperty(key), properties);
            }
        }

        internal void ShowOptionsDialog(string serialNumber, bool queryOnlyIfNecessary, IWin32Window owner, out bool isActivated)
        {
            // Assigned before the gate so the out parameter is set even when the call is refused.
            isActivated = false;

            if (CanUse(serialNumber))
            {
                lic.ActivateLicence(queryOnlyIfNecessary, owner, out isActivated);
            }
        }

        internal void DisplayNotice(string serialNumber, IWin32Window owner)
        {
            if (CanUse(serialNumber))
            {
                lic.ShowRegistrationForm(owner);
            }
        }

        internal void RequestConfirmation(string serialNumber, IWin32Window owner, out bool activated)
        {
            activated = false;

            if (CanUse(serialNumber))
            {
                lic.ShowOnlineActivation(owner, out activated);
            }
        }

        internal void ResetSettings(string serialNumber)
        {
            if (CanUse(serialNumber))
            {
                lic.Deactivate();
            }
        }

        internal void SaveChanges(string serialNumber)
        {
            if (CanUse(serialNumber))
            {
                lic.ShowLicenceDialog();
            }
        }

        internal void ShowStatusPanel(string serialNumber, IWin32Window owner)
        {
            if (CanUse(serialNumber))
            {
                lic.ShowBuyDialog(owner);
            }
        }

        internal string ReadRemoteValue(string serialNumber)
        {
            // As with the other readers, the trial check runs only after CanUse succeeds.
            if (CanUse(serialNumber) && lic.IsInTrialPeriod())
            {
                return WriteProperty(serialNumber, ResourceStrings.GetString(75044));
            }

            return "";
        }

        // Helpers
        private string ReadProperty(string value)
        {
            // Decrypts with the same 32-byte key that WriteProperty encrypts with, so values
            // round-trip between the two.
            return (string)CryptoHelper.Decrypt(value, GetBaseKey());
        }

        private bool ValidSerialNumber(string serialNumber)
        {
            string serial = ReadProperty(serialNumber);

            // Anything other than exactly 10 decrypted characters is rejected before indexing, so
            // the checks below cannot go out of range.
            if (serial.Length != 10)
            {
                return false;
            }

            // The required shape is X, two uppercase letters, two digits, three uppercase letters,
            // one digit, then Y; for example XAB12CDE3Y passes and XAB12CDE3Z fails on the last
            // character.
            return serial[0] == 'X'
                && serial[1] >= 'A' && serial[1] <= 'Z'
                && serial[2] >= 'A' && serial[2] <= 'Z'
                && serial[3] >= '0' && serial[3] <= '9'
                && serial[4] >= '0' && serial[4] <= '9'
                && serial[5] >= 'A' && serial[5] <= 'Z'
                && serial[6] >= 'A' && serial[6] <= 'Z'
                && serial[7] >= 'A' && serial[7] <= 'Z'
                && serial[8] >= '0' && serial[8] <= '9'
                && serial[9] == 'Y';
        }

        /// <summary>
        /// The serial is checked again on every call, so holding a built manager alone does not
        /// open the methods.
        /// </summary>
        private bool CanUse(string serialNumber)
        {
            if (lic != null)
            {
                return ValidSerialNumber(serialNumber);
            }

            return false;
        }

        private string WriteProperty(string serialNumber, string value)
        {
            // The caller's serial is decrypted and put in front of the value before encrypting, so
            // the output carries both together.
            return (string)CryptoHelper.Encrypt(ReadProperty(serialNumber) + value, GetBaseKey());
        }

        private byte[] GetBaseKey()
        {
            // The insert positions below depend on the list's length at each step, so reordering
            // these statements changes the layout of the key.
            List<byte> data = new List<byte> { 0, 0, 0, 0, 0, 0, 0, 0 };
            // Eight entries plus three inserted at index 6 give 11.
            data.InsertRange(6, GetFirstSegment());
            data.Add(0);
            data.Add(0);
            // Two appended entries give 13; six more inserted at index 11 give 19.
            data.InsertRange(11, GetThirdSegment());
            data.Add(0);
            data.Add(0);
            data.Add(0);
            data.Add(0);
            data.Add(0);
            data.Add(0);
            // Six appended entries give 25; five more inserted at index 21 give 30, and the final
            // two appends make 32 bytes.
            data.InsertRange(21, GetSecondSegment());
            data.Add(0);
            data.Add(0);

            return data.ToArray();
        }

        private List<byte> GetThirdSegment()
        {
            return new List<byte> { 0, 0, 0, 0, 0, 0 };
        }

        private List<byte> GetSecondSegment()
        {
            return new List<byte> { 0, 0, 0, 0, 0 };
        }

        private List<byte> GetFirstSegment()
        {
            return new List<byte> { 0, 0, 0 };
        }
    }
}
