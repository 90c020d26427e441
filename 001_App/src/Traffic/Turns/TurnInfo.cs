using Splines;
using TrafficSignals;
using TurnPaths;

namespace Traffic.Turns
{
    /// <summary>
    /// A turn path together with its lane, geometry and advanced stop line length.
    /// </summary>
    public class TurnInfo
    {
        private readonly TurnPath turnPath;
        private readonly SignalLane fromLane;
        private readonly BezierSpline geometry;
        private readonly double? advancedLength;

        /// <summary>
        /// The advanced length is null unless the from lane's advanced cycle stop line is active; a
        /// null length stops the advanced conflicts from being created.
        /// </summary>
        public TurnInfo(TurnPath turnPath)
        {
            this.turnPath = turnPath;
            fromLane = turnPath.GetFromLane();
            geometry = new BezierSpline(turnPath.GetTurnGeometry());
            advancedLength = fromLane.IsAdvancedCycleStoplineActive()
                ? fromLane.AdvancedCycleStoplineLength
                : (double?)null;
        }

        /// <summary>
        /// Takes the values as given, without checking that the lane and geometry belong to the
        /// turn path.
        /// </summary>
        public TurnInfo(TurnPath turnPath, SignalLane fromLane, BezierSpline geometry, double? advancedLength)
        {
            this.turnPath = turnPath;
            this.fromLane = fromLane;
            this.geometry = geometry;
            this.advancedLength = advancedLength;
        }

        public TurnPath TurnPath
        {
            get { return turnPath; }
        }

        public SignalLane GetTurnDetails()
        {
            return fromLane;
        }

        /// <summary>
        /// Returns the whole turn geometry; the conflict finder intersects this spline with the
        /// crossing lines.
        /// </summary>
        public BezierSpline GetTurnGeometry()
        {
            return geometry;
        }

        public double? GetAdvancedLength()
        {
            return advancedLength;
        }
    }
}
