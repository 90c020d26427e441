/*
 * Adds activation-service handling to CryptoLicense. The static constructor loads fixed resource
 * strings and the HKLM registry root and runs one-time network setup. Each instance then resolves
 * the license service URL and only after that reads the stored license. The URL is tried in order:
 * a fresh download, a value cached in a registry subkey named after the product code, and finally
 * a built-in default. Many private status flags sit behind plain getter and setter pairs, and
 * outgoing web requests get default credentials, the default proxy and a per-instance timeout.
 */
namespace Licensing4
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using Microsoft.Win32;
    using LogicNP.CryptoLicensing;
    using Core;
    using Licensing6;
    using Resources3;

    /// <exclude/>
    internal partial class ActivationLicense : CryptoLicense
    {
        /// <summary>
        /// Last-resort service URL, returned when neither the downloaded nor the cached value
        /// passes CheckSerialFormat; a download equal to it is not cached.
        /// </summary>
        private static object defaultServiceUrl;

        /// <summary>
        /// Address handed to DownloadString2 to fetch the current service URL.
        /// </summary>
        private static object serviceUrlKey;

        internal static int maxRetries;

        internal static int lastErrorCode;

        internal static int retryDelay;

        internal static readonly object registryRootPath;

        /// <summary>
        /// HKLM root; ReadRegistryValue opens and WriteRegistryValue creates the product-code
        /// subkey beneath it, and writes there can throw without administrative rights, which the
        /// writer catches and logs.
        /// </summary>
        private static readonly object registryRoot;

        private static readonly int ChunkSize;

        private object serviceLocation;

        /// <summary>
        /// Created at construction so GetErrorsByStatus never returns null.
        /// </summary>
        private Dictionary<LicenseStatus, Exception> errorsByStatus = new Dictionary<LicenseStatus, Exception>();

        private LicenseStatus currentStatus;

        private bool isActivated;

        private bool isOnline;

        private bool isTrial;

        private bool isExpired;

        private bool isLocked;

        private bool isRevoked;

        private bool isSuspended;

        private bool isTransferable;

        private bool isBlacklisted;

        private bool isUpgradable;

        private bool isVerified;

        private bool isRegistered;

        private bool isCached;

        private bool isDirty;

        private object activationClient;

        private object productCode;

        private object ProductKey;

        private object serviceEndpoint;

        private object storagePath;

        private object LicenseKey;

        private object keyValueText;

        private object fallbackText;

        private object lastReadValue;

        private object contactEmailBacking;

        private static object hardwareIds;

        private static object hardwareInfo;

        private static object boardId;

        private object contactPhone;

        private bool activatedFlag;

        private int activationCode;

        private object LicenseData;

        private int attemptCount;

        private int checkCode;

        private object productVersion;

        /// <summary>
        /// Milliseconds, copied into HttpWebRequest.Timeout by InitWebRequest; 20000 means each
        /// request waits up to 20 seconds.
        /// </summary>
        private int requestTimeout = 20000;

        private static object defaultCache;

        /// <summary>
        /// Runs once before the first instance is built, so every constructor already sees
        /// defaultServiceUrl, serviceUrlKey and registryRoot set.
        /// </summary>
        static ActivationLicense()
        {
            defaultServiceUrl = GetResourceString(166282);
            serviceUrlKey     = GetResourceString(166384);
            maxRetries        = 14;
            lastErrorCode     = 14;
            retryDelay        = 6;
            registryRootPath  = ResourceStrings.xhw(166496);
            registryRoot      = Registry.LocalMachine;
            ChunkSize         = 1;

            SetExpect100Continue(false);
            InitNetwork();
            InitFallback();
            CollectBoardId();
        }

        /// <summary>
        /// The base class receives the storage mode and registry path first. productCode is the raw
        /// code plus a resource suffix and names the registry subkey, while ProductKey keeps the
        /// raw code. InitializeService must stay last because the URL lookup reads productCode.
        /// </summary>
        internal ActivationLicense(string pStoragePath, Version pProductVersion, LicenseStorageMode pStorageMode, string pRegistryPath,
                   string pProductCode, string pLicenseServiceSettingsFilePath) : base(pStorageMode, pRegistryPath)
        {
            // Starts as an empty string so GetLicenseOwner returns "" rather than null; no shown
            // code assigns it again.
            this.serviceLocation = "";

            this.productVersion   = pProductVersion;
            this.activationClient = new LicenceManager(pProductCode);
            this.productCode      = ConcatStrings(pProductCode, GetResourceString(166508));
            this.ProductKey       = pProductCode;
            this.serviceEndpoint  = pLicenseServiceSettingsFilePath;

            base.LicenseServiceSettingsFilePath = pLicenseServiceSettingsFilePath;

            this.InitializeService(pStoragePath);
        }

        /// <summary>
        /// These Get/Set pairs only read or write their backing fields; setting a flag such as
        /// isDirty triggers no save, event or validation here.
        /// </summary>
        private LicenseStatus GetCurrentStatus()
        {
            return this.currentStatus;
        }

        private void SetCurrentStatus(LicenseStatus value)
        {
            this.currentStatus = value;
        }

        private Dictionary<LicenseStatus, Exception> GetErrorsByStatus()
        {
            return this.errorsByStatus;
        }

        private bool GetIsActivated()
        {
            return this.isActivated;
        }

        private void SetIsActivated(bool value)
        {
            this.isActivated = value;
        }

        private bool GetIsOnline()
        {
            return this.isOnline;
        }

        private void SetIsOnline(bool value)
        {
            this.isOnline = value;
        }

        private bool GetIsTrial()
        {
            return this.isTrial;
        }

        private void SetIsTrial(bool value)
        {
            this.isTrial = value;
        }

        private bool GetIsExpired()
        {
            return this.isExpired;
        }

        private void SetIsExpired(bool value)
        {
            this.isExpired = value;
        }

        private bool GetIsLocked()
        {
            return this.isLocked;
        }

        private void SetIsLocked(bool value)
        {
            this.isLocked = value;
        }

        private bool GetIsRevoked()
        {
            return this.isRevoked;
        }

        private void SetIsRevoked(bool value)
        {
            this.isRevoked = value;
        }

        private bool GetIsSuspended()
        {
            return this.isSuspended;
        }

        private void SetIsSuspended(bool value)
        {
            this.isSuspended = value;
        }

        private bool GetIsTransferable()
        {
            return this.isTransferable;
        }

        private void SetIsTransferable(bool value)
        {
            this.isTransferable = value;
        }

        private bool GetIsBlacklisted()
        {
            return this.isBlacklisted;
        }

        private void SetIsBlacklisted(bool value)
        {
            this.isBlacklisted = value;
        }

        private bool GetIsUpgradable()
        {
            return this.isUpgradable;
        }

        private void SetIsUpgradable(bool value)
        {
            this.isUpgradable = value;
        }

        private bool GetIsVerified()
        {
            return this.isVerified;
        }

        private void SetIsVerified(bool value)
        {
            this.isVerified = value;
        }

        private bool GetIsRegistered()
        {
            return this.isRegistered;
        }

        private void SetIsRegistered(bool value)
        {
            this.isRegistered = value;
        }

        private bool GetIsCached()
        {
            return this.isCached;
        }

        private void SetIsCached(bool value)
        {
            this.isCached = value;
        }

        private bool GetIsDirty()
        {
            return this.isDirty;
        }

        private void SetIsDirty(bool value)
        {
            this.isDirty = value;
        }

        internal LicenceManager GetActivationClient()
        {
            return (LicenceManager) this.activationClient;
        }

        private string GetProductCode()
        {
            return (string) this.productCode;
        }

        /// <summary>
        /// Returns ProductKey, which the constructor fills with the raw product code passed in.
        /// </summary>
        private string GetContactName()
        {
            return (string) this.ProductKey;
        }

        private string GetServiceEndpoint()
        {
            return (string) this.serviceEndpoint;
        }

        private Version GetProductVersion()
        {
            return (Version) this.productVersion;
        }

        private int GetRequestTimeout()
        {
            return this.requestTimeout;
        }

        private void SetRequestTimeout(int value)
        {
            this.requestTimeout = value;
        }

        /// <summary>
        /// Overrides the CryptoLicense request hook. Credentials are always set. The proxy branch
        /// runs only when GetDefaultProxy is non-null, and then it also gives the proxy the default
        /// network credentials. The timeout is applied last.
        /// </summary>
        public override void InitWebRequest(HttpWebRequest pRequest)
        {
            pRequest.Credentials = (ICredentials) GetDefaultCredentials();

            if (GetDefaultProxy() != null)
            {
                SetProxy(pRequest, WebRequest.DefaultWebProxy);
                SetCredentials(pRequest, CredentialCache.DefaultCredentials);

                ((IWebProxy) GetProxy(pRequest)).Credentials = CredentialCache.DefaultNetworkCredentials;
            }

            pRequest.Timeout = this.GetRequestTimeout();
        }

        /// <summary>
        /// False here; an override returning true makes WriteRegistryValue skip all registry
        /// writes.
        /// </summary>
        internal virtual bool IsInUseByActivationGenerator => false;

        /// <summary>
        /// Example trace: the download returns a valid URL that differs from the default, so it is
        /// written to the registry and returned. On a later run the download throws, the result
        /// stays empty, and the cached registry value is returned if it passes CheckSerialFormat.
        /// If that also fails, ClearActivationState runs and the default is returned.
        /// </summary>
        protected virtual string GetLicenceServiceURL()
        {
            var result = "";

            // The download is skipped entirely when ReadActivationFlag returns true, leaving
            // result empty for the format check.
            if (!this.ReadActivationFlag())
            {
                try
                {
                    using (var client = new ActivationWebClient())
                    {
                        // A 5000 ms timeout keeps a slow or unreachable service from stalling
                        // construction, since this runs inside the constructor.
                        SetClientTimeout(client, 5000);

                        result = (string) DownloadString2(client, serviceUrlKey);
                        result = (string) TrimString(result);
                    }
                }
                catch (Exception pException)
                {
                    // Download errors are logged and swallowed; result stays empty if
                    // DownloadString2 itself threw.
                    this.WriteLog((string) GetResourceString(166546));
                    this.LogException(pException);
                }
            }

            if (CheckSerialFormat(result))
            {
                // A valid URL equal to the default is not cached; ClearActivationState runs
                // instead.
                if (NotEqualStrings(result, defaultServiceUrl))
                    this.WriteRegistryValue(result);
                else
                    this.ClearActivationState();

                return result;
            }

            var stored = this.ReadRegistryValue();

            if (CheckSerialFormat(stored))
                return stored;

            this.ClearActivationState();

            return (string) defaultServiceUrl;
        }

        /// <summary>
        /// True only for a non-empty value that starts with one resource string and ends with
        /// another. Both checks use invariant-culture comparison.
        /// </summary>
        private static bool IsValidHost(object value)
        {
            if (IsNullOrEmptyString(value))
                return false;

            if (!StartsWithText(value, GetResourceString(166624), StringComparison.InvariantCulture))
                return false;

            return EndsWithText(value, ResourceStrings.xhw(166636), StringComparison.InvariantCulture);
        }

        /// <summary>
        /// The service URL is pushed to the base class before ReadStoredLicense and
        /// LoadRegisteredName run, and storagePath is assigned just before them.
        /// </summary>
        private void InitializeService(string pStoragePath)
        {
            SetLicenseServiceUrl(this, this.GetLicenceServiceURL());

            this.storagePath = pStoragePath;

            this.ReadStoredLicense();
            this.LoadRegisteredName();
        }

        internal string GetLicenseOwner()
        {
            return (string) this.serviceLocation;
        }

        internal string GetStoragePath()
        {
            return (string) this.storagePath;
        }

        internal string GetMachineName()
        {
            return (string) this.keyValueText;
        }

        internal void SetMachineName(string value)
        {
            this.keyValueText = value;
        }

        internal string GetOfficeLocationValue()
        {
            return (string) this.fallbackText;
        }

        internal void SetOfficeLocationValue(string value)
        {
            this.fallbackText = value;
        }

        internal string OfficeLocation
        {
            get { return (string) this.lastReadValue; }
            set { this.lastReadValue = value; }
        }

        internal string ContactEmail
        {
            get { return (string) this.contactEmailBacking; }
            set { this.contactEmailBacking = value; }
        }

        internal string GetContactPhone()
        {
            return (string) this.contactPhone;
        }

        /// <summary>
        /// Converts the stage to a status code through GetStatusCode and delegates to the static
        /// overload with this instance.
        /// </summary>
        internal bool IsFeatureEnabled(Bootstrap2.Stage pStage)
        {
            return IsFeatureEnabled(this, GetStatusCode(pStage));
        }

        /// <summary>
        /// Returns "" when IsInUseByGenerator is true, the subkey is missing, the value is absent
        /// (its default is ""), or any exception is caught and logged. Otherwise the value is
        /// converted with ToStringValue and trimmed.
        /// </summary>
        private string ReadRegistryValue()
        {
            var result = "";

            if (IsInUseByGenerator(this))
                return result;

            try
            {
                var key = (RegistryKey) OpenRegistrySubKey(registryRoot, this.GetProductCode());

                try
                {
                    if (key != null)
                    {
                        object val = key.GetValue((string) GetResourceString(166664), "");

                        if (val != null)
                        {
                            result = (string) ToStringValue(val);
                            result = (string) TrimString(result);
                        }
                    }
                }
                finally
                {
                    // The key is disposed in finally so the handle is released even when reading
                    // or converting throws.
                    if (key != null)
                        DisposeObject(key);
                }
            }
            catch (Exception ex)
            {
                this.WriteLog((string) GetResourceString(166702));
                this.LogException(ex);
            }

            return result;
        }

        /// <summary>
        /// CreateSubKey opens the product-code subkey or creates it if absent. The string is stored
        /// under the value name from resource id 166664, the same id ReadRegistryValue reads.
        /// </summary>
        private void WriteRegistryValue(string pValue)
        {
            if (this.IsInUseByActivationGenerator)
                return;

            try
            {
                var key = ((RegistryKey) registryRoot).CreateSubKey(this.GetProductCode());

                try
                {
                    SetRegistryValue(key, ResourceStrings.xhw(166664), pValue, RegistryValueKind.String);
                }
                finally
                {
                    if (key != null)
                        DisposeObject(key);
                }
            }
            catch (Exception ex)
            {
                // Write failures are logged but not rethrown, so GetLicenceServiceURL still
                // returns the downloaded URL even when caching it fails.
                this.WriteLog((string) GetResourceString(166800));
                this.LogException(ex);
            }
        }
    }
}
