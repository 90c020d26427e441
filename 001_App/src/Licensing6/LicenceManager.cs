/*
 * Turns a licence status code into the text, colours and yes/no judgements the rest of the program
 * shows and acts on. It also keeps the last status and a clock timestamp under a per-user registry
 * key. A LicenceManager holds one LicenceStatus, set through SetCurrentStatus. The message
 * builders read that status together with an ActivationLicense for the serial, expiry date,
 * storage path and seat figures, and every user-visible string comes from ResourceStrings by
 * number. ShouldRecordStatus compares the held status with the one stored in the registry, always
 * writes the current one back, and stamps the time only when it returns true. StringUtilities
 * quotes and unquotes the fields of the table that BuildAllStatusMessages builds for every status.
 */
using System;
using System.Drawing;
using Microsoft.Win32;
using LogicNP.CryptoLicensing;
using Licensing3;
using Licensing4;
using Core;
using Resources3;
using Bootstrap;

namespace Licensing6
{
    internal partial class LicenceManager
    {
        /// <summary>
        /// The status that every query and message builder reads. It starts as
        /// ValidationLicenceHasIncorrectSignature in the constructor and changes only through
        /// SetCurrentStatus.
        /// </summary>
        private LicenceStatus Status;
        /// <summary>
        /// Per-instance prefix of the registry path under HKEY_CURRENT_USER. Every registry method
        /// opens RegistryRoot, then resource string 100, then RegistrySubKey, so all of them read
        /// and write the same key.
        /// </summary>
        private string RegistryRoot;
        /// <summary>
        /// Shared last part of the registry path, loaded from resources once by the static
        /// constructor.
        /// </summary>
        private static string RegistrySubKey;
        /// <summary>
        /// Name of the registry value that holds the last status as an integer, written by
        /// SaveStatusToRegistry and read by LastLicenceStatus.
        /// </summary>
        private static string StatusValueName;
        /// <summary>
        /// Name of the registry value that holds the last recording time as a QWord of DateTime
        /// ticks, written by SaveClockTimestamp and read by ReadLastClockTimestamp.
        /// </summary>
        private static string ClockValueName;
        /// <summary>
        /// Minimum number of whole days before an unchanged status from the timed group in
        /// ShouldRecordStatus is reported for recording again.
        /// </summary>
        private static int ClockCheckIntervalDays;

        /// <summary>
        /// Creates a manager bound to one registry root. The starting status has the Invalid tone
        /// and is not usable, so a new manager reports a failing licence until a caller sets a real
        /// status.
        /// </summary>
        internal LicenceManager(string a)
        {
            InitGuard.EnsureInitialized();
            Status = LicenceStatus.ValidationLicenceHasIncorrectSignature;
            RegistryRoot = a;
        }

        /// <summary>
        /// ResourceStrings.Initialize runs before the three GetString calls because the registry
        /// names are read from it. Every instance and static method relies on those names being set
        /// here.
        /// </summary>
        static LicenceManager()
        {
            ResourceStrings.Initialize();
            InitGuard.EnsureInitialized();
            RegistrySubKey = ResourceStrings.GetString(231606);
            StatusValueName = ResourceStrings.GetString(231632);
            ClockValueName = ResourceStrings.GetString(231670);
            // With this value of 2, a timed repeat in ShouldRecordStatus counts only once at least
            // 48 hours have passed, because TimeSpan.Days counts whole days.
            ClockCheckIntervalDays = 2;
        }

        /// <summary>
        /// Returns the in-memory status only. It does not touch the registry, unlike
        /// LastLicenceStatus.
        /// </summary>
        internal LicenceStatus GetCurrentStatus()
        {
            return Status;
        }

        /// <summary>
        /// Any LicenceStatus value is accepted, including an integer cast outside the named set.
        /// The message builders then fall to their default branches and the flag queries return
        /// their default results.
        /// </summary>
        internal void SetCurrentStatus(LicenceStatus a)
        {
            Status = a;
        }

        /// <summary>
        /// Reads the status last saved by SaveStatusToRegistry. ShouldRecordStatus compares it with
        /// the current status before overwriting it.
        /// </summary>
        internal LicenceStatus LastLicenceStatus
        {
            get
            {
                //This function just returns the user's most recent licence validation result which is stored in the registry.
                //Return LicenceStatus.Valid if nothing stored in the registry
                LicenceStatus NewVal = LicenceStatus.Valid;
                // Every exception from opening or reading the key is swallowed. This includes a
                // stored value of a kind that cannot be unboxed to LicenceStatus, so the property
                // falls back to Valid instead of throwing.
                try
                {
                    // The key is opened read-only. OpenSubKey returns null when the key does not
                    // exist, which leaves the Valid default in place.
                    RegistryKey RK = Registry.CurrentUser.OpenSubKey(RegistryRoot + ResourceStrings.GetString(100) + RegistrySubKey, false);
                    try
                    {
                        if (RK != null)
                        {
                            // GetValue returns null when the value name is absent. The unboxing
                            // below works because SaveStatusToRegistry stores the status as an
                            // int, the enum's underlying type.
                            object RValue = RK.GetValue(StatusValueName);
                            if (RValue != null)
                            {
                                NewVal = (LicenceStatus)RValue; // Only make a change if something in the registry
                            }
                        }
                    }
                    finally
                    {
                        // The finally block disposes the key even when the unboxing throws, before
                        // the outer catch swallows the exception.
                        if (RK != null) { RK.Dispose(); }
                    }
                }
                catch (Exception E)
                {
                }
                return NewVal;
            }
        }

        /// <summary>
        /// BuildDetailedStatusText ends every result with this resource string, so rows in
        /// BuildAllStatusMessages keep it inside their quoted detail field.
        /// </summary>
        internal static string GetNewLine()
        {
            return (string)ResourceStrings.GetString(230948);
        }

