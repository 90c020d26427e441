#pragma warning disable RCS1081 // Split local variable declaration into multiple declarations.

namespace Geometry10
{
    using Point = System.Drawing.Point;
    using PointF = System.Drawing.PointF;
    using System;
    using System.Drawing;
    using Geometry5;
    using Geometry.Vectors;
    using Hits;
    using HitPart = Hits.HitResult;
    using App.Geometry2;
    using Bootstrap;
    using Resources3;


    /// <summary>A basic geometric unit consisting of two points in the plane</summary>
    /// <remarks>The plane is x and y axes, so no companion Z values are provided</remarks>
    public partial class LineSegment : IEquatable<LineSegment>
    {
        /// <summary>End of the line</summary>
        PointD end;
        /// <summary>Start of the line</summary>
        PointD start;

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">Line to copy</param>
        public LineSegment(LineSegment other)
        {
            EnsureInitialized();
            start = other.start;
            end = other.end;
        }


        /// <summary>
        /// Line constructor, setting end-points from their coordinates
        /// </summary>
        /// <param name="xpStart">X-coordinate of the start</param>
        /// <param name="ypStart">Y-coordinate of the start</param>
        /// <param name="xpEnd">X-coordinate of the end</param>
        /// <param name="ypEnd">Y-coordinate of the end</param>
        public LineSegment(double xpStart, double ypStart, double xpEnd, double ypEnd)
        {
            InitGuard.EnsureInitialized();
            start = new PointD(xpStart, ypStart);
            end = new PointD(xpEnd, ypEnd);
        }

        /// <summary>
        /// Line constructor, setting end-points from the points given
        /// </summary>
        /// <param name="ptStart">Start of the line</param>
        /// <param name="ptEnd">End of the line</param>
        public LineSegment(PointD ptStart, PointD ptEnd)
        {
            InitGuard.EnsureInitialized();
            start = ptStart;
            end = ptEnd;
        }


        /// <summary>
        /// Line constructor, setting end-points from origin and length/angle
        /// - if length aLen is zero, the line is degenerate
        /// </summary>
        /// <param name="pointStart">Start of the line</param>
        /// <param name="aLen">The length of the line.</param>
        /// <param name="dAngleRadians">The angle of the line in radians.</param>
        public LineSegment(PointD pointStart, double aLen, double dAngleRadians)
        {
            double dY;
            double dX;

            EnsureInitialized();
            start = pointStart;
            dX = aLen * Math.Cos(dAngleRadians);
            dY = aLen * Math.Sin(dAngleRadians);

            end = new PointD(start.X + dX, start.Y + dY);
        }

        /// <summary>
        /// Gets or sets start of the line
        /// </summary>
        /// <value>Start of the line</value>
        public PointD Start
        {
            get
            {
                return start;
            }
            set
            {
                start = value;
            }
        }

        /// <summary>
        /// Gets or sets end of the line
        /// </summary>
        /// <value>End of the line</value>
        public PointD End
        {
            get
            {
                return end;
            }
            set
            {
                end = value;
            }
        }


        /// <summary>
        /// Start of the line
        /// </summary>
        /// <returns>Start of the line</returns>
        public PointF StartAsPointF()
        {
            return new PointF(ToSingle(start.X), ToSingle(start.Y));
        }

        /// <summary>
        /// End of the line
        /// </summary>
        /// <returns>End of the line</returns>
        public PointF EndAsPointF()
        {
            return new PointF(ToSingle(end.X), ToSingle(end.Y));
        }

        /// <summary>
        /// Get the mid-point of the Line
        /// </summary>
        /// <returns>Mid-point of the line</returns>
        public PointD Midpoint()
        {
            return new PointD((start.X + end.X) / 2, (start.Y + end.Y) / 2);
        }

        /// <summary>
        /// Determines if the line is of zero length and thus degenerate
        /// </summary>
        /// <returns>true if the line is zero value; otherwise false</returns>
        public bool IsZeroLength()
        {
            return start.Equals(end);
        }

        /// <summary>
        /// Gets the difference between the X-Coord of the start and end
        /// </summary>
        /// <returns>The Difference in X-Coordinates</returns>
        public double DeltaX()
        {
            return end.X - start.X;
        }

        /// <summary>
        /// Gets the difference between the Y-Coord of the start and end
        /// </summary>
        /// <returns>The Difference in Y-Coordinates</returns>
        public double DeltaY()
        {
            return end.Y - start.Y;
        }

        /// <summary>
        /// Gets the length of the line
        /// </summary>
        /// <returns>Line length</returns>
        public double Length()
        {
            double dX;
            double dY;

            dX = end.X - start.X;
            dY = end.Y - start.Y;

            return Sqrt(dX * dX + dY * dY);
        }

        /// <summary>
        /// Sets the length of the line whilst keeping the angle unchanged
        /// </summary>
        /// <param name="dLength">Line length</param>
        public void SetLength(double dLength)
        {
            double dX;
            double dY;
            double dFactor;
            double dOffsetX;
            double dOffsetY;

            dX = end.X - start.X;
            dY = end.Y - start.Y;
            // A zero-length line divides 0 by 0 here and leaves the end at NaN. A negative dLength
            // flips the end to the other side of the start.
            dFactor = dLength / Sqrt(dX * dX + dY * dY);
            dOffsetX = dX * dFactor;
            dOffsetY = dY * dFactor;

            end = new PointD(start.X + dOffsetX, start.Y + dOffsetY);
        }


        /// <summary>
        /// Gets the angle of the line in radians
        /// </summary>
        /// <returns>The line angle in radians</returns>
        public double AngleRadians()
        {
            double dX;

            dX = end.X - start.X;
            return Atan2(end.Y - start.Y, dX);
        }

        /// <summary>
        /// Gets the angle of the line in degrees
        /// </summary>
        /// <returns>The line angle in degrees</returns>
        public double AngleDegrees()
        {
            double dX_LessThanZero;

            dX_LessThanZero = end.X - start.X;
            double dY_LessThanZero;

            dY_LessThanZero = end.Y - start.Y;
            // Converts the Atan2 result to degrees, in the range -180 to 180. A zero-length line
            // gives 0.
            return 180 / Math.PI * Atan2(dY_LessThanZero, dX_LessThanZero);
        }

