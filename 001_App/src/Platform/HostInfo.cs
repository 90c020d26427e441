/*
 * Holds one host's inventory record (user, department, office, product key, domain, OS text,
 * hardware, warranty, logon and licence data) and turns each value into display text through
 * public Get methods. Each field sits behind an internal Fetch method or getter; some setters are
 * private, so those values can only change from inside the class. Static helpers take object
 * arguments and cast them before calling framework APIs, so a wrong runtime type throws
 * InvalidCastException. BuildWindowsName parses a '¬'-separated OS description and maps its
 * version numbers to resource strings. The static constructor initialises the resource table
 * before any of these lookups run.
 */
#pragma warning disable
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Net;
using System.Windows.Forms;
using System.Security.Principal;

namespace Platform
{
    class HostInfo
    {
        /// <summary>
        /// The licence row can be read by any internal caller, but only StoreAdapter, which is
        /// private, can replace it.
        /// </summary>
        private Licensing.Data.LicenseRow adapter;
        private long logonServerId;
        private string machineCode;
        private System.DateTime lastLogon;
        private System.Nullable<System.DateTime> licenseExpiry;
        private System.Net.IPAddress ipAddress;
        private string userName;
        private string department;
        private string officeLocation;
        private string activationContext;
        private string productKey;
        private System.Nullable<System.DateTime> installDate;
        private string domainName;
        private string osInfo;
        private string manufacturer;
        private string model;
        private System.Nullable<System.DateTime> warrantyEnd;
        private string biosVersion;
        private Licensing8.AssetLicense connection;

        /// <summary>
        /// Typed as object, so GetInstance must cast; storing anything other than a HostInfo makes
        /// GetInstance throw. IsInstanceMissing tests only for null.
        /// </summary>
        internal static object instance;

        internal Licensing.Data.LicenseRow FetchAdapter()
        {
            return this.adapter;
        }

        private void StoreAdapter(Licensing.Data.LicenseRow value)
        {
            this.adapter = value;
        }

        internal long LogonServerId
        {
            get
            {
                return this.logonServerId;
            }
            private set
            {
                this.logonServerId = value;
            }
        }

        internal string MachineCode
        {
            get
            {
                return this.machineCode;
            }
            private set
            {
                this.machineCode = value;
            }
        }

        internal System.DateTime FetchLastLogon()
        {
            return this.lastLogon;
        }

        private void StoreLastLogon(System.DateTime value)
        {
            this.lastLogon = value;
        }

        internal System.Nullable<System.DateTime> FetchLicenseExpiry()
        {
            return this.licenseExpiry;
        }

        private void StoreLicenseExpiry(System.Nullable<System.DateTime> value)
        {
            this.licenseExpiry = value;
        }

        internal System.Net.IPAddress FetchIpAddress()
        {
            return this.ipAddress;
        }

        private void StoreIpAddress(System.Net.IPAddress value)
        {
            this.ipAddress = value;
        }

        internal string UserName
        {
            get
            {
                return this.userName;
            }
            private set
            {
                this.userName = value;
            }
        }

        internal string FetchDepartment()
        {
            return this.department;
        }

        private void StoreDepartment(string value)
        {
            this.department = value;
        }

        internal string OfficeLocation
        {
            get
            {
                return this.officeLocation;
            }
            private set
            {
                this.officeLocation = value;
            }
        }

        internal string ActivationContext
        {
            get
            {
                return this.activationContext;
            }
            private set
            {
                this.activationContext = value;
            }
        }

        internal string FetchProductKey()
        {
            return this.productKey;
        }

        internal void StoreProductKey(string value)
        {
            this.productKey = value;
        }

        internal System.Nullable<System.DateTime> FetchInstallDate()
        {
            return this.installDate;
        }

        internal void StoreInstallDate(System.Nullable<System.DateTime> value)
        {
            this.installDate = value;
        }

        internal string FetchDomainName()
        {
            return this.domainName;
        }

