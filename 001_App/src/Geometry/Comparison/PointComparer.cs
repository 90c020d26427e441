/*
 * Treats two points as equal when both coordinate differences are strictly below a tolerance,
 * which defaults to 1e-12.
 */
using System;
using System.Collections.Generic;
using Geometry5;

namespace Geometry.Comparison
{
    /// <summary>
    /// Compares points for equality within a tolerance.
    /// </summary>
    public class PointComparer : EqualityComparer<PointD>
    {
        private readonly double delta;

        public PointComparer(double delta = 1e-12)
        {
            this.delta = delta;
        }


        public override bool Equals(PointD x, PointD y)
        {
            if (Math.Abs(x.X - y.X) < this.delta && Math.Abs(x.Y - y.Y) < this.delta)
                return true;

            return false;
        }

        public override int GetHashCode(PointD obj)
        {
            // Points that compare equal within the tolerance must share a hash, so every point
            // gets the same constant and lands in one bucket.
            return 0;
        }
    }
}
