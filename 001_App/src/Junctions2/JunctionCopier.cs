/*
 * Builds a separate ConflictAnalyzer from a given one by creating an empty analyzer and copying
 * each part in turn: the signal plan and junction settings, then phases, lanes, pedestrian
 * crossings and turn paths, then the diagram and audit log records.
 */
using quickGreen;
using TrafficSignals.Conflicts;

namespace Junctions2
{
    public abstract class JunctionCopier
    {
        public static ConflictAnalyzer DeepCopyJunction(object junction)
        {
            // The cast throws InvalidCastException if the object is not a ConflictAnalyzer; a null
            // passes the cast and fails at the first member access.
            var source = (ConflictAnalyzer)junction;
            var copy = new ConflictAnalyzer();
            copy.GetSignalPlan().CopyFrom(source.GetSignalPlan());
            copy.JunctionSettings.CopyFrom(source.JunctionSettings);
            // Only the phase type is carried over, keyed by phase number.
            foreach (var phase in source.Controller.Phases)
            {
                copy.Controller.Phases.GetOrCreateStop(phase.GetNumber()).PhaseType = phase.PhaseType;
            }
            foreach (var lane in source.JunctionGeometry.Lanes)
            {
                var newLane = copy.JunctionGeometry.Lanes.InsertLane(lane.LaneNum, lane.GetStart(), lane.GetEnd(), lane.LaneWidth);
                newLane.HasAdvancedCycleStopline = lane.HasAdvancedCycleStopline;
                newLane.AdvancedCycleStoplineLength = lane.AdvancedCycleStoplineLength;
                newLane.SetControllingPhase(lane.FullGreenControllingPhase, lane.ArrowControllingPhase);
            }
            foreach (var crossing in source.JunctionGeometry.PedCrossings)
            {
                // Each crossing is created with its core values, then its distance state and
                // controlling phase are set on the new crossing.
                var newCrossing = copy.JunctionGeometry.PedCrossings.Create(crossing.PedCrossingNum, crossing.GetStudSpanFirst(), crossing.GetStudSpanLast(), crossing.PedCrossingWalkSpeed, crossing.PedToTrafficAdditionalPedClearanceTime, crossing.TrafficToPedConflictDistanceMeasurementMethod);
                // The computed flag and the stored distance are copied as they are.
                newCrossing.SetDistanceComputed(crossing.IsDistanceComputed());
                newCrossing.SetCachedDistance(crossing.GetCachedDistance());
                newCrossing.SetControllingPhase(crossing.ControllingPhase);
            }
            foreach (var turnPath in source.JunctionGeometry.GetApproaches())
            {
                var newTurnPath = copy.JunctionGeometry.Lanes.GetOrCreateTurnPath(turnPath.GetFromLane(), turnPath.GetToLane());
                int lastIndex = turnPath.GetTurnGeometry().GetLastIndex();
                // Starting at 1 and stopping before lastIndex copies only the interior points; for
                // example, a lastIndex of 4 inserts points 1, 2 and 3, and points 0 and 4 are not
                // inserted here.
                for (int index = 1; index < lastIndex; index++)
                {
                    newTurnPath.GetTurnGeometry().InsertAt(index, turnPath.GetTurnGeometry().GetPoint(index));
                }
                newTurnPath.GetTurnGeometry().StartDirection = turnPath.GetTurnGeometry().StartDirection;
                newTurnPath.GetTurnGeometry().EndDirection = turnPath.GetTurnGeometry().EndDirection;
                newTurnPath.SetMovementIndex(turnPath.GetMovementIndex());
                newTurnPath.TurningMovementIntergreenAdjustmentPolicy = turnPath.TurningMovementIntergreenAdjustmentPolicy;
            }
            // The diagram is rebuilt from a bitmap of the source image, and its scale, rotation
            // and translation are set only after it exists.
            copy.CreateDiagram(source.GetDiagram().GetSource().ToBitmap());
            copy.GetDiagram().Scale = source.GetDiagram().Scale;
            copy.GetDiagram().Rotation = source.GetDiagram().Rotation;
            copy.GetDiagram().SetTranslation(source.GetDiagram().GetTranslation());
            // Records are added in the source's enumeration order.
            foreach (var record in source.AuditLogRecords)
            {
                copy.AuditLogRecords.NewTrack(record.Index, record.Id, record.Station, record.Signal);
            }
            return copy;
        }
    }
}