        /// <summary>
        /// Gets the line as a vector from its start to its end
        /// </summary>
        /// <returns>The vector of the line</returns>
        public Vector2D GetBounds()
        {
            return new Vector2D(start, end);
        }

        /// <summary>
        /// Gets the line as an array of Point objects
        /// </summary>
        /// <returns>The Point array</returns>
        public Point[] ToPointArray()
        {
            // The conversion to the integer Point type loses any fractional part, so writing this
            // back through SetFromPoints does not round-trip exactly.
            return new Point[] {
		(Point)start,
		(Point)end
	};
        }

        /// <summary>
        /// Sets the line start and end points from the integer array provided
        /// </summary>
        /// <param name="pts">Array containing the start and end coordinates of the line</param>
        public void SetFromPoints(Point[] pts)
        {
            // Only the first two elements are read. A shorter array throws.
            start = FromPoint(pts[0]);
            end = FromPoint(pts[1]);
        }


        /// <summary>
        /// Gets the line as an array of its two points
        /// </summary>
        /// <returns>The point array</returns>
        public PointD[] ToPointPair()
        {
            return new PointD[]
            {
                start,
                end
            };
        }

        /// <summary>
        /// Sets the line start and end points from the point array provided
        /// </summary>
        /// <param name="pts">Point array containing the start and end coordinates of the line</param>
        public void SetFromPointPair(PointD[] pts)
        {
            start = pts[0];
            end = pts[1];
        }

        /// <summary>
        /// Gets the line as an array of PointF objects
        /// </summary>
        /// <returns>The PointF Array</returns>
        public PointF[] ToPointFArray()
        {
            return new PointF[] {
		(PointF)start,
		(PointF)end
	};
        }
        /// <summary>
        /// Sets the line start and end points from the PointF array provided
        /// </summary>
        /// <param name="pts">PointF array containing the start and end coordinates of the line</param>
        public void SetFromPointFArray(PointF[] pts)
        {
            start = FromPointF(pts[0]);
            end = FromPointF(pts[1]);
        }


        /// <summary>
        /// Determines if this line is more horizontal than vertical
        /// </summary>
        /// <returns>true if more horizontal than vertical; otherwise false</returns>
        public bool IsMostlyHorizontal()
        {
            // When the X and Y extents are equal, such as a diagonal or a zero-length line, both
            // this and IsMostlyVertical return false.
            return Math.Abs(start.X - end.X) > Abs(start.Y - end.Y);
        }

        /// <summary>
        /// Determines if this line is more vertical than horizontal
        /// </summary>
        /// <returns>true if more vertical than horizontal; otherwise false</returns>
        public bool IsMostlyVertical()
        {
            return Abs(start.Y - end.Y) > Abs(start.X - end.X);
        }

        /// <summary>
        /// Determines if line direction is left to right
        /// </summary>
        /// <returns>true if left to right; otherwise false</returns>
        public bool IsLeftToRight()
        {
            return start.X < end.X;
        }

        /// <summary>
        /// Determines if line direction is right to left
        /// </summary>
        /// <returns>true if right to left; otherwise false</returns>
        public bool IsRightToLeft()
        {
            return start.X > end.X;
        }

        /// <summary>
        /// Determines if line direction is top to bottom
        /// </summary>
        /// <returns>true if top to bottom; otherwise false</returns>
        public bool IsTopToBottom()
        {
            // In Windows Forms screen coordinates Y grows downward, so an increasing Y means top
            // to bottom.
            return start.Y < end.Y;
        }

        /// <summary>
        /// Determines if line direction is bottom to top
        /// </summary>
        /// <returns>true if bottom to top; otherwise false</returns>
        public bool IsBottomToTop()
        {
            return start.Y > end.Y;
        }

        /// <summary>
        /// Determines if end-points are close to another line's
        /// </summary>
        /// <param name="other">Other line</param>
        /// <param name="dEpsilon">used as part of the equality scope</param>
        /// <returns>true if the line start/end points are close to the other's; otherwise false</returns>
        public bool IsNearlyEqualTo(LineSegment other, double dEpsilon)
        {
            return start.IsWithin(other.start, dEpsilon) && end.IsWithin(other.end, dEpsilon);
        }


        /// <summary>
        /// Determines if the end-points are close to the other line's end-points taken in reverse order
        /// </summary>
        /// <param name="other">Other line</param>
        /// <param name="dEpsilon">used as part of the equality scope</param>
        /// <returns>true if the start is close to the other's end and the end close to the other's start; otherwise false</returns>
        public bool IsReversedNear(LineSegment other, double dEpsilon)
        {
            return start.IsWithin(other.end, dEpsilon) && end.IsWithin(other.start, dEpsilon);
        }


        /// <summary>
        /// Determines if the specified line has the same end-points as this one.
        /// </summary>
        /// <param name="other">The line to compare with this one.</param>
        /// <returns>true if the specified line is equal to this one; otherwise, false.</returns>
        public bool Equals(LineSegment other)
        {
            if (other == null)
            {
                return false;
            }

            if ((object)this == other)
            {
                return true;
            }

            // Equality is exact, end-point by end-point, and depends on direction, so a reversed
            // line is not equal. Use IsReversedNear or IsNearlyEqualTo for tolerant matching.
            if (!end.Equals(other.End))
            {
                return false;
            }

            return start.Equals(other.Start);
        }


        /// <summary>
        /// Overrides <see cref="M:System.Object.Equals(System.Object)" />.
        /// </summary>
        /// <param name="other">The <see cref="T:System.Object" /> to compare with the current <see cref="T:System.Object" />.</param>
        /// <returns>true if the specified <see cref="T:System.Object" /> is equal to the current
        /// <see cref="T:System.Object" />; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            if ((object)this == other)
            {
                return true;
            }

            // The exact runtime types must match, so an instance of a derived type never equals a
            // LineSegment. This keeps the comparison symmetric.
            if (TypesDiffer(other.GetType(), TypeOf(this)))
            {
                return false;
            }

            return Equals((LineSegment)other);
        }


