/*
 * Pairs the two halves of a split curve and computes a point between them for a compact debugger
 * display.
 */
using System.Diagnostics;

#pragma warning disable 1591

namespace Splitting
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    internal class SplitCurve
    {
        public SplitCurve(Geometry.BezierCurve left, Geometry.BezierCurve right)
        {
            this.left = left;
            this.right = right;
        }

        /// <summary>
        /// Builds the debugger text from both halves' IDs, their lengths measured with argument 1,
        /// and the join point.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return string.Format(Resources3.ResourceStrings.xhw(99868),left.ID,((Curves.CubicBezier)right).ID,left.MeasureLength(1),((Curves.CubicBezier)right).MeasureLength(1),GetJoinPoint());
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Geometry.BezierCurve Left()
        {
            return left;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Geometry.BezierCurve Right()
        {
            return right;
        }

        /// <summary>
        /// This is not the shared endpoint of the halves. It takes each half's point at t = 0.5 and
        /// returns the midpoint of those two points.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public Geometry5.PointD GetJoinPoint()
        {
            Geometry5.PointD leftMiddle = left.PointAt(0.5);
            Geometry5.PointD rightMiddle = ((Curves.CubicBezier)right).PointAt(0.5);
            return Geometry5.PointD.Midpoint(leftMiddle,rightMiddle);
        }

        private readonly Geometry.BezierCurve left;
        private readonly Geometry.BezierCurve right;
    }
}
