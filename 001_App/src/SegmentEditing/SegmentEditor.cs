using System;
using System.Drawing;
using Graph;
using PositionedGraph;
using Collections;
using App.Input.Pointer;
using App.Drawing2;
using Geometry10;
using Geometry5;
using Drawing.Transforms;
using Pens2;
using Rendering3;
using Loaders;

namespace SegmentEditing
{
    /// <summary>
    /// Edits the scale line used to calibrate an image.
    /// </summary>
    public class SegmentEditor : IPositionedNode, IGraphNode
    {
        private readonly object scalableImage;
        private object scleLine;
        private double actualLength;
        private bool calibrationPerformed;

        /// <summary>
        /// A new image gets a scale line 100 pixels long along its top edge until one is set.
        /// </summary>
        public SegmentEditor(ImageElement image)
        {
            scalableImage = image;
            scleLine = new LineSegment(0d, 0d, 100d, 0d);
        }

        public INodeContainer<IGraphNode> GetChildren()
        {
            return new PointerGesture(this);
        }

        /// <summary>
        /// Get the length of the scale line in physical units.
        /// </summary>
        public double GetFraction()
        {
            return actualLength;
        }

        /// <summary>
        /// Set the length of the scale line in physical units.
        /// </summary>
        public void SetFraction(double value)
        {
            actualLength = value;
        }

        /// <summary>
        /// If true, indicates that the calibration has already been performed on this image.
        /// </summary>
        public bool CalibrationPerformed
        {
            get
            {
                return calibrationPerformed;
            }
            set
            {
                calibrationPerformed = value;
            }
        }

        /// <summary>
        /// Get the scale line.
        /// </summary>
        public LineSegment GetSegment()
        {
            return (LineSegment)scleLine;
        }

        /// <summary>
        /// Set the scale line.
        /// </summary>
        public void SetSegment(LineSegment line)
        {
            scleLine = line;
        }

        public bool IsWithinTolerance()
        {
            return GetDeviation() < 0.05;
        }

        public double GetDeviation()
        {
            // The transformed length is compared with the known real length, e.g. a drawn length
            // of 100.03 against 100 gives a deviation of 0.03, which is within tolerance.
            return Math.Abs(CloneSegment().Length() - GetFraction());
        }

        public double GetLengthRatio()
        {
            // With a zero-length segment this divides by zero, giving infinity or NaN rather than
            // throwing.
            return actualLength / CloneSegment().Length();
        }

        /// <summary>
        /// Get the scale line transformed by the image's transforms.
        /// </summary>
        public LineSegment CloneSegment()
        {
            // The stored line is kept in untransformed image coordinates; callers see it through
            // the transform stack.
            TransformStack transform = (TransformStack)((ImageElement)scalableImage).GetTransformGroup();
            PointD[] points = new PointD[] { ((LineSegment)scleLine).Start, ((LineSegment)scleLine).End };
            points = (PointD[])transform.TransformPoints(points);
            return new LineSegment(points[0], points[1]);
        }

        /// <summary>
        /// Set the scale line from a transformed line, mapping it back through the image's transforms.
        /// </summary>
        public void ReplaceSegment(LineSegment line)
        {
            TransformStack transform = (TransformStack)((ImageElement)scalableImage).GetTransformGroup();
            PointD[] points = new PointD[] { line.Start, line.End };
            // Mapping back through the inverse keeps the stored line in untransformed coordinates,
            // so later transform changes still apply to it.
            points = (PointD[])transform.TransformPointsInverse(points);
            scleLine = new LineSegment(points[0], points[1]);
        }

        /// <summary>
        /// The position of this <see cref="SegmentEditor"/>. This is the start of the scale line.
        /// </summary>
        public PointD Position
        {
            get
            {
                return CloneSegment().Start;
            }
            set
            {
                // Moving the start through MoveStartTo on a copy lets the segment decide how End
                // follows; the result is then mapped back like any other edit.
                LineSegment segment = new LineSegment(CloneSegment());
                segment.MoveStartTo(in value);
                ReplaceSegment(segment);
            }
        }

        public void MoveStart(PointD point)
        {
            LineSegment segment = CloneSegment();
            segment.Start = point;
            ReplaceSegment(segment);
        }

        public void MoveEnd(PointD point)
        {
            LineSegment segment = CloneSegment();
            segment.End = point;
            ReplaceSegment(segment);
        }

        public void DrawHandles(RendererBase renderer, Color colour, bool drawEndMarks)
        {
            PenBase thickPen = renderer.ToPen(colour, 5f, PenBase.DashStyle2.Solid);
            PenBase thinPen = renderer.ToPen(colour, 1f, PenBase.DashStyle2.Solid);

            // Handles are drawn from the stored, untransformed line.
            LineSegment line = (LineSegment)scleLine;
            renderer.DrawLine3((PointD)line.StartAsPointF(), (PointD)line.EndAsPointF(), thickPen);

            if (!drawEndMarks)
            {
                return;
            }

            PointF start = line.StartAsPointF();
            PointF end = line.EndAsPointF();

            // Each end gets an X of two diagonals spanning 20 units, so a marker shows even for a
            // very short line.
            renderer.DrawLine3((PointD)new PointF(start.X - 10f, start.Y - 10f), (PointD)new PointF(start.X + 10f, start.Y + 10f), thinPen);
            renderer.DrawLine3((PointD)new PointF(start.X - 10f, start.Y + 10f), (PointD)new PointF(start.X + 10f, start.Y - 10f), thinPen);
            renderer.DrawLine3((PointD)new PointF(end.X - 10f, end.Y - 10f), (PointD)new PointF(end.X + 10f, end.Y + 10f), thinPen);
            renderer.DrawLine3((PointD)new PointF(end.X - 10f, end.Y + 10f), (PointD)new PointF(end.X + 10f, end.Y - 10f), thinPen);
        }

        public PointerGesture HitTest(in PointD mousePoint)
        {
            // Item1 is the position along the segment (0 at Start, 1 at End) and Item2 is the
            // offset from it; both are measured against the transformed line, so hits follow the
            // image's current transform.
            var projection = CloneSegment().ProjectOntoSegment(in mousePoint);

            // Endpoints themselves are excluded here (strict bounds), so a click at exactly 0 or 1
            // is reached only through the end-zone checks above.
            bool onLine = projection.Item1 > 0d && projection.Item1 < 1d && Math.Abs(projection.Item2) < 1d;

            // End zones are tested before the body, so a point near Start or End grabs that
            // endpoint rather than the whole line. The zones reach 5% of the length beyond each
            // end.
            if (projection.Item1 > -0.05 && projection.Item1 < 0.05 && Math.Abs(projection.Item2) < 1d)
            {
                return new PointerGesture(this, in mousePoint, LoaderService.PageLoader.Start);
            }

            if (projection.Item1 > 0.95 && projection.Item1 < 1.05 && Math.Abs(projection.Item2) < 1d)
            {
                return new PointerGesture(this, in mousePoint, LoaderService.PageLoader.End);
            }

            if (onLine)
            {
                return new PointerGesture(this, in mousePoint, LoaderService.PageLoader.Whole);
            }

            // Null means the point is neither near an end nor within one unit of the line.
            return null;
        }
    }
}
