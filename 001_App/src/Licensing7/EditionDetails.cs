/*
 * Holds a fixed table of six license editions, built once in the static constructor and looked up
 * through the Editions dictionary. Each entry has a name, a label, a tier number and three
 * composed strings: a code, a key and an address. Stem, Suffix and Prefix are set before the table
 * because the entries concatenate them when they are built. GetByEdition throws
 * KeyNotFoundException for any edition missing from the table.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LicenseEdition = ProductStates.LicenseEdition;
using ResourceStrings = Resources3.ResourceStrings;

namespace Licensing7
{
	internal class EditionDetails
	{
		private static string Stem;

		internal static string Suffix;

		internal static string Prefix;

		internal static readonly Dictionary<LicenseEdition, EditionDetails> Editions;

		private static int unlimitedCount;

		private LicenseEdition edition;

		private string name;

		private string label;

		private short tier;

		private string code;

		private string key;

		private string address;

		internal static EditionDetails Instance;

		/// <summary>
		/// The arguments map in order to edition, name, label, tier, code, key and address.
		/// </summary>
		private EditionDetails(LicenseEdition a, string b, string c, short e, string i, string k, string l)
		{
			EnsureLoaded();
			edition = a;
			name = b;
			label = c;
			tier = e;
			code = i;
			key = k;
			address = l;
		}

		[CompilerGenerated]
		internal static int UnlimitedCount()
		{
			return unlimitedCount;
		}

		[CompilerGenerated]
		internal LicenseEdition Edition()
		{
			return edition;
		}

		[CompilerGenerated]
		internal string Name()
		{
			return name;
		}

		[CompilerGenerated]
		internal string Label()
		{
			return label;
		}

		[CompilerGenerated]
		internal short Tier()
		{
			return tier;
		}

		[CompilerGenerated]
		internal string Code()
		{
			return code;
		}

		[CompilerGenerated]
		internal string Key()
		{
			return key;
		}

		[CompilerGenerated]
		public string Address()
		{
			return address;
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for an edition not in Editions.
		/// </summary>
		internal static EditionDetails GetByEdition(LicenseEdition a)
		{
			return Editions[a];
		}

		internal static List<EditionDetails> GetAll()
		{
			// The list follows this fixed order, not the dictionary's insertion order, and it
			// builds a new list on each call.
			return new List<EditionDetails>
			{
				GetByEdition(LicenseEdition.GROUP_32),
				GetByEdition(LicenseEdition.TRIAL_32),
				GetByEdition(LicenseEdition.GROUP_32_NEW),
				GetByEdition(LicenseEdition.GROUP_32_SIMPLE),
				GetByEdition(LicenseEdition.GROUP_64),
				GetByEdition(LicenseEdition.GROUP_32_PLUS)
			};
		}

		public override string ToString()
		{
			// The result is the name, then the string loaded for id 7952, then the tier, for
			// example the name followed by that string and "1" for GROUP_32.
			return Name() + ResourceStrings.xhw(7952) + tier.ToString();
		}

		static EditionDetails()
		{
			ResourceStrings.xhr();
			EnsureLoaded();
			Stem = ResourceStrings.xhw(233718);
			// Suffix is empty, so each address is just two loaded strings joined.
			Suffix = "";
			Prefix = ResourceStrings.xhw(233734);
			// Tiers are not unique: GROUP_32 and GROUP_32_PLUS both have 1, and TRIAL_32 and
			// GROUP_64 both have 2. GROUP_32_NEW, GROUP_32_SIMPLE and GROUP_64 share the same
			// name, code, key and address and differ only in label and tier.
			Editions = new Dictionary<LicenseEdition, EditionDetails>
			{
				{
					LicenseEdition.GROUP_32,
					new EditionDetails(LicenseEdition.GROUP_32, ResourceStrings.xhw(33286), ResourceStrings.xhw(33286), 1, Prefix + Stem + ResourceStrings.xhw(233836), ResourceStrings.xhw(32914), ResourceStrings.xhw(233882) + Suffix + ResourceStrings.xhw(233940))
				},
				{
					LicenseEdition.GROUP_32_NEW,
					new EditionDetails(LicenseEdition.GROUP_32_NEW, ResourceStrings.xhw(233988), ResourceStrings.xhw(234004), 4, Prefix + Stem + ResourceStrings.xhw(234024), ResourceStrings.xhw(234062), ResourceStrings.xhw(233882) + Suffix + ResourceStrings.xhw(234434))
				},
				{
					LicenseEdition.GROUP_32_PLUS,
					new EditionDetails(LicenseEdition.GROUP_32_PLUS, ResourceStrings.xhw(234474), ResourceStrings.xhw(234510), 1, Prefix + Stem + ResourceStrings.xhw(234564), ResourceStrings.xhw(234616), ResourceStrings.xhw(233882) + Suffix + ResourceStrings.xhw(234988))
				},
				{
					LicenseEdition.GROUP_32_SIMPLE,
					new EditionDetails(LicenseEdition.GROUP_32_SIMPLE, ResourceStrings.xhw(233988), ResourceStrings.xhw(235042), 3, Prefix + Stem + ResourceStrings.xhw(234024), ResourceStrings.xhw(234062), ResourceStrings.xhw(233882) + Suffix + ResourceStrings.xhw(234434))
				},
				{
					LicenseEdition.GROUP_64,
					new EditionDetails(LicenseEdition.GROUP_64, ResourceStrings.xhw(233988), ResourceStrings.xhw(235062), 2, Prefix + Stem + ResourceStrings.xhw(234024), ResourceStrings.xhw(234062), ResourceStrings.xhw(233882) + Suffix + ResourceStrings.xhw(234434))
				},
				{
					LicenseEdition.TRIAL_32,
					new EditionDetails(LicenseEdition.TRIAL_32, ResourceStrings.xhw(33286), ResourceStrings.xhw(235082), 2, Prefix + Stem + ResourceStrings.xhw(233836), ResourceStrings.xhw(32914), ResourceStrings.xhw(233882) + Suffix + ResourceStrings.xhw(233940))
				}
			};
			// unlimitedCount is set last, after the table is built, and it is read back through
			// UnlimitedCount.
			unlimitedCount = 9999;
		}

		internal static void EnsureLoaded()
		{
			Bootstrap.InitGuard.EnsureInitialized();
		}

		internal static bool HasNoInstance()
		{
			return Instance == null;
		}

		internal static EditionDetails GetInstance()
		{
			return Instance;
		}

		internal static object LoadString(int a)
		{
			return ResourceStrings.xhw(a);
		}

		internal static object ConcatThree(object a, object b, object c)
		{
			// string.Concat treats a null argument as empty; a non-string argument makes the cast
			// throw.
			return string.Concat((string)a, (string)b, (string)c);
		}
	}
}
