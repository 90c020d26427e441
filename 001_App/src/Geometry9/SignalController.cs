/*
 * Computes a box enclosing a junction's lanes, turn curves and pedestrian crossings.
 * CreateSignalPlan feeds lane end points, each turn spline's cubic segment end and control points,
 * and four stud lines per crossing into one BoundsAccumulator. It then normalizes the box and
 * widens it by the largest lane width.
 */
using AdvancedStopLine.Phases;
using App.Registry;
using CrossingCollections;
using Curves;
using Geometry11;
using JunctionLanes;
using Spatial2;
using Splines;

namespace Geometry9
{
    public class SignalController
    {
        private readonly PhaseCollection _phases;

        public SignalController()
        {
            Lanes = new LaneCollection(this);
            PedCrossings = new PedCrossingCollection(this);
            _phases = new PhaseCollection(this);
        }

        public LaneCollection Lanes { get; }
        public PedCrossingCollection PedCrossings { get; }

        public PhaseCollection GetApproaches()
        {
            return _phases;
        }

        public DoubleRectangle CreateSignalPlan()
        {
            // Stays zero unless a lane is wider, so with no lanes the box is not widened.
            var margin = 0d;
            var bounds = new BoundsAccumulator();

            foreach (var lane in Lanes)
            {
                bounds.Include(lane.GetStart());
                bounds.Include(lane.GetEnd());
                if (lane.LaneWidth > margin)
                    margin = lane.LaneWidth;
            }

            foreach (var turn in (ConnectionRegistry)(object)_phases)
            {
                var spline = (BezierSpline)turn.GetTurnGeometry();
                var lastIndex = spline.GetLastIndex();
                // Segments run from 1 to the last index inclusive.
                for (var index = 1; index <= lastIndex; index++)
                {
                    var segment = (CubicBezier)spline.GetSegment(index);
                    bounds.Include(segment.Start);
                    bounds.Include(segment.End);
                    // Control points are included because a cubic Bezier lies within the hull of
                    // its four points, so the box covers the whole curve.
                    bounds.Include(segment.GetStartControl());
                    bounds.Include(segment.GetEndControl());
                }
            }

            foreach (var crossing in PedCrossings)
            {
                for (var stud = 1; stud <= 4; stud++)
                {
                    bounds.Include(crossing.GetStudLine(stud));
                }
            }

            var rectangle = bounds.Bounds().GetNormalized();
            // With lane widths 3.0 and 3.5 the margin is 3.5, passed for all four sides.
            return rectangle.Inflate(margin, margin, margin, margin);
        }
    }
}
