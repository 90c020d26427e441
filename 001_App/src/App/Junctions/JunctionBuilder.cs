/*
 * Fills a signal-conflict model with one fixed junction, taking an already-built ConflictAnalyzer
 * and writing into the objects it exposes. It sets project text from resource strings, then the
 * intergreen defaults, then eight phases, six lanes, three pedestrian crossings and six turn
 * paths. Last, it loads a background image and places it under the model. The order matters:
 * phases are created before lanes and crossings take them as controllers, and lanes exist before
 * the turn paths that join them. Nothing is returned; every result lives in the analyzer passed
 * in.
 */
using System.Drawing;
using App.Drawing2;
using App.Routing;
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
using Traffic.Settings2;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace App.Junctions
{
    /// <summary>
    /// Holds only static members, so callers use BuildJunction directly and never need an instance.
    /// </summary>
    public class JunctionBuilder
    {
        /// <summary>
        /// The runtime runs this before the first static member is used, so ResourceStrings is
        /// ready before BuildJunction makes its first LoadText call.
        /// </summary>
        static JunctionBuilder()
        {
            ResourceStrings.Initialize();
        }

        /// <summary>
        /// The parameter is typed object but must be a ConflictAnalyzer. Any other type makes the
        /// cast below throw InvalidCastException before anything is written.
        /// </summary>
        public static void BuildJunction(object junction)
        {
            ConflictAnalyzer analyzer = (ConflictAnalyzer)junction;

            // Each text field is read from the resource table by numeric id through LoadText,
            // which returns whatever string is stored under that id.
            ProjectSettings project = analyzer.GetSignalPlan();
            project.ProjectName = LoadText(98962);
            project.ProjectTitle = LoadText(98976);
            project.Notes = LoadText(99024);
            project.Location = LoadText(99250);
            project.UserName = LoadText(97466);
            project.OrganisationName = LoadText(97496);
            project.Address = LoadText(98026);

            // The width of 3.0 set here for new lanes, and the walk speed of 1.2 and clearance of
            // 2 for new crossings, are the same values passed explicitly to InsertLane and Create
            // below. The crossings, however, pass ToFurthestEdge rather than the ToCentreLine
            // default set here.
            IntergreenSettings settings = analyzer.JunctionSettings;
            settings.AdvancedCycleStopLineUsagePolicy = quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            settings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
            settings.TurningMovementThreshold = 0;
            settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            settings.DefaultLaneWidthForNewLanes = 3.0;
            settings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
            settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

            // Phases 1 to 4 are set to FullGreen and 5 to 8 to Pedestrian. Only the ones held in
            // locals are handed to lanes and crossings later: 1, 3 and 4 to lanes, and 5, 7 and 8
            // to crossings.
            StopCollection phases = analyzer.Controller.Phases;
            SignalPhase phase1 = phases.GetOrCreateStop(1);
            phase1.PhaseType = SignalPhase.ePhaseType.FullGreen;
            phases.GetOrCreateStop(2).PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase3 = phases.GetOrCreateStop(3);
            phase3.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase4 = phases.GetOrCreateStop(4);
            phase4.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase5 = phases.GetOrCreateStop(5);
            phase5.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            phases.GetOrCreateStop(6).PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase7 = phases.GetOrCreateStop(7);
            phase7.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase8 = phases.GetOrCreateStop(8);
            phase8.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            SignalController geometry = analyzer.JunctionGeometry;
            LaneCollection lanes = geometry.Lanes;

            // Each lane gets an id, two points and a width of 3.0. Lanes 1 to 3 are controlled by
            // phases 3, 4 and 1.
            SignalLane lane1 = lanes.InsertLane(1, new PointD(66.9932403564453, 45.680118560791), new PointD(78.4757385253906, 47.8965301513672), 3.0);
            lane1.HasAdvancedCycleStopline = false;
            lane1.SetControllingPhase(phase3, null);

            SignalLane lane2 = lanes.InsertLane(2, new PointD(124.225730895996, 59.577465057373), new PointD(114.091621398926, 58.5550231933594), 3.0);
            lane2.HasAdvancedCycleStopline = false;
            lane2.SetControllingPhase(phase4, null);

            SignalLane lane3 = lanes.InsertLane(3, new PointD(85.5842971801758, 81.98193359375), new PointD(89.3702774047852, 71.4547233581543), 3.0);
            lane3.HasAdvancedCycleStopline = false;
            lane3.SetControllingPhase(phase1, null);

            SignalLane lane4 = lanes.InsertLane(4, new PointD(130.684844970703, 54.1466293334961), new PointD(142.684844970703, 55.2180252075195), 3.0);
            lane4.HasAdvancedCycleStopline = false;
            // Lanes 4 to 6 get no controlling phase. Below, they appear only as the destination
            // argument of GetOrCreateTurnPath.
            lane4.SetControllingPhase(null, null);

            SignalLane lane5 = lanes.InsertLane(5, new PointD(83.5435333251953, 54.4527435302734), new PointD(73.7585372924805, 51.8507919311523), 3.0);
            lane5.HasAdvancedCycleStopline = false;
            lane5.SetControllingPhase(null, null);

            SignalLane lane6 = lanes.InsertLane(6, new PointD(91.1453323364258, 75.6765213012695), new PointD(87.3805389404297, 85.5231323242188), 3.0);
            lane6.HasAdvancedCycleStopline = false;
            lane6.SetControllingPhase(null, null);

            PedCrossingCollection crossings = geometry.PedCrossings;

            // Each crossing is given by two line segments, a walk speed of 1.2 and a clearance of
            // 2.
            PedCrossing crossing1 = crossings.Create(1, new LineSegment(86.0060882568359, 47.2482643127441, 84.7497482299805, 57.5528335571289), new LineSegment(88.0365524291992, 47.4386177062988, 86.9324951171875, 58.5046081542969), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            // The stored distance is set to zero and the crossing is marked as computed, so it works
            // its distance out from its geometry.
            crossing1.SetCachedDistance(0.0);
            crossing1.SetDistanceComputed(true);
            // Crossings 1, 2 and 3 are controlled by phases 7, 8 and 5.
            crossing1.SetControllingPhase(phase7);

            PedCrossing crossing2 = crossings.Create(2, new LineSegment(111.000587463379, 48.7618675231934, 110.010726928711, 60.5317192077637), new LineSegment(113.457595825195, 48.9980659484863, 112.353530883789, 60.3499183654785), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing2.SetCachedDistance(0.0);
            crossing2.SetDistanceComputed(true);
            crossing2.SetControllingPhase(phase8);

            PedCrossing crossing3 = crossings.Create(3, new LineSegment(96.9860687255859, 69.215202331543, 88.8008041381836, 66.842155456543), new LineSegment(95.9708633422852, 71.0045471191406, 88.0901641845703, 68.9360504150391), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing3.SetCachedDistance(0.0);
            crossing3.SetDistanceComputed(true);
            crossing3.SetControllingPhase(phase5);

            // Each turn path joins a source lane to a destination lane. Every path here gets
            // movement index 0 and the same adjustment policy.
            TurnPath turn1 = lanes.GetOrCreateTurnPath(lane1, lane4);
            turn1.SetMovementIndex(0);
            turn1.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // Start directions are shared by paths leaving the same lane, and end directions by
            // paths entering the same lane. Each vector points along its lane from the lane's
            // first point to its second and has a length of about 14.14. For lane 1 the delta is
            // (11.48, 2.22), a ratio of 0.193, which matches 2.68 / 13.886.
            turn1.GetTurnGeometry().StartDirection = new Vector2D(13.8858173484795, 2.68031277366366);
            turn1.GetTurnGeometry().EndDirection = new Vector2D(14.0861037146796, 1.25764945008116);

            TurnPath turn2 = lanes.GetOrCreateTurnPath(lane1, lane6);
            turn2.SetMovementIndex(0);
            turn2.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // Intermediate points are inserted at index 1 and then at index 2, in that order. Turn
            // paths 1 and 3 get none, and turn paths 4 to 6 get one each.
            turn2.GetTurnGeometry().InsertAt(1, new PointD(89.2863464355469, 52.0768775939941));
            turn2.GetTurnGeometry().InsertAt(2, new PointD(98.9948806762695, 56.5892944335938));
            turn2.GetTurnGeometry().StartDirection = new Vector2D(13.8858173484795, 2.68031277366366);
            turn2.GetTurnGeometry().EndDirection = new Vector2D(-5.05058431885913, 13.2095267908466);

            TurnPath turn3 = lanes.GetOrCreateTurnPath(lane2, lane5);
            turn3.SetMovementIndex(0);
            turn3.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turn3.GetTurnGeometry().StartDirection = new Vector2D(-14.0707039357461, -1.41960936619126);
            turn3.GetTurnGeometry().EndDirection = new Vector2D(-13.6671887158612, -3.6342747013724);

            TurnPath turn4 = lanes.GetOrCreateTurnPath(lane2, lane6);
            turn4.SetMovementIndex(0);
            turn4.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turn4.GetTurnGeometry().InsertAt(1, new PointD(104.806327819824, 59.4608345031738));
            turn4.GetTurnGeometry().StartDirection = new Vector2D(-14.0707039357461, -1.41960936619126);
            turn4.GetTurnGeometry().EndDirection = new Vector2D(-5.05058431885913, 13.2095267908466);

            TurnPath turn5 = lanes.GetOrCreateTurnPath(lane3, lane5);
            turn5.SetMovementIndex(0);
            turn5.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turn5.GetTurnGeometry().InsertAt(1, new PointD(91.884407043457, 59.5975761413574));
            turn5.GetTurnGeometry().StartDirection = new Vector2D(4.78594657062835, -13.3076938431529);
            turn5.GetTurnGeometry().EndDirection = new Vector2D(-13.6671887158612, -3.6342747013724);

            TurnPath turn6 = lanes.GetOrCreateTurnPath(lane3, lane4);
            turn6.SetMovementIndex(0);
            turn6.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            turn6.GetTurnGeometry().InsertAt(1, new PointD(104.669593811035, 54.6065673828125));
            turn6.GetTurnGeometry().StartDirection = new Vector2D(4.78594657062835, -13.3076938431529);
            turn6.GetTurnGeometry().EndDirection = new Vector2D(14.0861037146796, 1.25764945008116);

            // Bitmap(string) loads an image from the file path read from the resources. It throws
            // if that path cannot be opened, and by that point the model has already been filled.
            Bitmap background = new Bitmap(LoadText(99272));
            ImageElement overlay = analyzer.CreateDiagram(background);
            SegmentEditor calibrator = overlay.GetCalibrator();
            // The segment is in image coordinates and spans about 900.7 units (dx 875.2, dy
            // 213.0). Together with the fraction of 52.0, it defines the calibration that is
            // flagged as performed on the next lines.
            calibrator.SetFraction(52.0);
            calibrator.SetSegment(new LineSegment(654.314392089844, 409.336090087891, 1529.47180175781, 622.322387695313));
            calibrator.CalibrationPerformed = true;
            // The placement is then fixed directly: a translation, a scale of about 0.577, no
            // rotation and an opacity of 0.7.
            overlay.SetTranslation(new PointD(44.3594680254388, 26.0154860120606));
            overlay.Scale = 0.577327603378382;
            overlay.Rotation = 0.0;
            overlay.Opacity = 0.7;
        }

        private static string LoadText(int id)
        {
            // The cast assumes GetString returns a string. A null result passes through as null,
            // and any other type throws InvalidCastException.
            return (string)ResourceStrings.GetString(id);
        }
    }
}