        /// <summary>
        /// Builds one text block that describes every LicenceStatus for the licence passed in. It
        /// starts with a header string and adds one formatted row per enum value, in the numeric
        /// order that Enum.GetValues returns. The argument is cast to ActivationLicense on each
        /// pass, so a non-licence object throws InvalidCastException on the first row.
        /// </summary>
        internal static string BuildAllStatusMessages(object a)
        {
            string NewS = "";
            NewS += ResourceStrings.GetString(231502);
            foreach (LicenceStatus LS in Enum.GetValues(typeof(LicenceStatus)))
            {
                // A fresh manager is made for each status so that the shared instance state is not
                // changed. The empty registry root is never used because neither message builder
                // reads the registry.
                LicenceManager Manager = new LicenceManager("");
                Manager.SetCurrentStatus(LS);
                // Passing true appends the numeric status code to the short message, so each row's
                // text carries its own code.
                string B1 = Manager.BuildStatusMessage((ActivationLicense)a, true);
                // The detailed text is wrapped in resource string 53078 on both sides before it is
                // quoted.
                string B2 = ResourceStrings.GetString(53078) + Manager.BuildDetailedStatusText((ActivationLicense)a) + ResourceStrings.GetString(53078);
                // Each row passes four arguments to format string 231570: the status as an int,
                // the quoted short message, the quoted detailed text and the enum member name.
                // QuoteField escapes and wraps any field that needs it, so the row layout stays
                // intact.
                string B3 = String.Format(ResourceStrings.GetString(231570), new object[] { (int)LS, StringUtilities.QuoteField(B1), StringUtilities.QuoteField(B2), LS.ToString() });
                NewS += B3;
            }
            return NewS;
        }

        /// <summary>
        /// Foreground colour follows GetStatusTone: Good is green, Warning is dark red, and Bad and
        /// Invalid are black. All four named tones have a case; the final return covers only an
        /// out-of-range tone value.
        /// </summary>
        internal Color GetStatusColour()
        {
            switch (GetStatusTone())
            {
                case StatusTone.Good: return Color.Green;
                case StatusTone.Warning: return Color.DarkRed;
                case StatusTone.Bad: return Color.Black;
                case StatusTone.Invalid: return Color.Black;
            }
            return Color.Black;
        }

        /// <summary>
        /// Background colour follows GetStatusTone: Good and Invalid are white, Warning is light
        /// green and Bad is light coral. The final white return covers only an out-of-range tone
        /// value.
        /// </summary>
        internal Color GetStatusHighlightColour()
        {
            switch (GetStatusTone())
            {
                case StatusTone.Good: return Color.White;
                case StatusTone.Warning: return Color.LightGreen;
                case StatusTone.Bad: return Color.LightCoral;
                case StatusTone.Invalid: return Color.White;
            }
            return Color.White;
        }

