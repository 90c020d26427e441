// Stand-in for the named members of the hidden string table that the lane conflict window reads.
// Each member answers its own name, the same on every call; no text of the program is held here.
// Callers: ConflictViewer/ConflictForm.cs and ConflictForm.Designer.cs.
// fmtGridValue answers a bare number format, "0.00" (as id 59334 does): ConflictForm.Designer.cs
// hands it to the conflict grid, which writes each distance with it. fmtLanePair (two arguments)
// and fmtConflictDistance (three) answer their name followed by their arguments: ConflictForm.cs
// formats the picked conflict's lane pairs and distances with them.

namespace Resources3
{
	internal static partial class ResourceStrings
	{
		public static string cmdClose => nameof(cmdClose);

		public static string fmtConflictDistance => nameof(fmtConflictDistance) + " {0} {1} {2}";

		public static string fmtGridValue => "0.00";

		public static string fmtLanePair => nameof(fmtLanePair) + " {0} {1}";

		public static string fontName => nameof(fontName);

		public static string grpConflictData_XY => nameof(grpConflictData_XY);

		public static string lblFrmInputValidation => nameof(lblFrmInputValidation);

		public static string lblLane2_XY => nameof(lblLane2_XY);

		public static string lblLaneValue => nameof(lblLaneValue);

		public static string lblRowHeader => nameof(lblRowHeader);

		public static string lblStartingLane => nameof(lblStartingLane);

		public static string lblStoppingLane => nameof(lblStoppingLane);

		public static string msgConflictDataUpdated => nameof(msgConflictDataUpdated);

		public static string msgFrmInputValidation => nameof(msgFrmInputValidation);

		public static string msgGeometryOK => nameof(msgGeometryOK);

		public static string msgUpdateComplete => nameof(msgUpdateComplete);

		public static string msgUpdateConflictDistances => nameof(msgUpdateConflictDistances);

		public static string srcInputValidation => nameof(srcInputValidation);

		public static string tsUpdateComplete => nameof(tsUpdateComplete);

		public static string tsUpdateConflictDistancesInGrid => nameof(tsUpdateConflictDistancesInGrid);
	}
}
