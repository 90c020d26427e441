/*
 * Fills the ConflictAnalyzer passed in as sender with a complete preset junction in one pass. It
 * sets the project details from resource strings and the intergreen defaults, then creates eight
 * phases, nine lanes, three pedestrian crossings and twelve turn paths, and finally a calibrated
 * background image. The order of steps matters: phases are created first because lanes and
 * crossings are bound to them, and lanes are created before the turn paths that join them.
 * AddTurnPath builds each lane-to-lane path and shapes its spline.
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
using SettingsAndDefaults = quickGreen.SettingsAndDefaults;
using TrafficGeometry = quickGreen.JunctionModelGeometry.TrafficGeometry;

namespace JunctionTemplates
{
	public class TemplateBuilder
	{
		/// <summary>
		/// Runs once before any member of the type is used, including the static
		/// BuildJunctionTemplate, so the GetString calls below always come after
		/// ResourceStrings.Initialize.
		/// </summary>
		static TemplateBuilder()
		{
			ResourceStrings.Initialize();
		}

		/// <summary>
		/// The static build method never creates an instance, so EnsureInitialized runs only when
		/// code constructs a TemplateBuilder itself.
		/// </summary>
		public TemplateBuilder()
		{
			InitGuard.EnsureInitialized();
		}

		/// <summary>
		/// sender must be a ConflictAnalyzer, and its signal plan, settings, controller and
		/// geometry must have the concrete types cast below; otherwise a cast throws
		/// InvalidCastException before the analyzer is fully built.
		/// </summary>
		public static void BuildJunctionTemplate(object sender)
		{
			ConflictAnalyzer analyzer = (ConflictAnalyzer)sender;

			// Overwrites the project details in place; Notes is cleared rather than loaded from
			// resources.
			ProjectSettings project = (ProjectSettings)analyzer.GetSignalPlan();
			project.ProjectName = ResourceStrings.GetString(97358);
			project.ProjectTitle = ResourceStrings.GetString(99344);
			project.Notes = "";
			project.Location = ResourceStrings.GetString(97444);
			project.UserName = ResourceStrings.GetString(97466);
			project.OrganisationName = ResourceStrings.GetString(97496);
			project.Address = ResourceStrings.GetString(97530);

			// The defaults for new lanes, crossings and turn paths (3.0, 1.2, 2 and the adjustment
			// policy) match the values passed explicitly further down. The crossing measurement
			// method is the exception: the default here is ToCentreLine, but each crossing below
			// passes ToFurthestEdge.
			IntergreenSettings settings = (IntergreenSettings)analyzer.JunctionSettings;
			settings.AdvancedCycleStopLineUsagePolicy = SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
			settings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
			settings.TurningMovementThreshold = 0;
			settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
			settings.DefaultLaneWidthForNewLanes = 3.0;
			settings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
			settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
			settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

			// GetOrCreateStop is keyed by phase number 1 to 8. Phases 1 to 4 control the approach
			// lanes. Phase 5 is the second control on lane 3, and phases 6 to 8 each control one
			// crossing.
			StopCollection phases = (StopCollection)((PhaseController)analyzer.Controller).Phases;
			SignalPhase phase1 = phases.GetOrCreateStop(1);
			phase1.PhaseType = SignalPhase.ePhaseType.FullGreen;
			SignalPhase phase2 = phases.GetOrCreateStop(2);
			phase2.PhaseType = SignalPhase.ePhaseType.FullGreen;
			SignalPhase phase3 = phases.GetOrCreateStop(3);
			phase3.PhaseType = SignalPhase.ePhaseType.FullGreen;
			SignalPhase phase4 = phases.GetOrCreateStop(4);
			phase4.PhaseType = SignalPhase.ePhaseType.FullGreen;
			SignalPhase phase5 = phases.GetOrCreateStop(5);
			phase5.PhaseType = SignalPhase.ePhaseType.IndicativeArrow;
			SignalPhase phase6 = phases.GetOrCreateStop(6);
			phase6.PhaseType = SignalPhase.ePhaseType.Pedestrian;
			SignalPhase phase7 = phases.GetOrCreateStop(7);
			phase7.PhaseType = SignalPhase.ePhaseType.Pedestrian;
			SignalPhase phase8 = phases.GetOrCreateStop(8);
			phase8.PhaseType = SignalPhase.ePhaseType.Pedestrian;

			SignalController geometry = (SignalController)analyzer.JunctionGeometry;
			LaneCollection lanes = (LaneCollection)geometry.Lanes;

			// InsertLane takes a number, a start point, an end point and a width of 3.0. Lanes 1
			// to 5 are only ever the origins of turn paths, and lanes 6 to 9 are only ever their
			// destinations. Lanes 1 and 5 get advanced cycle stop lines, which the
			// UseWorstCaseStopLine policy above applies to.
			SignalLane lane1 = lanes.InsertLane(1, new PointD(49.2073745727539, 11.3032569885254), new PointD(54.6158599853515, 26.8593473434448), 3.0);
			lane1.HasAdvancedCycleStopline = true;
			lane1.AdvancedCycleStoplineLength = 5.20115326557714;
			lane1.SetControllingPhase(phase3, null);

			SignalLane lane2 = lanes.InsertLane(2, new PointD(94.7046089172363, 35.7105255126953), new PointD(78.9225311279297, 40.1755027770996), 3.0);
			lane2.HasAdvancedCycleStopline = false;
			lane2.SetControllingPhase(phase2, null);

			SignalLane lane3 = lanes.InsertLane(3, new PointD(93.8469200134277, 32.7701377868653), new PointD(78.5523910522461, 37.53662109375), 3.0);
			lane3.HasAdvancedCycleStopline = false;
			// Lane 3 is the only lane with a second controlling phase, the indicative arrow phase
			// 5.
			lane3.SetControllingPhase(phase2, phase5);

			SignalLane lane4 = lanes.InsertLane(4, new PointD(73.2955551147461, 62.441967010498), new PointD(71.7259216308594, 50.8844795227051), 3.0);
			lane4.HasAdvancedCycleStopline = false;
			lane4.SetControllingPhase(phase4, null);

			SignalLane lane5 = lanes.InsertLane(5, new PointD(23.1875267028809, 52.6190338134766), new PointD(42.7626571655273, 45.6014099121094), 3.0);
			lane5.HasAdvancedCycleStopline = true;
			lane5.AdvancedCycleStoplineLength = 5.79459829702782;
			lane5.SetControllingPhase(phase1, null);

			SignalLane lane6 = lanes.InsertLane(6, new PointD(49.4902305603027, 22.0843353271484), new PointD(46.2228775024414, 12.0668096542358), 3.0);
			lane6.HasAdvancedCycleStopline = false;
			// Exit lanes 6 to 9 get no controlling phase at all.
			lane6.SetControllingPhase(null, null);

			SignalLane lane7 = lanes.InsertLane(7, new PointD(79.8106536865234, 33.3875389099121), new PointD(92.6677742004395, 30.0126495361328), 3.0);
			lane7.HasAdvancedCycleStopline = false;
			lane7.SetControllingPhase(null, null);

			SignalLane lane8 = lanes.InsertLane(8, new PointD(74.8993682861328, 57.6794242858887), new PointD(76.6956253051758, 70.025951385498), 3.0);
			lane8.HasAdvancedCycleStopline = false;
			lane8.SetControllingPhase(null, null);

			SignalLane lane9 = lanes.InsertLane(9, new PointD(36.2271690368652, 50.9959602355957), new PointD(21.8504886627197, 56.3019065856934), 3.0);
			lane9.HasAdvancedCycleStopline = false;
			lane9.SetControllingPhase(null, null);

			PedCrossingCollection crossings = (PedCrossingCollection)geometry.PedCrossings;

			// Create takes two edge segments, a walk speed of 1.2, a clearance of 2 and a
			// measurement method. Each crossing is then given a cached distance of 0.0 and marked
			// as already computed before it is bound to its pedestrian phase.
			PedCrossing crossing1 = crossings.Create(1, new LineSegment(57.0311889648438, 28.147647857666, 50.5518112182617, 30.9620838165283), new LineSegment(58.8286323547363, 31.0082454681396, 50.2064666748047, 34.4778518676758), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
			crossing1.SetCachedDistance(0.0);
			crossing1.SetDistanceComputed(true);
			crossing1.SetControllingPhase(phase6);

			PedCrossing crossing2 = crossings.Create(2, new LineSegment(72.3875122070313, 33.0689849853516, 75.259033203125, 42.4438362121582), new LineSegment(75.1637191772461, 32.4312782287598, 78.3484497070313, 41.5668449401855), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
			crossing2.SetCachedDistance(0.0);
			crossing2.SetDistanceComputed(true);
			crossing2.SetControllingPhase(phase7);

			PedCrossing crossing3 = crossings.Create(3, new LineSegment(43.5910453796387, 42.8798065185547, 47.3266639709473, 52.0823135375977), new LineSegment(46.1146240234375, 41.2008781433105, 49.8502426147461, 50.6132507324219), 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
			crossing3.SetCachedDistance(0.0);
			crossing3.SetDistanceComputed(true);
			crossing3.SetControllingPhase(phase8);

			// All paths leaving one lane share its start direction vector, and paths entering one
			// lane use the same end direction to within rounding. Each vector is parallel to its
			// lane's axis. For example, lane 1 runs from (49.21, 11.30) to (54.62, 26.86), a delta
			// of (5.41, 15.56) with ratio 2.876. Its start direction (4.644, 13.358) also has
			// ratio 2.876 and length sqrt(200), about 14.14. Lane 5's start direction has the same
			// length.
			AddTurnPath(lanes, lane3, lane6,
				new PointD[] { new PointD(57.0629043579102, 40.6710968017578) },
				new Vector2D(-13.5016627572385, 4.20774319437379),
				new Vector2D(-4.38528578806004, -13.4450462459985));
			AddTurnPath(lanes, lane2, lane9,
				new PointD[] { new PointD(60.9825553894043, 44.8168830871582) },
				new Vector2D(-13.6080207928764, 3.84990520670876),
				new Vector2D(-13.2673970183509, 4.89654739152532));
			AddTurnPath(lanes, lane5, lane6,
				new PointD[] { new PointD(52.389476776123, 36.2238006591797) },
				new Vector2D(13.3125226677315, -4.77249832070519),
				new Vector2D(-4.38528578806004, -13.4450462459985));
			AddTurnPath(lanes, lane5, lane7,
				new PointD[] { new PointD(59.9272651672363, 39.3896713256836) },
				new Vector2D(13.3125226677315, -4.77249832070519),
				new Vector2D(13.6787388625665, -3.59055749567029));
			// This path and the other paths with several points bend through each point in the
			// order given.
			AddTurnPath(lanes, lane5, lane8,
				new PointD[] { new PointD(63.6207847595215, 40.5957183837891), new PointD(65.7313613891602, 39.7665634155273), new PointD(72.666130065918, 46.3998184204102) },
				new Vector2D(13.3125226677315, -4.77249832070519),
				new Vector2D(2.0360591955923, 13.9948012830495));
			AddTurnPath(lanes, lane4, lane7,
				new PointD[] { new PointD(71.0078125, 40.1434516906738) },
				new Vector2D(-1.90318546374865, -14.0134893973834),
				new Vector2D(13.6787388625665, -3.59055749567029));
			AddTurnPath(lanes, lane4, lane6,
				new PointD[] { new PointD(66.7866516113281, 39.7665634155273), new PointD(56.0076141357422, 35.1685104370117) },
				new Vector2D(-1.90318546374865, -14.0134893973834),
				new Vector2D(-4.38528578806004, -13.4450462459985));
			AddTurnPath(lanes, lane4, lane9,
				new PointD[] { new PointD(64.2991790771484, 42.8570556640625) },
				new Vector2D(-1.90318546374865, -14.0134893973834),
				new Vector2D(-13.2673970183509, 4.89654739152533));
			AddTurnPath(lanes, lane1, lane9,
				new PointD[] { new PointD(54.4246788024902, 42.5555458068848) },
				new Vector2D(4.64419943535564, 13.3578221130783),
				new Vector2D(-13.2673970183509, 4.89654739152533));
			AddTurnPath(lanes, lane1, lane7,
				new PointD[] { new PointD(63.696159362793, 36.1484222412109) },
				new Vector2D(4.64419943535564, 13.3578221130783),
				new Vector2D(13.6787388625665, -3.59055749567029));
			AddTurnPath(lanes, lane1, lane8,
				new PointD[] { new PointD(59.5503768920898, 36.8268241882324), new PointD(70.1786575317383, 42.480167388916) },
				new Vector2D(4.64419943535564, 13.3578221130783),
				new Vector2D(2.0360591955923, 13.9948012830495));
			AddTurnPath(lanes, lane2, lane8,
				new PointD[] { new PointD(72.364616394043, 43.8369674682617) },
				new Vector2D(-13.6080207928764, 3.84990520670876),
				new Vector2D(2.0360591955923, 13.9948012830495));

			// Bitmap(string) loads an image file whose path comes from resources; it throws
			// ArgumentException if the file cannot be loaded, and by then the lanes and paths
			// above already exist.
			Bitmap newImage = new Bitmap(ResourceStrings.GetString(99376));
			ImageElement overlay = (ImageElement)analyzer.CreateDiagram(newImage);
			// The calibrator is given a fraction and a reference segment, and its
			// CalibrationPerformed flag is set directly rather than through a calibration step.
			SegmentEditor calibrator = (SegmentEditor)overlay.GetCalibrator();
			calibrator.SetFraction(52.2);
			calibrator.SetSegment(new LineSegment(342.426696777344, 453.541961669922, 335.277709960938, -310.094207763672));
			calibrator.CalibrationPerformed = true;
			// The placement is applied after calibration: an offset, a uniform scale of about
			// 0.772, no rotation and full opacity.
			overlay.SetTranslation(new PointD(15.1470385545653, 9.07226688444994));
			overlay.Scale = 0.772053595868092;
			overlay.Rotation = 0.0;
			overlay.Opacity = 1.0;
		}

		/// <summary>
		/// Binds one turn path to its lanes and shapes it. GetOrCreateTurnPath returns the path for
		/// the (fromLane, toLane) pair, so repeating a pair reuses the same path. The policy is set
		/// per path because the settings default is only for new turn paths. An empty points array
		/// leaves the spline without interior points; only its end directions are set.
		/// </summary>
		private static void AddTurnPath(LaneCollection lanes, SignalLane fromLane, SignalLane toLane, PointD[] points, Vector2D startDirection, Vector2D endDirection)
		{
			TurnPath turnPath = lanes.GetOrCreateTurnPath(fromLane, toLane);
			turnPath.SetMovementIndex(0);
			turnPath.TurningMovementIntergreenAdjustmentPolicy = TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
			BezierSpline spline = (BezierSpline)turnPath.GetTurnGeometry();
			// Inserting at index + 1 keeps spline position 0 in place and appends the points in
			// order. With three points, they go to positions 1, 2 and 3.
			for (int index = 0; index < points.Length; index++)
			{
				spline.InsertAt(index + 1, points[index]);
			}
			// The directions are assigned after the points, so the interior points are already in
			// place when the end tangents are set.
			spline.StartDirection = startDirection;
			spline.EndDirection = endDirection;
		}
	}
}
