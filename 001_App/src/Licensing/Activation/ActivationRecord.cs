/*
 * Records one license activation event and turns it into text or into a DataRow. The constructor
 * sets all five values together. The key, product, owner and email are not stored. Each getter
 * pulls its value out of MachineCode on every call: it decodes the text from Base64 to ASCII and
 * passes it to ActivationLicense.SplitMachineCode. WriteToRow copies the stored values into a row
 * whose column names come from ResourceStrings lookups.
 */
using Licensing4;
using Resources3;
using System;
using System.Data;
using System.Text;

namespace Licensing.Activation
{
    class ActivationRecord
    {
        private Int64 licenseId;
        /// <summary>
        /// Base64 text. If it is null or malformed, every decoding getter throws from
        /// Convert.FromBase64String.
        /// </summary>
        private string machineCode;
        private DateTime activityDate;
        private RequestKind requestKind;
        private LicenseStatus2 status;

        internal long LicenseId
        {
            get { return licenseId; }
            set { licenseId = value; }
        }
        internal string MachineCode
        {
            get { return machineCode; }
            set { machineCode = value; }
        }
        internal DateTime ActivityDate
        {
            get { return activityDate; }
            set { activityDate = value; }
        }
        internal RequestKind GetRequestKind() { return requestKind; }
        internal void SetRequestKind(RequestKind value) { requestKind = value; }
        internal LicenseStatus2 Status { get { return status; } set { status = value; } }

        /// <summary>
        /// Decodes and splits the whole machine code on each call and keeps only the key. Any
        /// decoded byte above 127 comes out as '?' from the ASCII decoder.
        /// </summary>
        public string GetLicenseKey()
        {
            string product = null;
            string key = null;
            string owner, email;

            ActivationLicense.SplitMachineCode(Encoding.ASCII.GetString(Convert.FromBase64String(this.MachineCode)), out product, out key, out owner, out email);
            return key;
        }

        public string GetProductName()
        {
            string product = null;
            string key = null;

            string owner, email;

            ActivationLicense.SplitMachineCode(Encoding.ASCII.GetString(Convert.FromBase64String(this.MachineCode)), out product, out key, out owner, out email);
            return product;
        }

        public string GetOwnerName()
        {
            string owner = null;
            string product, key, email;

            ActivationLicense.SplitMachineCode(Encoding.ASCII.GetString(Convert.FromBase64String(this.MachineCode)), out product, out key, out owner, out email);
            return owner;
        }

        public string GetContactEmail()
        {
            string email = null;

            string product, key, owner;

            ActivationLicense.SplitMachineCode(Encoding.ASCII.GetString(Convert.FromBase64String(this.MachineCode)), out product, out key, out owner, out email);
            return email;
        }

        public string GetActivityDateText()
        {
            return ActivityDate.ToString();
        }

        public string GetRequestKindText()
        {
            return GetRequestKind().ToString();
        }

        /// <summary>
        /// ToString gives the member name, for example "InvalidIP" for 3. A number with no matching
        /// member prints as its digits.
        /// </summary>
        public string GetStatusText()
        {
            return Status.ToString();
        }

        /// <summary>
        /// Enums are stored as their numbers, so Revoked is written as 1. The id is written as
        /// text, so 42 becomes "42", and LicenseRow parses that same column back with Int64.Parse.
        /// Each named column must exist in the row's table, or the indexer throws.
        /// </summary>
        internal void WriteToRow(ref DataRow row)
        {
            row[ResourceStrings.GetString(150746)] = this.MachineCode;
            row[ResourceStrings.GetString(155286)] = (int)Status;
            row[ResourceStrings.GetString(151348)] = (int)GetRequestKind();
            row[ResourceStrings.GetString(155258)] = ActivityDate;
            DataRow dr = row;
            object column = ResourceStrings.GetString(151316);
            long id = this.LicenseId;
            dr[(string)column] = id.ToString();
        }

        internal ActivationRecord(long id, string machineCode, DateTime actDate, RequestKind kind, LicenseStatus2 recordStatus)
        {
            LicenseId = id;
            MachineCode = machineCode;
            ActivityDate = actDate;
            SetRequestKind(kind);
            Status = recordStatus;
        }
        /// <summary>
        /// These values are written to rows as ints, so renumbering a member changes the meaning of
        /// rows already stored.
        /// </summary>
        internal enum LicenseStatus2
        {
            Unknown = 0,
            Revoked = 1,
            Deactivated = 2,
            InvalidIP = 3,
            BannedMachine = 4,
            FailedTransfer = 5,
            ExpiredLicence = 6,
            ActivationLimit = 7,
            InvalidSite = 8,
            VersionExceeded = 9,
        }

        /// <summary>
        /// Types of activations recorded.
        /// </summary>
        internal enum RequestKind
        {
            /// <summary>
            /// Numbering starts at 1, so Validation is 2 and VerifyReplacement is 3. A value of 0,
            /// as in an unset field, has no name, and GetRequestKindText returns "0" for it.
            /// </summary>
            Registration = 1,
            Validation,
            VerifyReplacement
        }
    }
}
