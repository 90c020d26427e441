/*
 * Fills a junction model with a fixed sample layout in one static call. The steps run in
 * dependency order: project details and junction-wide settings first, then eight signal phases,
 * then nine lanes and three pedestrian crossings that are bound to those phases, then six turn
 * paths between lanes that already exist, and last a calibrated background image. Every coordinate
 * and setting is a literal, and the project text and image path are looked up by numeric resource
 * id.
 */
using System;
using System.Drawing;
using App.Drawing2;
using Bootstrap;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using JunctionLanes;
using PedestrianCrossings;
using ProjectInfo;
using Resources3;
using SegmentEditing;
using Signals3;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace JunctionSetup3
{
    /// <summary>
    /// Builds a sample signalised junction with phases, lanes, pedestrian crossings, turning movements and a background image.
    /// </summary>
    public class JunctionBuilder
    {
        /// <summary>
        /// The runtime runs this once, before the first static or instance member of the class is
        /// used, so resource strings are ready before ConfigureJunction makes its first lookup.
        /// </summary>
        static JunctionBuilder()
        {
            ResourceStrings.Initialize();
        }

        /// <summary>
        /// ConfigureJunction is static, so it never runs this constructor; the InitGuard call
        /// happens only when an instance is created.
        /// </summary>
        public JunctionBuilder()
        {
            InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// Fills the given junction model with the sample layout.
        /// </summary>
        /// <param name="target"></param>
        public static void ConfigureJunction(Object target)
        {
            // The target must be a ConflictAnalyzer: any other type throws InvalidCastException
            // here, and null passes the cast but fails on the first member call below.
            ConflictAnalyzer Junction = (ConflictAnalyzer)target;

            //Project details
            ProjectSettings Project = (ProjectSettings)Junction.GetSignalPlan();
            // Each project field except Notes is read from resources by id, so the text shown
            // depends on the loaded resource strings; Notes is a fixed literal.
            Project.ProjectName = ResourceStrings.GetString(97752);
            Project.ProjectTitle = ResourceStrings.GetString(97794);
            Project.Notes = "Your notes";
            Project.Location = ResourceStrings.GetString(97444);
            Project.UserName = ResourceStrings.GetString(97466);
            Project.OrganisationName = ResourceStrings.GetString(97496);
            Project.Address = ResourceStrings.GetString(97530);

            //Junction settings
            Junction.JunctionSettings.AdvancedCycleStopLineUsagePolicy = quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            Junction.JunctionSettings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
            Junction.JunctionSettings.TurningMovementThreshold = 0;
            Junction.JunctionSettings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // These defaults cover lanes and crossings created later. The lanes below pass width
            // 3.0, and the crossings pass 1.2 and 2, which match these defaults. The crossings do
            // not take the ToCentreLine default, though: each one passes ToFurthestEdge.
            Junction.JunctionSettings.DefaultLaneWidthForNewLanes = 3.0;
            Junction.JunctionSettings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
            Junction.JunctionSettings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            Junction.JunctionSettings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

            //Signal phases
            SignalPhase Phase1 = Junction.Controller.Phases.GetOrCreateStop(1);
            // Phases are created before any lane or crossing, because those objects take the phase
            // references in SetControllingPhase. Phases 1 to 3 are full green, 4 is an indicative
            // arrow, 5 is a filter arrow, and 6 to 8 are pedestrian phases, one for each crossing.
            Phase1.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase Phase2 = Junction.Controller.Phases.GetOrCreateStop(2);
            Phase2.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase Phase3 = Junction.Controller.Phases.GetOrCreateStop(3);
            Phase3.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase Phase4 = Junction.Controller.Phases.GetOrCreateStop(4);
            Phase4.PhaseType = SignalPhase.ePhaseType.IndicativeArrow;
            SignalPhase Phase5 = Junction.Controller.Phases.GetOrCreateStop(5);
            Phase5.PhaseType = SignalPhase.ePhaseType.FilterArrow;
            SignalPhase Phase6 = Junction.Controller.Phases.GetOrCreateStop(6);
            Phase6.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase Phase7 = Junction.Controller.Phases.GetOrCreateStop(7);
            Phase7.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase Phase8 = Junction.Controller.Phases.GetOrCreateStop(8);
            Phase8.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            //Lanes
            LaneCollection Lanes = Junction.JunctionGeometry.Lanes;

            // Each lane gets a number, two points and a width of 3.0. The number is not used
            // again, because later steps refer to the SignalLane variables.
            SignalLane Lane1 = (SignalLane)Lanes.InsertLane(1, new PointD(-1.55008944869041, 28.4952182769775), new PointD(13.5284200012684, 35.1463527679443), 3.0);
            Lane1.HasAdvancedCycleStopline = false;
            Lane1.SetControllingPhase(Phase2, null);

            SignalLane Lane2 = (SignalLane)Lanes.InsertLane(2, new PointD(-4.98721438646317, 31.8230419158936), new PointD(11.3419396281242, 39.4231147766113), 3.0);
            Lane2.HasAdvancedCycleStopline = false;
            Lane2.SetControllingPhase(Phase2, null);

            SignalLane Lane3 = (SignalLane)Lanes.InsertLane(3, new PointD(52.1576156616211, 21.8178844451904), new PointD(43.0890655517578, 36.8256168365479), 3.0);
            Lane3.HasAdvancedCycleStopline = false;
            // Lane 3 is one of two lanes given a second, arrow phase: here filter-arrow phase 5,
            // and for lane 6 indicative-arrow phase 4. Every other lane passes null as the second
            // argument.
            Lane3.SetControllingPhase(Phase3, Phase5);

            SignalLane Lane4 = (SignalLane)Lanes.InsertLane(4, new PointD(49.5601196289063, 19.9069194793701), new PointD(40.0105590820313, 34.7222442626953), 3.0);
            Lane4.HasAdvancedCycleStopline = false;
            Lane4.SetControllingPhase(Phase3, null);

            SignalLane Lane5 = (SignalLane)Lanes.InsertLane(5, new PointD(61.0083274841309, 75.8841934204102), new PointD(45.7827644348145, 67.322093963623), 3.0);
            Lane5.HasAdvancedCycleStopline = false;
            Lane5.SetControllingPhase(Phase1, null);

            SignalLane Lane6 = (SignalLane)Lanes.InsertLane(6, new PointD(63.5096168518066, 73.2867050170898), new PointD(47.5144233703613, 64.3397827148438), 3.0);
            Lane6.HasAdvancedCycleStopline = false;
            Lane6.SetControllingPhase(Phase1, Phase4);

            SignalLane Lane7 = (SignalLane)Lanes.InsertLane(7, new PointD(36.3802623748779, 28.5521240234375), new PointD(43.7624931335449, 18.3545627593994), 3.0);
            Lane7.HasAdvancedCycleStopline = false;
            // Lanes 7, 8 and 9 get no controlling phase. In the turn paths below they appear only
            // as the destination of a movement, never as its source.
            Lane7.SetControllingPhase(null, null);

            SignalLane Lane8 = (SignalLane)Lanes.InsertLane(8, new PointD(54.2740859985352, 60.1068382263184), new PointD(68.5829696655273, 68.7651443481445), 3.0);
            Lane8.HasAdvancedCycleStopline = false;
            Lane8.SetControllingPhase(null, null);

            SignalLane Lane9 = (SignalLane)Lanes.InsertLane(9, new PointD(6.07617831230164, 44.5218925476074), new PointD(-8.57216811180115, 36.8256187438965), 3.0);
            Lane9.HasAdvancedCycleStopline = false;
            Lane9.SetControllingPhase(null, null);

            //Pedestrian crossings
            {
                // Each crossing is created with two line segments, walk speed 1.2, additional
                // clearance 2 and the ToFurthestEdge measurement method, then bound to its own
                // pedestrian phase.
                PedCrossing PedCrossing1 = (PedCrossing)Junction.JunctionGeometry.PedCrossings.Create(1, new LineSegment(26.0241470336914, 33.5044059753418, 44.688720703125, 45.267765045166), new LineSegment(29.8478336334229, 31.0774459838867, 44.256477355957, 40.2859497070313), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
                // The stored distance is set to 0 and the crossing is marked as computed, so it works
                // its distance out from its geometry; the stored 0 is used only if that is switched off.
                PedCrossing1.SetCachedDistance(0.0);
                PedCrossing1.SetDistanceComputed(true);
                PedCrossing1.SetControllingPhase(Phase6);

                PedCrossing PedCrossing2 = (PedCrossing)Junction.JunctionGeometry.PedCrossings.Create(2, new LineSegment(46.7392158508301, 49.716854095459, 42.9893417358398, 56.2883949279785), new LineSegment(48.3107566833496, 51.752498626709, 45.0965766906738, 57.5204963684082), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
                PedCrossing2.SetCachedDistance(0.0);
                PedCrossing2.SetDistanceComputed(true);
                // Crossing 2 is bound to phase 7 and crossing 3 to phase 8, so no two crossings
                // share a pedestrian phase.
                PedCrossing2.SetControllingPhase(Phase7);

                PedCrossing PedCrossing3 = (PedCrossing)Junction.JunctionGeometry.PedCrossings.Create(3, new LineSegment(44.4889793395996, 60.5706100463867, 41.0911445617676, 66.6131362915039), new LineSegment(46.7307395935059, 61.7698440551758, 43.4128570556641, 67.8923187255859), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
                PedCrossing3.SetCachedDistance(0.0);
                PedCrossing3.SetDistanceComputed(true);
                PedCrossing3.SetControllingPhase(Phase8);
            }

            //Turning movements
            TurnPath PathFrom5To9 = Lanes.GetOrCreateTurnPath(Lane5, Lane9);
            // Each turn path is fetched or created for an ordered pair of lanes, so both lanes
            // must already be inserted. Every path gets movement index 0 and the same
            // threshold-based intergreen policy as the default set in the junction settings.
            PathFrom5To9.SetMovementIndex(0);
            PathFrom5To9.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // Each direction vector has length close to √200 ≈ 14.14 and lies along its lane. For
            // example, lane 5 runs from (61.01, 75.88) to (45.78, 67.32), a change of (−15.23,
            // −8.56), which has slope 0.562. The start direction (−12.33, −6.93) has the same
            // slope, and 12.33² + 6.93² ≈ 200.
            PathFrom5To9.GetTurnGeometry().StartDirection = new Vector2D(-12.3267280436099, -6.93193881528692);
            // This path has no intermediate point and runs straight between the two given
            // directions. The other five paths each insert one point at index 1.
            PathFrom5To9.GetTurnGeometry().EndDirection = new Vector2D(-12.5193441370332, -6.5776912650666);

            TurnPath PathFrom6To7 = Lanes.GetOrCreateTurnPath(Lane6, Lane7);
            PathFrom6To7.SetMovementIndex(0);
            PathFrom6To7.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            PathFrom6To7.GetTurnGeometry().InsertAt(1, new PointD(27.3076763153076, 49.4357261657715));
            PathFrom6To7.GetTurnGeometry().StartDirection = new Vector2D(-12.3425134637114, -6.90379326154133);
            // Paths that end on the same lane share the same end direction. Both paths into lane 7
            // use (8.29, −11.46), which matches lane 7's change of (7.38, −10.20), since both have
            // slope −1.38.
            PathFrom6To7.GetTurnGeometry().EndDirection = new Vector2D(8.2928724968465, -11.4554906377268);

            TurnPath PathFrom2To8 = Lanes.GetOrCreateTurnPath(Lane2, Lane8);
            PathFrom2To8.SetMovementIndex(0);
            PathFrom2To8.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            PathFrom2To8.GetTurnGeometry().InsertAt(1, new PointD(39.6901893615723, 52.5105819702148));
            PathFrom2To8.GetTurnGeometry().StartDirection = new Vector2D(12.8214359844536, 5.96747679480678);
            PathFrom2To8.GetTurnGeometry().EndDirection = new Vector2D(12.0994723251237, 7.32139122391133);

            TurnPath PathFrom1To7 = Lanes.GetOrCreateTurnPath(Lane1, Lane7);
            PathFrom1To7.SetMovementIndex(0);
            PathFrom1To7.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            PathFrom1To7.GetTurnGeometry().InsertAt(1, new PointD(25.5624885559082, 36.3052749633789));
            PathFrom1To7.GetTurnGeometry().StartDirection = new Vector2D(12.9392557589835, 5.70750912426896);
            PathFrom1To7.GetTurnGeometry().EndDirection = new Vector2D(8.2928724968465, -11.4554906377268);

            TurnPath PathFrom4To9 = Lanes.GetOrCreateTurnPath(Lane4, Lane9);
            PathFrom4To9.SetMovementIndex(0);
            PathFrom4To9.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            PathFrom4To9.GetTurnGeometry().InsertAt(1, new PointD(27.0583629608154, 48.7708930969238));
            PathFrom4To9.GetTurnGeometry().StartDirection = new Vector2D(-7.66189464901057, 11.8867729173003);
            // The end direction matches the one on the 5-to-9 path, because both paths end on lane
            // 9.
            PathFrom4To9.GetTurnGeometry().EndDirection = new Vector2D(-12.5193441370332, -6.5776912650666);

            TurnPath PathFrom3To8 = Lanes.GetOrCreateTurnPath(Lane3, Lane8);
            PathFrom3To8.SetMovementIndex(0);
            PathFrom3To8.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            PathFrom3To8.GetTurnGeometry().InsertAt(1, new PointD(43.5129776000977, 49.601936340332));
            PathFrom3To8.GetTurnGeometry().StartDirection = new Vector2D(-7.31393395340045, 12.1039815815002);
            // The end direction (12.10, 7.32) is shared with the 2-to-8 path, which also ends on
            // lane 8.
            PathFrom3To8.GetTurnGeometry().EndDirection = new Vector2D(12.0994723251237, 7.32139122391133);

            //Background image
            Bitmap Background = new Bitmap(ResourceStrings.GetString(97856));
            ImageElement BackgroundImage = (ImageElement)Junction.CreateDiagram(Background);
            // The calibrator's fraction and segment are set directly, and CalibrationPerformed is
            // set to true next to them.
            SegmentEditor Calibrator = (SegmentEditor)BackgroundImage.GetCalibrator();
            Calibrator.SetFraction(108.0);
            Calibrator.SetSegment(new LineSegment(65.1835250854492, 285.993194580078, 543.496337890625, 561.543701171875));
            Calibrator.CalibrationPerformed = true;
            // The translation, scale, rotation and opacity are applied after calibration, and they
            // are set as fixed literals rather than computed from the calibration segment.
            BackgroundImage.SetTranslation(new PointD(-42.0381131339135, -36.2034717205603));
            BackgroundImage.Scale = 1.95649859235298;
            BackgroundImage.Rotation = 0.0;
            BackgroundImage.Opacity = 1.0;
        }
    }
}
