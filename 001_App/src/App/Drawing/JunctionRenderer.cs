/*
 * Renders a junction into an image in two layers and then blends them. The page size in
 * millimetres and the dots per inch give the pixel size. A white background image gets the diagram
 * and optional grid lines. A nearly transparent overlay gets turn arrows, advanced stop lines,
 * crossing phase labels, optional calibrator handles and labels. Both layers are bound to the same
 * transform from CreateTransform. They are then taken as handles, released, and drawn onto a new
 * white image, with the overlay at the junction's geometry opacity.
 */
using AdvancedStopLine;
using App.Drawing2;
using App.Imaging;
using App.Signals2;
using App.Startup;
using Drawing.Transforms;
using Drawing.Transforms.Operations;
using Drawing.Transforms.Scaling;
using Drawing.Transforms.Translation;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry11;
using Geometry5;
using Geometry9;
using Host;
using Junction.Drawing;
using JunctionLanes;
using Layout;
using PedestrianCrossings;
using Rendering3;
using SegmentEditing;
using System.Drawing;
using System.Linq;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurningMovements;
using TurnPaths;

namespace App.Drawing
{
    internal abstract class JunctionRenderer
    {
        #region Public Static Methods

        public static ImageBase RenderJunction(object renderer, object junction, DoubleRectangle page, DoubleRectangle area,
            double scale, Vector2D offset, bool showGrid, double gridSpacing, Color gridColour, bool showCalibrator, int dotsPerInch)
        {
            // Millimetres become pixels as mm × dpi / 25.4; an A4 width of 210 mm at 96 dpi gives
            // about 793.7 pixels. When the result is empty, the method returns null before any
            // image is added.
            var bounds = new DoubleRectangle(0.0, 0.0, page.Width * dotsPerInch / 25.4, page.Height * dotsPerInch / 25.4);
            if (bounds.IsEmpty())
                return null;

            // Both arguments arrive as object, so passing any other type throws
            // InvalidCastException here.
            var canvas = (RendererBase)renderer;
            var analyzer = (ConflictAnalyzer)junction;

            int backgroundImage = canvas.AddImage(bounds.GetSize());
            canvas.ClearImage(backgroundImage, Color.White);
            canvas.BindHost(CreateTransform(area.GetTopLeft(), scale, offset, dotsPerInch));

            ImageElement diagram = analyzer.GetDiagram();
            // The diagram is drawn only when it exists and has content, at its own opacity.
            if (diagram != null && diagram.HasContent())
                GridPainter.DrawGrid(canvas, analyzer.GetDiagram(), (float)analyzer.GetDiagram().Opacity);

            if (showGrid)
                GridPainter.DrawGridLines(canvas, analyzer.GetGeometry(), (float)gridSpacing, gridColour);

            // The transform is reset before the second image is added, and the same transform is
            // then bound again, so both layers share one coordinate mapping.
            canvas.ResetTransform();

            int overlayImage = canvas.AddImage(bounds.GetSize());
            // Alpha 1 of 255 leaves the overlay almost transparent wherever nothing is drawn, so
            // the background shows through when blending.
            canvas.ClearImage(overlayImage, Color.FromArgb(1, 255, 255, 255));
            canvas.BindHost(CreateTransform(area.GetTopLeft(), scale, offset, dotsPerInch));

            var arrowColour = ((JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings()).LaneAndTurnBackgroundColour;
            // Each approach gets one arrow, with a line width of one tenth of the configured
            // graphical line width.
            foreach (TurnPath path in ((SignalController)analyzer.JunctionGeometry).GetApproaches())
                ((TurningMovementItem)path.GetLaneDisplay()).DrawArrow(canvas, arrowColour,
                    ((JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings()).GraphicalLineWidth / 10.0);

            foreach (SignalLane lane in (LaneCollection)((SignalController)analyzer.JunctionGeometry).Lanes)
                ((AdvancedStopLineLayer)lane.GetApproach()).DrawAdvancedStopLine(canvas,
                    ((JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings()).LaneAndTurnBackgroundColour,
                    AppSettingsStore.GetGraphicalSettings().LaneAndTurnBackgroundColour, Color.Yellow);

            var backgroundColour = ((JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings()).LaneAndTurnBackgroundColour;
            var labelColour = Color.LightGray;
            foreach (PedCrossing crossing in analyzer.JunctionGeometry.PedCrossings)
                ((SignalPainter)crossing.GetHitTester()).DrawPhaseLabel(canvas, labelColour, backgroundColour);

            if (showCalibrator && analyzer.GetDiagram() != null && analyzer.GetDiagram().HasContent()
                && analyzer.GetDiagram().GetCalibrator() != null)
            {
                // The calibrator handles are drawn inside their own frame and under the diagram's
                // transform group, so they follow the diagram rather than the junction transform.
                canvas.BeginFrame();
                canvas.RebindHost(analyzer.GetDiagram().GetTransformGroup());
                var calibratorColour = ((JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings()).CalibratorColour;
                ((SegmentEditor)analyzer.GetDiagram().GetCalibrator()).DrawHandles(canvas, calibratorColour, false);
                canvas.EndFrame();
            }

            // Labels are drawn only while the launcher's info flag is clear.
            if (AppLauncher.IsInfoFlagClear())
                GridPainter.DrawLabels(canvas, analyzer.GetGeometry());

            canvas.ResetTransform();

            // Each handle is taken before its image is released, and the handles are used
            // afterwards for blending.
            ImageBase background = canvas.GetImageHandle(backgroundImage);
            canvas.ReleaseImage(backgroundImage);
            ImageBase overlay = canvas.GetImageHandle(overlayImage);
            canvas.ReleaseImage(overlayImage);

            var origin = new PointD(0.0, 0.0);
            // The frame starts at the origin with the overlay's size and serves as both source and
            // destination, so the layers are copied pixel for pixel.
            var frame = new DoubleRectangle(in origin, (DoubleSize)overlay.Size);
            int resultImage = canvas.AddImage(frame.GetSize());
            double opacity = analyzer.GeometryOpacity;
            canvas.ClearImage(resultImage, Color.White);
            // The background is drawn fully opaque and the overlay goes on top at GeometryOpacity;
            // at 0.5, the junction geometry is half blended over the diagram.
            canvas.DrawImage(background, in frame, in frame, 1.0);
            canvas.DrawImage(overlay, in frame, in frame, opacity);
            canvas.ResetTransform();

            ImageBase result = canvas.GetImageHandle(resultImage);
            canvas.ReleaseImage(resultImage);
            return result;
        }

        /// <summary>
        /// Builds three operations, appended in this order: a shift that moves point a to the
        /// origin, a uniform scale of d, and a shift by offset c converted with e / 25.4. For
        /// example, b = 0.001 and e = 254 give d = 1000 × 0.001 × 254 / 25.4 = 10, and c = (5, 0)
        /// gives a shift of (50, 0).
        /// </summary>
        private static TransformStack CreateTransform(PointD a, double b, Vector2D c, double e)
        {
            TransformStack stack = new TransformStack();
            double d = 1000.0 * b * e / 25.4;
            TranslationOperation toOrigin = new TranslationOperation(new Vector2D(-a.X, -a.Y));
            ScaleOperation scaling = new ScaleOperation(new Vector2D(d, d));
            TranslationOperation toOffset = new TranslationOperation(new Vector2D(c.GetX() * e / 25.4, c.GetY() * e / 25.4));
            stack.Append((TransformOperation) toOrigin);
            stack.Append((TransformOperation) scaling);
            stack.Append((TransformOperation) toOffset);
            return stack;
        }

        /// <summary>
        /// Maps a rectangle through the same stack that CreateTransform builds from these
        /// arguments.
        /// </summary>
        private static DoubleRectangle TransformArea(DoubleRectangle a, PointD b, double c, Vector2D e, double d)
        {
            return CreateTransform(b, c, e, d).TransformRectangle(in a);
        }

        #endregion
    }
}