        /// <summary>
        /// Implementation of <see cref="M:System.Object.GetHashCode" />.
        /// </summary>
        /// <returns>A hash code for this line</returns>
        public override int GetHashCode()
        {
            // The hash mixes the end and the start asymmetrically, consistent with Equals
            // depending on direction. Reversed lines will usually hash differently.
            return end.GetHashCode() * 397 ^ start.GetHashCode();
        }


        /// <summary>
        /// Extends the line beyond its end by the amount specified
        /// </summary>
        /// <param name="dAmt">Amount by which to extend the line</param>
        public void TrimEnd(double dAmt)
        {
            // PointAtDistanceFromEnd with a negative distance moves away from the start, so a
            // positive dAmt lengthens the line past its end.
            end = PointAtDistanceFromEnd(-dAmt);
        }

        /// <summary>
        /// Extends the line beyond its start by the amount specified
        /// </summary>
        /// <param name="dAmt">Amount by which to extend the line</param>
        public void TrimStart(double dAmt)
        {
            // Here the argument is a distance, and a negative one goes back past the start, so a
            // positive dAmt lengthens the line before its start.
            start = PointAtFraction(-dAmt);
        }


        /// <summary>
        /// Creates a line between the points at the given distances from the start of this line
        /// </summary>
        /// <param name="dP0">Distance from the start for the new start</param>
        /// <param name="dP1">Distance from the start for the new end</param>
        /// <returns>A new line between the two points</returns>
        public LineSegment Subsegment(double dP0, double dP1)
        {
            PointD ptEnd;
            PointD ptStart;

            // The arguments are distances from the start, not fractions, so Subsegment(0,
            // Length()) reproduces this line.
            ptStart = PointAtFraction(dP0);
            ptEnd = PointAtFraction(dP1);
            return new LineSegment(ptStart, ptEnd);
        }


        /// <summary>
        /// Rotates the line by the angle in radians around the rotation origin
        /// </summary>
        /// <param name="dAngle">The rotation Angle</param>
        /// <param name="rotateOrigin">The rotation origin</param>
        public void RotateAround(double dAngle, in PointD rotateOrigin)
        {
            start = start.Rotate(rotateOrigin, dAngle);
            end = end.Rotate(rotateOrigin, dAngle);
        }


        /// <summary>
        /// Scales the start and end of the line relative to the scale origin
        /// </summary>
        /// <param name="scaleFactors">The factors of scaling</param>
        /// <param name="scaleOrigin">Origin of the scale transformation</param>
        /// <remarks>If you wish to set a line's length to a specific size, use SetLength instead</remarks>
        public void ScaleFrom(in Vector2D scaleFactors, in PointD scaleOrigin)
        {
            start = start.ScaleAround(scaleFactors, scaleOrigin);
            end = end.ScaleAround(scaleFactors, scaleOrigin);
        }

        /// <summary>
        /// Reverses the orientation of the line
        /// </summary>
        public void Swap()
        {
            PointD pt2;

            pt2 = end;
            end = start;
            start = pt2;
        }


        /// <summary>
        /// Reverses the orientation of the line
        /// </summary>
        /// <returns>New Line with reversed orientation</returns>
        public LineSegment Reversed()
        {
            return new LineSegment(end, start);
        }


        /// <summary>
        /// Gets a point that is computed from the parameter t given.
        /// The start is at 0.0 and the end at 1.0, so if t is 0.5 the computed point will be midway.
        /// </summary>
        /// <param name="t">Given Parameter t</param>
        /// <returns>Parameterised point on the infinite line</returns>
        public PointD PointAt(double t)
        {
            double dX;
            double dX2;

            dX = end.X - start.X;
            double dY;

            dY = end.Y - start.Y;
            dX2 = start.X + t * dX;
            double num;

            num = start.Y + t * dY;
            return new PointD(dX2, num);
        }


        /// <summary>
        /// Gets a point that is computed from the parameter t given, measured from the end.
        /// The end is at 0.0 and the start at 1.0.
        /// </summary>
        /// <param name="dFromPoint1">Given Parameter t, measured from the end</param>
        /// <returns>Parameterised point on the infinite line</returns>
        public PointD PointFromEnd(double dFromPoint1)
        {
            double dX;
            double dY;

            dX = start.X - end.X;
            double dX2;

            dY = start.Y - end.Y;
            dX2 = end.X + dFromPoint1 * dX;
            double num;

            num = end.Y + dFromPoint1 * dY;
            return new PointD(dX2, num);
        }

        /// <summary>
        /// Gets a point that is the specified distance from the start towards the end.
        /// Returns the end if the specified distance is equal to Length().
        /// </summary>
        /// <param name="dFromPoint0">The distance from the start to compute the point from.</param>
        /// <returns>The point that is the specified distance away from the start</returns>
        public PointD PointAtFraction(double dFromPoint0)
        {
            // The argument is a distance, not a fraction, despite the name. The exact-match checks
            // return the stored end-points so that no rounding is introduced. A zero-length
            // segment gives Start for 0 and NaN otherwise.
            double dParamT;
            double dLength;

            dLength = Length();
            if (dFromPoint0 == 0)
            {
                return Start;
            }

            if (dFromPoint0 == dLength)
            {
                return End;
            }

            dParamT = dFromPoint0 / dLength;
            // Snaps a parameter within 1e-12 of 0 or 1 so the computed point lands exactly on the
            // end-point.
            if (Math.Abs(dParamT) < 1E-12)
            {
                dParamT = 0d;
            }

            if (Abs(1 - dParamT) < 1E-12)
            {
                dParamT = 1d;
            }

            return PointAt(dParamT);
        }


        /// <summary>
        /// Gets a point that is the specified distance from the end towards the start.
        /// Returns the start if the specified distance is equal to Length().
        /// </summary>
        /// <param name="dFromPoint1">The distance from the end to compute the point from.</param>
        /// <returns>The point that is the specified distance away from the end</returns>
        public PointD PointAtDistanceFromEnd(double dFromPoint1)
        {
            double dParamT;
            double lineLen;

            lineLen = Length();
            if (dFromPoint1 == 0)
            {
                return End;
            }

            if (dFromPoint1 == lineLen)
            {
                return Start;
            }

            // The argument is a distance from the end, converted to a fraction of the length
            // measured from the end.
            dParamT = dFromPoint1 / lineLen;
            return PointFromEnd(dParamT);
        }


