/*
 * Holds an ordered list of points and caches their average position until the list changes. Add
 * and Clear discard the cache, and Centroid computes it again on the next call. SortByX reorders
 * the points in place and keeps the cache, because reordering does not change the average.
 * Enumeration hands out the underlying list's enumerator.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Geometry5;

namespace Geometry.Collections
{
    public class PointList : IEnumerable<PointD>
    {
        private readonly List<PointD> points;

        /// <summary>
        /// Cached centroid; null means Centroid must compute it again.
        /// </summary>
        private PointD? centroid;

        public PointList()
        {
            this.points = new List<PointD>();
        }

        public int Count() => this.points.Count;

        public PointD GetPoint(int index) => this.points[index];

        public void Add(in PointD point)
        {
            this.centroid = null;
            this.points.Add(point);
        }

        public void Clear()
        {
            this.centroid = null;
            this.points.Clear();
        }

        public PointD Centroid()
        {
            if (!this.centroid.HasValue)
                this.centroid = this.ComputeCentroid();

            return this.centroid.Value;
        }

        private PointD ComputeCentroid()
        {
            var x = 0d;
            var y = 0d;

            foreach (var contourPoint in this.points)
            {
                x += contourPoint.X;
                y += contourPoint.Y;
            }

            // Arithmetic mean of the coordinates, e.g. (0,0), (2,0), (1,3) give (1,1); with no
            // points both divisions are 0/0, which yields NaN.
            return new PointD(x / this.points.Count, y / this.points.Count);
        }

        public void SortByX()
        {
            // Compares X only; List.Sort is not stable, so points with equal X may end up in any
            // relative order.
            this.points.Sort(delegate (PointD c1, PointD c2) {
                return c1.X.CompareTo(c2.X);
            });
        }

        IEnumerator<PointD> IEnumerable<PointD>.GetEnumerator()
        {
            // List enumerators throw InvalidOperationException if Add, Clear or SortByX changes
            // the list during enumeration.
            return this.points.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.points.GetEnumerator();
        }
    }
}