        internal void StoreDomainName(string value)
        {
            this.domainName = value;
        }

        internal string FetchOsInfo()
        {
            return this.osInfo;
        }

        internal void StoreOsInfo(string value)
        {
            this.osInfo = value;
        }

        internal string FetchManufacturer()
        {
            return this.manufacturer;
        }

        internal void StoreManufacturer(string value)
        {
            this.manufacturer = value;
        }

        internal string FetchModel()
        {
            return this.model;
        }

        internal void StoreModel(string value)
        {
            this.model = value;
        }

        internal System.Nullable<System.DateTime> FetchWarrantyEnd()
        {
            return this.warrantyEnd;
        }

        internal void StoreWarrantyEnd(System.Nullable<System.DateTime> value)
        {
            this.warrantyEnd = value;
        }

        internal string FetchBiosVersion()
        {
            return this.biosVersion;
        }

        internal void StoreBiosVersion(string value)
        {
            this.biosVersion = value;
        }

        internal Licensing8.AssetLicense FetchConnection()
        {
            return this.connection;
        }

        internal void StoreConnection(Licensing8.AssetLicense value)
        {
            this.connection = value;
        }

        /// <summary>
        /// With no AssetLicense stored, this returns an empty string. Otherwise it returns
        /// GetSyncState from GetConnectionCount, formatted as decimal text.
        /// </summary>
        public string GetConnectionCountText()
        {
            if (FetchConnection() != null)
            {
                return GetConnectionCount(FetchConnection()).ToString();
            }
            else
            {
                return "";
            }
        }

        public string GetUserName()
        {
            return this.UserName;
        }

        public string GetDepartment()
        {
            return FetchDepartment();
        }

        public string GetOfficeLocation()
        {
            return this.OfficeLocation;
        }

        /// <summary>
        /// Uses the current culture's full date and time pattern. A lastLogon that was never stored
        /// is DateTime.MinValue, not null.
        /// </summary>
        public string GetLastLogonText()
        {
            return FetchLastLogon().ToString();
        }

        /// <summary>
        /// Same value as GetLastLogonText, but with the time of day dropped.
        /// </summary>
        public string GetLastLogonDate()
        {
            return FetchLastLogon().ToShortDateString();
        }

        public string GetProductKey()
        {
            return FetchProductKey();
        }

        public string GetDomainName()
        {
            return FetchDomainName();
        }

        /// <summary>
        /// The stored OS text goes through ResolveWindowsName to BuildWindowsName. Text with fewer
        /// than three '¬' parts yields an empty string.
        /// </summary>
        public string GetWindowsNameText()
        {
            return (string)ResolveWindowsName(FetchOsInfo());
        }

        /// <summary>
        /// Nullable&lt;DateTime&gt;.ToString returns an empty string when no date is stored, so
        /// this never throws on a missing date.
        /// </summary>
        public string GetInstallDateText()
        {
            return FetchInstallDate().ToString();
        }

        /// <summary>
        /// Requires an address to be stored, because ToString is called on the field directly.
        /// </summary>
        public string GetIpAddressText()
        {
            return FetchIpAddress().ToString();
        }

        public string GetManufacturer()
        {
            return FetchManufacturer();
        }

        public string GetModel()
        {
            return FetchModel();
        }

        /// <summary>
        /// An unset warranty end shows as an empty string, as in GetInstallDateText.
        /// </summary>
        public string GetWarrantyEndText()
        {
            return FetchWarrantyEnd().ToString();
        }

        public string GetBiosVersion()
        {
            return FetchBiosVersion();
        }

        /// <summary>
        /// Describes the running process's OS, not the stored osInfo. A format string from the
        /// resource table receives the numeric PlatformID, the version text and the service pack.
        /// </summary>
        internal static string GetOsDescription()
        {
            System.OperatingSystem os = (System.OperatingSystem)GetOsVersion();
            return (string)FormatString(GetResourceString(150904), (int)GetPlatform(os), GetOsVersionObject(os).ToString(), GetServicePack(os));
        }

