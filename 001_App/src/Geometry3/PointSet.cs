/*
 * Holds a growable list of PointD values that can be enumerated, measured, converted to PointF and
 * reduced to its outer boundary. Simplify first drops points lying strictly inside a rectangle
 * built from four diagonal extreme points. It then wraps the remaining points starting from the
 * lowest one, each time taking the point with the smallest turning pseudo-angle from the last hull
 * point. During this work the set is shifted so its minimum X and Y are zero, and it is shifted
 * back afterwards.
 */
using Geometry10;
using Geometry11;
using Geometry5;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Geometry3
{
	public class PointSet : IEnumerable<PointD>
	{
		private List<PointD> pts;

		public PointSet()
		{
			this.pts = new List<PointD>();
		}

		public PointSet(IEnumerable<PointD> pts)
		{
			this.pts = new List<PointD>(pts);
		}

		public int Count
		{
			get
			{
				return this.pts.Count;
			}
		}

		/// <summary>
		/// Returns the live list, so Add and Clear show through it. AddRange and Simplify swap in a
		/// new list, which earlier references do not see.
		/// </summary>
		public IEnumerable<PointD> Points
		{
			get
			{
				return this.pts;
			}
		}

		public PointF[] ToPointFArray
		{
			get
			{
				return this.pts.Select<PointD, PointF>((PointD pointD) => (PointF)pointD).ToArray<PointF>();
			}
		}

		/// <summary>
		/// Throws InvalidOperationException on an empty set, because Min and Max over an empty
		/// double sequence do.
		/// </summary>
		public DoubleRectangle Bounds
		{
			get
			{
				double num = this.pts.Min<PointD>((PointD p) => p.X);
				double num2 = this.pts.Min<PointD>((PointD p) => p.Y);
				double num3 = this.pts.Max<PointD>((PointD p) => p.X);
				double num4 = this.pts.Max<PointD>((PointD p) => p.Y);
				return new DoubleRectangle(num, num2, num3, num4);
			}
		}

		public PointD ItemAt(int index)
		{
			return this.pts[index];
		}

		public void Add(in PointD item)
		{
			this.pts.Add(item);
		}

		public void AddSegment(LineSegment path)
		{
			this.pts.Add(path.Start);
			this.pts.Add(path.End);
		}

		public void AddRange(IEnumerable<PointD> items)
		{
			// Replaces the list instead of appending in place; the existing points come first,
			// followed by items.
			this.pts = this.pts.Concat(items).ToList<PointD>();
		}

		public void Clear()
		{
			this.pts.Clear();
		}

		public void Simplify()
		{
			if (!this.pts.Any<PointD>())
			{
				return;
			}
			double offsetX = this.pts.Min<PointD>((PointD p) => p.X);
			double offsetY = this.pts.Min<PointD>((PointD p) => p.Y);
			this.pts = this.pts.Select<PointD, PointD>((PointD p) => new PointD(p.X - offsetX, p.Y - offsetY)).ToList<PointD>();
			List<PointD> candidates = this.PointsOutsideInnerRect();
			// The start is the point with the lowest Y, with ties broken by the lowest X.
			PointD current = candidates[0];
			foreach (PointD point in candidates)
			{
				if (point.Y < current.Y || (point.Y == current.Y && point.X < current.X))
				{
					current = point;
				}
			}
			List<PointD> hull = new List<PointD>
			{
				current
			};
			candidates.Remove(current);
			double minAngle = 0.0;
			while (candidates.Count != 0)
			{
				PointD last = hull[hull.Count - 1];
				double lastX = last.X;
				double lastY = last.Y;
				current = candidates[0];
				// Starts at 3600, the value PseudoAngle gives for a coincident point, so a
				// duplicate of the last hull point is never picked. Each pass of the loop either
				// breaks or removes one candidate.
				double bestAngle = 3600.0;
				foreach (PointD point in candidates)
				{
					double angle = this.PseudoAngle(lastX, lastY, point.X, point.Y);
					if (angle >= minAngle && bestAngle > angle)
					{
						bestAngle = angle;
						current = point;
					}
				}
				// Ends when turning back to the first hull point costs no more than the best
				// candidate, which closes the loop. Setting minAngle afterwards keeps turns
				// non-decreasing.
				double closingAngle = this.PseudoAngle(lastX, lastY, hull[0].X, hull[0].Y);
				if (closingAngle >= minAngle && bestAngle >= closingAngle)
				{
					break;
				}
				hull.Add(current);
				candidates.Remove(current);
				minAngle = bestAngle;
			}
			this.pts = hull.Select<PointD, PointD>((PointD p) => new PointD(p.X + offsetX, p.Y + offsetY)).ToList<PointD>();
		}

		/// <summary>
		/// Ranks directions from 0 to 360 without trigonometry, increasing from +X toward +Y.
		/// Examples: a step of (1,1) gives 0.5, or 45; (-1,1) gives 2-0.5, or 135; (0,-1) gives
		/// 4-1, or 270. A zero step gives 3600.
		/// </summary>
		private double PseudoAngle(double x1, double y1, double x2, double y2)
		{
			double dx = x2 - x1;
			double absX = Math.Abs(dx);
			double dy = y2 - y1;
			double absY = Math.Abs(dy);
			double angle;
			if (absX + absY == 0.0)
			{
				angle = 40.0;
			}
			else
			{
				angle = dy / (absX + absY);
			}
			if (dx < 0.0)
			{
				angle = 2.0 - angle;
			}
			else if (dy < 0.0)
			{
				angle = 4.0 + angle;
			}
			return angle * 90.0;
		}

		/// <summary>
		/// M0 minimises X+Y, M1 maximises X-Y, M2 maximises Y-X and M3 maximises X+Y. Ties keep the
		/// earliest point. The set must not be empty.
		/// </summary>
		private void FindExtremePoints(out PointD M0, out PointD M1, out PointD M2, out PointD M3)
		{
			M0 = this.pts[0];
			M1 = M0;
			M2 = M0;
			M3 = M0;
			foreach (PointD t in this.pts)
			{
				if (-t.X - t.Y > -M0.X - M0.Y)
				{
					M0 = t;
				}
				if (t.X - t.Y > M1.X - M1.Y)
				{
					M1 = t;
				}
				if (-t.X + t.Y > -M2.X + M2.Y)
				{
					M2 = t;
				}
				if (t.X + t.Y > M3.X + M3.Y)
				{
					M3 = t;
				}
			}
		}

		/// <summary>
		/// Left is the larger X of M0 and M2, top is the larger Y of M0 and M1, right is the
		/// smaller X of M1 and M3, and bottom is the smaller Y of M2 and M3. The last two arguments
		/// are the width and height.
		/// </summary>
		private DoubleRectangle InnerRect()
		{
			PointD m;
			PointD m2;
			PointD m3;
			PointD m4;
			this.FindExtremePoints(out m, out m2, out m3, out m4);
			double left = m.X;
			double top = m.Y;
			double right = m2.X;
			if (top < m2.Y)
			{
				top = m2.Y;
			}
			if (right > m4.X)
			{
				right = m4.X;
			}
			double bottom = m4.Y;
			if (left < m3.X)
			{
				left = m3.X;
			}
			if (bottom > m3.Y)
			{
				bottom = m3.Y;
			}
			return new DoubleRectangle(left, top, right - left, bottom - top);
		}

		private List<PointD> PointsOutsideInnerRect()
		{
			DoubleRectangle rect = this.InnerRect();
			// The tests are inclusive, so points lying on the rectangle's edges are kept as
			// candidates.
			return this.pts.Where<PointD>((PointD pt) => pt.X <= rect.Left || pt.X >= rect.Right || pt.Y <= rect.GetTop() || pt.Y >= rect.GetBottom()).ToList<PointD>();
		}

		IEnumerator<PointD> IEnumerable<PointD>.GetEnumerator()
		{
			return this.pts.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.pts.GetEnumerator();
		}
	}
}
