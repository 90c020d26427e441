/*
 * Models one pedestrian crossing whose outline is a quadrilateral built from two stud lines, with
 * the geometry queries, splines and rotation all derived from that outline's edges and centre
 * line. Its number is kept in step with its position by the owning collection. A link to an
 * optional controlling pedestrian phase is kept on both sides. Timing comes from a conflict
 * distance, either stored or measured along the centre line, divided by walk speed, plus
 * whole-number extra clearance.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using App.Signals2;
using CrossingCollections;
using Documents;
using Geometry10;
using Geometry4;
using Geometry5;
using Polygons;
using Signals3;
using Splines;

namespace PedestrianCrossings
{
    /// <summary>
    /// The debugger shows the text from the private GetDebuggerDisplay, without quotes because of
    /// nq.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class PedCrossing : IDocumentPart
    {
        /// <summary>
        /// The 1-based position in the parent collection; the collection rewrites it on every
        /// insert and delete and sets -1 on removal.
        /// </summary>
        private int iPedCrossingNum;
        /// <summary>
        /// Keeps the number given at creation and never changes, unlike iPedCrossingNum.
        /// </summary>
        private readonly int iCrossingDivisionID;
        private readonly PedCrossingCollection iParent;
        private readonly Quadrilateral iStudLines;
        private readonly SignalPainter iHitTester;
        private SignalPhase iControllingPhase;
        /// <summary>
        /// Used as the conflict distance only while iDistanceComputed is false; stored rounded to
        /// two decimals.
        /// </summary>
        private double iTrafficToPedConflictDistance;
        /// <summary>
        /// True makes GetConflictDistance measure the centre line instead of returning the stored
        /// value.
        /// </summary>
        private bool iDistanceComputed;
        private double iPedCrossingWalkSpeed;
        private int iPedToTrafficAdditionalPedClearanceTime;
        private eTrafficToPedConflictDistanceMeasurementMethod iTrafficToPedConflictDistanceMeasurementMethod;
        private bool iActive;

        /// <summary>
        /// The crossing's outline is the quadrilateral between its two stud lines.
        /// </summary>
        public PedCrossing(PedCrossingCollection parent, int crossingDivisionId, LineSegment studEnd1, LineSegment studEnd2, double pedCrossingWalkSpeed, int additionalPedClearanceTime, eTrafficToPedConflictDistanceMeasurementMethod trafficToPedConflictDistanceMeasurementMethod)
        {
            iParent = parent;
            // Starts equal to the id, but the collection overwrites it when inserting.
            iPedCrossingNum = crossingDivisionId;
            iCrossingDivisionID = crossingDivisionId;
            iStudLines = new Quadrilateral(studEnd1, studEnd2);
            iHitTester = new SignalPainter(this);
            // Set through the property so the value is rounded to one decimal.
            PedCrossingWalkSpeed = pedCrossingWalkSpeed;
            iPedToTrafficAdditionalPedClearanceTime = additionalPedClearanceTime;
            iTrafficToPedConflictDistanceMeasurementMethod = trafficToPedConflictDistanceMeasurementMethod;
        }

        public PedCrossingCollection GetCrossings() => iParent;

        public SignalPainter GetHitTester() => iHitTester;

        public int PedCrossingNum => iPedCrossingNum;

        /// <summary>
        /// Meant for the collection: Remove and InsertAt find a crossing by this number, so setting
        /// it out of step with the crossing's position makes them act on the wrong entry.
        /// </summary>
        public void SetPedCrossingNum(int value)
        {
            iPedCrossingNum = value;
        }

        public string GetDebuggerDisplay3() => $"Ped Crossing {iPedCrossingNum}";

        public string Label() => iPedCrossingNum.ToString();

        public bool IsActive() => iActive;

        public void SetActive(bool value)
        {
            iActive = value;
        }

        public SignalPhase ControllingPhase => iControllingPhase;

        /// <summary>
        /// The old phase is told to drop this crossing before the new value is checked; null just
        /// clears the link, a non-Pedestrian phase throws, and a Pedestrian phase is stored and
        /// given this crossing as a participant. Passing the current phase does nothing.
        /// </summary>
        public void SetControllingPhase(SignalPhase value)
        {
            if (iControllingPhase == value)
                return;

            iControllingPhase?.RemoveParticipant(this);

            if (value == null)
                iControllingPhase = null;
            else if (value.PhaseType != SignalPhase.ePhaseType.Pedestrian)
                throw new InvalidOperationException("Controlling Phase must be a PEDESTRIAN Phase");
            else
            {
                iControllingPhase = value;
                iControllingPhase.TryAddParticipant(this);
            }
        }

        public Quadrilateral GetStudLines() => iStudLines;

        public PointD GetFirstStudLine() => iStudLines.GetVertex(1);

        public PointD GetStudLine(int pIndex) => iStudLines.GetVertex(pIndex);

        public void SetStudLine(int pIndex, PointD value)
        {
            iStudLines.SetVertex(pIndex, value);
        }

        public void UpdateStudLine(int pIndex, PointD value)
        {
            iStudLines.UpdateVertex(pIndex, value);
        }

        public void AddStudLine(PointD value)
        {
            iStudLines.AddVertex(value);
        }

        /// <summary>
        /// Returns the direction of the centre line in radians, not a distance.
        /// </summary>
        public double GetCrossingLength() => GetCentreLineSpan().AngleRadians();

        public void SetCrossingLength(double value)
        {
            // Turns the outline by the gap between the wanted and current direction, wrapped into
            // plus or minus pi: current 3.0 and wanted -3.0 give -6.0, wrapped to about 0.28.
            double delta = AngleMath.WrapToPi(value - GetCentreLineSpan().AngleRadians());
            iStudLines.Transform(delta);
        }

        /// <summary>
        /// The first and third edges are the stud spans used by BuildStartGeometry and
        /// BuildEndGeometry; the second and fourth are the sides whose midpoints bound the centre
        /// line.
        /// </summary>
        public LineSegment GetStudSpanFirst() => iStudLines.FirstEdge();

        public LineSegment GetStudSpanLast() => iStudLines.ThirdEdge();

        public LineSegment GetNearestStudLineSpan() => iStudLines.SecondEdge();

        public LineSegment GetFurthestStudLineSpan() => iStudLines.FourthEdge();

        public LineSegment GetStudSpanAt(int pIndex) => iStudLines.GetEdge(pIndex);

        public LineSegment GetCentreLineSpan() => new LineSegment(GetNearestStudLineSpan().Midpoint(), GetFurthestStudLineSpan().Midpoint());

        /// <summary>
        /// A two-point spline along the same line as GetCentreLineSpan.
        /// </summary>
        public BezierSpline BuildCentreLineGeometry()
        {
            BezierSpline centreLine = new BezierSpline();
            centreLine.InsertFirst(GetNearestStudLineSpan().Midpoint());
            centreLine.Append(GetFurthestStudLineSpan().Midpoint());
            return centreLine;
        }

        /// <summary>
        /// Two-point spline along the first edge; BuildEndGeometry does the same for the third.
        /// </summary>
        public BezierSpline BuildStartGeometry()
        {
            BezierSpline start = new BezierSpline();
            start.InsertFirst(GetStudSpanFirst().Start);
            start.Append(GetStudSpanFirst().End);
            return start;
        }

        public BezierSpline BuildEndGeometry()
        {
            BezierSpline end = new BezierSpline();
            end.InsertFirst(GetStudSpanLast().Start);
            end.Append(GetStudSpanLast().End);
            return end;
        }

        /// <summary>
        /// With the flag false the stored value is returned as set; with it true the centre line
        /// length is measured and rounded to two decimals, so midpoints (0,0) and (3,4) give 5.00.
        /// </summary>
        public double GetConflictDistance()
        {
            if (!iDistanceComputed)
                return iTrafficToPedConflictDistance;
            LineSegment centreLine = new LineSegment(GetNearestStudLineSpan().Midpoint(), GetFurthestStudLineSpan().Midpoint());
            return Math.Round(centreLine.Length(), 2);
        }

        public double GetCachedDistance() => iTrafficToPedConflictDistance;

        /// <summary>
        /// Rounded on the way in, so 12.3456 is stored as 12.35.
        /// </summary>
        public void SetCachedDistance(double value)
        {
            iTrafficToPedConflictDistance = Math.Round(value, 2);
        }

        public bool IsDistanceComputed() => iDistanceComputed;

        public void SetDistanceComputed(bool value)
        {
            iDistanceComputed = value;
        }

        public double PedCrossingWalkSpeed
        {
            get => iPedCrossingWalkSpeed;
            set
            {
                // Rounded to one decimal, so 1.23 becomes 1.2.
                iPedCrossingWalkSpeed = Math.Round(value, 1);
            }
        }

        public int PedToTrafficAdditionalPedClearanceTime
        {
            get => iPedToTrafficAdditionalPedClearanceTime;
            set
            {
                iPedToTrafficAdditionalPedClearanceTime = value;
            }
        }

        /// <summary>
        /// Conflict distance over walk speed: 12 over 1.2 gives 10. A speed of 0 gives infinity or
        /// NaN from double division rather than an exception.
        /// </summary>
        public double GetPedWalkTime() => GetConflictDistance() / PedCrossingWalkSpeed;

        /// <summary>
        /// Adds the whole-number extra clearance: with the walk time of 10 above and 2 extra, 12.
        /// </summary>
        public double GetTotalPedClearanceTime() => GetPedWalkTime() + PedToTrafficAdditionalPedClearanceTime;

        public eTrafficToPedConflictDistanceMeasurementMethod TrafficToPedConflictDistanceMeasurementMethod
        {
            get => iTrafficToPedConflictDistanceMeasurementMethod;
            set
            {
                iTrafficToPedConflictDistanceMeasurementMethod = value;
            }
        }

        /// <summary>
        /// Drops the link only if the given phase is the one controlling this crossing; unlike
        /// SetControllingPhase it does not call back into the phase.
        /// </summary>
        public void Process(SignalPhase value)
        {
            if (iControllingPhase != value)
                return;
            iControllingPhase = null;
        }

        private string GetDebuggerDisplay()
        {
            // The phase letter part is empty when no phase is set.
            return $"Ped Crossing {iPedCrossingNum} {iCrossingDivisionID} / {iControllingPhase?.PhaseLetter} / {iPedCrossingWalkSpeed}";
        }

        /// <summary>
        /// Where the traffic-to-pedestrian conflict distance is measured to; each Description
        /// attribute holds the text for that choice, and the numbers are fixed explicitly.
        /// </summary>
        public enum eTrafficToPedConflictDistanceMeasurementMethod
        {
            [Description("To Halfway between Nearest and Furthest Stud Lines")]
            ToCentreLine = 0,
            [Description("To Furthest Stud Line")]
            ToFurthestEdge = 1,
            [Description("To Nearest Stud Line")]
            ToNearestEdge = 2
        }
    }
}
