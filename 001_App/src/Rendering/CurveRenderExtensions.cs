/*
 * Debug drawing helpers that cast the given objects to a cubic Bezier and a renderer base. They
 * draw the curve's control points, its endpoint markers or its bounding box, each with a one-pixel
 * solid pen. A value of another type makes the cast throw.
 */
#pragma warning disable 1591

namespace Rendering
{
    public static class CurveRenderExtensions
    {
        /// <summary>
        /// Draws circles of diameter 10, so radius 5 after DrawHandle halves it. The start is
        /// green-yellow, both controls are yellow and the end is red. A black polyline then joins
        /// the four points in order to show the control polygon.
        /// </summary>
        public static void DrawControlPoints(this object curve, object renderer)
        {
            DrawHandle(renderer, ((Curves.CubicBezier)curve).Start, 10, System.Drawing.Color.GreenYellow);
            DrawHandle(renderer, ((Curves.CubicBezier)curve).GetStartControl(), 10, System.Drawing.Color.Yellow);
            DrawHandle(renderer, ((Curves.CubicBezier)curve).GetEndControl(), 10, System.Drawing.Color.Yellow);
            DrawHandle(renderer, ((Curves.CubicBezier)curve).End, 10, System.Drawing.Color.Red);
            // Points are listed in the same order as the handles: start, start control, end
            // control, end.
            Geometry5.PointD[] points = new Geometry5.PointD[4];
            points[0] = ((Curves.CubicBezier)curve).Start;
            points[1] = ((Curves.CubicBezier)curve).GetStartControl();
            points[2] = ((Curves.CubicBezier)curve).GetEndControl();
            points[3] = ((Curves.CubicBezier)curve).End;
            ((Rendering3.RendererBase)renderer).DrawPolyLine(new Geometry7.Polyline(points), ((Rendering3.RendererBase)renderer).ToPen(System.Drawing.Color.Black, 1f, Pens2.PenBase.DashStyle2.Solid));
        }

        public static void DrawEndpointMarkers(this object curve, object renderer)
        {
            ((Rendering3.RendererBase)renderer).DrawMarker((Curves.CubicBezier)curve, ((Rendering3.RendererBase)renderer).ToPen(System.Drawing.Color.Red, 1f, Pens2.PenBase.DashStyle2.Solid));
        }

        /// <summary>
        /// The caller picks the outline color; the rectangle comes from the curve's GetBounds.
        /// </summary>
        public static void DrawBounds(this object curve, System.Drawing.Color color, object renderer)
        {
            ((Rendering3.RendererBase)renderer).DrawRectangle2(((Curves.CubicBezier)curve).GetBounds(), ((Rendering3.RendererBase)renderer).ToPen(color, 1f, Pens2.PenBase.DashStyle2.Solid));
        }

        /// <summary>
        /// size is a diameter and is halved to give the circle's radius.
        /// </summary>
        private static void DrawHandle(object renderer, Geometry5.PointD center, double size, System.Drawing.Color color)
        {
            ((Rendering3.RendererBase)renderer).DrawCircle(center, size / 2, ((Rendering3.RendererBase)renderer).ToPen(color, 1f, Pens2.PenBase.DashStyle2.Solid));
        }
    }
}
