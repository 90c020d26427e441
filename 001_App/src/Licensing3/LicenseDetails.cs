/*
 * Holds the values carried in a license's user data and parses them out of a CryptoLicense. The
 * CryptoLicense constructor first sets every field to a default. If the license has user data, it
 * splits it on '#' into segments of the form key=value and keeps the text after the first '='. A
 * segment's position, not its key, decides which field it fills. Tags are derived last from the
 * modules text. Create returns an instance with only the defaults.
 */
using System;
using System.Collections.Generic;
using LogicNP.CryptoLicensing;

namespace Licensing3
{
	internal class LicenseDetails
	{
		private string modules;

		private string organisationName;

		private string productName;

		/// <summary>
		/// -1 means no quantity was given or it did not parse as an int.
		/// </summary>
		private int quantity;

		private int seats;

		private string notes;

		private string region;

		private string reference;

		private string source;

		/// <summary>
		/// Null means no expiry was given or its text was not a tick count.
		/// </summary>
		private DateTime? expiryDate;

		private List<string> tags;

		internal string GetModules()
		{
			return modules;
		}

		internal void SetModules(string value)
		{
			modules = value;
		}

		internal string OrganisationName
		{
			get
			{
				return organisationName;
			}
			set
			{
				organisationName = value;
			}
		}

		internal string GetProductName()
		{
			return productName;
		}

		internal void SetProductName(string value)
		{
			productName = value;
		}

		internal int GetQuantity()
		{
			return quantity;
		}

		internal void SetQuantity(int value)
		{
			quantity = value;
		}

		internal int GetSeats()
		{
			return seats;
		}

		internal void SetSeats(int value)
		{
			seats = value;
		}

		internal string GetNotes()
		{
			return notes;
		}

		internal void SetNotes(string value)
		{
			notes = value;
		}

		internal string GetRegion()
		{
			return region;
		}

		internal void SetRegion(string value)
		{
			region = value;
		}

		internal string GetReference()
		{
			return reference;
		}

		internal void SetReference(string value)
		{
			reference = value;
		}

		internal string GetSource()
		{
			return source;
		}

		internal void SetSource(string value)
		{
			source = value;
		}

		internal DateTime? GetExpiryDate()
		{
			return expiryDate;
		}

		internal void SetExpiryDate(DateTime? value)
		{
			expiryDate = value;
		}

		/// <summary>
		/// Returns the stored list itself, so changes made by callers show up in this instance.
		/// </summary>
		internal List<string> GetTags()
		{
			return tags;
		}

		internal void SetTags(List<string> value)
		{
			tags = value;
		}

		internal static LicenseDetails Create()
		{
			return new LicenseDetails();
		}

		private LicenseDetails()
		{
			SetModules("");
			OrganisationName = "";
			SetProductName("");
			SetQuantity(-1);
			SetSeats(-1);
			SetNotes("");
			SetRegion("");
			SetReference("");
			SetSource("");
			SetExpiryDate(null);
			SetTags(new List<string>());
		}

		/// <summary>
		/// Repeats the private constructor's defaults, so any field the user data does not supply
		/// keeps them.
		/// </summary>
		internal LicenseDetails(CryptoLicense license)
		{
			SetModules("");
			OrganisationName = "";
			SetProductName("");
			SetQuantity(-1);
			SetSeats(-1);
			SetNotes("");
			SetRegion("");
			SetReference("");
			SetSource("");
			SetExpiryDate(null);
			SetTags(new List<string>());
			// Without user data, every field keeps its default and tags stay an empty list.
			if (!license.HasUserData)
			{
				return;
			}
			// Segment positions are fixed: 0 organisation, 1 modules, 2 product, 3 quantity, 4
			// seats, 5 notes, 6 reference, 7 source, 8 expiry, 9 region. Missing trailing segments
			// leave defaults and segments beyond index 9 are ignored.
			string[] parts = license.UserData.Split(new char[1] { '#' });
			if (parts.Length != 0)
			{
				// The split limit of 2 keeps any later '=' in the value, so "Org=A=B" yields
				// "A=B". A segment with no '=' leaves the default.
				string[] organisation = parts[0].Split(new char[1] { '=' }, 2);
				if (organisation.Length > 1)
				{
					OrganisationName = organisation[1];
				}
			}
			if (parts.Length > 1)
			{
				string[] modulesPart = parts[1].Split(new char[1] { '=' }, 2);
				if (modulesPart.Length > 1)
				{
					SetModules(modulesPart[1]);
				}
			}
			if (parts.Length > 2)
			{
				string[] productPart = parts[2].Split(new char[1] { '=' }, 2);
				if (productPart.Length > 1)
				{
					SetProductName(productPart[1]);
				}
			}
			if (parts.Length > 3)
			{
				string[] quantityPart = parts[3].Split(new char[1] { '=' }, 2);
				int parsedQuantity;
				// Text that is not a valid int, such as "ten", leaves quantity at -1.
				if (quantityPart.Length > 1 && int.TryParse(quantityPart[1], out parsedQuantity))
				{
					SetQuantity(parsedQuantity);
				}
			}
			if (parts.Length > 4)
			{
				string[] seatsPart = parts[4].Split(new char[1] { '=' }, 2);
				int parsedSeats;
				if (seatsPart.Length > 1 && int.TryParse(seatsPart[1], out parsedSeats))
				{
					SetSeats(parsedSeats);
				}
			}
			if (parts.Length > 5)
			{
				string[] notesPart = parts[5].Split(new char[1] { '=' }, 2);
				if (notesPart.Length > 1)
				{
					SetNotes(notesPart[1]);
				}
			}
			if (parts.Length > 6)
			{
				string[] referencePart = parts[6].Split(new char[1] { '=' }, 2);
				if (referencePart.Length > 1)
				{
					SetReference(referencePart[1]);
				}
			}
			if (parts.Length > 7)
			{
				string[] sourcePart = parts[7].Split(new char[1] { '=' }, 2);
				if (sourcePart.Length > 1)
				{
					SetSource(sourcePart[1]);
				}
			}
			if (parts.Length > 8)
			{
				string[] expiryPart = parts[8].Split(new char[1] { '=' }, 2);
				if (expiryPart.Length > 1)
				{
					string expiryText = expiryPart[1];
					long ticks = 0L;
					// The value is read as a tick count and marked as UTC. Empty or non-numeric
					// text leaves the expiry null.
					if (expiryText != "" && long.TryParse(expiryText, out ticks))
					{
						SetExpiryDate(new DateTime(ticks, DateTimeKind.Utc));
					}
				}
			}
			if (parts.Length > 9)
			{
				string[] regionPart = parts[9].Split(new char[1] { '=' }, 2);
				if (regionPart.Length > 1)
				{
					SetRegion(regionPart[1]);
				}
			}
			// Runs after parsing so it sees the final modules text. Splitting "A;;B" on ';' and
			// dropping empty entries gives tags A and B, and empty modules text gives no tags.
			SetTags(new List<string>(GetModules().Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries)));
		}
	}
}
