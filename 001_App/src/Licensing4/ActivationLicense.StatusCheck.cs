/*
 * Gathers machine details and works out this licence's state from three sources: the licensing
 * library's own status, an optional check against a server (ConnectToServer), and a reply from a
 * licence web service (RequestActivation). CheckLicenseStatus is the entry point. It clears the
 * shared flags, fills them from each source in a fixed order, records the library's per-status
 * exceptions, and then calls RunStateMachine. RunStateMachine reduces the flags to one
 * LicenceManager status for the activation client before StartWorkers runs. CollectHardwareInfo
 * fills the static hardwareInfo field that GetHardwareInfo returns, and FormatKey and CleanKey add
 * and remove key grouping.
 */
using System;
using System.Management;
using System.Net;
using System.Windows.Forms;
using Catalog;
using Core;
using Licensing3;
using Licensing6;
using LogicNP.CryptoLicensing;
using nu;
using Resources3;

namespace Licensing4
{
    internal partial class ActivationLicense : LogicNP.CryptoLicensing.CryptoLicense
    {
        /// <summary>
        /// Runs a WMI query whose text comes from a resource string and joins one property of each
        /// returned object, with a separator between them. Any exception replaces the whole result
        /// with a fixed resource string, so partly collected text is dropped.
        /// </summary>
        static void CollectHardwareInfo()
        {
            // Reset first so a repeated call does not append to the previous result.
            hardwareInfo = "";

            try
            {
                ManagementObjectSearcher searcher =
                new ManagementObjectSearcher(ResourceStrings.GetString(171080));

                try
                {
                    ManagementObjectCollection.ManagementObjectEnumerator enumerator =
                    (ManagementObjectCollection.ManagementObjectEnumerator)GetWmiEnumerator(ExecuteWmiQuery(searcher));

                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            ManagementObject info = (ManagementObject)enumerator.Current;

                            // The separator goes in only after some text exists, so the result
                            // never starts with one. It is added before the property is checked,
                            // so a null property after earlier text still leaves a separator.
                            if (GetStringLength(hardwareInfo) > 0)
                                hardwareInfo = ConcatStrings(hardwareInfo, GetResourceString(95684));

                            object p = null;
                            if (info != null)
                                p = GetWmiPropertyValue(info, ResourceStrings.GetString(171142));

                            if (p != null)
                                hardwareInfo = ConcatStrings(hardwareInfo, p.ToString());
                        }
                    }
                    finally
                    {
                        // The finally blocks dispose the enumerator and then the searcher, even
                        // when enumeration throws; that exception then reaches the outer catch.
                        if (enumerator != null)
                            DisposeObject(enumerator);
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
                // This also covers failures while building the query or disposing.
                hardwareInfo = ResourceStrings.GetString(171170);
            }
        }

        /// <summary>
        /// Returns whatever CollectHardwareInfo last stored in the shared static field.
        /// </summary>
        string GetHardwareInfo()
        {
            return (string)hardwareInfo;
        }

        /// <summary>
        /// Returns GetMachineName2's value, or a fixed resource string if it throws
        /// InvalidOperationException; other exception types propagate to the caller.
        /// </summary>
        internal static string ReadMachineKey()
        {
            string text;

            try
            {
                text = (string)GetMachineName2();
            }
            catch (InvalidOperationException)
            {
                text = (string)GetResourceString(171202);
            }

            return text;
        }

        /// <summary>
        /// Same fallback pattern as ReadMachineKey, but with GetUserName and a different resource
        /// string.
        /// </summary>
        internal static string ReadRegistryKey()
        {
            string text;

            try
            {
                text = (string)GetUserName();
            }
            catch (InvalidOperationException)
            {
                text = ResourceStrings.GetString(50662);
            }

            return text;
        }

        /// <summary>
        /// The raw local machine code is encoded with EncodeBase32 first, and that text is passed
        /// to GetHardwareId.
        /// </summary>
        internal string GetActivationCode()
        {
            return (string)GetHardwareId(EncodeBase32(this, GetLocalMachineCodeRaw(this)));
        }

