/*
 * Builds a text from this license's details: one part when the major network value is in range,
 * and a second part only if the first was added and the minor value is in range.
 */
namespace Licensing4
{
    using LogicNP.CryptoLicensing;
    using System.Linq.Expressions;
    using System.Runtime.CompilerServices;

    internal partial class ActivationLicense : CryptoLicense
    {
        internal string BuildSerial()
        {
            Licensing3.LicenseDetails details = new Licensing3.LicenseDetails((CryptoLicense) this);
            string str = "";
            // Values from 0 to 9998 pass; -1 or 9999 leave the result empty.
            if (GetNetworkInfoMajor(details) >= 0 && GetNetworkInfoMajor(details) < 9999)
            {
                str = str + (string) FormatMessage(GetResourceString(171774), GetStoragePath(), (object) GetNetworkInfoMajor(details));
                if (GetNetworkInfoMinor(details) >= 0 && GetNetworkInfoMinor(details) < 9999)
                {
                    str = (string) ConcatStrings(str, FormatString(GetResourceString(171804), (object) GetNetworkInfoMinor(details)));
                }
            }
            // Empty when the major value fails the check.
            return str;
        }
    }
}
