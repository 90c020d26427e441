/*
 * Polygon keeps an ordered, mutable list of vertices and treats the last vertex as joined back to
 * the first. Constructors fill that list, and most methods either read it or replace it. Area,
 * containment, boundary and intersection tests all walk the same ring, mostly through Edges. Union
 * joins two polygons along one shared edge by matching edges from length-sorted lists and then
 * stitching the two vertex rings together. Rotate, RemoveDuplicates and the vertex editors change
 * this instance, while Scale, FromRectangle, BufferFromPoints and Union return new polygons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Geometry11;
using Geometry10;
using Geometry5;
using Geometry.Comparison;
using Geometry3;
using Geometry4;

namespace Geometry6
{
	
	public partial class Polygon
	{
		
		/// <summary>
		/// List order defines the edges; the first vertex is not repeated at the end, because the
		/// closing edge is implied.
		/// </summary>
		private List<PointD> vertices;

		
		public Polygon(IEnumerable<PointD> points)
		{
			vertices = points.ToList();
		}

		
		public Polygon(in DoubleRectangle rect)
		{
			// Corners are listed going round the rectangle, so each consecutive pair is one of its
			// sides.
			vertices = new List<PointD> { rect.GetTopLeft(), rect.GetTopRight(), rect.GetBottomRight(), rect.GetBottomLeft() };
		}

		
		public Polygon(IEnumerable<PointF> points)
		{
			vertices = points.Select((PointF pt) => new PointD(pt)).ToList();
		}

		
		public bool IsEmpty()
		{
			return !vertices.Any();
		}

		
		public int Count()
		{
			return vertices.Count;
		}

		
		/// <summary>
		/// Hands out the stored list, not a copy. Rotate, RemoveDuplicates and AppendVertex assign
		/// a new list, so a reference taken earlier keeps the old vertices.
		/// </summary>
		public IReadOnlyList<PointD> Vertices()
		{
			return vertices;
		}

		
		/// <summary>
		/// Plain mean of the vertices, not the area centroid, so extra vertices along one side pull
		/// it toward that side. Average throws InvalidOperationException on an empty polygon.
		/// </summary>
		public PointD Centroid()
		{
			double x = vertices.Average((PointD p) => p.X);
			double y = vertices.Average((PointD p) => p.Y);
			return new PointD(x, y);
		}

		
		public DoubleRectangle Bounds()
		{
			double minXValue = vertices.Min((PointD p) => p.X);
			double maxYValue = vertices.Max((PointD p) => p.Y);
			double maxXValue = vertices.Max((PointD p) => p.X);
			double minYValue = vertices.Min((PointD p) => p.Y);
			return new DoubleRectangle(minXValue, minYValue, maxXValue, maxYValue);
		}

		
		public PointF[] ToPointArray()
		{
			return vertices.Select((PointD p) => (PointF)p).ToArray();
		}

		
		/// <summary>
		/// Yields Count edges, the last one closing the ring. A single vertex gives one zero-length
		/// edge. An empty list throws on vertices[-1] once enumeration reaches the closing edge.
		/// </summary>
		public IEnumerable<LineSegment> Edges()
		{
			for (int i = 0; i < vertices.Count - 1; i++)
			{
				yield return new LineSegment(vertices[i], vertices[i + 1]);
			}
			yield return new LineSegment(vertices[vertices.Count - 1], vertices[0]);
		}

		
		/// <summary>
		/// Shoelace formula with the closing term added after the loop. For the unit square
		/// (0,0),(1,0),(1,1),(0,1) the terms are 0,1,1,0, so sum 2 gives area 1. Abs makes winding
		/// direction irrelevant.
		/// </summary>
		public double Area()
		{
			double sum = 0.0;
			using (List<PointD>.Enumerator enumerator = vertices.GetEnumerator())
			{
				if (enumerator.MoveNext())
				{
					PointD first = enumerator.Current;
					PointD previous = first;
					while (enumerator.MoveNext())
					{
						PointD next = enumerator.Current;
						sum += previous.X * next.Y - next.X * previous.Y;
						previous = next;
					}
					sum += previous.X * first.Y - first.X * previous.Y;
				}
			}
			return Math.Abs(sum / 2.0);
		}

		
		/// <summary>
		/// Same shoelace sum with each term's sign flipped, which Abs cancels, so it matches Area;
		/// fewer than three vertices return 0 explicitly.
		/// </summary>
		public double ComputeArea()
		{
			if (vertices.Count < 3)
			{
				return 0.0;
			}
			double sum = 0.0;
			for (int i = 1; i <= vertices.Count; i++)
			{
				PointD previous = vertices[i - 1];
				PointD next = vertices[(i < vertices.Count) ? i : 0];
				sum += next.X * previous.Y - previous.X * next.Y;
			}
			return Math.Abs(sum / 2.0);
		}

		
		public void RemoveDuplicates(double tolerance = 1E-12)
		{
			// Distinct keeps the first vertex of each group that PointComparer treats as equal
			// under the tolerance, and preserves order.
			vertices = vertices.Distinct(new PointComparer(tolerance)).ToList();
		}

		
		public void Rotate(in PointD ptRotationCenter, double degrees)
		{
			List<PointD> list = new List<PointD>();
			foreach (PointD p in vertices)
			{
				list.Add(p.Rotate(in ptRotationCenter, AngleMath.DegreesToRadians(degrees)));
			}
			vertices = list;
		}

		
		public void AddVertex(in PointD point)
		{
			vertices.Add(point);
		}

		
		public void InsertVertex(int index, in PointD point)
		{
			vertices.Insert(index, point);
		}

		
		public void InsertVertexAfter(in PointD insertAfter, in PointD point)
		{
			// IndexOf uses exact equality. The new point takes the matched vertex's index, which
			// places it before that vertex; no match gives -1, and Insert then throws
			// ArgumentOutOfRangeException.
			int index = vertices.IndexOf(insertAfter);
			InsertVertex(index, in point);
		}

		
		public int AppendVertex(in PointD point)
		{
			vertices = vertices.Append(point).ToList();
			return vertices.Count - 1;
		}

		
		public void SetVertex(int index, in PointD point)
		{
			vertices[index] = point;
		}

		
		public PointD GetVertex(int index)
		{
			return vertices[index];
		}

		
		public void RemoveVertexAt(int index)
		{
			vertices.RemoveAt(index);
		}

		
		/// <summary>
		/// Crossing-number test: each edge that straddles the horizontal line through point toggles
		/// inside when it crosses that line left of point, so an odd count means inside.
		/// </summary>
		public bool Contains(in PointD point)
		{
			bool inside = false;
			int previousIndex = vertices.Count - 1;
			for (int index = 0; index < vertices.Count; index++)
			{
				PointD current = vertices[index];
				PointD previous = vertices[previousIndex];
				// Half-open Y comparison counts a vertex lying on the line once. The X check skips
				// edges wholly to the right of point.
				if (((current.Y < point.Y && previous.Y >= point.Y) || (previous.Y < point.Y && current.Y >= point.Y)) && (current.X <= point.X || previous.X <= point.X))
				{
					// Straddling guarantees previous.Y != current.Y, so there is no divide by
					// zero. For edge (0,0)-(0,2) and point (1,1): 0 + 0.5*0 = 0 < 1, so it
					// toggles.
					if (current.X + (point.Y - current.Y) / (previous.Y - current.Y) * (previous.X - current.X) < point.X)
					{
						inside = !inside;
					}
				}
				previousIndex = index;
			}
			if (inside)
			{
				return inside;
			}
			// Points missed by the crossing test still count as contained if they lie within the
			// fixed 0.005 tolerances of any edge.
			foreach (LineSegment edge in Edges())
			{
				if (edge.HitTestRegion(in point, 0.005, 0.005) != 0)
				{
					return true;
				}
			}
			return false;
		}

		
		public bool IsOnBoundary(in PointD point, double distanceTolerance, double lineSegmentTolerance)
		{
			foreach (LineSegment edge in Edges())
			{
				if (edge.HitTestRegion(in point, distanceTolerance, lineSegmentTolerance) != 0)
				{
					return true;
				}
			}
			return false;
		}

		
		/// <summary>
		/// True when either endpoint is contained, boundary included, or the segment intersects any
		/// edge.
		/// </summary>
		public bool IsSegmentInside(LineSegment polygonLineSegment)
		{
			PointD start = polygonLineSegment.Start;
			if (Contains(in start))
			{
				return true;
			}
			PointD end = polygonLineSegment.End;
			if (Contains(in end))
			{
				return true;
			}
			return Edges().Any((LineSegment edge) => edge.Intersects(polygonLineSegment));
		}

		
		/// <summary>
		/// Checks, in order: any vertex of the other polygon inside this one, any edge pair
		/// intersecting, and finally this polygon's first vertex inside the other, which covers
		/// this polygon lying wholly within it.
		/// </summary>
		public bool Intersects(Polygon polygon)
		{
			foreach (LineSegment edge in polygon.Edges())
			{
				PointD start = edge.Start;
				if (Contains(in start))
				{
					return true;
				}
			}
			foreach (LineSegment edge in polygon.Edges())
			{
				foreach (LineSegment ownEdge in Edges())
				{
					if (edge.Intersects(ownEdge))
					{
						return true;
					}
				}
			}
			if (vertices.Count > 0 && polygon.Contains(vertices[0]))
			{
				return true;
			}
			return false;
		}

		
		public static Polygon Union(object t1, object t2)
		{
			// Both edge lists are sorted by length so a two-pointer scan only compares edges of
			// equal length. If no shared edge is found the method returns null.
			List<LineSegment> edges1 = ((Polygon)t1).Edges().OrderBy((LineSegment lineSegment) => lineSegment.Length()).ToList();
			List<LineSegment> edges2 = ((Polygon)t2).Edges().OrderBy((LineSegment lineSegment) => lineSegment.Length()).ToList();
			double tolerance = 1E-12;
			int index1 = 0;
			int index2 = 0;
			int groupStart = 0;
			LineSegment sharedEdge;
			while (true)
			{
				if (index1 == edges1.Count || index2 == edges2.Count)
				{
					return null;
				}
				sharedEdge = edges1[index1];
				LineSegment candidate = edges2[index2];
				// On equal length, edges2 is scanned from groupStart through its run of
				// equal-length edges for the same or reversed endpoints. If none matches, index2
				// rewinds to groupStart and the next edges1 entry is tried.
				if (Math.Abs(sharedEdge.Length() - candidate.Length()) < tolerance)
				{
					if (sharedEdge.IsNearlyEqualTo(candidate, tolerance) || sharedEdge.IsReversedNear(candidate, tolerance))
					{
						break;
					}
					index2++;
					if (index2 == edges2.Count || Math.Abs(sharedEdge.Length() - edges2[index2].Length()) > tolerance)
					{
						index2 = groupStart;
						index1++;
					}
				}
				else if (sharedEdge.Length() < candidate.Length())
				{
					index1++;
				}
				else
				{
					index2++;
					// groupStart marks the first edges2 entry that is not shorter than the current
					// edges1 edge.
					groupStart = index2;
				}
			}
			List<PointD> points1 = ((Polygon)t1).Vertices().ToList();
			List<PointD> points2 = ((Polygon)t2).Vertices().ToList();
			List<PointD> result = new List<PointD>();
			int end1 = points1.FindIndex((PointD point) => point.DistanceTo(sharedEdge.End) < 1E-12);
			int start1 = points1.FindIndex((PointD point) => point.DistanceTo(sharedEdge.Start) < 1E-12);
			int start2 = points2.FindIndex((PointD point) => point.DistanceTo(sharedEdge.Start) < 1E-12);
			int end2 = points2.FindIndex((PointD point) => point.DistanceTo(sharedEdge.End) < 1E-12);
			// Distance Count-1 means the second index sits just before the first in the ring. With
			// Count 4, start1=1 and end1=2, the distance from 2 to 1 is 3. If the two rings run
			// the edge in different directions, points2 is reversed so both walks below go the
			// same way.
			bool forward1 = CircularIndexDistance(end1, start1, points1.Count) == points1.Count - 1;
			bool forward2 = CircularIndexDistance(start2, end2, points2.Count) == points2.Count - 1;
			if (forward1 != forward2)
			{
				points2.Reverse();
				start2 = points2.FindIndex((PointD point) => point.DistanceTo(sharedEdge.Start) < 1E-12);
				end2 = points2.FindIndex((PointD point) => point.DistanceTo(sharedEdge.End) < 1E-12);
			}
			// Walks points1 from end1 round to start1, leaving start1 out. Then points2 is walked
			// from start2 (the same point) up to but not including end2, where the first walk
			// began, so each shared endpoint appears exactly once.
			int index = end1;
			while (index != start1)
			{
				result.Add(points1[index]);
				index++;
				if (index == points1.Count)
				{
					index = 0;
				}
			}
			index = start2;
			while (index != end2)
			{
				result.Add(points2[index]);
				index++;
				if (index == points2.Count)
				{
					index = 0;
				}
			}
			return new Polygon(result);
		}

		
		public static Polygon BufferFromPoints(object t1)
		{
			List<PointD> list = new List<PointD>();
			foreach (PointD pt in ((Polygon)t1).Vertices())
			{
				// Each vertex becomes the four corners of a 10×10 square centred on it, and
				// PointSet then processes the whole collection.
				DoubleRectangle rectangle = new DoubleRectangle(new PointD(pt.X - 5.0, pt.Y - 5.0), new PointD(pt.X + 5.0, pt.Y + 5.0));
				list.Add(rectangle.GetTopLeft());
				list.Add(rectangle.GetTopRight());
				list.Add(rectangle.GetBottomLeft());
				list.Add(rectangle.GetBottomRight());
			}
			PointSet pointSet = new PointSet(list);
			pointSet.Simplify();
			return new Polygon(pointSet.Points);
		}

		
		public static Polygon FromRectangle(in DoubleRectangle rect, double degrees)
		{
			Polygon polygon = new Polygon(in rect);
			PointD center = rect.GetCenter();
			polygon.Rotate(in center, degrees);
			return polygon;
		}

		/// <summary>
		/// Moves each vertex's offset from Centroid by the factor: with centre (0,0) and expand 2,
		/// vertex (1,1) becomes (2,2). This polygon is left unchanged.
		/// </summary>
		public Polygon Scale(float expand)
		{
			PointD center = Centroid();
			List<PointD> list = new List<PointD>();
			foreach (PointD p in Vertices())
			{
				list.Add(new PointD((p.X - center.X) * expand + center.X, (p.Y - center.Y) * expand + center.Y));
			}
			return new Polygon(list);
		}

		
		public override string ToString()
		{
			string format = "Points: {0}\r\nArea: {1}";
			object points = vertices.Count;
			// ComputeArea reports 0 for fewer than three vertices rather than throwing.
			object area = ComputeArea();
			return string.Format(format, points, area);
		}

		/// <summary>
		/// Counts forward steps from pt1 to pt2 round a ring of vertexCount. With pt1=3, pt2=1 and
		/// count 4 the result is 1+4-3 = 2.
		/// </summary>
		private static int CircularIndexDistance(int pt1, int pt2, int vertexCount)
		{
			if (pt1 == pt2)
			{
				return 0;
			}
			if (pt1 < pt2)
			{
				return pt2 - pt1;
			}
			return pt2 + vertexCount - pt1;
		}
	}
}