        /// <summary>
        /// Gets a point at the given parameter along the line, offset perpendicularly by the given distance.
        /// </summary>
        /// <param name="dAlongStart">The parameter along the line, where the start is 0.0 and the end 1.0.</param>
        /// <param name="dPerpOffset">The perpendicular offset from the point at <paramref name="dAlongStart" />.</param>
        /// <returns>The offset point</returns>
        public PointD PointAtOffset(double dAlongStart, double dPerpOffset)
        {
            double dLineDelY;
            double dLineDelX;
            double dOffsetY;
            double dOffsetX;
            double dFactor;
            double dY;
            double dX;
            double dLineLen;

            dLineDelX = end.X - start.X;
            dLineDelY = end.Y - start.Y;
            // dAlongStart is a fraction of the length, but dPerpOffset is an absolute distance.
            // Dividing by the length turns the left normal (-dY, dX) into a unit vector.
            dLineLen = Math.Sqrt(dLineDelX * dLineDelX + dLineDelY * dLineDelY);
            dX = start.X + dAlongStart * dLineDelX;
            dY = start.Y + dAlongStart * dLineDelY;
            dFactor = dPerpOffset / dLineLen;
            // The offset follows the normal (-dY, dX). For example, on (0,0)-(1,0) an offset of 2
            // moves the point to y = 2.
            dOffsetX = -dLineDelY * dFactor;
            dOffsetY = dLineDelX * dFactor;

            return new PointD(dX + dOffsetX, dY + dOffsetY);
        }


        /// <summary>
        /// Gets a point at the given distance along the line from the start, offset perpendicularly by the given distance.
        /// </summary>
        /// <param name="dPerspectiveOffset">The distance along the line from the start.</param>
        /// <param name="dPerpSideways">The perpendicular offset from the point at <paramref name="dPerspectiveOffset" />.</param>
        /// <returns>The offset point</returns>
        public PointD PointAtOffsetFromStart(double dPerspectiveOffset, double dPerpSideways)
        {
            double dOffsetX;
            double dOffsetY;
            double dX;
            double dY;
            double dDeltaX;
            double dDeltaY;
            double dLen;

            dDeltaX = end.X - start.X;
            dDeltaY = end.Y - start.Y;
            dLen = Length();
            // Unlike PointAtOffset, the first argument here is a distance along the line, so it is
            // divided by the length.
            dX = start.X + dPerspectiveOffset / dLen * dDeltaX;
            dY = start.Y + dPerspectiveOffset / dLen * dDeltaY;
            dOffsetY = dPerpSideways / dLen;
            dOffsetX = -dDeltaY * dOffsetY;
            dOffsetY = dDeltaX * dOffsetY;

            return new PointD(dX + dOffsetX, dY + dOffsetY);
        }


        /// <summary>
        /// Gets a point at the given distance along the line back from the end, offset perpendicularly by the given distance.
        /// </summary>
        /// <param name="dAlongEnd">The distance along the line back from the end.</param>
        /// <param name="dPerpOffset">The perpendicular offset from the point at <paramref name="dAlongEnd" />.</param>
        /// <returns>The offset point</returns>
        public PointD PointAtOffsetFromEnd(double dAlongEnd, double dPerpOffset)
        {
            double dLineDelY;
            double dLineDelX;
            double dOffsetY;
            double dOffsetX;
            double dY;
            double dX;
            double dLineLen;

            dLineDelX = end.X - start.X;
            dLineDelY = end.Y - start.Y;
            dLineLen = Length();
            // The along distance is subtracted from the end, so positive values move back towards
            // the start. The offset side is the same as in PointAtOffsetFromStart.
            dX = end.X - dAlongEnd / dLineLen * dLineDelX;
            dY = end.Y - dAlongEnd / dLineLen * dLineDelY;
            dOffsetY = dPerpOffset / dLineLen;
            dOffsetX = -dLineDelY * dOffsetY;
            dOffsetY = dLineDelX * dOffsetY;

            return new PointD(dX + dOffsetX, dY + dOffsetY);
        }


        /// <summary>
        /// Determines if the provided point lies to the left of the line
        /// </summary>
        /// <param name="point">The point in question</param>
        /// <returns>true if the point is on the left; otherwise false</returns>
        public bool IsLeftOf(in PointD point)
        {
            double dY;
            double dX;

            dX = end.X - start.X;
            dY = end.Y - start.Y;

            // This is the 2D cross product of the direction and the point offset. Points on the
            // line, and any point when the line has zero length, are neither left nor right.
            return (point.X - start.X) * dY - (point.Y - start.Y) * dX > 0;
        }

        /// <summary>
        /// Determines if the provided point lies to the right of the line
        /// </summary>
        /// <param name="point">The point in question</param>
        /// <returns>true if the point is on the right; otherwise false</returns>
        public bool IsRightOf(in PointD point)
        {
            double dY;
            double dX;

            dX = end.X - start.X;
            dY = end.Y - start.Y;
            return (point.X - start.X) * dY - (point.Y - start.Y) * dX < 0;
        }


        /// <summary>
        /// Moves this line sideways by the distance provided
        /// </summary>
        /// <param name="dFactor">The perpendicular distance to move this line by</param> 
        public void ParallelOffset(double dFactor)
        {
            PointD ptP2;
            PointD ptP1;

            // Both new points are computed before either field is assigned, because PointAtOffset
            // reads start and end.
            ptP1 = PointAtOffset(1, dFactor);
            ptP2 = PointAtOffset(0, dFactor);
            start = ptP2;
            end = ptP1;
        }


        /// <summary>
        /// Moves the line so that it starts at the given point, keeping its length and direction
        /// </summary>
        /// <param name="ptNewStart">The new Start Point for this line</param>
        public void MoveStartTo(in PointD ptNewStart)
        {
            // The end is computed from the old start before start is overwritten. Swapping these
            // two lines would make the delta zero.
            end = new PointD(ptNewStart.X + (end.X - start.X), ptNewStart.Y + (end.Y - start.Y));
            start = ptNewStart;
        }

