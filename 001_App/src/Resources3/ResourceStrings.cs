// Stand-in for the program's hidden string table. The real table is not part of this
// source; every id answers the placeholder "s" + id (for example s1488), the same on every
// call and through every accessor. It decodes nothing and holds no text of the program.
// Ids whose caller needs a particular form get that id's placeholder in that form:
//   (none yet)

namespace Resources3
{
	internal static class ResourceStrings
	{
		public static void xhr()
		{
		}

		public static void Initialize()
		{
		}

		public static void Initialise()
		{
		}

		public static string xhw(int id)
		{
			return "s" + id;
		}

		public static string GetString(int id)
		{
			return xhw(id);
		}
	}
}

namespace Resources3
{
	// Named holder of the same table: each text answers its own name.
	internal static class Language
	{
		public static string GetString(string name)
		{
			return name;
		}
	}
}

namespace qe
{
	internal static class ResourceStrings
	{
		public static void xhr() => Resources3.ResourceStrings.xhr();

		public static void Initialize() => Resources3.ResourceStrings.Initialize();

		public static string xhw(int id) => Resources3.ResourceStrings.xhw(id);

		public static string GetString(int id) => Resources3.ResourceStrings.xhw(id);
	}
}
