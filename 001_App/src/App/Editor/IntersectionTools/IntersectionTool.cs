using App.Events2;
using App.Input.TurnTargets;
using App.Input.Turns;
using App.Tools;
using Geometry.Vectors;
using Geometry5;
using Host;
using Resources3;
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
        /// Moves the grabbed control point of the turn, keeping its offset from the mouse.
        /// </summary>
        public override void OnMouseMove(in PointD mousePoint)
        {
            target = null;
            // The cancellable undo operation opens on the first move, so a click with no movement
            // opens nothing.
            if (!isActive)
            {
                isActive = true;
                AppSettingsStore.GetViewSettings().StartCancellableOperation(TurnPointMessage());
            }

            ((BezierSpline)turnPath.GetTurnGeometry()).SetPoint(pointIndex, mousePoint + offset);
            target = new FlagEventArgs(FlagEventArgs.GetFlagFour());
        }

        /// <summary>
        /// An undo checkpoint is recorded only when the point moved; an unchanged point just
        /// closes any pending operation.
        /// </summary>
        public override void OnMouseDown(in PointD mousePoint)
        {
            target = null;
            if (originalPoint != ((BezierSpline)turnPath.GetTurnGeometry()).GetPoint(pointIndex))
            {
                AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(TurnPointMessage());
                target = new FlagEventArgs(FlagEventArgs.GetFlagFour());
            }
            else if (AppSettingsStore.GetViewSettings().HasPendingOperation())
            {
                AppSettingsStore.GetViewSettings().EndCancellableOperation();
            }

            isActive = false;
        }

        /// <summary>
        /// Names the turn by its lane numbers; the id is the placeholder of the hidden text.
        /// </summary>
        private string TurnPointMessage()
        {
            return string.Format(ResourceStrings.GetString(93552), turnPath.GetFromLane().LaneNum, turnPath.GetToLane().LaneNum);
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
