using App.Input.TurnTargets;
using App.Input.Turns;
using App.Tools;
using Geometry.Vectors;
using Geometry5;
using Host;
using Splines;
using TurnPaths;

namespace App.Editor.IntersectionTools
{
    public class IntersectionTool : MouseTool
    {
        private readonly TurnPath turnPath;
        private readonly int pointIndex;
        private readonly PointD originalPoint;
        private Vector2D offset;

        public IntersectionTool(TurnGesture gesture)
        {
            turnPath = (TurnPath)gesture.CurrentNode().GetTurningMovement();
            // The target index selects which spline control point this tool edits; the same index
            // reads the starting point.
            pointIndex = ((TurnTarget)gesture.GetTurnTarget()).GetTargetIndex();
            // The original point is kept so the edit can be compared with or restored to where it
            // began.
            originalPoint = ((BezierSpline)turnPath.GetTurnGeometry()).GetPoint(pointIndex);
            isActive = false;
            offset = ((TurnTarget)gesture.GetTurnTarget()).GetTargetStyle();
        }

        /// <summary>
        /// Reset commits any pending operation so an edit is not left open.
        /// </summary>
        public override void OnReset()
        {
            if (AppSettingsStore.GetViewSettings().HasPendingOperation())
            {
                AppSettingsStore.GetViewSettings().CommitPendingOperation();
            }
        }
    }
}