        /// <summary>
        /// Inserts a separator after every six characters. For a 14-character key, the first insert
        /// is at 6 (length 15). The next is at 13 (length 16). At 20 the loop stops, giving groups
        /// of 6, 6 and 2. A key of six or fewer characters is unchanged. Stepping by groupSize + 1
        /// skips the inserted separator only if it is one character long.
        /// </summary>
        static string FormatKey(object aja)
        {
            string text = (string)aja;
            int groupSize = 6;
            int num = groupSize;

            while (num < GetStringLength(text))
            {
                text = (string)InsertText(text, num, GetResourceString(58902));
                num = num + groupSize + 1;
            }

            return text;
        }

        /// <summary>
        /// Removes five resource strings by replacing them with empty text, including the separator
        /// FormatKey inserts, so a grouped key is reduced back to its plain characters.
        /// </summary>
        static string CleanKey(object ajb)
        {
            return ((string)ReplaceText(ReplaceText(((string)ReplaceText(ajb, GetResourceString(58024), ""))
                .Replace((string)GetResourceString(171230), ""), ResourceStrings.GetString(53078), ""),
                ResourceStrings.GetString(7952), "")).Replace((string)GetResourceString(58902), "");
        }

        /// <summary>
        /// Flag test used by HasStatus. Every bit of ajd must be set in ajb. For example, ajb =
        /// SignatureInvalid | EvaluationlTampered with ajd = SignatureInvalid gives true. Under the
        /// bit rule a value with no bits set would match any status, so Valid is compared exactly.
        /// </summary>
        static bool ContainsFlags(LogicNP.CryptoLicensing.LicenseStatus ajb, LogicNP.CryptoLicensing.LicenseStatus ajd)
        {
            if (ajd == LogicNP.CryptoLicensing.LicenseStatus.Valid)
            {
                return ajb == LogicNP.CryptoLicensing.LicenseStatus.Valid;
            }
            else
            {
                return (ajb & ajd) == ajd;
            }
        }

        bool HasStatus(LogicNP.CryptoLicensing.LicenseStatus ajb)
        {
            return ContainsFlags(this.GetCurrentStatus(), ajb);
        }

        /// <summary>
        /// True when the current status has any bit outside ajb.
        /// </summary>
        bool HasStatusBeyond(LogicNP.CryptoLicensing.LicenseStatus ajb)
        {
            return (this.GetCurrentStatus() & ~ajb) != 0;
        }

        /// <summary>
        /// Compares the product version with the major and minor limits from LicenseDetails; a
        /// negative limit means no limit. With a limit of 3.2: version 4.0 fails, 2.9 passes
        /// because its major differs, 3.5 fails and 3.1 passes.
        /// </summary>
        bool IsVersionCompatible()
        {
            LicenseDetails ajb = new LicenseDetails((LogicNP.CryptoLicensing.CryptoLicense)this);

            if (GetNetworkInfoMajor(ajb) < 0)
                return true;

            if (this.GetProductVersion().Major > GetNetworkInfoMajor(ajb))
                return false;

            if (GetVersionMajor(this.GetProductVersion()) != GetNetworkInfoMajor(ajb))
                return true;

            if (GetNetworkInfoMinor(ajb) < 0)
                return true;

            if (GetVersionMinor(this.GetProductVersion()) > GetNetworkInfoMinor(ajb))
                return false;

            return true;
        }

