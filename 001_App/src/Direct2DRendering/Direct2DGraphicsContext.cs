/*
 * Renders the program's drawing calls with Direct2D and DirectWrite through SharpDX, either into a
 * window's GDI device context or into off-screen bitmap targets looked up by integer ID.
 * BeginDrawDevice binds the window target to a Graphics HDC and opens a frame that EndDrawDevice
 * closes. ClearImage opens an off-screen frame, optionally nested inside the window frame, and
 * ResetTransform closes it and returns to the window target. Every draw call goes to
 * currentTarget, whose Transform is rewritten from the host TransformStack's matrix after each
 * change. Shapes become per-call path geometries, and text along a polyline is placed one
 * character layout at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using App.Imaging;
using App.Logging.Engine;
using App.Rendering;
using App.Rendering2;
using Curves;
using Drawing.Blocks;
using Drawing.Brushes;
using Drawing.Formatting;
using Drawing.Strokes;
using Drawing.Text;
using Drawing.Transforms;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry10;
using Geometry11;
using Geometry4;
using Geometry6;
using Geometry7;
using Imaging;
using Imaging2;
using Pens2;
using Geometry5;
using Rendering2;
using Rendering3;
using Resources3;
using Text;
using Typography;
using Format = SharpDX.DXGI.Format;
using Ellipse = SharpDX.Direct2D1.Ellipse;

namespace Direct2DRendering
{
    /// <summary>
    /// Holds one window target plus the off-screen map, with currentTarget naming whichever of them
    /// draw calls use; it is null after EndDrawDevice until the next frame starts. isBatching marks
    /// an open window frame and isSuspended an open off-screen frame; these flags, host, stateStack
    /// and Dpi come from the base class. Draw methods cast pens, brushes, fonts, layouts and images
    /// to this renderer's own resource classes, so objects made by another renderer fail with
    /// InvalidCastException.
    /// </summary>
    public class Direct2DGraphicsContext : RendererBase
    {
        /// <summary>
        /// HRESULT matched in BeginDrawDevice to decide whether to rebuild the window target;
        /// unchecked is needed because the literal is above int.MaxValue and is reinterpreted as a
        /// negative int.
        /// </summary>
        private const int D2DERR_INVALID_CALL = unchecked((int)0x8899000C) ;

        /// <summary>
        /// Shared by the window target and every off-screen target AddImage creates: 8-bit BGRA
        /// with premultiplied alpha, so bitmaps move between targets in one format.
        /// </summary>
        private readonly SharpDX.Direct2D1.PixelFormat                   pixelFormat ;
        /// <summary>
        /// Kept so RecreateDeviceContextTarget can build a replacement window target with the same
        /// type, format, DPI and feature level as the first one.
        /// </summary>
        private readonly SharpDX.Direct2D1.RenderTargetProperties        renderTargetProperties ;
        private readonly SharpDX.Direct2D1.Factory1                      direct2DFactory ;
        private readonly SharpDX.DirectWrite.Factory                     directWriteFactory ;
        /// <summary>
        /// Read from the window target's DeviceContext in the constructor and replaced each time
        /// the window target is recreated, so a value obtained through Direct2DDevice can go stale.
        /// </summary>
        private          SharpDX.Direct2D1.Device                        direct2DDevice ;
        private          SharpDX.Direct2D1.DeviceContextRenderTarget     deviceContextTarget ;
        /// <summary>
        /// The target every draw, clip, transform and state call uses: the window target during a
        /// window frame, an off-screen target between ClearImage and ResetTransform, and null after
        /// EndDrawDevice.
        /// </summary>
        private          SharpDX.Direct2D1.RenderTarget                  currentTarget ;
        /// <summary>
        /// Off-screen targets keyed by the IDs AddImage returns; RecreateDeviceContextTarget
        /// empties the map, which makes every earlier ID unknown.
        /// </summary>
        private readonly Dictionary<int, SharpDX.Direct2D1.BitmapRenderTarget> offscreenTargets ;
        /// <summary>
        /// Only ever increments, so an ID is not handed out twice even after ReleaseImage or a
        /// recreated window target: the first AddImage returns 0, the next 1.
        /// </summary>
        private          int                                                    nextImageId ;

        public Direct2DGraphicsContext()
        {
            pixelFormat  = new SharpDX.Direct2D1.PixelFormat(Format.B8G8R8A8_UNorm,
                                                             SharpDX.Direct2D1.AlphaMode.Premultiplied) ;
            direct2DFactory    = new SharpDX.Direct2D1.Factory1() ;
            directWriteFactory = new SharpDX.DirectWrite.Factory() ;
            // Hardware rendering at the DPI reported by Dpi, with feature level 9 as the minimum
            // Direct3D level the target accepts.
            renderTargetProperties = new SharpDX.Direct2D1.RenderTargetProperties(SharpDX.Direct2D1.RenderTargetType.Hardware,
                                                                                  pixelFormat,
                                                                                  Dpi.Item1,
                                                                                  Dpi.Item2,
                                                                                  SharpDX.Direct2D1.RenderTargetUsage.None,
                                                                                  SharpDX.Direct2D1.FeatureLevel.Level_9) ;
            // The window target is created unbound; it has no surface until BeginDrawDevice binds
            // it to a device context for a frame.
            deviceContextTarget = new SharpDX.Direct2D1.DeviceContextRenderTarget(direct2DFactory, renderTargetProperties) ;
            // The DeviceContext interface is queried only to reach its Device; the using block
            // releases that extra interface once the device has been read.
            using (SharpDX.Direct2D1.DeviceContext dc = deviceContextTarget.QueryInterface<SharpDX.Direct2D1.DeviceContext>())
                direct2DDevice = dc.Device ;

            // Starts out pointing at the window target; EndDrawDevice is what later leaves it
            // null.
            currentTarget = deviceContextTarget ;

            offscreenTargets = new Dictionary<int, SharpDX.Direct2D1.BitmapRenderTarget>() ;
        }

        /// <summary>
        /// The accessors hand out the live native objects this renderer owns; RenderTarget reports
        /// whatever target is current, which is null between frames, and Direct2DDevice and
        /// DeviceContextRenderTarget change after the window target is recreated.
        /// </summary>
        public SharpDX.Direct2D1.PixelFormat                  PixelFormat()               => pixelFormat ;
        public SharpDX.Direct2D1.Factory1                     Direct2DFactory()           => direct2DFactory ;
        public SharpDX.Direct2D1.Device                       Direct2DDevice()            => direct2DDevice ;
        public SharpDX.DirectWrite.Factory                    DirectWriteFactory()        => directWriteFactory ;
        public SharpDX.Direct2D1.RenderTarget                 RenderTarget()              => currentTarget ;
        public SharpDX.Direct2D1.DeviceContextRenderTarget    DeviceContextRenderTarget() => deviceContextTarget ;

        /// <summary>
        /// Opens a window frame: bind to the HDC, BeginDraw, optional clear, transform reset, then
        /// isBatching. It must pair with EndDrawDevice and cannot start while either kind of frame
        /// is open.
        /// </summary>
        public override void BeginDrawDevice(Graphics graphics, in Rectangle clientRectangle, in Color backgroundColour)
        {
            // An off-screen frame from ClearImage must be closed with ResetTransform first, since
            // starting here would replace currentTarget under it.
            if (isSuspended)
                throw new InvalidOperationException("Offscreen target still active! Operation is cancelled.") ;
            // A second BeginDrawDevice without EndDrawDevice is rejected, so BeginDraw is not
            // called twice on the window target.
            if (isBatching)
                throw new InvalidOperationException(ResourceStrings.GetString(147720)) ;

            // EndDrawDevice leaves currentTarget null, so the window target is selected again
            // before anything is drawn.
            currentTarget = deviceContextTarget ;

            // The HDC is held only for binding; the finally block hands it back to the Graphics
            // whether binding succeeds, is recovered or throws.
            nint hdc = graphics.GetHdc() ;
            try
            {
                // The target draws into the given client rectangle of the device context; binding
                // is redone for every frame because the HDC and rectangle can differ each time.
                deviceContextTarget.BindDeviceContext(hdc, clientRectangle.ToRawRectangle()) ;
            }
            catch (SharpDX.SharpDXException ex)
            {
                // Only D2DERR_INVALID_CALL leads to a rebuild, after a warning is logged; any
                // other SharpDXException from binding is caught with no action and BeginDraw still
                // runs on the existing target.
                if (ex.HResult == D2DERR_INVALID_CALL)
                {
                    Logger.Log(ResourceStrings.GetString(147844),
                               RenderingOptions.Direct2D,
                               Logger.LogLevel.Warning) ;

                    // The rebuild disposes every off-screen target too, so image IDs obtained
                    // before this frame stop resolving: GetImageSize returns null for them and the
                    // other ID lookups throw.
                    RecreateDeviceContextTarget(hdc, clientRectangle) ;
                }
            }
            finally { graphics.ReleaseHdc(hdc) ; }

            currentTarget.BeginDraw() ;

            // A colour equal to Color.Empty skips the clear, and drawing goes over whatever the
            // target already holds.
            if ( ! backgroundColour.IsEmpty && backgroundColour != Color.Empty)
                currentTarget.Clear(backgroundColour.ToRawColor4()) ;

            // A new TransformStack is started and its matrix copied into the target, so no
            // transform from an earlier frame or off-screen pass carries into this one.
            host = new TransformStack() ;
            currentTarget.Transform = DrawingExtensions.ToRawMatrix3x2(host.Matrix) ;

            // Set last, after BeginDraw has succeeded; EndDrawDevice and ResetTransform read it to
            // know a window frame is open.
            isBatching = true ;
        }

        /// <summary>
        /// Ends the window frame. currentTarget is left null, so any drawing call outside a frame
        /// fails rather than drawing into a closed target. The frame ends even when EndDraw
        /// throws, so the next frame can start.
        /// </summary>
        public override void EndDrawDevice()
        {
            if ( ! isBatching)
                throw new InvalidOperationException("There is no drawing to finish!") ;

            try
            {
                // If EndDraw throws, the exception still reaches the caller, but only after the
                // finally block has cleared currentTarget, host and isBatching.
                currentTarget.EndDraw() ;
            }
            finally
            {
                currentTarget  = null ;

                host = new TransformStack();
                isBatching  = false ;
            }
        }

        /// <summary>
        /// Rebuilds the window target from scratch and binds it to the HDC. Disposal comes first:
        /// the old window target, every off-screen target (each was created compatible with the old
        /// window target), then ReleaseDevices. Only then is the replacement created, its Device
        /// read and its binding done.
        /// </summary>
        private void RecreateDeviceContextTarget(nint hdc, Rectangle clientRectangle)
        {
            deviceContextTarget?.Dispose() ;
            deviceContextTarget = null ;
            currentTarget       = null ;

            foreach (SharpDX.Direct2D1.BitmapRenderTarget bitmapRT in offscreenTargets.Values)
                bitmapRT?.Dispose() ;
            // Clearing the map keeps disposed targets from being looked up; nextImageId is left as
            // it is, so new IDs do not collide with old ones.
            offscreenTargets.Clear() ;

            ReleaseDevices() ;

            deviceContextTarget  = new SharpDX.Direct2D1.DeviceContextRenderTarget(direct2DFactory, renderTargetProperties) ;
            currentTarget = deviceContextTarget ;

            SharpDX.Direct2D1.DeviceContext dc = deviceContextTarget.QueryInterface<SharpDX.Direct2D1.DeviceContext>() ;
            direct2DDevice = dc.Device ;

            // Binding here is not inside a try block: if it throws, the exception leaves the catch
            // block in BeginDrawDevice, whose finally still releases the HDC, and BeginDraw is not
            // reached.
            deviceContextTarget.BindDeviceContext(hdc, clientRectangle.ToRawRectangle()) ;
        }

        /// <summary>
        /// Creates an off-screen target compatible with the window target at the given size,
        /// narrowed from double to float, in the shared pixel format, and returns its new ID. The
        /// image lives until ReleaseImage, a recreated window target or Dispose.
        /// </summary>
        public override int AddImage(in DoubleSize imageSize)
        {
            SharpDX.Direct2D1.BitmapRenderTarget offscreenRenderTarget =
                new SharpDX.Direct2D1.BitmapRenderTarget(deviceContextTarget,
                                                         SharpDX.Direct2D1.CompatibleRenderTargetOptions.None,
                                                         new SharpDX.Size2F((float)imageSize.Width, (float)imageSize.Height),
                                                         null,
                                                         pixelFormat) ;

            int key = nextImageId++ ;
            offscreenTargets.Add(key, offscreenRenderTarget) ;

            return key ;
        }

        /// <summary>
        /// Disposes and forgets one off-screen target; an ID that was never issued, is already
        /// released or was cleared by a rebuild throws InvalidOperationException.
        /// </summary>
        public override void ReleaseImage(int imageId)
        {
            if ( ! offscreenTargets.TryGetValue(imageId, out SharpDX.Direct2D1.BitmapRenderTarget renderTarget))
                throw new InvalidOperationException($"There is no offscreen target for ID {imageId}") ;

            renderTarget.Dispose() ;
            offscreenTargets.Remove(imageId) ;
        }

        /// <summary>
        /// Opens an off-screen frame on the image: the current state is saved with BeginFrame, the
        /// off-screen target becomes current, BeginDraw runs, the optional clear and a fresh
        /// transform follow, and isSuspended is set. ResetTransform must close it; only one
        /// off-screen frame can be open at a time.
        /// </summary>
        public override void ClearImage(int imageId, in Color backgroundColour)
        {
            if (isSuspended)
                throw new InvalidOperationException("Currently drawing into the main device") ;

            if ( ! offscreenTargets.TryGetValue(imageId, out SharpDX.Direct2D1.BitmapRenderTarget renderTarget))
                throw new InvalidOperationException($"There is no offscreen target for ID {imageId}") ;

            // BeginFrame runs while currentTarget is still the previous target, so it is that
            // target's drawing state and the host stack that get saved, ready for EndFrame in
            // ResetTransform.
            BeginFrame() ;

            currentTarget = renderTarget ;

            currentTarget.BeginDraw() ;

            if ( ! backgroundColour.IsEmpty && backgroundColour != Color.Empty)
                currentTarget.Clear(backgroundColour.ToRawColor4()) ;

            host = new TransformStack() ;
            currentTarget.Transform = DrawingExtensions.ToRawMatrix3x2(host.Matrix) ;

            isSuspended = true ;
        }

        /// <summary>
        /// Closes the off-screen frame opened by ClearImage. The order matters: EndDraw goes to the
        /// off-screen target, currentTarget is switched back, and only then does EndFrame restore
        /// the saved drawing state onto the now-current target and put the saved host back.
        /// </summary>
        public override void ResetTransform()
        {
            // Calling it without an open off-screen frame throws, which also keeps EndFrame from
            // popping a state that ClearImage never pushed.
            if ( ! isSuspended)
                throw new InvalidOperationException(ResourceStrings.GetString(148502)) ;

            currentTarget.EndDraw() ;

            // With a window frame still open, drawing carries on there; without one, currentTarget
            // goes back to null just as after EndDrawDevice.
            currentTarget = isBatching ? deviceContextTarget : null ;

            EndFrame() ;
            isSuspended = false ;
        }

        /// <summary>
        /// Unlike the other ID lookups, an unknown ID yields null instead of an exception. The size
        /// is the target's Size in device-independent units converted to DoubleSize.
        /// </summary>
        public override ImageDimensions? GetImageSize(int imageId)
        {
            if ( ! offscreenTargets.TryGetValue(imageId, out SharpDX.Direct2D1.BitmapRenderTarget renderTarget))
                return null ;

            SharpDX.Size2F dims = renderTarget.Size ;
            DoubleSize size = dims.ToSizeValue() ;
            return new ImageDimensions(in size) ;
        }

        /// <summary>
        /// Wraps the off-screen target's bitmap in a new native Bitmap inside a Direct2DImage and
        /// passes it to deviceContext.Track before returning it; an unknown ID throws
        /// InvalidOperationException.
        /// </summary>
        public override ImageBase GetImageHandle(int imageId)
        {
            if ( ! offscreenTargets.TryGetValue(imageId, out SharpDX.Direct2D1.BitmapRenderTarget renderTarget))
                throw new InvalidOperationException($"There is no offscreen target for ID {imageId}") ;

            Direct2DImage image = new Direct2DImage(this, new SharpDX.Direct2D1.Bitmap(renderTarget, renderTarget.Bitmap)) ;
            deviceContext.Track(image) ;

            return image ;
        }

        /// <summary>
        /// Each factory returns this renderer's own resource type, constructed with this renderer;
        /// the draw methods cast back to exactly these types, StrokeBrushResource, BrushResource,
        /// TextFormatResource and TextLayoutResource.
        /// </summary>
        internal override PenBase CreatePen(in Color penColour, float width,
                                            PenBase.DashStyle2 dashStyle = PenBase.DashStyle2.Solid) =>
            new StrokeBrushResource(this, penColour, width, dashStyle) ;

        internal override ColourBrush CreateBrush(in Color brushColour) => new BrushResource(this, in brushColour) ;

        internal override ColourBrush CreateBrush(System.Drawing.Bitmap image, in Color brushColour) =>
            new BrushResource(this, image, brushColour) ;

        internal override FontFormat CreateFont(string                fontFamily, float emSize,
                                                FontFormat.TextFlags  style,
                                                FontFormat.TextUnit   unit,
                                                FontFormat.TextQuality charSet) =>
            new TextFormatResource(this, fontFamily, emSize, style, unit, charSet) ;

        /// <summary>
        /// The font is cast to TextFormatResource, so it must come from CreateFont on a renderer of
        /// this kind.
        /// </summary>
        internal override TextLayout2 CreateTextLayout(string               text, FontFormat font,
                                                       int                  maxWidth,
                                                       int                  maxHeight,
                                                       HorizontalAlignment  horizontalAlignment,
                                                       VerticalAlignment    verticalAlignment) =>
            new TextLayoutResource(this, text, (TextFormatResource)font, maxWidth, maxHeight, horizontalAlignment, verticalAlignment) ;

        /// <summary>
        /// The optional transparent colour is passed on to Direct2DImage as given; null means none
        /// is given.
        /// </summary>
        public override ImageBase CreateImage(System.Drawing.Bitmap bitmap,
                                              Color? transparentColor =
                                                  null) => new Direct2DImage(this, bitmap, transparentColor) ;

        public override ImageBase CreateImage(in Size bitmapSize) => new Direct2DImage(this, bitmapSize) ;

        /// <summary>
        /// Pushes an aliased axis-aligned clip. Each call must be matched by exactly one
        /// ResetClip on the same target before EndDraw. Direct2D clips are a stack, not a
        /// replacement.
        /// </summary>
        public override void SetClipRect(in DoubleRectangle clipRect) =>
            currentTarget.PushAxisAlignedClip(clipRect.ToRawRectangleF(), SharpDX.Direct2D1.AntialiasMode.Aliased) ;

        /// <summary>
        /// Pops the most recent clip from SetClipRect; pushes and pops must pair in last-in,
        /// first-out order on the target that received the push.
        /// </summary>
        public override void ResetClip() => currentTarget.PopAxisAlignedClip() ;

        /// <summary>
        /// Only None (aliased) and HighQuality (per-primitive antialiasing) change the target's
        /// mode; any other setting leaves whatever mode the target already has.
        /// </summary>
        public override void SetRenderState(mc.AntialiasSetting smoothingMode)
        {
            if (smoothingMode == mc.AntialiasSetting.None)
                currentTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.Aliased ;
            else if (smoothingMode == mc.AntialiasSetting.HighQuality)
                currentTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.PerPrimitive ;
        }

        /// <summary>
        /// Pushes a state record that EndFrame pops: the target's drawing state in a new
        /// DrawingStateBlock when a target is current, otherwise no block, together with the
        /// current host stack.
        /// </summary>
        public override void BeginFrame()
        {
            SharpDX.Direct2D1.DrawingStateBlock drawingStateBlock ;
            if (currentTarget is not null)
            {
                drawingStateBlock = new SharpDX.Direct2D1.DrawingStateBlock(direct2DFactory) ;
                currentTarget.SaveDrawingState(drawingStateBlock) ;
            }
            else
                drawingStateBlock = null ;

            // The pushed record holds the host object itself; from here on host is a copy, so
            // later Prepend, AppendAll or PrependAll calls change only the copy and EndFrame gets
            // the untouched original back.
            stateStack.Push(new DrawingStateResource(host as TransformStack, drawingStateBlock)) ;

            // A null host stays null rather than being copied.
            host = host is not null ? new TransformStack(host) : null ;
        }

        /// <summary>
        /// Pops the record pushed by the matching BeginFrame. When it holds a block, the drawing
        /// state, transform included, is restored onto whatever target is current at pop time and
        /// the block is disposed; then host is set back to the saved stack.
        /// </summary>
        public override void EndFrame()
        {
            DrawingStateResource transformState = (DrawingStateResource)stateStack.Pop() ;
            if (transformState.GetDrawingState() is not null)
            {
                currentTarget.RestoreDrawingState(transformState.GetDrawingState()) ;
                transformState.GetDrawingState().Dispose() ;
            }

            // Without a block the target's Transform is not touched here; only host is replaced.
            host = transformState.Resource ;
        }

        /// <summary>
        /// Replaces host with a new stack built from the given one and writes its matrix to the
        /// target; the caller's stack object itself is not stored.
        /// </summary>
        public override void BindHost(TransformStack transformMatrix)
        {
            host = new TransformStack(transformMatrix) ;
            currentTarget.Transform = DrawingExtensions.ToRawMatrix3x2(host.Matrix) ;
        }

        /// <summary>
        /// Appends the given stack's operations to host in place, then writes the combined matrix
        /// to the target so the two stay equal.
        /// </summary>
        public override void UnbindHost(TransformStack transformMatrix)
        {
            host.AppendAll(transformMatrix) ;
            currentTarget.Transform = DrawingExtensions.ToRawMatrix3x2(host.Matrix) ;
        }

        /// <summary>
        /// Like UnbindHost, but the given operations are prepended to host rather than appended.
        /// </summary>
        public override void RebindHost(TransformStack transformMatrix)
        {
            host.PrependAll(transformMatrix) ;
            currentTarget.Transform = DrawingExtensions.ToRawMatrix3x2(host.Matrix) ;
        }

        /// <summary>
        /// Does not call the target's own Flush: it only starts a new TransformStack and writes its
        /// matrix, which drops whatever BindHost, UnbindHost or RebindHost built up.
        /// </summary>
        public override void Flush()
        {
            host = new TransformStack() ;
            currentTarget.Transform = DrawingExtensions.ToRawMatrix3x2(host.Matrix) ;
        }

        /// <summary>
        /// Stroke methods share one pattern: the pen is cast to StrokeBrushResource, its brush and
        /// width are passed, and its stroke style is passed only when HasDashStyle is true;
        /// otherwise the overload without a style gives a plain solid stroke.
        /// </summary>
        public override void DrawLine3(in PointD startPoint, in PointD endPoint, PenBase pen)
        {
            StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
            if (pen.HasDashStyle())
                currentTarget.DrawLine(startPoint.ToRawVector2FromPoint(), endPoint.ToRawVector2FromPoint(), valtenoPen.GetSolidBrush(), pen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
            else
                currentTarget.DrawLine(startPoint.ToRawVector2FromPoint(), endPoint.ToRawVector2FromPoint(), valtenoPen.GetSolidBrush(), pen.GetWidth()) ;
        }

        /// <summary>
        /// A polyline of fewer than two points draws nothing. The geometry is built for this call
        /// only and disposed by the using block; here the stroke style is always passed, dashed or
        /// not.
        /// </summary>
        public override void DrawPolyLine(Polyline polyLine, PenBase pen)
        {
            if (polyLine.PointCount() < 2)
                return ;

            using (SharpDX.Direct2D1.Geometry polyPath = BuildPolyLineGeometry(polyLine))
            {
                StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
                currentTarget.DrawGeometry(polyPath, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
            }
        }

        /// <summary>
        /// One cubic curve is stroked as an open, hollow figure, so no closing segment joins its
        /// end back to its start.
        /// </summary>
        public override void DrawMarker(CubicBezier bezier, PenBase pen)
        {
            StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
            using (SharpDX.Direct2D1.Geometry bezierPath = BuildBezierGeometry(bezier))
            {
                if (pen.HasDashStyle())
                    currentTarget.DrawGeometry(bezierPath, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
                else
                    currentTarget.DrawGeometry(bezierPath, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth()) ;
            }
        }

        /// <summary>
        /// All curves are stroked as one open figure: the figure starts at the first curve's Start
        /// and each later curve begins where the previous one ended, so only the first Start is
        /// used.
        /// </summary>
        public override void DrawMarkers(IEnumerable<CubicBezier> beziers, PenBase pen)
        {
            StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
            using (SharpDX.Direct2D1.Geometry polyPath = BuildBeziersGeometry(beziers))
            {
                if (pen.HasDashStyle())
                    currentTarget.DrawGeometry(polyPath, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
                else
                    currentTarget.DrawGeometry(polyPath, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth()) ;
            }
        }

        public override void DrawRectangle2(in DoubleRectangle rect, PenBase pen)
        {
            StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
            if (pen.HasDashStyle())
                currentTarget.DrawRectangle(rect.ToRawRectangleF(), valtenoPen.GetSolidBrush(), pen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
            else
                currentTarget.DrawRectangle(rect.ToRawRectangleF(), valtenoPen.GetSolidBrush(), pen.GetWidth()) ;
        }

        public override void DrawCircle(in PointD centerPoint, double radius, PenBase pen)
        {
            StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
            Ellipse grEllipse = new Ellipse() ;
            grEllipse.Point    = centerPoint.ToRawVector2FromPoint() ;
            grEllipse.RadiusX = (float)radius ;
            grEllipse.RadiusY = (float)radius ;
            if (pen.HasDashStyle())
                currentTarget.DrawEllipse(grEllipse, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
            else
                currentTarget.DrawEllipse(grEllipse, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth()) ;
        }

        /// <summary>
        /// The polygon is built hollow and closed; the edge from the last vertex back to the first
        /// comes from the closed figure end.
        /// </summary>
        public override void DrawPolygon(Polygon polygon, PenBase pen)
        {
            StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
            using (SharpDX.Direct2D1.Geometry polyPath = BuildPolygonGeometry(polygon, false))
            {
                if (pen.HasDashStyle())
                    currentTarget.DrawGeometry(polyPath, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
                else
                    currentTarget.DrawGeometry(polyPath, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth()) ;
            }
        }

        /// <summary>
        /// The points are built with filled set to true; the fill flag only affects filling, so the
        /// stroke is the same outline, closed back to the first point.
        /// </summary>
        public override void DrawPolygon(PointD[] points, PenBase pen)
        {
            StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
            using (SharpDX.Direct2D1.Geometry lineArray = BuildPointsGeometry(points, true))
            {
                if (pen.HasDashStyle())
                    currentTarget.DrawGeometry(lineArray, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
                else
                    currentTarget.DrawGeometry(lineArray, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth()) ;
            }
        }

        /// <summary>
        /// Outlines a pie slice: a line from the centre to the arc start, a clockwise arc, and the
        /// closed figure's line back to the centre. Angles are radians from the positive x axis;
        /// with y pointing down, a growing angle turns clockwise on screen. Example: centre (0,0),
        /// radius 10, start 0, sweep π/2 gives start (10,0) and end (0,10), with ArcSize Small
        /// because the sweep is not above π.
        /// </summary>
        public override void DrawArc(in PointD centerPoint, double radius, double startAngle, double sweepAngle,
                                     PenBase pen)
        {
            using (SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory))
            {
                PointD startPoint = new PointD(centerPoint.X + radius * Math.Cos(startAngle), centerPoint.Y + radius * Math.Sin(startAngle)) ;
                PointD endPoint   = new PointD(centerPoint.X + radius * Math.Cos(startAngle + sweepAngle), centerPoint.Y + radius * Math.Sin(startAngle + sweepAngle)) ;

                SharpDX.Direct2D1.ArcSegment arc = default ;
                // ArcSize picks which of the two circle arcs joining the same end points is drawn:
                // Large for sweeps over π, Small otherwise.
                arc.ArcSize          = sweepAngle > Math.PI ? SharpDX.Direct2D1.ArcSize.Large : SharpDX.Direct2D1.ArcSize.Small ;
                arc.Point            = endPoint.ToRawVector2FromPoint() ;
                arc.RotationAngle    = 0f ;
                arc.Size             = new SharpDX.Size2F((float)radius, (float)radius) ;
                arc.SweepDirection   = SharpDX.Direct2D1.SweepDirection.Clockwise ;

                using (SharpDX.Direct2D1.GeometrySink sink = pathGeometry.Open())
                {
                    sink.BeginFigure(centerPoint.ToRawVector2FromPoint(), SharpDX.Direct2D1.FigureBegin.Filled) ;
                    sink.AddLine(startPoint.ToRawVector2FromPoint()) ;
                    sink.AddArc(arc) ;
                    sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed) ;
                    sink.Close() ;
                }

                StrokeBrushResource valtenoPen = (StrokeBrushResource)pen ;
                if (pen.HasDashStyle())
                    currentTarget.DrawGeometry(pathGeometry, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth(), valtenoPen.GetStrokeStyle()) ;
                else
                    currentTarget.DrawGeometry(pathGeometry, valtenoPen.GetSolidBrush(), valtenoPen.GetWidth()) ;
            }
        }

        /// <summary>
        /// Fills a ring sector between two radii. The figure runs from inner start, out to outer
        /// start, along a clockwise outer arc to outer end, in to inner end, and along a
        /// counter-clockwise inner arc back to inner start. Example: inner 5, outer 10, start 0,
        /// sweep π/2 gives inner start (5,0), outer start (10,0), outer end (0,10) and inner end
        /// (0,5).
        /// </summary>
        public override void FillPie(in PointD centerPoint, double innerRadius, double outerRadius, double startAngle, double sweepAngle,
                                      ColourBrush brush)
        {
            PointD innerStartPoint = new PointD(centerPoint.X + innerRadius * Math.Cos(startAngle), centerPoint.Y + innerRadius * Math.Sin(startAngle)) ;
            PointD innerEndPoint   = new PointD(centerPoint.X + innerRadius * Math.Cos(startAngle + sweepAngle), centerPoint.Y + innerRadius * Math.Sin(startAngle + sweepAngle)) ;
            PointD outerStartPoint = new PointD(centerPoint.X + outerRadius * Math.Cos(startAngle), centerPoint.Y + outerRadius * Math.Sin(startAngle)) ;
            PointD outerEndPoint   = new PointD(centerPoint.X + outerRadius * Math.Cos(startAngle + sweepAngle), centerPoint.Y + outerRadius * Math.Sin(startAngle + sweepAngle)) ;

            using (SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory))
            {
                SharpDX.Direct2D1.ArcSegment outerArc = default ;
                outerArc.ArcSize        = sweepAngle > Math.PI ? SharpDX.Direct2D1.ArcSize.Large : SharpDX.Direct2D1.ArcSize.Small ;
                outerArc.Point          = outerEndPoint.ToRawVector2FromPoint() ;
                outerArc.RotationAngle  = 0f ;
                outerArc.Size           = new SharpDX.Size2F((float)outerRadius, (float)outerRadius) ;
                outerArc.SweepDirection = SharpDX.Direct2D1.SweepDirection.Clockwise ;

                SharpDX.Direct2D1.ArcSegment innerArc = default ;
                innerArc.ArcSize        = sweepAngle > Math.PI ? SharpDX.Direct2D1.ArcSize.Large : SharpDX.Direct2D1.ArcSize.Small ;
                innerArc.Point          = innerStartPoint.ToRawVector2FromPoint() ;
                innerArc.RotationAngle  = 0f ;
                innerArc.Size           = new SharpDX.Size2F((float)innerRadius, (float)innerRadius) ;
                // The inner arc runs back from inner end to inner start, so it turns
                // counter-clockwise to retrace the same angular range.
                innerArc.SweepDirection = SharpDX.Direct2D1.SweepDirection.CounterClockwise ;

                using (SharpDX.Direct2D1.GeometrySink sink = pathGeometry.Open())
                {
                    sink.BeginFigure(innerStartPoint.ToRawVector2FromPoint(), SharpDX.Direct2D1.FigureBegin.Filled) ;
                    sink.AddLine(outerStartPoint.ToRawVector2FromPoint()) ;
                    sink.AddArc(outerArc) ;
                    sink.AddLine(innerEndPoint.ToRawVector2FromPoint()) ;
                    sink.AddArc(innerArc) ;
                    sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed) ;
                    sink.Close() ;
                }

                BrushResource valtenoBrush = (BrushResource)brush ;
                currentTarget.FillGeometry(pathGeometry, valtenoBrush.GetNativeBrush()) ;
            }
        }

        /// <summary>
        /// Fills a full ring. Each circle is split into a large arc that stops 0.001 radians short
        /// of a full turn and a small arc that closes it, so neither arc starts and ends at one
        /// point. Example: radius 10 around (0,0) puts the outer end near (9.99999, -0.01), just
        /// above the start at (10,0).
        /// </summary>
        public override void FillPie(in PointD centerPoint, double innerRadius, double outerRadius, ColourBrush brush)
        {
            PointD outerStartPoint = new PointD(centerPoint.X + outerRadius, centerPoint.Y) ;
            PointD outerEndPoint   = new PointD(centerPoint.X + outerRadius * Math.Cos(2 * Math.PI - 0.001), centerPoint.Y + outerRadius * Math.Sin(2 * Math.PI - 0.001)) ;
            PointD innerStartPoint = new PointD(centerPoint.X + innerRadius, centerPoint.Y) ;
            PointD innerEndPoint   = new PointD(centerPoint.X + innerRadius * Math.Cos(2 * Math.PI + 0.001), centerPoint.Y + innerRadius * Math.Sin(2 * Math.PI + 0.001)) ;

            using (SharpDX.Direct2D1.PathGeometry path = new SharpDX.Direct2D1.PathGeometry(direct2DFactory))
            {
                SharpDX.Direct2D1.ArcSegment closingOuterArc = default ;
                closingOuterArc.ArcSize        = SharpDX.Direct2D1.ArcSize.Small ;
                closingOuterArc.Point          = outerStartPoint.ToRawVector2FromPoint() ;
                closingOuterArc.RotationAngle  = 0f ;
                closingOuterArc.Size           = new SharpDX.Size2F((float)outerRadius, (float)outerRadius) ;
                closingOuterArc.SweepDirection = SharpDX.Direct2D1.SweepDirection.Clockwise ;

                SharpDX.Direct2D1.ArcSegment outerArc = default ;
                outerArc.ArcSize        = SharpDX.Direct2D1.ArcSize.Large ;
                outerArc.Point          = outerEndPoint.ToRawVector2FromPoint() ;
                outerArc.RotationAngle  = 0f ;
                outerArc.Size           = new SharpDX.Size2F((float)outerRadius, (float)outerRadius) ;
                outerArc.SweepDirection = SharpDX.Direct2D1.SweepDirection.Clockwise ;

                SharpDX.Direct2D1.ArcSegment closingInnerArc = default ;
                closingInnerArc.ArcSize        = SharpDX.Direct2D1.ArcSize.Small ;
                closingInnerArc.Point          = innerStartPoint.ToRawVector2FromPoint() ;
                closingInnerArc.RotationAngle  = 0f ;
                closingInnerArc.Size           = new SharpDX.Size2F((float)innerRadius, (float)innerRadius) ;
                closingInnerArc.SweepDirection = SharpDX.Direct2D1.SweepDirection.CounterClockwise ;

                SharpDX.Direct2D1.ArcSegment innerArc = default ;
                innerArc.ArcSize        = SharpDX.Direct2D1.ArcSize.Large ;
                innerArc.Point          = innerEndPoint.ToRawVector2FromPoint() ;
                innerArc.RotationAngle  = 0f ;
                innerArc.Size           = new SharpDX.Size2F((float)innerRadius, (float)innerRadius) ;
                innerArc.SweepDirection = SharpDX.Direct2D1.SweepDirection.CounterClockwise ;

                using (SharpDX.Direct2D1.GeometrySink sink = path.Open())
                {
                    // The outer loop runs clockwise and the inner loop counter-clockwise, joined
                    // by the line at angle zero, so the disc inside innerRadius is left out of the
                    // fill.
                    sink.BeginFigure(outerStartPoint.ToRawVector2FromPoint(), SharpDX.Direct2D1.FigureBegin.Filled) ;
                    sink.AddArc(outerArc) ;
                    sink.AddArc(closingOuterArc) ;
                    sink.AddLine(innerStartPoint.ToRawVector2FromPoint()) ;
                    sink.AddArc(innerArc) ;
                    sink.AddArc(closingInnerArc) ;
                    sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed) ;
                    sink.Close() ;
                }

                BrushResource valtenoBrush = (BrushResource)brush ;
                currentTarget.FillGeometry(path, valtenoBrush.GetNativeBrush()) ;
            }
        }

        /// <summary>
        /// Builds both polygons as filled geometries and fills the result of combining them with
        /// CombineMode.Exclude, the band of the outer polygon that lies outside the inner one. The
        /// combined outline is written directly into a new path through the sink.
        /// </summary>
        public override void FillBetween(Polygon outerPolygon, Polygon innerPolygon, ColourBrush brush)
        {
            using (SharpDX.Direct2D1.Geometry outerPath = BuildPolygonGeometry(outerPolygon, true))
                using (SharpDX.Direct2D1.Geometry innerPath = BuildPolygonGeometry(innerPolygon, true))
                    using (SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory))

                        using (SharpDX.Direct2D1.GeometrySink sink = pathGeometry.Open())
                        {
                            // Exclude keeps the parts of the outer geometry not covered by the
                            // inner one and writes that outline into the sink; the sink must be
                            // closed before pathGeometry can be filled.
                            outerPath.Combine(innerPath, SharpDX.Direct2D1.CombineMode.Exclude, sink) ;
                            sink.Close() ;
                            BrushResource valtenoBrush = (BrushResource)brush ;
                            currentTarget.FillGeometry(pathGeometry, valtenoBrush.GetNativeBrush()) ;
                        }
        }

        /// <summary>
        /// Same as the Polygon overload, with both outlines built from point arrays; each array
        /// needs at least one point.
        /// </summary>
        public override void FillBetween(PointD[] outerPoints, PointD[] innerPoints, ColourBrush brush)
        {
            using (SharpDX.Direct2D1.Geometry outerPath = BuildPointsGeometry(outerPoints, true))
                using (SharpDX.Direct2D1.Geometry innerPath = BuildPointsGeometry(innerPoints, true))
                    using (SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory))

                        using (SharpDX.Direct2D1.GeometrySink sink = pathGeometry.Open())
                        {
                            outerPath.Combine(innerPath,
                                              SharpDX.Direct2D1.CombineMode.Exclude,
                                              sink) ;
                            sink.Close() ;
                            BrushResource valtenoBrush = (BrushResource)brush ;
                            currentTarget.FillGeometry(pathGeometry, valtenoBrush.GetNativeBrush()) ;
                        }
        }

        /// <summary>
        /// Fills the same pie-slice figure that DrawArc outlines: centre, line to the arc start,
        /// clockwise arc to the end, closed back to the centre.
        /// </summary>
        public override void FillTriangle(in PointD centerPoint, double radius, double startAngle, double sweepAngle, ColourBrush brush)
        {
            using (SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory))
            {
                PointD outerArcStartPoint = new PointD(centerPoint.X + radius * Math.Cos(startAngle), centerPoint.Y + radius * Math.Sin(startAngle)) ;
                PointD outerArcEndPoint   = new PointD(centerPoint.X + radius * Math.Cos(startAngle + sweepAngle), centerPoint.Y + radius * Math.Sin(startAngle + sweepAngle)) ;

                SharpDX.Direct2D1.ArcSegment outerArc = default ;
                outerArc.ArcSize = (sweepAngle > Math.PI) ? SharpDX.Direct2D1.ArcSize.Large : SharpDX.Direct2D1.ArcSize.Small ;
                outerArc.Point = outerArcEndPoint.ToRawVector2FromPoint() ;
                outerArc.RotationAngle = 0f ;
                outerArc.Size = new SharpDX.Size2F((float)radius, (float)radius) ;
                outerArc.SweepDirection = SharpDX.Direct2D1.SweepDirection.Clockwise ;

                using (SharpDX.Direct2D1.GeometrySink sink = pathGeometry.Open())
                {
                    sink.BeginFigure(centerPoint.ToRawVector2FromPoint(), SharpDX.Direct2D1.FigureBegin.Filled) ;
                    sink.AddLine(outerArcStartPoint.ToRawVector2FromPoint()) ;
                    sink.AddArc(outerArc) ;
                    sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed) ;
                    sink.Close() ;
                }

                BrushResource valtenoBrush = (BrushResource)brush ;
                currentTarget.FillGeometry(pathGeometry, valtenoBrush.GetNativeBrush()) ;
            }
        }

        /// <summary>
        /// The segment's end point becomes the tip and its angle in radians the direction; the
        /// point-based DrawBar then draws the outline.
        /// </summary>
        public override void DrawBar(LineSegment segment, double length, PenBase pen)
        {
            PointD endPoint = segment.End ;
            DrawBar(in endPoint, segment.AngleRadians(), length, pen) ;
        }

        /// <summary>
        /// Forwards to the point-based FillBar with the segment's end as tip and the segment's
        /// angle.
        /// </summary>
        public override void FillBar(LineSegment segment, double length, ColourBrush brush, BarDirection direction, BarLabelMode labelMode = BarLabelMode.Closed)
        {
            FillBar(segment.End, segment.AngleRadians(), length, brush, direction, labelMode) ;
        }

        /// <summary>
        /// Outlines an arrow head with its tip on the point, pointing along the angle.
        /// </summary>
        public override void DrawBar(in PointD ptTip, double angle, double length, PenBase pen) =>
            DrawPolygon(GetBarPoints(in ptTip, angle, length), pen) ;

        /// <summary>
        /// Fills the polygon returned by GetBarPoints for the tip, angle and length.
        /// </summary>
        public override void FillBar(PointD ptTip, double angle, double length, ColourBrush brush, BarDirection direction, BarLabelMode labelMode = BarLabelMode.Nothing) =>
            FillPolygon(GetBarPoints(in ptTip, angle, length), brush) ;

        /// <summary>
        /// Draws the layout turned by the angle (radians) around the anchor. The direction, when
        /// given, moves the text along its own axes. The target transform is put back afterwards.
        /// </summary>
        public override void DrawTextLayoutRotated(TextLayout2 textLayout, in PointD textAnchorPoint, ColourBrush brush, double angle,
                                                   HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
                                                   VerticalAlignment   verticalAlignment   = VerticalAlignment.Center,
                                                   Vector2D? direction = null)
        {
            // The offset moves the anchor to the layout's top-left for the requested alignment; a
            // direction vector is added on top of it.
            Vector2D offset = GetAlignmentOffset(textLayout, horizontalAlignment, verticalAlignment) ;
            if (direction.HasValue)
                offset = offset + direction.Value ;

            // host is replaced by a copy before the rotation is prepended, so the saved stack
            // stays unchanged and can be put back exactly afterwards.
            TransformStack saved = host ;
            host = new TransformStack(saved) ;
            host.Prepend(new Drawing.Transforms.Rotation.RotationOperation(angle, textAnchorPoint)) ;
            currentTarget.Transform = DrawingExtensions.ToRawMatrix3x2(host.Matrix) ;

            // The top-left is computed in unrotated coordinates; the rotation in the target
            // transform turns the drawn text around the anchor.
            PointD topLeft = textAnchorPoint + offset ;
            TextLayoutResource layoutResource = (TextLayoutResource)textLayout ;
            BrushResource      valtenoBrush   = (BrushResource)brush ;
            currentTarget.DrawTextLayout(topLeft.ToRawVector2FromPoint(), layoutResource.GetTextLayout(), valtenoBrush.GetNativeBrush()) ;

            host = saved ;
            currentTarget.Transform = DrawingExtensions.ToRawMatrix3x2(host.Matrix) ;
        }

        /// <summary>
        /// Draws a prepared layout aligned to the anchor and returns the rectangle it occupies,
        /// from the layout's measured size. Example: anchor (100,50), size 40 by 10, centred both
        /// ways gives offset (-20,-5) and a rectangle from (80,45) to (120,55).
        /// </summary>
        public override DoubleRectangle DrawTextLayout2(TextLayout2 textLayout, in PointD textAnchorPoint, ColourBrush brush, uint padding = 0u,
                                                        HorizontalAlignment horizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment   verticalAlignment   = VerticalAlignment.Center)
        {
            SizeF textSize = textLayout.TextMetrics ;
            Vector2D offset = GetAlignmentOffset(textLayout, horizontalAlignment, verticalAlignment) ;

            DoubleRectangle textRect = new DoubleRectangle(textAnchorPoint.X + offset.GetX(),
                                                           textAnchorPoint.Y + offset.GetY(),
                                                           textAnchorPoint.X + offset.GetX() + textSize.Width,
                                                           textAnchorPoint.Y + offset.GetY() + textSize.Height) ;
            // Padding enlarges the rectangle through Inflate before drawing; the text is drawn at
            // the top-left of the final rectangle, so the returned rectangle and the drawn
            // position agree.
            if (padding > 0u)
                textRect = textRect.Inflate(padding, 0d, padding, 0d) ;

            TextLayoutResource layoutResource = (TextLayoutResource)textLayout ;
            BrushResource      valtenoBrush       = (BrushResource)brush ;
            currentTarget.DrawTextLayout(textRect.GetTopLeft().ToRawVector2FromPoint(), layoutResource.GetTextLayout(), valtenoBrush.GetNativeBrush()) ;

            return textRect ;
        }

        /// <summary>
        /// Builds a new layout per call, sized to the rectangle with width and height truncated to
        /// int, so wrapping and alignment happen inside the layout, which is drawn at the
        /// rectangle's top-left.
        /// </summary>
        public override void DrawText(string text, FontFormat font, in DoubleRectangle textDrawRect, ColourBrush brush,
                                      HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left,
                                      VerticalAlignment   verticalAlignment   = VerticalAlignment.Top)
        {
            TextLayoutResource layoutResource = (TextLayoutResource)CreateLayout(text, font, (int)textDrawRect.Width, (int)textDrawRect.Height,
                                                                                 horizontalAlignment, verticalAlignment) ;
            BrushResource valtenoBrush = (BrushResource)brush ;
            currentTarget.DrawTextLayout(textDrawRect.GetTopLeft().ToRawVector2FromPoint(), layoutResource.GetTextLayout(), valtenoBrush.GetNativeBrush()) ;
        }

        /// <summary>
        /// Places each character as its own layout along the polyline, measured in distance from
        /// its start, and draws them all only after placement ends; Right alignment goes to
        /// DrawRightAlignedTextToPolyLine. Left makes one pass from distance 0. Center repeats the
        /// pass, each time starting at the offset that centres the length just measured, until the
        /// start moves by 0.5 or less.
        /// </summary>
        public override void DrawTextToPolyLine(Polyline polyLine, string strText, FontFormat valtenoFont, ColourBrush brush,
                                                HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            // The measured size of this resource string stands in for any character whose own
            // layout measures zero wide; the 10000 by 10000 box keeps a single character from
            // wrapping.
            SizeF spaceSize = CreateLayout(ResourceStrings.GetString(148596), valtenoFont, 10000, 10000,
                                           HorizontalAlignment.Left, VerticalAlignment.Top).TextMetrics ;
            LineSegment previousSegment = null ;

            if (horizontalAlignment == HorizontalAlignment.Right)
            {
                DrawRightAlignedTextToPolyLine(polyLine, strText, valtenoFont, brush, verticalAlignment) ;
                return ;
            }

            // Keyed by character index, so a later centring pass overwrites the earlier pass's
            // placement of the same character instead of adding a second one.
            Dictionary<int, (TextLayout2, PointD, double)> glyphs = new Dictionary<int, (TextLayout2, PointD, double)>() ;
            double startOffset = 0d ;
            double previousStart ;

            do
            {
                double distance = startOffset ;

                for (int index = 0 ; index < strText.Length ; index++)
                {
                    string      characterText = strText[index].ToString() ;
                    TextLayout2 layout        = CreateLayout(characterText, valtenoFont, 10000, 10000,
                                                             HorizontalAlignment.Left, VerticalAlignment.Top) ;
                    SizeF charSize = layout.TextMetrics ;
                    if (charSize.Width == 0f)
                        charSize = spaceSize ;

                    // When a character would run past the end, the method returns before the
                    // drawing loop, so none of the text is drawn, not even the characters that
                    // fitted.
                    if (distance + charSize.Width > polyLine.Length())
                        return ;

                    LineSegment startSegment = polyLine.SegmentAtDistance(distance) ;
                    LineSegment endSegment   = polyLine.SegmentAtDistance(distance + charSize.Width) ;
                    LineSegment drawSegment  = startSegment ;

                    // The character straddles a vertex: the chord joins the points on the line at
                    // its start and end distances.
                    if (endSegment != startSegment)
                    {
                        LineSegment chord = new LineSegment(polyLine.PointAtDistance(distance),
                                                            polyLine.PointAtDistance(distance + charSize.Width)) ;

                        // The chord is used when the character does not equal this resource
                        // string, the chord is at least 75% of the character's width, and the two
                        // segments' angles differ by under 45 degrees. The character is then
                        // centred on the chord at the chord's angle, and distance grows by 1.35
                        // times the width plus any shortfall of the chord: width 10 with chord 8
                        // gives a gap of 2 and an advance of 15.5.
                        if (characterText != ResourceStrings.GetString(7952)
                            && chord.Length() >= charSize.Width * 0.75
                            && Math.Abs(startSegment.AngleRadians() - endSegment.AngleRadians()) < AngleMath.DegreesToRadians(45d))
                        {
                            Logger.Log(string.Format(ResourceStrings.GetString(148602),
                                                     AngleMath.RadiansToDegrees(startSegment.AngleRadians() - endSegment.AngleRadians())),
                                       RenderingOptions.Direct2D,
                                       Logger.LogLevel.DebugVerbose) ;

                            DrawSegment(chord, ToPen(Color.Red, 1f, PenBase.DashStyle2.Solid)) ;

                            glyphs[index] = (layout, chord.Midpoint(), chord.AngleRadians()) ;

                            double gap = charSize.Width - chord.Length() ;
                            if (gap < 0d)
                                gap = 0d ;

                            distance       += charSize.Width * 1.35 + gap ;
                            previousSegment = endSegment ;
                            continue ;
                        }

                        // Otherwise the character goes on whichever segment takes more of it;
                        // positionOnSegment is the distance into the start segment. Example:
                        // segment 20 long, position 16, width 10: 4 remain and 6 would overflow,
                        // so the character moves to the next segment and distance jumps 4 to the
                        // vertex; at position 14, 6 remain and 4 overflow, so it stays.
                        double positionOnSegment = polyLine.LocateDistance(distance).Item2 ;
                        double remaining         = startSegment.Length() - positionOnSegment ;
                        if (positionOnSegment + charSize.Width - startSegment.Length() > remaining)
                        {
                            drawSegment = endSegment ;
                            distance   += remaining ;
                        }
                    }

                    // After a change of segment, a gap is added along the line: the height times
                    // the sine of the angle change, flipped for Bottom and scaled by 0.1 for
                    // Center. Negative values become 0 and positive ones get 1 more. Example:
                    // height 12 and a change of π/6 give 6, then 7.
                    double angle         = drawSegment.AngleRadians() ;
                    double verticalShift = 0d ;
                    if (previousSegment != drawSegment && previousSegment != null)
                    {
                        double angleChange = angle - previousSegment.AngleRadians() ;
                        if (verticalAlignment == VerticalAlignment.Bottom)
                            angleChange *= -1d ;
                        if (verticalAlignment == VerticalAlignment.Center)
                            angleChange *= 0.1 ;

                        verticalShift = charSize.Height * Math.Sin(angleChange) ;
                        if (verticalShift < 0d)
                            verticalShift = 0d ;
                        else
                            verticalShift++ ;
                    }

                    // This check uses the character's centre after the gap; failing it also
                    // returns before anything is drawn.
                    if (distance + verticalShift + charSize.Width / 2f > polyLine.Length())
                        return ;

                    PointD anchor = polyLine.PointAtDistance(distance + verticalShift + charSize.Width / 2f) ;
                    glyphs[index] = (layout, anchor, angle) ;

                    distance       += charSize.Width + verticalShift ;
                    previousSegment = drawSegment ;
                }

                double textLength   = distance - startOffset ;
                double centredStart = (polyLine.Length() - textLength) / 2d ;
                previousStart = startOffset ;
                startOffset   = centredStart ;

                Logger.Log(string.Format(ResourceStrings.GetString(148712), centredStart),
                           RenderingOptions.Direct2D,
                           Logger.LogLevel.DebugVerbose) ;
            }
            while (Math.Abs(previousStart - startOffset) > 0.5 && horizontalAlignment == HorizontalAlignment.Center) ;

            // The stored anchor is the character's middle on the line; Top centres the layout on
            // it, Center puts its left edge there centred vertically, and Bottom puts its top-left
            // corner there, each turned by the stored angle.
            foreach ((TextLayout2, PointD, double) glyph in glyphs.Values)
            {
                if (verticalAlignment == VerticalAlignment.Top)
                    DrawTextLayoutRotated(glyph.Item1, in glyph.Item2, brush, glyph.Item3,
                                          HorizontalAlignment.Center, VerticalAlignment.Center, null) ;
                else if (verticalAlignment == VerticalAlignment.Center)
                    DrawTextLayoutRotated(glyph.Item1, in glyph.Item2, brush, glyph.Item3,
                                          HorizontalAlignment.Left, verticalAlignment, null) ;
                else if (verticalAlignment == VerticalAlignment.Bottom)
                    DrawTextLayoutRotated(glyph.Item1, in glyph.Item2, brush, glyph.Item3,
                                          HorizontalAlignment.Left, VerticalAlignment.Top, null) ;
            }
        }

        /// <summary>
        /// A single pass of the forward placement from distance 0, with no centring repeat. It
        /// differs in three places: the chord runs to 1.35 times the width past the start, the
        /// stored angle is the negated segment angle, and the angle change adds the previous angle
        /// to that negated one.
        /// </summary>
        public override void DrawTextToPolyLineAlignmentTest(Polyline polyLine, string strText, FontFormat valtenoFont, ColourBrush valtenoBrush,
                                                             VerticalAlignment verticalAlignment)
        {
            SizeF spaceSize = CreateLayout(ResourceStrings.GetString(148596), valtenoFont, 10000, 10000,
                                           HorizontalAlignment.Left, VerticalAlignment.Top).TextMetrics ;
            LineSegment previousSegment = null ;

            Dictionary<int, (TextLayout2, PointD, double)> glyphs = new Dictionary<int, (TextLayout2, PointD, double)>() ;
            double startOffset = 0d ;
            double distance    = startOffset ;

            for (int index = 0 ; index < strText.Length ; index++)
            {
                string      characterText = strText[index].ToString() ;
                TextLayout2 layout        = CreateLayout(characterText, valtenoFont, 10000, 10000,
                                                         HorizontalAlignment.Left, VerticalAlignment.Top) ;
                SizeF charSize = layout.TextMetrics ;
                if (charSize.Width == 0f)
                    charSize = spaceSize ;

                if (distance + charSize.Width > polyLine.Length())
                    return ;

                LineSegment startSegment = polyLine.SegmentAtDistance(distance) ;
                LineSegment endSegment   = polyLine.SegmentAtDistance(distance + charSize.Width) ;
                LineSegment drawSegment  = startSegment ;

                if (endSegment != startSegment)
                {
                    LineSegment chord = new LineSegment(polyLine.PointAtDistance(distance),
                                                        polyLine.PointAtDistance(distance + charSize.Width * 1.35)) ;

                    if (characterText != ResourceStrings.GetString(7952)
                        && chord.Length() >= charSize.Width * 0.75
                        && Math.Abs(startSegment.AngleRadians() - endSegment.AngleRadians()) < AngleMath.DegreesToRadians(45d))
                    {
                        Logger.Log(string.Format(ResourceStrings.GetString(148602),
                                                 AngleMath.RadiansToDegrees(startSegment.AngleRadians() - endSegment.AngleRadians())),
                                   RenderingOptions.Direct2D,
                                   Logger.LogLevel.DebugVerbose) ;

                        glyphs[index] = (layout, chord.Midpoint(), chord.AngleRadians()) ;

                        double gap = charSize.Width - chord.Length() ;
                        if (gap < 0d)
                            gap = 0d ;

                        distance       += charSize.Width * 1.35 + gap ;
                        previousSegment = endSegment ;
                        continue ;
                    }

                    double positionOnSegment = polyLine.LocateDistance(distance).Item2 ;
                    double remaining         = startSegment.Length() - positionOnSegment ;
                    if (positionOnSegment + charSize.Width - startSegment.Length() > remaining)
                    {
                        drawSegment = endSegment ;
                        distance   += remaining ;
                    }
                }

                double angle         = -drawSegment.AngleRadians() ;
                double verticalShift = 0d ;
                if (previousSegment != drawSegment && previousSegment != null)
                {
                    double angleChange = angle + previousSegment.AngleRadians() ;
                    if (verticalAlignment == VerticalAlignment.Bottom)
                        angleChange *= -1d ;
                    if (verticalAlignment == VerticalAlignment.Center)
                        angleChange *= 0.1 ;

                    verticalShift = charSize.Height * Math.Sin(angleChange) ;
                    if (verticalShift < 0d)
                        verticalShift = 0d ;
                    else
                        verticalShift++ ;
                }

                if (distance + verticalShift + charSize.Width / 2f > polyLine.Length())
                    return ;

                PointD anchor = polyLine.PointAtDistance(distance + verticalShift + charSize.Width / 2f) ;
                glyphs[index] = (layout, anchor, angle) ;

                distance       += charSize.Width + verticalShift ;
                previousSegment = drawSegment ;
            }

            double textLength   = distance - startOffset ;
            double centredStart = (polyLine.Length() - textLength) / 2d ;

            Logger.Log(string.Format(ResourceStrings.GetString(148712), centredStart),
                       RenderingOptions.Direct2D,
                       Logger.LogLevel.DebugVerbose) ;

            foreach ((TextLayout2, PointD, double) glyph in glyphs.Values)
            {
                if (verticalAlignment == VerticalAlignment.Top)
                    DrawTextLayoutRotated(glyph.Item1, in glyph.Item2, valtenoBrush, glyph.Item3,
                                          HorizontalAlignment.Center, VerticalAlignment.Center, null) ;
                else if (verticalAlignment == VerticalAlignment.Center)
                    DrawTextLayoutRotated(glyph.Item1, in glyph.Item2, valtenoBrush, glyph.Item3,
                                          HorizontalAlignment.Left, verticalAlignment, null) ;
                else if (verticalAlignment == VerticalAlignment.Bottom)
                    DrawTextLayoutRotated(glyph.Item1, in glyph.Item2, valtenoBrush, glyph.Item3,
                                          HorizontalAlignment.Left, VerticalAlignment.Top, null) ;
            }
        }

        /// <summary>
        /// Places characters from the last one backwards, with consumedDistance measured from the
        /// line's end, and draws each one as soon as it is placed. A character whose start would
        /// fall before distance 0 ends the method, leaving drawn only the characters nearer the end
        /// of the line.
        /// </summary>
        private void DrawRightAlignedTextToPolyLine(Polyline polyLine, string text, FontFormat valtenoFont, ColourBrush brush,
                                                    VerticalAlignment verticalAlignment)
        {
            SizeF spaceSize = CreateLayout(ResourceStrings.GetString(148596), valtenoFont, 10000, 10000,
                                           HorizontalAlignment.Left, VerticalAlignment.Top).TextMetrics ;
            LineSegment previousSegment  = null ;
            double      consumedDistance = 0d ;

            for (int index = text.Length - 1 ; index >= 0 ; index--)
            {
                string      characterText = text[index].ToString() ;
                TextLayout2 layout        = CreateLayout(characterText, valtenoFont, 10000, 10000,
                                                         HorizontalAlignment.Left, VerticalAlignment.Top) ;
                SizeF charSize = layout.TextMetrics ;
                if (charSize.Width == 0f)
                    charSize = spaceSize ;

                double endDistance   = polyLine.Length() - consumedDistance ;
                double startDistance = endDistance - charSize.Width ;
                if (startDistance < 0d)
                    return ;

                LineSegment startSegment = polyLine.SegmentAtDistance(startDistance) ;
                LineSegment endSegment   = polyLine.SegmentAtDistance(endDistance) ;
                LineSegment drawSegment  = endSegment ;

                if (endSegment != startSegment)
                {
                    LineSegment chord = new LineSegment(polyLine.PointAtDistance(startDistance),
                                                        polyLine.PointAtDistance(endDistance)) ;

                    // As in the forward walk, the chord is used only when the bend is under 45°.
                    if (characterText != ResourceStrings.GetString(7952)
                        && chord.Length() >= charSize.Width * 0.75
                        && Math.Abs(endSegment.AngleRadians() - startSegment.AngleRadians()) < AngleMath.DegreesToRadians(45d))
                    {
                        Logger.Log(string.Format(ResourceStrings.GetString(148602),
                                                 AngleMath.RadiansToDegrees(startSegment.AngleRadians() - endSegment.AngleRadians())),
                                   RenderingOptions.Direct2D,
                                   Logger.LogLevel.DebugVerbose) ;

                        PointD midpoint = chord.Midpoint() ;
                        if (verticalAlignment == VerticalAlignment.Top)
                            DrawTextLayoutRotated(layout, in midpoint, brush, chord.AngleRadians(),
                                                  HorizontalAlignment.Center, VerticalAlignment.Center, null) ;
                        if (verticalAlignment == VerticalAlignment.Center)
                            DrawTextLayoutRotated(layout, in midpoint, brush, chord.AngleRadians(),
                                                  HorizontalAlignment.Left, verticalAlignment, null) ;
                        if (verticalAlignment == VerticalAlignment.Bottom)
                            DrawTextLayoutRotated(layout, in midpoint, brush, chord.AngleRadians(),
                                                  HorizontalAlignment.Left, VerticalAlignment.Top, null) ;

                        double gap = charSize.Width - chord.Length() ;
                        if (gap < 0d)
                            gap = 0d ;

                        consumedDistance += charSize.Width * 1.35 + gap ;
                        previousSegment   = endSegment ;
                        continue ;
                    }

                    // Here overflow is how far the character would run past the end of the start
                    // segment. If more of the start segment remains than overflows, the character
                    // is put on the start segment and consumedDistance grows by the overflow:
                    // segment 20 long, position 14, width 10 gives 6 remaining and 4 overflow, so
                    // it stays.
                    double positionOnSegment = polyLine.LocateDistance(startDistance).Item2 ;
                    double remaining         = startSegment.Length() - positionOnSegment ;
                    double overflow          = positionOnSegment + charSize.Width - startSegment.Length() ;
                    if (remaining > overflow)
                    {
                        drawSegment       = startSegment ;
                        consumedDistance += overflow ;

                        Logger.Log(string.Format(ResourceStrings.GetString(148830), characterText, index),
                                   RenderingOptions.Direct2D,
                                   Logger.LogLevel.DebugVerbose) ;
                    }
                }

                // The angle is negated for the shift calculation and negated back when drawing, so
                // characters are drawn at the segment's own angle.
                double negatedAngle  = -drawSegment.AngleRadians() ;
                double verticalShift = 0d ;
                if (previousSegment != drawSegment && previousSegment != null)
                {
                    double factor = 1d ;
                    if (verticalAlignment == VerticalAlignment.Bottom)
                        factor = -1d ;
                    if (verticalAlignment == VerticalAlignment.Center)
                        factor = 0.1 ;

                    // The change is previous minus current angle, times the alignment factor; here
                    // only negative shifts count, each made 1 larger in size. Example: height 12
                    // and a change of -π/6 give -6, then -7; consumedDistance then grows by the
                    // width plus 7 and the anchor moves 7 toward the start.
                    double angleChange = (negatedAngle + previousSegment.AngleRadians()) * factor ;
                    verticalShift = charSize.Height * Math.Sin(angleChange) ;
                    if (verticalShift >= 0d)
                        verticalShift = 0d ;
                    else
                        verticalShift-- ;

                    Logger.Log(string.Format(ResourceStrings.GetString(149014), characterText, index, verticalShift),
                               RenderingOptions.Direct2D,
                               Logger.LogLevel.DebugVerbose) ;
                }

                // A failed check ends the method, but characters drawn earlier in the walk stay
                // drawn.
                if (consumedDistance + verticalShift + charSize.Width / 2f > polyLine.Length())
                    return ;

                // The anchor is the middle of the character's span, moved back by the shift.
                PointD anchor = polyLine.PointAtDistance(endDistance + verticalShift - charSize.Width / 2f) ;

                if (verticalAlignment == VerticalAlignment.Top)
                    DrawTextLayoutRotated(layout, in anchor, brush, -negatedAngle,
                                          HorizontalAlignment.Center, VerticalAlignment.Center, null) ;
                if (verticalAlignment == VerticalAlignment.Center)
                    DrawTextLayoutRotated(layout, in anchor, brush, -negatedAngle,
                                          HorizontalAlignment.Left, verticalAlignment, null) ;
                if (verticalAlignment == VerticalAlignment.Bottom)
                    DrawTextLayoutRotated(layout, in anchor, brush, -negatedAngle,
                                          HorizontalAlignment.Left, VerticalAlignment.Top, null) ;

                consumedDistance += charSize.Width - verticalShift ;
                previousSegment   = drawSegment ;
            }
        }

        /// <summary>
        /// Returns the offset from an anchor to a layout's top-left for the given alignments, from
        /// its measured size. Example: 40 by 10 with Right and Bottom gives (-40,-10); Center and
        /// Center gives (-20,-5). Any other enum value throws ArgumentOutOfRangeException.
        /// </summary>
        private static Vector2D GetAlignmentOffset(TextLayout2 textLayout, HorizontalAlignment horizontalAlignment,
                                                   VerticalAlignment verticalAlignment)
        {
            SizeF textSize = textLayout.TextMetrics ;

            double offsetX ;
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left :
                    offsetX = 0d ;
                    break ;
                case HorizontalAlignment.Right :
                    offsetX = -textSize.Width ;
                    break ;
                case HorizontalAlignment.Center :
                    offsetX = -textSize.Width / 2f ;
                    break ;
                default :
                    throw new ArgumentOutOfRangeException(ResourceStrings.GetString(149140), horizontalAlignment, null) ;
            }

            double offsetY ;
            switch (verticalAlignment)
            {
                case VerticalAlignment.Top :
                    offsetY = 0d ;
                    break ;
                case VerticalAlignment.Center :
                    offsetY = -textSize.Height / 2f ;
                    break ;
                case VerticalAlignment.Bottom :
                    offsetY = -textSize.Height ;
                    break ;
                default :
                    throw new ArgumentOutOfRangeException(ResourceStrings.GetString(149182), verticalAlignment, null) ;
            }

            return new Vector2D(offsetX, offsetY) ;
        }

        /// <summary>
        /// The whole bitmap is scaled into destRect with linear interpolation; opacity is narrowed
        /// to float, 1 meaning fully opaque.
        /// </summary>
        public override void DrawImage(ImageBase image, in DoubleRectangle destRect, double opacity = 1d)
        {
            Direct2DImage direct2DImage = (Direct2DImage)image ;
            currentTarget.DrawBitmap(direct2DImage.NativeBitmap(), destRect.ToRawRectangleF(), (float)opacity,
                                     SharpDX.Direct2D1.BitmapInterpolationMode.Linear) ;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an unknown ID. The bitmap read
        /// from the off-screen target is disposed by the using block once it has been drawn.
        /// </summary>
        public override void DrawImage(int imageId, in DoubleRectangle destRect, double opacity = 1d)
        {
            using (SharpDX.Direct2D1.Bitmap bitmap = offscreenTargets[imageId].Bitmap)
                currentTarget.DrawBitmap(bitmap, destRect.ToRawRectangleF(), (float)opacity,
                                         SharpDX.Direct2D1.BitmapInterpolationMode.Linear) ;
        }

        /// <summary>
        /// srcRect picks the part of the bitmap that is scaled into destRect.
        /// </summary>
        public override void DrawImage(ImageBase image, in DoubleRectangle srcRect, in DoubleRectangle destRect, double opacity = 1d)
        {
            Direct2DImage direct2DImage = (Direct2DImage)image ;
            currentTarget.DrawBitmap(direct2DImage.NativeBitmap(), destRect.ToRawRectangleF(), (float)opacity,
                                     SharpDX.Direct2D1.BitmapInterpolationMode.Linear, srcRect.ToRawRectangleF()) ;
        }

        /// <summary>
        /// Same as the other ID overload, with srcRect picking the part of the off-screen bitmap
        /// that is drawn.
        /// </summary>
        public override void DrawImage(int imageId, in DoubleRectangle srcRect, in DoubleRectangle destRect, double opacity = 1d)
        {
            using (SharpDX.Direct2D1.Bitmap bitmap = offscreenTargets[imageId].Bitmap)
                currentTarget.DrawBitmap(bitmap, destRect.ToRawRectangleF(), (float)opacity,
                                         SharpDX.Direct2D1.BitmapInterpolationMode.Linear, srcRect.ToRawRectangleF()) ;
        }

        public override void FillRectangle2(in DoubleRectangle rect, ColourBrush brush)
        {
            BrushResource valtenoBrush = (BrushResource)brush ;
            currentTarget.FillRectangle(rect.ToRawRectangleF(), valtenoBrush.GetNativeBrush()) ;
        }

        /// <summary>
        /// The circle is filled as an ellipse with both radii set to the radius narrowed to float.
        /// </summary>
        public override void FillCircle(in PointD centerPoint, double radius, ColourBrush brush)
        {
            Ellipse grEllipse = new Ellipse() ;
            grEllipse.Point   = centerPoint.ToRawVector2FromPoint() ;
            grEllipse.RadiusX = (float)radius ;
            grEllipse.RadiusY = (float)radius ;

            BrushResource valtenoBrush = (BrushResource)brush ;
            currentTarget.FillEllipse(grEllipse, valtenoBrush.GetNativeBrush()) ;
        }

        /// <summary>
        /// The polygon is built filled and closed, so the last vertex joins the first before
        /// filling.
        /// </summary>
        public override void FillPolygon(Polygon polygon, ColourBrush brush)
        {
            using (SharpDX.Direct2D1.Geometry polyPath = BuildPolygonGeometry(polygon, true))
            {
                BrushResource valtenoBrush = (BrushResource)brush ;
                currentTarget.FillGeometry(polyPath, valtenoBrush.GetNativeBrush()) ;
            }
        }

        public override void FillPolygon(PointD[] points, ColourBrush brush)
        {
            using (SharpDX.Direct2D1.Geometry lineArray = BuildPointsGeometry(points, true))
            {
                BrushResource valtenoBrush = (BrushResource)brush ;
                currentTarget.FillGeometry(lineArray, valtenoBrush.GetNativeBrush()) ;
            }
        }

        /// <summary>
        /// Builds an open, hollow figure through every point in order; the caller owns and disposes
        /// the result, while the sink is disposed here even when building fails. DrawPolyLine only
        /// calls it with two or more points.
        /// </summary>
        private SharpDX.Direct2D1.Geometry BuildPolyLineGeometry(Polyline polyLine)
        {
            SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory) ;

            SharpDX.Direct2D1.SimplifiedGeometrySink sink = default ;
            try
            {
                sink = pathGeometry.Open() ;

                sink.BeginFigure(polyLine.FirstPoint().ToRawVector2FromPoint(), SharpDX.Direct2D1.FigureBegin.Hollow) ;
                sink.AddLines(polyLine.Points().Skip(1).Select(p => p.ToRawVector2FromPoint()).ToArray()) ;
                sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Open) ;
                sink.Close() ;
            }
            finally { sink?.Dispose() ; }

            return pathGeometry ;
        }

        /// <summary>
        /// The figure is one cubic segment from Start through the two control points to End; the
        /// geometry is returned from inside the try, and the finally block still disposes the sink.
        /// </summary>
        private SharpDX.Direct2D1.Geometry BuildBezierGeometry(CubicBezier bezier)
        {
            SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory) ;
            SharpDX.Direct2D1.SimplifiedGeometrySink sink = default ;
            try
            {
                sink = pathGeometry.Open() ;

                sink.BeginFigure(bezier.Start.ToRawVector2FromPoint(), SharpDX.Direct2D1.FigureBegin.Hollow) ;
                SharpDX.Direct2D1.BezierSegment curveSegment = default ;
                curveSegment.Point1 = bezier.GetStartControl().ToRawVector2FromPoint() ;
                curveSegment.Point2 = bezier.GetEndControl().ToRawVector2FromPoint() ;
                curveSegment.Point3 = bezier.End.ToRawVector2FromPoint() ;
                sink.AddBeziers(new[] { curveSegment }) ;
                sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Open) ;
                sink.Close() ;

                return pathGeometry ;
            }
            finally { sink?.Dispose() ; }
        }

        /// <summary>
        /// The sequence is copied to a list so it is enumerated once; an empty sequence makes First
        /// throw InvalidOperationException.
        /// </summary>
        private SharpDX.Direct2D1.Geometry BuildBeziersGeometry(IEnumerable<CubicBezier> beziers)
        {
            List<CubicBezier> bezierList = beziers.ToList() ;
            SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory) ;
            using (SharpDX.Direct2D1.GeometrySink sink = pathGeometry.Open())
            {
                sink.BeginFigure(bezierList.First().Start.ToRawVector2FromPoint(), SharpDX.Direct2D1.FigureBegin.Hollow) ;
                SharpDX.Direct2D1.BezierSegment[] segmentArray = new SharpDX.Direct2D1.BezierSegment[bezierList.Count] ;
                int arrayIndex = 0 ;
                foreach (CubicBezier bezier in bezierList)
                {
                    SharpDX.Direct2D1.BezierSegment curveSegment = default ;
                    curveSegment.Point1  = bezier.GetStartControl().ToRawVector2FromPoint() ;
                    curveSegment.Point2  = bezier.GetEndControl().ToRawVector2FromPoint() ;
                    curveSegment.Point3  = bezier.End.ToRawVector2FromPoint() ;
                    segmentArray[arrayIndex] = curveSegment ;
                    arrayIndex++ ;
                }

                sink.AddBeziers(segmentArray) ;
                sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Open) ;
                sink.Close() ;
            }

            return pathGeometry ;
        }

        private SharpDX.Direct2D1.Geometry BuildPolygonGeometry(Polygon polygon, bool filled) => BuildVerticesGeometry(polygon.Vertices(), filled) ;

        /// <summary>
        /// Builds one closed figure from the points: the first opens it, the rest become lines, and
        /// the closed end adds the edge back. Three points give two lines plus the closing edge, a
        /// triangle. An empty array throws IndexOutOfRangeException at points[0].
        /// </summary>
        private SharpDX.Direct2D1.Geometry BuildPointsGeometry(PointD[] points, bool filled)
        {
            SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory) ;
            using (SharpDX.Direct2D1.GeometrySink sink = pathGeometry.Open())
            {
                sink.BeginFigure(points[0].ToRawVector2FromPoint(), filled ? SharpDX.Direct2D1.FigureBegin.Filled : SharpDX.Direct2D1.FigureBegin.Hollow) ;
                sink.AddLines(points.Skip(1).Select(p => p.ToRawVector2FromPoint()).ToArray()) ;
                sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed) ;
                sink.Close() ;
            }

            return pathGeometry ;
        }

        /// <summary>
        /// Same construction as BuildPointsGeometry for a read-only vertex list; an empty list
        /// fails at vertices[0].
        /// </summary>
        private SharpDX.Direct2D1.Geometry BuildVerticesGeometry(IReadOnlyList<PointD> vertices, bool filled)
        {
            SharpDX.Direct2D1.PathGeometry pathGeometry = new SharpDX.Direct2D1.PathGeometry(direct2DFactory) ;
            using (SharpDX.Direct2D1.GeometrySink sink = pathGeometry.Open())
            {
                sink.BeginFigure(vertices[0].ToRawVector2FromPoint(), filled ? SharpDX.Direct2D1.FigureBegin.Filled : SharpDX.Direct2D1.FigureBegin.Hollow) ;
                sink.AddLines(vertices.Skip(1).Select(p => p.ToRawVector2FromPoint()).ToArray()) ;
                sink.EndFigure(SharpDX.Direct2D1.FigureEnd.Closed) ;
                sink.Close() ;
            }

            return pathGeometry ;
        }

        /// <summary>
        /// Disposes the window target and every off-screen target still in the map before the base
        /// class disposes its own part.
        /// </summary>
        public override void Dispose()
        {
            deviceContextTarget?.Dispose() ;

            foreach (SharpDX.Direct2D1.BitmapRenderTarget bitmapRT in offscreenTargets.Values)
                bitmapRT?.Dispose() ;

            base.Dispose() ;
        }
    }
}
