/*
 * Accumulates an axis-aligned extent from points, segments, rectangles, polygons, polylines and
 * other accumulators by keeping running minimum and maximum X and Y. Polygons, polylines and point
 * sequences all pass through Include one point at a time. Inflate and Offset grow the current
 * extent, and Bounds or BoundsF read it out, giving a zero rectangle while nothing has been
 * included.
 */
using System.Collections.Generic;
using System.Drawing;

using Geometry5;
using Geometry10;
using Geometry6;
using Geometry7;
using Geometry11;

using Bootstrap;

namespace Spatial2
{
    /// <summary>
    /// Axis-aligned bounding box.
    /// </summary>
    public partial class BoundsAccumulator
    {
        /// <summary>
        /// Tracks whether anything was included; Bounds and BoundsF test this flag rather than the
        /// sentinel values, and Inflate and Offset leave it unchanged.
        /// </summary>
        private bool isEmpty;

        private double minX;

        private double maxX;

        private double minY;

        private double maxY;

        /// <summary>
        /// An empty box: the first point included sets both the min and the max of each axis.
        /// </summary>
        public BoundsAccumulator()
        {
            InitGuard.EnsureInitialized();
            isEmpty = true;
            // double.MinValue is the most negative double, not the smallest positive one, so any
            // real coordinate exceeds it.
            minX = double.MaxValue;
            maxX = double.MinValue;
            minY = double.MaxValue;
            maxY = double.MinValue;
        }

        public BoundsAccumulator(IEnumerable<PointD> points) : this()
        {
            InitGuard.EnsureInitialized();
            // An empty sequence leaves the box empty, since isEmpty is only cleared by an actual
            // include.
            IncludeAll(points);
        }

        public void Include(in PointD point)
        {
            isEmpty = false;
            if (point.X < minX)
            {
                minX = point.X;
            }
            if (point.X > maxX)
            {
                maxX = point.X;
            }
            if (point.Y < minY)
            {
                minY = point.Y;
            }
            if (point.Y > maxY)
            {
                maxY = point.Y;
            }
        }

        public void IncludeAll(IEnumerable<PointD> points)
        {
            foreach (PointD item in points)
            {
                Include(in item);
            }
        }

        public void IncludeSegment(LineSegment segment)
        {
            isEmpty = false;
            // Only the two endpoints are needed, since a straight segment's extent lies between
            // them.
            PointD point = segment.Start;
            Include(in point);
            point = segment.End;
            Include(in point);
        }

        /// <summary>
        /// Left, Top, Right and Bottom of a System.Drawing rectangle are X, Y, X+Width and
        /// Y+Height, so the whole rectangle area is covered, not just its origin.
        /// </summary>
        public void IncludeRect(in Rectangle rect)
        {
            isEmpty = false;
            if (rect.Left < minX)
            {
                minX = rect.Left;
            }
            if (rect.Right > maxX)
            {
                maxX = rect.Right;
            }
            if (rect.Top < minY)
            {
                minY = rect.Top;
            }
            if (rect.Bottom > maxY)
            {
                maxY = rect.Bottom;
            }
        }

        public void IncludeRectF(in RectangleF rect)
        {
            isEmpty = false;
            if (rect.Left < minX)
            {
                minX = rect.Left;
            }
            if (rect.Right > maxX)
            {
                maxX = rect.Right;
            }
            if (rect.Top < minY)
            {
                minY = rect.Top;
            }
            if (rect.Bottom > maxY)
            {
                maxY = rect.Bottom;
            }
        }

        public void IncludeBox(in DoubleRectangle rect)
        {
            isEmpty = false;
            if (rect.Left < minX)
            {
                minX = rect.Left;
            }
            if (rect.Right > maxX)
            {
                maxX = rect.Right;
            }
            if (rect.GetTop() < minY)
            {
                minY = rect.GetTop();
            }
            if (rect.GetBottom() > maxY)
            {
                maxY = rect.GetBottom();
            }
        }

        public void IncludeShapes(Polygon polygon)
        {
            IncludeAll(polygon.Vertices());
        }

        public void IncludeItems(Polyline polyline)
        {
            IncludeAll(polyline.Points());
        }

        /// <summary>
        /// An empty other still returns a zero box from Bounds, so it is skipped rather than
        /// included.
        /// </summary>
        public void IncludeCache(BoundsAccumulator other)
        {
            if (other.isEmpty)
            {
                return;
            }
            DoubleRectangle rect = other.Bounds();
            IncludeBox(in rect);
        }

        public void Inflate(double percent)
        {
            // Grows each axis by percent of its current length, split between both sides: width 10
            // at 20 percent gives halfWidth 1, so the width becomes 12.
            percent /= 100.0;
            double halfWidth = (maxX - minX) * percent / 2.0;
            double halfHeight = (maxY - minY) * percent / 2.0;
            minX -= halfWidth;
            maxX += halfWidth;
            minY -= halfHeight;
            maxY += halfHeight;
        }

        public void Offset(int amount)
        {
            // Moves every edge outward by amount, so each axis grows by twice it: width 10 with
            // amount 3 becomes 16, and a negative amount shrinks the box.
            minX -= amount;
            maxX += amount;
            minY -= amount;
            maxY += amount;
        }

        public DoubleRectangle Bounds()
        {
            if (isEmpty)
            {
                return new DoubleRectangle(0.0, 0.0, 0.0, 0.0);
            }
            // Passes corner coordinates (min and max), unlike BoundsF, which needs origin plus
            // width and height.
            return new DoubleRectangle(minX, minY, maxX, maxY);
        }

        public RectangleF BoundsF()
        {
            if (isEmpty)
            {
                return new RectangleF(0f, 0f, 0f, 0f);
            }
            // RectangleF takes x, y, width and height, so the extents are subtracted: minX 2 and
            // maxX 5 give width 3.
            return new RectangleF((float)minX, (float)minY, (float)(maxX - minX), (float)(maxY - minY));
        }
    }
}
