/*
 * Holds the shared machinery for an interactive rotation: subclasses supply the rotating
 * behaviour, and this base owns a WinForms timer whose tick ends the operation and raises the
 * ended notification. Handlers for that notification are kept in one delegate field that is
 * updated with a lock-free compare-and-swap loop. SnapAngle rounds a proposed angle, in radians,
 * to the optional degree increment in the direction the angle moved. The canvas field is only read
 * back through GetView.
 */
using System;
using System.Threading;

using App.Events2;
using App.Layouts;
using App.Logging.Engine;
using Bootstrap;
using Geometry4;
using Geometry5;
using Graph;
using Resources3;
using Timer = System.Windows.Forms.Timer;

namespace App.Rotation
{
    public abstract class RotateOperation
    {
        #region Private Variables
        private const double RadiansToDegrees = 180.0 / Math.PI;
        private const double DegreesToRadians = Math.PI / 180.0;

        private EventHandler<EventArgs> _rotateOperationEndEvent;
        protected object canvas;
        /// <summary>
        /// Step size in degrees; null turns snapping off in SnapAngle.
        /// </summary>
        protected double? snapIncrement;
        protected readonly object rotateTimer;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once, before the first instance or static member of this type is used.
        /// </summary>
        static RotateOperation()
        {
            ResourceStrings.xhr();
        }

        protected RotateOperation()
        {
            InitGuard.EnsureInitialized();

            // Ticking ends the operation, so whoever enables this timer decides when the operation
            // finishes on its own.
            rotateTimer = new Timer();
            ((Timer)rotateTimer).Tick += new EventHandler(this.RotateOperationEndTimerOnTick);
        }

        #endregion

        #region Abstract Members

        public abstract bool IsRotating();

        public abstract void RotateTo(in PointD mousePoint, double angle);

        public abstract void OnEndRotateOperation();

        #endregion

        #region Public Methods

        /// <summary>
        /// Ends the operation now instead of waiting for the timer.
        /// </summary>
        public void Complete()
        {
            ((Timer)rotateTimer).Enabled = false;
            // Unlike the timer path, this does not raise the ended notification to handlers added
            // through AddEndedHandler.
            OnEndRotateOperation();
        }

        public void AddEndedHandler(EventHandler<EventArgs> handler)
        {
            // Combines on a snapshot and publishes it only if the field still holds that snapshot;
            // otherwise it retries with the newer value, so concurrent adds are not lost.
            EventHandler<EventArgs> current = _rotateOperationEndEvent;
            EventHandler<EventArgs> previous;
            do
            {
                previous = current;
                EventHandler<EventArgs> combined = (EventHandler<EventArgs>)Delegate.Combine(previous, handler);
                current = Interlocked.CompareExchange(ref _rotateOperationEndEvent, combined, previous);
            }
            while (current != previous);
        }

        /// <summary>
        /// Same retry loop as AddEndedHandler, using Delegate.Remove; removing a handler that was
        /// never added leaves the list unchanged.
        /// </summary>
        public void RemoveEndedHandler(EventHandler<EventArgs> handler)
        {
            EventHandler<EventArgs> current = _rotateOperationEndEvent;
            EventHandler<EventArgs> previous;
            do
            {
                previous = current;
                EventHandler<EventArgs> remaining = (EventHandler<EventArgs>)Delegate.Remove(previous, handler);
                current = Interlocked.CompareExchange(ref _rotateOperationEndEvent, remaining, previous);
            }
            while (current != previous);
        }

        public virtual IGraphNode GetRotationTarget()
        {
            return null;
        }

        public virtual void OnCancelRotateOperation()
        {
        }

        /// <summary>
        /// A null canvas gives null; any other type fails the cast at runtime.
        /// </summary>
        public FlagEventArgs GetView()
        {
            return (FlagEventArgs)canvas;
        }

        #endregion

        #region Event Methods

        private void OnRotateOperationEnded(EventArgs e)
        {
            // The local copy keeps a concurrent removal from turning the field null between the
            // check and the call.
            EventHandler<EventArgs> handler = _rotateOperationEndEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void RotateOperationEndTimerOnTick(object sender, EventArgs e)
        {
            Logger.Log(ResourceStrings.xhw(72944), LayoutOptions.GetCompactLayout(), Logger.LogLevel.Detail, ResourceStrings.xhw(72998), ResourceStrings.xhw(73182), 47);

            ((Timer)rotateTimer).Enabled = false;
            OnEndRotateOperation();
            OnRotateOperationEnded(EventArgs.Empty);

            Logger.Log(ResourceStrings.xhw(73244), LayoutOptions.GetCompactLayout(), Logger.LogLevel.Detail, ResourceStrings.xhw(72998), ResourceStrings.xhw(73182), 51);
        }

        #endregion

        #region Protected Methods

        protected double SnapAngle(double oldAngle, double newAngle)
        {
            if (!snapIncrement.HasValue)
            {
                return newAngle;
            }

            // The sign of the wrapped difference picks the rounding direction; a zero difference
            // leaves newAngle unchanged.
            double deltaDegrees = AngleMath.WrapToPi(newAngle - oldAngle) * RadiansToDegrees;
            double snappedAngle = newAngle;

            if (deltaDegrees > 0d)
            {
                // Example: increment 15, oldAngle 0.1 rad, newAngle 0.2 rad (about 11.46°). The
                // delta is positive, so ceil(11.46 / 15) = 1, giving 15°, which is about 0.2618
                // rad.
                snappedAngle = Math.Ceiling(newAngle * RadiansToDegrees / snapIncrement.Value) * snapIncrement.Value * DegreesToRadians;
            }
            else if (deltaDegrees < 0d)
            {
                // Moving backwards rounds down instead, so a 20° angle reached while decreasing
                // snaps to 15°.
                snappedAngle = Math.Floor(newAngle * RadiansToDegrees / snapIncrement.Value) * snapIncrement.Value * DegreesToRadians;
            }

            Logger.Log(
                string.Format(ResourceStrings.xhw(73294), oldAngle * RadiansToDegrees, newAngle * RadiansToDegrees, deltaDegrees * RadiansToDegrees, snappedAngle * RadiansToDegrees),
                LayoutOptions.GetCompactLayout(),
                Logger.LogLevel.Information,
                ResourceStrings.xhw(72998),
                ResourceStrings.xhw(73410),
                70);

            return snappedAngle;
        }

        #endregion
    }
}