        /// <summary>
        /// Moves the line so that it ends at the given point, keeping its length and direction
        /// </summary>
        /// <param name="ptNewEnd">The new End Point for this line</param>
        public void MoveEndTo(in PointD ptNewEnd)
        {
            // The new start is computed from the old end before end is overwritten. Reordering
            // these lines would break the move.
            start = new PointD(ptNewEnd.X - (end.X - start.X), ptNewEnd.Y - (end.Y - start.Y));
            end = ptNewEnd;
        }

        /// <summary>
        /// Moves the line so that its centre is at the given point, keeping its length and direction
        /// </summary>
        /// <param name="ptNewCentre">The new Centre Point for this line</param>
        public void MoveCentreTo(in PointD ptNewCentre)
        {
            double dDY;
            double dDX;
            Vector2D oDelta = GetBounds();

            dDX = oDelta.GetX() / 2;
            dDY = oDelta.GetY() / 2;

            start = new PointD(ptNewCentre.X - dDX, ptNewCentre.Y - dDY);
            end = new PointD(ptNewCentre.X + dDX, ptNewCentre.Y + dDY);
        }


        /// <summary>
        /// Gets the perpendicular distance from the provided point to the infinite line
        /// </summary>
        /// <param name="point">The point in question</param>
        /// <returns>The unsigned distance</returns>
        public double DistanceTo(in PointD point)
        {
            return Abs(SignedDistanceTo(in point));
        }

        /// <summary>
        /// Gets the signed perpendicular distance from the provided point to the infinite line
        /// </summary>
        /// <param name="point">The point in question</param>
        /// <returns>The signed distance, its sign giving the side of the line</returns>
        public double SignedDistanceTo(in PointD point)
        {
            double length;
            double dY;
            double dX;

            dX = end.X - start.X;
            dY = end.Y - start.Y;
            length = Sqrt(dX * dX + dY * dY);

            // This divides by the length, so a zero-length line gives NaN or infinity.
            return (dY * (start.X - point.X) - dX * (start.Y - point.Y)) / length;
        }


        /// <summary>
        /// Determines if a point lies on the segment, within the given distance of it
        /// </summary>
        /// <param name="point">Point to be tested</param>
        /// <param name="dEpsilon">Epsilon value, allowing for closeness, rather than direct on-lineness</param>
        /// <returns>true if the point projects onto the segment and is within the distance; otherwise false</returns>
        public bool Contains(in PointD point, double dEpsilon = 1E-12)
        {
            (double, double) value = ProjectOntoSegment(in point);

            // Contains uses the fraction from ProjectOntoSegment, so both ends are inclusive. The
            // default epsilon is tight, 1e-12, while IsPointOnSegment defaults to 0.05.
            if (Abs(value.Item2) < dEpsilon && value.Item1 >= 0)
            {
                return value.Item1 <= 1;
            }

            return false;
        }


        /// <summary>
        /// Measures the distance from the line start to the perpendicular intersection on the line from a point off line. Can be off either end
        /// </summary>
        /// <param name="point">Point off line from which to measure perpendicularly</param>
        /// <returns>Distance along infinite line to intersection on line</returns>
        public double SignedDistanceFrom(in PointD point)
        {
            double dD;
            double dY;

            dY = end.Y - start.Y;
            double dX;

            dX = end.X - start.X;
            dD = Sqrt(dX * dX + dY * dY);
            // The result is the distance along the direction from the start, in length units. It
            // is negative before the start and larger than the length past the end.
            return (dY * (point.Y - start.Y) + dX * (point.X - start.X)) / dD;
        }

        /// <summary>
        /// Measures the position along and the distance off the infinite line
        /// </summary>
        /// <param name="point">Point off line from which to measure</param>
        /// <returns>Tuple of the position of the perpendicular intersection as a fraction of the length from the start, and the signed distance from the point to the line</returns>
        public (double, double) ProjectOntoSegment(in PointD point)
        {
            double dX = end.X - start.X;
            double dY = end.Y - start.Y;
            double length = Math.Sqrt(dX * dX + dY * dY);
            // This distance has the sign opposite to ProjectPointSigned's second item for the same
            // point. Callers here only use its absolute value, but the sign matters if it is ever
            // compared.
            double t_To = (dX * (start.Y - point.Y) - dY * (start.X - point.X)) / length;
            double dFromStart = (dY * (point.Y - start.Y) + dX * (point.X - start.X)) / length;

            // Positions within 1e-12 of either end are snapped to that end exactly, so that a
            // point exactly at an end gives a fraction of exactly 0 or 1 and passes the inclusive
            // range checks.
            if (Math.Abs(dFromStart) < 1e-12)
            {
                dFromStart = 0;
            }

            if (Math.Abs(dFromStart - length) < 1e-12)
            {
                dFromStart = length;
            }

            // The first item is a fraction of the length. For example, on (0,0)-(4,0) the point
            // (1,3) gives (0.25, 3). A zero-length segment gives NaN here.
            return (dFromStart / length, t_To);
        }

        /// <summary>
        /// Measures the distance along and off the infinite line
        /// </summary>
        /// <param name="point">Point off line from which to measure</param>
        /// <returns>Tuple of the distance from the start to the perpendicular intersection, and the signed distance from the point to the line</returns>
        public (double, double) ProjectPointSigned(in PointD point)
        {
            double dX = end.X - start.X;
            double dY = end.Y - start.Y;
            double Length = Math.Sqrt(dX * dX + dY * dY);
            // This is positive when the point is to the left of the start-to-end direction in
            // standard axes. It is the negation of the t_To computed in ProjectOntoSegment.
            double t_To = (dX * (point.Y - start.Y) - dY * (point.X - start.X)) / Length;
            double dFromStart = (dY * (point.Y - start.Y) + dX * (point.X - start.X)) / Length;

            if (Math.Abs(dFromStart) < 1e-12)
            {
                dFromStart = 0;
            }

            if (Math.Abs(dFromStart - Length) < 1e-12)
            {
                dFromStart = Length;
            }

            return (dFromStart, t_To);
        }

