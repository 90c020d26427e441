/*
 * Models a four-cornered outline held as four points in a fixed order, built from two line
 * segments or copied from another instance. Corners and edges are numbered 1 to 4, and
 * UpdateVertex's index tables follow GetEdge's edge numbering. Moving and rotating replace the
 * stored corners in place, while the containment test and equality read them in stored order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using Resources3;

namespace Polygons
{
    public class Quadrilateral : IEquatable<Quadrilateral>
    {
        /// <summary>
        /// Corners run along the first segment, then from the second segment's end back to its
        /// start.
        /// </summary>
        private readonly PointD[] vertices;

        public Quadrilateral(LineSegment a, LineSegment b)
        {
            vertices = new PointD[4];
            vertices[0] = a.Start;
            vertices[1] = a.End;
            vertices[2] = b.End;
            vertices[3] = b.Start;
        }

        public Quadrilateral(Quadrilateral a)
        {
            // A new array is made, so a later SetVertex on either instance leaves the other's
            // array unchanged.
            vertices = new PointD[4];
            vertices[0] = a.vertices[0];
            vertices[1] = a.vertices[1];
            vertices[2] = a.vertices[2];
            vertices[3] = a.vertices[3];
        }

        public PointD GetVertex(int a)
        {
            // Numbers run 1 to 4; 0 or 5 fails with the array's IndexOutOfRangeException.
            return vertices[a - 1];
        }

        public void SetVertex(int a, PointD b)
        {
            vertices[a - 1] = b;
        }

        /// <summary>
        /// Moves the whole outline, unchanged in shape, so that corner 1 lands on the point.
        /// </summary>
        public void AddVertex(PointD b)
        {
            double dX = b.X - vertices[0].X;
            double dY = b.Y - vertices[0].Y;
            for (int i = 0; i < 4; i++)
            {
                vertices[i] = new PointD(vertices[i].X + dX, vertices[i].Y + dY);
            }
        }

        /// <summary>
        /// Moves one edge, numbered as GetEdge numbers them, unchanged in length and direction, so
        /// that its midpoint lands on the point. The other two corners stay.
        /// </summary>
        public void UpdateVertex(int a, PointD b)
        {
            // Each column holds the corners of edge a as GetEdge returns it; for example, a = 3
            // picks corners 1 and 2, the SecondEdge. The shift is read before either corner moves,
            // and a number outside 1 to 4 throws in GetEdge before any corner changes.
            int[] first = { 0, 3, 1, 0 };
            int[] second = { 1, 2, 2, 3 };
            Vector2D shift = b - GetEdge(a).Midpoint();
            vertices[first[a - 1]] += shift;
            vertices[second[a - 1]] += shift;
        }

        public LineSegment GetEdge(int a)
        {
            // Edges 1 and 2 are the two constructor segments in their own directions, and edges 3
            // and 4 join their ends.
            switch (a)
            {
                case 1:
                    return FirstEdge();
                case 2:
                    return ThirdEdge();
                case 3:
                    return SecondEdge();
                case 4:
                    return FourthEdge();
                default:
                    throw new IndexOutOfRangeException(ResourceStrings.xhw(134338));
            }
        }

        public LineSegment FirstEdge() => new LineSegment(vertices[0], vertices[1]);

        public LineSegment ThirdEdge() => new LineSegment(vertices[3], vertices[2]);

        public LineSegment SecondEdge() => new LineSegment(vertices[1], vertices[2]);

        public LineSegment FourthEdge() => new LineSegment(vertices[0], vertices[3]);

        public void Transform(double a)
        {
            // The centre is the midpoint between the two joining edges' midpoints, found once
            // before any corner moves.
            PointD center = new LineSegment(SecondEdge().Midpoint(), FourthEdge().Midpoint()).Midpoint();
            PointD p0 = vertices[0].Rotate(in center, a);
            PointD p1 = vertices[1].Rotate(in center, a);
            PointD p2 = vertices[2].Rotate(in center, a);
            PointD p3 = vertices[3].Rotate(in center, a);
            vertices[0] = p0;
            vertices[1] = p1;
            vertices[2] = p2;
            vertices[3] = p3;
        }

        /// <summary>
        /// This is the stored array itself, so later corner changes show through it.
        /// </summary>
        public IEnumerable<PointD> Points => vertices;

        /// <summary>
        /// The sequence is lazy, so each enumeration converts the corners as they are then.
        /// </summary>
        public IEnumerable<PointF> PointFs => vertices.Select(p => (PointF)p);

        public bool ContainsPoint(in PointD ptTest)
        {
            bool inside = false;
            // This is an even-odd ray test. j trails i, starting at the last corner, so each edge
            // from corner j to corner i is checked once. The Y test passes only edges straddling
            // the point's height, so the division never has a zero denominator.
            int j = 3;
            for (int i = 0; i < 4; i++)
            {
                if (vertices[i].Y > ptTest.Y != vertices[j].Y > ptTest.Y &&
                    ptTest.X < (vertices[j].X - vertices[i].X) * (ptTest.Y - vertices[i].Y) / (vertices[j].Y - vertices[i].Y) + vertices[i].X)
                {
                    inside = !inside;
                }
                j = i;
            }
            return inside;
        }

        public bool Equals(Quadrilateral a)
        {
            if ((object)a == null)
                return false;
            if ((object)this == (object)a)
                return true;
            // Same outline, different start corner or direction: not equal.
            for (int i = 0; i < 4; i++)
            {
                if (!vertices[i].Equals(a.vertices[i]))
                    return false;
            }
            return true;
        }

        public override bool Equals(object a)
        {
            if (a == null)
                return false;
            if ((object)this == a)
                return true;
            // A derived-class instance never equals a base one.
            if (a.GetType() != GetType())
                return false;
            return Equals((Quadrilateral)a);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                for (int i = 0; i < 4; i++)
                    hash = hash * 31 + vertices[i].GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(Quadrilateral a, Quadrilateral b)
        {
            // object.Equals handles null on either side, then calls Equals(object).
            return object.Equals(a, b);
        }

        public static bool operator !=(Quadrilateral a, Quadrilateral b)
        {
            return !object.Equals(a, b);
        }
    }
}
