// Stand-in for the program's hidden string table. The real table is not part of this
// source; every id answers the placeholder "s" + id (for example s1488), the same on every
// call and through every accessor. It decodes nothing and holds no text of the program.
// Ids whose caller needs a particular form get that id's placeholder in that form:
//   32098  "{0}{1}s32098"  App/Startup/Program.cs: the debug settings file, formatted with the
//          application data folder and the directory separator
//   32220  "{0}s32220{1}"  App/Startup/Program.cs: the log folder, formatted with the temp folder
//          and the directory separator (Logger.ReportFailure appends the file name)
//   5426   "s5426|*.*"     DiagnosticTools/DiagnosticForm.Designer.cs: the debug settings file filter
//   30442  "s30442|*.*"    App/JunctionGeometry/JunctionGeometryForm.Designer.cs: the background
//          picture file filter

using System.Collections.Generic;

namespace Resources3
{
	internal static partial class ResourceStrings
	{
		private static readonly Dictionary<int, string> shaped = new Dictionary<int, string>
		{
			{ 32098, "{0}{1}s32098" },
			{ 32220, "{0}s32220{1}" },
			{ 5426, "s5426|*.*" },
			{ 30442, "s30442|*.*" },
		};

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
			return shaped.TryGetValue(id, out string text) ? text : "s" + id;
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
	internal static partial class ResourceStrings
	{
		public static void xhr() => Resources3.ResourceStrings.xhr();

		public static void Initialize() => Resources3.ResourceStrings.Initialize();

		public static string xhw(int id) => Resources3.ResourceStrings.xhw(id);

		public static string GetString(int id) => Resources3.ResourceStrings.xhw(id);
	}
}
