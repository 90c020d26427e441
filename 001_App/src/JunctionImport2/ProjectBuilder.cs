/*
 * Fills a newly created junction model with one fixed default layout: project text looked up by
 * key through Language.GetString, junction-wide default settings, nine signal phases, sixteen
 * lanes, four pedestrian crossings, eleven turn paths and a calibrated background image.
 * Everything is reached through the single Parent argument, treated as a ConflictAnalyzer, which
 * supplies the signal plan, junction settings, controller, geometry collections and diagram
 * factory. The steps run in dependency order: phases come before the lanes and crossings that
 * reference them, and lanes come before the turn paths that join them. The underlay is set up
 * last. Every coordinate, vector and setting is a literal, so each call builds the same layout.
 */
using System.Text;
using quickGreen.SettingsAndDefaults;
using quickGreen.JunctionModelGeometry.TrafficGeometry;
using Components.QuickGreenBitmap;
using System.Drawing;
using TrafficSignals.Conflicts;
using PedestrianCrossings;
using Geometry5;
using Geometry.Vectors;
using App.Drawing2;
using Signals3;
using Geometry10;
using Resources3;

namespace JunctionImport2
{
    /// <summary>
    /// This class provides the default data structure for new junctions
    /// </summary>
    public class ProjectBuilder
    {
        /// <summary>
        /// Parent must be a ConflictAnalyzer. Every step recasts it with `as`, so any other type
        /// gives null and the first member access throws NullReferenceException before anything is
        /// set. Nothing is returned; all results are stored on Parent's own objects.
        /// </summary>
        static public void PopulateJunction( object Parent )
        {
            // add project properties
            (Parent as ConflictAnalyzer).GetSignalPlan().ProjectName = Language.GetString("NewLocalModel");
            (Parent as ConflictAnalyzer).GetSignalPlan().ProjectTitle = Language.GetString("NewLocalModelTitle");
            (Parent as ConflictAnalyzer).GetSignalPlan().Notes = "";
            (Parent as ConflictAnalyzer).GetSignalPlan().Location = "";
            (Parent as ConflictAnalyzer).GetSignalPlan().UserName = Language.GetString("NewLocalModelUserName");
            (Parent as ConflictAnalyzer).GetSignalPlan().OrganisationName = Language.GetString("NewLocalModelOrganisation");
            (Parent as ConflictAnalyzer).GetSignalPlan().Address = Language.GetString("NewLocalModelAddress");

            // Set junction default values
            (Parent as ConflictAnalyzer).JunctionSettings.AdvancedCycleStopLineUsagePolicy = eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            (Parent as ConflictAnalyzer).JunctionSettings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
            (Parent as ConflictAnalyzer).JunctionSettings.TurningMovementThreshold = 0;
            (Parent as ConflictAnalyzer).JunctionSettings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            (Parent as ConflictAnalyzer).JunctionSettings.DefaultLaneWidthForNewLanes = 3.0;
            (Parent as ConflictAnalyzer).JunctionSettings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
            (Parent as ConflictAnalyzer).JunctionSettings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            (Parent as ConflictAnalyzer).JunctionSettings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

            // The controller is read once into a local variable, and all nine phases below are
            // fetched through its Phases collection.
            var TrafficController = (Parent as ConflictAnalyzer).Controller;

            // [1] Set Phases
            var Phase1 = TrafficController.Phases.GetOrCreateStop(1);
            // Phases 1 to 5 become FullGreen and phases 6 to 9 become Pedestrian. Each returned
            // phase is kept in a local variable because the lanes and crossings below must be
            // given these same objects as their controlling phase.
            Phase1.PhaseType = SignalPhase.ePhaseType.FullGreen;
            var Phase2 = TrafficController.Phases.GetOrCreateStop(2);
            Phase2.PhaseType = SignalPhase.ePhaseType.FullGreen;
            var Phase3 = TrafficController.Phases.GetOrCreateStop(3);
            Phase3.PhaseType = SignalPhase.ePhaseType.FullGreen;
            var Phase4 = TrafficController.Phases.GetOrCreateStop(4);
            Phase4.PhaseType = SignalPhase.ePhaseType.FullGreen;
            var Phase5 = TrafficController.Phases.GetOrCreateStop(5);
            Phase5.PhaseType = SignalPhase.ePhaseType.FullGreen;
            var Phase6 = TrafficController.Phases.GetOrCreateStop(6);
            Phase6.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            var Phase7 = TrafficController.Phases.GetOrCreateStop(7);
            Phase7.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            var Phase8 = TrafficController.Phases.GetOrCreateStop(8);
            Phase8.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            var Phase9 = TrafficController.Phases.GetOrCreateStop(9);
            Phase9.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            // [2] Set Lanes
            var ApproachLane1 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(1, new PointD(34.7313804626465, 67.1503677368164), new PointD(33.8004112243652, 54.5716285705566), 3.0);
            // Every lane is inserted with its number, two points and a width of 3.0, the same as
            // DefaultLaneWidthForNewLanes set above. All sixteen lanes have the advanced cycle
            // stop line switched off.
            ApproachLane1.HasAdvancedCycleStopline = false;
            // The second argument is null on every lane. Lanes 1 to 3 go to Phase1, lane 4 to
            // Phase2, lanes 5 and 6 to Phase3, lanes 7 and 8 to Phase4, and lanes 9 and 10 to
            // Phase5.
            ApproachLane1.SetControllingPhase(Phase1, null);

            var ApproachLane2 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(2, new PointD(37.805549621582, 66.6171035766602), new PointD(36.7827033996582, 54.1523742675781), 3.0);
            ApproachLane2.HasAdvancedCycleStopline = false;
            ApproachLane2.SetControllingPhase(Phase1, null);

            var ApproachLane3 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(3, new PointD(40.9062309265137, 66.3690528869629), new PointD(39.8833770751953, 53.9663391113281), 3.0);
            ApproachLane3.HasAdvancedCycleStopline = false;
            ApproachLane3.SetControllingPhase(Phase1, null);

            var ApproachLane4 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(4, new PointD(43.8208618164063, 66.1830139160156), new PointD(42.7232856750488, 53.7182807922363), 3.0);
            ApproachLane4.HasAdvancedCycleStopline = false;
            ApproachLane4.SetControllingPhase(Phase2, null);

            var ApproachLane5 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(5, new PointD(45.0611381530762, 18.9286661148071), new PointD(47.5110511779785, 30.1531219482422), 3.0);
            ApproachLane5.HasAdvancedCycleStopline = false;
            ApproachLane5.SetControllingPhase(Phase3, null);

            var ApproachLane6 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(6, new PointD(42.1464996337891, 19.5488014221191), new PointD(44.6584243774414, 30.8972854614258), 3.0);
            ApproachLane6.HasAdvancedCycleStopline = false;
            ApproachLane6.SetControllingPhase(Phase3, null);

            var ApproachLane7 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(7, new PointD(74.8276519775391, 36.9746131896973), new PointD(62.3943061828613, 39.6411972045898), 3.0);
            ApproachLane7.HasAdvancedCycleStopline = false;
            ApproachLane7.SetControllingPhase(Phase4, null);

            var ApproachLane8 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(8, new PointD(74.4555740356445, 33.7499084472656), new PointD(61.712158203125, 36.4785003662109), 3.0);
            ApproachLane8.HasAdvancedCycleStopline = false;
            ApproachLane8.SetControllingPhase(Phase4, null);

            var ApproachLane9 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(9, new PointD(74.0214691162109, 45.4704742431641), new PointD(65.6810150146484, 53.2221717834473), 3.0);
            ApproachLane9.HasAdvancedCycleStopline = false;
            ApproachLane9.SetControllingPhase(Phase5, null);

            var ApproachLane10 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(10, new PointD(71.0448303222656, 43.7961082458496), new PointD(63.4485397338867, 50.9896812438965), 3.0);
            ApproachLane10.HasAdvancedCycleStopline = false;
            ApproachLane10.SetControllingPhase(Phase5, null);

            var ApproachLane11 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(11, new PointD(32.0419464111328, 22.9741706848145), new PointD(31.6111068725586, 11.2183094024658), 3.0);
            ApproachLane11.HasAdvancedCycleStopline = false;
            // Lanes 11 to 16 get no controlling phase at all. In this method they appear only as
            // the second lane of a turn path, while lanes 1 to 10 appear only as the first lane.
            ApproachLane11.SetControllingPhase(null, null);

            var ApproachLane12 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(12, new PointD(34.9668502807617, 22.9179239273071), new PointD(34.648509979248, 10.9370708465576), 3.0);
            ApproachLane12.HasAdvancedCycleStopline = false;
            ApproachLane12.SetControllingPhase(null, null);

            var ApproachLane13 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(13, new PointD(37.9480018615723, 22.6929306983948), new PointD(37.6296539306641, 10.8245726823807), 3.0);
            ApproachLane13.HasAdvancedCycleStopline = false;
            ApproachLane13.SetControllingPhase(null, null);

            // Lane 14 is the second lane of only one turn path (path 4). Each other lane from 11
            // to 16 ends two turn paths.
            var ApproachLane14 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(14, new PointD(73.2155838012695, 30.1739349365234), new PointD(85.3843231201172, 28.711483001709), 3.0);
            ApproachLane14.HasAdvancedCycleStopline = false;
            ApproachLane14.SetControllingPhase(null, null);

            var ApproachLane15 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(15, new PointD(48.8038902282715, 72.3600387573242), new PointD(47.8668174743652, 83.44091796875), 3.0);
            ApproachLane15.HasAdvancedCycleStopline = false;
            ApproachLane15.SetControllingPhase(null, null);

            var ApproachLane16 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.InsertLane(16, new PointD(51.8975372314453, 72.8100280761719), new PointD(50.7354698181152, 83.4409255981445), 3.0);
            ApproachLane16.HasAdvancedCycleStopline = false;
            ApproachLane16.SetControllingPhase(null, null);

            // [3] Set Ped Crossings
            var NewPedCrossing1 = (Parent as ConflictAnalyzer).JunctionGeometry.PedCrossings.Create(1, new LineSegment(43.9836444854736, 48.1182403564453, 31.790168762207, 49.1389465332031), new LineSegment(44.1878852844238, 51.6385307312012, 31.9433898925781, 52.6592407226563), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            // The stored distance is set to 0 and each crossing is marked as computed, so it works
            // its distance out from its geometry. These two calls go together on all four crossings.
            NewPedCrossing1.SetCachedDistance(0);
            // The explicit arguments to Create repeat the 1.2 and 2 defaults set above. However,
            // all four crossings pass ToFurthestEdge instead of the ToCentreLine default.
            NewPedCrossing1.SetDistanceComputed(true);
            // Crossings 1 to 4 are tied one-to-one to the pedestrian phases 6 to 9, so no two
            // crossings share a phase.
            NewPedCrossing1.SetControllingPhase(Phase6);

            var NewPedCrossing2 = (Parent as ConflictAnalyzer).JunctionGeometry.PedCrossings.Create(2, new LineSegment(54.7486000061035, 32.6085472106934, 56.7893486022949, 42.5575256347656), new LineSegment(58.0139617919922, 31.8942832946777, 60.3608207702637, 41.8942832946777), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            NewPedCrossing2.SetCachedDistance(0);
            NewPedCrossing2.SetDistanceComputed(true);
            NewPedCrossing2.SetControllingPhase(Phase7);

            var NewPedCrossing3 = (Parent as ConflictAnalyzer).JunctionGeometry.PedCrossings.Create(3, new LineSegment(64.9013137817383, 56.2812385559082, 59.5953712463379, 52.3021125793457), new LineSegment(62.7587013244629, 59.1382865905762, 57.3507118225098, 55.1591567993164), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            NewPedCrossing3.SetCachedDistance(0);
            NewPedCrossing3.SetDistanceComputed(true);
            NewPedCrossing3.SetControllingPhase(Phase8);

            var NewPedCrossing4 = (Parent as ConflictAnalyzer).JunctionGeometry.PedCrossings.Create(4, new LineSegment(53.3200721740723, 52.4548301696777, 47.5039367675781, 53.0673866271973), new LineSegment(53.4222717285156, 55.8730850219727, 47.5551223754883, 56.4346199035645), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            NewPedCrossing4.SetCachedDistance(0);
            NewPedCrossing4.SetDistanceComputed(true);
            NewPedCrossing4.SetControllingPhase(Phase9);

            // [4] Turn paths
            var NewTurnPath1 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane1, ApproachLane11);
            // All eleven turn paths get movement index 0. Each path is also given, explicitly, the
            // same intergreen adjustment policy that was set as the junction default above.
            NewTurnPath1.SetMovementIndex(0);
            NewTurnPath1.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // Path 1 gets no intermediate points, only start and end directions. Each direction
            // vector in this method has a length of about 14.14. For example, here (-1.0438,
            // -14.1036) gives 1.0896 + 198.91 ≈ 200.0, and its square root is about 14.14.
            NewTurnPath1.GetTurnGeometry().StartDirection = new Vector2D(-1.04382333289953, -14.1035609989);
            NewTurnPath1.GetTurnGeometry().EndDirection = new Vector2D(-0.517946178420986, -14.13264772632);

            var NewTurnPath2 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane2, ApproachLane12);
            NewTurnPath2.SetMovementIndex(0);
            NewTurnPath2.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // A single intermediate point is inserted at index 1. Paths 2, 3 and 5 to 11 each get
            // exactly one point this way.
            NewTurnPath2.GetTurnGeometry().InsertAt(1, new PointD(35.8962593078613, 41.5716209411621));
            NewTurnPath2.GetTurnGeometry().StartDirection = new Vector2D(-1.15660531628257, -14.0947601661875);
            NewTurnPath2.GetTurnGeometry().EndDirection = new Vector2D(-0.375634632011714, -14.1371460565148);

            var NewTurnPath3 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane3, ApproachLane13);
            NewTurnPath3.SetMovementIndex(0);
            NewTurnPath3.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath3.GetTurnGeometry().InsertAt(1, new PointD(38.904541015625, 41.2297706604004));
            NewTurnPath3.GetTurnGeometry().StartDirection = new Vector2D(-1.1623581667639, -14.0942869096722);
            NewTurnPath3.GetTurnGeometry().EndDirection = new Vector2D(-0.379201644756238, -14.1370508279702);

            var NewTurnPath4 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane4, ApproachLane14);
            NewTurnPath4.SetMovementIndex(0);
            NewTurnPath4.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath4.GetTurnGeometry().InsertAt(1, new PointD(44.100658416748, 38.8368225097656));
            // Path 4 is the only path with two intermediate points. The inserts run in ascending
            // index, so the point at index 2 is placed after the one at index 1. Its end direction
            // (14.041, -1.687) points along +x, unlike the mostly -y ends of paths 1 to 3.
            NewTurnPath4.GetTurnGeometry().InsertAt(2, new PointD(60.5778198242188, 32.9570045471191));
            NewTurnPath4.GetTurnGeometry().StartDirection = new Vector2D(-1.24047921660991, -14.0876261773643);
            NewTurnPath4.GetTurnGeometry().EndDirection = new Vector2D(14.0410979484114, -1.68747397109318);

            // Paths 5 and 6 join their lanes crosswise: lane 6 leads to lane 15 and lane 5 leads
            // to lane 16.
            var NewTurnPath5 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane6, ApproachLane15);
            NewTurnPath5.SetMovementIndex(0);
            NewTurnPath5.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath5.GetTurnGeometry().InsertAt(1, new PointD(48.6130752563477, 48.135139465332));
            NewTurnPath5.GetTurnGeometry().StartDirection = new Vector2D(3.05630993742727, 13.8079314006981);
            NewTurnPath5.GetTurnGeometry().EndDirection = new Vector2D(-1.19169929388896, 14.0918363882407);

