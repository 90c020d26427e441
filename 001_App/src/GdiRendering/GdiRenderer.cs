/*
 * Draws shapes, text and images through GDI+ for the shared renderer interface, with every call
 * going to one current Graphics. A device frame opens with BeginDrawDevice on the caller's
 * Graphics and closes with EndDrawDevice. Between them, or outside any frame, ClearImage sends
 * drawing into an offscreen bitmap made by AddImage until ResetTransform switches back. The
 * inherited flags isBatching and isSuspended enforce this order. BeginFrame and EndFrame save and
 * restore both the Graphics state and the transform stack in host, which ApplyTransform copies
 * into the Graphics after each change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using App.Geometry4;
using App.Imaging;
using Brushing;
using Curves;
using Drawing.Transforms;
using Fonts2;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry10;
using Geometry11;
using Geometry5;
using Geometry6;
using Geometry7;
using Imaging2;
using Imaging3;
using Pens2;
using Pens3;
using Rendering2;
using Rendering3;
using State;
using Text;
using TextLayout;
using Typography;

namespace GdiRendering
{
    /// <summary>
    /// Software renderer on GDI+. It draws into the Graphics handed to BeginDrawDevice, or into an
    /// offscreen bitmap between ClearImage and ResetTransform. Angles are in radians and the
    /// circle sizes are radii, as in the Direct2D renderer.
    /// </summary>
    public class GdiRenderer : RendererBase
    {
        /// <summary>
        /// Offscreen bitmaps keyed by the ids that AddImage hands out; they are owned here and
        /// freed by ReleaseImage or Dispose.
        /// </summary>
        private readonly Dictionary<int, Bitmap> offscreenImages;
        /// <summary>
        /// A 1x1 bitmap that exists only to give measureGraphics a surface, so text can be measured
        /// when no frame is open.
        /// </summary>
        private readonly Bitmap measureBitmap;
        private readonly Graphics measureGraphics;
        /// <summary>
        /// The caller's Graphics from BeginDrawDevice. It is kept so ResetTransform can return to
        /// it after offscreen drawing. It is never disposed here.
        /// </summary>
        private Graphics deviceGraphics;
        /// <summary>
        /// The surface every draw call uses: the device Graphics, an offscreen bitmap's Graphics,
        /// or null when neither is open.
        /// </summary>
        private Graphics currentGraphics;
        /// <summary>
        /// Next id to hand out. It only increases, so a released id is not given again.
        /// </summary>
        private int nextImageId;

        public GdiRenderer()
        {
            offscreenImages = new Dictionary<int, Bitmap>();
            measureBitmap = new Bitmap(1, 1);
            measureGraphics = Graphics.FromImage(measureBitmap);
        }

        /// <summary>
        /// The Graphics being drawn on, or a measuring one outside a frame, so text can be
        /// measured at any time.
        /// </summary>
        public Graphics soz() => currentGraphics ?? measureGraphics;

        public override void BeginDrawDevice(Graphics graphics, in Rectangle clientRectangle, in Color backgroundColour)
        {
            // A device frame cannot start while an offscreen image is open, nor while another
            // device frame is running.
            if (isSuspended)
                throw new InvalidOperationException("Offscreen target still active! Operation is cancelled.");
            if (isBatching)
                throw new InvalidOperationException(Resources3.ResourceStrings.GetString(147720));

            // Both fields are set before PrepareGraphics, because PrepareGraphics clears and
            // configures currentGraphics.
            deviceGraphics = graphics;
            currentGraphics = graphics;
            PrepareGraphics(backgroundColour);
            isBatching = true;
        }

        public override void EndDrawDevice()
        {
            if (!isBatching)
                throw new InvalidOperationException("There is no drawing to finish!");

            // The caller gets its Graphics back with an identity transform, and the next frame
            // starts from an empty transform stack.
            currentGraphics.ResetTransform();
            currentGraphics = null;
            deviceGraphics = null;
            host = new TransformStack();
            isBatching = false;
        }

        /// <summary>
        /// Ids count up from 0 and are never reused.
        /// </summary>
        public override int AddImage(in DoubleSize imageSize)
        {
            // Each side is rounded up and kept at least 1, because a Bitmap needs positive sizes.
            // For example, 10.2 x 0 gives an 11 x 1 bitmap, and a negative width also becomes 1.
            Bitmap bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(imageSize.Width)), Math.Max(1, (int)Math.Ceiling(imageSize.Height)), PixelFormat.Format32bppArgb);
            // Post-increment: the first image gets 0 and the counter moves to 1.
            int key = nextImageId++;
            offscreenImages.Add(key, bitmap);
            return key;
        }

        public override void ReleaseImage(int imageId)
        {
            // The bitmap is disposed before it leaves the dictionary. An unknown id makes the
            // dictionary indexer throw KeyNotFoundException before anything changes.
            offscreenImages[imageId].Dispose();
            offscreenImages.Remove(imageId);
        }

        /// <summary>
        /// Opens the image for drawing until ResetTransform; the window frame's state is saved
        /// and comes back when the image is closed.
        /// </summary>
        public override void ClearImage(int imageId, in Color backgroundColour)
        {
            // Offscreen images cannot be nested: a second ClearImage before ResetTransform throws.
            if (isSuspended)
                throw new InvalidOperationException("Currently drawing into the main device");

            Bitmap bitmap = offscreenImages[imageId];
            // The current state is saved before currentGraphics is replaced. That state is the
            // device Graphics state, or nothing when no frame is open. EndFrame in ResetTransform
            // puts it back.
            BeginFrame();
            currentGraphics = Graphics.FromImage(bitmap);
            // The image starts cleared to the colour and with an identity transform, whatever
            // transform the device frame had.
            PrepareGraphics(backgroundColour);
            isSuspended = true;
        }

        public override void ResetTransform()
        {
            if (!isSuspended)
                throw new InvalidOperationException(Resources3.ResourceStrings.GetString(148502));

            // The bitmap's Graphics was made in ClearImage and is owned here, so it is disposed.
            // The bitmap itself stays in offscreenImages.
            currentGraphics.Dispose();
            // The switch back must happen before EndFrame, because EndFrame restores the saved
            // state onto currentGraphics. Outside a device frame nothing was saved, and the target
            // becomes null.
            currentGraphics = isBatching ? deviceGraphics : null;
            EndFrame();
            isSuspended = false;
        }

        public override ImageDimensions? GetImageSize(int imageId)
        {
            // An unknown id gives null here, unlike the draw and release methods, which throw.
            if (!offscreenImages.TryGetValue(imageId, out Bitmap bitmap))
                return null;

            DoubleSize size = new DoubleSize(bitmap.Width, bitmap.Height);
            return new ImageDimensions(in size);
        }

        /// <summary>
        /// The handle holds a copy of the image, so it stays valid after ReleaseImage.
        /// </summary>
        public override ImageBase GetImageHandle(int imageId) => new BitmapSurface(this, (Bitmap)offscreenImages[imageId].Clone());

        /// <summary>
        /// Pens, brushes, fonts and layouts are this renderer's own wrapper types. ToPen, ToBrush
        /// and the text methods cast back to them, so objects made by another renderer throw
        /// InvalidCastException.
        /// </summary>
        internal override PenBase CreatePen(in Color penColour, float penWidth, PenBase.DashStyle2 dashStyle = PenBase.DashStyle2.Solid) =>
            new PenHolder(in penColour, penWidth, dashStyle);

        internal override ColourBrush CreateBrush(in Color brushColour) => new BrushSwatch(this, in brushColour);

        internal override ColourBrush CreateBrush(Bitmap bitmap, in Color brushColour) => new BrushSwatch(this, bitmap, in brushColour);

        internal override FontFormat CreateFont(string familyName, float emSize, FontFormat.TextFlags style, FontFormat.TextUnit unit, FontFormat.TextQuality quality) =>
            new FontHolder(familyName, emSize, style, unit, quality);

        internal override TextLayout2 CreateTextLayout(string txt, FontFormat font, int maxWidth, int maxHeight,
                                                       HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment) =>
            new TextMeasure(this, txt, (FontHolder)font, maxWidth, maxHeight, horizontalAlignment, verticalAlignment);

        public override ImageBase CreateImage(Bitmap image, Color? background = null) => new BitmapSurface(this, image, background);

        public override ImageBase CreateImage(in Size bitmapSize) => new BitmapSurface(this, bitmapSize);

        /// <summary>
        /// The rectangle is intersected with the current clip, so repeated calls only narrow it.
        /// BeginFrame's saved state lets EndFrame bring back the wider clip.
        /// </summary>
        public override void SetClipRect(in DoubleRectangle clipRect) => currentGraphics.SetClip(ToRectangleF(clipRect), CombineMode.Intersect);

        public override void ResetClip() => currentGraphics.ResetClip();

        public override void SetRenderState(mc.AntialiasSetting setting)
        {
            // Settings other than None and HighQuality leave the smoothing mode as it is.
            if (setting == mc.AntialiasSetting.None)
                currentGraphics.SmoothingMode = SmoothingMode.None;
            else if (setting == mc.AntialiasSetting.HighQuality)
                currentGraphics.SmoothingMode = SmoothingMode.AntiAlias;
        }

        /// <summary>
        /// Saves the Graphics state (transform and clip) and the transform stack; EndFrame
        /// restores both.
        /// </summary>
        public override void BeginFrame()
        {
            // Graphics.Save is skipped when no surface is open, and EndFrame then restores only
            // the transform stack.
            stateStack.Push(new SavedGraphicsState(host, currentGraphics?.Save()));
            // The stack is copied, so transforms added inside the frame do not change the saved
            // one. A null stack stays null.
            host = host is not null ? new TransformStack(host) : null;
        }

        public override void EndFrame()
        {
            SavedGraphicsState savedState = (SavedGraphicsState)stateStack.Pop();
            if (savedState.GetGraphicsState() is not null)
                currentGraphics.Restore(savedState.GetGraphicsState());

            host = savedState.Resource;
        }

        /// <summary>
        /// Each of these four methods changes host and then calls ApplyTransform. Without that call
        /// the Graphics would keep drawing with the old matrix.
        /// </summary>
        public override void BindHost(TransformStack transformStack)
        {
            host = new TransformStack(transformStack);
            ApplyTransform();
        }

        public override void UnbindHost(TransformStack transformStack)
        {
            // The entries of transformStack are appended to the current stack, as opposed to
            // RebindHost, which prepends them.
            host.AppendAll(transformStack);
            ApplyTransform();
        }

        public override void RebindHost(TransformStack transformStack)
        {
            host.PrependAll(transformStack);
            ApplyTransform();
        }

        /// <summary>
        /// Drops every transform, so later drawing uses raw device coordinates.
        /// </summary>
        public override void Flush()
        {
            host = new TransformStack();
            ApplyTransform();
        }

        public override void DrawLine3(in PointD startPoint, in PointD endPoint, PenBase pen) =>
            currentGraphics.DrawLine(ToPen(pen), (PointF)startPoint, (PointF)endPoint);

        public override void DrawPolyLine(Polyline curve, PenBase pen)
        {
            // DrawLines needs at least two points, so shorter curves draw nothing.
            if (curve.PointCount() < 2)
                return;

            currentGraphics.DrawLines(ToPen(pen), ToPoints(curve.Points()));
        }

        public override void DrawMarker(CubicBezier line, PenBase pen) =>
            currentGraphics.DrawBezier(ToPen(pen), (PointF)line.Start, (PointF)line.GetStartControl(), (PointF)line.GetEndControl(), (PointF)line.End);

        /// <summary>
        /// Joins the curves into one path; each curve is taken to start where the last one ended.
        /// </summary>
        public override void DrawMarkers(IEnumerable<CubicBezier> lines, PenBase pen)
        {
            // DrawBeziers takes a start point followed by three points per curve. Two curves give
            // 1 + 2 x 3 = 7 points. An empty sequence leaves the list empty, and nothing is drawn.
            List<PointF> points = new List<PointF>();
            foreach (CubicBezier bezier in lines)
            {
                if (points.Count == 0)
                    points.Add((PointF)bezier.Start);
                points.Add((PointF)bezier.GetStartControl());
                points.Add((PointF)bezier.GetEndControl());
                points.Add((PointF)bezier.End);
            }

            if (points.Count > 1)
                currentGraphics.DrawBeziers(ToPen(pen), points.ToArray());
        }

        /// <summary>
        /// The rectangle is normalised first, so corners given in either order still give a
        /// positive width and height.
        /// </summary>
        public override void DrawRectangle2(in DoubleRectangle rect, PenBase pen)
        {
            RectangleF area = ToRectangleF(rect);
            currentGraphics.DrawRectangle(ToPen(pen), area.X, area.Y, area.Width, area.Height);
        }

        public override void DrawCircle(in PointD centerPoint, double radius, PenBase pen) =>
            currentGraphics.DrawEllipse(ToPen(pen), ToCircle(centerPoint, radius));

        /// <summary>
        /// DrawPie strokes the arc and also both radii back to the centre. Both angles are
        /// converted from radians to degrees.
        /// </summary>
        public override void DrawPolygon(Polygon poly, PenBase pen) => DrawPolygon(poly.Vertices().ToArray(), pen);

        public override void DrawPolygon(PointD[] polyArray, PenBase pen) => currentGraphics.DrawPolygon(ToPen(pen), ToPoints(polyArray));

        /// <summary>
        /// Draws a closed pie slice from angleStart, sweeping by angleEnd.
        /// </summary>
        public override void DrawArc(in PointD centerPoint, double radius, double startAngle, double sweepAngle, PenBase pen) =>
            currentGraphics.DrawPie(ToPen(pen), ToCircle(centerPoint, radius), ToDegrees(startAngle), ToDegrees(sweepAngle));

        /// <summary>
        /// Fills a ring sector between the inner and outer radius, from the start angle through
        /// the sweep.
        /// </summary>
        public override void FillPie(in PointD centerPoint, double innerRadius, double outerRadius, double startAngle, double sweepAngle, ColourBrush brush)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                // The outer arc runs forward from the start. The inner arc then runs backward from
                // the end angle. With start 0 and sweep pi/2, the outer arc goes 0 to 90 degrees
                // and the inner one goes 90 back to 0. CloseFigure joins the inner end to the
                // outer start.
                path.AddArc(ToCircle(centerPoint, outerRadius), ToDegrees(startAngle), ToDegrees(sweepAngle));
                path.AddArc(ToCircle(centerPoint, innerRadius), ToDegrees(startAngle + sweepAngle), -ToDegrees(sweepAngle));
                path.CloseFigure();
                currentGraphics.FillPath(ToBrush(brush), path);
            }
        }

        /// <summary>
        /// Fills a full ring; the inner circle is left as a hole.
        /// </summary>
        public override void FillPie(in PointD centerPoint, double innerRadius, double outerRadius, ColourBrush brush)
        {
            // Alternate fill leaves the overlap of the two ellipses unfilled. That makes the inner
            // circle a hole, and swapping the radii gives the same ring.
            using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
            {
                path.AddEllipse(ToCircle(centerPoint, outerRadius));
                path.AddEllipse(ToCircle(centerPoint, innerRadius));
                currentGraphics.FillPath(ToBrush(brush), path);
            }
        }

        public override void DrawBar(LineSegment segment, double length, PenBase pen)
        {
            // The segment's end point is used as the tip, and its direction as the angle.
            PointD endPoint = segment.End;
            DrawBar(in endPoint, segment.AngleRadians(), length, pen);
        }

        /// <summary>
        /// Outlines an arrow head with its tip on the point, pointing along the angle.
        /// </summary>
        public override void DrawBar(in PointD ptTip, double angle, double length, PenBase pen) =>
            DrawPolygon(GetBarPoints(in ptTip, angle, length), pen);

        public override DoubleRectangle DrawTextLayout2(TextLayout2 text, in PointD textAnchorPoint, ColourBrush brush, uint padding = 0,
                                                        HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment verticalAlignment = VerticalAlignment.Center)
        {
            // The layout's measured size fixes the box, and the alignment places that box against
            // the anchor. For a 40 x 10 text centred on (100, 50), the offset is (-20, -5) and the
            // box spans 80,45 to 120,55.
            SizeF textSize = text.TextMetrics;
            PointF topLeft = GetAlignedTopLeft(textSize, horizontalAlignment, verticalAlignment);
            DoubleRectangle textRect = new DoubleRectangle(textAnchorPoint.X + topLeft.X, textAnchorPoint.Y + topLeft.Y,
                                                           textAnchorPoint.X + topLeft.X + textSize.Width, textAnchorPoint.Y + topLeft.Y + textSize.Height);
            DrawMeasuredText(text, brush, new RectangleF((float)textRect.Left, (float)textRect.GetTop(), textSize.Width, textSize.Height));

            // The padding widens only the returned rectangle.
            return padding > 0u ? textRect.Inflate(padding, 0d, padding, 0d) : textRect;
        }

        /// <summary>
        /// Draws the text turned by the angle (radians) around the anchor; the direction, when
        /// given, moves the text along its own axes.
        /// </summary>
        public override void DrawTextLayoutRotated(TextLayout2 text, in PointD textAnchorPoint, ColourBrush brush, double angle,
                                                   HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
                                                   VerticalAlignment verticalAlignment = VerticalAlignment.Center,
                                                   Vector2D? direction = null)
        {
            // The direction offset is added to the aligned corner before rotating, so it moves the
            // text along the rotated axes and not the page axes.
            SizeF textSize = text.TextMetrics;
            PointF topLeft = GetAlignedTopLeft(textSize, horizontalAlignment, verticalAlignment);
            if (direction.HasValue)
                topLeft = new PointF(topLeft.X + (float)direction.Value.GetX(), topLeft.Y + (float)direction.Value.GetY());

            // Translate-then-rotate turns the text around the anchor inside the current transform.
            // Restore brings back the earlier transform and clip once the text is drawn.
            GraphicsState state = currentGraphics.Save();
            currentGraphics.TranslateTransform((float)textAnchorPoint.X, (float)textAnchorPoint.Y);
            currentGraphics.RotateTransform(ToDegrees(angle));
            DrawMeasuredText(text, brush, new RectangleF(topLeft, textSize));
            currentGraphics.Restore(state);
        }

        public override void DrawText(string txtString, FontFormat font, in DoubleRectangle textDrawRect, ColourBrush textBrush,
                                      HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left,
                                      VerticalAlignment verticalAlignment = VerticalAlignment.Top)
        {
            // Both alignments map to the StringFormat values that place the text inside
            // textDrawRect: Near is left or top, Far is right or bottom, and anything else is
            // centred.
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = ToStringAlignment(horizontalAlignment);
                format.LineAlignment = verticalAlignment == VerticalAlignment.Top ? StringAlignment.Near
                                     : verticalAlignment == VerticalAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
                currentGraphics.DrawString(txtString, ((FontHolder)font).Font(), ToBrush(textBrush), ToRectangleF(textDrawRect), format);
            }
        }

        /// <summary>
        /// Places the characters one after another along the polyline, each turned to the
        /// direction of the segment it starts on; characters past the end are left out.
        /// </summary>
        public override void DrawTextToPolyLine(Polyline polyLine, string strText, FontFormat valtenoFont, ColourBrush valtenoBrush,
                                                HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            // Each character is measured as its own layout. The sum of their widths is the length
            // the text needs along the line.
            List<TextLayout2> glyphs = strText.Select(c => CreateLayout(c.ToString(), valtenoFont)).ToList();
            double textLength = glyphs.Sum(g => (double)g.TextMetrics.Width);
            // The start distance follows the alignment. A line of length 100 with text of width 60
            // starts at 40 for Right, 20 for Center and 0 otherwise.
            double distance = horizontalAlignment == HorizontalAlignment.Right ? polyLine.Length() - textLength
                            : horizontalAlignment == HorizontalAlignment.Center ? (polyLine.Length() - textLength) / 2d : 0d;

            foreach (TextLayout2 glyph in glyphs)
            {
                double width = glyph.TextMetrics.Width;
                // A glyph is drawn only when it lies fully between 0 and the line length. When
                // centred text is longer than the line, the start is negative: length 50 and text
                // 70 start at -10, so glyphs drop at both ends.
                if (distance >= 0d && distance + width <= polyLine.Length())
                {
                    // The glyph is centred on its midpoint along the line, and turned to the
                    // segment under its leading edge.
                    PointD anchor = polyLine.PointAtDistance(distance + width / 2d);
                    DrawTextLayoutRotated(glyph, in anchor, valtenoBrush, polyLine.SegmentAtDistance(distance).AngleRadians(),
                                          HorizontalAlignment.Center, verticalAlignment);
                }
                // The distance moves on even for skipped glyphs, so the later ones keep their
                // places.
                distance += width;
            }
        }

        public override void DrawTextToPolyLineAlignmentTest(Polyline polyLine, string strText, FontFormat valtenoFont, ColourBrush valtenoBrush,
                                                             VerticalAlignment verticalAlignment) =>
            DrawTextToPolyLine(polyLine, strText, valtenoFont, valtenoBrush, HorizontalAlignment.Left, verticalAlignment);

        public override void DrawImage(ImageBase bitmap, in DoubleRectangle destRect, double opacity = 1.0)
        {
            // The whole source image is drawn into the destination rectangle.
            Bitmap image = bitmap.ToBitmap();
            DrawBitmap(image, new RectangleF(0f, 0f, image.Width, image.Height), destRect, opacity);
        }

        public override void DrawImage(int imageId, in DoubleRectangle destRect, double opacity = 1.0)
        {
            Bitmap image = offscreenImages[imageId];
            DrawBitmap(image, new RectangleF(0f, 0f, image.Width, image.Height), destRect, opacity);
        }

        public override void DrawImage(ImageBase bitmap, in DoubleRectangle srcRect, in DoubleRectangle destRect, double opacity = 1.0) =>
            DrawBitmap(bitmap.ToBitmap(), ToRectangleF(srcRect), destRect, opacity);

        public override void DrawImage(int imageId, in DoubleRectangle srcRect, in DoubleRectangle destRect, double opacity = 1.0) =>
            DrawBitmap(offscreenImages[imageId], ToRectangleF(srcRect), destRect, opacity);

        public override void FillRectangle2(in DoubleRectangle rect, ColourBrush brush) =>
            currentGraphics.FillRectangle(ToBrush(brush), ToRectangleF(rect));

        public override void FillCircle(in PointD centerPoint, double radius, ColourBrush brush) =>
            currentGraphics.FillEllipse(ToBrush(brush), ToCircle(centerPoint, radius));

        public override void FillPolygon(Polygon area, ColourBrush brush) => FillPolygon(area.Vertices().ToArray(), brush);

        public override void FillPolygon(PointD[] area, ColourBrush brush) => currentGraphics.FillPolygon(ToBrush(brush), ToPoints(area));

        public override void FillBetween(Polygon area1, Polygon area2, ColourBrush brush) =>
            FillBetween(area1.Vertices().ToArray(), area2.Vertices().ToArray(), brush);

        /// <summary>
        /// Fills the band of the first area that lies outside the second.
        /// </summary>
        public override void FillBetween(PointD[] area1, PointD[] area2, ColourBrush brush)
        {
            using (GraphicsPath path1 = new GraphicsPath())
            using (GraphicsPath path2 = new GraphicsPath())
            {
                // A region built from the first polygon has the second one cut out. If the second
                // lies only partly inside, only the overlap is removed.
                path1.AddPolygon(ToPoints(area1));
                path2.AddPolygon(ToPoints(area2));
                using (Region region = new Region(path1))
                {
                    region.Exclude(path2);
                    currentGraphics.FillRegion(ToBrush(brush), region);
                }
            }
        }

        /// <summary>
        /// Fills a pie sector from angleStart, sweeping by angleEnd.
        /// </summary>
        public override void FillTriangle(in PointD centerPoint, double radius, double startAngle, double sweepAngle, ColourBrush brush)
        {
            // FillPie fills the sector from the centre out to the arc. The angles become degrees
            // as in the other arc methods.
            RectangleF circle = ToCircle(centerPoint, radius);
            currentGraphics.FillPie(ToBrush(brush), circle.X, circle.Y, circle.Width, circle.Height, ToDegrees(startAngle), ToDegrees(sweepAngle));
        }

        public override void FillBar(LineSegment segment, double length, ColourBrush brush, BarDirection direction,
                                     BarLabelMode labelMode = BarLabelMode.Nothing) =>
            FillBar(segment.End, segment.AngleRadians(), length, brush, direction, labelMode);

        /// <summary>
        /// Fills an arrow head with its tip on the point, pointing along the angle.
        /// </summary>
        public override void FillBar(PointD ptTip, double angle, double length, ColourBrush brush,
                                     BarDirection direction, BarLabelMode labelMode = BarLabelMode.Nothing) =>
            FillPolygon(GetBarPoints(in ptTip, angle, length), brush);

        public override void Dispose()
        {
            // Offscreen bitmaps and the measuring surface belong to this renderer. The device
            // Graphics belongs to the caller and is left alone.
            foreach (Bitmap bitmap in offscreenImages.Values)
                bitmap.Dispose();
            offscreenImages.Clear();
            measureGraphics.Dispose();
            measureBitmap.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Clears to the background colour (Color.Empty keeps what is there), smooths edges and
        /// text, and starts from an identity transform.
        /// </summary>
        private void PrepareGraphics(in Color backgroundColour)
        {
            // The background is cleared first, then antialiasing is set for shapes and text. The
            // transform stack is reset to identity, so each device frame or image starts without
            // earlier transforms.
            if (!backgroundColour.IsEmpty)
                currentGraphics.Clear(backgroundColour);

            currentGraphics.SmoothingMode = SmoothingMode.AntiAlias;
            currentGraphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            host = new TransformStack();
            ApplyTransform();
        }

        private void ApplyTransform()
        {
            AffineMatrix matrix = host.Matrix;
            // The six affine entries map in order to a GDI+ Matrix, with M31 and M32 as the
            // translation. This replaces any transform set directly on the Graphics.
            currentGraphics.Transform = new Matrix((float)matrix.GetM11(), (float)matrix.GetM12(), (float)matrix.GetM21(),
                                                   (float)matrix.GetM22(), (float)matrix.GetM31(), (float)matrix.GetM32());
        }

        private void DrawMeasuredText(TextLayout2 text, ColourBrush brush, RectangleF textRect)
        {
            using (StringFormat format = new StringFormat())
            {
                // FitBlackBox with NoWrap keeps the text on one line. Centring inside the box
                // drawn from the measured size places the text as it was measured.
                format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap;
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                currentGraphics.DrawString(text.Text(), ((TextMeasure)text).Font(), ToBrush(brush), textRect, format);
            }
        }

        private void DrawBitmap(Bitmap image, RectangleF srcRect, in DoubleRectangle destRect, double opacity)
        {
            using (ImageAttributes attributes = new ImageAttributes())
            {
                // A fresh ColorMatrix is the identity, so setting Matrix33 only scales alpha.
                // Opacity 0.5 draws every pixel at half its alpha.
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = (float)opacity });
                RectangleF dest = ToRectangleF(destRect);
                // The three points are the upper-left, upper-right and lower-left corners that
                // GDI+ uses to place the image.
                PointF[] destPoints = { dest.Location, new PointF(dest.Right, dest.Top), new PointF(dest.Left, dest.Bottom) };
                // libgdiplus ignores the Graphics transform for this overload, so the points are
                // placed by the transform here and drawn untransformed: the same on either platform.
                using (Matrix transform = currentGraphics.Transform)
                {
                    transform.TransformPoints(destPoints);
                    currentGraphics.ResetTransform();
                    currentGraphics.DrawImage(image, destPoints, srcRect, GraphicsUnit.Pixel, attributes);
                    // The Transform getter returns a copy, so the saved matrix is assigned back
                    // after the untransformed draw and then disposed by the using block.
                    currentGraphics.Transform = transform;
                }
            }
        }

        /// <summary>
        /// Offset from the anchor to the text's top-left corner for the given alignment.
        /// </summary>
        private static PointF GetAlignedTopLeft(SizeF textSize, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            // Left and Top give no offset, Right and Bottom shift by the full size, and anything
            // else by half. A 40 x 10 text centred both ways gives (-20, -5).
            float x = horizontalAlignment == HorizontalAlignment.Left ? 0f
                    : horizontalAlignment == HorizontalAlignment.Right ? -textSize.Width : -textSize.Width / 2f;
            float y = verticalAlignment == VerticalAlignment.Top ? 0f
                    : verticalAlignment == VerticalAlignment.Bottom ? -textSize.Height : -textSize.Height / 2f;
            return new PointF(x, y);
        }

        private static StringAlignment ToStringAlignment(HorizontalAlignment alignment) =>
            alignment == HorizontalAlignment.Left ? StringAlignment.Near
            : alignment == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Center;

        private static Pen ToPen(PenBase pen) => ((PenHolder)pen).Pen();

        private static Brush ToBrush(ColourBrush brush) => ((BrushSwatch)brush).Brush();

        /// <summary>
        /// For example, pi/2 radians becomes 90 degrees, the unit that GDI+ arc and rotation calls
        /// take.
        /// </summary>
        private static float ToDegrees(double radians) => (float)(radians * 180.0 / Math.PI);

        private static PointF[] ToPoints(IEnumerable<PointD> points) => points.Select(p => (PointF)p).ToArray();

        /// <summary>
        /// Two corners in any order make the same rectangle.
        /// </summary>
        private static RectangleF ToRectangleF(in DoubleRectangle rect) =>
            RectangleF.FromLTRB((float)Math.Min(rect.Left, rect.Right), (float)Math.Min(rect.GetTop(), rect.GetBottom()),
                                (float)Math.Max(rect.Left, rect.Right), (float)Math.Max(rect.GetTop(), rect.GetBottom()));

        /// <summary>
        /// The bounding square of the circle. Centre (5, 5) with radius 2 gives x 3, y 3 and sides
        /// of 4.
        /// </summary>
        private static RectangleF ToCircle(in PointD centerPoint, double radius) =>
            new RectangleF((float)(centerPoint.X - radius), (float)(centerPoint.Y - radius), (float)(2.0 * radius), (float)(2.0 * radius));
    }
}
