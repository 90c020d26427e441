/*
 * Drags the stud lines of a pedestrian crossing with the mouse and records the result as one undo
 * step. The constructor picks a drag mode from the parts of the gesture that are present. It also
 * picks the offset added to each mouse point and, for line and frame drags, the index to edit.
 * OnMouseMove opens a cancellable operation on its first call and applies the shifted point.
 * OnMouseDown compares against the snapshot taken at construction, then clears the mode.
 */
using App.Events2;
using App.Input.Composite;
using App.Input.Stages;
using App.Tools;
using Geometry.Vectors;
using Geometry5;
using Host;
using PedestrianCrossings;
using Polygons;
using Resources3;
using Services;

namespace App.Editor.CrossingTools
{
    public class CrossingDragTool : MouseTool
    {
        private enum CrossingDragState
        {
            None,
            Moving,
            DraggingLine,
            DraggingFrame
        }

        private CrossingDragState state;
        private readonly PedCrossing crossing;
        /// <summary>
        /// Built at construction. OnMouseDown compares it with the crossing's current stud lines to
        /// see whether the drag changed anything.
        /// </summary>
        private readonly Quadrilateral originalStudLines;
        private readonly Vector2D offset;
        /// <summary>
        /// Index of the stud line or frame to edit. It is -1 in Moving mode, where AddStudLine
        /// takes no index, and stays 0 when no mode is chosen.
        /// </summary>
        private readonly int lineIndex;

        public CrossingDragTool(CompositeGesture gesture)
        {
            crossing = (PedCrossing)gesture.CurrentNode().GetOwner();
            originalStudLines = new Quadrilateral((Quadrilateral)crossing.GetStudLines());
            state = CrossingDragState.None;

            // The three checks run in order and each overwrites the earlier ones, so a gesture
            // with both a pointer marker and a stage ends in DraggingLine. With none of the three,
            // the state stays None.
            if (gesture.GetPointerMarker() != null)
            {
                state = CrossingDragState.Moving;
                offset = ((DescriptorService)gesture.GetPointerMarker()).Descriptor();
                lineIndex = -1;
            }

            if (gesture.GetViewport() != null)
            {
                state = CrossingDragState.DraggingFrame;
                offset = gesture.GetViewport().GetFrameStyle();
                lineIndex = gesture.GetViewport().GetFrameIndex();
            }

            if (gesture.GetStage() != null)
            {
                state = CrossingDragState.DraggingLine;
                offset = default(Vector2D);
                lineIndex = ((StageHolder)gesture.GetStage()).GetStageIndex();
            }

            // isActive stays false until the first move, so a click with no movement opens no
            // cancellable operation.
            isActive = false;
        }

        /// <summary>
        /// Moves the whole crossing, one stud point or one stud line so that it keeps its grab
        /// offset from the mouse.
        /// </summary>
        public override void OnMouseMove(in PointD mousePoint)
        {
            // Cleared first so that a move in state None reports no event.
            target = null;
            if (state == CrossingDragState.None)
            {
                return;
            }

            if (!isActive)
            {
                isActive = true;
                AppSettingsStore.GetViewSettings().StartCancellableOperation(
                    string.Format(ResourceStrings.GetString(93464), crossing.PedCrossingNum));
            }

            // Adding the grab offset keeps the grabbed point where it sat relative to the mouse:
            // mouse (10, 5) with offset (2, -1) gives (12, 4). Line drags use a zero offset, so
            // the point follows the mouse exactly.
            PointD point = mousePoint + offset;
            if (state == CrossingDragState.Moving)
            {
                crossing.AddStudLine(point);
            }
            else if (state == CrossingDragState.DraggingLine)
            {
                crossing.SetStudLine(lineIndex, point);
            }
            else
            {
                // Only DraggingFrame reaches this branch, because None returned above.
                crossing.UpdateStudLine(lineIndex, point);
            }

            target = new FlagEventArgs(FlagEventArgs.GetFlagFour());
        }

        public override void OnMouseDown(in PointD mousePoint)
        {
            target = null;

            if (state == CrossingDragState.Moving || state == CrossingDragState.DraggingLine || state == CrossingDragState.DraggingFrame)
            {
                // If the drag ended where it began, no checkpoint is recorded; a pending
                // operation, if one is open, is just ended.
                if (originalStudLines != (Quadrilateral)crossing.GetStudLines())
                {
                    AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(
                        string.Format(ResourceStrings.GetString(93464), crossing.PedCrossingNum));
                    target = new FlagEventArgs(FlagEventArgs.GetFlagFour());
                }
                else if (AppSettingsStore.GetViewSettings().HasPendingOperation())
                {
                    AppSettingsStore.GetViewSettings().EndCancellableOperation();
                }
            }

            // Resetting to None makes any later move return at once, so each instance handles a
            // single drag.
            state = CrossingDragState.None;
            isActive = false;
        }

        public override void OnReset()
        {
            // An operation left open by an interrupted drag is committed here rather than dropped.
            if (AppSettingsStore.GetViewSettings().HasPendingOperation())
            {
                AppSettingsStore.GetViewSettings().CommitPendingOperation();
            }
        }
    }
}
