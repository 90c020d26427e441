/*
 * Bundles a pedestrian crossing with three splines built from its start edge, end edge and centre
 * line, which PedConflictFinder intersects with each turn spline.
 */
using PedestrianCrossings;
using Splines;

namespace Traffic.Crossings
{
    /// <summary>
    /// A pedestrian crossing together with its edge and centre line geometry.
    /// </summary>
    public class PedCrossingInfo
    {
        private readonly PedCrossing pedCrossing;
        private readonly BezierSpline startPoint;
        private readonly BezierSpline endPoint;
        private readonly BezierSpline midPoint;
        private readonly PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod measurementMethod;

        public PedCrossingInfo(PedCrossing pedCrossing)
        {
            this.pedCrossing = pedCrossing;
            // The splines are built once in the constructor and the getters return the same
            // instances on every call, so the finder's repeated intersection tests reuse them.
            startPoint = new BezierSpline(pedCrossing.BuildStartGeometry());
            endPoint = new BezierSpline(pedCrossing.BuildEndGeometry());
            midPoint = new BezierSpline(pedCrossing.BuildCentreLineGeometry());
            // The measurement method is an enum value read once here, so the finder sees the
            // crossing's setting as it was when this object was built.
            measurementMethod = pedCrossing.TrafficToPedConflictDistanceMeasurementMethod;
        }

        public PedCrossing PedCrossing
        {
            get { return pedCrossing; }
        }

        public BezierSpline GetStartPoint()
        {
            return startPoint;
        }

        public BezierSpline GetEndPoint()
        {
            return endPoint;
        }

        public BezierSpline GetMidPoint()
        {
            return midPoint;
        }

        public PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod TrafficToPedConflictDistanceMeasurementMethod
        {
            get { return measurementMethod; }
        }
    }
}
