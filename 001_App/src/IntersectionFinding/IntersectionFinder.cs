/*
 * Finds where two Bezier splines cross by breadth-first subdivision of segment pairs.
 * FindIntersectionsSubDiv seeds a queue with every pairing of the two splines' segments and
 * discards pairs whose bounding boxes do not overlap. It halves both curves of each overlapping
 * pair into four new pairs, and stops splitting once both boxes are under 0.001 on their longest
 * side. Such tiny pairs are kept unless their join point lies within 0.01 of one already kept.
 * Each kept pair becomes a PointRange holding its point and the length along each spline, and
 * results stay in the instance lists until ResetState clears them.
 */
namespace IntersectionFinding
{
    using Splines;
    using Geometry;
    using Splitting;
    using Geometry2;
    using Geometry5;
    using Geometry11;
    using Curves;
    using App.Logging.Core;
    using App.Logging.Engine;
    using Resources3;
    using System.Collections.Generic;

    /// <summary>
    /// Расчет пересечений двух сплайнов
    /// </summary>
    internal class IntersectionFinder
    {
        private readonly Queue<SplitCurve> pendingPairs;

        /// <summary>
        /// Pairs accepted as intersections; the list serves both for de-duplication and for
        /// building the intersections list, and only ResetState clears it.
        /// </summary>
        private readonly List<SplitCurve> resultPairs;

        readonly List<PointRange> intersections;

        readonly BezierSpline firstSpline;

        readonly BezierSpline secondSpline;

        public IntersectionFinder(BezierSpline first, BezierSpline second)
        {
            firstSpline = first;
            secondSpline = second;
            pendingPairs = new Queue<SplitCurve>();
            resultPairs = new List<SplitCurve>();
            intersections = new List<PointRange>();
        }

        /// <summary>
        /// Набор точек пересечения
        /// </summary>
        public IReadOnlyList<PointRange> GetIntersections()
        {
            return intersections;
        }

        /// <summary>
        /// Clears both result lists but not pendingPairs; without this call, a new run
        /// de-duplicates against the earlier run's pairs and reports them again.
        /// </summary>
        public void ResetState()
        {
            intersections.Clear();
            resultPairs.Clear();
        }

        /// <summary>
        /// Returns the live queue, not a copy; once FindIntersectionsSubDiv has run its loop to the
        /// end, the queue is empty.
        /// </summary>
        public IEnumerable<SplitCurve> GetPendingPairs()
        {
            return pendingPairs;
        }

        public IEnumerable<SplitCurve> GetResultPairs()
        {
            return resultPairs;
        }