        /// <summary>
        /// Builds the short, user-facing message for the held status, filling in details from the
        /// given licence. CL is dereferenced only in the branches that use it. Every named
        /// LicenceStatus has a case here, so only an integer outside the named set leaves the text
        /// empty before the optional status code.
        /// </summary>
        internal string BuildStatusMessage(ActivationLicense CL, bool bAppendStatusCode)
        {
            string Text = "";

            switch (Status)
            {
                case LicenceStatus.Valid:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected:
                    // The expiry date is shown only when the licence has one and neither the
                    // NoExpiry nor the Permanent feature is enabled. Otherwise the serial-only
                    // text is used, so a permanent licence with a stored date still reads as
                    // non-expiring.
                    if (CL.HasDateExpires && !CL.IsFeatureEnabled(Bootstrap2.Stage.NoExpiry) && !CL.IsFeatureEnabled(Bootstrap2.Stage.Permanent))
                    {
                        Text += String.Format(ResourceStrings.GetString(177416), CL.BuildSerial(), CL.DateExpires.ToLongDateString());
                    }
                    else
                    {
                        Text += String.Format(ResourceStrings.GetString(177472), CL.BuildSerial());
                    }
                    break;

                // Both server-contact failures share one fixed message that needs no licence data.
                case LicenceStatus.ActivationFailedToContactLicenceServer:
                case LicenceStatus.ActivationFailedWithWebExeption:
                    Text += ResourceStrings.GetString(177820);
                    break;

                // Every revoked, expired, deactivated and grace-expired status across activation,
                // validation and offline registration shares one fixed message.
                case LicenceStatus.ActivationLicenceIsRevoked:
                case LicenceStatus.ActivationLicenceIsExpired:
                case LicenceStatus.ActivationLicenceHasExpired:
                case LicenceStatus.ValidationInvalidLicenceErroneouslyStillPresent:
                case LicenceStatus.OfflineRegistrationInvalidLicenceErroneouslyStillPresent:
                case LicenceStatus.ValidationGracePeriodExpired:
                case LicenceStatus.OfflineRegistrationGracePeriodExpired:
                case LicenceStatus.ValidationServerSaysLicenceExpired:
                case LicenceStatus.OfflineRegistrationServerSaysLicenceExpired:
                case LicenceStatus.ValidationLicenceIsRevoked:
                case LicenceStatus.OfflineRegistrationLicenceIsRevoked:
                case LicenceStatus.ValidationLicenceIsDeactivated:
                case LicenceStatus.OfflineRegistrationLicenceIsDeactivated:
                    Text += ResourceStrings.GetString(177906);
                    break;

                case LicenceStatus.ActivationInvalidIPAddress:
                    Text += ResourceStrings.GetString(177972);
                    break;

                case LicenceStatus.ActivationSoftwareVersionTooHigh:
                case LicenceStatus.ValidationSoftwareVersionTooHigh:
                case LicenceStatus.OfflineRegistrationSoftwareVersionTooHigh:
                    {
                        // LicenseDetails is built from the same licence to provide the quantity
                        // and seat figures for the version message.
                        LicenseDetails Details = new LicenseDetails(CL);
                        Text += String.Format(ResourceStrings.GetString(178580), Details.GetQuantity(), Details.GetSeats(), CL.GetStoragePath());
                        break;
                    }

                case LicenceStatus.ActivationLicenceIsDenied:
                case LicenceStatus.ValidationLicenceIsDenied:
                case LicenceStatus.OfflineRegistrationLicenceIsDenied:
                    Text += ResourceStrings.GetString(178700);
                    break;

                case LicenceStatus.ActivationAllActivationsTaken:
                    Text += ResourceStrings.GetString(179028);
                    break;

                // For the general failure statuses, including clock tampering, the licence's
                // activation key is appended directly after the resource text rather than
                // formatted into it.
                case LicenceStatus.ActivationFailedForOtherReason:
                case LicenceStatus.ActivationSerialValidationFailed:
                case LicenceStatus.ActivationSystemClockTampered:
                case LicenceStatus.ValidationFailedForOtherReason:
                case LicenceStatus.OfflineRegistrationFailedForOtherReason:
                case LicenceStatus.OfflineRegistrationSystemClockTampered:
                case LicenceStatus.ValidationGracePeriodLicenceInvalidForOtherReason:
                case LicenceStatus.OfflineRegistrationGracePeriodLicenceInvalidForOtherReason:
                    Text += ResourceStrings.GetString(179268) + CL.GetActivationKey();
                    break;

                case LicenceStatus.ValidationLicenceIsInGracePeriod:
                case LicenceStatus.OfflineRegistrationLicenceIsInGracePeriod:
                    // The remaining days come from TimeSpan.Days, which truncates. For example, an
                    // expiry 2 days and 20 hours ahead shows 2. Once DateExpires has passed, the
                    // span is negative and the figure is zero or negative.
                    Text += String.Format(ResourceStrings.GetString(179324), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                    break;

                // Same day count as the grace period message, but with its own resource text, and
                // taken from the same DateExpires field.
                case LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactIsDisconnected:
                    Text += String.Format(ResourceStrings.GetString(179480), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                    break;

                case LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.OfflineRegistrationLicenceAtUnauthorisedIPAddress:
                    Text += String.Format(ResourceStrings.GetString(179870), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                    break;

                // Safety-net expiry and the TooLong variants below carry no day count. Only the
                // storage path, or nothing, is filled in.
                case LicenceStatus.ValidationSafetyNetExpiryDateExpired:
                case LicenceStatus.OfflineRegistrationSafetyNetExpiryDateExpired:
                    Text += ResourceStrings.GetString(181750);
                    break;

                case LicenceStatus.ValidationLicenceRequiringServerContactDisconnectedTooLong:
                case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactDisconnectedTooLong:
                    Text += String.Format(ResourceStrings.GetString(182086), CL.GetStoragePath());
                    break;

                case LicenceStatus.ValidationLicenceAtUnathorisedIPAddressForTooLong:
                case LicenceStatus.OfflineRegistrationLicenceAtUnathorisedIPAddressForTooLong:
                    Text += String.Format(ResourceStrings.GetString(182380), CL.GetStoragePath());
                    break;

                case LicenceStatus.ValidationLicenceHasExpired:
                case LicenceStatus.OfflineRegistrationLicenceHasExpired:
                    Text += ResourceStrings.GetString(184080);
                    break;

                // This case also covers the status that the constructor sets, so an unset manager
                // shows this message.
                case LicenceStatus.ValidationLicenceHasIncorrectSignature:
                case LicenceStatus.OfflineRegistrationLicenceHasIncorrectSignature:
                    Text += ResourceStrings.GetString(184148);
                    break;

                case LicenceStatus.ActivationLicenceFailedSiteValidationNoConnection:
                    Text += ResourceStrings.GetString(178102);
                    break;

                // The site-validation warnings follow one pattern: activation variants use fixed
                // text, while validation and offline variants add the storage path and remaining
                // days.
                case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnection:
                    Text += String.Format(ResourceStrings.GetString(180288), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                    break;

                case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnectionForTooLong:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnectionForTooLong:
                    Text += String.Format(ResourceStrings.GetString(182762), CL.GetStoragePath());
                    break;

                case LicenceStatus.ActivationLicenceTransferFailed:
                    Text += ResourceStrings.GetString(178802);
                    break;

                case LicenceStatus.ActivationLicenceFailedSiteValidationInvalidSubnet:
                    Text += ResourceStrings.GetString(178332);
                    break;

                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet:
                    Text += String.Format(ResourceStrings.GetString(180998), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                    break;

                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnetForTooLong:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnetForTooLong:
                    Text += String.Format(ResourceStrings.GetString(183400), CL.GetStoragePath());
                    break;

                case LicenceStatus.ActivationLicenceFailedSiteValidationInvalidLicenceId:
                    Text += ResourceStrings.GetString(178202);
                    break;

                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId:
                    Text += String.Format(ResourceStrings.GetString(180612), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                    break;

                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceIdForTooLong:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceIdForTooLong:
                    Text += String.Format(ResourceStrings.GetString(183050), CL.GetStoragePath());
                    break;

                case LicenceStatus.ActivationLicenceFailedSiteValidationError:
                    Text += ResourceStrings.GetString(178464);
                    break;

                case LicenceStatus.ValidationLicenceFailedSiteValidationError:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationError:
                    Text += String.Format(ResourceStrings.GetString(181384), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                    break;

                case LicenceStatus.ValidationLicenceFailedSiteValidationErrorForTooLong:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationErrorForTooLong:
                    Text += String.Format(ResourceStrings.GetString(183750), CL.GetStoragePath());
                    break;

                case LicenceStatus.ValidationSystemClockTampered:
                    Text += ResourceStrings.GetString(184234);
                    break;

                // Near-expiry safety-net statuses show serial and expiry date like the Valid
                // group, but with their own text and without the HasDateExpires check.
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                    Text += String.Format(ResourceStrings.GetString(177508), CL.BuildSerial(), CL.DateExpires.ToLongDateString());
                    break;

                // Reached only by a status value outside the named enum members.
                default:
                    break;
            }

            // The code is appended as the enum's integer value, which is the same number that
            // SaveStatusToRegistry stores.
            if (bAppendStatusCode)
            {
                Text += String.Format(ResourceStrings.GetString(184372), (int)Status);
            }

            return Text;
        }

        /// <summary>
        /// Groups the held status into a display tone for the colour methods. Tone is independent
        /// of usability: the grace period statuses are usable but fall into the default Bad tone
        /// here. Starting from Good is overwritten by every path, since the switch has a default.
        /// </summary>
        internal StatusTone GetStatusTone()
        {
            StatusTone Result = StatusTone.Good;
            switch (Status)
            {
                case LicenceStatus.Valid:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected:
                    {
                        Result = StatusTone.Good;
                        break;
                    }
                // Warning covers the disconnected, unauthorised-IP, site-validation and
                // near-expiry statuses that IsUsableStatus still accepts.
                case LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.ValidationLicenceFailedSiteValidationError:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationError:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                    {
                        Result = StatusTone.Warning;
                        break;
                    }
                // Only the two incorrect-signature statuses get Invalid, which gives black text on
                // white instead of the Bad colours.
                case LicenceStatus.ValidationLicenceHasIncorrectSignature:
                case LicenceStatus.OfflineRegistrationLicenceHasIncorrectSignature:
                    {
                        Result = StatusTone.Invalid;
                        break;
                    }
                default:
                    {
                        Result = StatusTone.Bad;
                        break;
                    }
            }
            return Result;
        }

        /// <summary>
        /// Returns true for the same 19 statuses as IsUsableStatus, Valid included, so a true
        /// result does not by itself mean anything is wrong. Every other status, including every
        /// TooLong and expired status, gives false.
        /// </summary>
        internal bool IsWarningStatus()
        {
            bool X = false;
            switch (Status)
            {
                case LicenceStatus.Valid:
                case LicenceStatus.ValidationLicenceIsInGracePeriod:
                case LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.OfflineRegistrationLicenceIsInGracePeriod:
                case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.ValidationLicenceFailedSiteValidationError:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationError:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                    {
                        X = true;
                        break;
                    }
                default:
                    {
                        X = false;
                        break;
                    }
            }
            return X;
        }

        /// <summary>
        /// True for Valid and every status that still lets the licence be used: grace periods,
        /// temporary disconnection, unauthorised IP, safety-net disconnection and site-validation
        /// failures that have not run too long. All others, including an unset manager, give false.
        /// </summary>
        internal bool IsUsableStatus()
        {
            bool Result = false; // Does the status indicate all is well?
            switch (Status)
            {
                case LicenceStatus.Valid:
                case LicenceStatus.ValidationLicenceIsInGracePeriod:
                case LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.OfflineRegistrationLicenceIsInGracePeriod:
                case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.ValidationLicenceFailedSiteValidationError:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationError:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                    {
                        Result = true;
                        break;
                    }
                default:
                    {
                        Result = false;
                        break;
                    }
            }
            return Result;
        }

        /// <summary>
        /// True only for ValidationInvalidLicenceErroneouslyStillPresent. Its offline registration
        /// counterpart gives false.
        /// </summary>
        internal bool IsInvalidLicenceStatus()
        {
            bool Result = false;
            switch (Status)
            {
                case LicenceStatus.ValidationInvalidLicenceErroneouslyStillPresent:
                    {
                        Result = true;
                        break;
                    }
                default:
                    {
                        Result = false;
                        break;
                    }
            }
            return Result;
        }

        /// <summary>
        /// True for 17 statuses: the usable set from IsUsableStatus without the two grace period
        /// statuses. Valid is among them.
        /// </summary>
        internal bool IsServerContactRequired()
        {
            bool X = false;
            switch (Status)
            {
                case LicenceStatus.Valid:
                case LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.ValidationLicenceFailedSiteValidationError:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationError:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                    {
                        X = true;
                        break;
                    }
                default:
                    {
                        X = false;
                        break;
                    }
            }
            return X;
        }

        /// <summary>
        /// Starts at true, and the 17 listed statuses leave it unchanged through an empty case
        /// while every other status sets false. For every value it gives the same result as
        /// IsServerContactRequired.
        /// </summary>
        internal bool IsRecoverableStatus()
        {
            bool X = true;
            switch (Status)
            {
                case LicenceStatus.Valid:
                case LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceAtUnauthorisedIPAddress:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnection:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet:
                case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId:
                case LicenceStatus.ValidationLicenceFailedSiteValidationError:
                case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationError:
                case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                    {
                        break;
                    }
                default:
                    {
                        X = false;
                        break;
                    }
            }
            return X;
        }

        /// <summary>
        /// Decides whether the held status counts as a new event, then always saves the status to
        /// the registry and saves the clock timestamp only when the answer is true. A changed
        /// status always gives true. On a first run nothing is stored, so LastLicenceStatus is
        /// Valid, and a held Valid status gives false without stamping the time.
        /// </summary>
        internal bool ShouldRecordStatus()
        {
            bool Result = true;
            // LastLicenceStatus reads the registry, so this comparison happens before
            // SaveStatusToRegistry overwrites the stored value below.
            if (LastLicenceStatus == Status)
            {
                switch (Status)
                {
                    // A repeated Valid status is never recorded again.
                    case LicenceStatus.Valid:
                        {
                            Result = false;
                            break;
                        }
                    // Repeated statuses in this group are recorded again only after the interval.
                    // The timestamp moves only when a recording happens, so the interval counts
                    // from the last recording, not from the last call.
                    case LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected:
                    case LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress:
                    case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection:
                    case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet:
                    case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId:
                    case LicenceStatus.ValidationLicenceFailedSiteValidationError:
                    case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                    case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                        {
                            // For example, a timestamp 1 day 23 hours old gives Days 1, which is
                            // below 2, so the result is false. At 2 days 1 hour Days is 2 and the
                            // result is true. With no stored timestamp the span runs from year 1,
                            // so the result is true.
                            TimeSpan SinceLastCheck = DateTime.Now - ReadLastClockTimestamp();
                            Result = !(SinceLastCheck.Days < ClockCheckIntervalDays);
                            break;
                        }
                    // Repeats in this group are never recorded again. It holds
                    // ValidationLicenceWithSafetyNetExpiryIsDisconnected and every offline
                    // registration status except the near-expiry one, which is in the timed group
                    // above.
                    case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnected:
                    case LicenceStatus.OfflineRegistrationInvalidLicenceErroneouslyStillPresent:
                    case LicenceStatus.OfflineRegistrationLicenceIsInGracePeriod:
                    case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactIsDisconnected:
                    case LicenceStatus.OfflineRegistrationLicenceAtUnauthorisedIPAddress:
                    case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected:
                    case LicenceStatus.OfflineRegistrationSoftwareVersionTooHigh:
                    case LicenceStatus.OfflineRegistrationGracePeriodExpired:
                    case LicenceStatus.OfflineRegistrationGracePeriodLicenceInvalidForOtherReason:
                    case LicenceStatus.OfflineRegistrationLicenceIsRevoked:
                    case LicenceStatus.OfflineRegistrationLicenceIsDeactivated:
                    case LicenceStatus.OfflineRegistrationLicenceIsDenied:
                    case LicenceStatus.OfflineRegistrationSafetyNetExpiryDateExpired:
                    case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactDisconnectedTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceAtUnathorisedIPAddressForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceHasExpired:
                    case LicenceStatus.OfflineRegistrationLicenceHasIncorrectSignature:
                    case LicenceStatus.OfflineRegistrationFailedForOtherReason:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnection:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnectionForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnetForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceIdForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationError:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationErrorForTooLong:
                    case LicenceStatus.OfflineRegistrationServerSaysLicenceExpired:
                    case LicenceStatus.OfflineRegistrationSystemClockTampered:
                        {
                            Result = false;
                            break;
                        }
                    // Any other repeated status, such as the activation failures and most
                    // validation failures, is recorded again on every call.
                    default:
                        {
                            Result = true;
                            break;
                        }
                }
            }
            // Runs whatever the result, so the next call compares against this status.
            SaveStatusToRegistry();
            if (Result)
            {
                // Only a recording moves the timestamp. The interval check above therefore depends
                // on this staying conditional.
                SaveClockTimestamp();
            }
            return Result;
        }

        /// <summary>
        /// Writes the held status as an int under the shared key. CreateSubKey opens the key for
        /// writing and creates it if missing. Any failure, such as a denied registry write, is
        /// swallowed and leaves the stored value unchanged.
        /// </summary>
        internal void SaveStatusToRegistry()
        {
            RegistryKey RK = null;
            try
            {
                RK = Registry.CurrentUser.CreateSubKey(RegistryRoot + ResourceStrings.GetString(100) + RegistrySubKey);
                {
                    // SetValue stores an int as a DWord, which LastLicenceStatus unboxes directly
                    // back into the enum.
                    RK.SetValue(StatusValueName, (int)Status);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (RK != null) { RK.Dispose(); }
            }
            return;
        }

        /// <summary>
        /// Stores the current local time as raw ticks in a QWord so that ReadLastClockTimestamp can
        /// rebuild it exactly. A failure to open or write is swallowed, and the finally block still
        /// disposes any key that was opened.
        /// </summary>
        internal void SaveClockTimestamp()
        {
            RegistryKey RK = null;
            try
            {
                RK = Registry.CurrentUser.CreateSubKey(RegistryRoot + ResourceStrings.GetString(100) + RegistrySubKey);
                {
                    RK.SetValue(ClockValueName, DateTime.Now.Ticks, RegistryValueKind.QWord);
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                if (RK != null) { RK.Dispose(); }
            }
        }

        /// <summary>
        /// Returns the time of the last recording, or DateTime(0), which is midnight on 1 January
        /// of year 1, when the key or value is missing or unreadable. That default makes the
        /// elapsed time in ShouldRecordStatus very large, so a missing timestamp counts as the
        /// interval having passed.
        /// </summary>
        internal DateTime ReadLastClockTimestamp()
        {
            DateTime Result = new DateTime(0);
            try
            {
                RegistryKey RK = Registry.CurrentUser.OpenSubKey(RegistryRoot + ResourceStrings.GetString(100) + RegistrySubKey, false);
                object RVal = null;
                try
                {
                    if (RK != null)
                    {
                        RVal = RK.GetValue(ClockValueName);
                    }
                    if (RVal != null)
                    {
                        // The stored value is unboxed as a long, which matches the QWord written
                        // by SaveClockTimestamp. Any other stored kind throws here and is caught
                        // below, which leaves the default.
                        Result = new DateTime((long)RVal);
                    }
                }
                finally
                {
                    if (RK != null) { RK.Dispose(); }
                }
            }
            catch (Exception)
            {
            }

            return Result;
        }

        /// <summary>
        /// Builds the longer explanatory text for the held status, finished with GetNewLine. For
        /// Valid it gives serial and expiry text. For every other status it starts with the numeric
        /// code and adds a status-specific paragraph built mostly around the licence's storage
        /// path. Every named status other than Valid has a case.
        /// </summary>
        internal string BuildDetailedStatusText(ActivationLicense CL)
        {
            string X = "";
            if (Status == LicenceStatus.Valid)
            {
                // Unlike the safety-net case below, this branch checks only the two features and
                // not HasDateExpires, so a Valid licence without either feature always shows
                // DateExpires.
                if (CL.IsFeatureEnabled(Bootstrap2.Stage.NoExpiry) || CL.IsFeatureEnabled(Bootstrap2.Stage.Permanent))
                {
                    X += String.Format(ResourceStrings.GetString(186308), CL.BuildSerial());
                }
                else
                {
                    X += String.Format(ResourceStrings.GetString(186250), CL.BuildSerial(), CL.DateExpires.ToLongDateString());
                }
            }
            else
            {
                // Every non-Valid detail text begins with the status code formatted by resource
                // string 184398.
                X += String.Format(ResourceStrings.GetString(184398), (int)Status);
                // ContactText is built for every non-Valid status but is appended only for the two
                // server-contact failures below.
                string ContactText = String.Format(ResourceStrings.GetString(184456), CL.GetStoragePath());
                LicenseDetails XK;
                switch (Status)
                {
                    case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnected:
                    case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected:
                        if (CL.HasDateExpires && !CL.IsFeatureEnabled(Bootstrap2.Stage.NoExpiry) && !CL.IsFeatureEnabled(Bootstrap2.Stage.Permanent))
                        {
                            X += String.Format(ResourceStrings.GetString(186250), CL.BuildSerial(), CL.DateExpires.ToLongDateString());
                        }
                        else
                        {
                            X += String.Format(ResourceStrings.GetString(186308), CL.BuildSerial());
                        }
                        break;
                    case LicenceStatus.ActivationFailedToContactLicenceServer:
                    case LicenceStatus.ActivationFailedWithWebExeption:
                        X += ContactText;
                        break;
                    case LicenceStatus.ActivationLicenceIsRevoked:
                    case LicenceStatus.ActivationLicenceIsExpired:
                        X += String.Format(ResourceStrings.GetString(188200), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ActivationInvalidIPAddress:
                        X += String.Format(ResourceStrings.GetString(188954), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ActivationSoftwareVersionTooHigh:
                        // LicenseDetails supplies the quantity and seats shown next to the storage
                        // path for the version message. Note that the argument order differs from
                        // BuildStatusMessage.
                        XK = new LicenseDetails(CL);
                        X += String.Format(ResourceStrings.GetString(198060), CL.GetStoragePath(), XK.GetQuantity(), XK.GetSeats());
                        break;
                    case LicenceStatus.ActivationLicenceIsDenied:
                    case LicenceStatus.ValidationGracePeriodExpired:
                    case LicenceStatus.ValidationServerSaysLicenceExpired:
                    case LicenceStatus.ValidationGracePeriodLicenceInvalidForOtherReason:
                    case LicenceStatus.ValidationLicenceIsRevoked:
                    case LicenceStatus.ValidationLicenceIsDeactivated:
                    case LicenceStatus.ValidationLicenceIsDenied:
                        X += String.Format(ResourceStrings.GetString(198842), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ActivationLicenceHasExpired:
                    case LicenceStatus.OfflineRegistrationLicenceHasExpired:
                        X += String.Format(ResourceStrings.GetString(201344), CL.GetStoragePath(), CL.DateExpires.ToLongDateString());
                        break;
                    case LicenceStatus.ActivationAllActivationsTaken:
                    case LicenceStatus.ActivationLicenceTransferFailed:
                        // Full activations and failed transfers also show the licence's
                        // NumberOfUsers.
                        X += String.Format(ResourceStrings.GetString(199594), CL.GetStoragePath(), CL.NumberOfUsers);
                        break;
                    case LicenceStatus.ActivationFailedForOtherReason:
                    case LicenceStatus.ActivationSerialValidationFailed:
                    case LicenceStatus.ActivationSystemClockTampered:
                    case LicenceStatus.OfflineRegistrationLicenceHasIncorrectSignature:
                    case LicenceStatus.OfflineRegistrationFailedForOtherReason:
                    case LicenceStatus.OfflineRegistrationSystemClockTampered:
                        X += String.Format(ResourceStrings.GetString(202146), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationInvalidLicenceErroneouslyStillPresent:
                    case LicenceStatus.ValidationFailedForOtherReason:
                        X += String.Format(ResourceStrings.GetString(202656), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceIsInGracePeriod:
                        // Same truncated day count as in BuildStatusMessage. For example, 5 days 3
                        // hours to expiry shows 5.
                        X += String.Format(ResourceStrings.GetString(203656), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                        break;
                    case LicenceStatus.ValidationLicenceRequiringServerContactIsDisconnected:
                    case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactIsDisconnected:
                        X += String.Format(ResourceStrings.GetString(205346), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                        break;
                    case LicenceStatus.ValidationLicenceAtUnauthorisedIPAddress:
                    case LicenceStatus.OfflineRegistrationLicenceAtUnauthorisedIPAddress:
                        X += String.Format(ResourceStrings.GetString(206608), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                        break;
                    case LicenceStatus.ValidationSoftwareVersionTooHigh:
                    case LicenceStatus.OfflineRegistrationSoftwareVersionTooHigh:
                        XK = new LicenseDetails(CL);
                        X += String.Format(ResourceStrings.GetString(215776), CL.GetStoragePath(), XK.GetQuantity(), XK.GetSeats());
                        break;
                    case LicenceStatus.ValidationSafetyNetExpiryDateExpired:
                    case LicenceStatus.OfflineRegistrationSafetyNetExpiryDateExpired:
                        X += String.Format(ResourceStrings.GetString(218944), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceRequiringServerContactDisconnectedTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceRequiringServerContactDisconnectedTooLong:
                        X += String.Format(ResourceStrings.GetString(217802), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceAtUnathorisedIPAddressForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceAtUnathorisedIPAddressForTooLong:
                        X += String.Format(ResourceStrings.GetString(220542), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceHasExpired:
                        X += String.Format(ResourceStrings.GetString(228970), CL.GetStoragePath(), CL.DateExpires.ToLongDateString());
                        break;
                    case LicenceStatus.ValidationLicenceHasIncorrectSignature:
                        // Incorrect signature during validation is the only non-Valid detail text
                        // that takes no licence data.
                        X += ResourceStrings.GetString(229804);
                        break;
                    case LicenceStatus.ActivationLicenceFailedSiteValidationNoConnection:
                        X += String.Format(ResourceStrings.GetString(189538), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnection:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnection:
                        X += String.Format(ResourceStrings.GetString(207806), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                        break;
                    case LicenceStatus.ValidationLicenceFailedSiteValidationNoConnectionForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationNoConnectionForTooLong:
                        X += String.Format(ResourceStrings.GetString(221592), CL.GetStoragePath());
                        break;
                    case LicenceStatus.OfflineRegistrationInvalidLicenceErroneouslyStillPresent:
                        X += String.Format(ResourceStrings.GetString(203146), CL.GetStoragePath());
                        break;
                    case LicenceStatus.OfflineRegistrationLicenceIsInGracePeriod:
                        // Offline grace period text shows only the storage path, while the
                        // validation grace period above also shows the remaining days.
                        X += String.Format(ResourceStrings.GetString(204606), CL.GetStoragePath());
                        break;
                    case LicenceStatus.OfflineRegistrationGracePeriodExpired:
                    case LicenceStatus.OfflineRegistrationServerSaysLicenceExpired:
                    case LicenceStatus.OfflineRegistrationGracePeriodLicenceInvalidForOtherReason:
                    case LicenceStatus.OfflineRegistrationLicenceIsRevoked:
                    case LicenceStatus.OfflineRegistrationLicenceIsDeactivated:
                    case LicenceStatus.OfflineRegistrationLicenceIsDenied:
                        X += String.Format(ResourceStrings.GetString(217070), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ActivationLicenceFailedSiteValidationInvalidSubnet:
                        X += String.Format(ResourceStrings.GetString(193790), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnet:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet:
                        X += String.Format(ResourceStrings.GetString(211782), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                        break;
                    case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidSubnetForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidSubnetForTooLong:
                        X += String.Format(ResourceStrings.GetString(225272), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ActivationLicenceFailedSiteValidationInvalidLicenceId:
                        X += String.Format(ResourceStrings.GetString(191646), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceId:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId:
                        X += String.Format(ResourceStrings.GetString(209776), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                        break;
                    case LicenceStatus.ValidationLicenceFailedSiteValidationInvalidLicenceIdForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceIdForTooLong:
                        X += String.Format(ResourceStrings.GetString(223414), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ActivationLicenceFailedSiteValidationError:
                        X += String.Format(ResourceStrings.GetString(195934), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceFailedSiteValidationError:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationError:
                        X += String.Format(ResourceStrings.GetString(213788), CL.GetStoragePath(), (CL.DateExpires - DateTime.Now).Days);
                        break;
                    case LicenceStatus.ValidationLicenceFailedSiteValidationErrorForTooLong:
                    case LicenceStatus.OfflineRegistrationLicenceFailedSiteValidationErrorForTooLong:
                        X += String.Format(ResourceStrings.GetString(227130), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationSystemClockTampered:
                        X += String.Format(ResourceStrings.GetString(230374), CL.GetStoragePath());
                        break;
                    case LicenceStatus.ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                    case LicenceStatus.OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry:
                        // Near-expiry safety-net detail passes serial, storage path and expiry
                        // date, three arguments where most cases pass one or two.
                        X += String.Format(ResourceStrings.GetString(186346), CL.BuildSerial(), CL.GetStoragePath(), CL.DateExpires.ToLongDateString());
                        break;
                    default:
                        break;
                }
            }
            // Appended on every path, Valid included, so each detail text ends with the same line
            // break string.
            X += GetNewLine();
            return X;
        }

        internal abstract partial class StringUtilities
        {
            /// <summary>
            /// QuoteField wraps a field in the quote string when any of these characters appears in
            /// it.
            /// </summary>
            private static char[] SpecialCharacters;

            /// <summary>
            /// Prepares one field for the status table. Every occurrence of resource string 20168
            /// is replaced with resource string 235384, and the result is wrapped in 20168 on both
            /// sides if it holds any SpecialCharacters. The argument is cast to string, so a
            /// non-string object throws InvalidCastException.
            /// </summary>
            internal static string QuoteField(object a)
            {
                string Text = (string)a;
                if (Text.Contains(ResourceStrings.GetString(20168)))
                {
                    Text = Text.Replace(ResourceStrings.GetString(20168), ResourceStrings.GetString(235384));
                }
                // The escape step runs first, so the wrapping strings added here are the only
                // unescaped occurrences left in the field.
                if (Text.IndexOfAny(SpecialCharacters) > -1)
                {
                    Text = ResourceStrings.GetString(20168) + Text + ResourceStrings.GetString(20168);
                }
                return Text;
            }

            /// <summary>
            /// Reverses QuoteField for a wrapped field. Only text that starts and ends with
            /// resource string 20168 is changed: exactly one character is dropped from each end,
            /// then 235384 is turned back into 20168. Text that is not wrapped is returned
            /// unchanged, even if it contains 235384.
            /// </summary>
            internal static string UnquoteField(object a)
            {
                string Text = (string)a;
                if (Text.StartsWith(ResourceStrings.GetString(20168)) && Text.EndsWith(ResourceStrings.GetString(20168)))
                {
                    // Substring(1, Length - 2) removes one character at each end, which matches
                    // the wrapper only when resource string 20168 is one character long.
                    Text = Text.Substring(1, Text.Length - 2);
                    if (Text.Contains(ResourceStrings.GetString(235384)))
                    {
                        Text = Text.Replace(ResourceStrings.GetString(235384), ResourceStrings.GetString(20168));
                    }
                }
                return Text;
            }

            /// <summary>
            /// Only runs InitGuard.EnsureInitialized, the same guard the constructors call.
            /// </summary>
            internal static void InitialiseResourceLoader()
            {
                InitGuard.EnsureInitialized();
            }

            /// <summary>
            /// Copies a static data blob described by the field handle into the given array through
            /// RuntimeHelpers.InitializeArray. The array's element type and length must match that
            /// blob.
            /// </summary>
            internal static void InitialiseArrayData(object a, RuntimeFieldHandle b)
            {
                System.Runtime.CompilerServices.RuntimeHelpers.InitializeArray((Array)a, b);
            }
        }

        /// <summary>
        /// How a status is shown: GetStatusTone gives it, the colours and the report button
        /// follow it.
        /// </summary>
        internal enum StatusTone : int
        {
            Good = 0,
            Warning = 1,
            Bad = 2,
            Invalid = 3,
        }

        /// <summary>
        /// The numeric values are stored in the registry, shown to users as status codes and
        /// written into the BuildAllStatusMessages table, so changing a number changes how stored
        /// statuses and reported codes are read.
        /// </summary>
        internal enum LicenceStatus : int
        {
            /// <summary>
            /// Zero is also what LastLicenceStatus returns when nothing is stored or the stored
            /// value cannot be read.
            /// </summary>
            Valid = 0,
            ActivationFailedToContactLicenceServer = 1,
            ActivationLicenceIsRevoked = 2,
            ActivationInvalidIPAddress = 3,
            ActivationSoftwareVersionTooHigh = 4,
            ActivationLicenceIsDenied = 5,
            ActivationLicenceHasExpired = 6,
            ActivationFailedWithWebExeption = 7,
            ActivationAllActivationsTaken = 8,
            ActivationFailedForOtherReason = 9,
            ValidationInvalidLicenceErroneouslyStillPresent = 10,
            ValidationLicenceIsInGracePeriod = 11,
            ValidationLicenceRequiringServerContactIsDisconnected = 12,
            ValidationLicenceAtUnauthorisedIPAddress = 13,
            ValidationLicenceWithSafetyNetExpiryIsDisconnected = 14,
            ValidationSoftwareVersionTooHigh = 15,
            ValidationGracePeriodExpired = 16,
            ValidationGracePeriodLicenceInvalidForOtherReason = 17,
            ValidationLicenceIsRevoked = 18,
            ValidationLicenceIsDeactivated = 19,
            ValidationLicenceIsDenied = 20,
            ValidationSafetyNetExpiryDateExpired = 21,
            ValidationLicenceRequiringServerContactDisconnectedTooLong = 22,
            ValidationLicenceAtUnathorisedIPAddressForTooLong = 23,
            ValidationLicenceHasExpired = 24,
            /// <summary>
            /// This is the status a new LicenceManager starts with.
            /// </summary>
            ValidationLicenceHasIncorrectSignature = 25,
            ValidationFailedForOtherReason = 26,
            ActivationLicenceFailedSiteValidationNoConnection = 27,
            ValidationLicenceFailedSiteValidationNoConnection = 28,
            ValidationLicenceFailedSiteValidationNoConnectionForTooLong = 29,
            OfflineRegistrationInvalidLicenceErroneouslyStillPresent = 30,
            OfflineRegistrationLicenceIsInGracePeriod = 31,
            OfflineRegistrationLicenceRequiringServerContactIsDisconnected = 32,
            OfflineRegistrationLicenceAtUnauthorisedIPAddress = 33,
            OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnected = 34,
            OfflineRegistrationSoftwareVersionTooHigh = 35,
            OfflineRegistrationGracePeriodExpired = 36,
            OfflineRegistrationGracePeriodLicenceInvalidForOtherReason = 37,
            OfflineRegistrationLicenceIsRevoked = 38,
            OfflineRegistrationLicenceIsDeactivated = 39,
            OfflineRegistrationLicenceIsDenied = 40,
            OfflineRegistrationSafetyNetExpiryDateExpired = 41,
            OfflineRegistrationLicenceRequiringServerContactDisconnectedTooLong = 42,
            OfflineRegistrationLicenceAtUnathorisedIPAddressForTooLong = 43,
            OfflineRegistrationLicenceHasExpired = 44,
            OfflineRegistrationLicenceHasIncorrectSignature = 45,
            OfflineRegistrationFailedForOtherReason = 46,
            OfflineRegistrationLicenceFailedSiteValidationNoConnection = 47,
            OfflineRegistrationLicenceFailedSiteValidationNoConnectionForTooLong = 48,
            ActivationSerialValidationFailed = 49,
            ActivationLicenceTransferFailed = 50,
            ActivationLicenceFailedSiteValidationInvalidSubnet = 51,
            ValidationLicenceFailedSiteValidationInvalidSubnet = 52,
            ValidationLicenceFailedSiteValidationInvalidSubnetForTooLong = 53,
            OfflineRegistrationLicenceFailedSiteValidationInvalidSubnet = 54,
            OfflineRegistrationLicenceFailedSiteValidationInvalidSubnetForTooLong = 55,
            ActivationLicenceFailedSiteValidationInvalidLicenceId = 56,
            ValidationLicenceFailedSiteValidationInvalidLicenceId = 57,
            ValidationLicenceFailedSiteValidationInvalidLicenceIdForTooLong = 58,
            OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceId = 59,
            OfflineRegistrationLicenceFailedSiteValidationInvalidLicenceIdForTooLong = 60,
            ActivationLicenceFailedSiteValidationError = 61,
            ValidationLicenceFailedSiteValidationError = 62,
            ValidationLicenceFailedSiteValidationErrorForTooLong = 63,
            OfflineRegistrationLicenceFailedSiteValidationError = 64,
            OfflineRegistrationLicenceFailedSiteValidationErrorForTooLong = 65,
            ActivationLicenceIsExpired = 66,
            OfflineRegistrationServerSaysLicenceExpired = 67,
            ValidationServerSaysLicenceExpired = 68,
            ActivationSystemClockTampered = 69,
            OfflineRegistrationSystemClockTampered = 70,
            ValidationSystemClockTampered = 71,
            ValidationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry = 72,
            OfflineRegistrationLicenceWithSafetyNetExpiryIsDisconnectedCloseToExpiry = 73,
        }
    }
}
