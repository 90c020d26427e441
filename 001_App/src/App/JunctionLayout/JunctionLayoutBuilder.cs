/*
 * Builds one fixed signalised junction model inside an existing ConflictAnalyzer, using only
 * literal values. BuildJunction fills in the project text, the intergreen defaults, 19 signal
 * phases, 22 lanes, 12 pedestrian crossings and 18 turn paths. The order of these steps matters
 * because later steps use earlier results: phases must exist before lanes and crossings are tied
 * to them, and lanes must exist before turn paths join them. The class declares no fields, so
 * every object is reached through the analyzer that is passed in. Each internal helper wraps one
 * cast and one member access, so the same edits can be made one step at a time; a static
 * constructor loads the resource strings before any member runs.
 */
using System.Runtime.CompilerServices;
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
using quickGreen.JunctionModelGeometry.TrafficGeometry;
using Resources3;
using Signals3;
using Splines;
using Traffic.Settings2;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace App.JunctionLayout
{
    /// <summary>
    /// Abstract and holding only static members, so it cannot be instantiated directly; it groups
    /// the build routine with its one-call helpers.
    /// </summary>
    public abstract class JunctionLayoutBuilder
    {
        /// <summary>
        /// Takes the junction as object and casts it to ConflictAnalyzer. Any other type throws
        /// InvalidCastException, and null gets through the cast but throws NullReferenceException
        /// at the first member call. The method edits the analyzer's existing signal plan,
        /// settings, controller and geometry in place and returns nothing.
        /// </summary>
        public static void BuildJunction(object junction)
        {
            // Every later step reaches the model through this one local; nothing else in the class
            // holds a reference to it.
            var analyzer = (ConflictAnalyzer) junction;

            ((ProjectSettings) analyzer.GetSignalPlan()).ProjectName = ResourceStrings.xhw(98588);
            ((ProjectSettings) analyzer.GetSignalPlan()).ProjectTitle = ResourceStrings.xhw(99628);
            ((ProjectSettings) analyzer.GetSignalPlan()).Notes = "";
            ((ProjectSettings) analyzer.GetSignalPlan()).Location = "";
            ((ProjectSettings) analyzer.GetSignalPlan()).UserName = ResourceStrings.xhw(97466);
            ((ProjectSettings) analyzer.GetSignalPlan()).OrganisationName = ResourceStrings.xhw(97496);
            ((ProjectSettings) analyzer.GetSignalPlan()).Address = ResourceStrings.xhw(98026);

            // JunctionSettings must be an IntergreenSettings for this cast to succeed. Several of
            // these defaults equal the literal arguments used further down: lane width 3, walk
            // speed 1.2 and clearance time 2.
            var settings = (IntergreenSettings) analyzer.JunctionSettings;
            settings.AdvancedCycleStopLineUsagePolicy = quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            settings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
            settings.TurningMovementThreshold = 0;
            // The same policy is also set explicitly on every turn path below, so the turn paths
            // do not depend on this default being copied when GetOrCreateTurnPath creates them.
            settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // Every InsertLane call below passes width 3 explicitly, which equals this default.
            settings.DefaultLaneWidthForNewLanes = 3d;
            settings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
            settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            // New crossings would default to ToCentreLine, but every crossing below passes
            // ToFurthestEdge explicitly, together with walk speed 1.2 and clearance 2.
            settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

            // Phases 1 to 19 are fetched by number through GetOrCreateStop and then given a type.
            // Phases 1 to 6 and 15 are FullGreen and control traffic lanes. Phases 7 to 14 and 16
            // to 19 are Pedestrian, and each one controls exactly one crossing below. These locals
            // must be set before the lane and crossing steps, which pass them in.
            var phases = analyzer.Controller.Phases;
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
            phase6.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase7 = phases.GetOrCreateStop(7);
            phase7.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase8 = phases.GetOrCreateStop(8);
            phase8.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase9 = phases.GetOrCreateStop(9);
            phase9.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase10 = phases.GetOrCreateStop(10);
            phase10.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase11 = phases.GetOrCreateStop(11);
            phase11.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase12 = phases.GetOrCreateStop(12);
            phase12.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase13 = phases.GetOrCreateStop(13);
            phase13.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase14 = phases.GetOrCreateStop(14);
            phase14.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            // Phase 15 is full-green even though it sits among the pedestrian numbers; lane 6 is
            // the only lane it controls.
            SignalPhase phase15 = phases.GetOrCreateStop(15);
            phase15.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase16 = phases.GetOrCreateStop(16);
            phase16.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase17 = phases.GetOrCreateStop(17);
            phase17.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase18 = phases.GetOrCreateStop(18);
            phase18.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase19 = phases.GetOrCreateStop(19);
            phase19.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            // Lanes 1 to 22 are inserted with a number, a start point, an end point and width 3.
            // Lanes 1 to 14 each get one controlling phase and null as the second. Lanes 15 to 22
            // get null for both, and they are the lanes every turn path below ends on.
            var lanes = analyzer.JunctionGeometry.Lanes;
            // Worked example: lane 1 runs from (69.44, 72.30) to (67.35, 59.09), a change of
            // (-2.09, -13.22), so it is about 13.4 long. That change reappears, scaled, as the
            // start direction of the lane 1 to lane 15 turn path.
            SignalLane lane1 = lanes.InsertLane(1, new PointD(69.4427490234375, 72.3039970397949), new PointD(67.3546142578125, 59.0864868164063), 3d);
            lane1.SetControllingPhase(phase1, null);
            SignalLane lane2 = lanes.InsertLane(2, new PointD(73.4000854492188, 70.8793640136719), new PointD(72.5783004760742, 59.0073471069336), 3d);
            lane2.SetControllingPhase(phase1, null);
            SignalLane lane3 = lanes.InsertLane(3, new PointD(76.4076690673828, 70.8002090454102), new PointD(75.5858840942383, 58.7699012756348), 3d);
            lane3.SetControllingPhase(phase1, null);
            SignalLane lane4 = lanes.InsertLane(4, new PointD(88.675422668457, 24.2618999481201), new PointD(89.5948715209961, 36.2130641937256), 3d);
            lane4.SetControllingPhase(phase2, null);
            SignalLane lane5 = lanes.InsertLane(5, new PointD(91.7621383666992, 23.9453125), new PointD(92.8398818969727, 36.0547714233398), 3d);
            lane5.SetControllingPhase(phase2, null);
            SignalLane lane6 = lanes.InsertLane(6, new PointD(94.8488540649414, 27.1903305053711), new PointD(99.5673522949219, 36.2130603790283), 3d);
            // Lane 6 is the only lane under phase 15, and lane 7 is the only lane under phase 5.
            lane6.SetControllingPhase(phase15, null);
            SignalLane lane7 = lanes.InsertLane(7, new PointD(86.7759017944336, 25.290807723999), new PointD(83.1839752197266, 31.6225509643555), 3d);
            lane7.SetControllingPhase(phase5, null);
            SignalLane lane8 = lanes.InsertLane(8, new PointD(45.6987075805664, 13.1022043228149), new PointD(54.6119842529297, 11.5984153747559), 3d);
            lane8.SetControllingPhase(phase4, null);
            SignalLane lane9 = lanes.InsertLane(9, new PointD(46.8859100341797, 16.8221035003662), new PointD(55.4825973510742, 15.2391662597656), 3d);
            lane9.SetControllingPhase(phase4, null);
            SignalLane lane10 = lanes.InsertLane(10, new PointD(46.7276191711426, 18.7216243743896), new PointD(55.1767921447754, 24.1036071777344), 3d);
            lane10.SetControllingPhase(phase3, null);
            SignalLane lane11 = lanes.InsertLane(11, new PointD(44.7489471435547, 20.858585357666), new PointD(53.7305870056152, 26.5679302215576), 3d);
            lane11.SetControllingPhase(phase3, null);
            SignalLane lane12 = lanes.InsertLane(12, new PointD(43.0868682861328, 23.3121395111084), new PointD(52.0792922973633, 29.1690006256104), 3d);
            lane12.SetControllingPhase(phase3, null);
            SignalLane lane13 = lanes.InsertLane(13, new PointD(80.3649978637695, 77.6859741210938), new PointD(81.6010360717773, 66.4363555908203), 3d);
            lane13.SetControllingPhase(phase6, null);
            SignalLane lane14 = lanes.InsertLane(14, new PointD(83.2934341430664, 78.1608581542969), new PointD(84.6086196899414, 66.6845779418945), 3d);
            lane14.SetControllingPhase(phase6, null);
            SignalLane lane15 = lanes.InsertLane(15, new PointD(53.534236907959, 38.5874671936035), new PointD(43.0565528869629, 30.9893760681152), 3d);
            // From here to lane 22 both phase arguments are null, so these lanes have no
            // controlling phase; they appear only as turn path targets.
            lane15.SetControllingPhase(null, null);
            SignalLane lane16 = lanes.InsertLane(16, new PointD(67.4475631713867, -3.30781988799572), new PointD(66.6552963256836, -14.5365848988295), 3d);
            lane16.SetControllingPhase(null, null);
            SignalLane lane17 = lanes.InsertLane(17, new PointD(71.2543792724609, -3.3938182592392), new PointD(70.3199768066406, -16.1860810518265), 3d);
            lane17.SetControllingPhase(null, null);
            SignalLane lane18 = lanes.InsertLane(18, new PointD(126.829658508301, 47.0645561218262), new PointD(138.971794128418, 42.9426040649414), 3d);
            lane18.SetControllingPhase(null, null);
            SignalLane lane19 = lanes.InsertLane(19, new PointD(127.824600219727, 50.7600936889648), new PointD(139.824600219727, 46.3538703918457), 3d);
            lane19.SetControllingPhase(null, null);
            SignalLane lane20 = lanes.InsertLane(20, new PointD(90.0163650512695, 73.5018997192383), new PointD(87.9448776245117, 86.2941589355469), 3d);
            lane20.SetControllingPhase(null, null);
            SignalLane lane21 = lanes.InsertLane(21, new PointD(93.4276351928711, 74.3547134399414), new PointD(91.3561477661133, 87.0048446655273), 3d);
            lane21.SetControllingPhase(null, null);
            SignalLane lane22 = lanes.InsertLane(22, new PointD(75.5441665649414, -6.03647518157959), new PointD(74.8273620605469, -16.5654530525208), 3d);
            lane22.SetControllingPhase(null, null);

            // Each crossing is created from two edge segments plus walk speed, clearance time and
            // measurement method. It then gets its stored distance, distance computing and one
            // pedestrian phase, in that order. The stored distance is set before computing is
            // switched on, which matches the order the helper summary asks for.
            var crossings = analyzer.JunctionGeometry.PedCrossings;
            PedCrossing crossing;
            // Worked example: crossing 1's first edge runs from (56.59, 9.01) to (59.59, 18.56),
            // about 10.0 long. The second edge starts at an offset of (2.40, -1.24) from it, about
            // 2.7 away.
            crossing = crossings.Create(1, new LineSegment(56.5905151367188, 9.01454305648804, 59.5857734680176, 18.5587420463562), new LineSegment(58.9859504699707, 7.77737283706665, 62.1765518188477, 17.6471438407898), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            // The stored distance is set to 0 and the crossing is marked as computed, so it works
            // its distance out from its geometry; the stored 0 is used only if that is switched
            // off.
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            // Crossings are not paired with phases in numeric order: crossing 1 uses phase 7,
            // crossing 3 uses 11, crossing 5 uses 19 and crossing 11 uses 9. Check these pairings
            // before renumbering phases.
            crossing.SetControllingPhase(phase7);

            crossing = crossings.Create(2, new LineSegment(58.3486022949219, 24.0559349060059, 53.2696952819824, 32.0373935699463), new LineSegment(60.5486907958984, 25.5535659790039, 55.404670715332, 33.5350227355957), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase8);

            crossing = crossings.Create(3, new LineSegment(57.3718948364258, 38.1206169128418, 54.4417533874512, 41.4789619445801), new LineSegment(59.702205657959, 39.8135833740234, 56.1860389709473, 43.5626182556152), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase11);

            crossing = crossings.Create(4, new LineSegment(77.0363960266113, 53.6829223632813, 62.6461486816406, 54.37158203125), new LineSegment(77.2830581665039, 56.2874946594238, 63.6741790771484, 57.1714973449707), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase10);

            crossing = crossings.Create(5, new LineSegment(83.4827041625977, 40.2693901062012, 78.8595962524414, 48.7066459655762), new LineSegment(85.8130187988281, 41.6367874145508, 81.3201370239258, 50.0089302062988), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            // Crossing 5 takes phase 19, the highest pedestrian phase. Phases 16 to 19 go to
            // crossings 9, 6, 7 and 5 in turn.
            crossing.SetControllingPhase(phase19);

            crossing = crossings.Create(6, new LineSegment(86.8452072143555, 61.7454147338867, 80.7382659912109, 60.9243431091309), new LineSegment(86.4346694946289, 64.4238967895508, 80.4348678588867, 63.6563987731934), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase17);

            crossing = crossings.Create(7, new LineSegment(99.1662368774414, 69.5130081176758, 89.0415649414063, 68.102668762207), new LineSegment(100.148506164551, 72.3522033691406, 88.6845932006836, 70.8347244262695), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase18);

            crossing = crossings.Create(8, new LineSegment(101.309020996094, 47.3351783752441, 101.25545501709, 58.942268371582), new LineSegment(104.005523681641, 47.60302734375, 104.112663269043, 58.0851554870605), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase14);

            crossing = crossings.Create(9, new LineSegment(103.165000915527, 36.9493942260743, 99.5741958618164, 40.3034858703614), new LineSegment(105.146148681641, 39.0591888427735, 101.610549926758, 42.5187873840332), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase16);

            crossing = crossings.Create(10, new LineSegment(94.86572265625, 38.3817863464355, 88.5930862426758, 38.6646308898926), new LineSegment(95.0434112548828, 40.9561080932617, 88.8070220947266, 41.2752113342285), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase13);

            crossing = crossings.Create(11, new LineSegment(84.8585052490234, 34.9372711181641, 79.9636688232422, 32.7545623779297), new LineSegment(83.5858612060547, 37.2215270996094, 78.5459976196289, 35.0025634765625), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase9);

            crossing = crossings.Create(12, new LineSegment(74.9600677490234, 20.3977909088134, 67.9260025024415, 20.7531471252441), new LineSegment(75.0652236938477, 23.1171455383301, 68.1036911010743, 23.4362449645996), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            crossing.SetControllingPhase(phase12);

            // Each turn path joins a source lane from 1 to 14 to a target lane from 15 to 22
            // through GetOrCreateTurnPath. It then gets movement index 0, the threshold policy,
            // one or two interior spline points, and start and end directions. The one local is
            // reused for each path in turn.
            TurnPath turnPath;
            turnPath = lanes.GetOrCreateTurnPath(lane8, lane16);
            // Every turn path here gets movement index 0, including lanes with two paths: lanes 9,
            // 3, 6 and 11.
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // InsertAt with index 1 adds the interior point right after the spline's first point.
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(63.7845420837402, 6.47522878646851));
            // The start direction runs along the source lane. Lane 8 changes by (8.91, -1.50), a
            // ratio of about -0.169, and (13.95, -2.35) has the same ratio. Its length is about
            // 14.14, because 13.95² + 2.35² ≈ 200, and every direction vector in this method has
            // that length.
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(13.9450606718023, -2.3527181853661);
            // The end direction runs along the target lane. Lane 16 changes by (-0.79, -11.23),
            // and (-1.00, -14.11) has the same proportions at length 14.14. Paths into the same
            // lane reuse one end vector, as the lane 2 to lane 16 path does below.
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-0.995350754010149, -14.1070647860032);

            turnPath = lanes.GetOrCreateTurnPath(lane9, lane17);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(66.929557800293, 8.04773807525635));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(13.9083194576686, -2.56098611152774);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-1.03025824061365, -14.1045584105865);

            // Lane 9 feeds both lane 17 and lane 22. Both paths share the lane 9 start vector and
            // differ only in their interior point and end vector.
            turnPath = lanes.GetOrCreateTurnPath(lane9, lane22);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(69.5959854125977, 6.47522878646851));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(13.9083194576686, -2.56098611152774);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-0.960562009840495, -14.1094762704096);

            // The start vector (-2.21, -13.97) is lane 1's change of (-2.09, -13.22) scaled up to
            // length 14.14. The end vector (-11.45, -8.30) follows lane 15.
            turnPath = lanes.GetOrCreateTurnPath(lane1, lane15);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(61.3915901184082, 46.6767692565918));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(-2.20683943135728, -13.968888993911);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-11.4487014311809, -8.30224280177814);

            // Lane 2's path ends on lane 16 with the same end vector as the lane 8 path above, so
            // both arrive along lane 16's direction.
            turnPath = lanes.GetOrCreateTurnPath(lane2, lane16);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(69.3568420410156, 16.2181129455566));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(-0.976586509399534, -14.1083761925198);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-0.995350754010149, -14.1070647860032);

            // Lane 3 feeds lanes 17 and 22, mirroring lane 9's pair of paths, with the shared
            // start vector (-0.96, -14.11).
            turnPath = lanes.GetOrCreateTurnPath(lane3, lane17);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(73.42724609375, 28.2785758972168));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(-0.963796979142458, -14.1092556636768);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-1.03025824061365, -14.1045584105865);

            turnPath = lanes.GetOrCreateTurnPath(lane3, lane22);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(72.7488479614258, 14.8613119125366));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(-0.963796979142458, -14.1092556636768);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-0.960562009840495, -14.1094762704096);

            // Lanes 7 and 1 both end on lane 15 and share its end vector (-11.45, -8.30); the
            // start vectors differ because the source lanes point different ways.
            turnPath = lanes.GetOrCreateTurnPath(lane7, lane15);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(68.2665100097656, 44.0009346008301));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(-6.97804182288117, 12.300688286357);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-11.4487014311809, -8.30224280177814);

            // Lane 6's two paths, to lanes 18 and 19, have interior points at the same y of 45.64,
            // at x 112.10 and 110.32 respectively.
            turnPath = lanes.GetOrCreateTurnPath(lane6, lane18);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(112.097129821777, 45.636173248291));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(6.55366319335368, 12.5319391455625);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(13.3915295813346, -4.54609013023723);

            turnPath = lanes.GetOrCreateTurnPath(lane6, lane19);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(110.31950378418, 45.636173248291));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(6.55366319335368, 12.5319391455625);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(13.2754895602086, -4.87456428173771);

            // Lane 5 to lane 21 and lane 4 to lane 20 each use one interior point; their end
            // vectors match the later paths from lanes 11 and 12 into the same lanes.
            turnPath = lanes.GetOrCreateTurnPath(lane5, lane21);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(94.7311553955078, 58.6264686584473));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(1.25369655267893, 14.0864560821308);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-2.28536835323496, 13.9562563565604);

            turnPath = lanes.GetOrCreateTurnPath(lane4, lane20);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(91.6545028686523, 57.5325469970703));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(1.08480303716246, 14.1004681613967);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-2.26062920075087, 13.960284940384);

            // This path and the next three have two interior points. They are inserted at index 1
            // and then index 2, so the second point is placed after the first.
            turnPath = lanes.GetOrCreateTurnPath(lane14, lane19);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(89.5350341796875, 54.4558982849121));
            turnPath.GetTurnGeometry().InsertAt(2, new PointD(107.858184814453, 52.5415382385254));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(1.61015468574641, -14.0501744433288);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(13.2754895602086, -4.87456428173771);

            // The interior points go from (87.69, 51.65) to (107.17, 49.74); the end vector
            // (13.39, -4.55) is lane 18's, shared with the paths from lanes 6 and 10.
            turnPath = lanes.GetOrCreateTurnPath(lane13, lane18);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(87.6890487670898, 51.6527290344238));
            turnPath.GetTurnGeometry().InsertAt(2, new PointD(107.174491882324, 49.7383728027344));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(1.54455486303029, -14.0575371340463);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(13.3915295813346, -4.54609013023723);

            // Lane 12 reaches lane 20 through two interior points, starting along lane 12 with
            // (11.85, 7.72).
            turnPath = lanes.GetOrCreateTurnPath(lane12, lane20);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(76.4763717651367, 43.6534423828125));
            turnPath.GetTurnGeometry().InsertAt(2, new PointD(91.039176940918, 54.7977485656738));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(11.8502815294413, 7.71821402093659);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-2.26062920075087, 13.960284940384);

            turnPath = lanes.GetOrCreateTurnPath(lane11, lane21);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(73.809944152832, 39.346134185791));
            turnPath.GetTurnGeometry().InsertAt(2, new PointD(93.5004959106445, 53.5670890808105));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(11.93493190805, 7.58665936695534);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(-2.28536835323496, 13.9562563565604);

            // Lane 11 feeds lanes 21 and 19. This path uses one interior point where the path to
            // lane 21 uses two, and both share the start vector (11.93, 7.59).
            turnPath = lanes.GetOrCreateTurnPath(lane11, lane19);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(95.2097473144531, 49.6700019836426));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(11.93493190805, 7.58665936695534);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(13.2754895602086, -4.87456428173771);

            // Last path: lane 10 to lane 18, with the lane 18 end vector shared by the paths from
            // lanes 6 and 13.
            turnPath = lanes.GetOrCreateTurnPath(lane10, lane18);
            turnPath.SetMovementIndex(0);
            turnPath.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turnPath.GetTurnGeometry().InsertAt(1, new PointD(94.6627807617188, 46.8668327331543));
            turnPath.GetTurnGeometry().StartDirection = new Vector2D(11.9278257623917, 7.59782683285322);
            turnPath.GetTurnGeometry().EndDirection = new Vector2D(13.3915295813346, -4.54609013023723);
        }

        /// <summary>
        /// A static constructor runs before the first access to any static member. So
        /// ResourceStrings.xhr has run before BuildJunction or GetStringResource read through
        /// ResourceStrings.xhw. If it throws, each later use of the type throws
        /// TypeInitializationException.
        /// </summary>
        static JunctionLayoutBuilder()
            => InitializeResources();

        /// <summary>
        /// Every helper from here on takes object arguments and applies one explicit cast. A wrong
        /// type throws InvalidCastException, and a null target throws NullReferenceException when
        /// its member is used. Each helper repeats a single step of BuildJunction.
        /// </summary>
        internal static object GetProjectInfo(object junction) => ((ConflictAnalyzer) junction).GetSignalPlan();
        /// <summary>
        /// Returns the ResourceStrings.xhw result for the id as object; callers cast it as needed.
        /// </summary>
        internal static object GetStringResource(int id) => ResourceStrings.xhw(id);
        /// <summary>
        /// The value is cast to string, so null passes through unchanged and a non-string value
        /// throws InvalidCastException; the setters below follow the same rule.
        /// </summary>
        internal static void SetProjectName(object project, object value) => ((ProjectSettings) project).ProjectName = (string) value;
        internal static void SetNotes(object project, object value) => ((ProjectSettings) project).Notes = (string) value;
        internal static void SetLocation(object project, object value) => ((ProjectSettings) project).Location = (string) value;
        internal static void SetUserName(object project, object value) => ((ProjectSettings) project).UserName = (string) value;
        internal static void SetOrganisationName(object project, object value) => ((ProjectSettings) project).OrganisationName = (string) value;
        /// <summary>
        /// The result is the object that the settings setters below cast to IntergreenSettings.
        /// </summary>
        internal static object GetJunctionSettings(object junction) => ((ConflictAnalyzer) junction).JunctionSettings;
        internal static void SetAdvancedCycleStopLineUsagePolicy(object settings, quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy value) => ((IntergreenSettings) settings).AdvancedCycleStopLineUsagePolicy = value;
        internal static void SetMaximumBoundaryIntergreenDistance(object settings, double value) => ((IntergreenSettings) settings).MaximumDistanceForBoundaryIntergreenChecking = value;
        internal static void SetDefaultPedCrossingWalkSpeed(object settings, double value) => ((IntergreenSettings) settings).DefaultPedCrossingWalkSpeedForNewPedCrossings = value;
        /// <summary>
        /// Takes an int, matching the value 2 that BuildJunction sets.
        /// </summary>
        internal static void SetDefaultPedToTrafficClearanceTime(object settings, int value) => ((IntergreenSettings) settings).DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = value;
        internal static void SetDefaultTrafficToPedConflictMethod(object settings, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod value) => ((IntergreenSettings) settings).DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = value;
        internal static object GetController(object junction) => ((ConflictAnalyzer) junction).Controller;
        /// <summary>
        /// The controller must be a PhaseController; GetPhaseByIndex then casts the result to
        /// StopCollection.
        /// </summary>
        internal static object GetPhases(object controller) => ((PhaseController) controller).Phases;
        /// <summary>
        /// Forwards the number unchanged to GetOrCreateStop; BuildJunction uses numbers 1 to 19.
        /// </summary>
        internal static object GetPhaseByIndex(object phases, int index) => ((StopCollection) phases).GetOrCreateStop(index);
        internal static void SetPhaseType(object phase, SignalPhase.ePhaseType value) => ((SignalPhase) phase).PhaseType = value;
        internal static object GetJunctionGeometry(object junction) => ((ConflictAnalyzer) junction).JunctionGeometry;
        /// <summary>
        /// Casts the geometry to SignalController, so GetJunctionGeometry's result must be one for
        /// this helper and GetPedCrossings to work.
        /// </summary>
        internal static object GetLanes(object geometry) => ((SignalController) geometry).Lanes;
        /// <summary>
        /// Passes both phases to SetControllingPhase. The casts accept null, which is how
        /// BuildJunction leaves lanes 15 to 22, and the second phase of every lane, empty.
        /// </summary>
        internal static void LinkPhases(object lane, object firstPhase, object secondPhase) => ((SignalLane) lane).SetControllingPhase((SignalPhase) firstPhase, (SignalPhase) secondPhase);
        /// <summary>
        /// The arguments keep InsertLane's order: number, start, end, width.
        /// </summary>
        internal static object AddLane(object lanes, int index, PointD start, PointD end, double width) => ((LaneCollection) lanes).InsertLane(index, start, end, width);
        internal static object GetPedCrossings(object geometry) => ((SignalController) geometry).PedCrossings;
        /// <summary>
        /// Both edges are cast to LineSegment. Walk speed and clearance time follow them, given as
        /// 1.2 and 2 in BuildJunction.
        /// </summary>
        internal static object AddPedCrossing(object crossings, int index, object firstEdge, object secondEdge, double walkSpeed, int clearanceTime, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod method) => ((PedCrossingCollection) crossings).Create(index, (LineSegment) firstEdge, (LineSegment) secondEdge, walkSpeed, clearanceTime, method);
        /// <summary>
        /// This sets the stored value, used when SetCrossingEnabled turns computing off. Call this one first.
        /// </summary>
        internal static void SetCrossingDistanceOffset(object crossing, double value) => ((PedCrossing) crossing).SetCachedDistance(value);
        /// <summary>
        /// Takes a single phase, unlike LinkPhases for lanes, which takes two.
        /// </summary>
        internal static void SetCrossingPhase(object crossing, object phase) => ((PedCrossing) crossing).SetControllingPhase((SignalPhase) phase);
        /// <summary>
        /// This passes its value to SetDistanceComputed, so it controls whether the distance is
        /// computed, not whether the crossing exists.
        /// </summary>
        internal static void SetCrossingEnabled(object crossing, bool value) => ((PedCrossing) crossing).SetDistanceComputed(value);
        /// <summary>
        /// Both lanes must be SignalLane. The order is source first, then target, as in
        /// BuildJunction's GetOrCreateTurnPath calls.
        /// </summary>
        internal static object AddTurningMovement(object lanes, object fromLane, object toLane) => ((LaneCollection) lanes).GetOrCreateTurnPath((SignalLane) fromLane, (SignalLane) toLane);
        /// <summary>
        /// Despite its name, this sets the turn path's movement index through SetMovementIndex;
        /// BuildJunction always passes 0.
        /// </summary>
        internal static void SetLaneIndex(object turnPath, int index) => ((TurnPath) turnPath).SetMovementIndex(index);
        internal static void SetIntergreenAdjustmentPolicy(object turnPath, quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy value) => ((TurnPath) turnPath).TurningMovementIntergreenAdjustmentPolicy = value;
        /// <summary>
        /// Returns the turn path's geometry; SetGeometryPoint and the two direction setters cast it
        /// to BezierSpline.
        /// </summary>
        internal static object GetMovementGeometry(object turnPath) => ((TurnPath) turnPath).GetTurnGeometry();
        /// <summary>
        /// Calls InsertAt rather than a setter, so each call adds a point at the index.
        /// BuildJunction adds interior points at 1, then 2.
        /// </summary>
        internal static void SetGeometryPoint(object spline, int index, PointD point) => ((BezierSpline) spline).InsertAt(index, point);
        /// <summary>
        /// In BuildJunction the end direction runs along the target lane and has length about
        /// 14.14.
        /// </summary>
        internal static void SetEndDirection(object spline, Vector2D direction) => ((BezierSpline) spline).EndDirection = direction;
        /// <summary>
        /// In BuildJunction the start direction runs along the source lane, scaled to the same
        /// length, about 14.14.
        /// </summary>
        internal static void SetStartDirection(object spline, Vector2D direction) => ((BezierSpline) spline).StartDirection = direction;
        /// <summary>
        /// Runs ResourceStrings.xhr; the static constructor calls it once before any other member
        /// of this class runs.
        /// </summary>
        internal static void InitializeResources() => ResourceStrings.xhr();
    }
}