        /// <summary>
        /// Expects at least three parts: a PlatformID number, a version and a free-text detail. Any
        /// parts after the third are ignored. For "2¬6.1.7601¬SP1", this gives PlatformID value 2,
        /// version 6.1.7601 and detail "SP1".
        /// </summary>
        internal static System.OperatingSystem ParseOperatingSystem(object text, out string detail)
        {
            string[] parts = (string[])SplitString(text, new char[] { '¬' });
            // Too few parts returns null with an empty detail instead of throwing. Malformed
            // numbers in the first two parts still throw FormatException from int.Parse or new
            // Version.
            if (parts.Length < 3)
            {
                detail = "";
                return null;
            }
            int platform = ParseInt(parts[0]);
            System.Version version = new System.Version(parts[1]);
            detail = parts[2];
            return new System.OperatingSystem((System.PlatformID)platform, version);
        }

        /// <summary>
        /// Maps major and minor version to a fixed resource string. Versions outside the listed
        /// major and minor pairs fall back to OperatingSystem.VersionString.
        /// </summary>
        internal static string BuildWindowsName(object text)
        {
            string name = "";
            string detail;
            System.OperatingSystem os = ParseOperatingSystem(text, out detail);
            if (os == null)
            {
                return "";
            }
            // Major 5 and 6 are split by minor number, and major 10 is split by build number. Any
            // other major goes straight to the fallback.
            int major = ((System.Version)GetOsVersionObject(os)).Major;
            if (major == 5)
            {
                switch (GetMinorVersion(GetOsVersionObject(os)))
                {
                    case 0:
                        name = (string)GetResourceString(150930);
                        break;
                    case 1:
                        name = (string)GetResourceString(150958);
                        break;
                    case 2:
                        name = (string)GetResourceString(150982);
                        break;
                    default:
                        name = (string)GetVersionString(os);
                        break;
                }
            }
            else if (major == 6)
            {
                switch (GetMinorVersion(GetOsVersionObject(os)))
                {
                    case 0:
                        name = (string)GetResourceString(151024);
                        break;
                    case 1:
                        name = (string)GetResourceString(151054);
                        break;
                    case 2:
                        name = (string)GetResourceString(151076);
                        break;
                    case 3:
                        name = (string)GetResourceString(151098);
                        break;
                    default:
                        name = (string)GetVersionString(os);
                        break;
                }
            }
            else if (major == 10)
            {
                // Only minor 0 under major 10 is split by build. Other minors use the fallback.
                if (GetMinorVersion(GetOsVersionObject(os)) == 0)
                {
                    // For 10.0.19045 the build is below 22000, so resource 151124 is used. For
                    // 10.0.22631 it is resource 151152. A two-part version such as "10.0" has
                    // Build -1 and takes the first branch.
                    if (GetBuildNumber(os.Version) < 22000)
                    {
                        name = (string)GetResourceString(151124);
                    }
                    else
                    {
                        name = (string)GetResourceString(151152);
                    }
                }
                else
                {
                    name = (string)GetVersionString(os);
                }
            }
            else
            {
                name = (string)GetVersionString(os);
            }
            // A non-empty detail is appended between two resource strings, giving name + 151180 +
            // detail + 10780.
            if (IsNotEqual(detail, ""))
            {
                name = (string)ConcatStrings(name, GetResourceString(151180), detail, GetResourceString(10780));
            }
            return name;
        }

        /// <summary>
        /// Runs once, before the first static member or instance is used, so GetResourceString
        /// never reads an uninitialised table.
        /// </summary>
        static HostInfo()
        {
            Resources3.ResourceStrings.Initialize();
        }

        internal static bool IsInstanceMissing()
        {
            return instance == null;
        }

        internal static HostInfo GetInstance()
        {
            return (HostInfo)instance;
        }

