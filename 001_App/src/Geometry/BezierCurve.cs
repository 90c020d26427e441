/*
 * Extends a cubic Bezier with a depth counter, a weight at each end and two handle values, and
 * splits it into two halves. Each half gets a weight found by interpolating along the curve
 * parameter, so a chain of splits keeps the weights continuous from the original start to the
 * original end.
 */
#pragma warning disable 1591

namespace Geometry
{
    public class BezierCurve : global::Curves.CubicBezier
    {
        /// <summary>
        /// Copied unchanged into both halves by Subdivide; only SetDepth changes it after
        /// construction.
        /// </summary>
        private int depth;
        private readonly double startWeight;
        private readonly double endWeight;
        private double startHandle;
        private double endHandle;

        /// <summary>
        /// The default weight range runs from 0.0 at the start to 1.0 at the end, so the weight at
        /// any split equals the curve parameter t.
        /// </summary>
        public BezierCurve(Geometry5.PointD start, Geometry5.PointD startControl, Geometry5.PointD endControl, Geometry5.PointD end) : base(start, startControl, endControl, end)
        {
            depth = 0;
            startWeight = 0.0;
            endWeight = 1.0;
            startHandle = 0.0;
        }

        public BezierCurve(Geometry5.PointD start, Geometry5.PointD startControl, Geometry5.PointD endControl, Geometry5.PointD end, int curveDepth, double weightAtStart, double weightAtEnd) : base(start, startControl, endControl, end)
        {
            depth = curveDepth;
            startWeight = weightAtStart;
            endWeight = weightAtEnd;
            startHandle = 0.0;
        }

        /// <summary>
        /// Builds from an existing base curve, which lets Subdivide wrap the plain halves returned
        /// by Split.
        /// </summary>
        public BezierCurve(global::Curves.CubicBezier curve, int curveDepth, double weightAtStart, double weightAtEnd) : base(curve)
        {
            depth = curveDepth;
            startWeight = weightAtStart;
            endWeight = weightAtEnd;
            startHandle = 0.0;
        }

        public int Depth()
        {
            return depth;
        }

        public void SetDepth(int value)
        {
            depth = value;
        }

        public double StartWeight()
        {
            return startWeight;
        }

        public double EndWeight()
        {
            return endWeight;
        }

        public double StartHandle()
        {
            return startHandle;
        }

        public void SetStartHandle(double value)
        {
            startHandle = value;
        }

        public double EndHandle()
        {
            return endHandle;
        }

        public void SetEndHandle(double value)
        {
            endHandle = value;
        }

        /// <summary>
        /// Splits at parameter t through the base Split and wraps both parts. The left half keeps
        /// startWeight and the right half keeps endWeight, and they share the interpolated weight
        /// at the join. Both halves start with a start handle of 0.0.
        /// </summary>
        public void Subdivide(double t, out BezierCurve left, out BezierCurve right)
        {
            global::Curves.CubicBezier leftPart;
            global::Curves.CubicBezier rightPart;
            Split(t, out leftPart, out rightPart);

            // Example: weights 2 and 6 with t = 0.25 give 0.75*2 + 0.25*6 = 3.
            double splitWeight = (1.0 - t) * startWeight + t * endWeight;

            BezierCurve first = new BezierCurve(leftPart, depth, startWeight, splitWeight);
            BezierCurve second = new BezierCurve(rightPart, depth, splitWeight, endWeight);

            left = first;
            right = second;
        }
    }
}
