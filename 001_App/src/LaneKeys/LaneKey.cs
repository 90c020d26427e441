/*
 * Immutable value pairing a stopping lane with a starting lane, used as the dictionary key that
 * groups path segments by lane combination. Equality compares each lane with Object.Equals, so the
 * lane type's own Equals decides matches. The order of the lanes matters: swapping them gives a
 * different key.
 */
using System;
using TrafficSignals;

namespace LaneKeys
{
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct LaneKey : IEquatable<LaneKey>
    {
        private readonly SignalLane  mStoppingLane;         ///< Stopping lane
        private readonly SignalLane  mStartingLane;         ///< Starting lane

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pStoppingLane">Stopping lane</param>
        /// <param name="pStartingLane">Starting lane</param>
        public LaneKey(SignalLane pStoppingLane, SignalLane pStartingLane)
        {
            mStoppingLane = pStoppingLane;
            mStartingLane = pStartingLane;
        }

        public SignalLane StoppingLane  { get { return mStoppingLane; } }     ///< Stopping lane
        public SignalLane StartingLane  { get { return mStartingLane; } }     ///< Starting lane

        #region IEquatable Members
        public bool Equals(LaneKey pAngleLaneCombination)
        {
            // Object.Equals treats two null lanes as equal, so keys with the same missing lanes
            // still match.
            return (     Object.Equals(mStoppingLane, pAngleLaneCombination.mStoppingLane)
                      && Object.Equals(mStartingLane, pAngleLaneCombination.mStartingLane));
        }
        #endregion

        #region Object equality members
        public override bool Equals(object pObj)
        {
            // Null or an object of any other type returns false.
            if (pObj is LaneKey)
                return Equals((LaneKey)pObj);

            return false;
        }
        #endregion

        #region Object hashing members
        public override int GetHashCode()
        {
            // Null lanes hash as 0; multiplying the first hash by 397 before the XOR keeps (A,B)
            // and (B,A) from usually colliding.
            return     (mStoppingLane == null ? 0 : mStoppingLane.GetHashCode()) * 397
                   ^ (mStartingLane == null ? 0 : mStartingLane.GetHashCode());
        }
        #endregion

        #region Member functions
        private string GetDebuggerDisplay()
        {
            return     mStoppingLane.Label() + "=>" + mStartingLane.Label();
        }
        #endregion
    }
}
