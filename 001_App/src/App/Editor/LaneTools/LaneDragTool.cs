/*
 * Drags a signal lane with the mouse, either as a whole or by its start or end, and records the
 * result as one undo step. The constructor chooses the mode and the grab offset from the gesture.
 * OnMouseMove opens a cancellable operation on its first call and applies the shifted point.
 * OnMouseDown compares the lane geometry with the snapshot from construction to decide between an
 * undo checkpoint and ending the operation.
 */
using App.Events2;
using App.Input.Modes;
using App.Input.Selection;
using App.Tools;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using Host;
using Resources3;
using Services;
using TrafficSignals;

namespace App.Editor.LaneTools
{
    public class LaneDragTool : MouseTool
    {
        private enum LaneDragState
        {
            None,
            Moving,
            DraggingEnd,
            DraggingStart
        }

        private LaneDragState state;
        private readonly SignalLane lane;
        /// <summary>
        /// Built in the constructor; OnMouseDown compares it with the lane's geometry using Equals.
        /// </summary>
        private readonly LineSegment originalGeometry;
        private readonly Vector2D offset;

        public LaneDragTool(SelectionGesture gesture)
        {
            lane = (SignalLane)gesture.CurrentNode().GetLane();
            originalGeometry = new LineSegment((LineSegment)lane.GetGeometry());
            isActive = false;
            state = LaneDragState.None;

            // A start marker selects Moving with the marker's offset.
            if (gesture.GetStartMarker() != null)
            {
                state = LaneDragState.Moving;
                offset = ((DescriptorService)gesture.GetStartMarker()).Descriptor();
            }

            // Without a mode setting the constructor stops here, so the state stays Moving or None
            // from the marker check.
            if (gesture.GetModeSetting() == null)
                return;

            ModeBinding.DataAccessor source = ((ModeBinding)gesture.GetModeSetting()).GetModeSource();
            // Start or End overrides a marker and drags that end with zero offset. Any other mode
            // source leaves the earlier state unchanged.
            if (source == ModeBinding.DataAccessor.Start)
            {
                state = LaneDragState.DraggingStart;
                offset = new Vector2D(0d, 0d);
            }
            else if (source == ModeBinding.DataAccessor.End)
            {
                state = LaneDragState.DraggingEnd;
                offset = new Vector2D(0d, 0d);
            }
        }

        /// <summary>
        /// Moves the whole lane, or drags its start or end, keeping the grab offset from the mouse.
        /// </summary>
        public override void OnMouseMove(in PointD mousePoint)
        {
            target = null;
            if (state == LaneDragState.None)
            {
                return;
            }

            // The cancellable undo operation opens on the first move, so a click with no movement
            // opens nothing.
            if (!isActive)
            {
                isActive = true;
                AppSettingsStore.GetViewSettings().StartCancellableOperation(
                    string.Format(ResourceStrings.GetString(93326), lane.LaneNum));
            }

            // Example: mouse (4, 8) with offset (1, 1) gives (5, 9). For end drags the offset is
            // zero, so the end sits under the mouse.
            PointD point = mousePoint + offset;
            if (state == LaneDragState.Moving)
            {
                // Moving mode hands the shifted point to SetPathStart rather than SetStart.
                lane.SetPathStart(point);
            }
            else if (state == LaneDragState.DraggingStart)
            {
                lane.SetStart(point);
            }
            else
            {
                // Only DraggingEnd reaches this branch, because None returned above.
                lane.SetEnd(point);
            }

            target = new FlagEventArgs(FlagEventArgs.GetFlagFour());
        }

        public override void OnMouseDown(in PointD mousePoint)
        {
            target = null;

            if (state == LaneDragState.Moving || state == LaneDragState.DraggingEnd || state == LaneDragState.DraggingStart)
            {
                // Without a geometry change, no checkpoint is recorded and only a pending
                // operation, if any, is ended.
                if (!originalGeometry.Equals((LineSegment)lane.GetGeometry()))
                {
                    AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(
                        string.Format(ResourceStrings.GetString(93326), lane.LaneNum));
                    target = new FlagEventArgs(FlagEventArgs.GetFlagFour());
                }
                else if (AppSettingsStore.GetViewSettings().HasPendingOperation())
                {
                    AppSettingsStore.GetViewSettings().EndCancellableOperation();
                }
            }

            // Back to None, so any later move returns at once.
            state = LaneDragState.None;
            isActive = false;
        }

        public override void OnReset()
        {
            if (AppSettingsStore.GetViewSettings().HasPendingOperation())
            {
                AppSettingsStore.GetViewSettings().CommitPendingOperation();
            }
        }
    }
}
