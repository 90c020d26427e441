/*
 * Builds one fixed junction model in place on the object passed to BuildJunction. Every helper
 * casts that object to ConflictAnalyzer and reaches its plan, settings, controller, geometry and
 * diagram through it. BuildJunction works in a set order: project text, intergreen defaults,
 * phases 1–19, lanes 1–22, twelve pedestrian crossings, eighteen turn paths, and finally a
 * calibrated background image. Later steps hold references made earlier: lanes and crossings take
 * phase objects, and turn paths take lane objects. The helpers are single statements that cast
 * their object arguments to concrete types, so a wrong type shows up as an InvalidCastException
 * inside the helper that touches it.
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

namespace Archive;

/// <summary>
/// Only static members and no fields, so all state written here lives in the junction object passed
/// in.
/// </summary>
public class JunctionBuilder
{
	/// <summary>
	/// A static constructor runs once, before the first use of any static member. That means
	/// ResourceStrings.xhr has run before BuildJunction makes its first LoadResourceString call.
	/// </summary>
	static JunctionBuilder()
	{
		InitialiseResources();
	}

	/// <summary>
	/// Mutates the junction in place and returns nothing. The junction must be a ConflictAnalyzer,
	/// because every helper that receives it casts it to that type.
	/// </summary>
	public static void BuildJunction(object junction)
	{
		// The object from GetSignalPlan is cast to ProjectSettings for every field set here. Name,
		// title, user, organisation and address come from resource ids, while notes and location
		// are set to empty strings.
		object project = GetProjectInfo(junction);
		// LoadResourceString returns object and SetProjectName casts it to string, so a non-string
		// resource value would throw at that cast.
		SetProjectName(project, LoadResourceString(98588));
		((ProjectSettings)project).ProjectTitle = (string)LoadResourceString(99628);
		SetProjectNotes(project, "");
		((ProjectSettings)project).Location = "";
		SetUserName(project, LoadResourceString(97466));
		SetOrganisationName(project, LoadResourceString(97496));
		SetAddress(project, LoadResourceString(98026));

		// All values on this object are written as IntergreenSettings. The "for new" defaults
		// below match what the geometry later passes explicitly: width 3.0, walk speed 1.2 and
		// clearance 2.
		object settings = GetJunctionSettings(junction);
		SetAdvancedCycleStopLineUsagePolicy(settings, quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine);
		((IntergreenSettings)settings).MaximumDistanceForBoundaryIntergreenChecking = 0.5;
		// Despite the helper's name, the value 0 lands in TurningMovementThreshold.
		SetXomSetting(settings, 0);
		((IntergreenSettings)settings).DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
		SetDefaultLaneWidth(settings, 3.0);
		SetDefaultPedWalkSpeed(settings, 1.2);
		SetDefaultPedClearanceTime(settings, 2);
		// Only the default is ToCentreLine. Every crossing below passes ToFurthestEdge to Create
		// explicitly instead.
		SetDefaultConflictDistanceMethod(settings, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine);

		// Phases are fetched by number through GetOrCreateStop. Seven are FullGreen (1–6 and 15)
		// and twelve are Pedestrian (7–14 and 16–19). Each of the seven FullGreen phases controls
		// at least one of lanes 1–14, and each Pedestrian phase is tied to exactly one of the
		// twelve crossings.
		object phases = GetPhases(GetController(junction));
		object phase1 = GetPhase(phases, 1);
		SetPhaseType(phase1, SignalPhase.ePhaseType.FullGreen);
		object phase2 = GetPhase(phases, 2);
		SetPhaseType(phase2, SignalPhase.ePhaseType.FullGreen);
		object phase3 = GetPhase(phases, 3);
		SetPhaseType(phase3, SignalPhase.ePhaseType.FullGreen);
		object phase4 = GetPhase(phases, 4);
		SetPhaseType(phase4, SignalPhase.ePhaseType.FullGreen);
		object phase5 = GetPhase(phases, 5);
		SetPhaseType(phase5, SignalPhase.ePhaseType.FullGreen);
		object phase6 = GetPhase(phases, 6);
		SetPhaseType(phase6, SignalPhase.ePhaseType.FullGreen);
		object phase7 = GetPhase(phases, 7);
		SetPhaseType(phase7, SignalPhase.ePhaseType.Pedestrian);
		object phase8 = GetPhase(phases, 8);
		SetPhaseType(phase8, SignalPhase.ePhaseType.Pedestrian);
		object phase9 = GetPhase(phases, 9);
		SetPhaseType(phase9, SignalPhase.ePhaseType.Pedestrian);
		object phase10 = GetPhase(phases, 10);
		SetPhaseType(phase10, SignalPhase.ePhaseType.Pedestrian);
		object phase11 = GetPhase(phases, 11);
		SetPhaseType(phase11, SignalPhase.ePhaseType.Pedestrian);
		object phase12 = GetPhase(phases, 12);
		SetPhaseType(phase12, SignalPhase.ePhaseType.Pedestrian);
		object phase13 = GetPhase(phases, 13);
		SetPhaseType(phase13, SignalPhase.ePhaseType.Pedestrian);
		object phase14 = GetPhase(phases, 14);
		SetPhaseType(phase14, SignalPhase.ePhaseType.Pedestrian);
		object phase15 = GetPhase(phases, 15);
		// Phase 15 is full green while its neighbours are pedestrian. It controls only lane 6.
		SetPhaseType(phase15, SignalPhase.ePhaseType.FullGreen);
		object phase16 = GetPhase(phases, 16);
		SetPhaseType(phase16, SignalPhase.ePhaseType.Pedestrian);
		object phase17 = GetPhase(phases, 17);
		SetPhaseType(phase17, SignalPhase.ePhaseType.Pedestrian);
		object phase18 = GetPhase(phases, 18);
		SetPhaseType(phase18, SignalPhase.ePhaseType.Pedestrian);
		object phase19 = GetPhase(phases, 19);
		SetPhaseType(phase19, SignalPhase.ePhaseType.Pedestrian);

		// Lanes 1–14 are the start lanes of the turn paths below, and 15–22 are their end lanes.
		// Each start lane gets one FullGreen phase as the first ConnectPhases argument and null as
		// the second. Every lane is inserted with width 3.0 and with HasAdvancedCycleStopline
		// false.
		object lanes = GetLanes(GetJunctionGeometry(junction));
		// A lane is a start point and an end point. Lane 1 runs from (69.44, 72.30) to (67.35,
		// 59.09), a delta of (-2.09, -13.22). That delta, scaled, reappears as the start direction
		// of the turn path from lane 1, so moving these points means updating that vector too.
		object lane1 = CreateTurnPath(lanes, 1, new PointD(69.4427490234375, 72.3039970397949), new PointD(67.3546142578125, 59.0864868164063), 3.0);
		SetHasAdvancedCycleStopline(lane1, false);
		// Phase 1 controls lanes 1–3. Similarly phase 2 controls 4–5, phase 15 lane 6, phase 5
		// lane 7, phase 4 lanes 8–9, phase 3 lanes 10–12 and phase 6 lanes 13–14.
		ConnectPhases(lane1, phase1, null);
		object lane2 = CreateTurnPath(lanes, 2, new PointD(73.4000854492188, 70.8793640136719), new PointD(72.5783004760742, 59.0073471069336), 3.0);
		SetHasAdvancedCycleStopline(lane2, false);
		ConnectPhases(lane2, phase1, null);
		object lane3 = CreateTurnPath(lanes, 3, new PointD(76.4076690673828, 70.8002090454102), new PointD(75.5858840942383, 58.7699012756348), 3.0);
		SetHasAdvancedCycleStopline(lane3, false);
		ConnectPhases(lane3, phase1, null);
		object lane4 = CreateTurnPath(lanes, 4, new PointD(88.675422668457, 24.2618999481201), new PointD(89.5948715209961, 36.2130641937256), 3.0);
		SetHasAdvancedCycleStopline(lane4, false);
		ConnectPhases(lane4, phase2, null);
		object lane5 = CreateTurnPath(lanes, 5, new PointD(91.7621383666992, 23.9453125), new PointD(92.8398818969727, 36.0547714233398), 3.0);
		SetHasAdvancedCycleStopline(lane5, false);
		ConnectPhases(lane5, phase2, null);
		object lane6 = CreateTurnPath(lanes, 6, new PointD(94.8488540649414, 27.1903305053711), new PointD(99.5673522949219, 36.2130603790283), 3.0);
		SetHasAdvancedCycleStopline(lane6, false);
		ConnectPhases(lane6, phase15, null);
		object lane7 = CreateTurnPath(lanes, 7, new PointD(86.7759017944336, 25.290807723999), new PointD(83.1839752197266, 31.6225509643555), 3.0);
		SetHasAdvancedCycleStopline(lane7, false);
		ConnectPhases(lane7, phase5, null);
		object lane8 = CreateTurnPath(lanes, 8, new PointD(45.6987075805664, 13.1022043228149), new PointD(54.6119842529297, 11.5984153747559), 3.0);
		SetHasAdvancedCycleStopline(lane8, false);
		ConnectPhases(lane8, phase4, null);
		object lane9 = CreateTurnPath(lanes, 9, new PointD(46.8859100341797, 16.8221035003662), new PointD(55.4825973510742, 15.2391662597656), 3.0);
		SetHasAdvancedCycleStopline(lane9, false);
		ConnectPhases(lane9, phase4, null);
		object lane10 = CreateTurnPath(lanes, 10, new PointD(46.7276191711426, 18.7216243743896), new PointD(55.1767921447754, 24.1036071777344), 3.0);
		SetHasAdvancedCycleStopline(lane10, false);
		ConnectPhases(lane10, phase3, null);
		object lane11 = CreateTurnPath(lanes, 11, new PointD(44.7489471435547, 20.858585357666), new PointD(53.7305870056152, 26.5679302215576), 3.0);
		SetHasAdvancedCycleStopline(lane11, false);
		ConnectPhases(lane11, phase3, null);
		object lane12 = CreateTurnPath(lanes, 12, new PointD(43.0868682861328, 23.3121395111084), new PointD(52.0792922973633, 29.1690006256104), 3.0);
		SetHasAdvancedCycleStopline(lane12, false);
		ConnectPhases(lane12, phase3, null);
		object lane13 = CreateTurnPath(lanes, 13, new PointD(80.3649978637695, 77.6859741210938), new PointD(81.6010360717773, 66.4363555908203), 3.0);
		SetHasAdvancedCycleStopline(lane13, false);
		ConnectPhases(lane13, phase6, null);
		object lane14 = CreateTurnPath(lanes, 14, new PointD(83.2934341430664, 78.1608581542969), new PointD(84.6086196899414, 66.6845779418945), 3.0);
		SetHasAdvancedCycleStopline(lane14, false);
		ConnectPhases(lane14, phase6, null);
		object lane15 = CreateTurnPath(lanes, 15, new PointD(53.534236907959, 38.5874671936035), new PointD(43.0565528869629, 30.9893760681152), 3.0);
		SetHasAdvancedCycleStopline(lane15, false);
		// Lanes 15–22 are the only lanes given null for both phases. They act purely as turn path
		// destinations here.
		ConnectPhases(lane15, null, null);
		// Lanes 16, 17 and 22 have negative y values, so geometry coordinates are not limited to
		// non-negative values.
		object lane16 = CreateTurnPath(lanes, 16, new PointD(67.4475631713867, -3.30781988799572), new PointD(66.6552963256836, -14.5365848988295), 3.0);
		SetHasAdvancedCycleStopline(lane16, false);
		ConnectPhases(lane16, null, null);
		object lane17 = CreateTurnPath(lanes, 17, new PointD(71.2543792724609, -3.3938182592392), new PointD(70.3199768066406, -16.1860810518265), 3.0);
		SetHasAdvancedCycleStopline(lane17, false);
		ConnectPhases(lane17, null, null);
		object lane18 = CreateTurnPath(lanes, 18, new PointD(126.829658508301, 47.0645561218262), new PointD(138.971794128418, 42.9426040649414), 3.0);
		SetHasAdvancedCycleStopline(lane18, false);
		ConnectPhases(lane18, null, null);
		object lane19 = CreateTurnPath(lanes, 19, new PointD(127.824600219727, 50.7600936889648), new PointD(139.824600219727, 46.3538703918457), 3.0);
		SetHasAdvancedCycleStopline(lane19, false);
		ConnectPhases(lane19, null, null);
		object lane20 = CreateTurnPath(lanes, 20, new PointD(90.0163650512695, 73.5018997192383), new PointD(87.9448776245117, 86.2941589355469), 3.0);
		SetHasAdvancedCycleStopline(lane20, false);
		ConnectPhases(lane20, null, null);
		object lane21 = CreateTurnPath(lanes, 21, new PointD(93.4276351928711, 74.3547134399414), new PointD(91.3561477661133, 87.0048446655273), 3.0);
		SetHasAdvancedCycleStopline(lane21, false);
		ConnectPhases(lane21, null, null);
		object lane22 = CreateTurnPath(lanes, 22, new PointD(75.5441665649414, -6.03647518157959), new PointD(74.8273620605469, -16.5654530525208), 3.0);
		SetHasAdvancedCycleStopline(lane22, false);
		ConnectPhases(lane22, null, null);

		// Each crossing is created from two LineSegments as its sides, with walk speed 1.2,
		// clearance 2 and edgeMethod, and is then given a stored distance, the computed flag and
		// one pedestrian phase.
		object crossings = GetPedCrossings(GetJunctionGeometry(junction));
		// Passed explicitly to every Create call, so these crossings use ToFurthestEdge regardless
		// of the ToCentreLine default written to settings earlier.
		PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod edgeMethod = PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge;
		object crossing1 = CreatePedCrossing(crossings, 1, new LineSegment(56.5905151367188, 9.01454305648804, 59.5857734680176, 18.5587420463562), new LineSegment(58.9859504699707, 7.77737283706665, 62.1765518188477, 17.6471438407898), 1.2, 2, edgeMethod);
		// The stored distance is set to 0 and the crossing is marked as computed, so it works
		// its distance out from its geometry; the stored 0 is used only if that is switched off.
		SetPedConflictDistance(crossing1, 0.0);
		SetPedCrossingFlag(crossing1, true);
		// Crossings are not paired with phases in numeric order. Crossings 1 to 12 take phases 7,
		// 8, 11, 10, 19, 17, 18, 14, 16, 13, 9 and 12, which uses all twelve pedestrian phases
		// exactly once.
		SetPedCrossingPhase(crossing1, phase7);
		object crossing2 = CreatePedCrossing(crossings, 2, new LineSegment(58.3486022949219, 24.0559349060059, 53.2696952819824, 32.0373935699463), new LineSegment(60.5486907958984, 25.5535659790039, 55.404670715332, 33.5350227355957), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing2, 0.0);
		SetPedCrossingFlag(crossing2, true);
		SetPedCrossingPhase(crossing2, phase8);
		object crossing3 = CreatePedCrossing(crossings, 3, new LineSegment(57.3718948364258, 38.1206169128418, 54.4417533874512, 41.4789619445801), new LineSegment(59.702205657959, 39.8135833740234, 56.1860389709473, 43.5626182556152), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing3, 0.0);
		SetPedCrossingFlag(crossing3, true);
		SetPedCrossingPhase(crossing3, phase11);
		object crossing4 = CreatePedCrossing(crossings, 4, new LineSegment(77.0363960266113, 53.6829223632813, 62.6461486816406, 54.37158203125), new LineSegment(77.2830581665039, 56.2874946594238, 63.6741790771484, 57.1714973449707), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing4, 0.0);
		SetPedCrossingFlag(crossing4, true);
		SetPedCrossingPhase(crossing4, phase10);
		object crossing5 = CreatePedCrossing(crossings, 5, new LineSegment(83.4827041625977, 40.2693901062012, 78.8595962524414, 48.7066459655762), new LineSegment(85.8130187988281, 41.6367874145508, 81.3201370239258, 50.0089302062988), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing5, 0.0);
		SetPedCrossingFlag(crossing5, true);
		SetPedCrossingPhase(crossing5, phase19);
		object crossing6 = CreatePedCrossing(crossings, 6, new LineSegment(86.8452072143555, 61.7454147338867, 80.7382659912109, 60.9243431091309), new LineSegment(86.4346694946289, 64.4238967895508, 80.4348678588867, 63.6563987731934), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing6, 0.0);
		SetPedCrossingFlag(crossing6, true);
		SetPedCrossingPhase(crossing6, phase17);
		object crossing7 = CreatePedCrossing(crossings, 7, new LineSegment(99.1662368774414, 69.5130081176758, 89.0415649414063, 68.102668762207), new LineSegment(100.148506164551, 72.3522033691406, 88.6845932006836, 70.8347244262695), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing7, 0.0);
		SetPedCrossingFlag(crossing7, true);
		SetPedCrossingPhase(crossing7, phase18);
		object crossing8 = CreatePedCrossing(crossings, 8, new LineSegment(101.309020996094, 47.3351783752441, 101.25545501709, 58.942268371582), new LineSegment(104.005523681641, 47.60302734375, 104.112663269043, 58.0851554870605), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing8, 0.0);
		SetPedCrossingFlag(crossing8, true);
		SetPedCrossingPhase(crossing8, phase14);
		object crossing9 = CreatePedCrossing(crossings, 9, new LineSegment(103.165000915527, 36.9493942260743, 99.5741958618164, 40.3034858703614), new LineSegment(105.146148681641, 39.0591888427735, 101.610549926758, 42.5187873840332), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing9, 0.0);
		SetPedCrossingFlag(crossing9, true);
		SetPedCrossingPhase(crossing9, phase16);
		object crossing10 = CreatePedCrossing(crossings, 10, new LineSegment(94.86572265625, 38.3817863464355, 88.5930862426758, 38.6646308898926), new LineSegment(95.0434112548828, 40.9561080932617, 88.8070220947266, 41.2752113342285), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing10, 0.0);
		SetPedCrossingFlag(crossing10, true);
		SetPedCrossingPhase(crossing10, phase13);
		object crossing11 = CreatePedCrossing(crossings, 11, new LineSegment(84.8585052490234, 34.9372711181641, 79.9636688232422, 32.7545623779297), new LineSegment(83.5858612060547, 37.2215270996094, 78.5459976196289, 35.0025634765625), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing11, 0.0);
		SetPedCrossingFlag(crossing11, true);
		SetPedCrossingPhase(crossing11, phase9);
		object crossing12 = CreatePedCrossing(crossings, 12, new LineSegment(74.9600677490234, 20.3977909088134, 67.9260025024415, 20.7531471252441), new LineSegment(75.0652236938477, 23.1171455383301, 68.1036911010743, 23.4362449645996), 1.2, 2, edgeMethod);
		SetPedConflictDistance(crossing12, 0.0);
		SetPedCrossingFlag(crossing12, true);
		SetPedCrossingPhase(crossing12, phase12);

		// The same policy value written as the default for new turn paths earlier, applied
		// directly to each path below.
		quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy adjustmentPolicy = quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;

		// Each turn path is found or created between a start lane and an end lane, given movement
		// index 0 and the policy. Its spline then gets interior points and start and end direction
		// vectors. The vectors follow the lanes: lane 8's delta (8.91, -1.50) times about 1.565
		// gives the start vector (13.945, -2.353), whose length is sqrt(13.945² + 2.353²) ≈
		// sqrt(200) ≈ 14.14. Lane 16's delta (-0.792, -11.229) times about 1.256 gives the end
		// vector.
		object turnPath1 = CreateTurnPathBetween(lanes, lane8, lane16);
		SetTurnPathIndex(turnPath1, 0);
		SetTurnPathPolicy(turnPath1, adjustmentPolicy);
		// InsertAt with index 1 adds the single interior point used by most paths. Paths 13 to 16
		// add a second point.
		AddTurnPathPoint(GetTurnPathGeometry(turnPath1), 1, new PointD(63.7845420837402, 6.47522878646851));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath1), new Vector2D(13.9450606718023, -2.3527181853661));
		// Every path ending on lane 16 uses this identical end vector, and the same holds for each
		// end lane. Changing a lane's ends therefore means recomputing the vector in every path
		// that uses that lane.
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath1), new Vector2D(-0.995350754010149, -14.1070647860032));

		// Paths 2 and 3 both start on lane 9 and repeat the same start vector. Paths 6 and 7 (lane
		// 3), 9 and 10 (lane 6) and 16 and 17 (lane 11) share start vectors in the same way.
		object turnPath2 = CreateTurnPathBetween(lanes, lane9, lane17);
		SetTurnPathIndex(turnPath2, 0);
		SetTurnPathPolicy(turnPath2, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath2), 1, new PointD(66.929557800293, 8.04773807525635));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath2), new Vector2D(13.9083194576686, -2.56098611152774));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath2), new Vector2D(-1.03025824061365, -14.1045584105865));

		object turnPath3 = CreateTurnPathBetween(lanes, lane9, lane22);
		SetTurnPathIndex(turnPath3, 0);
		SetTurnPathPolicy(turnPath3, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath3), 1, new PointD(69.5959854125977, 6.47522878646851));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath3), new Vector2D(13.9083194576686, -2.56098611152774));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath3), new Vector2D(-0.960562009840495, -14.1094762704096));

		// Path 4 ends on lane 15, which is also the end lane of path 8 from lane 7, so both repeat
		// the end vector (-11.449, -8.302).
		object turnPath4 = CreateTurnPathBetween(lanes, lane1, lane15);
		SetTurnPathIndex(turnPath4, 0);
		SetTurnPathPolicy(turnPath4, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath4), 1, new PointD(61.3915901184082, 46.6767692565918));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath4), new Vector2D(-2.20683943135728, -13.968888993911));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath4), new Vector2D(-11.4487014311809, -8.30224280177814));

		object turnPath5 = CreateTurnPathBetween(lanes, lane2, lane16);
		SetTurnPathIndex(turnPath5, 0);
		SetTurnPathPolicy(turnPath5, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath5), 1, new PointD(69.3568420410156, 16.2181129455566));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath5), new Vector2D(-0.976586509399534, -14.1083761925198));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath5), new Vector2D(-0.995350754010149, -14.1070647860032));

		object turnPath6 = CreateTurnPathBetween(lanes, lane3, lane17);
		SetTurnPathIndex(turnPath6, 0);
		SetTurnPathPolicy(turnPath6, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath6), 1, new PointD(73.42724609375, 28.2785758972168));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath6), new Vector2D(-0.963796979142458, -14.1092556636768));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath6), new Vector2D(-1.03025824061365, -14.1045584105865));

		object turnPath7 = CreateTurnPathBetween(lanes, lane3, lane22);
		SetTurnPathIndex(turnPath7, 0);
		SetTurnPathPolicy(turnPath7, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath7), 1, new PointD(72.7488479614258, 14.8613119125366));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath7), new Vector2D(-0.963796979142458, -14.1092556636768));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath7), new Vector2D(-0.960562009840495, -14.1094762704096));

		object turnPath8 = CreateTurnPathBetween(lanes, lane7, lane15);
		SetTurnPathIndex(turnPath8, 0);
		SetTurnPathPolicy(turnPath8, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath8), 1, new PointD(68.2665100097656, 44.0009346008301));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath8), new Vector2D(-6.97804182288117, 12.300688286357));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath8), new Vector2D(-11.4487014311809, -8.30224280177814));

		// Lane 6 is the only lane under phase 15, and both of its paths (to lanes 18 and 19) start
		// with the same vector.
		object turnPath9 = CreateTurnPathBetween(lanes, lane6, lane18);
		SetTurnPathIndex(turnPath9, 0);
		SetTurnPathPolicy(turnPath9, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath9), 1, new PointD(112.097129821777, 45.636173248291));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath9), new Vector2D(6.55366319335368, 12.5319391455625));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath9), new Vector2D(13.3915295813346, -4.54609013023723));

		object turnPath10 = CreateTurnPathBetween(lanes, lane6, lane19);
		SetTurnPathIndex(turnPath10, 0);
		SetTurnPathPolicy(turnPath10, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath10), 1, new PointD(110.31950378418, 45.636173248291));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath10), new Vector2D(6.55366319335368, 12.5319391455625));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath10), new Vector2D(13.2754895602086, -4.87456428173771));

		object turnPath11 = CreateTurnPathBetween(lanes, lane5, lane21);
		SetTurnPathIndex(turnPath11, 0);
		SetTurnPathPolicy(turnPath11, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath11), 1, new PointD(94.7311553955078, 58.6264686584473));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath11), new Vector2D(1.25369655267893, 14.0864560821308));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath11), new Vector2D(-2.28536835323496, 13.9562563565604));

		object turnPath12 = CreateTurnPathBetween(lanes, lane4, lane20);
		SetTurnPathIndex(turnPath12, 0);
		SetTurnPathPolicy(turnPath12, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath12), 1, new PointD(91.6545028686523, 57.5325469970703));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath12), new Vector2D(1.08480303716246, 14.1004681613967));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath12), new Vector2D(-2.26062920075087, 13.960284940384));

		object turnPath13 = CreateTurnPathBetween(lanes, lane14, lane19);
		SetTurnPathIndex(turnPath13, 0);
		SetTurnPathPolicy(turnPath13, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath13), 1, new PointD(89.5350341796875, 54.4558982849121));
		// The second interior point is inserted at index 2 after index 1 has been filled, so it
		// follows the first point along the path. Swapping the two calls would change the point
		// order.
		AddTurnPathPoint(GetTurnPathGeometry(turnPath13), 2, new PointD(107.858184814453, 52.5415382385254));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath13), new Vector2D(1.61015468574641, -14.0501744433288));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath13), new Vector2D(13.2754895602086, -4.87456428173771));

		object turnPath14 = CreateTurnPathBetween(lanes, lane13, lane18);
		SetTurnPathIndex(turnPath14, 0);
		SetTurnPathPolicy(turnPath14, adjustmentPolicy);
		// Path 14 ends on lane 18, like paths 9 and 18, and all three use the end vector (13.392,
		// -4.546).
		AddTurnPathPoint(GetTurnPathGeometry(turnPath14), 1, new PointD(87.6890487670898, 51.6527290344238));
		AddTurnPathPoint(GetTurnPathGeometry(turnPath14), 2, new PointD(107.174491882324, 49.7383728027344));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath14), new Vector2D(1.54455486303029, -14.0575371340463));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath14), new Vector2D(13.3915295813346, -4.54609013023723));

		object turnPath15 = CreateTurnPathBetween(lanes, lane12, lane20);
		SetTurnPathIndex(turnPath15, 0);
		SetTurnPathPolicy(turnPath15, adjustmentPolicy);
		// Path 15 runs from lane 12 to lane 20 through two interior points. Its end vector matches
		// path 12, which also ends on lane 20.
		AddTurnPathPoint(GetTurnPathGeometry(turnPath15), 1, new PointD(76.4763717651367, 43.6534423828125));
		AddTurnPathPoint(GetTurnPathGeometry(turnPath15), 2, new PointD(91.039176940918, 54.7977485656738));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath15), new Vector2D(11.8502815294413, 7.71821402093659));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath15), new Vector2D(-2.26062920075087, 13.960284940384));

		object turnPath16 = CreateTurnPathBetween(lanes, lane11, lane21);
		SetTurnPathIndex(turnPath16, 0);
		SetTurnPathPolicy(turnPath16, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath16), 1, new PointD(73.809944152832, 39.346134185791));
		AddTurnPathPoint(GetTurnPathGeometry(turnPath16), 2, new PointD(93.5004959106445, 53.5670890808105));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath16), new Vector2D(11.93493190805, 7.58665936695534));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath16), new Vector2D(-2.28536835323496, 13.9562563565604));

		object turnPath17 = CreateTurnPathBetween(lanes, lane11, lane19);
		SetTurnPathIndex(turnPath17, 0);
		SetTurnPathPolicy(turnPath17, adjustmentPolicy);
		AddTurnPathPoint(GetTurnPathGeometry(turnPath17), 1, new PointD(95.2097473144531, 49.6700019836426));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath17), new Vector2D(11.93493190805, 7.58665936695534));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath17), new Vector2D(13.2754895602086, -4.87456428173771));

		object turnPath18 = CreateTurnPathBetween(lanes, lane10, lane18);
		SetTurnPathIndex(turnPath18, 0);
		SetTurnPathPolicy(turnPath18, adjustmentPolicy);
		// Path 18 from lane 10 is the last geometry step. The image that follows does not
		// reference any lane, crossing or path.
		AddTurnPathPoint(GetTurnPathGeometry(turnPath18), 1, new PointD(94.6627807617188, 46.8668327331543));
		SetTurnPathStartDirection(GetTurnPathGeometry(turnPath18), new Vector2D(11.9278257623917, 7.59782683285322));
		SetTurnPathEndDirection(GetTurnPathGeometry(turnPath18), new Vector2D(13.3915295813346, -4.54609013023723));

		// The file path comes from resource text. The System.Drawing Bitmap(string) constructor
		// throws if the file can't be opened, and by then all phases, lanes, crossings and turn
		// paths have already been written.
		Bitmap bitmap = new Bitmap((string)LoadResourceString(99688));
		// CreateDiagram takes the bitmap, and the object it returns is treated as ImageElement by
		// every later step.
		object image = ImportBackgroundImage(junction, bitmap);
		// The calibrator is reached three times. Twice it is reached directly through
		// GetCalibrator and once through GetCalibrationSettings, which makes the same
		// GetCalibrator call. The length goes in through SetFraction.
		SetCalibrationLength(((ImageElement)image).GetCalibrator(), 113.5);
		SetCalibrationBounds(GetCalibrationSettings(image), new LineSegment(524.442077636719, 2601.18212890625, 1201.59887695313, 2972.52197265625));
		// CalibrationPerformed is set to true only after both the length and the segment have been
		// written.
		SetCalibrationPerformed(((ImageElement)image).GetCalibrator(), true);
		// Translation, scale, rotation and opacity are set after calibration, each through its own
		// ImageElement member.
		SetImageOrigin(image, new PointD(-28.9994994827071, -26.2521784790822));
		SetImageScale(image, 1.46962752198716);
		SetImageRotation(image, 0.0);
		SetImageOpacity(image, 0.7);
	}

	/// <summary>
	/// Returns ResourceStrings.xhw(id) as object. Callers cast the result to string, so the cast,
	/// not this method, is where a non-string value would fail.
	/// </summary>
	internal static object LoadResourceString(int id)
	{
		return ResourceStrings.xhw(id);
	}

	/// <summary>
	/// Casts the name to string. A null argument becomes a null string without error.
	/// </summary>
	internal static void SetProjectName(object project, object name)
	{
		((ProjectSettings)project).ProjectName = (string)name;
	}

	/// <summary>
	/// Returns GetSignalPlan from the ConflictAnalyzer. BuildJunction and the Set helpers then
	/// treat that result as ProjectSettings.
	/// </summary>
	internal static object GetProjectInfo(object junction)
	{
		return ((ConflictAnalyzer)junction).GetSignalPlan();
	}

	internal static void SetProjectNotes(object project, object notes)
	{
		((ProjectSettings)project).Notes = (string)notes;
	}

	internal static void SetUserName(object project, object userName)
	{
		((ProjectSettings)project).UserName = (string)userName;
	}

	internal static void SetOrganisationName(object project, object organisationName)
	{
		((ProjectSettings)project).OrganisationName = (string)organisationName;
	}

	internal static void SetAddress(object project, object address)
	{
		((ProjectSettings)project).Address = (string)address;
	}

	/// <summary>
	/// Returns JunctionSettings. The helpers that follow cast it to IntergreenSettings.
	/// </summary>
	internal static object GetJunctionSettings(object junction)
	{
		return ((ConflictAnalyzer)junction).JunctionSettings;
	}

	internal static void SetAdvancedCycleStopLineUsagePolicy(object settings, quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy policy)
	{
		((IntergreenSettings)settings).AdvancedCycleStopLineUsagePolicy = policy;
	}

	/// <summary>
	/// Writes the integer into TurningMovementThreshold.
	/// </summary>
	internal static void SetXomSetting(object settings, int value)
	{
		((IntergreenSettings)settings).TurningMovementThreshold = value;
	}

	internal static void SetDefaultLaneWidth(object settings, double width)
	{
		((IntergreenSettings)settings).DefaultLaneWidthForNewLanes = width;
	}

	internal static void SetDefaultPedWalkSpeed(object settings, double walkSpeed)
	{
		((IntergreenSettings)settings).DefaultPedCrossingWalkSpeedForNewPedCrossings = walkSpeed;
	}

	/// <summary>
	/// The clearance time is an int here and in CreatePedCrossing, unlike the walk speed, which is
	/// a double.
	/// </summary>
	internal static void SetDefaultPedClearanceTime(object settings, int clearanceTime)
	{
		((IntergreenSettings)settings).DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = clearanceTime;
	}

	internal static void SetDefaultConflictDistanceMethod(object settings, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod method)
	{
		((IntergreenSettings)settings).DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = method;
	}

	/// <summary>
	/// Returns the Controller. GetPhases then casts it to PhaseController.
	/// </summary>
	internal static object GetController(object junction)
	{
		return ((ConflictAnalyzer)junction).Controller;
	}

	internal static object GetPhases(object controller)
	{
		return ((PhaseController)controller).Phases;
	}

	internal static void SetPhaseType(object phase, SignalPhase.ePhaseType phaseType)
	{
		((SignalPhase)phase).PhaseType = phaseType;
	}

	/// <summary>
	/// Casts the collection to StopCollection and passes the number straight to GetOrCreateStop.
	/// The result is cast to SignalPhase wherever it is used.
	/// </summary>
	internal static object GetPhase(object phases, int number)
	{
		return ((StopCollection)phases).GetOrCreateStop(number);
	}

	/// <summary>
	/// Returns JunctionGeometry. GetLanes and GetPedCrossings cast it to SignalController.
	/// </summary>
	internal static object GetJunctionGeometry(object junction)
	{
		return ((ConflictAnalyzer)junction).JunctionGeometry;
	}

	internal static object GetLanes(object geometry)
	{
		return ((SignalController)geometry).Lanes;
	}

	/// <summary>
	/// Casts both phases to SignalPhase and passes them through. A null argument casts to null
	/// without error, which is how lanes 15–22 receive two nulls.
	/// </summary>
	internal static void ConnectPhases(object lane, object phase, object secondPhase)
	{
		((SignalLane)lane).SetControllingPhase((SignalPhase)phase, (SignalPhase)secondPhase);
	}

	internal static void SetHasAdvancedCycleStopline(object lane, bool hasAdvancedCycleStopline)
	{
		((SignalLane)lane).HasAdvancedCycleStopline = hasAdvancedCycleStopline;
	}

	/// <summary>
	/// Calls InsertLane with the number, both points and the width. The result is used both as a
	/// SignalLane and as a turn path endpoint.
	/// </summary>
	internal static object CreateTurnPath(object lanes, int number, PointD start, PointD end, double width)
	{
		return ((LaneCollection)lanes).InsertLane(number, start, end, width);
	}

	internal static object GetPedCrossings(object geometry)
	{
		return ((SignalController)geometry).PedCrossings;
	}

	/// <summary>
	/// Casts both sides to LineSegment and forwards all six values to PedCrossingCollection.Create
	/// in the same order.
	/// </summary>
	internal static object CreatePedCrossing(object crossings, int number, object firstSide, object secondSide, double walkSpeed, int clearanceTime, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod method)
	{
		return ((PedCrossingCollection)crossings).Create(number, (LineSegment)firstSide, (LineSegment)secondSide, walkSpeed, clearanceTime, method);
	}

	/// <summary>
	/// This only sets the stored value. It is used when SetPedCrossingFlag turns computing off.
	/// </summary>
	internal static void SetPedConflictDistance(object crossing, double distance)
	{
		((PedCrossing)crossing).SetCachedDistance(distance);
	}

	/// <summary>
	/// Casts the phase to SignalPhase. BuildJunction passes only Pedestrian-type phases here.
	/// </summary>
	internal static void SetPedCrossingPhase(object crossing, object phase)
	{
		((PedCrossing)crossing).SetControllingPhase((SignalPhase)phase);
	}

	/// <summary>
	/// The boolean marks the conflict distance as computed from the crossing's geometry.
	/// </summary>
	internal static void SetPedCrossingFlag(object crossing, bool value)
	{
		((PedCrossing)crossing).SetDistanceComputed(value);
	}

	/// <summary>
	/// Casts both lanes to SignalLane and asks the lane collection for the path between them
	/// through GetOrCreateTurnPath. The following helpers cast the result to TurnPath.
	/// </summary>
	internal static object CreateTurnPathBetween(object lanes, object fromLane, object toLane)
	{
		return ((LaneCollection)lanes).GetOrCreateTurnPath((SignalLane)fromLane, (SignalLane)toLane);
	}

	internal static void SetTurnPathIndex(object turnPath, int index)
	{
		((TurnPath)turnPath).SetMovementIndex(index);
	}

	internal static void SetTurnPathPolicy(object turnPath, quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy policy)
	{
		((TurnPath)turnPath).TurningMovementIntergreenAdjustmentPolicy = policy;
	}

	/// <summary>
	/// Returns GetTurnGeometry. AddTurnPathPoint and the direction setters cast that result to
	/// BezierSpline, so all three act on the same geometry object the path holds.
	/// </summary>
	internal static object GetTurnPathGeometry(object turnPath)
	{
		return ((TurnPath)turnPath).GetTurnGeometry();
	}

	/// <summary>
	/// Forwards the index and point to BezierSpline.InsertAt.
	/// </summary>
	internal static void AddTurnPathPoint(object spline, int index, PointD point)
	{
		((BezierSpline)spline).InsertAt(index, point);
	}

	internal static void SetTurnPathEndDirection(object spline, Vector2D direction)
	{
		((BezierSpline)spline).EndDirection = direction;
	}

	internal static void SetTurnPathStartDirection(object spline, Vector2D direction)
	{
		((BezierSpline)spline).StartDirection = direction;
	}

	/// <summary>
	/// Casts to Bitmap and calls CreateDiagram. The returned element carries the calibrator and the
	/// placement properties set afterwards.
	/// </summary>
	internal static object ImportBackgroundImage(object junction, object bitmap)
	{
		return ((ConflictAnalyzer)junction).CreateDiagram((Bitmap)bitmap);
	}

	/// <summary>
	/// The length value is written through SegmentEditor.SetFraction.
	/// </summary>
	internal static void SetCalibrationLength(object calibrator, double length)
	{
		((SegmentEditor)calibrator).SetFraction(length);
	}

	/// <summary>
	/// Returns the same GetCalibrator result that BuildJunction also fetches directly, so both
	/// routes reach one SegmentEditor.
	/// </summary>
	internal static object GetCalibrationSettings(object image)
	{
		return ((ImageElement)image).GetCalibrator();
	}

	/// <summary>
	/// Casts the segment to LineSegment and hands it to SetSegment.
	/// </summary>
	internal static void SetCalibrationBounds(object calibrator, object segment)
	{
		((SegmentEditor)calibrator).SetSegment((LineSegment)segment);
	}

	internal static void SetCalibrationPerformed(object calibrator, bool performed)
	{
		((SegmentEditor)calibrator).CalibrationPerformed = performed;
	}

	/// <summary>
	/// The origin point is applied as a translation through SetTranslation.
	/// </summary>
	internal static void SetImageOrigin(object image, PointD origin)
	{
		((ImageElement)image).SetTranslation(origin);
	}

	internal static void SetImageScale(object image, double scale)
	{
		((ImageElement)image).Scale = scale;
	}

	internal static void SetImageRotation(object image, double rotation)
	{
		((ImageElement)image).Rotation = rotation;
	}

	internal static void SetImageOpacity(object image, double opacity)
	{
		((ImageElement)image).Opacity = opacity;
	}

	/// <summary>
	/// Called only from the static constructor, so it runs once per type load.
	/// </summary>
	internal static void InitialiseResources()
	{
		ResourceStrings.xhr();
	}
}
