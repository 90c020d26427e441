// Stand-in for a holder of hidden texts: the report's generator name, summary title and the
// display names of its sections. Each member answers its own name; no text of the program is
// held here.

namespace NotesReports
{
	internal static class ar
	{
		public static string Generator => nameof(Generator);

		public static string ProjectSummary => nameof(ProjectSummary);

		public static string JunctionDiagram => nameof(JunctionDiagram);

		public static string Notes => nameof(Notes);

		public static string LaneDetails => nameof(LaneDetails);

		public static string TurningMovementDetails => nameof(TurningMovementDetails);

		public static string PedestrianCrossings => nameof(PedestrianCrossings);

		public static string PhaseTable => nameof(PhaseTable);

		public static string LaneConflicts => nameof(LaneConflicts);

		public static string TrafficPedestrianConflicts => nameof(TrafficPedestrianConflicts);

		public static string Intergreens => nameof(Intergreens);

		public static string AuditLogRecords => nameof(AuditLogRecords);
	}
}