        /// <summary>
        /// Measures the distance along from the end and off the infinite line
        /// </summary>
        /// <param name="point">Point off line from which to measure</param>
        /// <returns>Tuple of the distance from the end to the perpendicular intersection, and the signed distance from the point to the line</returns>
        public (double, double) ProjectPointFromEnd(in PointD point)
        {
            double dX = end.X - start.X;
            double dY = end.Y - start.Y;
            double length = Math.Sqrt(dX * dX + dY * dY);
            double t_To = (dX * (start.Y - point.Y) - dY * (start.X - point.X)) / length;
            // The distance from the end is the length minus the distance along from the start. For
            // example, on (0,0)-(4,0) the point (1,3) gives 3.
            double dFromEnd = length - (dY * (point.Y - start.Y) + dX * (point.X - start.X)) / length;

            if (Math.Abs(dFromEnd) < 1e-12)
            {
                dFromEnd = 0;
            }

            if (Math.Abs(dFromEnd - length) < 1e-12)
            {
                dFromEnd = length;
            }

            return (dFromEnd, t_To);
        }

        /// <summary>
        /// Finds the perpendicular intersection from a point to this line
        /// </summary>
        /// <param name="point">Point off line from which to measure</param>
        /// <returns>The perpendicular intersection point on the infinite line</returns>
        public PointD ClosestPoint(in PointD point)
        {
            double dX = end.X - start.X;
            double dY = end.Y - start.Y;
            double length = Math.Sqrt(dX * dX + dY * dY);
            double dFromStart = (dY * (point.Y - start.Y) + dX * (point.X - start.X)) / length;

            if (Math.Abs(dFromStart) < 1e-12)
            {
                dFromStart = 0;
            }

            if (Math.Abs(dFromStart - length) < 1e-12)
            {
                dFromStart = length;
            }

            // The position snaps to the ends as in ProjectOntoSegment, but the result is not
            // clamped, so it can lie beyond either end of the segment.
            double dProportnFromStart = dFromStart / length;
            double dIntersectX = start.X + dProportnFromStart * dX;
            double dIntersectY = start.Y + dProportnFromStart * dY;

            return new PointD(dIntersectX, dIntersectY);
        }


        /// <summary>
        /// Finds the nearest point of the segment to a provided point and where on the segment it lies
        /// </summary>
        /// <param name="point">Point from which to measure</param>
        /// <param name="fWithinWindow">Set to true if the nearest point lies between the start and the end</param>
        /// <returns>The nearest point, its distance, its position along the segment and the part of the segment</returns>
        public HitTestResult HitTest(in PointD point, out bool fWithinWindow)
        {
            HitTestResult result = default;
            double x2 = end.X - start.X;
            double y2 = end.Y - start.Y;
            double length2 = Sqrt(x2 * x2 + y2 * y2);
            // This is the scalar projection onto the direction, in length units, not a fraction.
            double position2 = (y2 * (point.Y - start.Y) + x2 * (point.X - start.X)) / length2;
            if (Abs(position2) < 1E-12)
            {
                position2 = 0.0;
            }
            if (Abs(position2 - length2) < 1E-12)
            {
                position2 = length2;
            }
            // At or before the start, the result clamps to the start end-point and the distance
            // becomes the straight-line distance to it, not the perpendicular distance.
            if (position2 <= 0.0)
            {
                result.HitPoint = new PointD(start.X, start.Y);
                result.Part = HitPart.Start;
                result.Parameter = 0.0;
                double dOffX = point.X - start.X;
                double dOffY = point.Y - start.Y;
                result.Distance = Math.Sqrt(dOffX * dOffX + dOffY * dOffY);
                fWithinWindow = false;
            }
            else if (position2 >= length2)
            {
                result.HitPoint = new PointD(end.X, end.Y);
                result.Part = HitPart.End;
                // This equals length2, the same units as position2 in the middle branch. Parameter
                // is a distance along the segment, never a fraction.
                result.Parameter = Length();
                double dOffX = point.X - end.X;
                double dOffY = point.Y - end.Y;
                result.Distance = Math.Sqrt(dOffX * dOffX + dOffY * dOffY);
                fWithinWindow = false;
            }
            else
            {
                double dFraction = position2 / length2;
                PointD pt_To = new PointD(start.X + dFraction * x2, start.Y + dFraction * y2);
                result.HitPoint = pt_To;
                result.Part = HitPart.Middle;
                result.Parameter = position2;
                double dOffX = point.X - pt_To.X;
                double dOffY = point.Y - pt_To.Y;
                result.Distance = Sqrt(dOffX * dOffX + dOffY * dOffY);
                fWithinWindow = true;
            }
            return result;
        }


        /// <summary>
        /// Determines if a specified line intersects this one within both segments.
        /// </summary>
        /// <returns>true if the segments intersect, otherwise false.</returns>
        /// <param name="other">line to test</param>
        public bool Intersects(LineSegment other)
        {
            return IntersectWith(other).Kind == IntersectionKind.Intersecting;
        }

        /// <summary>
        /// Gets the intersection point of this line with a specifed other one
        /// </summary>
        /// <param name="other">The other Line</param>
        /// <returns>The new intersection point</returns>
        /// <exception cref="InvalidOperationException">The lines are parallel.</exception>
        public PointD IntersectionPoint(LineSegment other)
        {
            IntersectionResult result = IntersectWith(other);
            // OnThisSegment, OnOtherSegment and Projected all still return a point, which may lie
            // beyond either segment. Only Parallel throws.
            if (result.Kind != IntersectionKind.Parallel)
                return result.Point;

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gets the intersection point of this line with a specified other one
        /// </summary>
        /// <param name="other">The other Line</param>
        /// <returns>The new intersection point</returns>
        [Obsolete("Do not use. Only retained for testing/comparison with new equivalent")]
        public PointD LegacyIntersect(LineSegment other)
        {
            // A result of 0 or 1 from the legacy enum means a point was produced. Any other value
            // throws.
            LegacyIntersectionType intersectionType = GetLegacyIntersection(other, out PointD pt, true);
            if ((uint)intersectionType <= 1u)
            {
                return pt;
            }
            throw new InvalidOperationException();
        }


        /// <summary>
        /// Gets the magnitude of the cross product of the directions of this line and another
        /// </summary>
        /// <param name="other">The other Line</param>
        /// <returns>Zero if the lines are parallel; otherwise a positive value</returns>
        public double CrossMagnitude(LineSegment other)
        {
            double x1 = start.X;
            double y1 = start.Y;
            double x2 = end.X;
            double y2 = end.Y;
            double x3 = StartOf(other).X;
            double y3 = StartOf(other).Y;
            double x4 = other.End.X;
            double y4 = other.End.Y;
            double dDenom = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);

            return Abs(dDenom);
        }

