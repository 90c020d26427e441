/*
 * Activates this license from user-entered text, which may be a serial or a license code.
 * TryActivate normalizes the text, validates a serial with a few retries, and compares the result
 * against the previously used license. It then polls the activation client until a status is
 * known. GetActivationError asks the service about a replacement license through
 * VerifyReplacementLicence, falls back to local expiry and version checks when nothing answers,
 * and maps the outcome to a LicenceManager status. GetConnectionError and IsServerReachable probe
 * the activation service, and the key-block builders assemble the byte array combined with the
 * license code in the replacement request.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LogicNP.CryptoLicensing;
using Core;
using HexParsing;
using Licensing3;
using Licensing6;
using Logging;

namespace Licensing4
{
    /// <summary>
    /// Represents a crypto-licensing license (i.e. *.cl).
    /// </summary>
    internal partial class ActivationLicense : CryptoLicense
    {

        //*********
        //** Activation
        //*********
        #region Activation

        /// <summary>
        /// Loads the license from the entered text (serial or license code) and waits for the activation result.
        /// </summary>
        /// <param name="previousLicense">The license that was in use before. May be null.</param>
        /// <param name="silent">If true, the cursor is not changed and no prompting is done.</param>
        /// <param name="parentWindow">The window used as the parent window when a prompt is displayed.</param>
        /// <param name="licenseText">The text entered by the user.</param>
        /// <param name="error">If error occurs, the cause is copied here. Otherwise it contains an empty string ("").</param>
        /// <param name="statusDescription">A user friendly string that could be displayed to end users instead of <paramref name="error"/></param>
        /// <returns>True if the license is activated.</returns>
        internal bool TryActivate(ActivationLicense previousLicense, bool silent, IWin32Window parentWindow, string licenseText, out string error, out string statusDescription)
        {
            // Becomes true only when a previous license exists, its activation state is ready, and
            // its service event check for the Activation stage passes; it later gates the whole
            // previous-license comparison.
            bool comparePreviousLicense = false;

            if (previousLicense != null && IsStateReady(GetActivationState(previousLicense)) && CheckServiceEvent(previousLicense, Bootstrap2.Stage.Activation))
            {
                comparePreviousLicense = true;
            }

            // Trims the input and then removes four resource-defined substrings. The unwrapped
            // result is used as a license code, and its wrapped form is used for the serial test.
            string cleanedText = (string)ReplaceText(ReplaceText(ReplaceText(ReplaceText(TrimString(licenseText), GetResourceString(58024), ""), Resources3.ResourceStrings.xhw(171230), ""), Resources3.ResourceStrings.xhw(53078), ""), Resources3.ResourceStrings.xhw(7952), "");
            // WrapText removes characters matched by a resource regex, uppercases the rest and
            // regroups it into five-character blocks, so IsSerial sees one normalized form
            // whatever spacing the user typed.
            string serial = WrapText(cleanedText);

            if (!IsSerial(serial))
            {
                // Text that is not a serial is treated as a license code: it goes through
                // GetSystemInfo and Base32ToBase64Alt and is stored on this license. No server
                // validation happens on this branch, so flow continues straight to the comparison
                // and status polling.
                SetLicenseCode(this, Base32ToBase64Alt(this, GetSystemInfo(cleanedText)));
            }
            else
            {
                if (!silent)
                {
                    // The wait cursor appears only in non-silent mode and is restored right after
                    // the validation loop.
                    SetCursor(GetWaitCursor());
                }

                // Validate the serial first
                SerialValidationResult serialValidationResult = SerialValidationResult.Failed;
                // Allows at most three validation attempts.
                int tryCounter = 3;
                while (tryCounter > 0 && serialValidationResult != SerialValidationResult.Success)
                {
                    serialValidationResult = GetLicenseFromSerial2(this, serial, "");
                    tryCounter--;
                    // While tries remain, the service is probed after each attempt, including a
                    // successful one. If the probe returns an exception, tryCounter is zeroed so a
                    // failed attempt is not retried against an unreachable service.
                    if (tryCounter > 0 && GetConnectionError() != null)
                    {
                        tryCounter = 0;
                    }
                    // Runs after every attempt, so even a first-try success waits 500 ms before
                    // the loop exits.
                    SleepThread(500);
                }

                if (!silent)
                {
                    SetCursor(GetDefaultCursor());
                }

                if (serialValidationResult != SerialValidationResult.Success)
                {
                    // The SerialCodeInvalid status exception, when present, is appended to the
                    // resource error text after a separator.
                    Exception serialException = (Exception)GetStatusException2(this, LicenseStatus.SerialCodeInvalid);
                    error = (string)GetResourceString(174028);
                    if (serialException != null)
                    {
                        error = (string)ConcatThree(error, GetResourceString(53070), GetExceptionMessage(serialException));
                    }
                    // A manager keyed by ProductKey carries the serial-validation failure, and
                    // ProcessState turns that status into the user-facing description.
                    LicenceManager failedManager = new LicenceManager((string)ProductKey);
                    SetStateEvent(failedManager, LicenceManager.LicenceStatus.ActivationSerialValidationFailed);
                    statusDescription = (string)ProcessState(failedManager, this);
                    return false;
                }
            }

            // Compare with the license that was in use before
            if (comparePreviousLicense && GetLicenseId(this) != 0L)
            {
                // The comparison runs only when this license has a nonzero id; licenses are
                // matched by id.
                bool sameLicense = GetLicenseId(this) == GetLicenseIdAlt(previousLicense);
                bool sameMachine;
                // A license without a machine code counts as bound to this machine.
                if (HasMachineCode(this))
                {
                    sameMachine = ByteArraysEqual(MachineCode, GetLocalMachineCodeRaw(this));
                }
                else
                {
                    sameMachine = true;
                }

                string machinePart1 = "";
                string machinePart2 = "";
                string machinePart3 = "";
                string machinePart4 = "";
                if (HasMachineCode(this))
                {
                    // The machine code is base64-decoded, read as ASCII and split into four parts.
                    // Only the first three parts feed the format strings, and all of them stay
                    // empty when there is no machine code.
                    SplitMachineCode(((Encoding)GetAsciiEncoding()).GetString(Convert.FromBase64String(MachineCodeAsString)), out machinePart1, out machinePart2, out machinePart3, out machinePart4);
                }

                // Outcomes: same license on another machine fails with the machine parts shown;
                // same license on the same machine falls through to status polling; a different
                // license on the same machine goes to GetActivationError; a different license with
                // a different machine reports whether it is the same product.
                if (sameLicense)
                {
                    if (!sameMachine)
                    {
                        error = "";
                        // Fails with an empty error and puts the explanation only in
                        // statusDescription, formatted with the first three machine-code parts.
                        statusDescription = (string)FormatFour(ConcatStrings(GetResourceString(174122), GetStateDefault()), machinePart1, machinePart2, machinePart3);
                        return false;
                    }
                }
                else if (sameMachine)
                {
                    // Decides the outcome through the replacement-license check and local
                    // fallback, run on this license.
                    GetActivationError(previousLicense, out error, out statusDescription);
                    return false;
                }
                else
                {
                    LicenseDetails newDetails = new LicenseDetails(this);
                    LicenseDetails previousDetails = new LicenseDetails(previousLicense);
                    bool sameProduct;
                    // Counts as the same product only if the organisation names match and the new
                    // license's network name equals the previous license's product name.
                    if ((string)GetOrganisationName(newDetails) == (string)GetOrganisationName(previousDetails))
                    {
                        sameProduct = EqualStrings(GetNetworkName(newDetails), previousDetails.GetProductName());
                    }
                    else
                    {
                        sameProduct = false;
                    }

                    // Both branches below fail with an empty error, so callers must show
                    // statusDescription.
                    error = "";
                    if (sameProduct)
                    {
                        statusDescription = string.Format((string)ConcatStrings(GetResourceString(174530), GetStateDefault()), machinePart1, machinePart2, machinePart3);
                    }
                    else
                    {
                        statusDescription = string.Format(string.Concat((string)GetResourceString(174934), (string)GetStateDefault()));
                    }
                    return false;
                }
            }

            if (!silent)
            {
                SetCursor(GetWaitCursor());
            }

            // Wait for the activation result
            bool warningStatus = false;
            // Becomes true once any of the upgradable, verified, registered or cached flags is
            // set, which ends polling.
            bool statusKnown = false;
            // Up to three status checks; the loop also stops early on a warning status.
            int checkCounter = 3;
            while (!warningStatus && checkCounter > 0 && !statusKnown)
            {
                CheckLicenseStatus(silent, parentWindow, true);
                warningStatus = GetActivationClient().IsWarningStatus();
                if (GetIsUpgradable() || GetIsVerified() || GetIsRegistered() || GetIsCached())
                {
                    statusKnown = true;
                }
                checkCounter--;
                // Once activated, the remaining checks are capped at one. For example, activated
                // on the first pass: 3 becomes 2 and is capped to 1, the second pass takes it to
                // 0, so there are two checks in total.
                if (GetIsActivated() && checkCounter > 1)
                {
                    checkCounter = 1;
                }
            }

            if (!silent)
            {
                SetCursor(GetDefaultCursor());
            }

            // Success requires the client to be in the active state. Its state is then reset and
            // both outputs are cleared.
            if (IsStateActive(GetActivationClient()))
            {
                ResetState2(GetActivationClient());
                error = "";
                statusDescription = "";
                return true;
            }

            // Otherwise the error text and description come from the client's state. The flag
            // passed here is false, whereas GetActivationError passes true.
            error = (string)ProcessStateFlag(GetActivationClient(), this, false);
            statusDescription = (string)ProcessState(GetActivationClient(), this);
            return false;
        }

        /// <summary>
        /// Sends four parameters to the service, decrypts the reply and parses it into a ByteCode.
        /// Any exception is logged and reported as NoResponse, and a WebException gets its own log
        /// message.
        /// </summary>
        private HexParser.ByteCode VerifyReplacementLicence()
        {
            HexParser.ByteCode replacementLicenseResponse = default(HexParser.ByteCode);

            try
            {
                // The endpoint, machine code and product version are encrypted with the request
                // key, while the license code is combined with the first key block instead.
                string response = (string)QueryWebService2
                (
                    this,
                    GetResourceString(175250),
                    new string[]
                    {
                        (string)GetResourceString(171304),
                        Resources3.ResourceStrings.xhw(175302),
                        (string)GetResourceString(171372),
                        (string)GetResourceString(171450)
                    },
                    new string[]
                    {
                        nu.CryptoHelper.Encrypt(GetServiceEndpoint(), GetRequestKey()),
                        (string)CombineKeys(GetLicenseCode(this), GetFirstKeyBlock()),
                        nu.CryptoHelper.Encrypt(GetLocalMachineCodeText(this), GetRequestKey()),
                        nu.CryptoHelper.Encrypt(GetProductVersion().ToString(), GetRequestKey())
                    }
                );

                // The decrypted reply is parsed by HexParser, and GetProductItem extracts the
                // result code.
                replacementLicenseResponse = GetProductItem(new HexParser((string)DecryptString2(this, response)));
            }
            catch (WebException ex)
            {
                WriteLog((string)GetResourceString(171548));
                LogException(ex);
                replacementLicenseResponse = HexParser.ByteCode.NoResponse;
            }
            catch (Exception ex)
            {
                WriteLog(Resources3.ResourceStrings.xhw(171646));
                LogException(ex);
                replacementLicenseResponse = HexParser.ByteCode.NoResponse;
            }

            return replacementLicenseResponse;
        }

        /// <summary>
        /// Decides why a different license on this machine cannot be activated. It fills error and
        /// statusDescription and succeeds with an empty error when the replacement is accepted.
        /// </summary>
        internal void GetActivationError(ActivationLicense previousLicense, out string error, out string statusDescription)
        {
            HexParser.ByteCode replacementLicenseResponse = HexParser.ByteCode.NoResponse;
            // Allows up to three service queries. Any non-Success reply is retried, but NoResponse
            // caps the remaining tries at one, so an unreachable service costs at most two
            // queries.
            int tryCounter = 3;
            while (replacementLicenseResponse != HexParser.ByteCode.Success && tryCounter > 0)
            {
                replacementLicenseResponse = VerifyReplacementLicence();
                tryCounter--;
                if (replacementLicenseResponse == HexParser.ByteCode.NoResponse && tryCounter > 1)
                {
                    tryCounter = 1;
                }
            }

            // No answer from the server: check the license locally
            if (replacementLicenseResponse == HexParser.ByteCode.NoResponse)
            {
                // Offline fallback: the result starts as Success and can be downgraded by the
                // checks below.
                replacementLicenseResponse = HexParser.ByteCode.Success;
                // Expiry is checked only when the license has an expiry date; an expiry date
                // before now gives Expired.
                if (CheckDateExpires(this) && IsBefore(GetDateExpires(this), GetNow()))
                {
                    replacementLicenseResponse = HexParser.ByteCode.Expired;
                }

                LicenseDetails details = new LicenseDetails(this);
                // A negative licensed major or minor skips that check. For example, with licensed
                // version 5.2, product 6.0 fails on the major, 5.3 fails on the minor and 4.9
                // passes. Because this runs after the expiry test, VersionTooHigh overrides
                // Expired.
                if (GetNetworkInfoMajor(details) >= 0 && GetProductVersion().Major > GetNetworkInfoMajor(details))
                {
                    replacementLicenseResponse = HexParser.ByteCode.VersionTooHigh;
                }
                else if (GetNetworkInfoMajor(details) >= 0
                    && GetVersionMajor(GetProductVersion()) == GetNetworkInfoMajor(details)
                    && GetNetworkInfoMinor(details) >= 0
                    && GetVersionMinor(GetProductVersion()) > GetNetworkInfoMinor(details))
                {
                    replacementLicenseResponse = HexParser.ByteCode.VersionTooHigh;
                }
            }

            // Reached both on a server Success and on a passing offline fallback. The error is
            // empty and the description is a resource message plus the default state text.
            if (replacementLicenseResponse == HexParser.ByteCode.Success)
            {
                error = "";
                statusDescription = Resources3.ResourceStrings.xhw(175356);
                statusDescription = (string)ConcatStrings(statusDescription, GetStateDefault());
                return;
            }

            // Codes not listed in the switch leave this manager's status untouched. Some cases go
            // through SetStateEvent and others set the status directly.
            LicenceManager licenceManager = new LicenceManager("");
            switch (replacementLicenseResponse)
            {
                case HexParser.ByteCode.Revoked:
                    SetStateEvent(licenceManager, LicenceManager.LicenceStatus.ActivationLicenceIsRevoked);
                    break;
                case HexParser.ByteCode.Deactivated:
                    licenceManager.SetCurrentStatus(LicenceManager.LicenceStatus.OfflineRegistrationLicenceIsDeactivated);
                    break;
                case HexParser.ByteCode.InvalidIPAddress:
                    licenceManager.SetCurrentStatus(LicenceManager.LicenceStatus.ActivationInvalidIPAddress);
                    break;
                case HexParser.ByteCode.Denied:
                    SetStateEvent(licenceManager, LicenceManager.LicenceStatus.ActivationLicenceIsDenied);
                    break;
                case HexParser.ByteCode.TransferFailed:
                    SetStateEvent(licenceManager, LicenceManager.LicenceStatus.ActivationLicenceTransferFailed);
                    break;
                case HexParser.ByteCode.Expired:
                    licenceManager.SetCurrentStatus(LicenceManager.LicenceStatus.ActivationLicenceIsExpired);
                    break;
                case HexParser.ByteCode.AllActivationsTaken:
                    licenceManager.SetCurrentStatus(LicenceManager.LicenceStatus.ActivationAllActivationsTaken);
                    break;
                case HexParser.ByteCode.Failed:
                    SetStateEvent(licenceManager, LicenceManager.LicenceStatus.ActivationFailedForOtherReason);
                    break;
                case HexParser.ByteCode.VersionTooHigh:
                    licenceManager.SetCurrentStatus(LicenceManager.LicenceStatus.ActivationSoftwareVersionTooHigh);
                    break;
            }

            // Both outputs are derived from the manager's status, with the flag set to true here.
            error = (string)ProcessStateFlag(licenceManager, this, true);
            statusDescription = (string)ProcessState(licenceManager, this);
        }

        /// <summary>
        /// Shows a modal dialog whose log text is title, separator and message, and whose other
        /// text is the details. The dialog is disposed in finally even if showing it throws.
        /// </summary>
        internal static void WriteLicenseFile(object owner, object title, object message, object details)
        {
            ReplaceTextDialog dialog = new ReplaceTextDialog();
            try
            {
                SetLogText(dialog, ConcatThree(title, GetResourceString(53070), message));
                SetLogOther(dialog, details);
                ShowFormDialog(dialog, owner);
            }
            finally
            {
                if (dialog != null)
                {
                    DisposeObject(dialog);
                }
            }
        }

        /// <summary>
        /// Contacts the activation service and returns the error, if any.
        /// </summary>
        /// <returns>The exception that occurred, or null if the service answered as expected.</returns>
        public Exception GetConnectionError()
        {
            // Sends the endpoint to the service and expects one resource-defined reply. Any other
            // reply becomes an exception, and every exception is returned rather than thrown, so
            // null means the service answered as expected.
            Exception result = null;
            try
            {
                string[] parms = new string[] { Resources3.ResourceStrings.xhw(175816) };
                string[] data = new string[] { GetServiceEndpoint() };
                if (NotEqualStrings(QueryWebService2(this, GetResourceString(175852), parms, data), Resources3.ResourceStrings.xhw(121172)))
                {
                    throw new Exception((string)GetResourceString(175892));
                }
            }
            catch (Exception ex)
            {
                result = ex;
            }
            return result;
        }

        internal bool IsServerReachable()
        {
            // Temporarily sets the request timeout to 10000 for the probe and restores the
            // caller's value in finally on every path.
            int previousTimeout = GetRequestTimeout();
            try
            {
                SetRequestTimeout(10000);
                if (GetConnectionError() == null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                WriteLog((string)GetResourceString(175970));
                LogException(ex);
                return false;
            }
            finally
            {
                SetRequestTimeout(previousTimeout);
            }
        }

        internal bool IsUnlicensed()
        {
            // Reloads state from the registry before reading LicenseData, and returns true when
            // LicenseData is non-empty.
            ReadRegistryState();
            return !IsNullOrEmptyString(LicenseData);
        }

        /// <summary>
        /// Splits the cleaned code into blocks of five characters.
        /// </summary>
        private string WrapText(string text)
        {
            // Removes every regex match, uppercases the remainder and inserts the resource
            // separator between blocks. Empty input yields an empty string.
            string cleaned = (string)ToUpperText(RegexReplace(new Regex((string)GetResourceString(176032)), text, ""));
            StringBuilder builder = new StringBuilder();
            int length = cleaned.Length;
            int position = 0;
            while (position < length)
            {
                if (position != 0)
                {
                    AppendText(builder, GetResourceString(58902));
                }
                int blockLength = 5;
                // The last block is shortened to what remains. For example, 12 characters give
                // blocks of 5, 5 and 2.
                if (position + blockLength >= length)
                {
                    blockLength = length - position;
                }
                AppendText(builder, SubstringText(cleaned, position, blockLength));
                position += blockLength;
            }
            return builder.ToString();
        }

        #endregion

        #region Key Blocks

        /// <summary>
        /// Builds a 32-byte block from eight starting bytes plus inserted 3-, 6- and 5-byte
        /// segments at indexes 6, 11 and 21, with appended bytes in between. Each insert index is
        /// within the list length at that point.
        /// </summary>
        internal static byte[] GetFirstKeyBlock()
        {
            List<byte> key = new List<byte>() { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            key.InsertRange(6, GetFirstKeyBlockHead());
            key.Add(0x00);
            key.Add(0x00);
            key.InsertRange(11, GetFirstKeyBlockMiddle());
            key.Add(0x00);
            key.Add(0x00);
            key.Add(0x00);
            key.Add(0x00);
            key.Add(0x00);
            key.Add(0x00);
            key.InsertRange(21, GetFirstKeyBlockTail());
            key.Add(0x00);
            key.Add(0x00);
            return (byte[])ToByteArray(key);
        }

        /// <summary>
        /// Segment of six bytes, inserted at index 11.
        /// </summary>
        private static List<byte> GetFirstKeyBlockMiddle()
        {
            return new List<byte>() { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        }

        /// <summary>
        /// Segment of five bytes, inserted at index 21.
        /// </summary>
        private static List<byte> GetFirstKeyBlockTail()
        {
            return new List<byte>() { 0x00, 0x00, 0x00, 0x00, 0x00 };
        }

        /// <summary>
        /// Segment of three bytes, inserted at index 6.
        /// </summary>
        private static List<byte> GetFirstKeyBlockHead()
        {
            return new List<byte>() { 0x00, 0x00, 0x00 };
        }

        /// <summary>
        /// Uses the same assembly steps and insert positions as GetFirstKeyBlock and also yields 32
        /// bytes.
        /// </summary>
        internal static byte[] GetSecondKeyBlock()
        {
            List<byte> key = new List<byte>() { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            key.InsertRange(6, GetSecondKeyBlockHead());
            key.Add(0x00);
            key.Add(0x00);
            key.InsertRange(11, GetSecondKeyBlockMiddle());
            key.Add(0x00);
            key.Add(0x00);
            key.Add(0x00);
            key.Add(0x00);
            key.Add(0x00);
            key.Add(0x00);
            key.InsertRange(21, GetSecondKeyBlockTail());
            key.Add(0x00);
            key.Add(0x00);
            return (byte[])ToByteArray(key);
        }

        private static List<byte> GetSecondKeyBlockMiddle()
        {
            return new List<byte>() { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        }

        private static List<byte> GetSecondKeyBlockTail()
        {
            return new List<byte>() { 0x00, 0x00, 0x00, 0x00, 0x00 };
        }

        private static List<byte> GetSecondKeyBlockHead()
        {
            return new List<byte>() { 0x00, 0x00, 0x00 };
        }

        #endregion
    }


}
