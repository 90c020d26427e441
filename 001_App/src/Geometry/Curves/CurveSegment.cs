/*
 * Pairs two cubic Bezier curves and derives one point between them by sampling each curve at its
 * parameter midpoint; both curves are set at construction and only read afterwards.
 */
using System.Diagnostics;
using Curves;
using Geometry5;

namespace Geometry.Curves
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    internal class CurveSegment
    {
        private readonly CubicBezier first;
        private readonly CubicBezier second;

        public CurveSegment(CubicBezier first, CubicBezier second)
        {
            this.second = second;
            this.first = first;
        }

        public CubicBezier GetFirst() => first;
        public CubicBezier GetSecond() => second;
        /// <summary>
        /// Samples each curve at parameter 0.5 and averages the two samples, so the result lies
        /// halfway along the straight line joining them.
        /// </summary>
        public PointD Midpoint()
        {
            PointD ptStart = first.PointAt(0.5);
            PointD ptEnd = second.PointAt(0.5);
            return PointD.Midpoint(ptStart, ptEnd);
        }

        private string GetDebuggerDisplay()
            => string.Format("Bounds ID: {0}, Hidden By ID: {1}, BoundsHeight: {2}, HiddenByWidth: {3}, MidLine: {4}",
                first.ID,
                second.ID,
                first.MeasureLength(1),
                second.MeasureLength(1),
                Midpoint() );
    }
}
