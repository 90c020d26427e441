/*
 * Fills an existing junction model, passed in as a plain object, with one fixed layout: project
 * text, intergreen defaults, six signal phases, ten lanes, two pedestrian crossings, twelve turn
 * paths and a calibrated background picture. Every part is reached through the same
 * ConflictAnalyzer. It supplies the signal plan, settings, controller, geometry and diagram, and
 * each of these is cast to a concrete type and edited in place. The order of steps matters: phases
 * are made before the lanes and crossings that point at them, and lanes are made before the turn
 * paths that join them. Nothing is returned; all of the effect is on the passed object.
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

namespace Junctions
{
    /// <summary>
    /// Holds no state; its single static method does all the work, so it is used without creating
    /// an instance.
    /// </summary>
    public class JunctionBuilder
    {
        /// <summary>
        /// The argument must be a ConflictAnalyzer. Any other type makes the first cast throw
        /// InvalidCastException, and null passes that cast but then fails with
        /// NullReferenceException on the first member call. Every later cast likewise assumes the
        /// analyzer's members have the concrete types named here.
        /// </summary>
        public static void PopulateJunction(object junction)
        {
            ConflictAnalyzer analyzer = (ConflictAnalyzer)junction;

            // Project details
            ProjectSettings project = (ProjectSettings)analyzer.GetSignalPlan();
            // Project text is looked up in the resource table by numeric key rather than written
            // as literals; only Location is assigned directly.
            project.ProjectName = ResourceStrings.xhw(98754);
            project.ProjectTitle = ResourceStrings.xhw(98800);
            project.Notes = ResourceStrings.xhw(98840);
            project.Location = "";
            project.UserName = ResourceStrings.xhw(97466);
            project.OrganisationName = ResourceStrings.xhw(97496);
            project.Address = ResourceStrings.xhw(98026);

            // Junction settings
            eTurningMovementIntergreenAdjustmentPolicy turnPolicy = eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            // These values are written to the analyzer's settings object before any lane, crossing
            // or turn path is added below, so anything those defaults cover is created after them.
            IntergreenSettings settings = (IntergreenSettings)analyzer.JunctionSettings;
            settings.AdvancedCycleStopLineUsagePolicy = eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            settings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
            // A threshold of zero is read together with the policy held in turnPolicy, which is
            // used both as the default here and on each turn path below.
            settings.TurningMovementThreshold = 0;
            settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = turnPolicy;
            // The width 3 matches the width passed to every InsertLane call below.
            settings.DefaultLaneWidthForNewLanes = 3d;
            settings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
            settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            // The crossings below pass the same walk speed 1.2 and clearance 2 explicitly, but
            // choose ToFurthestEdge instead of this default ToCentreLine measurement.
            settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

            // Phases
            StopCollection phases = (StopCollection)((PhaseController)analyzer.Controller).Phases;
            // Phases are fetched by number from 1 to 6. Phases 1 to 4 are made full-green, and
            // phases 5 and 6, which control only the two crossings below, are made pedestrian.
            SignalPhase phase1 = (SignalPhase)phases.GetOrCreateStop(1);
            phase1.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase2 = (SignalPhase)phases.GetOrCreateStop(2);
            phase2.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase3 = (SignalPhase)phases.GetOrCreateStop(3);
            phase3.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase4 = (SignalPhase)phases.GetOrCreateStop(4);
            phase4.PhaseType = SignalPhase.ePhaseType.FullGreen;
            SignalPhase phase5 = (SignalPhase)phases.GetOrCreateStop(5);
            phase5.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            SignalPhase phase6 = (SignalPhase)phases.GetOrCreateStop(6);
            phase6.PhaseType = SignalPhase.ePhaseType.Pedestrian;

            // Lanes
            SignalController geometry = (SignalController)analyzer.JunctionGeometry;
            // Each lane is given by a number, two world points and width 3. The step from its
            // first to its second point is the direction that the turn paths below leave or enter
            // along.
            LaneCollection lanes = geometry.Lanes;

            // For example, lane 1 runs from (12.04, 96.18) to (16.67, 80.15), a step of about
            // (4.63, -16.03). The start direction of its turn paths, (3.93, -13.59), has the same
            // ratio of about -3.46, so those paths leave along the lane.
            SignalLane lane1 = lanes.InsertLane(1, new PointD(12.0407476425171, 96.1792831420898), new PointD(16.6722211837768, 80.1523208618164), 3d);
            lane1.HasAdvancedCycleStopline = false;
            // Lanes 1 to 6 each get a controlling phase: 1 and 2 go with phase 1, 3 and 4 with
            // phase 2, 6 with phase 3 and 5 with phase 4. Lane and phase numbers therefore do not
            // line up one to one.
            lane1.SetControllingPhase(phase1, null);

            SignalLane lane2 = lanes.InsertLane(2, new PointD(15.6466102600098, 94.4302291870117), new PointD(19.8480005264282, 81.0310516357422), 3d);
            lane2.HasAdvancedCycleStopline = false;
            lane2.SetControllingPhase(phase1, null);

            SignalLane lane3 = lanes.InsertLane(3, new PointD(42.4731292724609, 27.2286281585694), new PointD(38.723648071289, 39.6594676971436), 3d);
            lane3.HasAdvancedCycleStopline = false;
            lane3.SetControllingPhase(phase2, null);

            SignalLane lane4 = lanes.InsertLane(4, new PointD(39.8381843566895, 26.365026473999), new PointD(36.1449508666992, 39.0208587646484), 3d);
            lane4.HasAdvancedCycleStopline = false;
            lane4.SetControllingPhase(phase2, null);

            SignalLane lane5 = lanes.InsertLane(5, new PointD(61.4364395141602, 73.2983627319336), new PointD(46.2123413085938, 68.3485260009766), 3d);
            lane5.HasAdvancedCycleStopline = false;
            lane5.SetControllingPhase(phase4, null);

            SignalLane lane6 = lanes.InsertLane(6, new PointD(-2.70025825500488, 48.3893280029297), new PointD(11.2563047409058, 52.4954414367676), 3d);
            lane6.HasAdvancedCycleStopline = false;
            lane6.SetControllingPhase(phase3, null);

            SignalLane lane7 = lanes.InsertLane(7, new PointD(31.2880439758301, 33.7244491577148), new PointD(34.2883415222168, 23.4872856140136), 3d);
            lane7.HasAdvancedCycleStopline = false;
            // Lanes 7 to 10 get no controlling phase; in the turn paths below they appear only as
            // destinations, never as origins.
            lane7.SetControllingPhase(null, null);

            SignalLane lane8 = lanes.InsertLane(8, new PointD(47.5951309204102, 64.7575225830078), new PointD(58.9201507568359, 68.5261459350586), 3d);
            lane8.HasAdvancedCycleStopline = false;
            lane8.SetControllingPhase(null, null);

            SignalLane lane9 = lanes.InsertLane(9, new PointD(25.6583557128906, 82.8131790161133), new PointD(22.1338691711426, 94.2315521240234), 3d);
            lane9.HasAdvancedCycleStopline = false;
            lane9.SetControllingPhase(null, null);

            SignalLane lane10 = lanes.InsertLane(10, new PointD(-1.39700224995613, 53.676643371582), new PointD(-13.4712052047253, 49.6830291748047), 3d);
            lane10.HasAdvancedCycleStopline = false;
            lane10.SetControllingPhase(null, null);

            // Pedestrian crossings
            PedCrossingCollection crossings = (PedCrossingCollection)geometry.PedCrossings;

            // Each crossing is given by two edge segments, then walk speed 1.2, clearance 2 and
            // ToFurthestEdge. Crossing 1 is tied to phase 5 and crossing 2 to phase 6.
            PedCrossing crossing1 = crossings.Create(1,
                new LineSegment(45.2286567687988, 58.3571586608887, 40.9213523864746, 71.0235824584961),
                new LineSegment(47.8357086181641, 60.3398895263672, 44.6906852722168, 70.6817474365234),
                1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            // The stored distance is set to 0 and the crossing is marked as computed, so it works
            // its distance out from its geometry; the stored 0 is used only if that is switched off.
            crossing1.SetCachedDistance(0d);
            crossing1.SetDistanceComputed(true);
            crossing1.SetControllingPhase(phase5);

            PedCrossing crossing2 = crossings.Create(2,
                new LineSegment(40.2376461029053, 42.4953365325928, 25.8115863800049, 38.6846027374268),
                new LineSegment(39.4945697784424, 45.0250263214112, 24.7950286865234, 41.2142925262452),
                1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            crossing2.SetCachedDistance(0d);
            crossing2.SetDistanceComputed(true);
            crossing2.SetControllingPhase(phase6);

            // Turn paths
            TurnPath turn;
            // Reused by each of the twelve turn-path blocks. Each block fetches the path from an
            // origin lane numbered 1 to 6 to a destination lane numbered 7 to 10, then shapes its
            // curve.
            BezierSpline path;

            turn = lanes.GetOrCreateTurnPath(lane1, lane7);
            // Every path gets movement index 0 and the shared turnPolicy; setting the policy on
            // each path keeps them all on it, whatever value GetOrCreateTurnPath left in that
            // field.
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            // The turn geometry is cast to BezierSpline, so the shaping below depends on the
            // analyzer producing that type. This path gets no inner point and is shaped only by
            // the direction vectors at its two ends.
            path = (BezierSpline)turn.GetTurnGeometry();
            path.StartDirection = new Vector2D(3.92614745330948, -13.5862197161267);
            path.EndDirection = new Vector2D(3.97745896469399, -13.5712866075467);

            turn = lanes.GetOrCreateTurnPath(lane2, lane8);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            // InsertAt(1, ...) adds one control point after the first, giving the curve a middle
            // point. Paths 1 to 7, 6 to 8 and 3 to 9 get no such point.
            path.InsertAt(1, new PointD(30.085262298584, 62.4018020629883));
            path.StartDirection = new Vector2D(4.23122360238888, -13.4943227627987);
            path.EndDirection = new Vector2D(13.4186751380127, 4.4653283799155);

            turn = lanes.GetOrCreateTurnPath(lane6, lane7);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.InsertAt(1, new PointD(26.0166912078857, 45.093391418457));
            // All direction vectors have about the same length. For example, (13.57, 3.99) gives
            // 13.57² + 3.99² ≈ 184.1 + 15.9 = 200, a length of about 14.14, and the others work
            // out alike. Paths leaving the same lane share one start vector.
            path.StartDirection = new Vector2D(13.5671501704689, 3.99154559687663);
            // Paths into the same lane reuse one end vector. Lane 7 is entered along (3.98,
            // -13.57) from lanes 1, 6 and 5, which has the same ratio, about -0.293, as lane 7's
            // own step of about (3.00, -10.24).
            path.EndDirection = new Vector2D(3.97745896469399, -13.5712866075466);

            turn = lanes.GetOrCreateTurnPath(lane6, lane8);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.StartDirection = new Vector2D(13.5671501704689, 3.99154559687663);
            path.EndDirection = new Vector2D(13.4186751380127, 4.4653283799155);

            turn = lanes.GetOrCreateTurnPath(lane6, lane9);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.InsertAt(1, new PointD(29.0249691009521, 62.2542533874512));
            path.StartDirection = new Vector2D(13.5671501704689, 3.99154559687663);
            path.EndDirection = new Vector2D(-4.17104475825597, 13.5130450167468);

            // Lane 4 is left along (-3.96, 13.58), which is parallel to its own step of about
            // (-3.69, 12.66) from its first to its second point.
            turn = lanes.GetOrCreateTurnPath(lane4, lane10);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.InsertAt(1, new PointD(24.0339641571045, 62.1175155639648));
            path.StartDirection = new Vector2D(-3.96172478455445, 13.5758880641911);
            path.EndDirection = new Vector2D(-13.4267535714512, -4.44097833044946);

            turn = lanes.GetOrCreateTurnPath(lane3, lane9);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.StartDirection = new Vector2D(-4.08392267568169, 13.5396298169135);
            path.EndDirection = new Vector2D(-4.17104475825597, 13.5130450167468);

            turn = lanes.GetOrCreateTurnPath(lane3, lane8);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.InsertAt(1, new PointD(36.8191452026367, 53.5712699890137));
            path.StartDirection = new Vector2D(-4.08392267568169, 13.5396298169135);
            path.EndDirection = new Vector2D(13.4186751380127, 4.4653283799155);

            turn = lanes.GetOrCreateTurnPath(lane5, lane9);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.InsertAt(1, new PointD(30.1188907623291, 72.3730087280273));
            path.StartDirection = new Vector2D(-13.4491320776222, -4.37273899960568);
            path.EndDirection = new Vector2D(-4.17104475825597, 13.5130450167468);

            turn = lanes.GetOrCreateTurnPath(lane5, lane10);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.InsertAt(1, new PointD(21.299165725708, 62.4593658447266));
            path.StartDirection = new Vector2D(-13.4491320776222, -4.37273899960568);
            path.EndDirection = new Vector2D(-13.4267535714512, -4.44097833044946);

            turn = lanes.GetOrCreateTurnPath(lane5, lane7);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.InsertAt(1, new PointD(26.9738731384277, 55.280517578125));
            path.StartDirection = new Vector2D(-13.4491320776222, -4.37273899960568);
            path.EndDirection = new Vector2D(3.97745896469399, -13.5712866075466);

            turn = lanes.GetOrCreateTurnPath(lane1, lane10);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = turnPolicy;
            path = (BezierSpline)turn.GetTurnGeometry();
            path.InsertAt(1, new PointD(16.3607158660889, 64.1454925537109));
            path.StartDirection = new Vector2D(3.92614745330948, -13.5862197161268);
            // These vectors match those of the 1 to 7 and 5 to 10 paths except in the last digits.
            path.EndDirection = new Vector2D(-13.4267535714513, -4.4409783304494);

            // Background image
            Bitmap background = new Bitmap(ResourceStrings.xhw(98880));
            // The bitmap is loaded from a file path taken from the resource table and handed to
            // CreateDiagram, and the element it returns is cast to ImageElement.
            ImageElement image = (ImageElement)analyzer.CreateDiagram(background);
            // The calibrator gets a fraction and a segment whose coordinates, in the hundreds, are
            // on a different scale from the lane points. The done flag is set only after both
            // values are in place.
            SegmentEditor calibrator = (SegmentEditor)image.GetCalibrator();
            calibrator.SetFraction(92.2);
            calibrator.SetSegment(new LineSegment(304.396881103516, 466.577331542969, 382.279968261719, 244.770446777344));
            calibrator.CalibrationPerformed = true;
            // The picture's placement is then fixed by translation, scale 1.7265 and no rotation,
            // and it is drawn at opacity 0.7 under the junction geometry.
            image.SetTranslation(new PointD(-18.4536414981784, -42.2835407556686));
            image.Scale = 1.7265213188259199;
            image.Rotation = 0d;
            image.Opacity = 0.7;
        }
    }
}
