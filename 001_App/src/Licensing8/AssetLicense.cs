/*
 * Holds one license record for an asset tied to an encoded machine code, and turns it into display
 * text. The constructor reads the fields from a DataRow and SaveToRow writes them back, using
 * column names looked up by numeric id through Resources3.ResourceStrings.xhw. GetLicenseStatus
 * classifies the locked period against the local clock, and GetStatusMessage and the date-text
 * getters build on that result. The machine-code getters Base64-decode the stored code as ASCII
 * and split it into four parts. The profile getters read from an optional HostInfo and return an
 * empty string when none is attached.
 */
using System;
using System.Data;
using System.Text;
using Platform;
#pragma warning disable
namespace Licensing8
{
    
    class AssetLicense
    {
		internal enum LicenseStatus2
		{ NoPeriod = 0,
		    NotStarted = 1,
		    Active = 2,
		    Expired = 3,
		    CurrentlyOverdrafted = 4 }
	    long lsId;
		int assetId;
		string machineCode;
	    DateTime lockedStartDate;
	    DateTime lockedEndDate;
	    int transferCount;
	    int transferLimit;
	    int notForUse;
	    int syncState;
		HostInfo machineProfile;
	    internal long LS_ID
	    {
	        set
	        { lsId = value; }
	        get
	        { return lsId; }
	    }
	    internal int AssetId
	    {
	        set
	        { assetId = value; }
	        get
	        { return assetId; }
	    }
		internal string MachineCode
		{
		    set
		    { machineCode = value; }
		    get
		    { return machineCode; }
		}
	    internal DateTime LockedStartDate
	    {
	        set
	        { lockedStartDate = value; }
	        get
	        { return lockedStartDate; }
	    }
	    internal DateTime LockedEndDate
	    {
	        set
	        { lockedEndDate = value; }
	        get
	        { return lockedEndDate; }
	    }
	    internal int TransferCount
	    {
	        set
	        { transferCount = value; }
	        get
	        { return transferCount; }
	    }
	    internal int TransferLimit
	    {
	        set
	        { transferLimit = value; }
	        get
	        { return transferLimit; }
	    }
	    internal int NotForUse
	    {
	        set
	        { notForUse = value; }
	        get
	        { return notForUse; }
	    }
	    internal int GetSyncState() { return syncState; }
	    internal void SetSyncState(int state)
	    { syncState = state; }
	    internal HostInfo GetMachineProfile() { return machineProfile; }
	    internal void SetMachineProfile(HostInfo profile)
	    { machineProfile = profile; }
	    internal bool HasMachineProfile() { return GetMachineProfile() != null; }
	    /// <summary>
	    /// Checks run in order: a period whose start is not before its end gives NoPeriod, whatever
	    /// the clock says. For example, with start tomorrow and end next week, now is before start,
	    /// so the result is NotStarted. At exactly the end instant the result is Expired, because
	    /// the Active test is strict. The clock is DateTime.Now, so it is local time.
	    /// </summary>
	    internal LicenseStatus2 GetLicenseStatus() { DateTime now; if ( !IsPeriodValid() )
	            return LicenseStatus2.NoPeriod;
		    now = DateTime.Now;
		    if ( IsBefore( now,LockedStartDate ) )
		        return LicenseStatus2.NotStarted;
		    else if ( now < LockedEndDate )
		        return LicenseStatus2.Active;
		return LicenseStatus2.Expired; }
	    internal bool IsPeriodValid() { return IsBefore( LockedStartDate,LockedEndDate ); }
	    /// <summary>
	    /// Clamped at zero so the result is never negative: limit 5 and count 2 gives 3, and limit
	    /// 3 and count 5 gives 0.
	    /// </summary>
	    internal int GetRemainingTransfers()
	    { if ( TransferCount > TransferLimit )
	            return 0;
		return TransferLimit - TransferCount; }
		/// <summary>
		/// Uses the fourth of the four parts that SplitMachineCode yields. The other getters below
		/// use the first three parts. A null MachineCode makes FromBase64String throw, and so does
		/// text that is not valid Base64.
		/// </summary>
		internal string MachineIdentifier
		{
		    get
		    { string MachC,MonitorC,HDDIdC,IDstr;
    
		        Licensing4.ActivationLicense.SplitMachineCode( ((Encoding)GetAsciiEncoding()).GetString( (byte[])DecodeBase64( MachineCode ) ),out MachC,out MonitorC,out HDDIdC,out IDstr );
		    return IDstr; }
		}
		/// <summary>
		/// Formats the sync state into the resource-15170 pattern, then appends resource 151396
		/// when the record is flagged NotForUse.
		/// </summary>
		public string GetSyncStateLabel()
		{ String ResString;
		    ResString = string.Format( Resources3.ResourceStrings.xhw( 15170 ),GetSyncState() );
		    if ( NotForUse != 0 )
		        ResString = ResString + Resources3.ResourceStrings.xhw( 151396 );
		return ResString; }
		public string GetProfileSummary()
		{ if ( HasMachineProfile() )
		        return (string)GetResource( 151412 );
		return ""; }
		/// <summary>
		/// Returns the second split part. GetProcessorId returns the first part and GetDiskSerial
		/// the third.
		/// </summary>
		public string GetHostName()
		{ String MachIdNoCpU;
		String MC;
		    Licensing4.ActivationLicense.SplitMachineCode( System.Text.Encoding.ASCII.GetString( ( byte[] )DecodeBase64( MachineCode ) ),out MC,out MachIdNoCpU,out _,out _ );
		return MachIdNoCpU; }
		public string GetProcessorId()
		{ String MC;
		    Licensing4.ActivationLicense.SplitMachineCode( DecodeText( System.Text.Encoding.ASCII,DecodeBase64( MachineCode ) ),out MC,out _,out _,out _ );
		return MC; }
		public string GetDiskSerial()
		{ String MachC;
		    Licensing4.ActivationLicense.SplitMachineCode( DecodeText( GetAsciiEncoding(),System.Convert.FromBase64String( MachineCode ) ),out _,out _,out MachC,out _ );
		return MachC; }
		public string GetIdentifier() { return MachineIdentifier; }
		public string GetProfileKey()
		{ if ( GetMachineProfile() != null )
		        return (string)ReadProfileKey( GetMachineProfile() );
		    return ""; }
		public string GetProfileName()
		{ if ( GetMachineProfile() == null )
		        return "";
		return (string)ReadProfileName( GetMachineProfile() );
		}
		public string GetProfileDetail()
		{ if ( GetMachineProfile() != null )
		        return (string)ReadProfileDetail( GetMachineProfile() );
		return ""; }
		public string GetProfileCode()
		{ if ( GetMachineProfile() != null )
		        return (string)ReadProfileCode( GetMachineProfile() );
		    return "";
		}
		public string GetProfileTag()
		{ if ( GetMachineProfile() != null )
		        return (string)ReadProfileTag( GetMachineProfile() );
		    return "";
		}
		public string GetProfileNote()
		{ if ( GetMachineProfile() == null )
		        return "";
		return (string)ReadProfileNote( GetMachineProfile() ); }
		/// <summary>
		/// Prefers the manufacturer whenever it differs from the empty string, and falls back to
		/// the IP-address text only when it is empty. A null manufacturer counts as different from
		/// "", so null is returned in that case.
		/// </summary>
		public string GetProfileScope()
		{ if ( GetMachineProfile() == null )
		        return "";
		    if ( IsNotEqual( ReadProfileScope( GetMachineProfile() ),"" ) )
		        return GetMachineProfile().GetManufacturer();
		return (string)ReadProfileKind( GetMachineProfile() ); }
		/// <summary>
		/// Despite the name, this returns the profile's warranty-end text.
		/// </summary>
		public string GetProfileKind() { if ( GetMachineProfile() != null )
		        return GetMachineProfile().GetWarrantyEndText();
		return ""; }
		public string GetProfileOwner() { if ( GetMachineProfile() != null )
		        return (string)ReadProfileOwner( GetMachineProfile() );
		    return ""; }
		public string GetProfileSource() { if ( GetMachineProfile() != null )
		        return GetMachineProfile().GetModel();
		    return ""; }
		/// <summary>
		/// Precedence matters here. A NotForUse record gets no message at all. Exhausted transfers
		/// then override any period state, so with limit 0 an active period still shows resource
		/// 68786. NoPeriod and Expired share resource 68776. The final empty return covers any
		/// status value not tested above.
		/// </summary>
		public string GetStatusMessage()
		{ LicenseStatus2 State;
		    if ( NotForUse != 0 )
		        return "";
		    if ( GetRemainingTransfers() <= 0 )
		        return Resources3.ResourceStrings.xhw( 68786 );
		    State = GetLicenseStatus();
		    if ( State == LicenseStatus2.NoPeriod )
		        return (string)GetResource( 68776 );
		    else if ( State == LicenseStatus2.NotStarted )
		        return (string)GetResource( 151446 );
		    else if ( State == LicenseStatus2.Active )
		        return (string)GetResource( 151428 );
		    else if ( State == LicenseStatus2.Expired )
		        return (string)GetResource( 68776 );
		return ""; }
		/// <summary>
		/// Shows text only while the period is NotStarted or Active, joining the short date and
		/// short time with resource 7952. GetPeriodText does the same for the end date.
		/// </summary>
		public string GetStartDateText()
		{ LicenseStatus2 State;
		    State = GetLicenseStatus();
		    if ( State == LicenseStatus2.NotStarted || State == LicenseStatus2.Active )
		        return LockedStartDate.ToShortDateString() + Resources3.ResourceStrings.xhw( 7952 ) + LockedStartDate.ToShortTimeString();
		    return ""; }
		public string GetPeriodText()
		{ LicenseStatus2 State;
		    State = GetLicenseStatus();
		    if ( State == LicenseStatus2.NotStarted || State == LicenseStatus2.Active )
		        return LockedEndDate.ToShortDateString() + Resources3.ResourceStrings.xhw( 7952 ) + LockedEndDate.ToShortTimeString();
		return ""; }
		public int GetTransferCount() { return TransferCount; }
		/// <summary>
		/// Limits of 9999 or more show resource 151472 instead of the number.
		/// </summary>
		public string GetTransferLimitText()
		{ if ( TransferLimit < 9999 )
		        return TransferLimit.ToString();
		return Resources3.ResourceStrings.xhw( 151472 ); }
		public string GetNotForUseText() { if ( NotForUse != 0 )
		        return (string)GetResource( 151494 );
		return ""; }
		/// <summary>
		/// InitializeLicensing runs before any column is read. Each column except the machine code
		/// is turned to text with ToString and then parsed. A DBNull cell becomes an empty string
		/// and makes the parse throw FormatException. The machine code is read with "as string", so
		/// a DBNull cell there becomes null instead of throwing. Dates parse with the current
		/// culture.
		/// </summary>
		internal AssetLicense(DataRow row)
		{
		    InitializeLicensing();
			LS_ID = ParseLongValue( GetRowValue( row,GetResource( 151316 ) ).ToString() );
		    AssetId = ParseIntValue( GetRowValue( row,Resources3.ResourceStrings.xhw( 151330 ) ).ToString() );
			MachineCode = row[(string)GetResource( 150746 )] as string;
			LockedStartDate = ParseDateValue( GetRowValue( row,GetResource( 151514 ) ).ToString() );
		    LockedEndDate = ParseDateValue( GetRowValue( row,Resources3.ResourceStrings.xhw( 151548 ) ).ToString() );
			TransferCount = ParseIntValue( GetRowValue( row,GetResource( 151578 ) ).ToString() );
		    TransferLimit = int.Parse( GetRowValue( row,GetResource( 151608 ) ).ToString() );
		    NotForUse = ParseIntValue( row[(string)GetResource( 151638 )].ToString() );
		}
		
