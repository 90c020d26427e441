namespace CurveSubdivision
{
    using Splines;
    using Geometry;
    using Geometry5;
    using Geometry11;
    using System.Collections.Generic;

    /// <summary>
    /// Locates the curve of a spline that contains a point by repeated subdivision
    /// </summary>
    internal class CurveSearch
    {
        /// <summary>
        /// Work list of curve pieces whose padded bounds contain the point. It is cleared at the
        /// start of each call; TryLocate returns as soon as a piece is small enough, so pieces may
        /// remain in it until the next call.
        /// </summary>
        private readonly Queue<BezierCurve> queue;

        private readonly BezierSpline spline;

        private readonly double resolution = 0.5;

        public CurveSearch(BezierSpline spline)
        {
            queue = new Queue<BezierCurve>();
            this.spline = spline;
        }

        /// <summary>
        /// Находит кривую, содержащую точку
        /// </summary>
        /// <param name="point">Искомая точка</param>
        /// <param name="segmentIndex">Номер сегмента найденной кривой</param>
        /// <param name="start">Начало найденной кривой</param>
        /// <returns></returns>
        public bool TryLocate(PointD point, out int segmentIndex, out PointD start)
        {
            queue.Clear();
            int lastIndex = spline.GetLastIndex();
            for (int i = 1; i <= lastIndex; i++)
            {
                BezierCurve segment = (BezierCurve)spline.GetSegment(i);
                // Padding to at least one diameter keeps a point lying on a flat, axis-aligned
                // segment inside its box, where a zero-width box would reject it.
                DoubleRectangle segmentBounds = segment.GetBounds().EnsureMinimumSize(2d * resolution);
                if (segmentBounds.ContainsPoint(point))
                {
                    queue.Enqueue(segment);
                }
            }

            while (queue.Count > 0)
            {
                BezierCurve curve = queue.Dequeue();
                DoubleRectangle bounds = curve.GetBounds();
                // Stops once the piece's box is no wider than 2 * 0.5 = 1 unit on either side; the
                // first such piece dequeued wins.
                if (bounds.GetMaxSide() <= 2d * resolution)
                {
                    start = curve.Start;
                    // The reported index is the curve's Depth, not the loop index i; it matches
                    // the segment only if Depth was set beforehand.
                    segmentIndex = curve.Depth();
                    return true;
                }

                curve.Subdivide(0.5, out BezierCurve left, out BezierCurve right);

                DoubleRectangle leftBounds = left.GetBounds().EnsureMinimumSize(2d * resolution);
                if (leftBounds.ContainsPoint(point))
                {
                    queue.Enqueue(left);
                }

                DoubleRectangle rightBounds = right.GetBounds().EnsureMinimumSize(2d * resolution);
                if (rightBounds.ContainsPoint(point))
                {
                    queue.Enqueue(right);
                }
            }

            start = default(PointD);
            segmentIndex = -1;
            return false;
        }
    }
}
