/*
 * Lists the report section kinds, Title through AuditLogRecords, with default values 0 to 10.
 */
namespace Reporting2
{
    public enum ReportSectionKind
    {
        Title,
        JunctionDiagram,
        Notes,
        LaneDetails,
        TurningMovementDetails,
        PedestrianCrossings,
        PhaseTable,
        LaneConflicts,
        TrafficPedestrianConflicts,
        Intergreens,
        AuditLogRecords
    }
}
