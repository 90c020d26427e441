/*
 * Drags a lane's advanced cycle stop line length. The constructor takes the lane and a pointer
 * offset from the offset span and remembers the starting length. Each move sets the length to the
 * mouse's distance from the stop line minus that offset, opening the undo operation the first
 * time. A mouse down records a checkpoint naming the lane number and new length when the length
 * changed, and otherwise closes the operation. OnReset commits any operation still open.
 */
namespace Spacing {
    public class CycleStoplineController : App.Tools.MouseTool {
        private readonly TrafficSignals.SignalLane lane;
        private readonly double initialLength;
        /// <summary>
        /// The span's difference, which is subtracted from every measured distance.
        /// </summary>
        private readonly double pointerOffset;
        public CycleStoplineController(App.Input.Offsets.OffsetSpan offsetSpan) {
            Bootstrap.InitGuard.EnsureInitialized();
            lane = (TrafficSignals.SignalLane)offsetSpan.GetSource();
            initialLength = lane.AdvancedCycleStoplineLength;
            pointerOffset = offsetSpan.GetDifference();
            isActive = false;
        }
        public override void OnMouseMove(in Geometry5.PointD mousePoint) {
            target = null;
            double previousLength = lane.AdvancedCycleStoplineLength;
            // Example: distance 12.5 with offset 2.5 gives length 10.
            double length = ((AdvancedStopLine.AdvancedStopLineLayer)lane.GetApproach()).GetDistanceFromStopLine(in mousePoint) - pointerOffset;
            if (!isActive) {
                isActive = true;
                UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
                undoManager.StartCancellableOperation((string)Resources3.ResourceStrings.GetString(93064));
            }
            // Lengths of zero or less are dropped. Example: distance 2 with offset 2.5 gives -0.5,
            // and the old length stays.
            if (length > 0d) {
                lane.AdvancedCycleStoplineLength = length;
            }
            // A move that changes nothing, such as a dropped length, leaves target null.
            target = lane.AdvancedCycleStoplineLength != previousLength ? new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetFlagFour()) : null;
        }
        public override void OnMouseDown(in Geometry5.PointD mousePoint) {
            target = null;
            UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
            // An exact comparison, so a drag back to the very same value counts as no change.
            if (initialLength == lane.AdvancedCycleStoplineLength) {
                if (undoManager.HasPendingOperation()) {
                    undoManager.EndCancellableOperation();
                }
            } else {
                double length = lane.AdvancedCycleStoplineLength;
                // The format receives the lane number and the final length.
                undoManager.CreateUndoCheckpoint(string.Format((string)Resources3.ResourceStrings.GetString(93134), lane.LaneNum, length));
                target = new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetFlagFour());
            }
            isActive = false;
        }
        public override void OnReset() {
            UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
            if (undoManager.HasPendingOperation()) {
                undoManager.CommitPendingOperation();
            }
        }
        /// <summary>
        /// Runs before any GetString call on the resource strings.
        /// </summary>
        static CycleStoplineController() {
            Resources3.ResourceStrings.Initialize();
        }
    }
}
