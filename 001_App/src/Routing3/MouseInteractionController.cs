/*
 * Links a fixed lane to another lane by hover and click. The mode decides whether the fixed lane
 * is the from side or the to side, and which of its ends is the start point. Each move hit-tests
 * the lane collection and replaces hoverState with the hovered lane and whether it is a candidate.
 * A mouse down on a candidate makes the turn path from StartLane to EndLane and records an undo
 * checkpoint. CursorInfo turns the same hover state into a cursor and text.
 */
namespace Routing3 {
    public partial class MouseInteractionController : App.Tools.MouseTool {
        /// <summary>
        /// FromLane links this lane's end to another lane; ToLane links another lane to this
        /// lane's start. The view names the same two modes None or Primary, and Alternate.
        /// </summary>
        public enum InteractionMode {
            FromLane,
            ToLane,
            /// <summary>
            /// These are aliases, so a test against FromLane also matches None and Primary.
            /// </summary>
            None = FromLane,
            Primary = FromLane,
            Alternate = ToLane
        }
        private readonly InteractionMode mode;
        private readonly TrafficSignals.SignalLane lane;
        private readonly Geometry5.PointD startPoint;
        /// <summary>
        /// Null after a move that hits nothing or hits the fixed lane.
        /// </summary>
        private Hovering.HoverState hoverState;
        public MouseInteractionController(InteractionMode mode, TrafficSignals.SignalLane lane) {
            Bootstrap.InitGuard.EnsureInitialized();
            this.mode = mode;
            this.lane = lane;
            // FromLane starts from the lane's end and ToLane from its start.
            startPoint = mode == InteractionMode.FromLane ? lane.GetEnd() : lane.GetStart();
            // This seed has no lane, so a click before any move does nothing and CursorInfo
            // returns null.
            hoverState = new Hovering.HoverState(null, false, startPoint);
        }
        public InteractionMode Mode {
            get { return mode; }
        }
        public TrafficSignals.SignalLane Lane {
            get { return lane; }
        }
        public TrafficSignals.SignalLane ActiveLane {
            get { return hoverState != null ? hoverState.Lane : null; }
        }
        /// <summary>
        /// Example: in FromLane mode with lane A while hovering B, StartLane is A and EndLane is B.
        /// In ToLane mode they swap.
        /// </summary>
        public TrafficSignals.SignalLane StartLane {
            get {
                if (mode == InteractionMode.FromLane) {
                    return lane;
                }
                return hoverState != null ? hoverState.Lane : null;
            }
        }
        public TrafficSignals.SignalLane EndLane {
            get {
                if (mode != InteractionMode.FromLane) {
                    return lane;
                }
                return hoverState != null ? hoverState.Lane : null;
            }
        }
        public Geometry5.PointD StartPoint {
            get { return startPoint; }
        }
        public Hovering.HoverState HoverState {
            get { return hoverState; }
        }
        public override void OnMouseMove(in Geometry5.PointD mousePoint) {
            target = null;
            // Cleared first, so every early return leaves no hover.
            hoverState = null;
            JunctionLanes.LaneCollection lanes = (JunctionLanes.LaneCollection)lane.GetController();
            App.Input.Selection.SelectionGesture gesture = lanes.HitTest(in mousePoint);
            if (gesture == null) {
                return;
            }
            TrafficSignals.SignalLane hoveredLane = (TrafficSignals.SignalLane)((AdvancedStopLine.AdvancedStopLineLayer)gesture.CurrentNode()).GetLane();
            // Hovering the fixed lane itself counts as no hover.
            if (hoveredLane == lane) {
                return;
            }
            App.Input.Modes.ModeBinding binding = gesture.GetModeSetting();
            bool isCandidate;
            // With a mode binding, the source must be Exit for FromLane or Entry for ToLane.
            // Without a binding, a start marker on the gesture is enough.
            if (binding != null) {
                isCandidate = (mode == InteractionMode.FromLane && binding.GetModeSource() == App.Input.Modes.ModeBinding.DataAccessor.Exit)
                    || (mode == InteractionMode.ToLane && binding.GetModeSource() == App.Input.Modes.ModeBinding.DataAccessor.Entry);
            } else {
                isCandidate = gesture.GetStartMarker() != null;
            }
            TrafficSignals.SignalLane fromLane = mode == InteractionMode.FromLane ? lane : hoveredLane;
            TrafficSignals.SignalLane toLane = mode == InteractionMode.FromLane ? hoveredLane : lane;
            // A lane is a candidate only when this call also returns true.
            bool hasConflict = lanes.HasConflict(fromLane, toLane);
            hoverState = new Hovering.HoverState(hoveredLane, isCandidate && hasConflict, mousePoint);
        }
        public override void OnMouseDown(in Geometry5.PointD mousePoint) {
            target = null;
            // Guards the call to lane.GetController below.
            if (lane == null) {
                return;
            }
            TrafficSignals.SignalLane hoveredLane = hoverState != null ? hoverState.Lane : null;
            if (hoveredLane == null || !hoverState.IsCandidate) {
                return;
            }
            JunctionLanes.LaneCollection lanes = (JunctionLanes.LaneCollection)lane.GetController();
            // Checked again at click time. When it fails, only a redraw is requested and no path
            // is made.
            if (!lanes.HasConflict(StartLane, EndLane)) {
                target = new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.ChangeFlags.Redraw);
                return;
            }
            // Runs before the checkpoint, so the checkpoint comes after the change.
            lanes.GetOrCreateTurnPath(StartLane, EndLane);
            UndoCheckpoints.UndoManager undoManager = (UndoCheckpoints.UndoManager)Host.AppSettingsStore.GetViewSettings();
            string format = (string)Resources3.ResourceStrings.GetString(92512);
            TrafficSignals.SignalLane fromLane = StartLane;
            TrafficSignals.SignalLane toLane = EndLane;
            // The null-conditional gives null for a missing lane, and string.Format renders null
            // as empty text.
            undoManager.CreateUndoCheckpoint(string.Format(format, fromLane?.LaneNum, toLane?.LaneNum));
            target = new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetFlagFour() | App.Events2.FlagEventArgs.GetFlagTwo());
        }
        /// <summary>
        /// This tool opens no cancellable operation, so there is nothing to commit.
        /// </summary>
        public override void OnReset() {
        }
        public override App.Cursors.CursorInfo CursorInfo() {
            TrafficSignals.SignalLane hoveredLane = hoverState != null ? hoverState.Lane : null;
            // Null means no cursor info while the pointer is not over another lane.
            if (hoveredLane == null) {
                return null;
            }
            // Hand with one text id for a candidate, and No with another id otherwise.
            System.Windows.Forms.Cursor cursor = hoverState.IsCandidate ? System.Windows.Forms.Cursors.Hand : System.Windows.Forms.Cursors.No;
            string text = (string)Resources3.ResourceStrings.GetString(hoverState.IsCandidate ? 92734 : 92622);
            return new App.Cursors.CursorInfo((Spatial.ISpatialItem)((AdvancedStopLine.AdvancedStopLineLayer)hoverState.Lane.GetApproach()).GetChildren(), (string)null, cursor, text);
        }
        static MouseInteractionController() {
            Resources3.ResourceStrings.Initialize();
        }
    }
}