        /// <summary>
        /// Determines the relationship between this Line and another Line when both are treated as infinite
        /// </summary>
        /// <param name="other">The other Line</param>
        /// <returns>A struct for the results of the relationship and intersection parameters</returns>
        public IntersectionResult IntersectWith(LineSegment other)
        {
            // Every intersection path here divides by the two direction vectors' cross product, so
            // a zero-length segment on either side makes the denominator zero and is reported as
            // Parallel. Parameter and OtherParameter are fractions of each segment's own length,
            // where 0 is the start and 1 is the end.
            double x1 = start.X;
            double y1 = start.Y;
            double x3 = StartOf(other).X;
            double y3 = StartOf(other).Y;
            double dX1 = DeltaX();
            double dY1 = DeltaY();
            double dX2 = DeltaXOf(other);
            double dY2 = other.DeltaY();
            double dDenom = dY1 * dX2 - dX1 * dY2;
            IntersectionResult result;

            // Overlap is tested before the parallel check, so collinear overlapping segments get
            // the result from TryGetOverlap instead of being reported as Parallel.
            if (TryGetOverlap(other, out result))
            {
                return result;
            }

            result = default(IntersectionResult);
            // This is an exact comparison with zero. Nearly parallel lines get through and can
            // give very large parameters and a point far away.
            if (dDenom == 0)
            {
                result.Kind = IntersectionKind.Parallel;
                return result;
            }

            // Cramer's rule on start + t*delta. For example, this line (0,0)-(2,0) and other
            // (1,-1)-(1,1) give dDenom = 0*0 - 2*2 = -4, dParam = (0*1 - 2*1)/-4 = 0.5 and
            // dOtherParam = (2*1 - 0*1)/-4 = -0.5. Both parameters must keep the same dDenom so
            // that their signs stay consistent with each other.
            double dParam = (dX2 * (y3 - y1) - dY2 * (x3 - x1)) / dDenom;
            double dOtherParam = (dX1 * (y3 - y1) - dY1 * (x3 - x1)) / dDenom;
            // Each coordinate is taken from one of the two parametric forms, chosen by comparing
            // the signed deltas. Both forms give the same point in exact arithmetic, so the choice
            // only affects rounding.
            double dX = dX1 > dX2 ? x1 + dParam * dX1 : x3 + dOtherParam * dX2;
            double dY = dY1 > dY2 ? y1 + dParam * dY1 : y3 + dOtherParam * dY2;

            result.Point = new PointD(dX, dY);
            result.Parameter = dParam;
            result.OtherParameter = dOtherParam;

            // The ends are inclusive, so segments that only touch at an end-point still count as
            // Intersecting.
            bool fOnThis = dParam >= 0 && dParam <= 1;
            bool fOnOther = dOtherParam >= 0 && dOtherParam <= 1;

            if (fOnThis && fOnOther)
            {
                result.Kind = IntersectionKind.Intersecting;
            }
            else if (fOnThis)
            {
                result.Kind = IntersectionKind.OnThisSegment;
            }
            else if (fOnOther)
            {
                result.Kind = IntersectionKind.OnOtherSegment;
            }
            else
            {
                result.Kind = IntersectionKind.Projected;
            }

            return result;
        }


        /// <summary>
        /// Determines if an end-point of the other line lies on this infinite line
        /// </summary>
        /// <param name="other">The other Line</param>
        /// <param name="r2">The intersection found, if any</param>
        /// <returns>true if an end-point of the other line lies on this line; otherwise false</returns>
        private bool TryGetEndpointOnLine(LineSegment other, out IntersectionResult r2)
        {
            // The test is only on the perpendicular distance of each end-point from the infinite
            // line. The start end-point is checked first and wins if both lie on the line.
            // Parameter can fall outside 0..1.
            double dEpsilon = 1e-12;
            PointD pt0 = StartOf(other);
            (double, double) tuple = ProjectOntoSegment(in pt0);

            r2 = default(IntersectionResult);
            if (Abs(tuple.Item2) < dEpsilon)
            {
                r2.Kind = IntersectionKind.Intersecting;
                r2.Point = other.Start;
                r2.OtherParameter = 0;
                r2.Parameter = tuple.Item1;
                return true;
            }

            pt0 = EndOf(other);
            tuple = ProjectOntoSegment(in pt0);
            if (Math.Abs(tuple.Item2) < dEpsilon)
            {
                r2.Kind = IntersectionKind.Intersecting;
                r2.Point = EndOf(other);
                r2.OtherParameter = 1;
                r2.Parameter = tuple.Item1;
                return true;
            }

            // On failure every field is reset, so callers can rely on Kind being Disjoint whatever
            // the earlier branches did.
            r2.Kind = IntersectionKind.Disjoint;
            r2.Point = default(PointD);
            r2.OtherParameter = 0;
            r2.Parameter = 0;
            return false;
        }