        /// <summary>
        /// The argument must be an AssetLicense; its GetSyncState value is the count shown by
        /// GetConnectionCountText.
        /// </summary>
        internal static int GetConnectionCount(object license)
        {
            return ((Licensing8.AssetLicense)license).GetSyncState();
        }

        internal static object ResolveWindowsName(object text)
        {
            return BuildWindowsName(text);
        }

        internal static void InitializeDependencies()
        {
            Bootstrap.InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// Looks up the column by name through the DataRow string indexer. An unknown column throws
        /// ArgumentException, and a database null comes back as DBNull.Value.
        /// </summary>
        internal static object GetRowValue(object row, object column)
        {
            return ((System.Data.DataRow)row)[(string)column];
        }

        /// <summary>
        /// long.Parse uses the current culture and throws FormatException or OverflowException on
        /// bad or out-of-range text.
        /// </summary>
        internal static long ParseLong(object text)
        {
            return long.Parse((string)text);
        }

        internal static object GetResourceString(int id)
        {
            return Resources3.ResourceStrings.GetString(id);
        }

        /// <summary>
        /// Parsing follows the current culture's date formats, so the same text can give different
        /// dates on differently configured hosts.
        /// </summary>
        internal static System.DateTime ParseDate(object text)
        {
            return System.DateTime.Parse((string)text);
        }

        internal static int GetLength(object text)
        {
            return ((string)text).Length;
        }

        internal static object SplitString(object text, object separators)
        {
            return ((string)text).Split((char[])separators);
        }

        /// <summary>
        /// Accepts both IPv4 and IPv6 text. Invalid text throws FormatException.
        /// </summary>
        internal static object ParseIpAddress(object text)
        {
            return System.Net.IPAddress.Parse((string)text);
        }

        internal static object GetAsciiEncoding()
        {
            return System.Text.Encoding.ASCII;
        }

        /// <summary>
        /// Returns the raw bytes. Callers pair this with GetAsciiEncoding and GetEncodedString to
        /// get text, and bytes above 0x7F decode to '?' under ASCII.
        /// </summary>
        internal static object DecodeBase64(object text)
        {
            return System.Convert.FromBase64String((string)text);
        }

        internal static object GetEncodedString(object encoding, object bytes)
        {
            return ((System.Text.Encoding)encoding).GetString((byte[])bytes);
        }

        internal static object GetOsVersion()
        {
            return System.Environment.OSVersion;
        }

        internal static System.PlatformID GetPlatform(object os)
        {
            return ((System.OperatingSystem)os).Platform;
        }

        internal static object GetOsVersionObject(object os)
        {
            return ((System.OperatingSystem)os).Version;
        }

        internal static object GetServicePack(object os)
        {
            return ((System.OperatingSystem)os).ServicePack;
        }

        /// <summary>
        /// The format must have placeholders no higher than {2}, or string.Format throws
        /// FormatException.
        /// </summary>
        internal static object FormatString(object format, object first, object second, object third)
        {
            return string.Format((string)format, first, second, third);
        }

        /// <summary>
        /// Used for the PlatformID part; a number outside the enum is accepted by the cast in
        /// ParseOperatingSystem without error.
        /// </summary>
        internal static int ParseInt(object text)
        {
            return int.Parse((string)text);
        }

        internal static int GetMinorVersion(object version)
        {
            return ((System.Version)version).Minor;
        }

        internal static object GetVersionString(object os)
        {
            return ((System.OperatingSystem)os).VersionString;
        }

        /// <summary>
        /// Version.Build is -1 when the version had only major and minor parts.
        /// </summary>
        internal static int GetBuildNumber(object version)
        {
            return ((System.Version)version).Build;
        }

        /// <summary>
        /// Ordinal string comparison, so case matters and null differs from an empty string.
        /// </summary>
        internal static bool IsNotEqual(object left, object right)
        {
            return (string)left != (string)right;
        }

        /// <summary>
        /// string.Concat treats null arguments as empty strings, so a missing resource string drops
        /// out instead of throwing.
        /// </summary>
        internal static object ConcatStrings(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }
    }
}
