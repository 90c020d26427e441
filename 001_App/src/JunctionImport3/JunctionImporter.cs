/*
 * Builds one fixed signalled-junction layout in place on the model object passed to
 * ApplyJunctionModel. It overwrites the project text fields and intergreen defaults, creates nine
 * phases, 22 lanes, four pedestrian crossings and 19 turn paths from literal coordinates, then
 * attaches a calibrated, half-transparent background image. AddLane, AddCrossing and AddTurn each
 * wrap one kind of creation and apply the same fixed settings to every item. The order of steps
 * matters: phases must exist before lanes and crossings take them as controlling phases, and lanes
 * must exist before turns join them. No state is kept between calls, because everything is written
 * into the model object.
 */
using System.Drawing;
using App.Drawing2;
using App.Routing;
using Controllers;
using CrossingCollections;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using Geometry9;
using JunctionLanes;
using PedestrianCrossings;
using ProjectInfo;
using Resources3;
using SegmentEditing;
using Signals3;
using Splines;
using Traffic.Settings2;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace JunctionImport3
{
    /// <summary>
    /// Abstract and made only of static members, so it is never instantiated; ApplyJunctionModel is
    /// its single public entry point.
    /// </summary>
    public abstract class JunctionImporter
    {
        /// <summary>
        /// Runs once, before the first call to ApplyJunctionModel, so the ResourceStrings.xhr call
        /// always happens before the ResourceStrings.xhw lookup used for the bitmap path.
        /// </summary>
        static JunctionImporter()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Mutates the given model directly and returns nothing. A model of any other type throws
        /// InvalidCastException at the cast. A null model casts to null and then throws
        /// NullReferenceException at GetSignalPlan.
        /// </summary>
        public static void ApplyJunctionModel(object model)
        {
            var junction = (ConflictAnalyzer)model;

            // All seven descriptive text fields of the plan are overwritten, so no text from the
            // incoming plan survives the import.
            ProjectSettings project = junction.GetSignalPlan();
            project.ProjectName = "";
            project.ProjectTitle = "";
            project.Notes = "";
            project.Location = "";
            project.UserName = "";
            project.OrganisationName = "";
            project.Address = "";

            IntergreenSettings settings = junction.JunctionSettings;
            settings.AdvancedCycleStopLineUsagePolicy =
                quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            settings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
            settings.TurningMovementThreshold = 0;
            // AddTurn sets this same policy on every turn it builds, so the imported turns agree
            // with the default that is used for turns added later.
            settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths =
                quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // This width matches the fixed width of 3 that AddLane passes to InsertLane, so
            // imported lanes and lanes added later by hand are alike.
            settings.DefaultLaneWidthForNewLanes = 3;
            settings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
            settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings =
                PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge;

            // Phases 1–5 are FullGreen and serve only lanes: phase 1 drives lanes 1–3, phase 2
            // lanes 13–15, phase 3 lanes 10–11, phase 4 lane 12 and phase 5 lanes 7–9. Phases 6–9
            // are Pedestrian and each drives exactly one crossing, 1–4 in order.
            StopCollection phases = junction.Controller.Phases;
            SignalPhase phase1 = phases.GetOrCreateStop(1);
            phase1.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase2 = phases.GetOrCreateStop(2);
            phase2.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase3 = phases.GetOrCreateStop(3);
            phase3.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase4 = phases.GetOrCreateStop(4);
            phase4.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase5 = phases.GetOrCreateStop(5);
            phase5.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase6 = phases.GetOrCreateStop(6);
            phase6.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase7 = phases.GetOrCreateStop(7);
            phase7.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase8 = phases.GetOrCreateStop(8);
            phase8.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase9 = phases.GetOrCreateStop(9);
            phase9.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            // The variable named geometry holds the SignalController from JunctionGeometry. Both
            // the lane and crossing collections are taken from it.
            SignalController geometry = junction.JunctionGeometry;
            LaneCollection lanes = geometry.Lanes;

            // Arguments are the lane index, then the start and end points. Ten lanes (4–6 and
            // 16–22) get a null phase and so have no controlling phase. Most of them serve only as
            // turn destinations, but lanes 4–6 and 18 also start turns.
            SignalLane lane1 = AddLane(lanes, 1, new PointD(292.897796630859, 194.818878173828), new PointD(260.451995849609, 178.650604248047), phase1);
            SignalLane lane2 = AddLane(lanes, 2, new PointD(294.038757324219, 192.210983276367), new PointD(261.766082763672, 176.074645996094), phase1);
            SignalLane lane3 = AddLane(lanes, 3, new PointD(295.424194335938, 189.929077148438), new PointD(263.233032226563, 173.874237060547), phase1);
            SignalLane lane4 = AddLane(lanes, 4, new PointD(245.181198120117, 104.122505187988), new PointD(225.511184692383, 116.405967712402), null);
            SignalLane lane5 = AddLane(lanes, 5, new PointD(243.44677734375, 101.728378295898), new PointD(220.723754882813, 115.714530944824), null);
            SignalLane lane6 = AddLane(lanes, 6, new PointD(241.524871826172, 98.7715835571289), new PointD(218.517349243164, 112.625556945801), null);
            SignalLane lane7 = AddLane(lanes, 7, new PointD(209.216781616211, 135.320205688477), new PointD(218.708602905273, 143.049591064453), phase5);
            SignalLane lane8 = AddLane(lanes, 8, new PointD(212.339401245117, 132.041931152344), new PointD(220.90119934082, 139.649291992188), phase5);
            SignalLane lane9 = AddLane(lanes, 9, new PointD(218.399841308594, 129.135269165039), new PointD(223.377777099609, 136.4599609375), phase5);
            SignalLane lane10 = AddLane(lanes, 10, new PointD(208.205215454102, 205.283630371094), new PointD(219.447387695313, 185.215850830078), phase3);
            SignalLane lane11 = AddLane(lanes, 11, new PointD(210.831893920898, 206.964706420898), new PointD(222.231658935547, 186.739318847656), phase3);
            SignalLane lane12 = AddLane(lanes, 12, new PointD(213.511093139648, 208.488159179688), new PointD(224.910858154297, 188.262771606445), phase4);
            SignalLane lane13 = AddLane(lanes, 13, new PointD(273.166412353516, 125.993766784668), new PointD(265.214050292969, 142.287490844727), phase2);
            SignalLane lane14 = AddLane(lanes, 14, new PointD(269.968200683594, 124.610748291016), new PointD(262.102264404297, 140.861251831055), phase2);
            SignalLane lane15 = AddLane(lanes, 15, new PointD(265.386932373047, 122.233673095703), new PointD(257.304870605469, 138.527389526367), phase2);
            SignalLane lane16 = AddLane(lanes, 16, new PointD(274.961730957031, 175.63688659668), new PointD(295.824859619141, 186.312957763672), null);
            SignalLane lane17 = AddLane(lanes, 17, new PointD(218.403060913086, 107.261192321777), new PointD(233.316955566406, 99.7634963989258), null);
            SignalLane lane18 = AddLane(lanes, 18, new PointD(214.257202148438, 150.053527832031), new PointD(204.711608886719, 138.311416625977), null);
            SignalLane lane19 = AddLane(lanes, 19, new PointD(235.767486572266, 191.202301025391), new PointD(222.115814208984, 212.935760498047), null);
            SignalLane lane20 = AddLane(lanes, 20, new PointD(232.927932739258, 189.345687866211), new PointD(218.839416503906, 211.515991210938), null);
            SignalLane lane21 = AddLane(lanes, 21, new PointD(250.948135375977, 137.578567504883), new PointD(260.886535644531, 117.48331451416), null);
            SignalLane lane22 = AddLane(lanes, 22, new PointD(247.671737670898, 135.831146240234), new PointD(257.500915527344, 115.735900878906), null);

            // Each crossing is given by two line segments and one pedestrian phase. Walk speed,
            // clearance and measurement method are fixed inside AddCrossing.
            PedCrossingCollection crossings = geometry.PedCrossings;
            AddCrossing(crossings, 1,
                new LineSegment(223.3974609375, 152.471374511719, 218.297561645508, 159.429718017578),
                new LineSegment(227.014434814453, 155.107788085938, 222.576293945313, 162.671173095703),
                phase6);
            AddCrossing(crossings, 2,
                new LineSegment(225.255905151367, 134.621765136719, 218.729766845703, 145.902038574219),
                new LineSegment(228.886337280273, 136.696304321289, 222.27375793457, 148.235885620117),
                phase7);
            AddCrossing(crossings, 3,
                new LineSegment(232.320053100586, 183.938171386719, 240.104248046875, 190.323654174805),
                new LineSegment(233.536331176758, 181.019104003906, 242.05029296875, 187.039688110352),
                phase8);
            AddCrossing(crossings, 4,
                new LineSegment(218.089553833008, 182.60026550293, 227.637359619141, 187.404571533203),
                new LineSegment(219.549087524414, 179.863632202148, 229.218536376953, 184.363861083984),
                phase9);

            // Each call names the source and destination lanes, the start and end tangent vectors,
            // and zero to two intermediate points. The tangents are scaled to a common length:
            // (-12.6555, -6.3117) gives √(160.16 + 39.84) ≈ 14.14, and lane 14's (-6.1615,
            // 12.7293) gives √(37.96 + 162.03) ≈ 14.14.
            AddTurn(lanes, lane3, lane21,
                new Vector2D(-12.6555108501604, -6.31173867658284),
                new Vector2D(6.26937331873052, -12.6765515101856),
                new PointD(246.491188049316, 154.438621520996));
            AddTurn(lanes, lane2, lane22,
                new Vector2D(-12.6491106406735, -6.32455532033676),
                new Vector2D(6.21383645159324, -12.7038669920954),
                new PointD(242.127684593201, 156.387868881226));
            // Lane 1 feeds two turns, to lanes 18 and 19, and both use the same start vector, so
            // the two curves leave the lane with the same tangent.
            AddTurn(lanes, lane1, lane18,
                new Vector2D(-12.6576234130636, -6.30750105295783),
                new Vector2D(-8.92081275920621, -10.9735636743577));
            AddTurn(lanes, lane1, lane19,
                new Vector2D(-12.6576234130636, -6.30750105295783),
                new Vector2D(-7.52234518691335, 11.9755719232495),
                new PointD(247.601696014404, 179.320026397705));
            // With no points passed, the params array is empty and the insert loop in AddTurn is
            // skipped. Only the two directions shape this turn.
            AddTurn(lanes, lane14, lane20,
                new Vector2D(-6.16153212810972, 12.7293174143106),
                new Vector2D(-7.58495467909281, 11.9360153533794));
            AddTurn(lanes, lane13, lane19,
                new Vector2D(-6.20289516456999, 12.7092128622253),
                new Vector2D(-7.52234518691335, 11.9755719232495));
            AddTurn(lanes, lane13, lane16,
                new Vector2D(-6.20289516456999, 12.7092128622253),
                new Vector2D(12.5895423116731, 6.44231514151493),
                new PointD(261.484565734863, 162.532411575317));
            // Two intermediate points are inserted at spline positions 1 and 2 in the order
            // listed.
            AddTurn(lanes, lane15, lane18,
                new Vector2D(-6.2842171649845, 12.6691994468204),
                new Vector2D(-8.92081275920621, -10.9735636743577),
                new PointD(245.130883663089, 153.790815353646),
                new PointD(231.473249435425, 159.096656799316));
            AddTurn(lanes, lane9, lane22,
                new Vector2D(7.94914719016541, 11.6966259643148),
                new Vector2D(6.21383645159324, -12.7038669920954),
                new PointD(236.119415283203, 143.088851928711));
            AddTurn(lanes, lane8, lane16,
                new Vector2D(10.571880590592, 9.39336684997793),
                new Vector2D(12.5895423116731, 6.44231514151493));
            AddTurn(lanes, lane7, lane20,
                new Vector2D(10.9661319154217, 8.92994685390511),
                new Vector2D(-7.58495467909281, 11.9360153533794),
                new PointD(234.34023475647, 153.398158073425),
                new PointD(242.411586528362, 169.562038930452));
            // Lane 18 ends three turns (from lanes 1, 15 and 10) and starts this one. Its vector
            // (-8.9208, -10.9736) is the end direction of those turns and the start direction
            // here, so the curves join lane 18 with one consistent tangent.
            AddTurn(lanes, lane18, lane17,
                new Vector2D(-8.92081275920621, -10.9735636743577),
                new Vector2D(12.6352713650841, -6.35215849382596),
                new PointD(203.033009273583, 122.354486278911),
                new PointD(210.077891349793, 112.237267017365));
            AddTurn(lanes, lane10, lane22,
                new Vector2D(6.91186813261193, -12.337993309991),
                new Vector2D(6.21383645159324, -12.7038669920954));
            AddTurn(lanes, lane11, lane21,
                new Vector2D(6.9439738481939, -12.3199524023269),
                new Vector2D(6.26937331873052, -12.6765515101856));
            AddTurn(lanes, lane12, lane16,
                new Vector2D(6.9439738481939, -12.3199524023269),
                new Vector2D(12.5895423116731, 6.44231514151493),
                new PointD(231.559217427567, 178.253102628057),
                new PointD(251.837556838989, 163.903535842896));
            AddTurn(lanes, lane4, lane9,
                new Vector2D(-11.995328066221, 7.49080133121473),
                new Vector2D(7.9491471901654, 11.6966259643148),
                new PointD(218.76350402832, 122.40157699585));
            AddTurn(lanes, lane5, lane8,
                new Vector2D(-12.0436157967594, 7.41291565715184),
                new Vector2D(10.571880590592, 9.39336684997794),
                new PointD(214.20050239563, 120.642553329468));
            AddTurn(lanes, lane6, lane7,
                new Vector2D(-12.1152759069703, 7.29521005166998),
                new Vector2D(10.9661319154217, 8.92994685390509),
                new PointD(207.71061038971, 121.979082107544));
            AddTurn(lanes, lane10, lane18,
                new Vector2D(6.91186813261187, -12.3379933099911),
                new Vector2D(-8.92081275920667, -10.9735636743574),
                new PointD(227.074005126954, 165.245193481445));

            // The bitmap path comes from the ResourceStrings.xhw lookup. CreateDiagram's result is
            // cast to ImageElement, and a result of another type throws InvalidCastException.
            Bitmap bitmap = new Bitmap((string)ResourceStrings.xhw(99788));
            var image = (ImageElement)junction.CreateDiagram(bitmap);
            var calibrator = (SegmentEditor)image.GetCalibrator();
            // The calibrator is set up in this order: the value from SetFraction, then the
            // reference segment, then the flag that marks calibration as done.
            calibrator.SetFraction(11);
            // The reference segment runs almost horizontally. Its dx is 70.019 and its dy is
            // -0.064, giving a length of about 70.02 image units.
            calibrator.SetSegment(new LineSegment(2466.55395507813, 1330.337890625, 2536.57299804688, 1330.2734375));
            calibrator.CalibrationPerformed = true;
            // Placement is applied after calibration: an offset, a scale factor of about 1.571, no
            // rotation, and half opacity so the lanes drawn over the image stay visible.
            image.SetTranslation(new PointD(60.4003295898438, 54.6647300720215));
            image.Scale = 1.57099917528911;
            image.Rotation = 0d;
            image.Opacity = 0.5;
        }

        /// <summary>
        /// Every lane gets a width of 3 and no advanced cycle stop line. A null phase leaves the
        /// lane without a controlling phase. The lane is returned so that AddTurn calls can refer
        /// to it.
        /// </summary>
        private static SignalLane AddLane(LaneCollection lanes, int index, PointD start, PointD end, SignalPhase phase)
        {
            SignalLane lane = lanes.InsertLane(index, start, end, 3);
            lane.HasAdvancedCycleStopline = false;
            lane.SetControllingPhase(phase, null);
            return lane;
        }

        /// <summary>
        /// Creates a crossing with walk speed 1.2 and additional clearance 2, matching the project
        /// defaults. The stored conflict distance is 0 and the crossing is marked as computed,
        /// both before the phase is assigned.
        /// </summary>
        private static void AddCrossing(PedCrossingCollection crossings, int index, LineSegment first, LineSegment second, SignalPhase phase)
        {
            PedCrossing crossing = crossings.Create(index, first, second, 1.2, 2,
                PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase);
        }

        /// <summary>
        /// Every turn gets movement index 0 and the same intergreen adjustment policy as the
        /// project default. The spline returned by GetTurnGeometry is then edited in place with the
        /// given points and end directions.
        /// </summary>
        private static void AddTurn(LaneCollection lanes, SignalLane from, SignalLane to, Vector2D startDirection, Vector2D endDirection, params PointD[] points)
        {
            TurnPath turn = lanes.GetOrCreateTurnPath(from, to);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy =
                quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            BezierSpline path = turn.GetTurnGeometry();
            for (int i = 0; i < points.Length; i++)
            {
                // Each point goes one slot after the previous one, so the points keep the order
                // passed and follow whatever occupies position 0. With two points they land at 1
                // and then 2.
                path.InsertAt(i + 1, points[i]);
            }
            // The direction vectors are assigned on every call, including calls with no points, so
            // each turn's tangents always come from the caller.
            path.StartDirection = startDirection;
            path.EndDirection = endDirection;
        }
    }
}
