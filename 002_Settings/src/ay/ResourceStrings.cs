// Stand-in for the program's hidden string table. The real table is not part of this
// source; every id answers the placeholder "s" + id (for example s2780), the same on every
// call and through every accessor. It decodes nothing and holds no text of the program.
// Ids whose caller needs a particular form get that id's placeholder in that form:
//   (none yet)

namespace ay
{
	internal static class ResourceStrings
	{
		public static void Initialize()
		{
		}

		public static void aqq()
		{
		}

		public static string aqv(int id)
		{
			return "s" + id;
		}

		public static string GetString(int id)
		{
			return aqv(id);
		}
	}
}

internal static class ResourceStrings
{
	public static void aqq() => ay.ResourceStrings.aqq();

	public static string aqv(int id) => ay.ResourceStrings.aqv(id);
}
