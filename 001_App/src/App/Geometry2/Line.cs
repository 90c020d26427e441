/*
 * Models a line as Ax + By + C = 0 and builds it from coefficients, two points, a segment or a
 * least-squares fit. It then evaluates, clips, intersects, measures distance, projects and picks a
 * bisector. Constructors that take raw numbers or points scale the coefficients so (A, B) has unit
 * length, and the distance, projection and clipping formulas rely on that. The copy constructor
 * and ParallelThrough reuse already scaled values through the protected constructor. Degenerate
 * input shows up as NaN or infinity, which several methods turn into null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Geometry.Vectors;
using Geometry10;
using Geometry5;

namespace App.Geometry2
{
    /// <summary>
    /// This class represents a linear function in the form ax + by + c = 0
    /// </summary>
    public partial class Line
    {
        protected readonly double CoefficientA; //a
        protected readonly double CoefficientB; //b
        protected readonly double CoefficientC; //c

        /// <summary>
        /// Explicit constructor
        /// </summary>
        public Line(double a, double b, double c) : this(a, b, c, false)
        {
        }

        /// <summary>
        /// With e false, every value is multiplied by InverseNorm(a, b): Line(3, 4, 10) stores
        /// (0.6, 0.8, 2), Line(-3, 4, 10) stores (0.6, -0.8, -2), and a = b = 0 leaves A and B NaN.
        /// </summary>
        protected Line(double a, double b, double c, bool e)
        {
            double d = default;
            if (e)
            {
                CoefficientA = a;
                CoefficientB = b;
                CoefficientC = c;
            }
            else
            {
                d = InverseNormOf(a, b);
                CoefficientA = a * d;
                CoefficientB = b * d;
                CoefficientC = c * d;
            }
        }

        /// <summary>
        /// Constructor for a lineSegment that passes through two points.
        /// </summary>
        public Line(PointD a, PointD b)
        {
            double c = a.X;
            double k = a.Y;
            double i = b.X;
            double l = b.Y;
            // (y1 - y2, x2 - x1) is perpendicular to the segment, and p makes the first point
            // satisfy the equation before everything is scaled by s; (0, 0) and (2, 2) give
            // (0.707, -0.707, 0), while identical points give NaN for A and B.
            double o = i - c;
            double e = k - l;
            double s = InverseNorm(e, o);
            double p = c * (l - k) - k * (i - c);
            double r = o * s;
            double q = e * s;
            CoefficientA = q;
            CoefficientB = r;
            CoefficientC = p * s;
        }

        /// <summary>
        /// Constructor for the line through a segment's two end-points.
        /// </summary>
        public Line(LineSegment a) : this(a.Start, a.End)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public Line(Line a) : this(a.CoefficientA, a.CoefficientB, a.CoefficientC, true)
        {
        }

        /// <summary>
        /// Fits y = t x + h by least squares: points (0, 1) and (2, 5) give sums 4 and 2, so t = 2
        /// and h = 3 - 2 = 1. Empty input throws.
        /// </summary>
        public static Line FromPoints(IEnumerable<PointD> a)
        {
            var c = a.ToList();
            if (!c.Any())
            {
                throw new ArgumentException("No input points");
            }

            var d = c.Average(p => p.X);
            var b = c.Average(p => p.Y);

            var e = c.Aggregate(0d, (total, point) => total + ((point.X - d) * (point.Y - b)));
            var f = c.Aggregate(0d, (total, point) => total + ((point.X - d) * (point.X - d)));
            // When every x equals the mean, both sums are 0 and t is NaN. In that case the line
            // through the first point with direction (0, 1) is returned.
            var t = e / f;
            if (double.IsNaN(t))
            {
                var g = new PointD(c[0].X, c[0].Y + 1);
                return new Line(c[0], g);
            }
            // An infinite slope means a vertical fit; Line(-1, 0, x0) normalizes to (1, 0, -x0),
            // which is the line x = x0.
            if (double.IsInfinity(t))
            {
                return new Line(-1, 0, c[0].X);
            }

            var h = b - t * d;
            if (double.IsInfinity(h))
            {
                return new Line(-1, 0, c[0].X);
            }

            return new Line(t, -1, h);
        }

        /// <summary>
        /// True if the lineSegment is not vertical
        /// </summary>
        public bool HasSlope()
        {
            // B = 0 makes the ratio infinite and A = B = 0 makes it NaN, and both cases give
            // false.
            return !(IsInfiniteValue(CoefficientA / CoefficientB) || IsNotANumber(CoefficientA / CoefficientB));
        }

        /// <summary>
        /// True if the lineSegment is not horizontal
        /// </summary>
        public bool HasInverseSlope()
        {
            return !(IsInfiniteValue(CoefficientB / CoefficientA) || IsNotANumber(CoefficientB / CoefficientA));
        }

        /// <summary>
        /// Line Segment gradient.
        /// </summary>
        public double Slope()
        {
            return -CoefficientA / CoefficientB;
        }

        /// <summary>
        /// True if the lineSegment is closer to horizontal than to vertical
        /// </summary>
        public bool IsShallow()
        {
            // NaN ratios make both this method and IsSteep false, while B = 0 counts as steep.
            return Math.Abs(CoefficientA / CoefficientB) < 1;
        }

        public bool IsSteep()
        {
            return AbsValue(CoefficientA / CoefficientB) >= 1;
        }

        /// <summary>
        /// True if all coefficients are finite and a and b are not both zero
        /// </summary>
        public bool IsVertical()
        {
            return !IsNotANumber(CoefficientA) && !IsInfiniteValue(CoefficientA) && !IsNotANumber(CoefficientB) && !IsInfiniteValue(CoefficientB) && !IsNotANumber(CoefficientC) && !IsInfiniteValue(CoefficientC) && (HasSlope() || HasInverseSlope());
        }

        public Vector2D Normal()
        {
            return new Vector2D(-CoefficientB, CoefficientA);
        }

        /// <summary>
        /// Calculate y value for given x value.
        /// </summary>
        public double YAt(double a)
        {
            // Divides by B, so a vertical line gives an infinity or NaN; XAt likewise divides by
            // A.
            return (-(CoefficientA / CoefficientB) * a) - (CoefficientC / CoefficientB);
        }

        /// <summary>
        /// Calculate x value for given y value.
        /// </summary>
        public double XAt(double a)
        {
            return (-(CoefficientB / CoefficientA) * a) - (CoefficientC / CoefficientA);
        }

        public LineSegment ClipToCircle(in PointD centrePoint, double a)
        {
            // The offset (B, -A) times a / 2 runs along the line, so for unit (A, B) the result
            // has length a and is centred on centrePoint, even when that point is off the line.
            // For example, y = 2 as (0, 1, -2) with centre (0, 2) and a = 4 gives (-2, 2) to (2,
            // 2).
            var lengthOver2 = a / 2;

            var xOffset = CoefficientB * lengthOver2;
            var yOffset = -CoefficientA * lengthOver2;

            var x = centrePoint.X - xOffset;
            var y = centrePoint.Y - yOffset;

            var x1 = centrePoint.X + xOffset;
            var y1 = centrePoint.Y + yOffset;

            if (IsInfiniteValue(y) || IsInfiniteValue(x) || IsNotANumber(y) || IsNotANumber(x) || IsInfiniteValue(y1) || IsInfiniteValue(x1) ||
                IsNotANumber(y1) || IsNotANumber(x1))
            {
                return null;
            }

            return new LineSegment(x, y, x1, y1);
        }

        public LineSegment ClipToRectangle(double a, double b)
        {
            // Treats a and b as x values, so a vertical line yields null.
            var c = YAt(a);
            var d = YAt(b);
            if (IsInfiniteValue(c) || IsNotANumber(c) || IsInfiniteValue(b) || IsNotANumber(b) || IsInfiniteValue(a) || IsNotANumber(a) || IsNotANumber(d) || IsInfiniteValue(d))
            {
                return null;
            }

            return new LineSegment(a, c, b, d);
        }

        public LineSegment ClipToBounds(double a, double b)
        {
            // Treats a and b as y values, so a horizontal line yields null.
            var c = XAt(a);
            var d = XAt(b);
            if (IsInfiniteValue(c) || IsInfiniteValue(d) || IsInfiniteValue(a) || IsInfiniteValue(b) || IsNotANumber(c) || IsNotANumber(d) || IsNotANumber(a) || IsNotANumber(b))
            {
                return null;
            }

            return new LineSegment(c, a, d, b);
        }

        /// <summary>
        /// For normalized inputs, a - b and a + b are the two angle bisectors; a non-Line argument
        /// throws InvalidCastException at the cast.
        /// </summary>
        public static Line Combine(object a, object b)
        {
            Line ab = new Line(((Line)a).CoefficientA - ((Line)b).CoefficientA, ((Line)a).CoefficientB - ((Line)b).CoefficientB, ((Line)a).CoefficientC - ((Line)b).CoefficientC);
            Line cd = new Line(((Line)a).CoefficientA + ((Line)b).CoefficientA, ((Line)a).CoefficientB + ((Line)b).CoefficientB, ((Line)a).CoefficientC + ((Line)b).CoefficientC);
            // Equal inputs make the difference all zero, which normalizes to NaN and fails
            // IsVertical, so the sum is returned.
            if (!ab.IsVertical())
            {
                return cd;
            }

            if (!cd.IsVertical())
            {
                return ab;
            }

            Vector2D e = ab.Normal();
            Vector2D f = cd.Normal();
            double kl = DotProduct(DirectionOf(a), e);
            double jh = DotProduct(DirectionOf(a), f);
            // Keeps the bisector at the wider angle from a, measured by absolute dot products of
            // along-line vectors. For y = 0 and x = 0 both values are 0.707, a tie, so cd (x + y =
            // 0) wins.
            if (AbsValue(kl) < AbsValue(jh))
            {
                return ab;
            }

            return cd;
        }

        public PointD? IntersectSegment(LineSegment a)
        {
            // A hit test with tolerances of 0.05 decides whether the crossing lies on the segment.
            var b = new Line(a);
            var c = b.IntersectLine(this);
            if (c.HasValue)
            {
                var d = a;
                var point = c.Value;
                if (d.HitTestRegion(point, 0.05, 0.05) != 0)
                {
                    return c.Value;
                }
            }

            return null;
        }

        public PointD? IntersectLine(Line a)
        {
            // Uses Cramer's rule for y; parallel lines make the denominator zero and give null.
            var y = ((CoefficientC * a.CoefficientA) - (a.CoefficientC * CoefficientA)) / ((a.CoefficientB * CoefficientA) - (CoefficientB * a.CoefficientA));
            if (double.IsInfinity(y) || double.IsNaN(y))
            {
                return null;
            }

            // x comes from the steeper line because XAt divides by A, which is larger there for
            // unit (A, B). For example, (0.707, -0.707, 0) and y = 2 give y = 2, then XAt(2) = 2.
            var thisAngle = Math.Abs(Slope());
            var otherAngle = Math.Abs(a.Slope());
            var x = thisAngle > otherAngle ? XAt(y) : a.XAt(y);
            if (double.IsInfinity(x) || double.IsNaN(x))
            {
                return null;
            }

            return new PointD(x, y);
        }

        public double? DistanceTo(in PointD point)
        {
            // This equals the Euclidean distance when (A, B) has unit length; y = 2 and point (5,
            // 7) give 5.
            var dist = Math.Abs(CoefficientA * point.X + CoefficientB * point.Y + CoefficientC);
            if (double.IsNaN(dist) || double.IsInfinity(dist))
            {
                return null;
            }

            return dist;
        }

        public Line PerpendicularThrough(in PointD point)
        {
            // (-B, A) is perpendicular to (A, B), the constant puts point on the result, and the
            // result is normalized.
            return new Line(-CoefficientB, CoefficientA, (CoefficientB * point.X) - (CoefficientA * point.Y));
        }

        public PointD ProjectPoint(in PointD point)
        {
            double c;
            // For unit (A, B), b is the y-coordinate of the foot of the perpendicular from point;
            // y = 2 and (5, 7) give b = 2.
            var b = -CoefficientB * CoefficientC - CoefficientA * (CoefficientB * point.X - CoefficientA * point.Y);
            // Near zero slope, A is near zero, so x is read from the perpendicular through point,
            // which also holds the foot; this gives 5 in the example.
            if (Math.Abs(Slope()) <= 0.001)
            {
                var lineFromPointEquation = PerpendicularThrough(point);
                c = lineFromPointEquation.XAt(b);
            }
            else
            {
                c = XAt(b);
            }

            return new PointD(c, b);
        }

        /// <summary>
        /// Get parallel line passing through a given point.
        /// </summary>
        public virtual Line ParallelThrough(in PointD point)
        {
            // A and B are unchanged, so the raw constructor skips rescaling, and C puts point on
            // the line.
            return new Line(CoefficientA, CoefficientB, -((CoefficientA * point.X) + (CoefficientB * point.Y)), true);
        }

        protected static double DotProduct(in Vector2D unitVector1, in Vector2D unitVector2)
        {
            return (unitVector1.GetX() * unitVector2.GetX()) + (unitVector1.GetY() * unitVector2.GetY());
        }

        /// <summary>
        /// Returns sign(a) / sqrt(a² + b²), so the scaled A is not negative. For a = 0 it returns 1
        /// / b, which makes B 1, or an infinity when b is 0 too.
        /// </summary>
        private static double InverseNorm(double a, double b)
        {
            var c = a * a + b * b;
            if (a == 0)
            {
                return 1 / b;
            }

            var e = a < 0 ? -1 : 1;
            return e / Math.Sqrt(c);
        }

        internal static double InverseNormOf(double a, double b)
        {
            return InverseNorm(a, b);
        }

        internal static bool IsInfiniteValue(double a)
        {
            return double.IsInfinity(a);
        }

        internal static bool IsNotANumber(double a)
        {
            return double.IsNaN(a);
        }

        internal static double AbsValue(double a)
        {
            return Math.Abs(a);
        }

        internal static Vector2D DirectionOf(object a)
        {
            return ((Line)a).Normal();
        }
    }
}
