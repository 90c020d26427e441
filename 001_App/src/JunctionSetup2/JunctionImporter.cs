/*
 * Builds one fixed signalled junction into the model passed in. It reaches the project details,
 * intergreen settings, phase controller and lane geometry through casts on that single object.
 * Settings and phases come first, because the lanes and crossings created afterwards are tied to
 * those phases. Turn paths link lanes that already exist. A background image is then attached and
 * calibrated. Every coordinate, direction and setting is a literal, so each call produces the same
 * junction: seven phases, eight lanes, three crossings and six turn paths.
 */
using System.Drawing;
using App.Drawing2;
using Controllers;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using Geometry9;
using PedestrianCrossings;
using ProjectInfo;
using quickGreen.JunctionModelGeometry.TrafficGeometry;
using quickGreen.SettingsAndDefaults;
using Resources3;
using SegmentEditing;
using Signals3;
using Splines;
using Traffic.Settings2;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;
namespace JunctionSetup2
{
    /// <summary>
    /// Holds only a static builder and keeps no state between calls.
    /// </summary>
    public class JunctionImporter
    {
        /// <summary>
        /// Each cast below is a direct cast, so an argument of the wrong type, or a member that
        /// returns another type, throws InvalidCastException. Any objects built before that point
        /// stay in the model.
        /// </summary>
        public static void BuildJunction( object JunctionModel )
        {
            SignalPhase Phase1, Phase2, Phase3, Phase4, Phase5, Phase6, Phase7;
            SignalLane Lane1, Lane2, Lane3, Lane4, Lane5, Lane6, Lane7, Lane8;
            PedCrossing Crossing1, Crossing2, Crossing3;
            TurnPath Turn;
            BezierSpline TurnGeometry;

            // All later objects are reached through this one analyzer, so the method needs nothing
            // else from the caller.
            ConflictAnalyzer Junction = (ConflictAnalyzer)JunctionModel;

            // The text fields come from resource IDs rather than literals. Their content depends
            // on the loaded resources.
            ProjectSettings Project = (ProjectSettings)Junction.GetSignalPlan();
            Project.ProjectName = ResourceStrings.GetString(98588);
            Project.ProjectTitle = ResourceStrings.GetString(98602);
            Project.Notes = "";
            Project.Location = "";
            Project.UserName = ResourceStrings.GetString(97466);
            Project.OrganisationName = ResourceStrings.GetString(97496);
            Project.Address = ResourceStrings.GetString(98026);

            // These defaults are set before any lane, crossing or turn path is created below. The
            // lane width of 3 and the crossing values of 1.2 and 2 passed later match the defaults
            // set here.
            IntergreenSettings Settings = (IntergreenSettings)Junction.JunctionSettings;
            Settings.AdvancedCycleStopLineUsagePolicy = eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            Settings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
            Settings.TurningMovementThreshold = 0;
            Settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            Settings.DefaultLaneWidthForNewLanes = 3.0d;
            Settings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
            Settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            Settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

            // The phases are made before any lane or crossing, because `SetControllingPhase` needs
            // the phase objects.
            PhaseController Controller = (PhaseController)Junction.Controller;

            // Phases 1 to 4 are full-green and carry traffic lanes. Phases 5 to 7 are pedestrian
            // and carry the three crossings.
            Phase1 = Controller.Phases.GetOrCreateStop(1);
            Phase1.PhaseType = SignalPhase.ePhaseType.FullGreen;

            Phase2 = Controller.Phases.GetOrCreateStop(2);
            Phase2.PhaseType = SignalPhase.ePhaseType.FullGreen;

            Phase3 = Controller.Phases.GetOrCreateStop(3);
            Phase3.PhaseType = SignalPhase.ePhaseType.FullGreen;

            Phase4 = Controller.Phases.GetOrCreateStop(4);
            Phase4.PhaseType = SignalPhase.ePhaseType.FullGreen;

            Phase5 = Controller.Phases.GetOrCreateStop(5);
            Phase5.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            Phase6 = Controller.Phases.GetOrCreateStop(6);
            Phase6.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            Phase7 = Controller.Phases.GetOrCreateStop(7);
            Phase7.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            // Each lane takes a number, two points and a width. The lane numbers are the ones the
            // turn paths and phases refer to through the `LaneN` variables.
            SignalController Geometry = (SignalController)Junction.JunctionGeometry;

            // Lanes 3 and 4 share Phase3. Phases 1, 2 and 4 each control exactly one lane.
            Lane1 = Geometry.Lanes.InsertLane(1, new PointD(55.569896697998, 76.7689437866211), new PointD(64.449779510498, 70.0148849487305), (double)3);
            Lane1.HasAdvancedCycleStopline = false;
            Lane1.SetControllingPhase(Phase1, null);

            Lane2 = Geometry.Lanes.InsertLane(2, new PointD(72.795783996582, 35.9400253295898), new PointD(80.7038345336914, 38.9551429748535), (double)3);
            Lane2.HasAdvancedCycleStopline = false;
            Lane2.SetControllingPhase(Phase4, null);

            Lane3 = Geometry.Lanes.InsertLane(3, new PointD(69.2781600952148, 35.2221450805664), new PointD(76.3247604370117, 44.4828567504883), (double)3);
            Lane3.HasAdvancedCycleStopline = false;
            Lane3.SetControllingPhase(Phase3, null);

            Lane4 = Geometry.Lanes.InsertLane(4, new PointD(66.8373413085938, 36.8732833862305), new PointD(73.8839416503906, 46.4211502075195), (double)3);
            Lane4.HasAdvancedCycleStopline = false;
            Lane4.SetControllingPhase(Phase3, null);

            Lane5 = Geometry.Lanes.InsertLane(5, new PointD(108.115715026855, 44.6982231140137), new PointD(98.4356002807617, 52.0206489562988), (double)3);
            Lane5.HasAdvancedCycleStopline = false;
            Lane5.SetControllingPhase(Phase2, null);

            Lane6 = Geometry.Lanes.InsertLane(6, new PointD(109.320915222168, 35.2958183288574), new PointD(117.261413574219, 29.0754852294922), (double)3);
            Lane6.HasAdvancedCycleStopline = false;
            // Lanes 6, 7 and 8 get no controlling phase. They appear only as the end lane of a
            // turn path, never as a start.
            Lane6.SetControllingPhase(null, null);

            Lane7 = Geometry.Lanes.InsertLane(7, new PointD(63.6790809631348, 78.8555297851563), new PointD(53.6022491455078, 86.6692504882813), (double)3);
            Lane7.HasAdvancedCycleStopline = false;
            Lane7.SetControllingPhase(null, null);

            Lane8 = Geometry.Lanes.InsertLane(8, new PointD(61.7566604614258, 76.3129730224609), new PointD(52.1759338378906, 83.8166122436523), (double)3);
            Lane8.HasAdvancedCycleStopline = false;
            Lane8.SetControllingPhase(null, null);

            // The crossing passes `ToFurthestEdge` explicitly, unlike the `ToCentreLine` default
            // set above. Its walk speed of 1.2 and extra clearance of 2 equal the defaults.
            Crossing1 = Geometry.PedCrossings.Create(1, new LineSegment(78.9528579711914, 45.4508094787598, 74.0040435791016, 49.2775421142578), new LineSegment(81.1978530883789, 48.4098968505859, 75.2286682128906, 53.0019111633301), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            // The stored distance is set to 0 and the crossing is marked as computed, so it works
            // its distance out from its geometry; the stored 0 is used only if that is switched off.
            Crossing1.SetCachedDistance(0.0d);
            Crossing1.SetDistanceComputed(true);
            Crossing1.SetControllingPhase(Phase5);

            // Same cached-distance setup as the first crossing. Note that crossing 2 is controlled
            // by Phase7 and crossing 3 by Phase6, not in number order.
            Crossing2 = Geometry.PedCrossings.Create(2, new LineSegment(83.8472137451172, 37.7037544250488, 82.5717468261719, 42.8059577941895), new LineSegment(87.316650390625, 38.6220893859863, 85.9391479492188, 43.6222534179688), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            Crossing2.SetCachedDistance(0.0d);
            Crossing2.SetDistanceComputed(true);
            Crossing2.SetControllingPhase(Phase7);

            Crossing3 = Geometry.PedCrossings.Create(3, new LineSegment(97.9283905029297, 54.6929893493652, 90.734748840332, 45.5609703063965), new LineSegment(95.0204849243164, 56.8867950439453, 87.9288864135742, 47.7547721862793), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            Crossing3.SetCachedDistance(0.0d);
            Crossing3.SetDistanceComputed(true);
            Crossing3.SetControllingPhase(Phase6);

            // Each direction vector runs along its lane, scaled up. Lane1 runs from (55.57, 76.77)
            // to (64.45, 70.01), a change of (8.88, −6.75). 11.256 / 8.88 ≈ 1.268, and −6.75 ×
            // 1.268 ≈ −8.56, which gives the start direction shown. The end direction follows
            // Lane6 the same way.
            Turn = Geometry.Lanes.GetOrCreateTurnPath(Lane1, Lane6);
            Turn.SetMovementIndex(0);
            Turn.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            TurnGeometry = (BezierSpline)Turn.GetTurnGeometry();
            TurnGeometry.StartDirection = new Vector2D(11.2561671550481, -8.56146605305518);
            TurnGeometry.EndDirection = new Vector2D(11.1328980058519, -8.72115714749474);

            // `InsertAt(1, ...)` adds one interior point to the curve. Four of the six turn paths
            // get one; the turns from Lane1 and from Lane5 to Lane7 keep only their end points.
            Turn = Geometry.Lanes.GetOrCreateTurnPath(Lane4, Lane8);
            Turn.SetMovementIndex(0);
            Turn.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            TurnGeometry = (BezierSpline)Turn.GetTurnGeometry();
            TurnGeometry.InsertAt(1, new PointD(77.6321334838867, 61.7397880554199));
            TurnGeometry.StartDirection = new Vector2D(8.39785006627738, 11.3787571493694);
            TurnGeometry.EndDirection = new Vector2D(-11.1337985504584, 8.72000744482541);

            Turn = Geometry.Lanes.GetOrCreateTurnPath(Lane3, Lane7);
            Turn.SetMovementIndex(0);
            Turn.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            TurnGeometry = (BezierSpline)Turn.GetTurnGeometry();
            TurnGeometry.InsertAt(1, new PointD(81.2289199829102, 62.2979125976563));
            TurnGeometry.StartDirection = new Vector2D(8.56368489540672, 11.2544791533053);
            TurnGeometry.EndDirection = new Vector2D(-11.175913972718, 8.66596485536416);

            // Lane5 starts two turn paths, so its start direction is repeated here and in the next
            // turn path. Likewise both turns into Lane7 share the same end direction.
            Turn = Geometry.Lanes.GetOrCreateTurnPath(Lane5, Lane7);
            Turn.SetMovementIndex(0);
            Turn.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            TurnGeometry = (BezierSpline)Turn.GetTurnGeometry();
            TurnGeometry.StartDirection = new Vector2D(-11.2787482166311, 8.53169611893438);
            TurnGeometry.EndDirection = new Vector2D(-11.175913972718, 8.66596485536416);

            Turn = Geometry.Lanes.GetOrCreateTurnPath(Lane5, Lane8);
            Turn.SetMovementIndex(0);
            Turn.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            TurnGeometry = (BezierSpline)Turn.GetTurnGeometry();
            TurnGeometry.InsertAt(1, new PointD(76.7019348144531, 67.6310729980469));
            TurnGeometry.StartDirection = new Vector2D(-11.2787482166311, 8.53169611893438);
            TurnGeometry.EndDirection = new Vector2D(-11.1337985504584, 8.72000744482541);

            Turn = Geometry.Lanes.GetOrCreateTurnPath(Lane2, Lane6);
            Turn.SetMovementIndex(0);
            Turn.TurningMovementIntergreenAdjustmentPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            TurnGeometry = (BezierSpline)Turn.GetTurnGeometry();
            TurnGeometry.InsertAt(1, new PointD(95.7400970458984, 41.0892677307129));
            TurnGeometry.StartDirection = new Vector2D(13.2142470508225, 5.03822140043782);
            TurnGeometry.EndDirection = new Vector2D(11.1328980058519, -8.72115714749474);

            // `new Bitmap(string)` loads the image from the file named by the resource string. A
            // missing or unreadable file throws before any diagram is created.
            Bitmap BackgroundImage = new Bitmap(ResourceStrings.GetString(98654));
            ImageElement Diagram = (ImageElement)Junction.CreateDiagram(BackgroundImage);
            // The segment and fraction are both set before `CalibrationPerformed` is switched on.
            SegmentEditor Calibration = (SegmentEditor)Diagram.GetCalibrator();
            Calibration.SetFraction(113d);
            Calibration.SetSegment(new LineSegment(312.412750244141, 963.159912109375, 1262.35717773438, 838.734497070313));
            Calibration.CalibrationPerformed = true;
            // Translation, scale, rotation and opacity position and blend the image over the
            // junction. Rotation is set to 0 explicitly rather than left to whatever the diagram
            // starts with.
            Diagram.SetTranslation(new PointD(19.2812808520165, 11.827821665851));
            Diagram.Scale = 0.772760390665687;
            Diagram.Rotation = 0d;
            Diagram.Opacity = 0.7;
        }
    }
}
