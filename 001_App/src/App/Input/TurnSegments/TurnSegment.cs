/*
 * Keeps a turning-movement item, an anchor point and a turn index from the start of a turn drag,
 * so they can be read back unchanged.
 */
using Bootstrap;
using Geometry5;
using Infrastructure;
using Resources3;
using TurningMovements;

namespace App.Input.TurnSegments
{
    public class TurnSegment : SingletonBase
    {
        /// <summary>
        /// Stores the point as given, with no offset taken, unlike TurnTarget, which keeps a
        /// difference vector. TurnGesture passes its anchorPoint argument here.
        /// </summary>
        public TurnSegment(TurningMovementItem turnPath, PointD anchorPoint, int turnIndex)
        {
            TurnSegment.PrepareTurnSegmentRuntime();
            this.turnPath = turnPath;
            this.anchorPoint = anchorPoint;
            this.turnIndex = turnIndex;
        }

        public TurningMovementItem TurnPath
        {
            get
            {
                return (TurningMovementItem)this.turnPath;
            }
        }

        public PointD GetAnchorPoint()
        {
            return this.anchorPoint;
        }

        public int GetTurnIndex()
        {
            return this.turnIndex;
        }

        static TurnSegment()
        {
            TurnSegment.InitializeTurnSegmentStatics();
        }

        internal static void PrepareTurnSegmentRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// Tests the shared static slot for null. GetTurnSegmentInstance casts the same slot.
        /// </summary>
        internal static bool IsTurnSegmentInstanceMissing()
        {
            return TurnSegment.sharedInstance == null;
        }

        internal static TurnSegment GetTurnSegmentInstance()
        {
            return (TurnSegment)TurnSegment.sharedInstance;
        }

        internal static void InitializeTurnSegmentStatics()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Held as object, and the TurnPath property casts it back, so a null item reads back as
        /// null.
        /// </summary>
        private readonly object turnPath;

        private readonly PointD anchorPoint;

        private readonly int turnIndex;

        private static object sharedInstance;
    }
}