            var NewTurnPath6 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane5, ApproachLane16);
            NewTurnPath6.SetMovementIndex(0);
            NewTurnPath6.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath6.GetTurnGeometry().InsertAt(1, new PointD(50.9376525878906, 48.4769897460938));
            NewTurnPath6.GetTurnGeometry().StartDirection = new Vector2D(3.01574319199195, 13.8168481572302);
            NewTurnPath6.GetTurnGeometry().EndDirection = new Vector2D(-1.53672843738086, 14.0583948482658);

            var NewTurnPath7 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane9, ApproachLane16);
            NewTurnPath7.SetMovementIndex(0);
            NewTurnPath7.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath7.GetTurnGeometry().InsertAt(1, new PointD(60.509449005127, 58.8692245483398));
            NewTurnPath7.GetTurnGeometry().StartDirection = new Vector2D(-10.3589348594832, 9.62769279614719);
            // This end direction is identical to path 6's, because both paths end on lane 16. The
            // same pairing holds for paths 8 and 5 on lane 15, path 9 and path 3 on lane 13, and
            // path 11 and path 1 on lane 11.
            NewTurnPath7.GetTurnGeometry().EndDirection = new Vector2D(-1.53672843738086, 14.0583948482658);

            var NewTurnPath8 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane10, ApproachLane15);
            NewTurnPath8.SetMovementIndex(0);
            NewTurnPath8.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath8.GetTurnGeometry().InsertAt(1, new PointD(57.4328002929688, 58.1171531677246));
            NewTurnPath8.GetTurnGeometry().StartDirection = new Vector2D(-10.2684869709135, 9.72410280325031);
            NewTurnPath8.GetTurnGeometry().EndDirection = new Vector2D(-1.19169929388896, 14.0918363882407);

            var NewTurnPath9 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane8, ApproachLane13);
            NewTurnPath9.SetMovementIndex(0);
            NewTurnPath9.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath9.GetTurnGeometry().InsertAt(1, new PointD(41.9811859130859, 37.7429046630859));
            NewTurnPath9.GetTurnGeometry().StartDirection = new Vector2D(-13.828689962914, 2.96096840739656);
            NewTurnPath9.GetTurnGeometry().EndDirection = new Vector2D(-0.379201644756238, -14.1370508279702);

            var NewTurnPath10 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane7, ApproachLane12);
            NewTurnPath10.SetMovementIndex(0);
            NewTurnPath10.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath10.GetTurnGeometry().InsertAt(1, new PointD(39.8617172241211, 39.2470436096191));
            NewTurnPath10.GetTurnGeometry().StartDirection = new Vector2D(-13.8276910685835, 2.96562973275786);
            // Path 10 ends on lane 12 like path 2. Its end direction matches path 2's only down to
            // the last few digits (…011748 against …011714).
            NewTurnPath10.GetTurnGeometry().EndDirection = new Vector2D(-0.375634632011748, -14.1371460565149);

            // Lane 7 is the only first lane with two turn paths: path 10 to lane 12 and path 11 to
            // lane 11. The start directions of the two paths differ only in their last digits.
            var NewTurnPath11 = (Parent as ConflictAnalyzer).JunctionGeometry.Lanes.GetOrCreateTurnPath(ApproachLane7, ApproachLane11);
            NewTurnPath11.SetMovementIndex(0);
            NewTurnPath11.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            NewTurnPath11.GetTurnGeometry().InsertAt(1, new PointD(39.656608581543, 40.546070098877));
            NewTurnPath11.GetTurnGeometry().StartDirection = new Vector2D(-13.8276910685834, 2.96562973275796);
            NewTurnPath11.GetTurnGeometry().EndDirection = new Vector2D(-0.517946178420986, -14.13264772632);

            // [F] Set underlay
            var UnderlayBitmap = new System.Drawing.Bitmap(BitmapStore.NewCoreBitmap);
            // new Bitmap(Image) makes a separate copy of the stored image, so the diagram does not
            // hold BitmapStore's instance. If the result of CreateDiagram is not an ImageElement,
            // the `as` cast gives null and GetCalibrator throws.
            var NewUnderlay = (Parent as ConflictAnalyzer).CreateDiagram(UnderlayBitmap) as ImageElement;
            var UnderlayCalibration = NewUnderlay.GetCalibrator();
            // The fraction is set before the segment. CalibrationPerformed is raised only after
            // both have been set.
            UnderlayCalibration.SetFraction(60.7);
            // The segment is given in the image's own coordinate range, which runs to about 830,
            // far wider than the 10 to 85 range of the lane coordinates.
            UnderlayCalibration.SetSegment(new LineSegment(350.476593017578, 829.328857421875, 297.544342041016, 47.2034645080566));
            // The calibration is marked as performed here even though no measurement happens in
            // this method. It relies only on the two values set just above.
            UnderlayCalibration.CalibrationPerformed = true;
            // The translation places the image in the same coordinate space as the lanes. Combined
            // with the scale on the next line, it sets where and how large the picture sits under
            // the junction.
            NewUnderlay.SetTranslation(new PointD(14.8723630346087, 11.7918204637072));
            // The image scale is set as a literal number and is not derived from the calibration
            // values above.
            NewUnderlay.Scale = 0.774319225574982;
            // The rotation is set to zero, so the image stays aligned with the x and y axes of the
            // lane coordinates.
            NewUnderlay.Rotation = 0;
            // An opacity of 0.7 leaves the image partly transparent beneath the drawn junction.
            NewUnderlay.Opacity = 0.7;
        }
    }
}
