/*
 * Defines the drawing surface that concrete renderers implement, plus helpers built on top of it.
 * Derived classes supply the abstract members: device and frame setup, image slots, clipping, host
 * binding and drawing primitives. The concrete helpers turn colours, pen settings, fonts and text
 * into objects through five caches created with this renderer, then forward them to those
 * primitives. Screen DPI is read on first use and cached until the system reports a display
 * settings change. Dispose removes that event handler and disposes the caches and the page
 * tracker; ReleaseDevices disposes the same objects but leaves the handler attached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using App.Brushes;
using App.Caching;
using App.Imaging;
using App.Logging.Engine;
using App.Rendering;
using App.Resources2;
using App.Text;
using Caching;
using Curves;
using Drawing.Transforms;
using Fonts;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry10;
using Geometry11;
using Geometry5;
using Geometry6;
using Geometry7;
using Imaging2;
using mc;
using Pens2;
using Rendering2;
using Text;
using Tracking;
using Typography;
using Typography2;

namespace Rendering3
{
    public abstract partial class RendererBase : IDisposable
    {
        /// <summary>
        /// Cached screen DPI. Null means it has not been read yet or was cleared by a display
        /// change, so the Dpi getter queries it again.
        /// </summary>
        private (float XDpi, float YDpi)? dpi;

        /// <summary>
        /// Saved states for derived renderers. SavedGraphicsState is a ResourceBase, so it fits
        /// here.
        /// </summary>
        protected readonly Stack<ResourceBase> stateStack;

        /// <summary>
        /// Assigned only by derived classes; GetHost returns it unchanged, so it reads null until a
        /// subclass sets it.
        /// </summary>
        protected TransformStack host;

        /// <summary>
        /// Each cache is built with this renderer and exposed by a getter. ToBrush,
        /// CreateImageFrom, ToPen, ToFont, ToFontFromDescriptor and CreateLayout all go through
        /// these caches.
        /// </summary>
        private readonly SolidBrushCache brushFactory;

        private readonly BrushCache imageFactory;

        /// <summary>
        /// Serves pens: ToPen calls its GetPen.
        /// </summary>
        private readonly PageCache penFactory;

        private readonly TextLayoutCache textFactory;

        private readonly FontCache fontFactory;

        /// <summary>
        /// Disposed together with the caches by both ReleaseDevices and Dispose.
        /// </summary>
        protected readonly PageTracker deviceContext;

        protected bool isBatching;

        protected bool isSuspended;

        /// <summary>
        /// Which way an arrow head points along its axis.
        /// </summary>
        public enum BarDirection
        {
            /// <summary>
            /// This is the only member, so every FillBar call passes this value.
            /// </summary>
            Forward
        }

        /// <summary>
        /// How the back of an arrow head is finished.
        /// </summary>
        public enum BarLabelMode
        {
            /// <summary>
            /// The default back-face option for both FillBar overloads.
            /// </summary>
            Nothing,
            Solid,
            Closed
        }

        protected RendererBase()
        {
            this.stateStack = new Stack<ResourceBase>();
            this.brushFactory = new SolidBrushCache(this);
            this.imageFactory = new BrushCache(this);
            this.penFactory = new PageCache(this);
            this.textFactory = new TextLayoutCache(this);
            this.fontFactory = new FontCache(this);
            this.deviceContext = new PageTracker();
            // SystemEvents raises this event statically, so it keeps this renderer reachable until
            // Dispose removes the handler.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += this.OnDisplaySettingsChanged;
        }

        /// <summary>
        /// The drawing, image, clip and frame primitives below are left to derived classes; every
        /// concrete helper further down is built only from them.
        /// </summary>
        public abstract void BeginDrawDevice(
          Graphics graphics,
          in Rectangle clientRectangle,
          in Color backgroundColour);

        public abstract void EndDrawDevice();

        /// <summary>
        /// The returned int is the handle that the imageId parameters of ReleaseImage, ClearImage,
        /// GetImageSize, GetImageHandle and the int DrawImage overloads take.
        /// </summary>
        public abstract int AddImage(in DoubleSize imageSize);

        public abstract void ReleaseImage(int imageId);

        public abstract void ClearImage(int imageId, in Color backgroundColour);

        public abstract void ResetTransform();

        /// <summary>
        /// The result is nullable, so callers must handle an id for which no dimensions come back.
        /// </summary>
        public abstract ImageDimensions? GetImageSize(int imageId);

        public abstract ImageBase GetImageHandle(int imageId);

        /// <summary>
        /// These are creation primitives. The public ToPen, ToBrush, ToFont and CreateLayout
        /// helpers reach pens, brushes, fonts and layouts through the caches and never call these
        /// directly.
        /// </summary>
        internal abstract PenBase CreatePen(
          in Color penColour,
          float penWidth,
          PenBase.DashStyle2 dashStyle = PenBase.DashStyle2.Solid);

        internal abstract ColourBrush CreateBrush(in Color brushColour);

        internal abstract ColourBrush CreateBrush(Bitmap bitmap, in Color brushColour);

        internal abstract FontFormat CreateFont(
          string familyName,
          float emSize,
          FontFormat.TextFlags style,
          FontFormat.TextUnit unit,
          FontFormat.TextQuality quality);

        internal abstract TextLayout2 CreateTextLayout(
          string txt,
          FontFormat font,
          int maxWidth,
          int maxHeight,
          HorizontalAlignment horizontalAlignment,
          VerticalAlignment verticalAlignment);

        public abstract ImageBase CreateImage(
          Bitmap image,
          Color? background = null);

        public abstract ImageBase CreateImage(in Size bitmapSize);

        public abstract void SetClipRect(in DoubleRectangle clipRect);

        public abstract void ResetClip();

        public abstract void SetRenderState(AntialiasSetting setting);

        public abstract void BeginFrame();

        public abstract void EndFrame();

        public abstract void BindHost(TransformStack transformStack);

        public abstract void UnbindHost(TransformStack transformStack);

        public abstract void RebindHost(TransformStack transformStack);

        public abstract void Flush();

        public abstract void DrawLine3(in PointD startPoint, in PointD endPoint, PenBase pen);

        public abstract void DrawPolyLine(Polyline curve, PenBase pen);

        public abstract void DrawMarker(CubicBezier line, PenBase pen);

        public abstract void DrawMarkers(IEnumerable<CubicBezier> lines, PenBase pen);

        public abstract void DrawRectangle2(in DoubleRectangle rect, PenBase pen);

        public abstract void DrawCircle(
          in PointD centerPoint,
          double diameter,
          PenBase pen);

        public abstract void DrawPolygon(Polygon poly, PenBase pen);

        public abstract void DrawPolygon(PointD[] polyArray, PenBase pen);

        public abstract void DrawArc(
          in PointD centerPoint,
          double diameter,
          double angleStart,
          double angleEnd,
          PenBase pen);

        public abstract void FillPie(
          in PointD centerPoint,
          double diameter,
          double angleStart,
          double angleEnd,
          double angleDirect,
          ColourBrush brush);

        public abstract void FillPie(in PointD centerPoint, double diameter, double angleStart, ColourBrush brush);

        public abstract void DrawBar(LineSegment axisLine, double axisRadius, PenBase pen);

        public abstract void DrawBar(in PointD ptBarBase, double barWidth, double barHeight, PenBase pen);

        public abstract DoubleRectangle DrawTextLayout2(
          TextLayout2 text,
          in PointD textAnchorPoint,
          ColourBrush brush,
          uint rotationDegree = 0,
          HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
          VerticalAlignment verticalAlignment = VerticalAlignment.Center);

        public abstract void DrawTextLayoutRotated(
          TextLayout2 text,
          in PointD textAnchorPoint,
          ColourBrush brush,
          double angle,
          HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
          VerticalAlignment verticalAlignment = VerticalAlignment.Center,
          Vector2D? direction = null);

        public abstract void DrawText(
          string txtString,
          FontFormat font,
          in DoubleRectangle textDrawRect,
          ColourBrush textBrush,
          HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left,
          VerticalAlignment verticalAlignment = VerticalAlignment.Top);

        public abstract void DrawTextToPolyLine(
          Polyline polyLine,
          string strText,
          FontFormat valtenoFont,
          ColourBrush valtenoBrush,
          HorizontalAlignment horizontalAlignment,
          VerticalAlignment verticalAlignment);

        public abstract void DrawTextToPolyLineAlignmentTest(
          Polyline polyLine,
          string strText,
          FontFormat valtenoFont,
          ColourBrush valtenoBrush,
          VerticalAlignment verticalAlignment);

        public abstract void DrawImage(ImageBase bitmap, in DoubleRectangle destRect, double opacity = 1.0);

        public abstract void DrawImage(int imageId, in DoubleRectangle destRect, double opacity = 1.0);

        public abstract void DrawImage(
          ImageBase bitmap,
          in DoubleRectangle srcRect,
          in DoubleRectangle destRect,
          double opacity = 1.0);

        public abstract void DrawImage(
          int imageId,
          in DoubleRectangle srcRect,
          in DoubleRectangle destRect,
          double opacity = 1.0);

        public abstract void FillRectangle2(in DoubleRectangle rect, ColourBrush brush);

        public abstract void FillCircle(in PointD centerPoint, double diameter, ColourBrush brush);

        public abstract void FillPolygon(Polygon area, ColourBrush brush);

        public abstract void FillPolygon(PointD[] area, ColourBrush brush);

        public abstract void FillBetween(Polygon area1, Polygon area2, ColourBrush brush);

        public abstract void FillBetween(PointD[] area1, PointD[] area2, ColourBrush brush);

        public abstract void FillTriangle(
          in PointD centerPoint,
          double diameter,
          double angleStart,
          double angleEnd,
          ColourBrush brush);

        public abstract void FillBar(
          LineSegment axisLine,
          double axisRadius,
          ColourBrush brush,
          BarDirection drawSemicircle,
          BarLabelMode backFaceDrawOption = BarLabelMode.Nothing);

        public abstract void FillBar(
          PointD outerArcCenter,
          double outerRadius,
          double innerRadius,
          ColourBrush brush,
          BarDirection drawSemicircle,
          BarLabelMode backFaceDrawOption = BarLabelMode.Nothing);

        /// <summary>
        /// On first use, and again after a display change clears the cache, DPI is read from a
        /// Graphics for the null window handle, which GDI+ ties to the screen. Later reads return
        /// the cached pair.
        /// </summary>
        public (float, float) Dpi
        {
            get
            {
                if (!this.dpi.HasValue)
                {
                    // The Graphics is disposed straight after reading, so only the two floats are
                    // kept.
                    using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        this.dpi = (graphics.DpiX, graphics.DpiY);
                    }
                }
                return this.dpi.Value;
            }
        }

        public SolidBrushCache GetBrushFactory() => this.brushFactory;

        public BrushCache GetImageFactory() => this.imageFactory;

        public PageCache GetPenFactory() => this.penFactory;

        public TextLayoutCache GetTextFactory() => this.textFactory;

        public FontCache GetFontFactory() => this.fontFactory;

        public PageTracker GetDeviceContext() => this.deviceContext;

        /// <summary>
        /// Takes the brush from the brush cache instead of calling CreateBrush. Every Fill…Colour
        /// helper below gets its brush this way.
        /// </summary>
        public ColourBrush ToBrush(in Color brushColour)
        {
            return this.brushFactory.GetBrush(in brushColour);
        }

        public ColourBrush CreateImageFrom(int imageId, Bitmap bitmap, in Color colourOfResource)
        {
            return this.imageFactory.GetBrush(imageId, bitmap, colourOfResource);
        }

        /// <summary>
        /// The default Solid style matches the default of CreatePen.
        /// </summary>
        public PenBase ToPen(in Color colour, float penWidth, PenBase.DashStyle2 dashStyle = PenBase.DashStyle2.Solid)
        {
            return this.penFactory.GetPen(in colour, penWidth, dashStyle);
        }

        public FontFormat ToFont(string familyName, float emSize, FontFormat.TextFlags style)
        {
            // Unit and quality are fixed at Normal here. To get other values, build a
            // FontDescriptor and call ToFontFromDescriptor.
            return this.fontFactory.GetFont(familyName, emSize, style, FontFormat.TextUnit.Normal, FontFormat.TextQuality.Normal);
        }

        public FontFormat ToFontFromDescriptor(FontDescriptor descriptor)
        {
            return this.fontFactory.ResolveFont(descriptor);
        }

        /// <summary>
        /// With the defaults, text is laid out in a 10000 by 10000 box with Left/Top alignment.
        /// LayoutText and DrawTextRotated pass only text and font, so their alignment arguments
        /// reach the draw call, not the layout.
        /// </summary>
        public TextLayout2 CreateLayout(
          string txt,
          FontFormat font,
          int maxWidth = 10000,
          int maxHeight = 10000,
          HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left,
          VerticalAlignment verticalAlignment = VerticalAlignment.Top)
        {
            return this.textFactory.GetTextLayout(txt, font, maxWidth, maxHeight, horizontalAlignment, verticalAlignment);
        }

        public TransformStack GetHost() => this.host;

        /// <summary>
        /// Draws from segment.Start to segment.End through DrawLine3, with no further handling.
        /// </summary>
        public void DrawSegment(LineSegment segment, PenBase pen)
        {
            this.DrawLine3(segment.Start, segment.End, pen);
        }

        /// <summary>
        /// Here diameter is the side length. The rectangle gets the centre minus and plus half of
        /// it on each axis: centre (10, 20) with diameter 4 gives 8, 18, 12, 22.
        /// </summary>
        public void DrawSquare(in PointD centerPoint, double diameter, PenBase pen)
        {
            DoubleRectangle rect = new DoubleRectangle(centerPoint.X - diameter / 2.0, 
            centerPoint.Y - diameter / 2.0, 
            centerPoint.X + diameter / 2.0, 
            centerPoint.Y + diameter / 2.0);
            this.DrawRectangle2(in rect, pen);
        }

        /// <summary>
        /// Builds a layout through the text cache with the default bounds, draws it, and returns
        /// the rectangle that DrawTextLayout2 reports.
        /// </summary>
        public DoubleRectangle LayoutText(
          string txt,
          FontFormat font,
          in PointD textAnchorPoint,
          ColourBrush brush,
          uint rotationDegree = 0,
          HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
          VerticalAlignment verticalAlignment = VerticalAlignment.Center)
        {
            TextLayout2 layout = this.CreateLayout(txt, font);
            return this.DrawTextLayout2(layout, in textAnchorPoint, brush, rotationDegree, horizontalAlignment, verticalAlignment);
        }

        /// <summary>
        /// Same route as LayoutText, but the layout goes to DrawTextLayoutRotated with the angle
        /// and optional direction, and nothing is returned.
        /// </summary>
        public void DrawTextRotated(
          string txt,
          FontFormat font,
          in PointD textAnchorPoint,
          ColourBrush brush,
          double angle,
          HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
          VerticalAlignment verticalAlignment = VerticalAlignment.Center,
          Vector2D? direction = null)
        {
            TextLayout2 layout = this.CreateLayout(txt, font);
            this.DrawTextLayoutRotated(layout, in textAnchorPoint, brush, angle, horizontalAlignment, verticalAlignment, direction);
        }

        public void FillRectangleColour(in DoubleRectangle rect, in Color colour)
        {
            this.FillRectangle2(in rect, this.ToBrush(in colour));
        }

        /// <summary>
        /// Builds the same rectangle as DrawSquare and fills it instead of outlining it.
        /// </summary>
        public void FillSquare(in PointD centerPoint, double diameter, ColourBrush brush)
        {
            DoubleRectangle rect = new DoubleRectangle(centerPoint.X - diameter / 2.0, 
            centerPoint.Y - diameter / 2.0, 
            centerPoint.X + diameter / 2.0, 
            centerPoint.Y + diameter / 2.0);
            this.FillRectangle2(in rect, brush);
        }

        /// <summary>
        /// The width argument becomes FillSquare's diameter, which is the square's side length.
        /// </summary>
        public void FillSquareColour(in PointD point, double width, in Color color)
        {
            this.FillSquare(in point, width, this.ToBrush(in color));
        }

        public void FillCircleColour(in PointD centerPoint, double diameter, in Color colour)
        {
            this.FillCircle(in centerPoint, diameter, this.ToBrush(in colour));
        }

        public void FillPolygonColour(Polygon area, in Color colour)
        {
            this.FillPolygon(area, this.ToBrush(in colour));
        }

        public void FillPointsColour(PointD[] area, in Color colour)
        {
            this.FillPolygon(area, this.ToBrush(in colour));
        }

        public void FillBetweenColour(Polygon area1, Polygon area2, in Color colour)
        {
            this.FillBetween(area1, area2, this.ToBrush(in colour));
        }

        public void FillBetweenPointsColour(PointD[] area1, PointD[] area2, in Color colour)
        {
            this.FillBetween(area1, area2, this.ToBrush(in colour));
        }

        public void FillTriangleColour(in PointD centerPoint, double diameter, double angleStart, double angleEnd, in Color color)
        {
            this.FillTriangle(in centerPoint, diameter, angleStart, angleEnd, this.ToBrush(in color));
        }

        /// <summary>
        /// Corners of an arrow head whose tip is at the given point and which points along the
        /// angle (radians); the head is as wide as it is long.
        /// </summary>
        protected static PointD[] GetBarPoints(in PointD ptTip, double angle, double length)
        {
            // Points from the tip back to the base: length units opposite the direction given by
            // angle.
            Vector2D back = new Vector2D(-Math.Cos(angle) * length, -Math.Sin(angle) * length);
            // Rotates back a quarter turn and halves it, so base plus side and base minus side lie
            // length apart across the head.
            Vector2D side = new Vector2D(-back.GetY() / 2.0, back.GetX() / 2.0);
            PointD ptBase = ptTip + back;
            return new PointD[] { ptTip, ptBase + side, ptBase - side };
        }

        /// <summary>
        /// Only clears the cached DPI, so the next read of Dpi queries the screen again.
        /// </summary>
        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            Logger.Log("The display setting was changed. Part of the app displayed need shutoff. Auto closing.", RenderingOptions.General, Logger.LogLevel.Information);
            this.dpi = null;
        }

        /// <summary>
        /// Disposes the caches and the tracker but leaves the display-settings handler attached.
        /// </summary>
        protected void ReleaseDevices()
        {
            this.brushFactory.Dispose();
            this.imageFactory.Dispose();
            this.penFactory.Dispose();
            this.textFactory.Dispose();
            this.fontFactory?.Dispose();
            this.deviceContext.Dispose();
        }

        /// <summary>
        /// This is the only place the display handler is removed, so an override that skips
        /// base.Dispose leaves the renderer subscribed to the static event.
        /// </summary>
        public virtual void Dispose()
        {
            Logger.Log("Disposing the renderer.", RenderingOptions.General, Logger.LogLevel.Information);
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= this.OnDisplaySettingsChanged;
            this.brushFactory.Dispose();
            this.imageFactory.Dispose();
            this.penFactory.Dispose();
            this.textFactory.Dispose();
            this.fontFactory.Dispose();
            this.deviceContext.Dispose();
        }
    }
}
