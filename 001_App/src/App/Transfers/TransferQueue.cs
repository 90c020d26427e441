/*
 * Keeps an initially empty list of AssetLicense entries and answers queries over it.
 * CountAvailable and FindByMachineCode treat an entry as usable only when NotForUse is zero.
 * GetAvailableEntries uses a different test: transfer count against limit and overdraft status,
 * with NotForUse ignored.
 */
using System.Collections.Generic;
using Licensing8;

namespace App.Transfers
{
	class TransferQueue
	{
		private List<AssetLicense> items;

		internal List<AssetLicense> GetItems()
		{
			return items;
		}

		private void SetItems(List<AssetLicense> value)
		{
			items = value;
		}

		internal TransferQueue()
		{
			EnsureInitialized();
			SetItems(new List<AssetLicense>());
		}

		/// <summary>
		/// Returns the first match in list order, or null if none matches; an entry with the same
		/// code but nonzero NotForUse is skipped.
		/// </summary>
		internal AssetLicense FindByMachineCode(string machineCode)
		{
			foreach (AssetLicense item in GetItems())
			{
				if (item.MachineCode == machineCode && item.NotForUse == 0)
				{
					return item;
				}
			}
			return null;
		}

		internal int GetCount()
		{
			return GetListCount(GetItems());
		}

		internal int CountAvailable()
		{
			int count = 0;
			foreach (AssetLicense item in GetItems())
			{
				if (item.NotForUse == 0)
				{
					count++;
				}
			}
			return count;
		}

		internal List<AssetLicense> GetAvailableEntries()
		{
			List<AssetLicense> list = new List<AssetLicense>();
			foreach (AssetLicense item in GetItems())
			{
				// An entry with TransferCount 3 and TransferLimit 3 is excluded; with 2 of 3 it is
				// included unless currently overdrafted.
				if (item.TransferCount < item.TransferLimit && item.GetLicenseStatus() != AssetLicense.LicenseStatus2.CurrentlyOverdrafted)
				{
					list.Add(item);
				}
			}
			return list;
		}

		static TransferQueue()
		{
			InitializeLibrary();
		}

		internal static void EnsureInitialized()
		{
			Bootstrap.InitGuard.EnsureInitialized();
		}

		internal static int GetListCount(object list)
		{
			return ((List<AssetLicense>)list).Count;
		}

		internal static void InitializeLibrary()
		{
			Resources3.ResourceStrings.Initialize();
		}
	}
}