        public int FindIntersectionsSubDiv()
        {
            int firstCount = firstSpline.GetLastIndex();
            int secondCount = secondSpline.GetLastIndex();
            // Segments are numbered from 1 to GetLastIndex, so a spline whose last index is below
            // 1 has no segment and no intersection can be found.
            if (firstCount < 1 || secondCount < 1)
            {
                return 0;
            }

            for (int firstIndex = 1; firstIndex <= firstCount; firstIndex++)
            {
                BezierCurve firstCurve = (BezierCurve)firstSpline.GetSegment(firstIndex);
                // The segment index is stored on the curve and read back with Depth() when the
                // length along the spline is computed for a kept pair.
                firstCurve.SetDepth(firstIndex);
                for (int secondIndex = 1; secondIndex <= secondCount; secondIndex++)
                {
                    BezierCurve secondCurve = (BezierCurve)secondSpline.GetSegment(secondIndex);
                    secondCurve.SetDepth(secondIndex);
                    // Seeds every segment pairing, so a 3-segment spline and a 4-segment spline
                    // give 12 starting pairs.
                    pendingPairs.Enqueue(new SplitCurve(firstCurve, secondCurve));
                }
            }

            while (pendingPairs.Count > 0)
            {
                SplitCurve pair = pendingPairs.Dequeue();
                DoubleRectangle leftBounds = ((CubicBezier)pair.Left()).GetBounds();
                DoubleRectangle rightBounds = ((CubicBezier)pair.Right()).GetBounds();
                // A pair is dropped when its boxes do not overlap, and it is split further
                // only when they do.
                if (!leftBounds.Overlaps(rightBounds))
                {
                    continue;
                }

                // Both boxes must be small here; if only one is under 0.001, both curves are still
                // halved, so the loop ends only when every pair has been dropped or accepted.
                if (leftBounds.GetMaxSide() < 0.001 && rightBounds.GetMaxSide() < 0.001)
                {
                    bool known = false;
                    foreach (SplitCurve existing in resultPairs)
                    {
                        PointD joinPoint = existing.GetJoinPoint();
                        // Two tiny pairs whose join points lie within 0.01 of each other are
                        // treated as the same crossing, and only the first one found is kept.
                        if (!joinPoint.IsWithin(pair.GetJoinPoint(), 0.01))
                        {
                            continue;
                        }

                        known = true;
                        // The duplicate and the pair already kept are logged, together with the
                        // queue size, at Detail level, and only when this dispatch exists and is
                        // active.
                        LogDispatch? dispatch = Logger.CreateDispatch(jp.NetworkAppender.GetSecondarySettings(), Logger.LogLevel.Detail);
                        if (dispatch.HasValue && dispatch.Value.IsActive())
                        {
                            Logger.Dispatch(string.Format((string)ResourceStrings.xhw(100196), pendingPairs.Count), dispatch.Value, (string)ResourceStrings.xhw(100264), (string)ResourceStrings.xhw(100456), 106);
                            Logger.Dispatch(string.Format((string)ResourceStrings.xhw(100506), new object[]
                            {
                                ((CubicBezier)existing.Left()).ID,
                                ((CubicBezier)existing.Right()).ID,
                                ((CubicBezier)existing.Left()).Start,
                                ((CubicBezier)existing.Left()).End,
                                ((CubicBezier)existing.Right()).Start,
                                ((CubicBezier)existing.Right()).End
                            }), dispatch.Value, (string)ResourceStrings.xhw(100264), (string)ResourceStrings.xhw(100456), 107);
                            Logger.Dispatch(string.Format((string)ResourceStrings.xhw(100506), new object[]
                            {
                                ((CubicBezier)pair.Left()).ID,
                                ((CubicBezier)pair.Right()).ID,
                                ((CubicBezier)pair.Left()).Start,
                                ((CubicBezier)pair.Left()).End,
                                ((CubicBezier)pair.Right()).Start,
                                ((CubicBezier)pair.Right()).End
                            }), dispatch.Value, (string)ResourceStrings.xhw(100264), (string)ResourceStrings.xhw(100456), 108);
                        }

                        break;
                    }

                    if (!known)
                    {
                        resultPairs.Add(pair);
                    }

                    continue;
                }

                ((BezierCurve)pair.Left()).Subdivide(0.5, out BezierCurve leftStart, out BezierCurve leftEnd);
                ((BezierCurve)pair.Right()).Subdivide(0.5, out BezierCurve rightStart, out BezierCurve rightEnd);
                // Each overlapping pair becomes four pairs, one for each combination of halves;
                // any of these whose boxes do not overlap is dropped when it is dequeued.
                pendingPairs.Enqueue(new SplitCurve(leftStart, rightStart));
                pendingPairs.Enqueue(new SplitCurve(leftStart, rightEnd));
                pendingPairs.Enqueue(new SplitCurve(leftEnd, rightStart));
                pendingPairs.Enqueue(new SplitCurve(leftEnd, rightEnd));
            }

            // Iterates over all of resultPairs, so entries from an earlier run that ResetState has
            // not cleared are added to intersections again.
            foreach (SplitCurve result in resultPairs)
            {
                BezierCurve left = (BezierCurve)result.Left();
                BezierCurve right = (BezierCurve)result.Right();
                // The parameter is the mean of the piece's two end values, so end values of 0.25
                // and 0.375 give 0.3125.
                double leftParameter = 0.5 * (left.StartWeight() + left.EndWeight());
                double rightParameter = 0.5 * (right.StartWeight() + right.EndWeight());
                double firstLength = firstSpline.GetLengthUpTo(left.Depth(), leftParameter);
                double secondLength = secondSpline.GetLengthUpTo(right.Depth(), rightParameter);
                intersections.Add(new PointRange(result.GetJoinPoint(), firstLength, secondLength));
            }

            return intersections.Count;
        }

        /// <summary>
        /// Runs ResourceStrings.xhr once, before the class is first used.
        /// </summary>
        static IntersectionFinder()
        {
            ResourceStrings.xhr();
        }
    }
}
