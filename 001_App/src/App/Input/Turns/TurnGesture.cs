/*
 * Builds a rotate operation on a TurningMovementItem that may carry a turn segment and a turn
 * target for a drag. One constructor takes both parts ready-made, and another builds each part
 * from raw values only when asked. The single-argument constructor leaves both null. The getters
 * return whatever was stored, null included.
 */
using App.Input.TurnSegments;
using App.Input.TurnTargets;
using App.RotationTargets;
using Bootstrap;
using Geometry5;
using Resources3;
using Selection;
using TurningMovements;

namespace App.Input.Turns
{
    public class TurnGesture : TargetedRotateOperation<TurningMovementItem>
    {
        public TurnGesture(TurningMovementItem item) : base(item, default(SelectionSet.HitKind), null)
        {
            TurnGesture.PrepareTurnRuntime();
        }

        public TurnGesture(TurningMovementItem item, TurnSegment segment, TurnTarget target) : base(item, default(SelectionSet.HitKind), null)
        {
            TurnGesture.PrepareTurnRuntime();
            // Stored as passed, with no null check, so either part may be null.
            this.turnValue = segment;
            this.turnTarget = target;
        }

        public TurnGesture(TurningMovementItem item, bool withSegment, int targetIndex, PointD targetPoint, PointD anchorPoint, int turnIndex) : base(item, default(SelectionSet.HitKind), null)
        {
            TurnGesture.PrepareTurnRuntime();
            if (withSegment)
            {
                // The segment is built on the same item the gesture rotates.
                this.turnValue = new TurnSegment(item, anchorPoint, turnIndex);
            }
            // A negative index means no target, so index 0 is valid here, unlike the nonzero
            // checks in CompositeGesture. targetPoint becomes the mouse point that TurnTarget
            // subtracts from the control point.
            if (targetIndex >= 0)
            {
                this.turnTarget = new TurnTarget(item, targetIndex, in targetPoint);
            }
        }

        public TurnSegment GetTurnValue()
        {
            return (TurnSegment)this.turnValue;
        }

        public TurnTarget GetTurnTarget()
        {
            return (TurnTarget)this.turnTarget;
        }

        static TurnGesture()
        {
            TurnGesture.InitializeTurnStatics();
        }

        internal static void PrepareTurnRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        internal static bool IsTurnInstanceMissing()
        {
            return TurnGesture.sharedInstance == null;
        }

        internal static TurnGesture GetTurnInstance()
        {
            return (TurnGesture)TurnGesture.sharedInstance;
        }

        internal static void InitializeTurnStatics()
        {
            ResourceStrings.xhr();
        }

        private readonly object turnValue;

        private readonly object turnTarget;

        private static object sharedInstance;
    }
}
