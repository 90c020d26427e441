/*
 * Wraps one licensing service object and forwards each call to it. The service is created in the
 * constructor, stored as an object field and cast back on every call. The static constructor
 * registers an assembly-resolve handler that supplies the CryptoLicensing library from an embedded
 * resource. Most licence queries first require that the service holds a licence and that its
 * activation client reports IsWarningStatus; if not, they return empty or default values. The
 * static helpers at the end pass straight through to CryptoHelper.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

using TaldeTo.Properties;

using LogicNP.CryptoLicensing;

using Bootstrap;
using Core;
using Licensing3;
using Licensing4;
using nu;
using Resources3;

using ServiceManager = Licensing5.LicenseManager;

namespace Licensing
{
    internal class LicenseManager
    {
        object licenceManager;

        /// <summary>
        /// Runs before any member of the class is first used, so the resolve handler is registered
        /// before instance code asks for CryptoLicensing types.
        /// </summary>
        static LicenseManager()
        {
            ResourceStrings.xhr();
            InitGuard.EnsureInitialized();
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        /// <summary>
        /// Requests whose simple name (the text before the first comma) ends with a fixed suffix
        /// are declined at once. Any other request gets the embedded library only when its full
        /// name matches the requested name exactly; everything else gets null.
        /// </summary>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.Split(',')[0].EndsWith(ResourceStrings.xhw(150652)))
                return null;
            Assembly result = Assembly.Load(Resources.LogicNP_CryptoLicensing);
            if (result != null && result.FullName == args.Name)
                return result;
            return null;
        }

        /// <summary>
        /// The seven settings and the version go to the service constructor unchanged, and
        /// serviceEnabled is applied only after construction.
        /// </summary>
        internal LicenseManager(string setting1, string setting2, string setting3, string setting4, Version version, string setting5, string setting6, bool serviceEnabled)
        {
            InitGuard.EnsureInitialized();
            licenceManager = new ServiceManager(setting1, setting2, setting3, setting4, version, setting5, setting6);
            ((ServiceManager)licenceManager).SetServiceEnabled(serviceEnabled);
        }

        /// <summary>
        /// This is a plain internal method, not an IDisposable implementation, so a using block
        /// will not call it; callers must call it themselves.
        /// </summary>
        internal void Dispose()
        { ((ServiceManager)licenceManager).Dispose(); }

        internal bool IsActivated() { return ((ServiceManager)licenceManager).IsLicenseValid(); }

        internal bool HasValidLicence() { return ((ServiceManager)licenceManager).Licence != null && ((ServiceManager)licenceManager).Licence.GetActivationClient().IsWarningStatus(); }

        /// <summary>
        /// Returns "" when there is no licence or the warning-status check fails. Otherwise it
        /// joins the organisation name, a fixed separator and the product name.
        /// </summary>
        internal string GetLicenseeDetails()
        {
            string result = "";
            if (((ServiceManager)licenceManager).Licence != null && ((ServiceManager)licenceManager).Licence.GetActivationClient().IsWarningStatus())
            {
                LicenseDetails details = new LicenseDetails((CryptoLicense)((ServiceManager)licenceManager).Licence);
                result = details.OrganisationName + ResourceStrings.xhw(68006) + details.GetProductName();
            }
            return result;
        }

        /// <summary>
        /// Has three outcomes: no licence gives "", a licence that fails the check gives a fixed
        /// message, and a passing licence wraps the licensee details in a fixed prefix and suffix.
        /// </summary>
        internal string GetLicenseStatus()
        {
            if (((ServiceManager)licenceManager).Licence == null)
                return "";
            if (!HasValidLicence())
                return ResourceStrings.xhw(150676);
            return ResourceStrings.xhw(150710) + GetLicenseeDetails() + ResourceStrings.xhw(10780);
        }

        internal void SetLicenceKey(string value) { ((ServiceManager)licenceManager).RecordFeatureStart2(value); }

        internal void SetLicenseeName(string value) { ((ServiceManager)licenceManager).RecordFeatureEnd2(value); }

        internal void SetProductCode(string value) { ((ServiceManager)licenceManager).RecordFeature2(value); }

        internal void SetAdditionalData(string value, Dictionary<string, string> data) { ((ServiceManager)licenceManager).RecordFeatureWithData(value, data); }

        /// <summary>
        /// The out value is read after the forwarded call, so it reflects the state that call
        /// leaves behind.
        /// </summary>
        internal void ActivateLicence(bool showDialog, IWin32Window owner, out bool deactivated) { ((ServiceManager)licenceManager).CheckForUpdates(showDialog, owner); deactivated = ((ServiceManager)licenceManager).IsDeactivated(); }

        internal void ShowRegistrationForm(IWin32Window owner) { ((ServiceManager)licenceManager).EnableUsageReporting(owner); }

        internal void ShowOnlineActivation(IWin32Window owner, out bool deactivated) { ((ServiceManager)licenceManager).ShowLicenseInfoDialog(owner); deactivated = ((ServiceManager)licenceManager).IsDeactivated(); }

        internal void Deactivate() { ((ServiceManager)licenceManager).ClearUsageReport(); }

        /// <summary>
        /// The &amp;&amp; short-circuits, so LicenseDetails is built and the cast is attempted only
        /// when a licence exists and passes the check.
        /// </summary>
        internal bool HasFeature(string feature) { return (((ServiceManager)licenceManager).Licence != null && ((ServiceManager)licenceManager).Licence.GetActivationClient().IsWarningStatus()) && new LicenseDetails((CryptoLicense)((ServiceManager)licenceManager).Licence).GetTags().Contains(feature); }

        /// <summary>
        /// Builds a new list on each call, so changes a caller makes to it do not reach the
        /// licence. The list is empty when the check fails.
        /// </summary>
        internal List<string> GetFeatures()
        {
            List<string> features = new List<string>();
            if (((ServiceManager)licenceManager).Licence != null && ((ServiceManager)licenceManager).Licence.GetActivationClient().IsWarningStatus())
            {
                LicenseDetails details = new LicenseDetails((CryptoLicense)((ServiceManager)licenceManager).Licence);
                foreach (string tag in details.GetTags())
                    features.Add(tag);
            }
            return features;
        }

        /// <summary>
        /// Passes only with a checked licence that also has the Bootstrap2.Stage.Full feature
        /// enabled.
        /// </summary>
        internal bool IsFullLicence()
        {
            return ((ServiceManager)licenceManager).Licence != null && ((ServiceManager)licenceManager).Licence.GetActivationClient().IsWarningStatus() && ((ServiceManager)licenceManager).Licence.IsFeatureEnabled(Bootstrap2.Stage.Full);
        }

        internal void ShowLicenceDialog() { ((ServiceManager)licenceManager).Activate(true, null); }

        /// <summary>
        /// Unlike the queries above, these three only test for a licence and skip the
        /// warning-status check. Without a licence they fall back to "", black and white.
        /// </summary>
        internal string GetLicenceType() { return ((ServiceManager)licenceManager).Licence != null ? ((ServiceManager)licenceManager).Licence.GetActivationClient().BuildStatusMessage(((ServiceManager)licenceManager).Licence, true) : ""; }

        internal Color GetLicenceColor()
        { return ((ServiceManager)licenceManager).Licence != null ? ((ServiceManager)licenceManager).Licence.GetActivationClient().GetStatusColour() : Color.Black; }

        internal Color GetBackColor()
        { return ((ServiceManager)licenceManager).Licence != null ? ((ServiceManager)licenceManager).Licence.GetActivationClient().GetStatusHighlightColour() : Color.White; }

        internal void ShowBuyDialog(IWin32Window owner) { ((ServiceManager)licenceManager).ShowAboutDialog(owner); }

        /// <summary>
        /// Returns true for a checked licence unless both quantity and seats lie in 0 to 9998. For
        /// example, quantity 5 with 1 seat gives false, while quantity 9999 or seats of -1 gives
        /// true.
        /// </summary>
        internal bool IsInTrialPeriod()
        {
            bool result = false;
            if (((ServiceManager)licenceManager).Licence != null && ((ServiceManager)licenceManager).Licence.GetActivationClient().IsWarningStatus())
            {
                result = true;
                LicenseDetails details = new LicenseDetails((CryptoLicense)((ServiceManager)licenceManager).Licence);
                if (details.GetQuantity() >= 0 && details.GetQuantity() < 9999 && details.GetSeats() >= 0 && details.GetSeats() < 9999)
                    result = false;
            }
            return result;
        }

        internal static byte[] ReadLicenceBytes() { return ActivationLicense.GetSecondKeyBlock(); }

        /// <summary>
        /// Decrypt, Sign and Decode all make the same CryptoHelper.Decrypt call, and Encrypt,
        /// ComputeHash and Encode all make the same CryptoHelper.Encrypt call. Their results differ
        /// only in whether the value is cast to string.
        /// </summary>
        internal static string Decrypt(object data, object key) { return (string)CryptoHelper.Decrypt(data, key); }

        internal static string Encrypt(object data, object key) { return (string)CryptoHelper.Encrypt(data, key); }

        internal static string ComputeHash(object data, object key) { return CryptoHelper.Encrypt(data, key); }

        internal static string Sign(object data, object key) { return CryptoHelper.Decrypt(data, key); }

        internal static string Encode(object data, object key) { return (string)CryptoHelper.Encrypt(data, key); }

        internal static string Decode(object data, object key) { return (string)CryptoHelper.Decrypt(data, key); }
    }
}
