/*
 * Builds one fixed signalised junction inside the analyzer passed to BuildJunction: project
 * details from resource strings, intergreen settings, fourteen phases, eighteen lanes, six
 * pedestrian crossings, twenty-four turn paths and a calibrated background diagram. The order of
 * steps matters: phases are created first because lanes and crossings take phase references, and
 * lanes come before turn paths because each turn path links two lane objects. Four private helpers
 * each wrap one collection call and fix the per-item settings. The static constructor prepares
 * ResourceStrings before any GetString call can run.
 */
using System.Drawing;
using App.Drawing2;
using App.Routing;
using Bootstrap;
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
using TurningPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy;

namespace JunctionImport
{

    public class JunctionImporter
    {
        /// <summary>
        /// The argument must be a ConflictAnalyzer, and its Controller, JunctionGeometry and
        /// JunctionSettings must be the concrete types cast to below; otherwise a cast throws
        /// InvalidCastException. Nothing is returned, because every result is written into objects
        /// reached through the analyzer.
        /// </summary>
        public static void BuildJunction(object junction)
        {
            ConflictAnalyzer analyzer = (ConflictAnalyzer)junction;

            // The project fields are read from the resource table by numeric id, except Notes,
            // which is cleared to an empty string.
            ProjectSettings project = analyzer.GetSignalPlan();
            project.ProjectName = ResourceStrings.GetString(97358);
            project.ProjectTitle = ResourceStrings.GetString(97396);
            project.Notes = "";
            project.Location = ResourceStrings.GetString(97444);
            project.UserName = ResourceStrings.GetString(97466);
            project.OrganisationName = ResourceStrings.GetString(97496);
            project.Address = ResourceStrings.GetString(97530);

            // These junction-wide defaults are named for items created later. AddLane and
            // AddPedCrossing still pass width 3, walk speed 1.2 and clearance 2 explicitly. The
            // crossings use ToFurthestEdge rather than the ToCentreLine value set here.
            IntergreenSettings settings = (IntergreenSettings)analyzer.JunctionSettings;
            settings.AdvancedCycleStopLineUsagePolicy = quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            settings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
            settings.TurningMovementThreshold = 0;
            settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = TurningPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            settings.DefaultLaneWidthForNewLanes = 3d;
            settings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
            settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

            // Phases 1–8 are FullGreen and 9–14 are Pedestrian. Lanes use phases 1–8: lanes 1 and
            // 2 use phase1, lanes 4 and 5 use phase2, lanes 10 and 11 use phase6, lanes 7 and 8
            // use phase5, and phases 3, 4, 7 and 8 each control one lane. Crossings n = 1..6 use
            // phase n+8.
            StopCollection phases = (StopCollection)((PhaseController)analyzer.Controller).Phases;
            SignalPhase phase1 = AddPhase(phases, 1, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase2 = AddPhase(phases, 2, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase3 = AddPhase(phases, 3, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase4 = AddPhase(phases, 4, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase5 = AddPhase(phases, 5, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase6 = AddPhase(phases, 6, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase7 = AddPhase(phases, 7, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase8 = AddPhase(phases, 8, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase9 = AddPhase(phases, 9, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase10 = AddPhase(phases, 10, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase11 = AddPhase(phases, 11, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase12 = AddPhase(phases, 12, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase13 = AddPhase(phases, 13, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase14 = AddPhase(phases, 14, SignalPhase.ePhaseType.Pedestrian);

            SignalController geometry = (SignalController)analyzer.JunctionGeometry;
            LaneCollection lanes = (LaneCollection)geometry.Lanes;
            // Each lane gets a start and an end point in junction coordinates. The turn paths
            // below take their directions from this start-to-end vector, so moving a lane also
            // means updating the direction vectors of its turn paths.
            SignalLane lane1 = AddLane(lanes, 1, new PointD(56.61572265625, -30.5053129196167), new PointD(54.2454376220703, -11.1485052108765), phase1);
            SignalLane lane2 = AddLane(lanes, 2, new PointD(53.2953681945801, -30.1444864273071), new PointD(51.3178977966309, -11.4530458450317), phase1);
            SignalLane lane3 = AddLane(lanes, 3, new PointD(75.8956527709961, 24.3876838684082), new PointD(61.8851852416992, 21.9977626800537), phase4);
            SignalLane lane4 = AddLane(lanes, 4, new PointD(39.6795082092285, 61.0672760009766), new PointD(34.7026748657227, 77.6033363342285), phase2);
            SignalLane lane5 = AddLane(lanes, 5, new PointD(36.7178001403809, 59.8079986572266), new PointD(31.5751705169678, 76.5079727172852), phase2);
            SignalLane lane6 = AddLane(lanes, 6, new PointD(33.3936405181885, 58.9373817443848), new PointD(28.4884443283081, 75.5582046508789), phase3);
            SignalLane lane7 = AddLane(lanes, 7, new PointD(4.66335332393646, 119.722106933594), new PointD(10.6481984853745, 104.28849029541), phase5);
            SignalLane lane8 = AddLane(lanes, 8, new PointD(7.43349123001099, 120.83016204834), new PointD(13.5766277313232, 105.317398071289), phase5);
            SignalLane lane9 = AddLane(lanes, 9, new PointD(-8.83523523807526, 71.038703918457), new PointD(5.63302028179169, 75.8666687011719), phase8);
            SignalLane lane10 = AddLane(lanes, 10, new PointD(30.3069076538086, 41.3667945861816), new PointD(34.3130836486816, 24.2710914611816), phase6);
            SignalLane lane11 = AddLane(lanes, 11, new PointD(33.2708435058594, 41.9999656677246), new PointD(37.2770195007324, 25.062557220459), phase6);
            SignalLane lane12 = AddLane(lanes, 12, new PointD(36.5595054626465, 42.7914428710938), new PointD(40.4073867797852, 25.7748870849609), phase7);
            // Lanes 13–18 get no controlling phase. Below, they appear only as the destination
            // lane of turn paths, never as the source.
            SignalLane lane13 = AddLane(lanes, 13, new PointD(41.5457553863525, -18.7056179046631), new PointD(43.0192375183105, -35.3264465332031), null);
            SignalLane lane14 = AddLane(lanes, 14, new PointD(44.4741859436035, -18.4681797027588), new PointD(46.0268096923828, -34.9307107925415), null);
            SignalLane lane15 = AddLane(lanes, 15, new PointD(22.7879657745361, 110.461944580078), new PointD(16.9007911682129, 124.629219055176), null);
            SignalLane lane16 = AddLane(lanes, 16, new PointD(20.0178298950195, 109.274749755859), new PointD(14.447244644165, 122.729698181152), null);
            SignalLane lane17 = AddLane(lanes, 17, new PointD(1.76076835393906, 78.1986999511719), new PointD(-11.0741792321205, 73.5212631225586), null);
            SignalLane lane18 = AddLane(lanes, 18, new PointD(66.3538970947266, 18.8398351669312), new PointD(79.0220947265625, 21.2899198532104), null);

            PedCrossingCollection crossings = (PedCrossingCollection)geometry.PedCrossings;
            // Each crossing is described by two kerb line segments of roughly six units each, a
            // few units apart, passed as the first and second kerb.
            AddPedCrossing(crossings, 1, new LineSegment(44.349853515625, -5.31082165241241, 37.9230766296387, -6.11327636241913), new LineSegment(43.6067733764648, -1.20862329006195, 37.5218467712402, -2.1478179693222), phase9);
            AddPedCrossing(crossings, 2, new LineSegment(55.6505126953125, -8.50201873481274, 49.5655822753906, -9.30447392165661), new LineSegment(55.1809120178223, -4.39981989562511, 49.0959854125977, -5.27064518630505), phase10);
            AddPedCrossing(crossings, 3, new LineSegment(58.7955284118652, 11.8722343444824, 56.4709510803223, 23.9233322143555), new LineSegment(61.5393218994141, 13.9233331680298, 59.9668121337891, 23.4447422027588), phase11);
            AddPedCrossing(crossings, 4, new LineSegment(28.3025226593018, 99.796012878418, 22.9012966156006, 97.968017578125), new LineSegment(27.2175941467285, 103.009407043457, 21.6112594604492, 101.18140411377), phase12);
            AddPedCrossing(crossings, 5, new LineSegment(16.9531078338623, 100.684814453125, 11.1416616439819, 98.7200775146484), new LineSegment(15.9365510940552, 103.829833984375, 10.1251049041748, 101.865097045898), phase13);
            AddPedCrossing(crossings, 6, new LineSegment(9.02219200134277, 74.635856628418, 6.08228302001953, 83.6103057861328), new LineSegment(13.3384914398193, 74.2940139770508, 8.96281337738037, 86.4134826660156), phase14);

            // Arguments are source lane, destination lane, start direction, end direction, then
            // zero, one or two control points. The start direction is parallel to the source
            // lane's start-to-end vector. For lane9 that vector is (14.468, 4.828), and
            // 14.468/4.828 ≈ 13.415/4.476 ≈ 2.997. Every direction vector has a squared length of
            // about 200, for example 13.415² + 4.476² ≈ 179.96 + 20.04.
            AddTurnPath(lanes, lane9, lane10, new Vector2D(13.4149571286255, 4.4764858133518), new Vector2D(3.226632082476, -13.7691265301883), new PointD(19.8022956848145, 72.4075927734375), new PointD(26.7070789337158, 55.0342674255371));
            AddTurnPath(lanes, lane9, lane11, new Vector2D(13.4149571286255, 4.4764858133518), new Vector2D(3.25519705500532, -13.7624013941276), new PointD(22.2523803710938, 72.073486328125), new PointD(30.3822059631348, 53.0296516418457));
            AddTurnPath(lanes, lane9, lane12, new Vector2D(13.4149571286255, 4.4764858133518), new Vector2D(3.11914956245452, -13.7938720454787), new PointD(22.6978492736816, 71.6280136108398), new PointD(31.6072483062744, 52.4728126525879));
            AddTurnPath(lanes, lane9, lane16, new Vector2D(13.4149571286255, 4.47648581335181), new Vector2D(-5.40977519095081, 13.0665348269299), new PointD(22.0296478271484, 84.3239059448242), new PointD(24.7024669647217, 96.3515930175781));
            AddTurnPath(lanes, lane9, lane15, new Vector2D(13.4149571286255, 4.47648581335181), new Vector2D(-5.42682613578757, 13.0594623967426), new PointD(24.9252014160156, 87.9990386962891));
            AddTurnPath(lanes, lane7, lane17, new Vector2D(5.11305932751728, -13.1854701968981), new Vector2D(-13.2872970233651, -4.84228642408444), new PointD(13.4543523788452, 89.33544921875));
            // The end direction repeats the one used for the same destination lane elsewhere:
            // lane10 gets (3.2266, -13.769) both here and on the lane9 path. It is parallel to
            // lane10's own start-to-end vector (4.006, -17.096), since both ratios are about
            // -0.2343.
            AddTurnPath(lanes, lane7, lane10, new Vector2D(5.11305932751728, -13.1854701968981), new Vector2D(3.226632082476, -13.7691265301884), new PointD(19.5795631408691, 78.0873336791992));
            AddTurnPath(lanes, lane8, lane11, new Vector2D(5.20694571037152, -13.1486773619723), new Vector2D(3.25519705500532, -13.7624013941276), new PointD(23.2546901702881, 75.0804061889648));
            AddTurnPath(lanes, lane8, lane12, new Vector2D(5.20694571037152, -13.1486773619723), new Vector2D(3.11914956245452, -13.7938720454787), new PointD(28.154857635498, 60.9367408752441));
            AddTurnPath(lanes, lane6, lane17, new Vector2D(-4.00299021109698, 13.563777842838), new Vector2D(-13.2872970233651, -4.84228642408444), new PointD(19.6909294128418, 83.3216018676758));
            AddTurnPath(lanes, lane5, lane16, new Vector2D(-4.16208936191371, 13.515806011609), new Vector2D(-5.40977519095081, 13.0665348269299), new PointD(27.0411834716797, 90.0036468505859));
            // This is the only call with no control points, so the spline between lane4 and lane15
            // is shaped only by the two direction vectors.
            AddTurnPath(lanes, lane4, lane15, new Vector2D(-4.07574380293975, 13.5420940940756), new Vector2D(-5.42682613578757, 13.0594623967426));
            AddTurnPath(lanes, lane3, lane4, new Vector2D(-13.9407663443779, -2.3780314824369), new Vector2D(-4.07574380293975, 13.5420940940756), new PointD(51.5420265197754, 23.5172691345215), new PointD(46.1963882446289, 35.2108535766602));
            AddTurnPath(lanes, lane3, lane5, new Vector2D(-13.9407663443779, -2.3780314824369), new Vector2D(-4.16208936191371, 13.515806011609), new PointD(45.0827140808105, 30.1993179321289));
            AddTurnPath(lanes, lane3, lane6, new Vector2D(-13.9407663443779, -2.3780314824369), new Vector2D(-4.00299021109698, 13.563777842838), new PointD(45.8622856140137, 28.640172958374), new PointD(39.4029731750488, 48.3522148132324));
            AddTurnPath(lanes, lane3, lane14, new Vector2D(-13.9407663443779, -2.3780314824369), new Vector2D(1.32788865130541, -14.0796559521081), new PointD(43.9690361022949, 7.48035478591919));
            AddTurnPath(lanes, lane3, lane13, new Vector2D(-13.9407663443779, -2.3780314824369), new Vector2D(1.24884127515611, -14.0868873591531), new PointD(43.3008346557617, 7.25761985778809));
            AddTurnPath(lanes, lane12, lane18, new Vector2D(3.11914956245452, -13.7938720454787), new Vector2D(13.8848367402574, 2.68538799736602), new PointD(48.7578392028809, 16.6124858856201));
            AddTurnPath(lanes, lane2, lane6, new Vector2D(-1.48787091363197, 14.0636496025878), new Vector2D(-4.00299021109698, 13.563777842838), new PointD(46.7282257080078, 16.9272537231445), new PointD(39.9068298339844, 46.4240570068359));
            AddTurnPath(lanes, lane2, lane5, new Vector2D(-1.48787091363197, 14.0636496025878), new Vector2D(-4.16208936191371, 13.515806011609), new PointD(45.5737838745117, 22.89186668396));
            AddTurnPath(lanes, lane1, lane4, new Vector2D(-1.71889749839561, 14.0372857558008), new Vector2D(-4.07574380293975, 13.5420940940756), new PointD(48.3636817932129, 25.1045436859131));
            AddTurnPath(lanes, lane11, lane14, new Vector2D(3.25519705500532, -13.7624013941276), new Vector2D(1.32788865130541, -14.0796559521081), new PointD(40.5887756347656, 8.33615779876709));
            AddTurnPath(lanes, lane10, lane13, new Vector2D(3.226632082476, -13.7691265301884), new Vector2D(1.24884127515611, -14.0868873591531), new PointD(37.6419944763184, 6.9855489730835));
            AddTurnPath(lanes, lane1, lane18, new Vector2D(-1.71889749839561, 14.0372857558008), new Vector2D(13.8848367402574, 2.68538799736602), new PointD(53.7265205383301, 8.45894050598145));

            // new Bitmap(string) loads an image file named by the resource string. It throws
            // ArgumentException if the file cannot be found, before any diagram exists.
            Bitmap background = new Bitmap(ResourceStrings.GetString(97678));
            ImageElement image = (ImageElement)analyzer.CreateDiagram(background);
            // The calibrator gets a numeric value and a reference segment from (-40.04, 634.17) to
            // (400.05, 168.30), about 640.9 units long. It is then marked as calibrated only after
            // both are set.
            SegmentEditor calibrator = (SegmentEditor)image.GetCalibrator();
            calibrator.SetFraction(132d);
            calibrator.SetSegment(new LineSegment(-40.0390586853027, 634.171020507813, 400.050537109375, 168.304214477539));
            calibrator.CalibrationPerformed = true;
            // The placement of the diagram is set last: a translation, a scale factor, no rotation
            // and full opacity.
            image.SetTranslation(new PointD(-39.6837674541667, -56.0080711057086));
            image.Scale = 2.36605051477338;
            image.Rotation = 0d;
            image.Opacity = 1d;
        }

        /// <summary>
        /// Only this instance constructor calls InitGuard.EnsureInitialized. Because BuildJunction
        /// is static, calling it without creating an instance never runs this check.
        /// </summary>
        public JunctionImporter()
        {
            InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// The runtime runs a static constructor before the first access to any static member. That
        /// guarantees ResourceStrings.Initialize has run before BuildJunction's first GetString
        /// call.
        /// </summary>
        static JunctionImporter()
        {
            ResourceStrings.Initialize();
        }

        /// <summary>
        /// The phase is obtained by number through GetOrCreateStop and only its type is changed
        /// here. The phase is returned so the caller can hand it on as the controlling phase of
        /// lanes and crossings.
        /// </summary>
        private static SignalPhase AddPhase(StopCollection phases, int number, SignalPhase.ePhaseType phaseType)
        {
            SignalPhase phase = phases.GetOrCreateStop(number);
            phase.PhaseType = phaseType;
            return phase;
        }

        /// <summary>
        /// Every lane is inserted 3 wide with the advanced cycle stop line turned off. A null phase
        /// is passed straight on to SetControllingPhase, which is how lanes 13–18 are left without
        /// a controlling phase. The second SetControllingPhase argument is always null here.
        /// </summary>
        private static SignalLane AddLane(LaneCollection lanes, int number, PointD start, PointD end, SignalPhase phase)
        {
            SignalLane lane = lanes.InsertLane(number, start, end, 3d);
            lane.HasAdvancedCycleStopline = false;
            lane.SetControllingPhase(phase, null);
            return lane;
        }

        /// <summary>
        /// Walk speed 1.2, clearance 2 and the ToFurthestEdge method are fixed for every crossing,
        /// so the per-crossing arguments are only the number, the two kerbs and the phase.
        /// </summary>
        private static void AddPedCrossing(PedCrossingCollection crossings, int number, LineSegment firstKerb, LineSegment secondKerb, SignalPhase phase)
        {
            PedCrossing crossing = crossings.Create(number, firstKerb, secondKerb, 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            // The stored distance is set to 0 and the crossing is marked as computed, so it works
            // its distance out from its geometry; the stored 0 is used only if that is switched off.
            crossing.SetCachedDistance(0d);
            crossing.SetDistanceComputed(true);
            // The phase is linked last, after the distance settings are in place, and the crossing
            // itself is not returned.
            crossing.SetControllingPhase(phase);
        }

        /// <summary>
        /// Every turn path gets movement index 0 and the same intergreen adjustment policy as the
        /// settings default. The turn path is fetched for the lane pair through
        /// GetOrCreateTurnPath, and its spline is then edited in place.
        /// </summary>
        private static void AddTurnPath(LaneCollection lanes, SignalLane fromLane, SignalLane toLane, Vector2D startDirection, Vector2D endDirection, params PointD[] controlPoints)
        {
            TurnPath turn = lanes.GetOrCreateTurnPath(fromLane, toLane);
            turn.SetMovementIndex(0);
            turn.TurningMovementIntergreenAdjustmentPolicy = TurningPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
            BezierSpline spline = turn.GetTurnGeometry();
            // Each control point is inserted at index + 1, so existing point 0 is never displaced.
            // Traced with two points p0 and p1: InsertAt(1, p0), then InsertAt(2, p1), which
            // leaves p0 before p1 in the given order. With no points, the loop does nothing.
            for (int index = 0; index < controlPoints.Length; index++)
            {
                spline.InsertAt(index + 1, controlPoints[index]);
            }

            // The direction vectors are assigned after the points are inserted, once the spline's
            // final set of control points is in place.
            spline.StartDirection = startDirection;
            spline.EndDirection = endDirection;
        }
    }
}
