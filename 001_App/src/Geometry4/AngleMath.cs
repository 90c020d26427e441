using System;
using Geometry5;

namespace Geometry4
{
    /// <summary>
    /// Various utility for math
    /// </summary>
    public abstract class AngleMath
    {
        /// <summary>
        /// Runs once before any member of the class is used, so the resource strings that
        /// GetMessage reads are prepared before the first error is raised.
        /// </summary>
        static AngleMath()
        {
            Resources3.ResourceStrings.xhr();
        }

        /// <summary>
        /// Converts the value of degree to radians.
        /// </summary>
        public static double DegreesToRadians(double a)
        {
            return a * 0.017453292519943295;
        }

        /// <summary>
        /// Converts the value of radians to degree.
        /// </summary>
        public static double RadiansToDegrees(double a)
        {
            return a * 57.29577951308232;
        }

        /// <summary>
        /// Returns true when both values are non-negative or both values are negative.
        /// </summary>
        public static bool IsOppositeQuadrant(double a, double b)
        {
            // Zero counts as non-negative, so 0 and 5 match while 0 and -5 do not.
            if (a >= 0.0)
            {
                return b >= 0.0;
            }
            return b < 0.0;
        }

        /// <summary>
        /// Makes the value of the argument rotation angle within 0° to 360°.
        /// </summary>
        public static double WrapTo360(double a)
        {
            // One step per turn, so the loop count grows with the input's size; 725 takes two
            // passes to reach 5.
            while (a < 0.0)
            {
                a += 360.0;
            }
            while (a >= 360.0)
            {
                a -= 360.0;
            }
            return a;
        }

        /// <summary>
        /// Makes the value of the argument rotation angle within -180° to 180°.
        /// </summary>
        public static double WrapTo180(double a)
        {
            // Same half-open rule in degrees: 180 stays, -180 becomes 180, so one direction has a
            // single value.
            while (a > 180.0)
            {
                a -= 360.0;
            }
            while (a <= -180.0)
            {
                a += 360.0;
            }
            return a;
        }

        /// <summary>
        /// Makes the value of the argument rotation radian within 0 to 2π.
        /// </summary>
        public static double WrapToTwoPi(double a)
        {
            while (a < 0.0)
            {
                a += 6.283185307179586;
            }
            while (a >= 6.283185307179586)
            {
                a -= 6.283185307179586;
            }
            return a;
        }

        /// <summary>
        /// Makes the value of the argument rotation radian within -π to π.
        /// </summary>
        public static double WrapToPi(double a)
        {
            // Strict > here and <= below give the half-open range (-π, π]: π stays as is and -π
            // becomes π.
            while (a > 3.141592653589793)
            {
                a -= 6.283185307179586;
            }
            while (a <= -3.141592653589793)
            {
                a += 6.283185307179586;
            }
            return a;
        }

        /// <summary>
        /// Returns the absolute difference of two radian values, normalized to 0 to π.
        /// </summary>
        public static double AngularDifference(double a, double b)
        {
            // The difference is wrapped first and then made absolute, so the result always lies in
            // [0, π]; 3π/2 becomes -π/2 after wrapping, so a 3π/2 gap comes back as π/2.
            return AbsoluteValue(NormalizeRadians(a - b));
        }

        /// <summary>
        /// Returns the value of the angle difference in degrees between the two angles, at most 180°.
        /// </summary>
        public static double ShortestAngularDistance(double a, double b)
        {
            // Expects degrees already within one turn; 350 and 10 give d = 340, which is folded to
            // 20.
            var d = AbsoluteValue(a - b);
            if (d > 180.0)
            {
                d = 360.0 - d;
            }
            return d;
        }

        /// <summary>
        /// Rounds the radian value to the nearest multiple of five degrees and returns it in radians.
        /// </summary>
        public static double SnapToFiveDegrees(double a, double b)
        {
            // Converts to degrees, divides into five-degree steps, rounds, then converts back.
            // 12.5° sits exactly halfway and rounds away from zero to 15°, and -12.5° to -15°. The
            // b argument is not read.
            return RoundWithMode(a * 57.29577951308232 / 5.0, MidpointRounding.AwayFromZero) * 5.0 * 0.017453292519943295;
        }

