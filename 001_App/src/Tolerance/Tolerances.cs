/*
 * Absolute-tolerance comparisons of doubles, plus two snapping helpers built on them.
 * ClampToBounds first forces a value inside optional bounds. If a snap range is given, it then
 * pulls a value lying strictly within that distance of a bound onto the bound. SnapWithin returns
 * the candidate when the two values differ by less than the tolerance.
 */
using System;
using System.Collections.Generic;

namespace Tolerance
{
    public abstract class Tolerances
    {
        public static bool IsEqualWithin(double a, double b, double relDiffP)
        {
            // The tolerance is an absolute difference, and a difference exactly equal to it does
            // not count as within.
            return Math.Abs(a - b) < relDiffP;
        }

        public static bool IsDifferentBeyond(double a, double b, double relDiffP)
        {
            return Math.Abs(a - b) > relDiffP;
        }

        public static double ClampToBounds(double value, double? minValue, double? maxValue,
            double? autoFitDetachRangeP,
            [System.Runtime.CompilerServices.CallerMemberName] string strCallerMemberName = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int callerLineNumber = 0)
        {
            if (maxValue.HasValue && (value > maxValue.GetValueOrDefault() & maxValue.HasValue))
            {
                return maxValue.Value;
            }
            if (minValue.HasValue && (value < minValue.GetValueOrDefault() & minValue.HasValue))
            {
                return minValue.Value;
            }

            // Example: max 10, range 0.5. A value of 9.7 has uDist 0.3 and becomes 10. A value of
            // 9.5 gives exactly 0.5, which is not below the range, so it stays.
            if (autoFitDetachRangeP.HasValue)
            {
                // The max bound is tested before the min, so when both lie within range of the
                // value, the max wins.
                if (maxValue.HasValue)
                {
                    double uDist = maxValue.Value - value;
                    if (uDist > 0 && uDist < autoFitDetachRangeP.Value)
                    {
                        return maxValue.Value;
                    }
                }

                if (minValue.HasValue)
                {
                    double lDist = value - minValue.Value;
                    if (lDist > 0 && lDist < autoFitDetachRangeP.Value)
                    {
                        return minValue.Value;
                    }
                }
            }
            return value;
        }

        public static double SnapWithin(double relativeValue, double candiValue, double relDiffP,
            [System.Runtime.CompilerServices.CallerMemberName] string strCallerMemberName = "",
            [System.Runtime.CompilerServices.CallerLineNumber] int callerLineNumber = 0)
        {            
            if (IsEqualWithin(relativeValue, candiValue, relDiffP))
            {
                return candiValue;
            }
            return relativeValue;
        }
    }
}
