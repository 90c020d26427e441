using LaneGroups;
using LaneKeys;
using PathSegments;
using System.Collections;
using System.Collections.Generic;
using TrafficSignals;

namespace LaneGroupIndexes
{
    /// <summary>
    /// Class used to group path segments by lane combination
    /// </summary>
    public class LaneGroupIndex : IEnumerable<LaneGroup>
    {
        private readonly Dictionary<LaneKey, LaneGroup> maTurnPathsByAngleLaneCombination;

        public LaneGroupIndex(IEnumerable<PathSegment> pTurnPaths)
        {
            maTurnPathsByAngleLaneCombination = new Dictionary<LaneKey, LaneGroup>();

            foreach(PathSegment lTurnPath in pTurnPaths)
            {
                LaneKey                lAngleLaneCombination;
                LaneGroup              lAngleLaneCombinationTurnPaths;

                // The key takes the from-lane of both turns, so segments whose turns start from
                // the same two lanes share a group.
                lAngleLaneCombination = lTurnPath.LaneKey();
                // A group is created only on first sight of a key, so every group holds at least
                // one segment.
                if (!maTurnPathsByAngleLaneCombination.TryGetValue(lAngleLaneCombination, out lAngleLaneCombinationTurnPaths))
                {
                    lAngleLaneCombinationTurnPaths = new LaneGroup(lAngleLaneCombination);
                    maTurnPathsByAngleLaneCombination.Add(lAngleLaneCombination, lAngleLaneCombinationTurnPaths);
                }

                lAngleLaneCombinationTurnPaths.AddPath(lTurnPath);
            }
        }


        /// <summary>
        /// Gets a lane group using stopping and starting lane keys
        /// </summary>
        /// <param name="pStoppingLane">Stopping lane key</param>
        /// <param name="pStartingLane">Starting lane key</param>
        /// <returns>Lane group or null if none found</returns>
        public LaneGroup FindGroup(SignalLane pStoppingLane, SignalLane pStartingLane)
        {
            LaneGroup lResult;

            // Builds a fresh key; struct equality finds the group whenever both lanes match as
            // Equals, not only by reference.
            if (maTurnPathsByAngleLaneCombination.TryGetValue(new LaneKey(pStoppingLane, pStartingLane), out lResult))
                return lResult;

            return null;
        }


        /// <summary>
        /// Gets a lane group using lane combination key
        /// </summary>
        /// <param name="pAngleLaneCombination">Lane combination key</param>
        /// <returns>Lane group or null if none found</returns>
        public LaneGroup GetGroup(LaneKey pAngleLaneCombination)
        {
            LaneGroup lResult;

            if (maTurnPathsByAngleLaneCombination.TryGetValue(pAngleLaneCombination, out lResult))
                return lResult;

            return null;
        }


        #region IEnumerable Members
        public IEnumerator<LaneGroup> GetEnumerator()
        {
            // Enumeration order follows the dictionary and is not guaranteed to match the order
            // segments were added.
            return maTurnPathsByAngleLaneCombination.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
