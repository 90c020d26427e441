/*
 * Finds where two cubic Bézier curves cross by subdividing them breadth-first.
 * FindIntersectionsSubDiv seeds a queue with the whole pair of curves and compares the two
 * bounding boxes of each pair it dequeues. Pairs whose boxes don't overlap are dropped. Pairs
 * whose boxes are both under 0.001 on their longest side are kept, unless a pair already kept lies
 * near them. Every other pair is halved into four new pairs. When the queue is empty, each kept
 * pair's midpoint becomes a point, and the queue, kept pairs and points are read back through the
 * three getters.
 */
using System.Collections.Generic;
using Curves;
using Geometry.Curves;
using Geometry11;
using Geometry5;

namespace App.Geometry3
{
	internal class SubdivisionIntersector
	{
		private readonly Queue<CurveSegment> pending;

		private readonly List<CurveSegment> segments;

		private readonly List<PointD> points;

		private readonly object curveA;

		private readonly object curveB;

		public SubdivisionIntersector(CubicBezier a, CubicBezier b)
		{
			points = new List<PointD>();
			curveA = a;
			curveB = b;
			pending = new Queue<CurveSegment>();
			segments = new List<CurveSegment>();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public IEnumerable<CurveSegment> GetPendingSegments()
		{
			return pending;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public IEnumerable<CurveSegment> GetSegments()
		{
			return segments;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public IEnumerable<PointD> GetPoints()
		{
			return points;
		}

		public int FindIntersectionsSubDiv()
		{
			pending.Enqueue(new CurveSegment((CubicBezier)curveA, (CubicBezier)curveB));
			while (CountPendingSegments(pending) > 0)
			{
				CurveSegment segment = pending.Dequeue();
				DoubleRectangle firstBounds = GetCurveVector(GetCurveA(segment));
				DoubleRectangle secondBounds = GetCurveVector(GetSegmentCurve(segment));
				// A branch ends here when its boxes don't overlap, so the queue only grows where
				// the curves may meet.
				if (!firstBounds.Overlaps(in secondBounds))
				{
					continue;
				}
				// Both boxes must be tiny; if only one of them is, the pair is still split.
				if (firstBounds.GetMaxSide() < 0.001 && secondBounds.GetMaxSide() < 0.001)
				{
					bool found = false;
					// Linear scan over the kept pairs: a candidate whose midpoint IsWithin 0.01 of
					// a kept pair's midpoint counts as the same crossing and is discarded, so
					// several tiny neighbouring pairs around one crossing yield a single point.
					foreach (CurveSegment existing in segments)
					{
						PointD midpoint = existing.Midpoint();
						PointD candidate = GetSegmentPoint(segment);
						if (midpoint.IsWithin(in candidate, 0.01))
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						segments.Add(segment);
					}
					continue;
				}
				CubicBezier firstLow;
				CubicBezier firstHigh;
				CubicBezier secondLow;
				CubicBezier secondHigh;
				((CubicBezier)GetCurveA(segment)).Split(0.5, out firstLow, out firstHigh);
				segment.GetSecond().Split(0.5, out secondLow, out secondHigh);
				pending.Enqueue(new CurveSegment(firstLow, secondLow));
				pending.Enqueue(new CurveSegment(firstLow, secondHigh));
				pending.Enqueue(new CurveSegment(firstHigh, secondLow));
				pending.Enqueue(new CurveSegment(firstHigh, secondHigh));
			}
			foreach (CurveSegment segment in segments)
			{
				points.Add(GetSegmentPoint(segment));
			}
			// Equals the number of kept pairs, and is zero when no pair ever got small enough to
			// be kept.
			return CountPoints(points);
		}

		/// <summary>
		/// These helpers cast their object argument, so a value of any other type throws
		/// InvalidCastException.
		/// </summary>
		internal static object GetCurveA(object A_0)
		{
			return ((CurveSegment)A_0).GetFirst();
		}

		internal static DoubleRectangle GetCurveVector(object A_0)
		{
			return ((CubicBezier)A_0).GetBounds();
		}

		internal static object GetSegmentCurve(object A_0)
		{
			return ((CurveSegment)A_0).GetSecond();
		}

		internal static PointD GetSegmentPoint(object A_0)
		{
			return ((CurveSegment)A_0).Midpoint();
		}

		internal static int CountPendingSegments(object A_0)
		{
			return ((Queue<CurveSegment>)A_0).Count;
		}

		internal static int CountPoints(object A_0)
		{
			return ((List<PointD>)A_0).Count;
		}
	}
}
