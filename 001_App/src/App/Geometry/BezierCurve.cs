/*
 * Models a cubic Bezier curve by its two end points and two control points, and evaluates, splits,
 * bounds and measures it. Points are computed either directly in Bernstein form (PointAt, SplitAt,
 * PolylineLength) or from power-basis coefficients that ComputeCoefficients fills on first use.
 * ArcLength and SampleCurvature walk those coefficients by forward differences, using additions
 * only inside the loop. Every setter of a point clears both the coefficient and bounds caches, so
 * the next read recomputes them. SplitAt keeps the level and maps each half's startT and endT into
 * the parent's range, so repeated splits still record where each piece lies on the first curve.
 */
using System;
using System.Diagnostics;
using Bootstrap;
using Geometry.Vectors;
using Geometry10;
using Geometry11;
using Geometry5;
using Resources3;
using Spatial2;

namespace App.Geometry
{
    /// <summary>
    /// The debugger text comes from GetDebuggerDisplay, which runs a full ArcLength(1.0) each time
    /// it is shown.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class BezierCurve
    {
        /// <summary>
        /// Taken from the static counter nextId at construction, so instances are numbered in
        /// creation order starting from 0.
        /// </summary>
        private readonly int id;

        /// <summary>
        /// Copied unchanged to both halves by SplitAt; the shown code changes it only through
        /// SetLevel.
        /// </summary>
        private int level;

        /// <summary>
        /// With endT, the parameter range this piece covers on the curve it was split from; a newly
        /// constructed curve covers 0 to 1.
        /// </summary>
        private double startT;

        private double endT;

        private double length;

        private double tolerance;

        private PointD start;

        private PointD end;

        private PointD startControl;

        private PointD endControl;

        /// <summary>
        /// True once ComputeCoefficients has run for the current points; each point setter clears
        /// it.
        /// </summary>
        private bool coefficientsValid;

        /// <summary>
        /// Guards the cached bounds rectangle the same way coefficientsValid guards the
        /// coefficients.
        /// </summary>
        private bool boundsValid;

        private DoubleRectangle bounds;

        /// <summary>
        /// Power-basis form used here: position(t) = origin + linear*t + quadratic*t^2 + cubic*t^3.
        /// </summary>
        private double cubicX;

        private double cubicY;

        private double quadraticX;

        private double quadraticY;

        private double linearX;

        private double linearY;

        /// <summary>
        /// Set to the start point, the constant term of the power-basis polynomial.
        /// </summary>
        private double originX;

        private double originY;

        private static int nextId;

        public BezierCurve(PointD startPoint, PointD startControlPoint, PointD endControlPoint, PointD endPoint)
        {
            InitGuard.EnsureInitialized();
            id = nextId++;
            level = 0;
            // A new curve spans the full parameter range; tolerance keeps its default of 0.
            startT = 0.0;
            endT = 1.0;
            length = 0.0;
            start = startPoint;
            startControl = startControlPoint;
            endControl = endControlPoint;
            end = endPoint;
        }

        public int ID => id;

        public int GetLevel()
        {
            return level;
        }

        public void SetLevel(int value)
        {
            level = value;
        }

        public double GetStartT()
        {
            return startT;
        }

        public double GetEndT()
        {
            return endT;
        }

        public double GetLength()
        {
            return length;
        }

        public void SetLength(double value)
        {
            length = value;
        }

        public double GetTolerance()
        {
            return tolerance;
        }

        public void SetTolerance(double value)
        {
            tolerance = value;
        }

        public PointD Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
                // Both caches depend on every point, so any change forces a recompute on next use.
                coefficientsValid = false;
                boundsValid = false;
            }
        }

        public PointD End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
                coefficientsValid = false;
                boundsValid = false;
            }
        }

        public PointD GetStartControl()
        {
            return startControl;
        }

        public void SetStartControl(PointD value)
        {
            startControl = value;
            coefficientsValid = false;
            boundsValid = false;
        }

        public PointD GetEndControl()
        {
            return endControl;
        }

        public void SetEndControl(PointD value)
        {
            endControl = value;
            coefficientsValid = false;
            boundsValid = false;
        }

        public Vector2D GetStartTangent()
        {
            // The first derivative at t=0 is 3*(startControl-start); e.g. start (0,0) and control
            // (1,2) give (3,6).
            double x = 3.0 * (GetStartControl().X - Start.X);
            double y = 3.0 * (GetStartControl().Y - Start.Y);
            return new Vector2D(x, y);
        }

        public Vector2D GetNormalizedStartTangent()
        {
            double x = 3.0 * (GetStartControl().X - Start.X);
            double y = 3.0 * (GetStartControl().Y - Start.Y);
            // Same vector as GetStartTangent, passed through Perpendicular instead of being
            // returned directly.
            return new Vector2D(x, y).Perpendicular();
        }

        public Vector2D GetEndTangent()
        {
            // Computed as 3*(endControl-end), so it points from the end back toward the end
            // control.
            double x = 3.0 * (GetEndControl().X - End.X);
            double y = 3.0 * (GetEndControl().Y - End.Y);
            return new Vector2D(x, y);
        }

        public Vector2D GetNormalizedEndTangent()
        {
            double x = 3.0 * (GetEndControl().X - End.X);
            double y = 3.0 * (GetEndControl().Y - End.Y);
            return new Vector2D(x, y).Perpendicular();
        }

        public void CalcDerivatives()
        {
        }

        private void ComputeCoefficients()
        {
            // Expanding the Bernstein form gives these coefficients; e.g. x values 0,1,2,3 give
            // linear 3, quadratic 0, cubic 0, so x(t)=3t.
            linearX = -3.0 * start.X + 3.0 * startControl.X;
            coefficientsValid = true;
            linearY = -3.0 * start.Y + 3.0 * startControl.Y;
            quadraticX = 3.0 * start.X - 6.0 * startControl.X + 3.0 * endControl.X;
            quadraticY = 3.0 * start.Y - 6.0 * startControl.Y + 3.0 * endControl.Y;
            cubicX = -start.X + 3.0 * startControl.X - 3.0 * endControl.X + end.X;
            cubicY = -start.Y + 3.0 * startControl.Y - 3.0 * endControl.Y + end.Y;
            originX = start.X;
            originY = start.Y;
        }

        public PointD PointAt(double t)
        {
            double t2 = t * t;
            double t3 = t2 * t;
            double u = 1.0 - t;
            double u2 = u * u;
            double u3 = u2 * u;
            double x = u3 * start.X + 3.0 * u2 * t * startControl.X + 3.0 * u * t2 * endControl.X + t3 * end.X;
            double y = u3 * start.Y + 3.0 * u2 * t * startControl.Y + 3.0 * u * t2 * endControl.Y + t3 * end.Y;
            return new PointD(x, y);
        }

        public PointD DerivativeAt(double t)
        {
            // Evaluates the same polynomial as PointAt, but in power form from the cached
            // coefficients.
            if (!coefficientsValid)
            {
                ComputeCoefficients();
            }
            double x = originX;
            double y = originY;
            // power becomes t, then t^2, then t^3 across the three additions.
            double power = t;
            x += power * linearX;
            y += power * linearY;
            power *= t;
            x += power * quadraticX;
            y += power * quadraticY;
            power *= t;
            x += power * cubicX;
            y += power * cubicY;
            return new PointD(x, y);
        }

        public void SampleCurvature(int count, out double[] xs, out double[] ys)
        {
            if (!coefficientsValid)
            {
                ComputeCoefficients();
            }
            // count must be at least 1 because xs[0] is always written; with count 1 the step is
            // infinite but the loop body never runs.
            xs = new double[count];
            ys = new double[count];
            double x = originX;
            double y = originY;
            // Samples count points evenly spaced in t from 0 to 1 inclusive.
            double step = 1.0 / (double)(count - 1);
            double step2 = step * step;
            double step3 = step2 * step;
            // For a cubic with step h the first difference at 0 is c*h^3+b*h^2+a*h, the second
            // 6c*h^3+2b*h^2, and the third is constant at 6c*h^3.
            double deltaX = cubicX * step3 + quadraticX * step2 + linearX * step;
            double deltaY = cubicY * step3 + quadraticY * step2 + linearY * step;
            double delta2X = 6.0 * cubicX * step3 + 2.0 * quadraticX * step2;
            double delta2Y = 6.0 * cubicY * step3 + 2.0 * quadraticY * step2;
            double delta3X = 6.0 * cubicX * step3;
            double delta3Y = 6.0 * cubicY * step3;
            xs[0] = x;
            ys[0] = y;
            for (int i = 1; i <= count - 1; i++)
            {
                x += deltaX;
                y += deltaY;
                // Each difference is advanced only after it has been added, so the lower one
                // always receives the higher one's old value.
                deltaX += delta2X;
                deltaY += delta2Y;
                delta2X += delta3X;
                delta2Y += delta3Y;
                xs[i] = x;
                ys[i] = y;
            }
        }

        public void SplitAt(double t, out BezierCurve left, out BezierCurve right)
        {
            // De Casteljau subdivision: p01, p12 and p23 interpolate neighbouring points at t,
            // p012 and p123 interpolate those, and the split point closes the pyramid.
            double u = 1.0 - t;
            PointD split = PointAt(t);
            PointD p01 = new PointD(u * start.X + t * startControl.X, u * start.Y + t * startControl.Y);
            PointD p23 = new PointD(u * endControl.X + t * end.X, u * endControl.Y + t * end.Y);
            PointD p12 = new PointD(u * startControl.X + t * endControl.X, u * startControl.Y + t * endControl.Y);
            PointD p012 = new PointD(u * p01.X + t * p12.X, u * p01.Y + t * p12.Y);
            PointD p123 = new PointD(u * p12.X + t * p23.X, u * p12.Y + t * p23.Y);
            // Children are new instances, so they get fresh IDs and empty caches.
            BezierCurve first = new BezierCurve(start, p01, p012, split);
            BezierCurve second = new BezierCurve(split, p123, p23, end);
            first.level = level;
            second.level = level;
            first.startT = startT;
            // Maps the local t into the parent's range; e.g. a parent covering 0.5..1 split at
            // t=0.5 gives halves 0.5..0.75 and 0.75..1.
            first.endT = u * startT + t * endT;
            second.startT = first.endT;
            second.endT = endT;
            left = first;
            right = second;
        }

        private DoubleRectangle ComputeBounds()
        {
            // A Bezier curve lies inside the convex hull of its four points, so their box contains
            // it, though it may be larger than the tight bounds.
            BoundsAccumulator accumulator = new BoundsAccumulator();
            accumulator.Include(start);
            accumulator.Include(startControl);
            accumulator.Include(endControl);
            accumulator.Include(end);
            boundsValid = true;
            return FinishBounds(accumulator);
        }

        public DoubleRectangle GetBounds()
        {
            if (!boundsValid)
            {
                // Kept until a point setter clears boundsValid.
                bounds = ComputeBounds();
            }
            return bounds;
        }

        /// <summary>
        /// Projects each control point onto the start-end segment and returns true only when both
        /// projections have a first value in [0,1] and a second value of magnitude below 1.
        /// </summary>
        public bool IntersectsLine()
        {
            (double, double) first = new LineSegment(start, end).ProjectOntoSegment(startControl);
            (double, double) second = new LineSegment(start, end).ProjectOntoSegment(endControl);
            return first.Item1 >= 0.0 && first.Item1 <= 1.0 && AbsValue(first.Item2) < 1.0 && second.Item1 >= 0.0 && second.Item1 <= 1.0 && AbsValue(second.Item2) < 1.0;
        }

        public double PolylineLength(int count)
        {
            // Sums chord lengths between count points evenly spaced in t; count of 1 or less
            // returns 0, and count 2 returns the straight distance from start to end.
            double total = 0.0;
            PointD previous = Start;
            int i = 1;
            while (true)
            {
                if (i >= count)
                {
                    break;
                }
                double t = (double)i / (double)(count - 1);
                PointD point = PointAt(t);
                double deltaX = point.X - previous.X;
                double deltaY = point.Y - previous.Y;
                total += Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                previous = point;
                i++;
            }
            return total;
        }

        public double ArcLength(double t)
        {
            // About 50 steps per unit of t, never fewer than 10; e.g. t=1 gives 50 points with
            // step 1/49, and t=0.1 gives 5, raised to 10.
            int steps = (int)(t * 50.0);
            if (steps < 10)
            {
                steps = 10;
            }
            if (!coefficientsValid)
            {
                ComputeCoefficients();
            }
            double result = 0.0;
            // The step spans 0..t, so the last sampled point lands at parameter t.
            double step = t / (double)(steps - 1);
            double step3 = step * step * step;
            double step2 = step * step;
            double deltaX = cubicX * step3 + quadraticX * step2 + linearX * step;
            double deltaY = cubicY * step3 + quadraticY * step2 + linearY * step;
            double delta2X = 6.0 * cubicX * step3 + 2.0 * quadraticX * step2;
            double delta2Y = 6.0 * cubicY * step3 + 2.0 * quadraticY * step2;
            double delta3X = 6.0 * cubicX * step3;
            double delta3Y = 6.0 * cubicY * step3;
            double previousX = originX;
            double previousY = originY;
            double x = previousX;
            double y = previousY;
            for (int i = 1; i <= steps - 1; i++)
            {
                x += deltaX;
                y += deltaY;
                deltaX += delta2X;
                deltaY += delta2Y;
                delta2X += delta3X;
                delta2Y += delta3Y;
                double segmentX = x - previousX;
                double segmentY = y - previousY;
                // A sum of chords never exceeds the true arc length and approaches it as steps
                // grow.
                result += SquareRoot(segmentX * segmentX + segmentY * segmentY);
                previousX = x;
                previousY = y;
            }
            return result;
        }

        private string GetDebuggerDisplay()
        {
            // Formats the resource text with the id, level, whole-curve arc length and start
            // point.
            return (string)FormatString(LoadResource(100078), new object[] { id, level, ArcLength(1.0), Start });
        }

        static BezierCurve()
        {
            // Runs before the first use of the class, ahead of any constructor call.
            InitializeStatics();
        }

        internal static DoubleRectangle FinishBounds(object accumulator)
        {
            // Any argument that is not a BoundsAccumulator throws InvalidCastException here.
            return ((BoundsAccumulator)accumulator).Bounds();
        }

        internal static double AbsValue(double value)
        {
            return Math.Abs(value);
        }

        internal static double SquareRoot(double value)
        {
            return Math.Sqrt(value);
        }

        internal static object LoadResource(int key)
        {
            return ResourceStrings.xhw(key);
        }

        internal static object FormatString(object format, object args)
        {
            // format must be a string and args an object array, or the casts throw.
            return string.Format((string)format, (object[])args);
        }

        internal static void InitializeStatics()
        {
            ResourceStrings.xhr();
        }
    }
}
