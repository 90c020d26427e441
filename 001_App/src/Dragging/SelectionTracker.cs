/*
 * Drags an edited line segment's start point, end point or whole position with the mouse, inside a
 * cancellable undo operation. The constructor keeps a snapshot of the segment and takes the drag
 * mode and grab offset from the loader service. A null service or a None loader leaves the tracker
 * idle, so moves change nothing. The first move opens the undo operation, and every move applies
 * the mouse point plus the offset. The next mouse down ends the drag: it compares the segment with
 * the snapshot, records a checkpoint or closes the operation, and returns to None. OnReset commits
 * any operation still open.
 */
namespace Dragging {
    public partial class SelectionTracker : App.Tools.MouseTool {
        /// <summary>
        /// None makes OnMouseMove return at once and makes OnMouseDown only clear its flags.
        /// </summary>
        private enum SelectionState {
            None,
            MovingStart,
            MovingEnd,
            MovingSegment
        }
        private SelectionState state;
        private readonly SegmentEditing.SegmentEditor segment;
        /// <summary>
        /// Built from a clone before any drag, so OnMouseDown can tell whether the segment really
        /// changed.
        /// </summary>
        private readonly Geometry10.LineSegment originalSegment;
        /// <summary>
        /// Added to each mouse point. It keeps its default value when no loader is given.
        /// </summary>
        private readonly Geometry.Vectors.Vector2D offset;
        public SelectionTracker(SegmentEditing.SegmentEditor segment, Loaders.LoaderService loaderService) {
            Bootstrap.InitGuard.EnsureInitialized();
            this.segment = segment;
            originalSegment = new Geometry10.LineSegment((Geometry10.LineSegment)segment.CloneSegment());
            state = SelectionState.None;
            // The early return leaves state at None, so the tracker never moves the segment.
            if (loaderService == null || loaderService.Loader() == Loaders.LoaderService.PageLoader.None) {
                return;
            }
            offset = loaderService.Descriptor();
            // Any loader value not listed here leaves state at None.
            switch (loaderService.Loader()) {
            case Loaders.LoaderService.PageLoader.Start:
                state = SelectionState.MovingStart;
                break;
            case Loaders.LoaderService.PageLoader.End:
                state = SelectionState.MovingEnd;
                break;
            case Loaders.LoaderService.PageLoader.Whole:
                state = SelectionState.MovingSegment;
                break;
            }
            isActive = false;
        }
        /// <summary>
        /// Moves the start, the end or the whole calibration line, keeping the grab offset from
        /// the mouse.
        /// </summary>
        public override void OnMouseMove(in Geometry5.PointD mousePoint) {
            target = null;
            if (state == SelectionState.None) {
                return;
            }
            // The cancellable undo operation opens on the first move, so a click with no movement
            // opens nothing.
            if (!isActive) {
                isActive = true;
                UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
                undoManager.StartCancellableOperation((string)Resources3.ResourceStrings.GetString(92982));
            }
            // Example: mouse (10, 5) with offset (-2, 1) gives point (8, 6).
            Geometry5.PointD point = mousePoint + offset;
            switch (state) {
            case SelectionState.MovingStart:
                segment.MoveStart(point);
                break;
            case SelectionState.MovingEnd:
                segment.MoveEnd(point);
                break;
            // Only MovingSegment reaches this branch, since None returned earlier.
            default:
                segment.Position = point;
                break;
            }
            // Reports the change through target, which is cleared at the top of each call.
            target = new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetFlagEight());
        }
        public override void OnMouseDown(in Geometry5.PointD mousePoint) {
            target = null;
            // Only a drag state has an undo operation that may need finishing.
            if (state == SelectionState.MovingStart || state == SelectionState.MovingEnd || state == SelectionState.MovingSegment) {
                UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
                // A drag that ends where it began records no checkpoint.
                if (!originalSegment.Equals((Geometry10.LineSegment)segment.CloneSegment())) {
                    undoManager.CreateUndoCheckpoint((string)Resources3.ResourceStrings.GetString(92982));
                    target = new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetFlagEight());
                } else if (undoManager.HasPendingOperation()) {
                    undoManager.EndCancellableOperation();
                }
            }
            // The tracker stays idle after this, so later moves are ignored.
            state = SelectionState.None;
            isActive = false;
        }
        /// <summary>
        /// Commits an operation left open by a drag that never got its closing mouse down.
        /// </summary>
        public override void OnReset() {
            UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
            if (undoManager.HasPendingOperation()) {
                undoManager.CommitPendingOperation();
            }
        }
        /// <summary>
        /// Runs before any GetString call on the resource strings.
        /// </summary>
        static SelectionTracker() {
            Resources3.ResourceStrings.Initialize();
        }
    }
}
