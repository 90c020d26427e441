namespace Geometry7
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using App.Cursors2;
  using App.Geometry2;
  using App.Logging.Engine;
  using Geometry10;
  using Geometry4;
  using Geometry5;
  using Resources3;

  /// <summary>
  /// Represents a polyline and contains a list of points for this polyline and status fields.
  /// </summary>
  public class Polyline
  {
    /// <summary>
    /// Backing store for the points in the polyline.
    /// </summary>
    private List<PointD> points;

    /// <summary>
    /// Cached value for the length of the polyline.
    /// </summary>
    private double? cachedPolyLineLength;

    /// <summary>
    /// Initializes a new instance of the <see cref="Polyline" /> class.
    /// </summary>
    public Polyline()
    {
      this.points = new List<PointD>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Polyline" /> class.
    /// </summary>
    /// <param name="pointsOfPolyLine">Points to copy into the polyline.</param>
    public Polyline(IEnumerable<PointD> pointsOfPolyLine)
    {
      // The enumerable is read only once. The list it produces becomes the backing store, and an
      // empty input is refused.
      List<PointD> pointOfPolyLineList = pointsOfPolyLine.ToList();
      if (!pointOfPolyLineList.Any())
      {
        throw new System.ArgumentException(ResourceStrings.xhw(132996), ResourceStrings.xhw(133088));
      }

      this.points = pointOfPolyLineList;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Polyline" /> class.
    /// </summary>
    /// <param name="lineSegments">Points to copy into the polyline.</param>
    public Polyline(IList<LineSegment> lineSegments)
    {
      this.points = new List<PointD>();
      if (!lineSegments.Any())
      {
        throw new System.ArgumentException(ResourceStrings.xhw(132996), ResourceStrings.xhw(133120));
      }

      foreach (LineSegment segment in lineSegments)
      {
        this.points.Add(segment.Start);
      }

      // Each segment adds its start point, and the end of the last segment closes the line. This
      // assumes every segment starts where the previous one ended.
      this.points.Add(lineSegments.Last().End);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Polyline" /> class.
    /// </summary>
    /// <param name="otherPolyLine">Polyline to copy points from.</param>
    public Polyline(Polyline otherPolyLine)
    {
      // The copy gets its own list, so later changes to either polyline do not show in the other.
      // The length cache starts empty.
      this.points = new List<PointD>(otherPolyLine.points);
    }

    /// <summary>
    /// Enumeration to settle user's choice as trim head oe trim trail.
    /// </summary>
    public enum TrimHeadOrTrim
    {
      /// <summary>
      /// Trim the head of the polyline.
      /// </summary>
      TrimHead = 0,

      /// <summary>
      /// Trim the trail of the polyline.
      /// </summary>
      TrimTrail = 1
    }

    /// <summary>
    /// Gets the count of points in the polyline.
    /// </summary>
    public int PointCount() => this.points.Count;

    /// <summary>
    /// Gets the count of line segments in the polyline.
    /// </summary>
    public int SegmentCount => this.points.Count - 1;

    /// <summary>
    /// Gets the length of the polyline.
    /// </summary>
    public double Length()
    {
      if (!this.cachedPolyLineLength.HasValue)
      {
        // The length is worked out lazily and cached. Every method that changes the points must
        // set cachedPolyLineLength to null, or Length goes stale.
        this.cachedPolyLineLength = this.LengthUpTo(this.PointCount() - 1);
      }

      return this.cachedPolyLineLength.Value;
    }

    /// <summary>
    /// Gets list of points defining the polyline.
    /// </summary>
    public IEnumerable<PointD> Points() => this.points;

    /// <summary>
    /// Gets list of points defining the polyline.
    /// </summary>
    public IEnumerable<PointF> PointFs => this.points.Select(p => (PointF)p);

    /// <summary>
    /// Gets all line segments of this polyline.
    /// Line segments are the segments of the polyline: (Point[0] -> Point[1]), (Point[1] -> Point[2]), etc.
    /// </summary>
    public IEnumerable<LineSegment> Segments()
    {
      for (int i = 0; i < this.SegmentCount; i++)
      {
        yield return this.GetSegment(i);
      }
    }

    /// <summary>
    /// Gets the line segment of the polyline consisting of the first two points of the polyline.
    /// </summary>
    public LineSegment FirstSegment => this.GetSegment(0);

    /// <summary>
    /// Gets the last line segment of the polyline, which is the segment between the last two points in the polyline.
    /// </summary>
    public LineSegment LastSegment => this.GetSegment(this.points.Count - 2);

    /// <summary>
    /// Gets the first point in the polyline.
    /// </summary>
    public PointD FirstPoint() => this.GetPoint(0);

    /// <summary>
    /// Gets the last point in the polyline.
    /// </summary>
    public PointD LastPoint => this.GetPoint(this.PointCount() - 1);

    /// <summary>
    /// Gets a copy of the polyline with its points in reverse order.
    /// </summary>
    public Polyline Duplicate
    {
      get
      {
        var polygon = new Polyline(this.points);
        polygon.Reverse2();
        return polygon;
      }
    }

    /// <summary>
    /// Computes the shortest distance between two polylines.
    /// </summary>
    /// <param name="polyLineA">First polyline to compute the shortest distance of.</param>
    /// <param name="polyLineB">Second polyline to compute the shortest distance of.</param>
    /// <returns>Distance along each polyline where they are closest, and the shortest distance between them.</returns>
    public static (double distanceAlongPolylineA, double distanceAlongPolyLineB, double shortestDistance)
    ComputeMatchDistances(object polyLineA, object polyLineB)
    {
      // Each polyline's vertices are checked against the other polyline, both ways round. If
      // either polyline has no points, the distances along stay at -1.
      var shortestDistance = double.PositiveInfinity;
      var distanceAlongPolyLineA = -1.0;
      var distanceAlongPolyLineB = -1.0;

      var start = 0;
      // The arguments are typed as object but are cast to Polyline. Any other type throws
      // InvalidCastException.
      foreach (PointD startPointOfLinePolyLineA in ((Polyline)polyLineA).Points())
      {
        (double distanceAlongLineBFound, double distanceFound) = ((Polyline)polyLineB).NearestDistance(startPointOfLinePolyLineA);
        if (distanceFound < shortestDistance)
        {
          shortestDistance = distanceFound;
          // This is the distance along A at vertex number start, because the loop index counts A's
          // points in order.
          distanceAlongPolyLineA = ((Polyline)polyLineA).LengthUpTo(start);
          distanceAlongPolyLineB = distanceAlongLineBFound;
        }

        start++;
      }

      start = 0;
      foreach (PointD startPointOfLinePolyLineB in ((Polyline)polyLineB).Points())
      {
        (double distanceAlongLineAFound, double distanceFound) = ((Polyline)polyLineA).NearestDistance(startPointOfLinePolyLineB);
        if (distanceFound < shortestDistance)
        {
          shortestDistance = distanceFound;
          distanceAlongPolyLineB = ((Polyline)polyLineB).LengthUpTo(start);
          distanceAlongPolyLineA = distanceAlongLineAFound;
        }

        start++;
      }

      return (distanceAlongPolyLineA, distanceAlongPolyLineB, shortestDistance);
    }

    /// <summary>
    /// Gets a point of the polyline at specified index.
    /// </summary>
    /// <param name="index">Index of the polyline point to retrieve.</param>
    /// <returns>Point with the speicified index.</returns>
    public PointD GetPoint(int index)
    {
      return this.points[index];
    }

    /// <summary>
    /// Replaces the point at the specified index with a new point.
    /// </summary>
    /// <param name="index">Index of the point to replace.</param>
    /// <param name="point">Point to replace the point with.</param>
    public void SetPoint(int index, in PointD point)
    {
      this.points[index] = point;
      this.cachedPolyLineLength = null;
    }

    /// <summary>
    /// Gets a line segment of the polyline between two consecutive points in the polyline.
    /// </summary>
    /// <param name="index">Index of the first point on the line segment.</param>
    /// <returns>Line segment.</returns>
    public LineSegment GetSegment(int index)
    {
      return new LineSegment(this.points[index], this.points[index + 1]);
    }

    /// <summary>
    ///   <para>
    /// Determines whether or not a line segment intersects with a segment of the polyline.</para>
    /// </summary>
    /// <param name="lineSegment">Line segment to test.</param>
    /// <returns>true if the line segment intersects with a segment of the polyline; otherwise false.</returns>
    public bool ContainsSegment(LineSegment lineSegment)
    {
      return this.Segments().Any(segment => segment.Intersects(lineSegment));
    }

    /// <summary>
    ///   <para>
    /// Changes the orientation of the points of polyline by reversing the order of the points.  The last point becomes the first, the 2nd to last point becomes the second, etc.
    /// </para>
    /// </summary>
    public void Reverse2()
    {
      this.points.Reverse(); /* reverses the order of the points */
      this.cachedPolyLineLength = null;
    }

    /// <summary>
    /// Adds a point to the polyline.
    /// </summary>
    /// <param name="point">Point to add to the polyline.</param>
    public void AddPoint(in PointD point)
    {
      this.points.Add(point);
      this.cachedPolyLineLength = null;
    }

    /// <summary>
    /// Inserts a point to the polyline after the segment in which the prescribed distance along the line ends.
    /// When the distance lies beyond the polyline, the point is appended.
    /// </summary>
    /// <param name="distanceAlongPolyline">Distance along the polyline to insert the point.</param>
    /// <param name="pointToInsert">Point to insert into polyline.</param>
    public void InsertPointAtDistance(double distanceAlongPolyline, in PointD pointToInsert)
    {
      double totalDistAlongSegment = 0.0d;
      for (int index = 0; index < this.points.Count - 1; index++)
      {
        PointD startPoint = this.points[index];
        PointD endPoint = this.points[index + 1];
        totalDistAlongSegment = totalDistAlongSegment + AngleMath.DistanceBetweenPoints(startPoint, endPoint);

        // if item to be inserted is in between two points
        if (totalDistAlongSegment >= distanceAlongPolyline)
        {
          this.points.Insert(index + 1, pointToInsert);
          this.cachedPolyLineLength = null;
          return;
        }
      }

      // Beyond the end of the line, the point is appended. AddPoint has already cleared the cache.
      this.AddPoint(pointToInsert);
      this.cachedPolyLineLength = null;
    }

    /// <summary>
    /// Inserts a new point on the polyline at the prescribed distance along the line.
    /// </summary>
    /// <param name="distanceAlongPolyline">Distance along the polyline to insert the point.</param>
    public void InsertPointOnPolyLineAtDistanceAlongPolyLine(double distanceAlongPolyline)
    {
      double totalDistance = 0.0;
      for (int index = 0; index < this.points.Count - 1; index++)
      {
        PointD startPoint = this.points[index];
        PointD endPoint = this.points[index + 1];
        double segmentLength = AngleMath.DistanceBetweenPoints(startPoint, endPoint);
        // With >=, a distance that falls exactly on a vertex picks the earlier segment. The new
        // point then goes in right after that segment's start.
        if (totalDistance + segmentLength >= distanceAlongPolyline)
        {
          var ls = new LineSegment(this.points[index], this.points[index + 1]);
          double distanceInSegment = distanceAlongPolyline - totalDistance;

          // Differences below 1e-12 snap to the segment ends, so rounding in the running sum
          // cannot place the point just outside the segment.
          if (Math.Abs(distanceInSegment) < 0.000000000001)
          {
            distanceInSegment = 0.0;
          }

          if (Math.Abs(ls.Length() - distanceInSegment) < 0.000000000001)
          {
            distanceInSegment = ls.Length();
          }

          PointD pointToInsert = ls.PointAtOffsetFromStart(distanceInSegment, 0.0);
          this.points.Insert(index + 1, pointToInsert);
          this.cachedPolyLineLength = null;
          return;
        }

        totalDistance += segmentLength;
      }

      // The loop ran past every segment, so the distance is beyond the length of the polyline. The
      // failure is logged and then thrown.
      Logger.Log(string.Format(ResourceStrings.xhw(133276), distanceAlongPolyline, this.Length()), CursorOptions.General, Logger.LogLevel.Error, ResourceStrings.xhw(133384), ResourceStrings.xhw(133516), 259);
      throw new System.ArgumentException(string.Format(ResourceStrings.xhw(133276), distanceAlongPolyline, this.Length()));
    }

    /// <summary>
    /// Removes a point from the polyline.
    /// </summary>
    /// <param name="point">Point to remove from polyline.</param>
    public void RemovePoint(in PointD point)
    {
      // Only the first point that matches is removed.
      this.points.Remove(point);
      this.cachedPolyLineLength = null;
    }

    /// <summary>
    /// Removes a point from the polyline, specified by its index.
    /// </summary>
    /// <param name="index">Index of the point to remove.</param>
    public void RemovePointAt(int index)
    {
      this.points.RemoveAt(index);
      this.cachedPolyLineLength = null;
    }

    /// <summary>
    /// Finds the xy location of a specified distance along the polyline.
    /// </summary>
    /// <param name="distancefromStartOfPolyline">Distance from the start of the polyline.</param>
    /// <returns>Coordinates of the point at the specified distance.</returns>
    public PointD PointAtDistance(double distancefromStartOfPolyline)
    {
      if (distancefromStartOfPolyline < 0)
      {
        throw new System.ArgumentException(ResourceStrings.xhw(133608));
      }

      // Range checks come first, so the final return after the loop is reached only through
      // rounding in the summed lengths.
      if (distancefromStartOfPolyline > this.Length())
      {
        throw new System.ArgumentException(ResourceStrings.xhw(133608));
      }

      double totalDistance = 0.0;
      for (int index = 0; index < this.points.Count - 1; index++)
      {
        PointD startPoint = this.points[index];
        PointD endPoint = this.points[index + 1];
        double segmentLength = AngleMath.DistanceBetweenPoints(startPoint, endPoint);
        if (totalDistance + segmentLength >= distancefromStartOfPolyline)
        {
          var ls = new LineSegment(this.points[index], this.points[index + 1]);
          double remainingDistance = distancefromStartOfPolyline - totalDistance;
          if (Math.Abs(remainingDistance) < 0.000000000001)
          {
            remainingDistance = 0.0;
          }

          if (Math.Abs(ls.Length() - remainingDistance) < 0.000000000001)
          {
            remainingDistance = ls.Length();
          }

          return ls.PointAtFraction(remainingDistance);
        }

        totalDistance += segmentLength;
      }

      return this.points[this.PointCount() - 1];
    }

    /// <summary>
    /// Gets the line segment at a certain distance along the polyline.
    /// </summary>
    /// <param name="distanceAlongPolyline">Distance along the polyline.</param>
    /// <returns>Line segment at the prescribed distance along the polyline.</returns>
    /// <exception cref="System.ArgumentException">Thrown when the distance lies beyond the end of the polyline.</exception>
    public LineSegment SegmentAtDistance(double distanceAlongPolyline)
    {
      // Negative distances clamp to the first segment, while distances beyond the end throw. The
      // 1e-12 check after the loop lets tiny overshoots return the last segment.
      if (distanceAlongPolyline < 0)
      {
        return this.GetSegment(0);
      }

      double totalDistance = 0.0;
      for (int index = 0; index < this.points.Count - 1; index++)
      {
        PointD startPoint = this.points[index];
        PointD endPoint = this.points[index + 1];
        double segmentLength = AngleMath.DistanceBetweenPoints(startPoint, endPoint);
        if (totalDistance + segmentLength >= distanceAlongPolyline)
        {
          return new LineSegment(this.points[index], this.points[index + 1]);
        }
        else
        {
          totalDistance += segmentLength;
        }
      }

      // if we are here, then the distance along is greater than the line string's length
      if (distanceAlongPolyline - totalDistance > 1e-12)
      {
        throw new System.ArgumentException(string.Format(ResourceStrings.xhw(133674), distanceAlongPolyline, this.Length()));
      }

      return new LineSegment(this.points[this.PointCount() - 2], this.points[this.PointCount() - 1]);
    }

    /// <summary>
    /// This function computes what index and how far along that line segment, the prescribed distance along the polyline is.
    /// </summary>
    /// <param name="distanceAlongPolyline">Length of distance along polyline, to look up polyline segment.</param>
    /// <returns>Item1 is index of polyline segment and item2 is the distance along that polyline segment.</returns>
    public (int index, double length) LocateDistance(double distanceAlongPolyline)
    {
      // Out-of-range input is clamped: a negative distance gives (0, 0), and past the end gives
      // the last segment at its full length.
      if (distanceAlongPolyline < 0.0)
      {
        return (0, 0.0d);
      }

      double totalDistance = 0.0;
      for (int index = 0; index < this.points.Count - 1; index++)
      {
        PointD startPoint = this.points[index];
        PointD endPoint = this.points[index + 1];
        double segmentLength = AngleMath.DistanceBetweenPoints(startPoint, endPoint);
        if (totalDistance + segmentLength >= distanceAlongPolyline)
        {
          var startPointOfSegment = index;
          var ls = new LineSegment(this.points[index], this.points[index + 1]);
          var distanceInSegment = distanceAlongPolyline - totalDistance;

          if (Math.Abs(distanceInSegment) < 0.000000000001)
          {
            distanceInSegment = 0.0;
          }

          if (Math.Abs(ls.Length() - distanceInSegment) < 0.000000000001)
          {
            distanceInSegment = ls.Length();
          }

          return (startPointOfSegment, distanceInSegment);
        }

        totalDistance += segmentLength;
      }

      // if we are here, then the distance along is greater than the line string's length
      var lastLineSegment = new LineSegment(this.points[this.points.Count - 2], this.points[this.points.Count - 1]);
      return (this.points.Count - 2, lastLineSegment.Length());
    }

    /// <summary>
    /// Computes the index of the polyline point nearest to the input point.
    /// </summary>
    /// <param name="point">Point to which the nearest polyline point is searched.</param>
    /// <returns>Index of the polyline point closest to the input point, or -1 if the polyline has no points.</returns>
    public int NearestPointIndex(in PointD point)
    {
      double minimumDistance = double.MaxValue;
      int nearestindex = -1;

      for (int index = 0; index < this.points.Count; index++)
      {
        PointD ls = this.points[index];
        double distance = AngleMath.DistanceBetweenPoints(point, ls);

        if (distance < minimumDistance)
        {
          minimumDistance = distance;
          nearestindex = index;
        }
      }

      return nearestindex;
    }

    /// <summary>
    /// Computes the index of the first point of the line segment at the prescribed distance along a polyline.
    /// </summary>
    /// <param name="distanceAlongLine">Distance along polyline.</param>
    /// <returns>Index of the first polyline point of the line segment at the prescribed distance along the polyline.</returns>
    public int IndexAtDistance(double distanceAlongLine)
    {
      var (item1, _) = this.LocateDistance(distanceAlongLine);
      return item1;
    }

    /// <summary>
    /// Computes the index of the first point of the line segment on which the point of the polyline nearest to the input point lies.
    /// </summary>
    /// <param name="point">Point to which the nearest point on the polyline is searched.</param>
    /// <returns>Index of the first polyline point of the line segment closest to the input point.</returns>
    public int IndexOfNearestPoint(in PointD point)
    {
      double smallestDistanceToPoint;
      // The distance to the nearest point is used only to find the segment. The out value is
      // thrown away.
      double d = this.DistanceToPoint(point, out smallestDistanceToPoint);

      return this.IndexAtDistance(d);
    }

    /// <summary>
    /// Computes the total length of the line segments from the start of the polyline to the indexed point along the polyline.
    /// </summary>
    /// <param name="i">Index of the last point along the polyline to use in computing the distance.</param>
    /// <returns>Total length from the start of the polyline to the point along the polyline at index i.</returns>
    public double LengthUpTo(int i)
    {
      // Fewer than two points means no segments, so the length is 0.
      if (this.PointCount() < 2)
      {
        return 0;
      }

      // Asking for an index equal to PointCount, which is one past the last point, returns the
      // full length. The Length getter itself passes PointCount - 1, so the two cannot call each
      // other forever.
      if (i == this.PointCount())
      {
        return this.Length();
      }

      double length = 0.0;
      // Sums the segments from 0 to i-1. Example: with i = 2 it adds segment 0 and segment 1,
      // giving the distance to point 2.
      for (int k = 0; k < i; k++)
      {
        length += AngleMath.DistanceBetweenPoints(this.points[k], this.points[k + 1]);
      }

      return length;
    }

    /// <summary>
    /// Computes the length of the polyline from its start to the indexed point.
    /// </summary>
    /// <param name="i">Index on the polyline.</param>
    /// <returns>Length of the polyline up to the indexed point.</returns>
    public double LengthBeforeIndex(int i)
    {
      return this.LengthUpTo(i);
    }

    /// <summary>
    /// Computes the length of the polyline from its start through the point following the indexed point.
    /// </summary>
    /// <param name="i">Index on the polyline.</param>
    /// <returns>Length of the polyline up to the point after the indexed point.</returns>
    public double LengthThrough(int i)
    {
      return this.LengthUpTo(i + 1);
    }

    /// <summary>
    /// Computes the angle of the polyline at the indexed point.
    /// </summary>
    /// <param name="index">Index of the point on the polyline.</param>
    /// <returns>Angle in radians at the indexed point.</returns>
    public double TurnAngleAt(int index)
    {
      // At the ends there is only one segment, so the start returns its angle and the end returns
      // π minus its angle. Inner points return π minus the turn between the two segments.
      if (index == 0)
      {
        return this.GetSegment(0).AngleRadians();
      }

      if (index == this.points.Count - 1)
      {
        return Math.PI - this.GetSegment(this.points.Count - 2).AngleRadians();
      }

      LineSegment previousSegment = this.GetSegment(index - 1);
      LineSegment nextSegment = this.GetSegment(index);
      double turn = previousSegment.AngleRadians() - nextSegment.AngleRadians();
      return Math.PI - turn;
    }

    /// <summary>
    /// Computes the polyline position at a prescribed distance along the polyline.
    /// </summary>
    /// <param name="distanceAlongLine">Distance along the polyline.</param>
    /// <returns>Position of the polyline at the prescribed distance along the polyline.</returns>
    public Line LocateAt(double distanceAlongLine)
    {
      if (this.points.Count < 2)
      {
        throw new System.InvalidOperationException(ResourceStrings.xhw(133786));
      }

      var (item1, item2) = this.LocateDistance(distanceAlongLine);
      return this.GetSegment(item1).GetTransformFor(item2);
    }

    /// <summary>
    /// Computes the position at a prescribed distance along the polyline, displaced by an offset.
    /// </summary>
    /// <param name="distanceAlongLine">Distance along the polyline.</param>
    /// <param name="offset">Offset from the polyline.</param>
    /// <returns>Position at the prescribed distance along the polyline and offset.</returns>
    public LineSegment PointAtDistanceOffset(double distanceAlongLine, double offset)
    {
      if (this.points.Count < 2)
      {
        throw new System.InvalidOperationException(ResourceStrings.xhw(133786));
      }

      (int segmentIndex, double length) = this.LocateDistance(distanceAlongLine);

      return this.GetSegment(segmentIndex).CreateCentred(length, offset);
    }

    /// <summary>
    /// Finds where a line segment first intersects the polyline.
    /// </summary>
    /// <param name="lineSegment">Line segment to intersect with the polyline.</param>
    /// <returns>Mark describing the intersection, or null when the line segment does not intersect the polyline.</returns>
    public PolylineMark MeasureSegment(LineSegment lineSegment)
    {
      var mark = new PolylineMark();
      mark.DistanceAlong = 0.0;

      foreach (LineSegment segment in this.Segments())
      {
        LineSegment.IntersectionResult intersection = segment.IntersectWith(lineSegment);
        // Any intersection kind other than the default is treated as a miss, and that whole
        // segment's length is added before moving on.
        if (intersection.Kind != default)
        {
          mark.DistanceAlong += segment.Length();
          continue;
        }

        // The parameters are scaled by the segment lengths, so they are fractions from 0 to 1
        // here. Both results are then clamped to the range of their own line.
        mark.DistanceAlong += intersection.Parameter * segment.Length();
        mark.Offset = intersection.OtherParameter * lineSegment.Length();

        double polylineLength = this.Length();
        if (mark.DistanceAlong < 0.0)
        {
          mark.DistanceAlong = 0.0;
        }

        if (mark.DistanceAlong > polylineLength)
        {
          mark.DistanceAlong = polylineLength;
        }

        double segmentLength = lineSegment.Length();
        if (mark.Offset < 0.0)
        {
          mark.Offset = 0.0;
        }

        if (mark.Offset > segmentLength)
        {
          mark.Offset = segmentLength;
        }

        mark.Point = intersection.Point;
        double angle = lineSegment.AngleRadians() - segment.AngleRadians();
        // The difference is wrapped first, so Residual is the smallest absolute angle between the
        // two lines.
        angle = AngleMath.WrapToPi(angle);
        mark.Residual = Math.Abs(angle);
        return mark;
      }

      return null;
    }

    /// <summary>
    /// Finds where another polyline first intersects this polyline.
    /// </summary>
    /// <param name="otherPolyLine">Polyline to intersect with this polyline.</param>
    /// <returns>Mark whose offset is the distance along the other polyline, or null when the polylines do not intersect.</returns>
    public PolylineMark MeasureAgainst(Polyline otherPolyLine)
    {
      double otherLength = otherPolyLine.Length();
      double distanceAlongOther = 0.0;

      foreach (LineSegment segment in otherPolyLine.Segments())
      {
        PolylineMark mark = this.MeasureSegment(segment);
        if (mark != null)
        {
          // Offset is moved from the hit segment to the whole other polyline by adding the lengths
          // of the segments before it.
          mark.Offset = mark.Offset + distanceAlongOther;
          if (mark.Offset < 0.0)
          {
            mark.Offset = 0.0;
          }

          if (mark.Offset > otherLength)
          {
            mark.Offset = otherLength;
          }

          return mark;
        }

        distanceAlongOther = distanceAlongOther + segment.Length();
      }

      return null;
    }

    /// <summary>
    /// Computes the distance along the polyline at which a line segment intersects it.
    /// When they do not intersect, the start or end of the polyline is used, whichever is closer to the line segment.
    /// </summary>
    /// <param name="lineSegment">Line segment to intersect with the polyline.</param>
    /// <returns>Distance along the polyline.</returns>
    public double SegmentDistanceAlong(LineSegment lineSegment)
    {
      PolylineMark mark = this.MeasureSegment(lineSegment);
      if (mark != null)
      {
        return mark.DistanceAlong;
      }

      PointD firstPoint = this.GetPoint(0);
      PointD lastPoint = this.GetPoint(this.PointCount() - 1);
      double distanceToFirst = lineSegment.SignedDistanceTo(firstPoint);
      double distanceToLast = lineSegment.SignedDistanceTo(lastPoint);
      // Signed distances are compared directly, so the result depends on the side of the segment
      // each end lies on, not only on how far away it is.
      if (distanceToFirst < distanceToLast)
      {
        return 0.0;
      }

      return this.Length();
    }

    /// <summary>
    /// Finds where a line intersects the polyline.
    /// When they do not intersect, the start or end of the polyline is used, whichever is closer to the line.
    /// </summary>
    /// <param name="line">Line to intersect with the polyline.</param>
    /// <returns>Distance along the polyline and the point found.</returns>
    public (double, PointD) FindDistanceOnPolyline(Line line)
    {
      double distanceAlongPolyline = 0.0;
      foreach (LineSegment segment in this.Segments())
      {
        PointD? intersection = line.IntersectSegment(segment);
        if (intersection.HasValue)
        {
          // This adds the distance from the segment start to the crossing onto the lengths of the
          // segments before it.
          distanceAlongPolyline += new LineSegment(segment.Start, intersection.Value).Length();
          if (distanceAlongPolyline > this.Length())
          {
            distanceAlongPolyline = this.Length();
          }

          if (distanceAlongPolyline < 0.0)
          {
            distanceAlongPolyline = 0.0;
          }

          return (distanceAlongPolyline, intersection.Value);
        }

        distanceAlongPolyline += segment.Length();
      }

      PointD firstPoint = this.GetPoint(0);
      PointD lastPoint = this.GetPoint(this.PointCount() - 1);
      double? distanceToFirst = line.DistanceTo(firstPoint);
      double? distanceToLast = line.DistanceTo(lastPoint);
      // If the line cannot give a distance to either end point, there is no way to pick an end, so
      // this throws.
      if (!distanceToFirst.HasValue || !distanceToLast.HasValue)
      {
        throw new System.InvalidOperationException(ResourceStrings.xhw(133898));
      }

      if (distanceToFirst < distanceToLast)
      {
        return (0.0, firstPoint);
      }

      return (this.Length(), lastPoint);
    }

    /// <summary>
    /// Computes the distance along the polyline to the polyline's nearest point to the input point.
    /// </summary>
    /// <param name="point"> xy-coordinate of point.</param>
    /// <param name="distanceFromPointToPoisition">out parameter containing the distance from the point to its closest point on the polyline.</param>
    /// <returns>Distance along the polyline, to the polyline's nearest point, to the input point.</returns>
    public double DistanceToPoint(
      in PointD point,
      out double distanceFromPointToPoisition)
    {
      double minimumDistanceFoundSoFar = double.MaxValue;
      double distanceAlongPolyLineAtPointThatWasFound = 0.0;
      double currentDistanceAlongPolyline = 0.0;

      for (int index = 0; index < this.SegmentCount; index++)
      {
        LineSegment ls = this.GetSegment(index);
        double segmentLength = ls.Length();
        double perpendicularDistance = ls.DistanceTo(point);
        double distanceAlongSegment = ls.SignedDistanceFrom(point);

        double distanceToPoint;
        // Before the segment start, the nearest point is the start vertex. Past the segment end,
        // it is the end vertex. Only in between does the perpendicular distance count.
        if (distanceAlongSegment <= 0.0)
        {
          distanceToPoint = new LineSegment(point, ls.Start).Length();
        }
        else if (distanceAlongSegment >= segmentLength)
        {
          distanceToPoint = new LineSegment(point, ls.End).Length();
        }
        else
        {
          distanceToPoint = perpendicularDistance;
        }

        // Strict less-than means ties go to the earlier segment, so a point at a shared vertex is
        // placed at the end of the first of the two segments.
        if (distanceToPoint < minimumDistanceFoundSoFar)
        {
          minimumDistanceFoundSoFar = distanceToPoint;
          if (distanceAlongSegment <= 0.0)
          {
            distanceAlongPolyLineAtPointThatWasFound = currentDistanceAlongPolyline;
          }
          else if (distanceAlongSegment >= segmentLength)
          {
            distanceAlongPolyLineAtPointThatWasFound = currentDistanceAlongPolyline + segmentLength;
          }
          else
          {
            distanceAlongPolyLineAtPointThatWasFound = currentDistanceAlongPolyline + distanceAlongSegment;
          }
        }

        currentDistanceAlongPolyline += segmentLength;
      }

      distanceFromPointToPoisition = minimumDistanceFoundSoFar;

      if (distanceAlongPolyLineAtPointThatWasFound > this.Length())
      {
        distanceAlongPolyLineAtPointThatWasFound = this.Length();
      }

      return distanceAlongPolyLineAtPointThatWasFound;
    }

    /// <summary>
    /// Gets the distance along the polyline of the polyline's point nearest to a provided point, and the distance to it.
    /// </summary>
    /// <param name="point">Point to which the polyline is to be compared with.</param>
    /// <returns>Distance along the polyline of the nearest point, and the shortest distance to the input point.</returns>
    public (double, double) NearestDistance(in PointD point)
    {
      LineSegment.HitTestResult nearest = default(LineSegment.HitTestResult);
      // Starts at MaxValue. With no segments, the returned distance stays at MaxValue and the
      // position along stays at 0.
      nearest.Distance = double.MaxValue;
      double tmpDistanceAlongPolyline = 0.0;
      double distanceAlongPolyline = 0.0;
      foreach (var lineSegment in this.Segments())
      {
        LineSegment.HitTestResult hit = lineSegment.HitTest(point, out bool _);
        if (hit.Distance < nearest.Distance)
        {
          nearest = hit;
          // hit.Parameter is added to a running distance, so it is used as a length along the
          // segment, not as a fraction.
          distanceAlongPolyline = tmpDistanceAlongPolyline + hit.Parameter;
        }

        tmpDistanceAlongPolyline += lineSegment.Length();
      }

      double totalDistance = this.Length();

      // The result is clamped to the range [0, Length] to absorb rounding at the ends of the
      // polyline.
      if (distanceAlongPolyline > totalDistance)
      {
        distanceAlongPolyline = totalDistance;
      }

      if (distanceAlongPolyline < 0.0)
      {
        distanceAlongPolyline = 0.0;
      }

      return (distanceAlongPolyline, nearest.Distance);
    }

    /// <summary>
    /// Offsets the polyline by the prescribed distance.
    /// </summary>
    /// <param name="xOffset">Offset along the X axis in x coordinate.</param>
    /// <param name="yOffset">Offset along the Y axis in y coordinate.</param>
    /// <returns>Polyline offset from its original position.</returns>
    public Polyline Translate(double xOffset, double yOffset)
    {
      // Translate and Rotate return new polylines and leave this one unchanged.
      var offSet = new Polyline();
      foreach (var point in this.points)
      {
        offSet.AddPoint(new PointD(point.X + xOffset, point.Y + yOffset));
      }

      return offSet;
    }

    /// <summary>
    /// Rotates the polyline around a rotation origin by a prescribed angle.
    /// </summary>
    /// <param name="rotationOrigin">Rotation origin of the rotation.</param>
    /// <param name="angleInRadians">Angle to rotate the polyline by on the origin.</param>
    /// <returns>Polyline rotated by a prescribed angle around an origin.</returns>
    public Polyline Rotate(in PointD rotationOrigin, double angleInRadians)
    {
      var rotatePolyline = new Polyline();
      foreach (var point in this.points)
      {
        rotatePolyline.AddPoint(point.Rotate(in rotationOrigin, angleInRadians));
      }

      return rotatePolyline;
    }

    /// <summary>
    /// Shortens a polyline by cutting the prescribed length from its head or its trail.
    /// </summary>
    /// <param name="trimLength">Length to cut from the polyline.</param>
    /// <param name="userChoice">User's choice as to whether or not to trim the head or trail of the polyline.</param>
    public void Trim(double trimLength, TrimHeadOrTrim userChoice)
    {
      if (trimLength < 0)
      {
        throw new System.ArgumentOutOfRangeException(ResourceStrings.xhw(133936), trimLength, ResourceStrings.xhw(133952));
      }

      // Trimming the whole length or more is refused, because the remaining slice would be empty
      // or a single point.
      if (trimLength >= this.Length())
      {
        throw new System.ArgumentOutOfRangeException(ResourceStrings.xhw(133936), trimLength, ResourceStrings.xhw(134012));
      }

      // The trimmed points replace the list outright, so the length cache has to be cleared on the
      // next line. Without that, Length would keep the untrimmed value.
      this.points = userChoice == TrimHeadOrTrim.TrimHead
        ? this.Slice(trimLength, this.Length()).Points().ToList()
        : this.Slice(0.0, this.Length() - trimLength).Points().ToList();
      this.cachedPolyLineLength = null;
    }

    /// <summary>
    /// Brings a polyline to the desired length by lengthening its last line segment or by cutting its trail.
    /// </summary>
    /// <param name="desiredPolylineLength">Desired length of the polyline.</param>
    public void Extend(double desiredPolylineLength)
    {
      if (desiredPolylineLength <= 0)
      {
        throw new System.ArgumentOutOfRangeException(ResourceStrings.xhw(134120), desiredPolylineLength, ResourceStrings.xhw(134012));
      }

      // A shorter target cuts the tail off by slicing. An equal target falls through and lengthens
      // by zero.
      if (desiredPolylineLength < this.Length())
      {
        this.points = this.Slice(0.0, desiredPolylineLength).Points().ToList();
        this.cachedPolyLineLength = null;
        return;
      }

      // Lengthening moves only the last vertex along the direction of the last segment. Example:
      // on a line of length 10, Extend(12) pushes the end point 2 further along that segment.
      LineSegment lastSegment = this.LastSegment;
      // TrimEnd is given a positive extra length, so here it grows the segment instead of
      // shortening it.
      lastSegment.TrimEnd(desiredPolylineLength - this.Length());
      // The last point is written into the list directly, without SetPoint, so the cache is
      // cleared by hand on the next line.
      this.points[this.PointCount() - 1] = lastSegment.End;
      this.cachedPolyLineLength = null;
    }

    /// <summary>
    /// Gets the centroid of the polyline.
    /// </summary>
    /// <returns>Centroid of the polyline.</returns>
    public PointD Centroid()
    {
      int count = this.points.Count;
      double cx = 0.0;
      double cy = 0.0;
      foreach (PointD point in this.points)
      {
        cx += point.X;
        cy += point.Y;
      }

      // With no points, this divides zero by zero and both coordinates come out as NaN. This is
      // the mean of the vertices, not weighted by segment length.
      return new PointD(cx / count, cy / count);
    }

    /// <summary>
    /// Gets the part of the polyline between two distances along the polyline.
    /// When the start distance is greater than the end distance, the part is returned with its points in reverse order.
    /// </summary>
    /// <param name="startDistance">Distance along the polyline where the part starts.</param>
    /// <param name="endDistance">Distance along the polyline where the part ends.</param>
    /// <returns>Part of the polyline, or an empty polyline when it has fewer than two points.</returns>
    public Polyline Slice(double startDistance, double endDistance)
    {
      if (startDistance < 0)
      {
        throw new System.ArgumentOutOfRangeException(ResourceStrings.xhw(134142), startDistance, ResourceStrings.xhw(134174));
      }

      if (endDistance < 0)
      {
        throw new System.ArgumentOutOfRangeException(ResourceStrings.xhw(134244), endDistance, ResourceStrings.xhw(134272));
      }

      // A start distance past the end gives an empty polyline rather than an exception. An end
      // distance past the end is clamped later on.
      if (startDistance > this.Length())
      {
        return new Polyline();
      }

      if (startDistance > endDistance)
      {
        // Swapping the bounds and then taking Duplicate gives the same points as a forward slice,
        // but ordered from startDistance towards endDistance.
        return this.Slice(endDistance, startDistance).Duplicate;
      }

      var slice = new Polyline();
      double segmentStartDistance = 0.0;
      foreach (LineSegment segment in this.Segments())
      {
        bool startAdded = false;
        double segmentLength = segment.Length();

        // Only the first segment that holds startDistance adds the start point. When startDistance
        // falls exactly on a vertex, the earlier segment takes it, and the later segment skips it
        // because the slice is no longer empty.
        if (slice.PointCount() == 0
          && startDistance >= segmentStartDistance
          && startDistance <= segmentStartDistance + segmentLength)
        {
          // PointAtFraction is passed a distance into the segment here, not a fraction from 0 to
          // 1. The same holds in PointAtDistance. Callers depend on this, so keep the argument as
          // a length.
          slice.AddPoint(segment.PointAtFraction(startDistance - segmentStartDistance));
          startAdded = true;
        }

        if (slice.PointCount() > 0)
        {
          if (endDistance >= segmentStartDistance && endDistance <= segmentStartDistance + segmentLength)
          {
            PointD endPoint = segment.PointAtFraction(endDistance - segmentStartDistance);
            // When the start and end fall in the same segment, the segment start has to be left
            // out, or the slice would run backwards through that vertex.
            if (!startAdded)
            {
              slice.AddPoint(segment.Start);
            }

            slice.AddPoint(endPoint);
            // If fewer than two points were gathered, an empty polyline is returned so the caller
            // never receives a lone point.
            return slice.PointCount() >= 2 ? slice : new Polyline();
          }

          if (!startAdded)
          {
            slice.AddPoint(segment.Start);
          }
        }

        segmentStartDistance += segmentLength;
      }

      // This is reached only when endDistance lies past the end of the line, so the slice is
      // closed with the last vertex. Example: on a line of length 10, Slice(4, 15) ends at the
      // last point.
      slice.AddPoint(this.points.Last());
      if (slice.PointCount() < 2)
      {
        slice = new Polyline();
      }

      return slice;
    }

    /// <summary>
    /// Calculates the offset curve which is displaced by either a positive or negative distance orthogonally from the polyline.
    /// </summary>
    /// <param name="distance">Offset distance used to displace the polyline.</param>
    /// <returns>Offset polyline.</returns>
    public Polyline Offset(double distance)
    {
      int count = this.points.Count;
      var offsetPolyline = new Polyline();

      LineSegment previousSegment = this.FirstSegment;
      // The first and last offset points are plain perpendicular shifts of the end vertices. Only
      // the inner vertices get mitred.
      offsetPolyline.AddPoint(previousSegment.PointAtOffsetFromStart(0.0, distance));

      // The polyline needs at least two points, because FirstSegment reads points 0 and 1.
      for (int pointOfPolyline = 1; pointOfPolyline < count - 1; pointOfPolyline++)
      {
        LineSegment currentSegment = this.GetSegment(pointOfPolyline);
        // The offset corner is shifted along the previous segment by distance·tan(half the turn),
        // so the two offset edges meet. Example: a 90° turn with distance 1 moves the corner back
        // or forward by 1. At a 180° reversal, tan blows up.
        double halfAngle = 0.5 * (previousSegment.AngleRadians() - currentSegment.AngleRadians());
        PointD cornerPoint = previousSegment.PointAtOffsetFromEnd(-distance * Math.Tan(halfAngle), distance);
        previousSegment = currentSegment;
        offsetPolyline.AddPoint(cornerPoint);
      }

      offsetPolyline.AddPoint(previousSegment.PointAtOffsetFromEnd(0.0, distance));

      return offsetPolyline;
    }

    /// <summary>
    /// Describes where a line meets the polyline.
    /// </summary>
    public class PolylineMark
    {
      /// <summary>
      /// Point where the line meets the polyline.
      /// </summary>
      public PointD Point;

      /// <summary>
      /// Distance along the polyline of the point.
      /// </summary>
      public double DistanceAlong;

      /// <summary>
      /// Distance along the line of the point.
      /// </summary>
      public double Offset;

      /// <summary>
      /// Absolute angle in radians between the line and the polyline at the point.
      /// </summary>
      public double Residual;
    }
  }
}
