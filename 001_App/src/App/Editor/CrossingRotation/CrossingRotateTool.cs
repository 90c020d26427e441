/*
 * Rotates one pedestrian crossing step by step and records the change for undo. The constructor
 * keeps the value GetCrossingLength returns at that moment. Each RotateTo step snaps a new value
 * and writes it with SetCrossingLength. The first step opens a cancellable operation. When the
 * rotation ends, the final value is compared with the start to choose between an undo checkpoint
 * and ending the operation.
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
using PedestrianCrossings;
using Resources3;

namespace App.Editor.CrossingRotation
{
    public class CrossingRotateTool : RotateOperation
    {
        private readonly PedCrossing crossing;
        /// <summary>
        /// Read once in the constructor. OnEndRotateOperation measures the change against it and
        /// shows both values in degrees in the undo message.
        /// </summary>
        private readonly double originalAngle;
        /// <summary>
        /// False until the first RotateTo step. It gates the one-time setup there and makes
        /// OnEndRotateOperation do nothing when no step happened.
        /// </summary>
        private bool rotating;

        public CrossingRotateTool(PedCrossing crossing, double? snapIncrement = null)
        {
            Logger.Log(string.Format(ResourceStrings.GetString(94414), crossing.PedCrossingNum), LayoutOptions.GetCompactLayout(),
                Logger.LogLevel.Detail, ResourceStrings.GetString(94526), ResourceStrings.GetString(94064), 23);
            this.crossing = crossing;
            originalAngle = this.crossing.GetCrossingLength();
            rotating = false;
            this.snapIncrement = snapIncrement;
        }

        public override IGraphNode GetRotationTarget() => crossing.GetHitTester();

        public override bool IsRotating() => rotating;

        public override void RotateTo(in PointD mousePoint, double angleDelta)
        {
            // SnapAngle gets the value before this step and the proposed value. For example,
            // current 0.40 with delta 0.05 passes 0.40 and 0.45, and the snapped result is what
            // gets written.
            double angle = SnapAngle(crossing.GetCrossingLength(), crossing.GetCrossingLength() + angleDelta);

            // The timer setup and the cancellable operation happen once per rotation, before the
            // first change is written.
            if (!rotating)
            {
                rotating = true;
                ((Timer)rotateTimer).Interval = 1000;
                ((Timer)rotateTimer).Enabled = true;
                AppSettingsStore.GetViewSettings().StartCancellableOperation(ResourceStrings.GetString(94078));
            }

            // Calling Stop then Start restarts the one-second countdown, so the timer only fires
            // after a full second with no further step.
            crossing.SetCrossingLength(angle);
            ((Timer)rotateTimer).Stop();
            ((Timer)rotateTimer).Start();
        }

        public override void OnEndRotateOperation()
        {
            ((Timer)rotateTimer).Enabled = false;

            if (!rotating)
                return;

            // A difference of 1e-12 or less counts as no change, so a rotation that returns to its
            // start only ends the cancellable operation and adds no undo entry.
            if (Math.Abs(originalAngle - crossing.GetCrossingLength()) > 1e-12)
            {
                AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(
                    string.Format(ResourceStrings.GetString(94834), crossing.PedCrossingNum,
                        AngleMath.RadiansToDegrees(originalAngle), AngleMath.RadiansToDegrees(crossing.GetCrossingLength())));
                canvas = new FlagEventArgs(FlagEventArgs.GetFlagFour());
            }
            else
            {
                AppSettingsStore.GetViewSettings().EndCancellableOperation();
            }
        }

        public override void OnCancelRotateOperation()
        {
            Logger.Log(string.Format(ResourceStrings.GetString(94936), crossing.PedCrossingNum), LayoutOptions.GetCompactLayout(),
                Logger.LogLevel.Detail, ResourceStrings.GetString(94526), ResourceStrings.GetString(94282), 76);
            ((Timer)rotateTimer).Enabled = false;
            // Clearing the flag makes a later OnEndRotateOperation return at once.
            rotating = false;
            AppSettingsStore.GetViewSettings().CommitPendingOperation();
            Logger.Log(string.Format(ResourceStrings.GetString(95036), crossing.PedCrossingNum), LayoutOptions.GetCompactLayout(),
                Logger.LogLevel.Detail, ResourceStrings.GetString(94526), ResourceStrings.GetString(94282), 80);
        }
    }
}
