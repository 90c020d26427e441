/*
 * Holds one licence's settings as a mutable record that is filled through its Set methods. It then
 * turns those settings into other forms: a display string for the size, a feature bit set, a
 * numeric licence code and a DataRow. FeatureFlags, FillDataRow and GetLicenceCode dereference
 * Product, LicenceType and LicenceSize, so those must be set before any of them is called. Values
 * arrive through typed setters and are kept in object fields, so each getter's cast matches the
 * type its setter stored. Column names and appended text come from ResourceStrings by numeric id.
 */
using System;
using System.Collections;
using System.Data;
using LicenceStatuses;
using LicenceSizes;
using LicenceTypeCodes;
using App.Kinds;
using ProductStates;
using Licensing7;
using Resources3;

namespace LicenseManagement
{
	internal class LicenceRecord
	{
		internal static readonly short StatusCodeFirst;

		internal static readonly short StatusCodeSecond;

		internal static readonly short StatusCodeThird;

		internal static readonly short StatusCodeFourth;

		private long lsId;

		private object licenceId;

		private object organisation;

		private object productKey;

		private object product;

		private object licenceType;

		private object licenceSize;

		private object notes;

		private readonly LicenceStatus status;

		private readonly object machineCode;

		private readonly DateTime creationDate;

		private readonly object creationUser;

		private object maxPermittedVersion;

		private int safetyNetMonths;

		private int networkUnlimitedReconnectionDays;

		private int deactivationGraceExpiryDays;

		private int transferGraceDurationHours;

		private int transferCountUsed;

		private int transferCountLimit;

		private bool isOpenSubnet;

		private DateTime? expiryDate;

		public long LS_ID
		{
			get
			{
				return lsId;
			}
		}

		public string LicenceID
		{
			get
			{
				return (string)licenceId;
			}
		}

		public string Organisation
		{
			get
			{
				return (string)organisation;
			}
		}

		public string ProductKey()
		{
			return (string)productKey;
		}

		public EditionDetails Product
		{
			get
			{
				return (EditionDetails)product;
			}
		}

		public KindInfo LicenceType
		{
			get
			{
				return (KindInfo)licenceType;
			}
		}

		public LicenceSize LicenceSize
		{
			get
			{
				return (LicenceSize)licenceSize;
			}
		}

		public string Notes
		{
			get
			{
				return (string)notes;
			}
		}

		public LicenceStatus Status
		{
			get
			{
				return status;
			}
		}

		public string MachineCode
		{
			get
			{
				return (string)machineCode;
			}
		}

		public DateTime CreationDate
		{
			get
			{
				return creationDate;
			}
		}

		public string CreationUser
		{
			get
			{
				return (string)creationUser;
			}
		}

		public Version MaxPermittedVersion
		{
			get
			{
				return (Version)maxPermittedVersion;
			}
		}

		public int SafetyNetMonths
		{
			get
			{
				return safetyNetMonths;
			}
		}

		public int NetworkUnlimitedReconnectionDays
		{
			get
			{
				return networkUnlimitedReconnectionDays;
			}
		}

		public int DeactivationGraceExpiryDays
		{
			get
			{
				return deactivationGraceExpiryDays;
			}
		}

		public int TransferGraceDurationHours
		{
			get
			{
				return transferGraceDurationHours;
			}
		}

		public int TransferCountUsed()
		{
			return transferCountUsed;
		}

		public int TransferCountLimit
		{
			get
			{
				return transferCountLimit;
			}
		}

		public bool IsOpenSubnet
		{
			get
			{
				return isOpenSubnet;
			}
		}

		public DateTime? ExpiryDate
		{
			get
			{
				return expiryDate;
			}
		}

		/// <summary>
		/// Starts from the size's own ToString and appends a resource suffix only for open-subnet
		/// licences. It throws if no size has been set, because ToString is called on the field
		/// directly.
		/// </summary>
		public string LicenceSizeDescription()
		{
			string description = licenceSize.ToString();
			if (isOpenSubnet)
			{
				description += ResourceStrings.GetString(155892);
			}
			return description;
		}

		public void SetLsId(long value)
		{
			lsId = value;
		}

		/// <summary>
		/// Size and licence id are always replaced together by this call, never one without the
		/// other.
		/// </summary>
		public void SetSizeAndLicenceId(LicenceSize size, string id)
		{
			licenceSize = size;
			licenceId = id;
		}

		public void SetOrganisation(string value)
		{
			organisation = value;
		}

		public void SetProductKey(string value)
		{
			productKey = value;
		}

		public void SetProduct(EditionDetails value)
		{
			product = value;
		}

		public void SetLicenceType(KindInfo value)
		{
			licenceType = value;
		}

		public void SetNotes(string value)
		{
			notes = value;
		}

