// Stand-in for the program's hidden string table. The real table is not part of this
// source; every id answers the placeholder "s" + id (for example s1488), the same on every
// call and through every accessor. It decodes nothing and holds no text of the program.
// Ids whose caller needs a particular form get that id's placeholder in that form:
//   32098  "{0}{1}s32098"  App/Startup/Program.cs: the debug settings file, formatted with the
//          application data folder and the directory separator
//   32220  "{0}s32220{1}"  App/Startup/Program.cs: the log folder, formatted with the temp folder
//          and the directory separator (Logger.ReportFailure appends the file name)
//   32070  "s32070 {0} {1} {2}"  App/Startup/Program.cs: the about box's line, formatted with the
//          product, its version and the licence status
//   15170  "{0}"           App/Editor2/EditorForm.BackgroundPicture.cs: the capture program's arguments, formatted
//          with the chosen screen's index (the capture program reads it as its first argument)
//   5426   "s5426|*.*"     DiagnosticTools/DiagnosticForm.Designer.cs: the debug settings file filter
//   4850   "{0}s4850{1}"   DiagnosticTools/DiagnosticForm.cs: the folder of the diagnostic reports,
//          formatted with the temp folder and the directory separator
//   5360   "s5360|*.*"     DiagnosticTools/DiagnosticForm.cs: the data bundle's file filter
//   16826  "s16826|*.*"    App/Editor2/EditorForm.MenuCommands.cs: the zipped project file filter
//   30202  "s30202|*.*"    App/Editor2/EditorForm.Designer.cs: the project open dialog's filter
//   30442  "s30442|*.*"    App/Editor2/EditorForm.Designer.cs: the background picture dialog's filter
//          (and App/JunctionGeometry/JunctionGeometryForm.Designer.cs: the same filter)
//          (and App/JunctionGeometry/JunctionGeometryForm.Designer.cs: the same dialog's filter)
//   63080  "s63080|*.*"    Export/ExportForm.cs: the PDF report's file filter
//   65074  "0"             Reporting3/DocumentBuilder.cs: a tab stop position (a MigraDoc unit)
//   64112  "0"             Reports/CoverSectionBuilder.cs: the cover's top margin (a MigraDoc unit)
//   68838  "{0}"           PrintLayout/PrintLayoutForm.cs: the offset and margin boxes' format, read
//   68854  "{0}"           back as numbers when the boxes are left (the title block box's format)
//   47272  "0"             PrintLayout/PrintLayoutForm.cs: the offset boxes' value when left blank
//          and App/Preprocessing/XmlPreprocessor.cs: an old file's default count
//   37934  "{0}s37934{1}"  Configuration/AppSettings.cs: the default autosave folder, formatted with
//          the temp folder and the directory separator (the file name is appended to it)
//   10198  "s33286-{0}-s21072s10198"  App/Editor2/EditorForm.cs: the autosave file's name,
//          formatted with the process id, in the three dash-separated parts that
//          FileScan/FileFinder.cs looks for (the 33286 and 21072 placeholders around the id)
//   55504  "*"             FileScan/FileFinder.cs: the search pattern of the autosave folder
//   55052  "0.0"           FormSettingsXml/SettingsXmlLoader.cs: the version of a project file that
//          carries none (a new Version(...) of it)
//   59334  "0.00"          Junction/TurnEditor: the lane width and stop line length written into
//          number boxes of two decimal places (also the number format of other lists)
//   127788 "{0}"           ImageTools/ImageAdjustmentForm.cs: the background picture's measured
//          length, typed length and ratio, read back as a number when the typed length is left
//   87054  "0.00"          App/JunctionGeometry/JunctionGeometryForm.ZoomAndBackground.cs: the zoom label's number
//          format (the zoom factor's ToString)
//   65058  StyleNames.Normal  Reporting3/DocumentBuilder.cs: the base style of every report style,
//          which MigraDoc accepts only as the name of a style the document has (its root style)
//   66732  "image/jpeg"    Thumbnails/ThumbnailExporter.cs: the MIME type of the diagram's encoder
//   144862 "debuggingPreferences", 144888 "allowedLoggingToConsole", 144934 "allowedLoggingToFile"
//          App/Storage/XmlSettingsFile.cs: the root and the two child elements TryLoad
//          requires, the names kp/DebugSettingsWriter.cs writes
//   75044 "1", 75050 "2", 75056 "3", 75062 "4", 69212 "5", 75068 "6", 75074 "7", 58500 "8",
//   75080 "9"  Junction/TurnEditor: the movement list's entries after the first, parsed back as
//          the movement index (Licensing4 pairs 75044 with 47272 as a flag; PrintLayoutForm puts
//          69212 in the margin box, whose range is 5 to 30)
//   137090 "s137090 {0} ... {10}{11}", 137300 "s137300 {0} ... {7}", 136436 "s136436 {0} {1}{2}"
//          App/Logging/Core/Logger.cs: a log entry (twelve arguments, the last a newline), the
//          short console entry (eight) and the log file's header (three, the last a newline)
//   66898  "0.00"          ConflictReports, LaneReports2, PedestrianReports: the number format of
//          the reports' distances, walk speeds and clearance times
//   68650  "s68650 {0} {1}", 68724 "s68724 {0}"  TurningMovementReports/TurningMovementReport.cs:
//          a movement's lane pair and its threshold
//   7244   "G"             Dialogs/InputDialog.cs: the audit record's time stamp (DateTime.ToString)
//   170820 "x2"            Licensing4/ActivationLicense.DeactivationAndMachineCode.cs: each byte of the machine code's MD5 part
//   33310  "{0}s33310{1}", 33382 "{0}s33382{1}"  App/Startup/Program.cs (CreateTempDirectory): the
//          program's two temp folders, formatted with the temp folder and the directory separator

