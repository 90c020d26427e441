/*
 * Rotates one signal lane step by step and records the change for undo. The value is read with
 * GetGeometryWidth and written with SetLength. The first RotateTo step opens a cancellable
 * operation and starts a one-second timer, which each later step restarts. When the rotation ends,
 * the final value is compared with the value saved in the constructor: a change creates an undo
 * checkpoint, otherwise the operation is just ended.
 */
using System;
using System.Windows.Forms;
using App.Events2;
using App.Layouts;
using App.Logging.Engine;
using App.Rotation;
using Geometry4;
using Geometry5;
using Graph;
using Host;
using Resources3;
using TrafficSignals;

namespace App.Editor.LaneRotation
{
    public class LaneRotateTool : RotateOperation
    {
        private readonly SignalLane lane;
        /// <summary>
        /// Value of GetGeometryWidth at construction. It is the baseline for the change test and
        /// the first figure in the undo message.
        /// </summary>
        private readonly double originalAngle;
        /// <summary>
        /// Set by the first RotateTo step and cleared only by cancel. It guards the one-time setup
        /// and makes ending a rotation that never started a no-op.
        /// </summary>
        private bool rotating;

        public LaneRotateTool(SignalLane lane, double? snapIncrement = null)
        {
            Logger.Log(string.Format(ResourceStrings.GetString(93686), lane.LaneNum), LayoutOptions.GetCompactLayout(),
                Logger.LogLevel.Detail, ResourceStrings.GetString(93770), ResourceStrings.GetString(94064), 22);
            this.lane = lane;
            originalAngle = this.lane.GetGeometryWidth();
            rotating = false;
            this.snapIncrement = snapIncrement;
        }

        public override IGraphNode GetRotationTarget() => lane.GetApproach();

        public override bool IsRotating() => rotating;

        public override void RotateTo(in PointD mousePoint, double angleDelta)
        {
            // The snapped result is based on the value before this step; for example, width 1.0
            // with delta -0.2 proposes 0.8.
            double angle = SnapAngle(lane.GetGeometryWidth(), lane.GetGeometryWidth() + angleDelta);

            if (!rotating)
            {
                rotating = true;
                ((Timer)rotateTimer).Interval = 1000;
                ((Timer)rotateTimer).Enabled = true;
                AppSettingsStore.GetViewSettings().StartCancellableOperation(ResourceStrings.GetString(94078));
            }

            // Stop then Start restarts the countdown, so it runs from the most recent step.
            lane.SetLength(angle);
            ((Timer)rotateTimer).Stop();
            ((Timer)rotateTimer).Start();
        }

        public override void OnEndRotateOperation()
        {
            if (!rotating)
                return;

            // A change of 1e-12 or less counts as none. The message converts both values to
            // degrees, for example π/2 shows as 90.
            if (Math.Abs(originalAngle - lane.GetGeometryWidth()) > 1e-12)
            {
                AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(
                    string.Format(ResourceStrings.GetString(94124), lane.LaneNum,
                        AngleMath.RadiansToDegrees(originalAngle), AngleMath.RadiansToDegrees(lane.GetGeometryWidth())));
                canvas = new FlagEventArgs(FlagEventArgs.GetFlagFour());
            }
            else
            {
                AppSettingsStore.GetViewSettings().EndCancellableOperation();
            }
        }

        public override void OnCancelRotateOperation()
        {
            Logger.Log(string.Format(ResourceStrings.GetString(94196), lane.LaneNum), LayoutOptions.GetCompactLayout(),
                Logger.LogLevel.Detail, ResourceStrings.GetString(93770), ResourceStrings.GetString(94282), 70);
            ((Timer)rotateTimer).Enabled = false;
            rotating = false;
            // Logging brackets the commit with one entry before and one after.
            AppSettingsStore.GetViewSettings().CommitPendingOperation();
            Logger.Log(string.Format(ResourceStrings.GetString(94332), lane.LaneNum), LayoutOptions.GetCompactLayout(),
                Logger.LogLevel.Detail, ResourceStrings.GetString(93770), ResourceStrings.GetString(94282), 74);
        }
    }
}
