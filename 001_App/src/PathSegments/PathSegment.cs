using Geometry5;
using LaneKeys;
using TurnPaths;

namespace PathSegments
{
    /// <summary>
    /// Class representing a conflict segment between two turn paths
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class PathSegment
    {
        /// <summary>
        /// The turns are stored as object and cast back on every read; the constructor only ever
        /// stores TurnPath values.
        /// </summary>
        private readonly object maFromTurn;                         ///< First turn path
        private readonly object maToTurn;                           ///< Second turn path
        private readonly PointD maPoint;                            ///< Anchor point of the segment
        private readonly double maEndOffset;                        ///< First offset along the paths
        private readonly double maStartOffset;                      ///< Second offset along the paths
        /// <summary>
        /// Records whether an advanced length was added to the end offset, the one taken from the
        /// start of the range.
        /// </summary>
        private readonly bool mHasStartOffset;                      ///< Was an advanced length applied to the first turn
        /// <summary>
        /// Records whether an advanced length was added to the start offset, the one taken from the
        /// end of the range.
        /// </summary>
        private readonly bool mHasEndOffset;                        ///< Was an advanced length applied to the second turn

        public PathSegment(TurnPath pFromTurn, TurnPath pToTurn, bool pHasStartOffset, bool pHasEndOffset, PointD pPoint, double pEndOffset, double pStartOffset)
        {
           maFromTurn = pFromTurn;
           maToTurn = pToTurn;
           maPoint = pPoint;
           maEndOffset = pEndOffset;
           maStartOffset = pStartOffset;
           mHasStartOffset = pHasStartOffset;
           mHasEndOffset = pHasEndOffset;
        }

        public TurnPath FromTurn() { return (TurnPath)maFromTurn; }                     ///< First turn path
        public TurnPath ToTurn() { return (TurnPath)maToTurn; }                         ///< Second turn path
        public LaneKey LaneKey() { return new LaneKey(((TurnPath)maFromTurn).GetFromLane(), ((TurnPath)maToTurn).GetFromLane()); }
        /// <summary>
        /// Despite its name, this returns the anchor point of the intersection.
        /// </summary>
        public PointD ControlType() { return maPoint; }                                 ///< Anchor point
        public double EndOffset() { return maEndOffset; }
        public double StartOffset() { return maStartOffset; }
        public bool HasStartOffset() { return mHasStartOffset; }
        public bool HasEndOffset() { return mHasEndOffset; }

        /// <summary>
        /// Gets the length of the segment, the difference between the two offsets
        /// </summary>
        public double Length()
        {
            // Can be zero or negative when the start offset exceeds the end offset, for example 12
            // - 15 = -3.
            return maEndOffset - maStartOffset;
        }

        #region Member functions
        private string GetDebuggerDisplay()
        {
            return string.Format("{0}->{1}: {2} - {3} = {4} ({5}, {6})",
                                 ((TurnPath)maFromTurn).GetDisplayName(),
                                 ((TurnPath)maToTurn).GetDisplayName(),
                                 maEndOffset,
                                 maStartOffset,
                                 Length(),
                                 mHasStartOffset,
                                 mHasEndOffset);
        }
        #endregion
    }
}
