using LaneKeys;
using PathSegments;
using System.Collections;
using System.Collections.Generic;
using TrafficSignals;

namespace LaneGroups
{
    /// <summary>
    /// Holds every path segment sharing one lane key; segments are kept in insertion order and
    /// duplicates are allowed.
    /// </summary>
    public class LaneGroup : IEnumerable<PathSegment>
    {
        private readonly LaneKey              maAngleLaneCombination;   ///< Lane combination
        private readonly List<PathSegment>    maTurnPaths;              ///< Path segments

        public LaneGroup(LaneKey pAngleLaneCombination)
        {
            maAngleLaneCombination = pAngleLaneCombination;
            maTurnPaths            = new List<PathSegment>();
        }

        public LaneKey    GetLaneKey()  { return maAngleLaneCombination; }   ///< Lane combination
        public SignalLane StoppingLane  { get { return maAngleLaneCombination.StoppingLane; } }
        public SignalLane StartingLane  { get { return maAngleLaneCombination.StartingLane; } }

        public int GetPathCount()
        {
            return maTurnPaths.Count;
        }

        public void AddPath(PathSegment pTurnPath)
        {
            maTurnPaths.Add(pTurnPath);
        }

        public void AddPaths(IEnumerable<PathSegment> pTurnPaths)
        {
            maTurnPaths.AddRange(pTurnPaths);
        }

        public void ClearPaths()
        {
            maTurnPaths.Clear();
        }


        /// <summary>
        /// Gets the path segment with the greatest length
        /// </summary>
        public PathSegment FindNextPath()
        {
            PathSegment lResult = null;

            foreach (PathSegment lTurnPath in maTurnPaths)
            {
                if (lResult == null || lTurnPath.Length() > lResult.Length())
                    lResult = lTurnPath;
            }

            return lResult;
        }


        /// <summary>
        /// Gets the longest path segment from across a number of lane groups
        /// </summary>
        /// <param name="pAngleLaneCombinationTurnPaths">The lane groups</param>
        /// <returns>The longest path segment, or null if there are no groups</returns>
        public static PathSegment FindLongestPath(IEnumerable<LaneGroup> pAngleLaneCombinationTurnPaths)
        {
            PathSegment lResult = null;

            foreach (LaneGroup lAngleLaneCombinationTurnPaths in pAngleLaneCombinationTurnPaths)
            {
                PathSegment lTurnPath = lAngleLaneCombinationTurnPaths.FindNextPath();

                // An empty group yields a null segment here, which is skipped.
                if (lTurnPath != null && (lResult == null || lTurnPath.Length() > lResult.Length()))
                    lResult = lTurnPath;
            }

            return lResult;
        }


        #region IEnumerable Members
        public IEnumerator<PathSegment> GetEnumerator()
        {
            return maTurnPaths.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