		public void SetMaxPermittedVersion(Version value)
		{
			maxPermittedVersion = value;
		}

		public void SetSafetyNetMonths(int value)
		{
			safetyNetMonths = value;
		}

		public void SetNetworkUnlimitedReconnectionDays(int value)
		{
			networkUnlimitedReconnectionDays = value;
		}

		public void SetDeactivationGraceExpiryDays(int value)
		{
			deactivationGraceExpiryDays = value;
		}

		public void SetTransferGraceDurationHours(int value)
		{
			transferGraceDurationHours = value;
		}

		public void SetTransferCountUsed(int value)
		{
			transferCountUsed = value;
		}

		public void SetTransferCountLimit(int value)
		{
			transferCountLimit = value;
		}

		public void SetIsOpenSubnet(bool value)
		{
			isOpenSubnet = value;
		}

		/// <summary>
		/// Takes a non-nullable date, so once an expiry is set it cannot be cleared back to null
		/// through this class.
		/// </summary>
		public void SetExpiryDate(DateTime value)
		{
			expiryDate = value;
		}

		/// <summary>
		/// Copies the licence type's flags into a new BitArray, so changing the result never alters
		/// the type's own array. Only Network editions have bit 7 overwritten, as the inverse of
		/// the open-subnet setting. An open-subnet network licence gets bit 7 false and a closed
		/// one gets true, while every other edition keeps the type's bit unchanged.
		/// </summary>
		public BitArray FeatureFlags()
		{
			BitArray result = new BitArray((BitArray)LicenceType.GetFlags());
			if (Product.Edition() == LicenseEdition.Network)
			{
				result[7] = !isOpenSubnet;
			}
			return result;
		}

		/// <summary>
		/// Writes each field into a row whose column names come from ResourceStrings. The id,
		/// integers and the version are stored as strings, while enums, the status and the creation
		/// date are stored as their own values. IsOpenSubnet is stored as 0 or 1 through
		/// Convert.ToInt16.
		/// </summary>
		internal void FillDataRow(ref DataRow row)
		{
			row[ResourceStrings.GetString(151316)] = LS_ID.ToString();
			row[ResourceStrings.GetString(155302)] = LicenceID;
			row[ResourceStrings.GetString(155324)] = Organisation;
			row[ResourceStrings.GetString(155352)] = ProductKey();
			row[ResourceStrings.GetString(155364)] = Product.Edition();
			row[ResourceStrings.GetString(155382)] = LicenceType.GetKind();
			row[ResourceStrings.GetString(155408)] = LicenceSize.GetSizeCode();
			row[ResourceStrings.GetString(44128)] = Notes;
			row[ResourceStrings.GetString(155286)] = Status;
			row[ResourceStrings.GetString(150746)] = MachineCode;
			row[ResourceStrings.GetString(155434)] = CreationDate;
			row[ResourceStrings.GetString(155462)] = CreationUser;
			// A null version leaves that column untouched rather than writing null into it.
			if (MaxPermittedVersion != null)
			{
				row[ResourceStrings.GetString(155490)] = MaxPermittedVersion.ToString();
			}
			row[ResourceStrings.GetString(155532)] = SafetyNetMonths.ToString();
			row[ResourceStrings.GetString(155566)] = NetworkUnlimitedReconnectionDays.ToString();
			row[ResourceStrings.GetString(155634)] = DeactivationGraceExpiryDays.ToString();
			row[ResourceStrings.GetString(155692)] = TransferGraceDurationHours.ToString();
			row[ResourceStrings.GetString(155748)] = TransferCountUsed().ToString();
			row[ResourceStrings.GetString(155800)] = TransferCountLimit.ToString();
			row[ResourceStrings.GetString(155840)] = Convert.ToInt16(IsOpenSubnet);
			// The expiry column is likewise written only when a date has been set; otherwise the
			// row keeps whatever it already held.
			DateTime? dateTime = ExpiryDate;
			if (dateTime.HasValue)
			{
				row[ResourceStrings.GetString(155868)] = dateTime;
			}
		}

		/// <summary>
		/// Group-four licence types take their code from the licence size, cast to short. All other
		/// types are mapped by their kind.
		/// </summary>
		internal short GetLicenceCode()
		{
			if (LicenceType.IsGroupFour())
			{
				return (short)LicenceSize.GetSize();
			}
			// Corporate, Site and Enterprise share the code 9999, and Standalone gives 1.
			switch (LicenceType.GetKind())
			{
			case Kind.Corporate:
			case Kind.Site:
			case Kind.Enterprise:
				return 9999;
			case Kind.Standalone:
				return 1;
			default:
				// Any other kind that is not group four throws IndexOutOfRangeException, so only
				// the kinds listed above produce a code.
				throw new IndexOutOfRangeException(ResourceStrings.GetString(155920));
			}
		}
	}
}
