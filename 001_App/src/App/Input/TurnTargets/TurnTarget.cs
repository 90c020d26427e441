/*
 * Captures the offset between one control point of a turn's Bezier geometry and the mouse when a
 * drag starts. It also keeps the item and index the point came from.
 */
using Bootstrap;
using Geometry.Vectors;
using Geometry5;
using Infrastructure;
using Resources3;
using Splines;
using TurningMovements;
using TurnPaths;

namespace App.Input.TurnTargets
{
    public class TurnTarget : SingletonBase
    {
        /// <summary>
        /// The vector is the grab offset from the mouse point to the turn's control point at
        /// targetIndex.
        /// </summary>
        public TurnTarget(TurningMovementItem targetPath, int targetIndex, in PointD mousePoint)
        {
            TurnTarget.PrepareTargetRuntime();
            this.targetPath = targetPath;
            this.targetIndex = targetIndex;
            // The geometry comes from the item's turning movement, cast to TurnPath and then to
            // BezierSpline. Either cast throws InvalidCastException on a mismatch. A point at
            // (3,8) grabbed with the mouse at (1,1) gives (2,7).
            this.targetStyle = ((BezierSpline)TurnTarget.ResolveTargetState(targetPath.GetTurningMovement())).GetPoint(targetIndex) - mousePoint;
        }

        public TurningMovementItem GetTargetPath()
        {
            return (TurningMovementItem)this.targetPath;
        }

        public int GetTargetIndex()
        {
            return this.targetIndex;
        }

        public Vector2D GetTargetStyle()
        {
            return this.targetStyle;
        }

        static TurnTarget()
        {
            TurnTarget.InitializeTargetStatics();
        }

        internal static void PrepareTargetRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// Casts its argument to TurnPath and returns GetTurnGeometry as object. The constructor
        /// then casts that result to BezierSpline.
        /// </summary>
        internal static object ResolveTargetState(object path)
        {
            return ((TurnPath)path).GetTurnGeometry();
        }

        internal static bool IsTargetInstanceMissing()
        {
            return TurnTarget.sharedInstance == null;
        }

        internal static TurnTarget GetTargetInstance()
        {
            return (TurnTarget)TurnTarget.sharedInstance;
        }

        internal static void InitializeTargetStatics()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Typed object and cast back in GetTargetPath.
        /// </summary>
        private readonly object targetPath;

        private readonly int targetIndex;

        private readonly Vector2D targetStyle;

        private static object sharedInstance;
    }
}
