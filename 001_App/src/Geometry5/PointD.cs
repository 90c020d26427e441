/*
 * Immutable point with double coordinates, with conversions to and from System.Drawing points,
 * transforms that return new points, and arithmetic with Vector2D. It has two kinds of equality:
 * the == and != operators use a fixed 1e-10 tolerance, while Equals and GetHashCode compare exact
 * values. So two nearly equal points can satisfy == yet differ under Equals, and hashed
 * collections follow Equals. IsWithin and AreClose offer an inclusive per-axis test with a
 * caller-chosen delta.
 */
using System;
using System.Drawing;
using Geometry.Vectors;

namespace Geometry5
{
    /// <summary>
    /// Represents a point in two-dimensional coordinate system, where the X and Y properties are represented as doubles.
    /// </summary>
    public readonly struct PointD : IEquatable<PointD>
    {
        private readonly double xValue;

        private readonly double yValue;

        public PointD(double x, double y)
        {
            xValue = x;
            yValue = y;
        }

        public PointD(PointF point)
        {
            xValue = point.X;
            yValue = point.Y;
        }

        public PointD(Point point)
        {
            xValue = point.X;
            yValue = point.Y;
        }

        public double X => xValue;
        public double Y => yValue;

       
        public double DistanceTo(in PointD otherPointD)
        {
            var deltaX = xValue - otherPointD.xValue;
            var deltaY = yValue - otherPointD.yValue;

            // Euclidean distance; e.g. (0,0) to (3,4) gives 5.
            return Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));
        }


        public PointD Rotate(in PointD rotateOrigin, double angle)
        {
            var cos = Math.Cos(angle);
            var sin = Math.Sin(angle);

            // Shifts the point so rotateOrigin becomes the origin, rotates by angle in radians,
            // then shifts back; e.g. (1,0) about (0,0) by π/2 gives about (0,1).
            var x = (xValue - rotateOrigin.X) * cos - (yValue - rotateOrigin.Y) * sin + rotateOrigin.X;
            var y = (xValue - rotateOrigin.X) * sin + (yValue - rotateOrigin.Y) * cos + rotateOrigin.Y;

            return new PointD(x, y);
        }

        public PointD ScaleAround(in Vector2D scaleFactors, in PointD scaleOrigin)
        {
            // Scales each axis's offset from scaleOrigin separately; e.g. (3,1) around (1,1) with
            // factors (2,5) gives (5,1).
            var x = (xValue - scaleOrigin.X) * scaleFactors.GetX() + scaleOrigin.X;
            var y = (yValue - scaleOrigin.Y) * scaleFactors.GetY() + scaleOrigin.Y;
            return new PointD(x, y);
        }

        public static PointD Midpoint(PointD first, PointD second)
        {
            return new PointD((first.X + second.X) / 2, (first.Y + second.Y) / 2);
        }

        public static explicit operator Point(in PointD ptD)
        {
            // The int casts truncate toward zero, e.g. (2.7, -2.7) becomes (2, -2).
            return new Point((int)ptD.xValue, (int)ptD.yValue);
        }

        public static explicit operator PointF(in PointD ptD)
        {
            // Narrowing to float can drop precision, which is why this conversion is explicit.
            return new PointF((float)ptD.xValue, (float)ptD.yValue);
        }

        /// <summary>
        /// Implicit because every float and int value converts to double exactly.
        /// </summary>
        public static implicit operator PointD(PointF point)
        {
            return new PointD(point.X, point.Y);
        }

        public static implicit operator PointD(Point point)
        {
            return new PointD(point.X, point.Y);
        }


        public static PointD operator +(in PointD point, in Vector2D vector)
        {
            return new PointD(point.xValue + vector.GetX(), point.yValue + vector.GetY());
        }

        public static PointD operator -(in PointD point, in Vector2D vector)
        {
            return new PointD(point.xValue - vector.GetX(), point.yValue - vector.GetY());
        }

        /// <summary>
        /// Subtracting points gives the vector that leads from point2 to point1.
        /// </summary>
        public static Vector2D operator -(in PointD point1, in PointD point2)
        {
            return new Vector2D(point1.xValue - point2.xValue, point1.yValue - point2.yValue);
        }

        public bool IsOnXAxis()
        {
            // True only when both coordinates are exactly zero.
            return this.xValue == 0d && this.yValue == 0d;
        }

        public double CrossProduct(in PointD otherPointD)
        {
            // Z component of the cross product, treating both points as vectors from the origin;
            // e.g. (1,0) with (0,1) gives 1, and swapping them gives -1.
            return this.xValue * otherPointD.yValue - this.yValue * otherPointD.xValue;
        }

        public static bool operator ==(in PointD lhs, in PointD rhs)
        {
            return Math.Abs(lhs.xValue - rhs.xValue) < 1e-10 && Math.Abs(lhs.yValue - rhs.yValue) < 1e-10;
        }
        public static bool operator !=(in PointD lhs, in PointD rhs)
        {
            return Math.Abs(lhs.xValue - rhs.xValue) > 1e-10 || Math.Abs(lhs.yValue - rhs.yValue) > 1e-10;
        }

        public bool Equals(PointD other)
        {
            // Exact comparison; double.Equals treats NaN as equal to NaN, which keeps it
            // consistent with GetHashCode.
            return this.xValue.Equals(other.xValue) && this.yValue.Equals(other.yValue);
        }

        public override bool Equals(object obj)
        {
            return (obj is PointD other) && this.Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var xHash = this.xValue.GetHashCode();
                var yHash = this.yValue.GetHashCode();

                // Mixes the two hashes so that swapping x and y usually changes the result;
                // unchecked lets the multiplication wrap instead of throwing.
                return (xHash * 397) ^ yHash;
            }
        }

        public bool IsWithin(in PointD otherPoint, double delta)
        {
            // Inclusive per-axis box test rather than distance; e.g. (0,0) and (0.1,0.1) with
            // delta 0.1 pass although they are about 0.141 apart.
            if (Math.Abs(this.xValue - otherPoint.xValue) <= delta && Math.Abs(this.yValue - otherPoint.yValue) <= delta) return true;
            return false;

        }

        public static bool AreClose(in PointD firstPoint, in PointD secondPoint, double delta)
        {
            if (Math.Abs(firstPoint.xValue - secondPoint.xValue) <= delta && Math.Abs(firstPoint.yValue - secondPoint.yValue) <= delta) return true;
            return false;
        }
        public Vector2D VectorTo(in PointD point) => new Vector2D(this, point);

        /// <summary>
        /// string.Format without a provider formats the numbers with the current culture.
        /// </summary>
        public override string ToString() => string.Format("{0}, {1}", this.X, this.Y);

    }
}