        /// <summary>
        /// Returns Valid without any request unless at least one of the six stages is enabled.
        /// Otherwise it sends seven named values to the web service, decrypts the reply into a
        /// LogEntry and returns its level. Any exception is logged and turned into Error.
        /// </summary>
        LogEntry.LogLevel RequestActivation()
        {
            LogEntry.LogLevel result = LogEntry.LogLevel.Valid;

            if (!IsFeatureEnabled(Bootstrap2.Stage.Activation)
                && !IsFeatureEnabled(Bootstrap2.Stage.Registration)
                && !IsFeatureEnabled(Bootstrap2.Stage.Startup)
                && !IsFeatureEnabled(Bootstrap2.Stage.Initial)
                && !IsFeatureEnabled(Bootstrap2.Stage.Online)
                && !IsFeatureEnabled(Bootstrap2.Stage.Update))
            {
                return result;
            }

            try
            {
                // Summarises the four flags ConnectToServer may have set, so CheckLicenseStatus
                // must run that step before this call. The result is sent as one of two resource
                // strings in values[3].
                bool flag = this.GetIsUpgradable() || this.GetIsVerified() || this.GetIsRegistered() || this.GetIsCached();

                string[] names = new string[]
                {
                    (string)GetResourceString(171304),
                    (string)GetResourceString(171340),
                    (string)GetResourceString(171372),
                    (string)GetResourceString(171404),
                    (string)GetResourceString(171450),
                    (string)GetResourceString(171474),
                    ResourceStrings.GetString(171502)
                };

                // Each values entry pairs with the names entry at the same index.
                string[] values = new string[7];
                values[0] = (string)CombineKeys(this.GetServiceEndpoint(), GetRequestKey());
                values[1] = (string)CombineKeys(GetLicenseCode(this), GetRequestKey());
                values[2] = (string)CombineKeys(GetLocalMachineCodeText(this), GetFirstKeyBlock());
                values[3] = (string)CombineKeys(flag ? GetResourceString(75044) : GetResourceString(47272), GetFirstKeyBlock());
                values[4] = CryptoHelper.Encrypt(this.GetProductVersion().ToString(), GetFirstKeyBlock());
                values[5] = (string)CombineKeys(GetPlatformInfo(), GetFirstKeyBlock());
                // A null contact email is sent as empty text.
                values[6] = (string)CombineKeys(this.ContactEmail ?? "", GetFirstKeyBlock());

                string text = (string)QueryWebService2(this, GetResourceString(171236), names, values);

                LogEntry entry = new LogEntry((string)DecryptString2(this, text));
                result = GetCatalogItem(entry);

                // Only a non-Error reply stores the returned licence code; on Error the existing
                // code is kept.
                if (result != LogEntry.LogLevel.Error)
                {
                    SetLicenseCode(this, GetCatalogValue(entry));
                }
            }
            catch (WebException ex)
            {
                // WebException is caught separately only to log a different message; both paths
                // return Error.
                result = LogEntry.LogLevel.Error;
                WriteLog((string)GetResourceString(171548));
                LogException(ex);
            }
            catch (Exception ex)
            {
                result = LogEntry.LogLevel.Error;
                WriteLog((string)GetResourceString(171646));
                LogException(ex);
            }

            return result;
        }