        /// <summary>
        /// Returns the hypotenuse of the right triangle with the given sides.
        /// </summary>
        public static double Hypotenuse(double a, double b)
        {
            if (a < 0.0 || b < 0.0)
            {
                throw new InvalidOperationException((string)GetMessage(132150));
            }
            return Math.Sqrt(a * a + b * b);
        }

        /// <summary>
        /// Returns the hypotenuse of the right triangle from an angle and its opposite side.
        /// </summary>
        public static double DivideBySine(double a, double b)
        {
            if (b < 0.0)
            {
                throw new ArgumentOutOfRangeException((string)GetMessage(132276), (string)GetMessage(132286));
            }
            // Only the side is checked; an angle of zero or a multiple of π makes the sine zero
            // and gives infinity or NaN.
            return b / Math.Sin(a);
        }

        /// <summary>
        /// Returns the lateral side of the right triangle.
        /// </summary>
        public static double SqrtSquareDifference(double a, double b)
        {
            if (a < 0.0 || b < 0.0)
            {
                throw new InvalidOperationException((string)GetMessage(132408));
            }
            // a is the known side and b the hypotenuse; if a exceeds b the square root of a
            // negative gives NaN, not an error.
            return SquareRoot((b * b) - (a * a));
        }

        /// <summary>
        /// Returns the height of the right triangle.
        /// </summary>
        public static double ScaleBySine(double a, double b)
        {
            return Math.Sin(a) * b;
        }

        /// <summary>
        /// Returns the base of the right triangle.
        /// </summary>
        public static double ScaleByTangent(double a, double b)
        {
            return Math.Tan(a) * b;
        }

        /// <summary>
        /// Returns the value divided by the tangent of the angle.
        /// </summary>
        public static double DivideByTangent(double a, double b)
        {
            // An angle of zero makes the tangent zero and the result infinite; a is in radians,
            // like every trigonometric helper here.
            return b / Tangent(a);
        }

        /// <summary>
        /// Returns the value multiplied by the cosine of the angle.
        /// </summary>
        public static double ScaleByCosine(double a, double b)
        {
            return Cosine(a) * b;
        }

        /// <summary>
        /// Returns the arc sine of the ratio of the two values.
        /// </summary>
        public static double ArcSineRatio(double a, double b)
        {
            // Rejects |a| equal to |b| too, so a ratio of exactly ±1 (a 90° angle) throws even
            // though Asin accepts it. A zero b always throws here, so the division never sees
            // zero.
            if (Math.Abs(a) >= AbsoluteValue(b))
            {
                throw new ArgumentOutOfRangeException((string)GetMessage(132276), (string)GetMessage(132522));
            }
            return ArcSine(a / b);
        }

        /// <summary>
        /// Returns the distance of two points.
        /// </summary>
        public static double DistanceBetweenPoints(in PointD point1, in PointD point2)
        {
            // Squaring makes the absolute values unnecessary for the result; for (0,0) and (3,4)
            // this gives 5.
            var num = AbsoluteValue(point1.X - point2.X);
            var num2 = AbsoluteValue(point1.Y - point2.Y);
            return SquareRoot((num * num) + (num2 * num2));
        }

        internal static double AbsoluteValue(double a)
        {
            return Math.Abs(a);
        }

        internal static double NormalizeRadians(double a)
        {
            return WrapToPi(a);
        }

        internal static double RoundWithMode(double a, MidpointRounding b)
        {
            return Math.Round(a, b);
        }

        internal static object GetMessage(int a)
        {
            return Resources3.ResourceStrings.xhw(a);
        }

        internal static double SquareRoot(double a)
        {
            return Math.Sqrt(a);
        }

        internal static double Tangent(double a)
        {
            return Math.Tan(a);
        }

        internal static double Cosine(double a)
        {
            return Math.Cos(a);
        }

        internal static double ArcSine(double a)
        {
            return Math.Asin(a);
        }
    }
}
