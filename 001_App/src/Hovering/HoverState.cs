/*
 * An immutable record of what the pointer is over while lanes are being linked: the hovered lane
 * (null when none), whether that lane may be linked, and the point.
 */
namespace Hovering {
    public class HoverState {
        private readonly TrafficSignals.SignalLane lane;
        /// <summary>
        /// Set true by MouseInteractionController.OnMouseMove only when both the mode check and the
        /// conflict check pass.
        /// </summary>
        private readonly bool isCandidate;
        private readonly Geometry5.PointD point;
        public HoverState(TrafficSignals.SignalLane lane, bool isCandidate, Geometry5.PointD point) {
            Bootstrap.InitGuard.EnsureInitialized();
            this.lane = lane;
            this.isCandidate = isCandidate;
            this.point = point;
        }
        public TrafficSignals.SignalLane Lane {
            get { return lane; }
        }
        public bool IsCandidate {
            get { return isCandidate; }
        }
        public Geometry5.PointD Point {
            get { return point; }
        }
        static HoverState() {
            Resources3.ResourceStrings.Initialize();
        }
    }
}