        /// <summary>
        /// Builds the full licence state afresh on each call and ends by publishing it through
        /// RunStateMachine and starting the workers.
        /// </summary>
        internal void CheckLicenseStatus(bool isFromOnlineMethod, System.Windows.Forms.IWin32Window window, bool canDownload)
        {
            // All flags are cleared so results from an earlier call cannot carry over; IsDirty
            // instead takes canDownload, which later decides whether tampered evaluation data is
            // reset.
            this.SetIsActivated(false);
            this.SetIsOnline(false);
            this.SetIsTrial(false);
            this.SetIsExpired(false);
            this.SetIsLocked(false);
            this.SetIsRevoked(false);
            this.SetIsSuspended(false);
            this.SetIsTransferable(false);
            this.SetIsBlacklisted(false);
            this.SetIsUpgradable(false);
            this.SetIsVerified(false);
            this.SetIsRegistered(false);
            this.SetIsCached(false);
            this.SetIsDirty(canDownload);

            // Marks the licence revoked before the server and web checks run. Revoked combined
            // with any server flag later forces ActivationFailed.
            if (CheckMaxActivations(this))
                this.SetIsRevoked(true);

            // The server is contacted only when not in use by the activation generator and the
            // Online stage is enabled. ActivationStatus values other than the four listed set no
            // flag.
            if (!this.IsInUseByActivationGenerator && IsFeatureEnabled(Bootstrap2.Stage.Online))
            {
                ActivationStatus f = this.ConnectToServer(isFromOnlineMethod, window);

                switch (f)
                {
                    case ActivationStatus.Upgradable:
                        this.SetIsUpgradable(true);
                        break;
                    case ActivationStatus.Verified:
                        this.SetIsVerified(true);
                        break;
                    case ActivationStatus.Registered:
                        this.SetIsRegistered(true);
                        break;
                    case ActivationStatus.Cached:
                        this.SetIsCached(true);
                        break;
                }
            }

            // The web request runs whether or not the server step ran, and it reads the server
            // flags set just above.
            LogEntry.LogLevel result = this.RequestActivation();

            switch (result)
            {
                case LogEntry.LogLevel.Valid:
                    // This status can still be replaced further down, when the final else branch
                    // takes the library's own status.
                    if (this.GetIsUpgradable() || this.GetIsVerified() || this.GetIsRegistered() || this.GetIsCached())
                    {
                        if (this.GetIsRevoked())
                            this.SetCurrentStatus(LicenseStatus.ActivationFailed);
                        else
                            this.SetCurrentStatus(LicenseStatus.NotValidated);
                    }
                    break;
                case LogEntry.LogLevel.Trial:
                    this.SetIsTrial(true);
                    break;
                case LogEntry.LogLevel.Online:
                    this.SetIsOnline(true);
                    break;
                case LogEntry.LogLevel.Locked:
                    this.SetIsLocked(true);
                    break;
                case LogEntry.LogLevel.Transferable:
                    this.SetIsTransferable(true);
                    break;
                case LogEntry.LogLevel.Unchanged:
                    break;
                case LogEntry.LogLevel.Blacklisted:
                    this.SetIsBlacklisted(true);
                    break;
                case LogEntry.LogLevel.Expired:
                    this.SetIsExpired(true);
                    break;
                // An Error reply sets IsActivated, which RunStateMachine maps to the "server
                // contact disconnected" status.
                case LogEntry.LogLevel.Error:
                    this.SetIsActivated(true);
                    break;
            }

            // The version check is skipped when IsInUseByGenerator is true. A failed check sets
            // IsSuspended, which outranks every other cause in RunStateMachine.
            if (!IsInUseByGenerator(this) && !this.IsVersionCompatible())
            {
                this.SetIsSuspended(true);

                if (this.GetIsRevoked())
                    this.SetCurrentStatus(LicenseStatus.ActivationFailed);
                else
                    this.SetCurrentStatus(LicenseStatus.NotValidated);
            }
            else if (this.GetIsRevoked()
                && (this.GetIsActivated() || this.GetIsUpgradable() || this.GetIsVerified() || this.GetIsRegistered() || this.GetIsCached()))
            {
                // Revoked together with a server or activation flag overrides the library's
                // status.
                this.SetCurrentStatus(LicenseStatus.ActivationFailed);
            }
            else
            {
                // The library's own status replaces anything set earlier in this call.
                this.SetCurrentStatus(GetLicenseStatus(this));

                // Reset only when canDownload set IsDirty. The status stays EvaluationlTampered
                // for the rest of this call.
                if (this.GetIsDirty() && this.GetCurrentStatus() == LicenseStatus.EvaluationlTampered)
                    base.ResetEvaluationInfo();

                // The per-status error map is rebuilt from scratch each time.
                errorsByStatus.Clear();

                // Every enum value is bit-tested against the current status, and the library's
                // exception is stored for each one that is set and has an exception.
                LicenseStatus[] statuses = (LicenseStatus[])GetEnumValues(typeof(LicenseStatus));

                for (int index = 0; index < statuses.Length; index++)
                {
                    LicenseStatus status = statuses[index];

                    if (!this.HasStatus(status))
                        continue;

                    Exception error = base.GetStatusException(status);
                    if (error == null)
                        continue;

                    errorsByStatus[status] = error;

                    bool shouldLog = true;
                    // An invalid signature is still stored but not logged when the licence code is
                    // null or empty.
                    if (status == LicenseStatus.SignatureInvalid && string.IsNullOrEmpty((string)GetLicenseCode(this)))
                        shouldLog = false;

                    if (shouldLog)
                    {
                        WriteLog((string)ConcatStrings(GetResourceString(171738), status.ToString()));
                        LogException(error);
                    }
                }

                // This status is not passed on as-is. A web failure sets IsActivated and anything
                // else sets IsTrial, and the bit is then removed from both the status and the
                // error map.
                if (this.HasStatus(LicenseStatus.ServiceNotificationFailed))
                {
                    if (this.IsWebFailureStatus(LicenseStatus.ServiceNotificationFailed))
                        this.SetIsActivated(true);
                    else
                        this.SetIsTrial(true);

                    // XOR clears the bit here because HasStatus has just confirmed it is set.
                    this.SetCurrentStatus(this.GetCurrentStatus() ^ LicenseStatus.ServiceNotificationFailed);
                    this.GetErrorsByStatus().Remove(LicenseStatus.ServiceNotificationFailed);
                }
            }

            // Runs only after every flag and status above is final, so the mapping sees the
            // complete state before the workers start.
            this.RunStateMachine();
            StartWorkers();
        }