using System.Collections.Generic;

namespace Resources3
{
	internal static partial class ResourceStrings
	{
		private static readonly Dictionary<int, string> shaped = new Dictionary<int, string>
		{
			{ 32098, "{0}{1}s32098" },
			{ 32220, "{0}s32220{1}" },
			{ 32070, "s32070 {0} {1} {2}" },
			{ 15170, "{0}" },
			{ 5426, "s5426|*.*" },
			{ 4850, "{0}s4850{1}" },
			{ 5360, "s5360|*.*" },
			{ 16826, "s16826|*.*" },
			{ 30202, "s30202|*.*" },
			{ 30442, "s30442|*.*" },
			{ 63080, "s63080|*.*" },
			{ 59334, "0.00" },
			{ 65074, "0" },
			{ 64112, "0" },
			{ 68838, "{0}" },
			{ 68854, "{0}" },
			{ 47272, "0" },
			{ 37934, "{0}s37934{1}" },
			{ 10198, "s33286-{0}-s21072s10198" },
			{ 55504, "*" },
			{ 55052, "0.0" },
			{ 127788, "{0}" },
			{ 87054, "0.00" },
			{ 65058, MigraDocCore.DocumentObjectModel.StyleNames.Normal },
			{ 66732, "image/jpeg" },
			{ 144862, "debuggingPreferences" },
			{ 144888, "allowedLoggingToConsole" },
			{ 144934, "allowedLoggingToFile" },
			{ 75044, "1" },
			{ 75050, "2" },
			{ 75056, "3" },
			{ 75062, "4" },
			{ 69212, "5" },
			{ 75068, "6" },
			{ 75074, "7" },
			{ 58500, "8" },
			{ 75080, "9" },
			{ 137090, "s137090 {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}{11}" },
			{ 137300, "s137300 {0} {1} {2} {3} {4} {5} {6} {7}" },
			{ 136436, "s136436 {0} {1}{2}" },
			{ 33310, "{0}s33310{1}" },
			{ 33382, "{0}s33382{1}" },
			{ 66898, "0.00" },
			{ 68650, "s68650 {0} {1}" },
			{ 68724, "s68724 {0}" },
			{ 7244, "G" },
			{ 170820, "x2" },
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
