/*
 * Gives a Line a travel direction by recording whether x or y grows along it, and uses that to
 * orient its direction vector, build segments along it, compare two lines' directions and order
 * points. The constructor requires exactly one of the two flags, and each method branches on
 * whichever flag is set. ParallelThrough carries the flags over to the new line.
 */
using System;
using App.Geometry2;
using Geometry.Vectors;
using Geometry10;
using Geometry5;

namespace App.Geometry.Bounded
{
    /// <summary>
    /// Represents a straight line with a direction along it.
    /// </summary>
    public class BoundedLine : Line
    {
        /// <summary>
        /// True means that coordinate grows along the direction, false means it shrinks.
        /// </summary>
        private readonly bool? increasingX;
        private readonly bool? increasingY;

        public BoundedLine(Line a, bool? b, bool? c) : base(a)
        {
            if (!c.HasValue && !b.HasValue)
            {
                throw new ArgumentException();
            }

            if (c.HasValue && b.HasValue)
            {
                throw new ArgumentException();
            }

            increasingX = b;
            increasingY = c;
        }

        public Vector2D OrientedDirection()
        {
            if (increasingX.HasValue)
            {
                // (B, -A) and (-B, A) both lie along the line, and the XOR picks the one whose
                // x-component has the requested sign; for example, (0.707, -0.707) with
                // increasingX true gives (0.707, 0.707).
                if (increasingX.Value ^ (CoefficientB > 0))
                {
                    return new Vector2D(-CoefficientB, +CoefficientA);
                }

                return new Vector2D(+CoefficientB, -CoefficientA);
            }

            if (!increasingY.HasValue)
            {
                throw new InvalidOperationException();
            }

            // The y-components of those two vectors are -A and A, so the same test runs on A.
            if (increasingY.Value ^ (CoefficientA > 0))
            {
                return new Vector2D(+CoefficientB, -CoefficientA);
            }

            return new Vector2D(-CoefficientB, +CoefficientA);
        }

        /// <summary>
        /// Get parallel line passing through a given point.
        /// </summary>
        public override Line ParallelThrough(in PointD point)
        {
            return new BoundedLine(base.ParallelThrough(in point), increasingX, increasingY);
        }

        /// <summary>
        /// Create a segment of the given length starting at a given point along the line's direction.
        /// </summary>
        public LineSegment SegmentFrom(in PointD startPoint, double a)
        {
            var b = OrientedDirection();
            // The scaled vector has length |a| only when (A, B) has unit length, as the
            // normalizing Line constructors give.
            var c = new Vector2D(b.GetX() * a, b.GetY() * a);
            return new LineSegment(startPoint, c);
        }

        /// <summary>
        /// Get dot product based on two normalized Axis vectors.
        /// </summary>
        public double DotWith(BoundedLine a)
        {
            var b = OrientedDirection();
            var c = a.OrientedDirection();
            // Both vectors are oriented, so the sign shows whether the two directions lie within
            // 90 degrees of each other.
            var value = Line.DotProduct(b, c);
            return value;
        }

        /// <summary>
        /// Compare the order of two points along the line's direction.
        /// </summary>
        public int CompareOrder(in PointD point1, in PointD point2)
        {
            if (increasingX.HasValue)
            {
                // Differences under 1e-13 count as equal, and 1 means point1 comes later along the
                // direction; with increasingX false, X values 3 and 1 give -1.
                if (AbsValue2(point1.X - point2.X) < 1e-13)
                {
                    return 0;
                }

                if (point1.X > point2.X)
                {
                    return increasingX.Value ? 1 : -1;
                }

                if (point1.X < point2.X)
                {
                    return increasingX.Value ? -1 : 1;
                }

                // Reached only for NaN coordinates, where every comparison is false.
                return 0;
            }

            if (!increasingY.HasValue)
            {
                throw new InvalidOperationException();
            }

            if (AbsValue2(point1.Y - point2.Y) < 1e-13)
            {
                return 0;
            }

            if (point1.Y > point2.Y)
            {
                return increasingY.Value ? 1 : -1;
            }

            if (point1.Y < point2.Y)
            {
                return increasingY.Value ? -1 : 1;
            }

            return 0;
        }

        internal static double AbsValue2(double a)
        {
            return Math.Abs(a);
        }
    }
}
