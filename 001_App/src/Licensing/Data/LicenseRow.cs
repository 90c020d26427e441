/*
 * Holds one license's key, record id, holder and address, taken either from a DataRow or from
 * arguments. The text values are kept as object and cast back to string by the getters.
 */
using System;
using System.Data;
using Resources3;

namespace Licensing.Data
{
    class LicenseRow
    {
        private readonly Object key;
        private readonly Int64 recordId;
        private readonly Object holder;
        private readonly Object address;
        internal LicenseRow(DataRow row)
        {
            // The as-casts leave null for a DBNull or non-string cell. Int64.Parse on the id
            // throws for DBNull, because its text is empty.
            key = row[ResourceStrings.GetString(155154)] as string;
            recordId = Int64.Parse(row[ResourceStrings.GetString(151316)].ToString());
            holder = row[ResourceStrings.GetString(155196)] as string;
            address = row[(String)(ResourceStrings.GetString(155228))] as string;
        }

        internal LicenseRow(string keyValue, Int64 recordIdValue, string holderValue, string addressValue)
        {
            key = keyValue;
            recordId = recordIdValue;
            holder = holderValue;
            address = addressValue;
        }

        internal string GetKey() { return (string)key; }
        internal long GetRecordId() { return recordId; }
        internal string GetHolder() { return (string)holder; }
        internal string GetAddress() { return (string)address; }
    }
}
