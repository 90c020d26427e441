namespace Geometry10
{
    using System;
    using Geometry5;
    using Geometry.Vectors;

    public partial class LineSegment
    {
        /// <summary>How two lines, treated as infinite, meet</summary>
        public enum IntersectionKind
        {
            /// <summary>The point lies within both segments</summary>
            Intersecting,
            /// <summary>The point lies within this segment only</summary>
            OnThisSegment,
            /// <summary>The point lies within the other segment only</summary>
            OnOtherSegment,
            /// <summary>The point lies beyond both segments</summary>
            Projected,
            /// <summary>The lines are parallel and do not meet</summary>
            Parallel,
            /// <summary>The lines are collinear but the segments do not overlap</summary>
            Disjoint
        }

        /// <summary>Results of the older intersection test; the first two give a point</summary>
        public enum LegacyIntersectionType
        {
            Intersecting,
            Projected,
            Parallel
        }

        /// <summary>
        /// Line constructor, setting the end one direction vector away from the start
        /// </summary>
        /// <param name="ptStart">Start of the line</param>
        /// <param name="direction">Offset from the start to the end</param>
        public LineSegment(PointD ptStart, Vector2D direction) : this(ptStart, new PointD(ptStart.X + direction.GetX(), ptStart.Y + direction.GetY()))
        {
        }

        /// <summary>
        /// Sets the angle of the line in radians whilst keeping its start and length unchanged
        /// </summary>
        /// <param name="dAngle">The line angle in radians</param>
        public void pnf(double dAngle)
        {
            double dLength = Length();

            end = new PointD(start.X + dLength * Math.Cos(dAngle), start.Y + dLength * Math.Sin(dAngle));
        }

        /// <summary>
        /// Older form of the intersection test of this line and another one
        /// </summary>
        /// <param name="other">The other Line</param>
        /// <param name="pt">The intersection point, if there is one</param>
        /// <param name="fInfinite">true to accept a point beyond the segments</param>
        /// <returns>How the lines meet</returns>
        public LegacyIntersectionType GetLegacyIntersection(LineSegment other, out PointD pt, bool fInfinite)
        {
            IntersectionResult result = IntersectWith(other);

            pt = result.Point;
            if (result.Kind == IntersectionKind.Intersecting)
            {
                return LegacyIntersectionType.Intersecting;
            }
            if (fInfinite && result.Kind != IntersectionKind.Parallel && result.Kind != IntersectionKind.Disjoint)
            {
                return LegacyIntersectionType.Projected;
            }
            return LegacyIntersectionType.Parallel;
        }

        /// <summary>
        /// Determines if the other line is collinear with this one
        /// </summary>
        /// <param name="other">The other Line</param>
        /// <param name="result">Intersecting at a shared point when the segments overlap, otherwise Disjoint</param>
        /// <returns>true if the lines are collinear; otherwise false</returns>
        private bool TryGetOverlap(LineSegment other, out IntersectionResult result)
        {
            if (CrossMagnitude(other) != 0 || !TryGetEndpointOnLine(other, out result))
            {
                result = default(IntersectionResult);
                return false;
            }

            if (result.Parameter < 0 || result.Parameter > 1)
            {
                // The end-point found lies beyond this segment: the segments still share this
                // line's start when it lies within the other segment.
                (double, double) tuple = other.ProjectOntoSegment(in start);
                if (tuple.Item1 >= 0 && tuple.Item1 <= 1)
                {
                    result.Kind = IntersectionKind.Intersecting;
                    result.Point = start;
                    result.Parameter = 0;
                    result.OtherParameter = tuple.Item1;
                }
                else
                {
                    result.Kind = IntersectionKind.Disjoint;
                }
            }

            return true;
        }
    }
}