		/// <summary>
		/// Writes the same columns the constructor reads. Ids and counts are stored as strings, and
		/// dates as DateTime values. The ref parameter is never reassigned; only the row's cells
		/// change.
		/// </summary>
		internal void SaveToRow(ref DataRow row)
		{ row[(string)GetResource( 151316 )] = (string)LS_ID.ToString();
		    row[(string)GetResource( 151330 )] = AssetId.ToString();
			SetRowValue( row,GetResource( 150746 ),MachineCode );
		    SetRowValue( row,Resources3.ResourceStrings.xhw( 151514 ),LockedStartDate );
		    SetRowValue( row,GetResource( 151548 ),LockedEndDate );
		    SetRowValue( row,GetResource( 151578 ),TransferCount.ToString() );
		    row[(string)GetResource( 151608 )] = TransferLimit.ToString();
		    SetRowValue( row,GetResource( 151638 ),NotForUse.ToString() ); }
		/// <summary>
		/// Loads the resource strings once, before any instance or static helper can look up a
		/// column name or message.
		/// </summary>
		static AssetLicense() { InitializeResources(); }
		internal static bool IsBefore(DateTime first, DateTime second) { return first < second; }
		internal static object GetAsciiEncoding() { return Encoding.ASCII; }
		/// <summary>
		/// The static helpers take and return object and cast inside. An argument of the wrong
		/// runtime type throws InvalidCastException at the cast.
		/// </summary>
		internal static object DecodeBase64(object text) { return System.Convert.FromBase64String( (string)text ); }
		internal static object ConcatStrings(object first, object second) { return string.Concat( (string)first,(string)second ); }
		internal static object GetResource(int id) { return Resources3.ResourceStrings.xhw( id ); }
		internal static object DecodeText(object encoding, object bytes) { return ((Encoding)encoding ).GetString( (byte[])bytes ); }
		internal static object ReadProfileKey(object profile) { return ((HostInfo)profile ).GetLastLogonText(); }
		internal static object ReadProfileName(object profile) { return ((HostInfo)profile ).GetLastLogonDate(); }
		internal static object ReadProfileDetail(object profile) { return ((HostInfo)profile ).GetProductKey(); }
		internal static object ReadProfileCode(object profile) { return ((HostInfo)profile ).GetDomainName(); }
		internal static object ReadProfileTag(object profile) { return ((HostInfo)profile ).GetWindowsNameText(); }
		internal static object ReadProfileNote(object profile) { return ((HostInfo)profile ).GetInstallDateText(); }
		internal static object ReadProfileScope(object profile) { return ((HostInfo)profile ).GetManufacturer(); }
		/// <summary>
		/// Compares as strings, so two nulls count as equal, and null against "" counts as not
		/// equal.
		/// </summary>
		internal static bool IsNotEqual(object first, object second) { return (string)first != (string)second; }
		internal static object ReadProfileKind(object profile) { return ((HostInfo)profile ).GetIpAddressText(); }
		internal static object ReadProfileOwner(object profile) { return ((HostInfo)profile ).GetBiosVersion() ; }
		internal static object JoinThreeStrings(object first, object second, object third) { return string.Concat( (string)first,(string)second,(string)third ); }
		internal static void InitializeLicensing() { Bootstrap.InitGuard.EnsureInitialized(); }
		/// <summary>
		/// Throws if the column name is not in the row's table.
		/// </summary>
		internal static object GetRowValue(object row, object column) { return ((DataRow)row)[(string)column]; }
		internal static long ParseLongValue(object text) { return long.Parse( (string)text ); }
		internal static int ParseIntValue(object text) { return int.Parse( (string)text ); }
		internal static DateTime ParseDateValue(object text) { return DateTime.Parse( (string)text ); }
		internal static void SetRowValue(object row, object column, object value) { ((DataRow)row )[(string)column] = value; }
		internal static void InitializeResources() { Resources3.ResourceStrings.xhr(); }
    }
}
