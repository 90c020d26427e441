/*
 * Builds a complete example signalised junction on a ConflictAnalyzer passed in as a plain object.
 * It fills in the signal plan's project details and sets junction-wide defaults. It then creates
 * ten phases, thirteen lanes, four pedestrian crossings and fourteen turn paths, adds four phase
 * conflict overrides and finally attaches a calibrated background diagram. Phases are created
 * first because lanes, crossings and overrides take the phase objects, and lanes come before turn
 * paths, which link pairs of them. Each private helper wraps one create-and-configure step, and
 * all coordinates and directions are fixed literals.
 */
using System.Drawing;
using Conflicts.OverrideModel;
using CrossingCollections;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using JunctionLanes;
using PedestrianCrossings;
using PhasePairs;
using Resources3;
using Signals3;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace JunctionEditor
{

  /// <summary>
  /// Holds only static members and keeps no state between calls, so everything built here lives on
  /// the junction object handed to ConfigureJunction.
  /// </summary>
  public class JunctionSetup3
  {
    public static void ConfigureJunction(object junctionObject)
    {
      // The cast throws InvalidCastException for any other type; a null argument passes the cast
      // but fails at the first member access below.
      ConflictAnalyzer junction = (ConflictAnalyzer)junctionObject;

      // Project details come partly from resource strings looked up by numeric key and partly from
      // literals, with Notes and Location set to empty strings.
      var project = junction.GetSignalPlan();
      project.ProjectName = ResourceStrings.GetString(97938);
      project.ProjectTitle = "Example junction";
      project.Notes = "";
      project.Location = "";
      project.UserName = "Example Junctions";
      project.OrganisationName = "Daldevo";
      project.Address = ResourceStrings.GetString(98026);

      // These defaults are assigned before any lane, crossing or turn path is created below, yet
      // each helper also passes its own values explicitly rather than relying on them.
      var settings = junction.JunctionSettings;
      settings.AdvancedCycleStopLineUsagePolicy = quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
      settings.MaximumDistanceForBoundaryIntergreenChecking = 0.5;
      settings.TurningMovementThreshold = 0;
      settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
      settings.DefaultLaneWidthForNewLanes = 3;
      settings.DefaultPedCrossingWalkSpeedForNewPedCrossings = 1.2;
      settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
      settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

      // Phases 5 to 8 are pedestrian phases and are later attached to crossings 1 to 4 in order;
      // the other six are full-green phases used by lanes. The locals keep the returned objects so
      // later steps can refer to them.
      var phases = junction.Controller.Phases;
      SignalPhase phase1 = CreatePhase(phases, 1, SignalPhase.ePhaseType.FullGreen);
      SignalPhase phase2 = CreatePhase(phases, 2, SignalPhase.ePhaseType.FullGreen);
      SignalPhase phase3 = CreatePhase(phases, 3, SignalPhase.ePhaseType.FullGreen);
      SignalPhase phase4 = CreatePhase(phases, 4, SignalPhase.ePhaseType.FullGreen);
      SignalPhase phase5 = CreatePhase(phases, 5, SignalPhase.ePhaseType.Pedestrian);
      SignalPhase phase6 = CreatePhase(phases, 6, SignalPhase.ePhaseType.Pedestrian);
      SignalPhase phase7 = CreatePhase(phases, 7, SignalPhase.ePhaseType.Pedestrian);
      SignalPhase phase8 = CreatePhase(phases, 8, SignalPhase.ePhaseType.Pedestrian);
      SignalPhase phase9 = CreatePhase(phases, 9, SignalPhase.ePhaseType.FullGreen);
      SignalPhase phase10 = CreatePhase(phases, 10, SignalPhase.ePhaseType.FullGreen);

      var geometry = junction.JunctionGeometry;
      // Each lane runs from its first point to its second. Lanes 1 to 9 get a controlling phase,
      // with lanes 1 to 3 all on phase 3 and lanes 7 and 8 on phase 9, while lanes 10 to 13 get
      // null and appear below only as turn-path destinations.
      LaneCollection lanes = geometry.Lanes;
      SignalLane lane1 = CreateLane(lanes, 1, new PointD(30.490831375122, 27.6390743255615), new PointD(29.8000450134277, 41.1440963745117), phase3);
      SignalLane lane2 = CreateLane(lanes, 2, new PointD(33.6738536328286, 27.6667548715134), new PointD(33.0170619458168, 41.3279582559128), phase3);
      SignalLane lane3 = CreateLane(lanes, 3, new PointD(36.7515844802247, 27.1895345597674), new PointD(36.2871984938965, 41.5350965409685), phase3);
      SignalLane lane4 = CreateLane(lanes, 4, new PointD(50.6180572509766, 113.040336608887), new PointD(41.3313293457031, 101.096855163574), phase4);
      SignalLane lane5 = CreateLane(lanes, 5, new PointD(18.236536026001, 120.376502990722), new PointD(20.2336597442626, 106.88304901123), phase1);
      SignalLane lane6 = CreateLane(lanes, 6, new PointD(0.373892858624458, 52.1373977661133), new PointD(10.747752264142, 54.2042541503907), phase2);
      SignalLane lane7 = CreateLane(lanes, 7, new PointD(35.4132499694824, 74.4645156860352), new PointD(34.3238945007324, 84.0410385131836), phase9);
      SignalLane lane8 = CreateLane(lanes, 8, new PointD(31.3320185637732, 74.2148858855109), new PointD(30.2426630950232, 83.4699899504522), phase9);
      SignalLane lane9 = CreateLane(lanes, 9, new PointD(24.6236991882324, 78.5761260986328), new PointD(25.1309242248535, 66.9852142333984), phase10);
      SignalLane lane10 = CreateLane(lanes, 10, new PointD(26.4282646179199, 34.7156639099121), new PointD(27.429838180542, 20.6878223419189), null);
      SignalLane lane11 = CreateLane(lanes, 11, new PointD(23.527400970459, 115.812301635742), new PointD(21.753885269165, 125.767921447754), null);
      SignalLane lane12 = CreateLane(lanes, 12, new PointD(47.9720420837402, 104.154296875), new PointD(56.2784004211426, 115.109313964844), null);
      SignalLane lane13 = CreateLane(lanes, 13, new PointD(4.40303587913513, 56.4033660888672), new PointD(-9.83801007270813, 53.4732246398926), null);

      // Each crossing is described by two line segments, and its index matches the pedestrian
      // phase four higher, so crossing 1 goes with phase 5 and crossing 4 with phase 8.
      PedCrossingCollection crossings = geometry.PedCrossings;
      CreatePedCrossing(crossings, 1, new LineSegment(18.1337575912476, 105.429893493652, 27.4709482192993, 107.048919677734), new LineSegment(18.6339044570923, 102.617485046387, 27.914849281311, 104.067771911621), phase5);
      CreatePedCrossing(crossings, 2, new LineSegment(13.4188852310181, 52.9040946960449, 11.9564332962036, 59.8666954040527), new LineSegment(16.3939504623413, 53.0728416442871, 14.8752508163452, 60.4291763305664), phase6);
      CreatePedCrossing(crossings, 3, new LineSegment(37.5493316650391, 42.9481735229492, 24.274772644043, 41.8672904968262), new LineSegment(37.4307518005371, 45.9855766296387, 24.0999431610107, 44.7359428405762), phase7);
      CreatePedCrossing(crossings, 4, new LineSegment(38.8992919921875, 89.1841354370117, 35.8618927001953, 97.3279571533203), new LineSegment(40.7493934631348, 91.8840560913086, 38.2744750976563, 100.19660949707), phase8);

      // Each call links a source lane to a destination lane, gives start and end direction vectors
      // and lists zero, one or two intermediate points. The end direction of this lane 3 to lane 7
      // path equals the start direction of the lane 7 to lane 12 path, so the shapes meet lane 7
      // with the same direction on both sides.
      CreateTurnPath(lanes, lane3, lane7, new Vector2D(-0.457561111313661, 14.1347316150471), new Vector2D(-1.59839817682058, 14.051516760419),
        new PointD(35.6059951782227, 53.102466583252), new PointD(35.6059951782227, 66.2270278930664));
      CreateTurnPath(lanes, lane2, lane8, new Vector2D(-0.679129116502507, 14.1258197511903), new Vector2D(-1.65316267083351, 14.0451790014853),
        new PointD(32.5525245666504, 53.102466583252));
      CreateTurnPath(lanes, lane1, lane13, new Vector2D(-0.722430482096545, 14.1236714135715), new Vector2D(-13.8519674582755, -2.8500872854839),
        new PointD(28.9424724578857, 56.666187286377), new PointD(21.4111366271973, 59.7273101806641));
      CreateTurnPath(lanes, lane7, lane12, new Vector2D(-1.59839817682058, 14.051516760419), new Vector2D(8.54447888121397, 11.269067425856),
        new PointD(41.6242713928223, 97.0438613891602));
      // This path has no intermediate points, so only its two directions are set.
      CreateTurnPath(lanes, lane8, lane11, new Vector2D(-1.65316267083351, 14.0451790014853), new Vector2D(-2.48026296165312, 13.9229413430156));
      CreateTurnPath(lanes, lane4, lane9, new Vector2D(-8.68088990900505, -11.1643248961921), new Vector2D(0.618276357457067, -14.1286140277739),
        new PointD(34.8620491027832, 93.3189544677734), new PointD(27.5385437011719, 87.7081985473633));
      CreateTurnPath(lanes, lane5, lane9, new Vector2D(2.07057685071806, -13.9897359340793), new Vector2D(0.618276357457065, -14.1286140277739),
        new PointD(21.9942092895508, 92.136344909668));
      CreateTurnPath(lanes, lane9, lane13, new Vector2D(0.618276357457066, -14.1286140277739), new Vector2D(-13.8519674582755, -2.8500872854839),
        new PointD(16.7762622833252, 58.9931449890137));
      // Lane 9 feeds both lane 13 and lane 10, and lane 6 below feeds lanes 10, 8 and 7; each
      // source and destination pair gets its own path.
      CreateTurnPath(lanes, lane9, lane10, new Vector2D(0.618276357457066, -14.1286140277739), new Vector2D(1.00717012186572, -14.1062258717781),
        new PointD(25.3908786773682, 55.116569519043));
      CreateTurnPath(lanes, lane6, lane10, new Vector2D(13.8695363222098, 2.76332448454809), new Vector2D(1.00717012186572, -14.1062258717781),
        new PointD(23.6679553985596, 52.1014556884766));
      CreateTurnPath(lanes, lane4, lane11, new Vector2D(-8.68088990900505, -11.1643248961921), new Vector2D(-2.48026296165313, 13.9229413430156),
        new PointD(34.6274185180664, 93.3996658325195), new PointD(28.0678672790527, 95.53759765625));
      CreateTurnPath(lanes, lane5, lane12, new Vector2D(2.07057685071806, -13.9897359340793), new Vector2D(8.54447888121388, 11.2690674258561),
        new PointD(25.2237396240234, 93.0945281982422), new PointD(30.8017044067383, 87.3658065795898));
      CreateTurnPath(lanes, lane6, lane8, new Vector2D(13.8695363222098, 2.76332448454809), new Vector2D(-1.65316267083353, 14.0451790014853),
        new PointD(28.7967052459717, 58.3668098449707));
      CreateTurnPath(lanes, lane6, lane7, new Vector2D(13.8695363222098, 2.76332448454809), new Vector2D(-1.59839817682059, 14.051516760419),
        new PointD(30.4487400054932, 58.7069358825684));

      // Both orderings of each phase pair are registered, 10 with 3 and 3 with 10, 1 with 9 and 9
      // with 1, so the OpposeNotConflict status is recorded for each ordering.
      var overrides = junction.GetResultsView().PhaseConflictOverrides;
      overrides.GetOrAddOverride(new PhasePair(phase10, phase3), PhaseConflictOverride.OverrideStatus.OpposeNotConflict);
      overrides.GetOrAddOverride(new PhasePair(phase1, phase9), PhaseConflictOverride.OverrideStatus.OpposeNotConflict);
      overrides.GetOrAddOverride(new PhasePair(phase9, phase1), PhaseConflictOverride.OverrideStatus.OpposeNotConflict);
      overrides.GetOrAddOverride(new PhasePair(phase3, phase10), PhaseConflictOverride.OverrideStatus.OpposeNotConflict);

      // Bitmap(string) loads the image from the file named by the resource string, and the diagram
      // is then created over that image.
      Bitmap backgroundImage = new Bitmap(ResourceStrings.GetString(98138));
      var background = junction.CreateDiagram(backgroundImage);
      // The calibrator gets its value and reference segment before CalibrationPerformed is set to
      // true, so the flag is raised only once both inputs are in place.
      var calibrator = background.GetCalibrator();
      calibrator.SetFraction(115d);
      calibrator.SetSegment(new LineSegment(605.589416503906, 889.326171875, 510.267761230469, 200.176284790039));
      calibrator.CalibrationPerformed = true;
      // Translation, scale, rotation and opacity are applied after calibration has been marked as
      // done.
      background.SetTranslation(new PointD(-18.903861915155, -36.5997050205332));
      background.Scale = 1.65298314041986;
      background.Rotation = 0d;
      background.Opacity = 0.9;
    }

    /// <summary>
    /// Looks up or creates the entry at the given index, sets its phase type and returns the same
    /// object so the caller can hold a reference for later wiring.
    /// </summary>
    private static SignalPhase CreatePhase(App.Routing.StopCollection phases, int index, SignalPhase.ePhaseType phaseType)
    {
      SignalPhase phase = phases.GetOrCreateStop(index);
      phase.PhaseType = phaseType;
      return phase;
    }

    private static SignalLane CreateLane(LaneCollection lanes, int index, PointD start, PointD end, SignalPhase phase)
    {
      // Every lane is inserted with width 3, equal to DefaultLaneWidthForNewLanes set earlier, and
      // with no advanced cycle stop line; the second argument to SetControllingPhase is null for
      // every lane here.
      SignalLane lane = lanes.InsertLane(index, start, end, 3d);
      lane.HasAdvancedCycleStopline = false;
      lane.SetControllingPhase(phase, null);
      return lane;
    }

    private static void CreatePedCrossing(PedCrossingCollection crossings, int index, LineSegment first, LineSegment second, SignalPhase phase)
    {
      // Walk speed 1.2 and clearance time 2 equal the defaults set in ConfigureJunction, but the
      // distance method passed here is ToFurthestEdge, not the ToCentreLine default.
      PedCrossing crossing = crossings.Create(index, first, second, 1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
      // The stored distance is set to zero and the crossing is marked as computed, both before
      // any controlling phase is attached.
      crossing.SetCachedDistance(0d);
      crossing.SetDistanceComputed(true);
      crossing.SetControllingPhase(phase);
    }

    private static void CreateTurnPath(LaneCollection lanes, SignalLane from, SignalLane to, Vector2D startDirection, Vector2D endDirection, params PointD[] controlPoints)
    {
      // Every turn path gets movement index 0, and the intergreen policy assigned here is the same
      // one set as the default for new turn paths in ConfigureJunction.
      TurnPath turnPath = lanes.GetOrCreateTurnPath(from, to);
      turnPath.SetMovementIndex(0);
      turnPath.TurningMovementIntergreenAdjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
      var path = turnPath.GetTurnGeometry();
      // Points go to positions 1, 2 and so on, so they stay in argument order after whatever
      // already sits at position 0. With two points the first lands at 1 and the second at 2; with
      // none the loop does nothing.
      for (int i = 0; i < controlPoints.Length; i++)
      {
        path.InsertAt(i + 1, controlPoints[i]);
      }
      // The two direction vectors are set only after all intermediate points have been inserted.
      path.StartDirection = startDirection;
      path.EndDirection = endDirection;
    }
  }
}