        /// <summary>
        /// Turns what CheckLicenseStatus found into the licence status of the activation client:
        /// first the version, then the library's own status, then the LAN server's answer, then
        /// the licence service's answer for a licence that is otherwise valid.
        /// </summary>
        private void RunStateMachine()
        {
            // The first true condition wins, so the order sets priority. A suspended and revoked
            // licence reports the version error, and any library failure outranks the server and
            // web service flags. ActivationFailed and Blacklisted both map to
            // ValidationLicenceIsRevoked. The expiry date is checked before the web service's own
            // expired flag.
            LicenceManager.LicenceStatus status;

            if (this.GetIsSuspended())
                status = LicenceManager.LicenceStatus.ValidationSoftwareVersionTooHigh;
            else if (this.HasStatus(LicenseStatus.SignatureInvalid))
                status = LicenceManager.LicenceStatus.ValidationLicenceHasIncorrectSignature;
            else if (this.HasStatus(LicenseStatus.EvaluationlTampered))
                status = LicenceManager.LicenceStatus.ValidationSystemClockTampered;
            else if (this.HasStatus(LicenseStatus.ActivationFailed))
                status = LicenceManager.LicenceStatus.ValidationLicenceIsRevoked;
            else if (!this.HasStatus(LicenseStatus.Valid))
                status = LicenceManager.LicenceStatus.ValidationFailedForOtherReason;
            else if (this.GetIsUpgradable())
                status = LicenceManager.LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection;
            else if (this.GetIsVerified())
                status = LicenceManager.LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet;
            else if (this.GetIsRegistered())
                status = LicenceManager.LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId;
            else if (this.GetIsCached())
                status = LicenceManager.LicenceStatus.ValidationLicenceFailedSiteValidationError;
            else if (CheckDateExpires(this) && IsBefore(GetDateExpires(this), GetNow()))
                status = LicenceManager.LicenceStatus.ValidationLicenceHasExpired;
            else if (this.GetIsExpired())
                status = LicenceManager.LicenceStatus.ValidationServerSaysLicenceExpired;
            else if (this.GetIsBlacklisted())
                status = LicenceManager.LicenceStatus.ValidationLicenceIsRevoked;
            else if (this.GetIsLocked())
                status = LicenceManager.LicenceStatus.ValidationLicenceIsDenied;
            else if (this.GetIsTransferable())
                status = LicenceManager.LicenceStatus.ValidationLicenceIsDeactivated;
            else if (this.GetIsOnline())
                status = LicenceManager.LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress;
            else if (this.GetIsTrial())
                status = LicenceManager.LicenceStatus.ValidationLicenceIsInGracePeriod;
            else if (this.GetIsActivated())
                status = LicenceManager.LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected;
            else
                status = LicenceManager.LicenceStatus.Valid;

            // Passes the single chosen status to the activation client.
            SetStateEvent(this.GetActivationClient(), status);
        }
    }
}
