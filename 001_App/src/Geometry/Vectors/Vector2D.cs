/*
 * Immutable two-dimensional vector in double precision, built from components, a SizeF, the offset
 * between two points or a radius and angle. Scale, Normalized and Perpendicular divide by the
 * current length, while the angle methods derive directions from Atan2 in radians, degrees or
 * compass form. Equality is exact per component, and AlmostEquals compares within a tolerance.
 */
using System;
using System.Drawing;
using s = System.Math;

namespace Geometry.Vectors
{
    public readonly struct Vector2D : IEquatable<Vector2D>
    {
        private readonly double x;
        private readonly double y;

        public Vector2D(in SizeF sizeF)
        {
            x = sizeF.Width;
            y = sizeF.Height;
        }

        public Vector2D(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2D(in Geometry5.PointD ptStart, in Geometry5.PointD ptEnd)
        {
            x = ptEnd.X - ptStart.X;
            y = ptEnd.Y - ptStart.Y;
        }

        /// <summary>
        /// Reads Width as the radius and Height as the angle in radians: width 2 and height π/2
        /// give roughly (0, 2).
        /// </summary>
        public Vector2D(in Geometry.Measures.SizeD polarCoords)
        {
            x = polarCoords.Width() * s.Cos(polarCoords.Height());
            y = polarCoords.Width() * s.Sin(polarCoords.Height());
        }

        public double GetX() => x;
        public double GetY() => y;
        public double Length() => s.Sqrt(x * x + y * y);

        /// <summary>
        /// Multiplies both components by the ratio of the requested length to the current one,
        /// keeping the direction: (3, 4) scaled to 10 gives factor 2 and (6, 8).
        /// </summary>
        public Vector2D Scale(double length)
        {
            double current = Length();
            double factor = length / current;
            return new Vector2D(x * factor, y * factor);
        }

        public Vector2D Normalized()
        {
            double factor = 1.0 / Length();
            return new Vector2D(x * factor, y * factor);
        }

        /// <summary>
        /// Returns the unit vector a quarter turn from this one by swapping the components and
        /// negating the new X: (3, 4) has length 5 and yields (-0.8, 0.6).
        /// </summary>
        public Vector2D Perpendicular()
        {
            double factor = 1.0 / Length();
            return new Vector2D(-y * factor, x * factor);
        }

        public double Angle() => Geometry4.AngleMath.WrapToPi(s.Atan2(y, x));

        public double AngleDegrees() => Angle() * (180.0 / Math.PI);

        /// <summary>
        /// Unlike Angle, returns the Atan2 result directly, in the range -π to π radians.
        /// </summary>
        public double RawAngle() => s.Atan2(y, x);

        /// <summary>
        /// Takes Atan2 with Y negated, moves it into 0 to 2π, converts to degrees, shifts by 90 and
        /// reflects the result: (1, 0) yields 90 and (0, 1) yields 180.
        /// </summary>
        public double CompassBearing()
        {
            double radians = s.Atan2(-y, x);
            if (radians < 0) radians += 2 * Math.PI;
            double degrees = radians * (180.0 / Math.PI) - 90.0;
            if (degrees < 0) degrees += 360.0;
            return 360.0 - degrees;
        }

        public Vector2D Negate() => new(-x, -y);

        /// <summary>
        /// Applies the standard rotation by angle radians, counterclockwise when Y points up: (1,
        /// 0) rotated by π/2 becomes about (0, 1).
        /// </summary>
        public Vector2D Rotate(double angle)
        {
            double sin = s.Sin(angle);
            double cos = s.Cos(angle);
            double rotatedX = x * cos - y * sin;
            double rotatedY = x * sin + y * cos;
            return new Vector2D(rotatedX, rotatedY);
        }

        public static explicit operator SizeF(in Vector2D vectorD)
            => new((float)vectorD.x, (float)vectorD.y);

        public static Vector2D operator -(in Vector2D vector)
            => new(-vector.x, -vector.y);

        public static Vector2D operator *(in Vector2D vector, double factor)
            => new(vector.x * factor, vector.y * factor);

        public static Vector2D operator *(double factor, in Vector2D vector)
            => new(vector.x * factor, vector.y * factor);

        public static Vector2D operator +(in Vector2D vector1, in Vector2D vector2)
            => new(vector1.x + vector2.x, vector1.y + vector2.y);

        public static Vector2D operator -(in Vector2D vector1, in Vector2D vector2)
            => new(vector1.x - vector2.x, vector1.y - vector2.y);

        /// <summary>
        /// Each component must differ by strictly less than tolerance; a NaN difference fails
        /// because the less-than test is negated rather than written as greater-or-equal.
        /// </summary>
        public static bool AlmostEquals(in Vector2D vector1, in Vector2D vector2, double tolerance = 1E-12)
        {
            if (!(s.Abs(vector1.x - vector2.x) < tolerance)) return false;
            return s.Abs(vector1.y - vector2.y) < tolerance;
        }

        public override string ToString()
            => string.Format("Vector: X = {0} x Y = {1}", x, y);

        public bool Equals(Vector2D other)
        {
            double value = x;
            if (!value.Equals(other.x)) return false;
            value = y;
            if (!value.Equals(other.y)) return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Vector2D vector)) return false;
            return Equals(vector);
        }

        public static bool operator ==(Vector2D left, Vector2D right)
            => left.Equals(right);

        public static bool operator !=(Vector2D left, Vector2D right)
            => !left.Equals(right);

        public override int GetHashCode()
        {
            double value = x;
            int hash = value.GetHashCode() * 397;
            value = y;
            return hash ^ value.GetHashCode();
        }
    }
}