        /// <summary>
        /// Determines which part of the line a point is near: its start, its middle or its end.
        /// </summary>
        /// <param name="ptHitTest">The point to test</param>
        /// <param name="dAlongTolerance">Tolerance along the line around the start and the end</param>
        /// <param name="dOffsetTolerance">Tolerance for the perpendicular distance from the line</param>
        /// <returns>An enum value denoting where along the Line the point lies</returns>
        public HitResult HitTestRegion(in PointD ptHitTest, double dAlongTolerance = 0.05, double dOffsetTolerance = 0.05)
        {
            double lineLength;
            (double, double) value;

            lineLength = Length();
            value = ProjectPointSigned(in ptHitTest);
            // The negated comparison makes a NaN offset, which a zero-length segment produces,
            // return NoHit.
            if (!(Abs(value.Item2) < dOffsetTolerance))
            {
                return HitResult.NoHit;
            }

            // Middle is tested before the end zones, so the two end zones only apply within
            // dAlongTolerance of each end.
            if (value.Item1 > dAlongTolerance && value.Item1 < lineLength - dAlongTolerance)
            {
                return HitResult.Middle;
            }

            // On a segment shorter than twice the tolerance the end zones cover all of it. In that
            // case any point strictly between the ends counts as Middle, so Start and End are only
            // reported at or beyond the ends.
            if (lineLength < 2 * dAlongTolerance && value.Item1 > 0 && value.Item1 < lineLength)
            {
                return HitResult.Middle;
            }

            // The start zone extends dAlongTolerance beyond the start, so hits just past the
            // end-point still register.
            if (value.Item1 > -dAlongTolerance && value.Item1 < dAlongTolerance)
            {
                return HitResult.Start;
            }

            // The end zone also extends beyond the end, by dAlongTolerance.
            if (value.Item1 > lineLength - dAlongTolerance && value.Item1 < lineLength + dAlongTolerance)
            {
                return HitResult.End;
            }

            return HitResult.NoHit;
        }


        /// <summary>
        /// Is a point on this line?
        /// </summary>
        /// <param name="ptHitTest">The point in question</param>
        /// <param name="dEpsilon">Greatest allowed perpendicular distance from the line</param>
        /// <returns>true if the point projects onto the segment within the distance; otherwise false</returns>
        public bool IsPointOnSegment(in PointD ptHitTest, double dEpsilon = 0.05)
        {
            (double, double) tuple;
            double d_To;
            tuple = ProjectOntoSegment(in ptHitTest);
            d_To = tuple.Item2;
            if (tuple.Item1 >= 0 && tuple.Item1 <= 1 && Math.Abs(d_To) <= dEpsilon)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Creates a line of the same length and direction as this one, starting at the given point
        /// </summary>
        /// <param name="point">Start of the new line</param>
        /// <returns>New line starting at the point passed</returns>
        public LineSegment CreatePerpendicular(in PointD point)
        {
            double y_To;
            double x_To;
            PointD endpoint;

            x_To = end.X - start.X;
            y_To = end.Y - start.Y;
            endpoint = new PointD(point.X + x_To, point.Y + y_To);
            return new LineSegment(point, endpoint);
        }


        /// <summary>
        /// Gets the perpendicular through the point at the given distance from the start of this line
        /// </summary>
        /// <param name="dDistance">Distance from the start along this line</param>
        public Line GetTransformFor(double dDistance)
        {
            Line v = new Line(this);
            // The argument is passed as a distance from the start, as PointAtFraction expects.
            PointD dP1 = PointAtFraction(dDistance);

            return v.PerpendicularThrough(in dP1);
        }


        /// <summary>
        /// Creates a line perpendicular to this one, centred on the point at the given distance from the start
        /// </summary>
        /// <param name="dDistance">Distance from the start along this line to the centre of the new line</param>
        /// <param name="dLength">Length of the new line</param>
        public LineSegment CreateCentred(double dDistance, double dLength)
        {
            // The new line is centred on the perpendicular at dDistance. It runs from the
            // -dLength/2 offset to the +dLength/2 offset, across this line.
            PointD ptStart = PointAtOffsetFromStart(dDistance, -0.5 * dLength);
            PointD ptEnd = PointAtOffsetFromStart(dDistance, 0.5 * dLength);

            return new LineSegment(ptStart, ptEnd);
        }


        /// <summary>
        /// Determines if a line is free of serious errors, indicated by NaN or infinite values
        /// </summary>
        /// <returns>true if no coordinate is NaN or infinite; otherwise false</returns>
        public bool IsFinite()
        {
            if (double.IsNaN(start.X) || double.IsNaN(start.Y) || double.IsNaN(end.X) || double.IsNaN(end.Y)
                || double.IsInfinity(start.X) || double.IsInfinity(start.Y) || double.IsInfinity(end.X) || double.IsInfinity(end.Y)
                )
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Overrides method
        /// </summary>
        /// <returns>The start, end, length and direction of the line</returns>
        public override string ToString()
        {
            return (string)FormatWith(LoadResourceString(132724), new object[] { Start.X, Start.Y, End.X, End.Y, Length(), AngleDegrees() });
        }

        static LineSegment()
        {
            // Resource strings are initialised once per type, before any instance exists, because
            // ToString loads its format from them.
            InitResources();
        }

        internal static void EnsureInitialized() {
            InitGuard.EnsureInitialized();
        }

        internal static double Sine(double a) {
            return Math.Sin(a);
        }

        internal static float ToSingle(double a) {
            return Convert.ToSingle(a);
        }

        internal static double Sqrt(double a) {
            return Math.Sqrt(a);
        }

        internal static double Atan2(double a, double b) {
            return Math.Atan2(a, b);
        }

        internal static PointD FromPoint(Point a) {
            return (PointD)a;
        }

        internal static PointD FromPointF(PointF a) {
            return (PointD)a;
        }

        internal static double Abs(double a) {
            return Math.Abs(a);
        }

        internal static Type TypeOf(object a) {
            return a.GetType();
        }

        internal static bool TypesDiffer(Type a, Type b) {
            return a != b;
        }

        internal static PointD StartOf(object a) {
            return ((LineSegment)a).Start;
        }

        internal static double DeltaXOf(object a) {
            return ((LineSegment)a).DeltaX();
        }

        internal static PointD EndOf(object a) {
            return ((LineSegment)a).End;
        }

        internal static object LoadResourceString(int a) {
            return ResourceStrings.GetString(a);
        }

        internal static bool IsNotANumber(double a) {
            return double.IsNaN(a);
        }

        internal static bool IsInfinityValue(double a) {
            return double.IsInfinity(a);
        }

        internal static object FormatWith(object a, object b) {
            return string.Format((string)a, (object[])b);
        }

        internal static void InitResources() {
            ResourceStrings.Initialize();
        }

        public struct HitTestResult
        {
            public double Distance;

            public PointD HitPoint;

            public double Parameter;

            public HitPart Part;
        }

        public struct IntersectionResult
        {
            public PointD Point;

            public double Parameter;

            public double OtherParameter;

            public IntersectionKind Kind;
        }
    }
}
