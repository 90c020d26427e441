/*
 * An immutable axis-aligned rectangle stored as four double edges, where Y grows downward from top
 * to bottom. It converts to and from System.Drawing rectangles and answers containment, overlap
 * and intersection queries against points, segments, polylines, polygons, circles and other
 * rectangles. Most segment queries go through ClipSegment, which calls ClipTest once per edge to
 * narrow a parameter range along the segment. No constructor reorders its edges, so callers may
 * need GetNormalized before relying on Width or Height being positive.
 */
using System;
using System.Drawing;
using Geometry10;
using Geometry5;
using Geometry6;
using Geometry7;
using Geometry.Sizes;
using Geometry.Vectors;
using Resources3;

#nullable enable
namespace Geometry11
{
  public readonly struct DoubleRectangle : IEquatable<DoubleRectangle>
  {
    private readonly double left;
    private readonly double top;
    private readonly double right;
    private readonly double bottom;

    /// <summary>
    /// Edges are stored exactly as given, with no swapping, so a bottom-right point left of or
    /// above the top-left point gives a negative Width or Height.
    /// </summary>
    public DoubleRectangle(in PointD ptTopLeft, in PointD ptBottomRight)
    {
      left = ptTopLeft.X;
      top = ptTopLeft.Y;
      right = ptBottomRight.X;
      bottom = ptBottomRight.Y;
    }

    public DoubleRectangle(double left, double top, double right, double bottom)
    {
      this.left = left;
      this.top = top;
      this.right = right;
      this.bottom = bottom;
    }

    public DoubleRectangle(in PointD ptTopLeft, in DoubleSize size) : this(in ptTopLeft, size.Width, size.Height)
    {
    }

    public DoubleRectangle(in PointD ptTopLeft, double width, double height)
    {
      left = ptTopLeft.X;
      top = ptTopLeft.Y;
      right = ptTopLeft.X + width;
      bottom = ptTopLeft.Y + height;
    }

    public DoubleRectangle(in Rectangle rect)
    {
      left = rect.Left;
      top = rect.Top;
      right = rect.Right;
      bottom = rect.Bottom;
    }

    public DoubleRectangle(in RectangleF rectF)
    {
      left = rectF.Left;
      top = rectF.Top;
      right = rectF.Right;
      bottom = rectF.Bottom;
    }

    /// <summary>
    /// Convert.ToInt32 rounds half to even and throws OverflowException outside the int range.
    /// Width and Height are rounded separately from left and top, so left 0.6, right 1.4 gives X 1
    /// and width 1, with a right edge of 2 rather than round(1.4) = 1.
    /// </summary>
    public static explicit operator Rectangle(in DoubleRectangle rectD)
    {
      return new Rectangle(Convert.ToInt32(rectD.left), Convert.ToInt32(rectD.top), Convert.ToInt32(rectD.Width), Convert.ToInt32(rectD.Height));
    }

    public static explicit operator RectangleF(in DoubleRectangle rectD)
    {
      return new RectangleF((float)rectD.left, (float)rectD.top, (float)rectD.Width, (float)rectD.Height);
    }

    public static implicit operator DoubleRectangle(in RectangleF rectF)
    {
      return new DoubleRectangle(in rectF);
    }

    public static implicit operator DoubleRectangle(in Rectangle rect)
    {
      return new DoubleRectangle(in rect);
    }

    /// <summary>
    /// Positive amounts push each edge outward and negative amounts pull it inward, and no check
    /// stops the edges from crossing.
    /// </summary>
    public DoubleRectangle Inflate(double leftAmount, double topAmount, double rightAmount, double bottomAmount)
    {
      return new DoubleRectangle(left - leftAmount, top - topAmount, right + rightAmount, bottom + bottomAmount);
    }

    public DoubleRectangle Inflate(double amount)
    {
      return new DoubleRectangle(left - amount, top - amount, right + amount, bottom + amount);
    }

    public DoubleRectangle Offset(in Vector2D offsetVector)
    {
      return new DoubleRectangle(left + offsetVector.GetX(), top + offsetVector.GetY(), right + offsetVector.GetX(), bottom + offsetVector.GetY());
    }

    public double Left => left;

    public double GetTop()
    {
      return top;
    }

    public double Right => right;

    public double GetBottom()
    {
      return bottom;
    }

    public LineSegment GetLeftEdge()
    {
      return new LineSegment(GetTopLeft(), GetBottomLeft());
    }

    public LineSegment GetTopEdge()
    {
      return new LineSegment(GetTopLeft(), GetTopRight());
    }

    public LineSegment GetRightEdge()
    {
      return new LineSegment(GetTopRight(), GetBottomRight());
    }

    public LineSegment GetBottomEdge()
    {
      return new LineSegment(GetBottomLeft(), GetBottomRight());
    }

    public PointD GetTopLeft()
    {
      return new PointD(left, top);
    }

    public PointD GetTopRight()
    {
      return new PointD(right, top);
    }

    public PointD GetBottomRight()
    {
      return new PointD(right, bottom);
    }

    public PointD GetBottomLeft()
    {
      return new PointD(left, bottom);
    }

    public double Width => right - left;

    public double Height => bottom - top;

    public DoubleSize GetSize()
    {
      return new DoubleSize(Width, Height);
    }

    /// <summary>
    /// Only an exact zero counts as empty, so a rectangle with a negative Width or Height is not
    /// reported as empty.
    /// </summary>
    public bool IsEmpty()
    {
      return Width == 0.0 || Height == 0.0;
    }

    public PointD GetCenter()
    {
      return new PointD(0.5 * (left + right), 0.5 * (top + bottom));
    }

    /// <summary>
    /// Strict comparisons make this a test for lying inside the interior, so a rectangle does not
    /// contain itself or one that shares an edge with it.
    /// </summary>
    public bool Contains(in DoubleRectangle otherRect)
    {
      return otherRect.left > left && otherRect.right < right && otherRect.top > top && otherRect.bottom < bottom;
    }

    public bool Contains(in RectangleF otherRectF)
    {
      return otherRectF.Left > left && otherRectF.Right < right && otherRectF.Top > top && otherRectF.Bottom < bottom;
    }

    public bool ContainsSegment(LineSegment segment)
    {
      return ContainsPoint(segment.Start) && ContainsPoint(segment.End);
    }

    public bool ContainsAllPoints(Polyline polyline)
    {
      foreach (PointD current in polyline.Points())
      {
        if (!ContainsPoint(current))
        {
          return false;
        }
      }

      return true;
    }

    public bool ContainsAllOutlinePoints(Polygon polygon)
    {
      foreach (PointD current in polygon.Vertices())
      {
        if (!ContainsPoint(current))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Unlike ContainsPoint, these comparisons are inclusive, so a circle touching an edge from
    /// inside still counts as contained.
    /// </summary>
    public bool ContainsCircle(in PointD circleCenter, double radius)
    {
      return circleCenter.X - radius >= left && (circleCenter.X + radius <= right && (circleCenter.Y - radius >= top && circleCenter.Y + radius <= bottom));
    }

    /// <summary>
    /// This also returns true for a segment lying wholly inside, where ClipSegment reports both out
    /// values as null.
    /// </summary>
    public bool IntersectsSegment(LineSegment segment)
    {
      return ClipSegment(segment, out _, out _);
    }

    public bool OverlapsSegment(LineSegment segment)
    {
      return ContainsPoint(segment.Start) || ContainsPoint(segment.End) || segment.Intersects(new LineSegment(GetTopLeft(), GetTopRight())) ||
             segment.Intersects(new LineSegment(GetTopRight(), GetBottomRight())) || segment.Intersects(new LineSegment(GetBottomRight(), GetBottomLeft())) ||
             segment.Intersects(new LineSegment(GetBottomLeft(), GetTopRight()));
    }

    public bool IntersectsAnySegment(Polyline polyline)
    {
      foreach (LineSegment current in polyline.Segments())
      {
        if (IntersectsSegment(current))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// The vertex tests and the edge tests miss the case where the rectangle lies wholly inside the
    /// polygon. The final check on a single corner covers that case.
    /// </summary>
    public bool IntersectsOutline(Polygon polygon)
    {
      foreach (PointD current in polygon.Vertices())
      {
        if (ContainsPoint(current))
          return true;
      }
      foreach (LineSegment current in polygon.Edges())
      {
        if (IntersectsSegment(current))
          return true;
      }
      PointD corner = GetTopLeft();
      return polygon.Contains(in corner);
    }

    /// <summary>
    /// Returns whether any part of the segment lies in the rectangle. An out value stays null when
    /// that endpoint needs no clipping. For example, rectangle 0,0,10,10 and segment (-5,5) to
    /// (5,5) give tEnter 0.5 and tExit 1, so clippedStart is (0,5) and clippedEnd is null.
    /// </summary>
    public bool ClipSegment(LineSegment segment, out PointD? clippedStart, out PointD? clippedEnd)
    {
      PointD start = segment.Start;
      PointD end = segment.End;
      double x1 = start.X;
      double y1 = start.Y;
      double x2 = end.X - start.X;
      double y2 = end.Y - start.Y;
      clippedStart = null;
      clippedEnd = null;
      // When both deltas are below 0.0001, the direction is too small to divide by safely, so the
      // segment is treated as a single point.
      if (Math.Abs(x2) < 0.0001 && Math.Abs(y2) < 0.0001)
        return ContainsPoint(in start);
      double tEnter = 0.0;
      double tExit = 1.0;
      // Each call tests the segment against one edge as start + t·delta, with t from 0 to 1.
      // Evaluation stops at the first edge that rejects the segment.
      if (ClipTest(x2, left - x1, ref tEnter, ref tExit) && ClipTest(-x2, x1 - right, ref tEnter, ref tExit) && ClipTest(y2, top - y1, ref tEnter, ref tExit) && ClipTest(-y2, y1 - bottom, ref tEnter, ref tExit))
      {
        if (tEnter > 0.0)
          clippedStart = new PointD(x1 + tEnter * x2, y1 + tEnter * y2);
        if (tExit < 1.0)
          clippedEnd = new PointD(x1 + tExit * x2, y1 + tExit * y2);
        return true;
      }
      return false;
    }

    /// <summary>
    /// A positive denominator means the segment is entering across this edge, so tEnter is raised.
    /// A negative one means it is leaving, so tExit is lowered. Returns false once tEnter would
    /// exceed tExit. A zero denominator means the segment runs parallel to the edge, and a positive
    /// numerator then places it wholly outside.
    /// </summary>
    private static bool ClipTest(double denominator, double numerator, ref double tEnter, ref double tExit)
    {
      if (denominator > 0.0)
      {
        double num = numerator / denominator;
        if (num > tExit)
          return false;
        if (num > tEnter)
          tEnter = num;
      }
      else if (denominator < 0.0)
      {
        double num = numerator / denominator;
        if (num < tEnter)
          return false;
        if (num < tExit)
          tExit = num;
      }
      else if (numerator > 0.0)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The reject tests use strict comparisons, so rectangles that merely share an edge or a corner
    /// count as overlapping.
    /// </summary>
    public bool Overlaps(in DoubleRectangle otherRect)
    {
      if (right < otherRect.left || left > otherRect.right || top > otherRect.bottom || bottom < otherRect.top)
        return false;
      return true;
    }

    public bool Overlaps(in RectangleF otherRect)
    {
      if (right < otherRect.Left || left > otherRect.Right || top > otherRect.Bottom || bottom < otherRect.Top)
        return false;
      return true;
    }

    /// <summary>
    /// No overlap check is made. For disjoint inputs the result has right below left or bottom
    /// above top, giving a negative Width or Height.
    /// </summary>
    public DoubleRectangle Intersect(in DoubleRectangle otherRect)
    {
      double num1 = Math.Max(left, otherRect.left);
      double num2 = Math.Min(right, otherRect.right);
      double num3 = Math.Max(top, otherRect.top);
      double num4 = Math.Min(bottom, otherRect.bottom);
      return new DoubleRectangle(num1, num3, num2, num4);
    }

    /// <summary>
    /// The centre is clamped into the rectangle to find the nearest point on it. For rectangle
    /// 0,0,10,10, centre (13,5) and radius 3, the nearest point is (10,5) and the squared distance
    /// is 9, which is not below 9, so a circle that only touches an edge gives false.
    /// </summary>
    public bool IntersectsCircle(in PointD circleCenter, double radius)
    {
      double closestX = Clamp(circleCenter.X, left, right);
      double closestY = Clamp(circleCenter.Y, top, bottom);
      double dx = circleCenter.X - closestX;
      double dy = circleCenter.Y - closestY;
      return dx * dx + dy * dy < radius * radius;
    }

    private static double Clamp(double value, double min, double max)
    {
      if (value < min)
        return min;
      if (value > max)
        return max;
      return value;
    }

    /// <summary>
    /// Points on an edge are outside, because all four comparisons are strict.
    /// </summary>
    public bool ContainsPoint(in PointD point)
    {
      if (point.X > left && point.X < right && point.Y > top)
        return point.Y < bottom;
      return false;
    }

    public DoubleRectangle Union(in DoubleRectangle otherRect)
    {
      return new DoubleRectangle(left < otherRect.left ? left : otherRect.left, top < otherRect.top ? top : otherRect.top, right > otherRect.right ? right : otherRect.right, bottom > otherRect.bottom ? bottom : otherRect.bottom);
    }

    public double GetMinSide()
    {
      if (Width < Height)
        return Width;
      return Height;
    }

    public double GetMaxSide()
    {
      if (Width > Height)
        return Width;
      return Height;
    }

    public DoubleRectangle GetNormalized()
    {
      // Swaps the coordinates on each axis as needed so that left ≤ right and top ≤ bottom
      // afterwards.
      return new DoubleRectangle(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom));
    }

    /// <summary>
    /// Any side shorter than minimumSize is regrown about its own midpoint, and longer sides stay
    /// as they are. For example, top 4, bottom 6 and minimum 10 give a middle of 5, a new top of 0
    /// and a new bottom of 10.
    /// </summary>
    public DoubleRectangle EnsureMinimumSize(double minimumSize)
    {
      double newLeft = left;
      double newTop = top;
      double newRight = right;
      double newBottom = bottom;
      if (Height < minimumSize)
      {
        double middleY = 0.5 * (GetTop() + GetBottom());
        newTop = middleY - 0.5 * minimumSize;
        newBottom = middleY + 0.5 * minimumSize;
      }
      if (Width < minimumSize)
      {
        double middleX = 0.5 * (Left + Right);
        newRight = middleX + 0.5 * minimumSize;
        newLeft = middleX - 0.5 * minimumSize;
      }
      return new DoubleRectangle(newLeft, newTop, newRight, newBottom);
    }

    public bool Equals(DoubleRectangle other)
    {
      // double.Equals treats NaN as equal to NaN, so rectangles holding NaN edges can still
      // compare equal.
      return left.Equals(other.left) && right.Equals(other.right) && top.Equals(other.top) && bottom.Equals(other.bottom);
    }

    public override bool Equals(object? obj)
    {
      return obj is DoubleRectangle && Equals((DoubleRectangle)obj);
    }

    public override int GetHashCode()
    {
      // The fields are combined in the same order Equals checks them, multiplying by 397 between
      // steps. The arithmetic wraps on overflow because this runs in an unchecked context by
      // default.
      return ((((((left.GetHashCode() * 397) ^ right.GetHashCode()) * 397) ^ top.GetHashCode()) * 397) ^ bottom.GetHashCode());
    }

    public override string ToString()
    {
      // The values go in the order left, top, right, bottom, Width, Height, which fixes the
      // placeholder indices the resource format string uses.
      object[] objArray =
        {
          left,
          top,
          right,
          bottom,
          Width,
          Height
        };
      return string.Format(GetResourceString(134378), objArray);
    }

    private static string GetResourceString(int id)
    {
      return (string)ResourceStrings.xhw(id);
    }
  }
}
