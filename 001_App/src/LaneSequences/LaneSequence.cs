using CrossingLanes;
using CrossingLinks;
using PedestrianCrossings;
using System.Collections;
using System.Collections.Generic;
using TrafficSignals;
namespace LaneSequences
{
    /// <summary>
    /// Class representing collection of entries for a combination of a single stopping pedCrossing and a starting lane
    /// </summary>
    public class LaneSequence : IEnumerable<CrossingLinkEntry>
    {
        private readonly PedCrossingLaneKey mPedCrossingLaneCombination;   ///< Ped Crossing and lane combination
        private readonly List<CrossingLinkEntry> maPedestrianPaths;        ///< Entries
        /// <summary>
        /// Builds the group from an existing key.
        /// </summary>
        public LaneSequence(PedCrossingLaneKey pPedCrossingLaneCombination)
        {
            maPedestrianPaths = new List<CrossingLinkEntry>();
            mPedCrossingLaneCombination = pPedCrossingLaneCombination;
        }

        /// <summary>
        /// Builds the key from a crossing and a lane, so both constructors end in the same state.
        /// </summary>
        public LaneSequence(PedCrossing pStoppingPedCrossing, SignalLane pStartingLane)
        {
            maPedestrianPaths = new List<CrossingLinkEntry>();
            mPedCrossingLaneCombination = new PedCrossingLaneKey(pStoppingPedCrossing, pStartingLane);
        }

        public SignalLane StartingLane { get { return mPedCrossingLaneCombination.StartingLane; } }                   ///< Starting lane
        public PedCrossing StoppingPedCrossing { get { return mPedCrossingLaneCombination.StoppingPedCrossing; } }    ///< Stopping PedCrossing

        public int ItemCount()
        {
            return maPedestrianPaths.Count;
        }
       
        /// <summary>
        /// Adds an entry to the group
        /// </summary>
        /// <param name="pedestrianPath"></param>
        public void AddItem(CrossingLinkEntry pedestrianPath)
        {
                // Duplicates are not checked; the same entry can be added twice.
                maPedestrianPaths.Add(pedestrianPath);
        }

        /// <summary>
        /// Adds several entries to the group
        /// </summary>
        /// <param name="pedestrianPaths"></param>
        public void AddItems(IEnumerable<CrossingLinkEntry> pedestrianPaths)
        {
                // Entries are appended in the order the sequence yields them.
                maPedestrianPaths.AddRange(pedestrianPaths);
        }

        /// <summary>
        /// Clears the collection of entries
        /// </summary>
        public void ClearItems()
        {
            maPedestrianPaths.Clear();
        }

        #region IEnumerable Members
        public IEnumerator<CrossingLinkEntry> GetEnumerator()
        {
            return maPedestrianPaths.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
