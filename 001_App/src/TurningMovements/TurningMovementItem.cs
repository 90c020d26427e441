/*
 * Wraps one TurnPath as a graph node: every drawing call hands off to the path's Bezier geometry,
 * and HitTest turns a mouse point into a TurnGesture for a spline point or for the curve.
 */
using System.Drawing;
using App.Input.Turns;
using Collections;
using CurveSubdivision;
using Geometry5;
using Graph;
using Rendering3;
using Splines;
using TurnPaths;

namespace TurningMovements
{
    public class TurningMovementItem : IGraphNode
    {
        private readonly TurnPath _turnPath;

        public TurningMovementItem(TurnPath turnPath)
        {
            _turnPath = turnPath;
        }

        /// <summary>
        /// Builds a new TurnGesture on each call rather than keeping one.
        /// </summary>
        public INodeContainer<IGraphNode> GetChildren() => new TurnGesture(this);

        public TurnPath GetTurningMovement() => _turnPath;

        public void DrawArrow(RendererBase renderer, Color color, double lineWidth)
        {
            _turnPath.GetTurnGeometry().DrawCurve(renderer, color, lineWidth, _turnPath.IsTurningMovement);
        }

        public void DrawOutline(RendererBase renderer, Color color)
        {
            _turnPath.GetTurnGeometry().DrawPoints(renderer, color);
        }

        public void DrawWidth(RendererBase renderer, Color color, int pointIndex)
        {
            _turnPath.GetTurnGeometry().DrawPointAt(renderer, color, pointIndex);
        }

        public void DrawLabel(RendererBase renderer)
        {
            _turnPath.GetTurnGeometry().DrawHandles(renderer, Color.DarkGreen);
            _turnPath.GetTurnGeometry().DrawSamples(renderer, Color.Aquamarine);
        }

        /// <summary>
        /// Only points strictly between the first and last index count as point hits, and these win
        /// even off the curve; an end point or no point falls back to a curve hit with index -1, or
        /// null when the curve is missed too. With points 0 to 3, index 2 is a point hit while 0 or
        /// 3 is not.
        /// </summary>
        public TurnGesture HitTest(in PointD mousePoint)
        {
            BezierSpline geometry = _turnPath.GetTurnGeometry();
            bool onCurve = new CurveSearch(geometry).TryLocate(mousePoint, out int segmentIndex, out PointD nearestPoint);
            int pointIndex = geometry.FindPointIndex(mousePoint);
            if (pointIndex > 0 && pointIndex < geometry.GetLastIndex())
                return new TurnGesture(this, onCurve, pointIndex, mousePoint, nearestPoint, segmentIndex);
            if (!onCurve)
                return null;
            return new TurnGesture(this, true, -1, mousePoint, nearestPoint, segmentIndex);
        }
    }
}
