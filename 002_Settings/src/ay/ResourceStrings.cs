// Stand-in for the program's hidden string table. The real table is not part of this
// source; every id answers the placeholder "s" + id (for example s2780), the same on every
// call and through every accessor. It decodes nothing and holds no text of the program.
// Ids whose caller needs a particular form get that id's placeholder in that form:
//   2780  "{0}{1}s2780"   settings file path under the application-data folder (Launcher.Program
//                           -> LogPaths.Initialize, which creates its folder)
//   2902  "{0}s2902{1}"   log folder under the temp folder, ending in a separator (Launcher.Program
//                           -> Log.Initialize; Log.PrepareLogFile appends the file name to it)
//   5230  "s5230 {0} ... {10}{11}", 5440 "s5440 {0} ... {7}", 4568 "s4568 {0} {1}{2}"
//                         App/Logging/Log.cs: a log entry (FormatFileEntry, twelve arguments, the
//                           last a newline), the console entry (FormatConsoleEntry, eight) and the
//                           log file's header (PrepareLogFile, three, the last a newline)

namespace ay
{
	internal static class ResourceStrings
	{
		private static readonly System.Collections.Generic.Dictionary<int, string> shaped = new System.Collections.Generic.Dictionary<int, string>
		{
			{ 2780, "{0}{1}s2780" },
			{ 2902, "{0}s2902{1}" },
			{ 5230, "s5230 {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}{11}" },
			{ 5440, "s5440 {0} {1} {2} {3} {4} {5} {6} {7}" },
			{ 4568, "s4568 {0} {1}{2}" },
		};

		public static void Initialize()
		{
		}

		public static void aqq()
		{
		}

		public static string aqv(int id)
		{
			string text;
			return shaped.TryGetValue(id, out text) ? text : "s" + id;
		}

		public static string GetString(int id)
		{
			return aqv(id);
		}
	}
}

internal static class ResourceStrings
{
	public static void Initialize() => ay.ResourceStrings.Initialize();

	public static void aqq() => ay.ResourceStrings.aqq();

	public static string GetString(int id) => ay.ResourceStrings.GetString(id);

	public static string aqv(int id) => ay.ResourceStrings.aqv(id);
}
