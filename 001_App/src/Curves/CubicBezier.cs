/*
 * Models a two-dimensional cubic Bézier curve from four points and evaluates it in several ways:
 * direct Bernstein evaluation for single points and for splitting, and a cached power-basis form
 * (a t³ + b t² + c t + d) for derivatives, sampling and length. Every setter of a defining point
 * clears both the coefficient cache and the bounds cache, and each method that reads the
 * coefficients or bounds rebuilds them first when the flag is cleared, so callers need no
 * particular call order. Sampling and length measurement walk the curve with forward differences,
 * adding only increments per step. A curve built from points takes the next value of a static
 * counter as its ID, while the copy constructor keeps the source's ID.
 */
using System;
using App.Cursors2;
using App.Logging.Engine;
using Bootstrap;
using Geometry.Vectors;
using Geometry10;
using Geometry11;
using Geometry5;
using Resources3;
using Spatial2;

namespace Curves
{
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class CubicBezier
    {
        /// <summary>
        /// Runs once, before the first instance is created or any static member is used.
        /// </summary>
        static CubicBezier()
        {
            ResourceStrings.xhr();
        }

        public CubicBezier(PointD start, PointD startControl, PointD endControl, PointD end)
        {
            InitGuard.EnsureInitialized();
            // The post-increment gives the first curve ID 0, the next 1, and so on; curves made by
            // Split also pass through here and get fresh IDs.
            this.id = nextId++;
            this.start = start;
            this.startControl = startControl;
            this.endControl = endControl;
            this.end = end;
        }

        public CubicBezier(CubicBezier other)
        {
            InitGuard.EnsureInitialized();
            // The copy shares the source's ID, so ID alone cannot tell a copy from its source; the
            // caches are not copied, so both flags start false and the copy recomputes on first
            // use.
            this.id = other.ID;
            this.start = other.start;
            this.startControl = other.startControl;
            this.endControl = other.endControl;
            this.end = other.end;
        }

        public int ID
        {
            get
            {
                return this.id;
            }
        }

        public PointD Start
        {
            get
            {
                return this.start;
            }
            set
            {
                this.start = value;
                // Clearing both flags here is what keeps DerivativeAt, SampleCurve, MeasureLength
                // and GetBounds from using values computed for the old point.
                this.coefficientsValid = false;
                this.boundsValid = false;
            }
        }

        public PointD End
        {
            get
            {
                return this.end;
            }
            set
            {
                this.end = value;
                this.coefficientsValid = false;
                this.boundsValid = false;
            }
        }

        public PointD GetStartControl()
        {
            return this.startControl;
        }

        public void SetStartControl(PointD value)
        {
            this.startControl = value;
            this.coefficientsValid = false;
            this.boundsValid = false;
        }

        public PointD GetEndControl()
        {
            return this.endControl;
        }

        public void SetEndControl(PointD value)
        {
            this.endControl = value;
            this.coefficientsValid = false;
            this.boundsValid = false;
        }

        public Vector2D GetStartDerivative()
        {
            // Computed as 3 × (startControl − start), the curve's first derivative at t = 0; a
            // start (0,0) with control (1,2) gives (3,6).
            return new Vector2D(3.0 * (this.GetStartControl().X - this.Start.X), 3.0 * (this.GetStartControl().Y - this.Start.Y));
        }

        public Vector2D GetStartTangent()
        {
            double x = 3.0 * (this.GetStartControl().X - this.Start.X);
            double y = 3.0 * (this.GetStartControl().Y - this.Start.Y);
            Vector2D derivative = new Vector2D(x, y);
            // Returns the start derivative rotated by Perpendicular, not the derivative itself.
            return derivative.Perpendicular();
        }

        public Vector2D GetEndDerivative()
        {
            // Computed as 3 × (endControl − end), from the end point toward its control.
            return new Vector2D(3.0 * (this.GetEndControl().X - this.End.X), 3.0 * (this.GetEndControl().Y - this.End.Y));
        }

        public Vector2D GetEndTangent()
        {
            double x = 3.0 * (this.GetEndControl().X - this.End.X);
            double y = 3.0 * (this.GetEndControl().Y - this.End.Y);
            Vector2D derivative = new Vector2D(x, y);
            return derivative.Perpendicular();
        }

        /// <summary>
        /// Computes first and second derivatives at both ends and only writes them to the debug
        /// log; nothing is stored or returned.
        /// </summary>
        public void CalcDerivatives()
        {
            double startDerivativeX = 3.0 * (this.GetStartControl().X - this.Start.X);
            double startDerivativeY = 3.0 * (this.GetStartControl().Y - this.Start.Y);
            double endDerivativeX = 3.0 * (this.GetEndControl().X - this.End.X);
            double endDerivativeY = 3.0 * (this.GetEndControl().Y - this.End.Y);
            // Second derivative at t = 0 is 6 × (start − 2·startControl + endControl); the end
            // value below uses the same pattern shifted one point along.
            double startSecondX = 6.0 * this.Start.X - 12.0 * this.GetStartControl().X + 6.0 * this.GetEndControl().X;
            double startSecondY = 6.0 * this.Start.Y - 12.0 * this.GetStartControl().Y + 6.0 * this.GetEndControl().Y;
            double endSecondX = 6.0 * this.GetStartControl().X - 12.0 * this.GetEndControl().X + 6.0 * this.End.X;
            double endSecondY = 6.0 * this.GetStartControl().Y - 12.0 * this.GetEndControl().Y + 6.0 * this.End.Y;

            Logger.Log(ResourceStrings.xhw(134624), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 166);
            Logger.Log(ResourceStrings.xhw(134884) + this.Start.ToString(), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 167);
            Logger.Log(ResourceStrings.xhw(134904) + this.GetStartControl().ToString(), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 168);
            Logger.Log(ResourceStrings.xhw(134930) + this.GetEndControl().ToString(), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 169);
            Logger.Log(ResourceStrings.xhw(134956) + this.End.ToString(), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 170);
            Logger.Log(string.Format(ResourceStrings.xhw(134972), new PointD(startDerivativeX, startDerivativeY)), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 171);
            Logger.Log(string.Format(ResourceStrings.xhw(135008), new PointD(endDerivativeX, endDerivativeY)), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 172);
            Logger.Log(string.Format(ResourceStrings.xhw(135040), new PointD(startSecondX, startSecondY)), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 173);
            Logger.Log(string.Format(ResourceStrings.xhw(135076), new PointD(endSecondX, endSecondY)), CursorOptions.General, Logger.LogLevel.DebugInformation, ResourceStrings.xhw(134664), ResourceStrings.xhw(134850), 174);
        }

        /// <summary>
        /// Converts the four points to power-basis coefficients so x(t) = ax t³ + bx t² + cx t +
        /// dx. For start (0,0), controls (1,0) and (2,0), end (3,0): ax = 0 + 3 − 6 + 3 = 0, bx = 0
        /// − 6 + 6 = 0, cx = 3, dx = 0, so x(t) = 3t, a straight uniform line.
        /// </summary>
        private void UpdateCoefficients()
        {
            this.ax = -this.start.X + 3.0 * this.startControl.X - 3.0 * this.endControl.X + this.end.X;
            this.ay = -this.start.Y + 3.0 * this.startControl.Y - 3.0 * this.endControl.Y + this.end.Y;
            this.bx = 3.0 * this.start.X - 6.0 * this.startControl.X + 3.0 * this.endControl.X;
            this.by = 3.0 * this.start.Y - 6.0 * this.startControl.Y + 3.0 * this.endControl.Y;
            this.cx = -3.0 * this.start.X + 3.0 * this.startControl.X;
            this.cy = -3.0 * this.start.Y + 3.0 * this.startControl.Y;
            this.dx = this.start.X;
            this.dy = this.start.Y;
            this.coefficientsValid = true;
        }

        /// <summary>
        /// Evaluates the Bernstein form straight from the points, so it never depends on the
        /// coefficient cache. At time 0.5 the weights are 1/8, 3/8, 3/8, 1/8; values outside 0..1
        /// extrapolate along the same polynomial.
        /// </summary>
        public PointD PointAt(double time)
        {
            double time2 = time * time;
            double time3 = time2 * time;
            double inverse = 1.0 - time;
            double inverse2 = inverse * inverse;
            double inverse3 = inverse2 * inverse;
            return new PointD(
                inverse3 * this.start.X + 3.0 * inverse2 * time * this.startControl.X + 3.0 * inverse * time2 * this.endControl.X + time3 * this.end.X,
                inverse3 * this.start.Y + 3.0 * inverse2 * time * this.startControl.Y + 3.0 * inverse * time2 * this.endControl.Y + time3 * this.end.Y);
        }

        public PointD DerivativeAt(double time)
        {
            if (!this.coefficientsValid)
            {
                this.UpdateCoefficients();
            }
            // This evaluates c + 2*b*t + 3*a*t^2 with cached coefficients, refreshed first if
            // a setter cleared them.
            double x = this.cx;
            double y = this.cy;
            // power holds t on the first pass and t² after the multiply below.
            double power = time;
            x += 2.0 * power * this.bx;
            y += 2.0 * power * this.by;
            power *= time;
            x += 3.0 * power * this.ax;
            y += 3.0 * power * this.ay;
            return new PointD(x, y);
        }

        /// <summary>
        /// Fills numSegments points, evenly spaced in t from 0 to 1 inclusive, by forward
        /// differencing. With numSegments = 4 the step is 1/3 and the points lie at t = 0, 1/3, 2/3
        /// and 1.
        /// </summary>
        public void SampleCurve(int numSegments, out double[] px, out double[] py)
        {
            if (!this.coefficientsValid)
            {
                this.UpdateCoefficients();
            }
            px = new double[numSegments];
            py = new double[numSegments];
            double x = this.dx;
            double y = this.dy;
            // Dividing by numSegments − 1 makes the last sample land on t = 1, because the loop
            // takes numSegments − 1 steps from t = 0.
            double step = 1.0 / (numSegments - 1);
            double step2 = step * step;
            double step3 = step2 * step;
            // First difference p(h) − p(0) for step h; the second difference starts at 6a h³ + 2b
            // h², and the third, 6a h³, stays constant for a cubic.
            double firstX = this.ax * step3 + this.bx * step2 + this.cx * step;
            double firstY = this.ay * step3 + this.by * step2 + this.cy * step;
            double secondX = 6.0 * this.ax * step3 + 2.0 * this.bx * step2;
            double secondY = 6.0 * this.ay * step3 + 2.0 * this.by * step2;
            double thirdX = 6.0 * this.ax * step3;
            double thirdY = 6.0 * this.ay * step3;
            px[0] = x;
            py[0] = y;
            for (int i = 1; i <= numSegments - 1; i++)
            {
                // Each pass adds the current first difference and then advances the first and
                // second differences, so every point costs three additions per axis; rounding
                // error accumulates over many steps.
                x += firstX;
                y += firstY;
                firstX += secondX;
                firstY += secondY;
                secondX += thirdX;
                secondY += thirdY;
                px[i] = x;
                py[i] = y;
            }
        }

        /// <summary>
        /// Splits at time by de Casteljau's construction: interpolate each neighbouring pair of
        /// points, then the pairs of those results, ending at the curve point itself. At time 0.5
        /// with points (0,0), (0,2), (2,2), (2,0) the split point is (1,1.5), and the two halves
        /// meet there.
        /// </summary>
        public void Split(double time, out CubicBezier segmentA, out CubicBezier segmentB)
        {
            PointD splitPoint = this.PointAt(time);
            PointD startMid = new PointD((1.0 - time) * this.start.X + time * this.startControl.X, (1.0 - time) * this.start.Y + time * this.startControl.Y);
            PointD endMid = new PointD((1.0 - time) * this.endControl.X + time * this.end.X, (1.0 - time) * this.endControl.Y + time * this.end.Y);
            PointD controlMid = new PointD((1.0 - time) * this.startControl.X + time * this.endControl.X, (1.0 - time) * this.startControl.Y + time * this.endControl.Y);
            PointD firstControl = new PointD((1.0 - time) * startMid.X + time * controlMid.X, (1.0 - time) * startMid.Y + time * controlMid.Y);
            PointD secondControl = new PointD((1.0 - time) * controlMid.X + time * endMid.X, (1.0 - time) * controlMid.Y + time * endMid.Y);
            // The first half keeps the original start and the second keeps the original end, so
            // the pieces together trace the whole curve; both halves get new IDs.
            segmentA = new CubicBezier(this.start, startMid, firstControl, splitPoint);
            segmentB = new CubicBezier(splitPoint, secondControl, endMid, this.end);
        }

        /// <summary>
        /// Builds the box around the four defining points, not around the curve itself; by the
        /// convex hull property it always contains the curve but can be larger when the controls
        /// stick out.
        /// </summary>
        private DoubleRectangle ComputeBounds()
        {
            BoundsAccumulator accumulator = new BoundsAccumulator();
            accumulator.Include(in this.start);
            accumulator.Include(in this.startControl);
            accumulator.Include(in this.endControl);
            accumulator.Include(in this.end);
            // The flag is set before returning, and GetBounds stores the result into bounds, so
            // the two must stay paired.
            this.boundsValid = true;
            return accumulator.Bounds();
        }

        public DoubleRectangle GetBounds()
        {
            if (this.boundsValid)
            {
                return this.bounds;
            }
            this.bounds = this.ComputeBounds();
            return this.bounds;
        }

        /// <summary>
        /// Projects both control points onto the start–end segment and returns true only when both
        /// Item1 values lie in 0..1 and both Item2 magnitudes are below 1.
        /// </summary>
        public bool IsInsideUnitSquare()
        {
            LineSegment segment = new LineSegment(this.start, this.end);
            ValueTuple<double, double> startProjection = segment.ProjectOntoSegment(in this.startControl);
            ValueTuple<double, double> endProjection = segment.ProjectOntoSegment(in this.endControl);
            // Written as a negated greater-or-equal, so a NaN Item1 also returns false.
            if (!(startProjection.Item1 >= 0.0))
            {
                return false;
            }
            if (startProjection.Item1 <= 1.0
                && endProjection.Item1 >= 0.0
                && endProjection.Item1 <= 1.0
                && Math.Abs(startProjection.Item2) < 1.0)
            {
                return Math.Abs(endProjection.Item2) < 1.0;
            }
            return false;
        }

        /// <summary>
        /// Sums straight chords between iterations evenly spaced samples from t = 0 to 1; with
        /// iterations = 3 it adds the chords to t = 0.5 and t = 1. An iterations value of 1 or less
        /// runs no loop and returns 0.
        /// </summary>
        public double ApproximateLength(int iterations)
        {
            double length = 0.0;
            PointD previous = this.start;
            for (int i = 1; i < iterations; i++)
            {
                double time = (double)i / (double)(iterations - 1);
                PointD current = this.PointAt(time);
                double deltaX = current.X - previous.X;
                double deltaY = current.Y - previous.Y;
                length += Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                previous = current;
            }
            return length;
        }

        /// <summary>
        /// Measures the curve from t = 0 to endTime with chords over forward-differenced samples;
        /// more samples give a length closer to the true arc length from below.
        /// </summary>
        public double MeasureLength(double endTime)
        {
            // Roughly 50 samples per unit of t, truncated, with at least 10: endTime 1.0 gives 50
            // samples and 49 chords, while endTime 0.1 gives 5, raised to 10.
            int segments = (int)(endTime * 50.0);
            if (segments < 10)
            {
                segments = 10;
            }
            if (!this.coefficientsValid)
            {
                this.UpdateCoefficients();
            }
            double length = 0.0;
            // Spacing by segments − 1 puts the final sample exactly at endTime, as in SampleCurve.
            double step = endTime / (segments - 1);
            double step2 = step * step;
            double step3 = step2 * step;
            double firstX = this.ax * step3 + this.bx * step2 + this.cx * step;
            double firstY = this.ay * step3 + this.by * step2 + this.cy * step;
            double secondX = 6.0 * this.ax * step3 + 2.0 * this.bx * step2;
            double secondY = 6.0 * this.ay * step3 + 2.0 * this.by * step2;
            double thirdX = 6.0 * this.ax * step3;
            double thirdY = 6.0 * this.ay * step3;
            double previousX = this.dx;
            double previousY = this.dy;
            double x = previousX;
            double y = previousY;
            for (int i = 1; i <= segments - 1; i++)
            {
                x += firstX;
                y += firstY;
                firstX += secondX;
                firstY += secondY;
                secondX += thirdX;
                secondY += thirdY;
                double deltaX = x - previousX;
                double deltaY = y - previousY;
                length += Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                previousX = x;
                previousY = y;
            }
            return length;
        }

        private string GetDebuggerDisplay()
        {
            // Calls MeasureLength, so showing the curve in a debugger can rebuild the coefficient
            // cache.
            return string.Format(ResourceStrings.xhw(135108), this.id, this.MeasureLength(1.0), this.Start);
        }

        private readonly int id;

        private PointD start;

        private PointD end;

        private PointD startControl;

        private PointD endControl;

        /// <summary>
        /// Starts false, so the first reader of the coefficients builds them.
        /// </summary>
        private bool coefficientsValid;

        private bool boundsValid;

        /// <summary>
        /// Valid only while boundsValid is true.
        /// </summary>
        private DoubleRectangle bounds;

        /// <summary>
        /// ax through dy are the power-basis coefficients set by UpdateCoefficients and read only
        /// while coefficientsValid is true.
        /// </summary>
        private double ax;

        private double ay;

        private double bx;

        private double by;

        private double cx;

        private double cy;

        private double dx;

        private double dy;

        /// <summary>
        /// Shared by all instances; read and incremented in the point constructor to hand out IDs.
        /// </summary>
        private static int nextId;
    }
}
