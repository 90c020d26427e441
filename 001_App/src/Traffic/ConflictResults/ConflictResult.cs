/*
 * Holds one conflict found by PedConflictFinder: the turn path, the crossing, the point where the
 * turn spline meets a crossing line, and the conflict distance. All values are fixed at
 * construction and only read afterwards. The finder compares ConflictDistance across candidates to
 * keep the furthest one for each turn and crossing.
 */
using System.Diagnostics;
using Geometry5;
using LaneCrossings;
using PedestrianCrossings;
using TurnPaths;

namespace Traffic.ConflictResults
{
    /// <summary>
    /// A conflict between a turn and a pedestrian crossing.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ConflictResult
    {
        private readonly TurnPath turnPath;
        private readonly PedCrossing startingPedCrossing;
        private readonly PointD intersectionPoint;
        private readonly double conflictDistance;
        private readonly bool hasAdvancedLength;

        /// <summary>
        /// conflictDistance arrives already including any advanced stop line length, and
        /// hasAdvancedLength records whether that length was added.
        /// </summary>
        public ConflictResult(TurnPath turnPath, PedCrossing startingPedCrossing, bool hasAdvancedLength, in PointD ptIntersection, double conflictDistance)
        {
            this.turnPath = turnPath;
            this.startingPedCrossing = startingPedCrossing;
            intersectionPoint = ptIntersection;
            this.conflictDistance = conflictDistance;
            this.hasAdvancedLength = hasAdvancedLength;
        }

        public TurnPath GetTurnPath()
        {
            return turnPath;
        }

        public PedCrossing StartingPedCrossing
        {
            get { return startingPedCrossing; }
        }

        /// <summary>
        /// The key is built from the turn's from-lane and the crossing, so results for different
        /// turns from the same lane give keys built from the same two values.
        /// </summary>
        public LaneCrossingKey ToTurnKey()
        {
            return new LaneCrossingKey(turnPath.GetFromLane(), startingPedCrossing);
        }

        public PointD IntersectionPoint()
        {
            return intersectionPoint;
        }

        public double ConflictDistance()
        {
            return conflictDistance;
        }

        public bool HasAdvancedLength()
        {
            return hasAdvancedLength;
        }

        private string GetDebuggerDisplay()
        {
            return string.Format("{0} / {1}: {2} (advanced: {3})", turnPath.GetDisplayName(), startingPedCrossing.Label(), conflictDistance, hasAdvancedLength);
        }
    }
}
