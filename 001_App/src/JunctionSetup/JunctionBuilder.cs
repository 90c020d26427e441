/*
 * Fills a signal-controlled junction model with one fixed layout. The model arrives as an untyped
 * object and is cast to ConflictAnalyzer. BuildJunctionLayout sets the project text and intergreen
 * settings, then types 22 phases and adds 30 lanes, 10 pedestrian crossings and 29 turn paths. It
 * then records two mutual phase conflict overrides and places a calibrated background image. The
 * order matters: phases come first because lanes, crossings and phase pairs take SignalPhase
 * references, and lanes come before the turn paths that join them. The private helpers group the
 * steps for each item, and the internal one-line wrappers cast their object arguments to concrete
 * model types and forward to one member.
 */
using System.Drawing;
using App.Drawing2;
using App.Routing;
using Bootstrap;
using Conflicts.Manager;
using Conflicts.OverrideModel;
using Conflicts.OverrideStore;
using Controllers;
using CrossingCollections;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using Geometry9;
using JunctionLanes;
using PedestrianCrossings;
using PhasePairs;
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

namespace JunctionSetup
{
    /// <summary>
    /// Holds no instance state: all the work is static, and the instance constructor only runs a
    /// global initialisation check.
    /// </summary>
    public class JunctionBuilder
    {
        /// <summary>
        /// Expects a to be a ConflictAnalyzer, because every helper casts it. Any other type throws
        /// InvalidCastException at the first helper call, before anything has been written.
        /// </summary>
        public static void BuildJunctionLayout(object a)
        {
            // The signal plan is returned as object and cast to ProjectSettings by each setter
            // below. Every text field except Notes is read from a numbered resource string, and
            // Notes is assigned directly.
            object projectInfo = GetProjectInfo(a);
            SetProjectName(projectInfo, LoadResourceString(98218));
            SetProjectTitle(projectInfo, LoadResourceString(98264));
            SetNotes(projectInfo, "");
            SetLocation(projectInfo, LoadResourceString(98300));
            SetUserName(projectInfo, LoadResourceString(98330));
            SetOrganisationName(projectInfo, LoadResourceString(97496));
            // Calls ResourceStrings.GetString directly instead of going through
            // LoadResourceString. The result is the same, because LoadResourceString only forwards
            // to that call.
            SetAddress(projectInfo, ResourceStrings.GetString(98362));

            // This is the same IntergreenSettings object that the walk-speed line reaches again
            // through ((ConflictAnalyzer)a).JunctionSettings, because GetJunctionSettings returns
            // exactly that property.
            object settings = GetJunctionSettings(a);
            ((IntergreenSettings)settings).AdvancedCycleStopLineUsagePolicy =
                eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine;
            // The wrapper writes MaximumDistanceForBoundaryIntergreenChecking, so the maximum
            // distance becomes 0.5.
            SetBoundaryIntergreenDistance(settings, 0.5);
            // SetDefaultIntegerValue writes TurningMovementThreshold, so this sets to 0 the
            // threshold that the adjustment policy on the next line refers to.
            SetDefaultIntegerValue(settings, 0);
            SetDefaultIntergreenPolicy(settings,
                eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold);
            // The default width of 3 equals the width that AddLane passes explicitly to InsertLane
            // for every lane, so editing one value does not change the other.
            SetDefaultLaneWidth(settings, 3d);
            // Walk speed 1.2 and the value 2 on the next line are the same numbers that
            // AddPedCrossing passes explicitly to Create. The default measurement method set here
            // is ToCentreLine, but every crossing built below passes ToFurthestEdge.
            SetDefaultWalkSpeed(((ConflictAnalyzer)a).JunctionSettings, 1.2);
            ((IntergreenSettings)settings).DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = 2;
            ((IntergreenSettings)settings).DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings =
                PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine;

            // Phases 1 to 22 are typed in index order. Each of the ten Pedestrian phases (4–6,
            // 12–14, 18–20, 22) controls exactly one crossing below. The IndicativeArrow phase 7
            // and the FilterArrow phase 11 appear only as a lane's second phase. Every FullGreen
            // phase is the first phase of at least one lane.
            SignalPhase phase1 = ConfigurePhase(a, 1, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase2 = ConfigurePhase(a, 2, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase3 = ConfigurePhase(a, 3, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase4 = ConfigurePhase(a, 4, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase5 = ConfigurePhase(a, 5, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase6 = ConfigurePhase(a, 6, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase7 = ConfigurePhase(a, 7, SignalPhase.ePhaseType.IndicativeArrow);
            SignalPhase phase8 = ConfigurePhase(a, 8, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase9 = ConfigurePhase(a, 9, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase10 = ConfigurePhase(a, 10, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase11 = ConfigurePhase(a, 11, SignalPhase.ePhaseType.FilterArrow);
            SignalPhase phase12 = ConfigurePhase(a, 12, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase13 = ConfigurePhase(a, 13, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase14 = ConfigurePhase(a, 14, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase15 = ConfigurePhase(a, 15, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase16 = ConfigurePhase(a, 16, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase17 = ConfigurePhase(a, 17, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase18 = ConfigurePhase(a, 18, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase19 = ConfigurePhase(a, 19, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase20 = ConfigurePhase(a, 20, SignalPhase.ePhaseType.Pedestrian);
            SignalPhase phase21 = ConfigurePhase(a, 21, SignalPhase.ePhaseType.FullGreen);
            SignalPhase phase22 = ConfigurePhase(a, 22, SignalPhase.ePhaseType.Pedestrian);

            // Each lane gets an index, start and end points and up to two phases. Lanes that share
            // a phase are offset copies. For example, lane 2 is lane 1 moved by about (-1.46,
            // -2.62) at both ends, and since 1.46² + 2.62² ≈ 9 the offset is 3, the lane width.
            SignalLane lane1 = AddLane(a, 1, new PointD(138.768508911133, -7.0643116235733),
                new PointD(118.73291015625, 4.09161698818207), phase1, null);
            SignalLane lane2 = AddLane(a, 2, new PointD(137.309077563663, -9.68539158077091),
                new PointD(117.27347880878, 1.47053703098446), phase1, null);
            SignalLane lane3 = AddLane(a, 3, new PointD(93.3156433105469, -25.4565206766129),
                new PointD(98.3054962158203, -6.46128880977631), phase3, null);
            SignalLane lane4 = AddLane(a, 4, new PointD(86.2301254272461, 32.1321926116943),
                new PointD(89.8631744384766, 17.7350149154663), phase2, null);
            SignalLane lane5 = AddLane(a, 5, new PointD(89.5912116988106, 33.0923516067342),
                new PointD(93.073496244709, 19.1474406036214), phase2, null);
            // Lanes given no phase (6, 7, 16, 17, 18 and 27 to 30) appear below only as the
            // destination of a turn path.
            SignalLane lane6 = AddLane(a, 6, new PointD(115.853630065918, -2.315505027771),
                new PointD(127.853630065918, -8.64724779129028), null, null);
            SignalLane lane7 = AddLane(a, 7, new PointD(92.9387435913086, -1.86323809623718),
                new PointD(90.013916015625, -18.3709979057312), null, null);
            SignalLane lane8 = AddLane(a, 8, new PointD(116.984306335449, 98.4647369384766),
                new PointD(110.592094421387, 84.972095489502), phase9, null);
            SignalLane lane9 = AddLane(a, 9, new PointD(114.122410669604, 99.7491536329208),
                new PointD(107.730198755542, 86.2565121839462), phase9, null);
            SignalLane lane10 = AddLane(a, 10, new PointD(111.335893421728, 101.033570327365),
                new PointD(104.943681507665, 87.5409288783904), phase9, null);
            SignalLane lane11 = AddLane(a, 11, new PointD(103.265518188477, 34.9211807250977),
                new PointD(109.235290527344, 50.0721321105957), phase8, null);
            SignalLane lane12 = AddLane(a, 12, new PointD(100.172855721031, 36.020944340808),
                new PointD(106.142628059898, 51.171895726306), phase8, null);
            // Lane 13 is the only lane whose second phase is phase 7.
            SignalLane lane13 = AddLane(a, 13, new PointD(96.4018027506559, 38.025245157446),
                new PointD(100.41174385173, 53.5530848180905), phase8, phase7);
            SignalLane lane14 = AddLane(a, 14, new PointD(116.682792663574, 69.5950088500977),
                new PointD(123.707855224609, 87.2334365844727), phase21, null);
            SignalLane lane15 = AddLane(a, 15, new PointD(113.594192934256, 70.8558079536571),
                new PointD(120.619255495291, 88.4942356880321), phase21, null);
            SignalLane lane16 = AddLane(a, 16, new PointD(126.25577545166, 95.8265228271484),
                new PointD(130.567237854004, 109.997566223145), null, null);
            SignalLane lane17 = AddLane(a, 17, new PointD(123.159535986411, 96.7751147448027),
                new PointD(127.470998388755, 110.946158140799), null, null);
            SignalLane lane18 = AddLane(a, 18, new PointD(82.6873550415039, 43.7403907775879),
                new PointD(72.1493682861328, 40.3483848571777), null, null);
            // Lane 19 is the only lane whose second phase is phase 11.
            SignalLane lane19 = AddLane(a, 19, new PointD(71.6067962646484, 74.6453247070313),
                new PointD(85.4158706665039, 65.9768676757813), phase10, phase11);
            // The results for lanes 20 and 21 are discarded, and no turn path below refers to
            // either lane.
            AddLane(a, 20, new PointD(73.2017895830823, 77.1861899758228),
                new PointD(87.0108639849378, 68.5177329445728), phase10, null);
            AddLane(a, 21, new PointD(74.7967829015161, 79.7270552446144),
                new PointD(88.6058573033716, 71.0585982133644), phase10, null);
            SignalLane lane22 = AddLane(a, 22, new PointD(-22.0125398635864, 134.947639465332),
                new PointD(-4.88684272766113, 124.394737243652), phase15, null);
            SignalLane lane23 = AddLane(a, 23, new PointD(-20.4387322073076, 137.501681254543),
                new PointD(-3.3130350713823, 126.948779032864), phase15, null);
            SignalLane lane24 = AddLane(a, 24, new PointD(-1.58513045310974, 90.6254425048828),
                new PointD(5.96757411956787, 104.193450927734), phase17, null);
            SignalLane lane25 = AddLane(a, 25, new PointD(-4.20637750423136, 92.0845737179635),
                new PointD(3.34632706844625, 105.652582140815), phase17, null);
            // Lane 26 is the one lane that is both a destination (from lanes 10 and 13) and a
            // source (to lanes 28 and 29) of turn paths.
            SignalLane lane26 = AddLane(a, 26, new PointD(76.1294794082642, 85.4997482299805),
                new PointD(25.339693069458, 115.87703704834), phase16, null);
            SignalLane lane27 = AddLane(a, 27, new PointD(23.2895746231079, 108.490013122559),
                new PointD(55.716986656189, 88.6656188964844), null, null);
            SignalLane lane28 = AddLane(a, 28, new PointD(-3.01731085777283, 132.460174560547),
                new PointD(-16.645792722702, 140.374847412109), null, null);
            SignalLane lane29 = AddLane(a, 29, new PointD(0.676206827163696, 107.208587646484),
                new PointD(-5.5652449131012, 95.2988739013672), null, null);
            SignalLane lane30 = AddLane(a, 30, new PointD(24.8543638385032, 111.049590179688),
                new PointD(57.2817758715843, 91.2251959536136), null, null);

            // Each crossing is built from an index, two line segments and one Pedestrian phase,
            // and no two crossings share a phase.
            AddPedCrossing(a, 1,
                new LineSegment(109.597259521484, -1.56172485649586, 115.778244018555, 8.21214132010937),
                new LineSegment(111.506767272949, -2.69239349663258, 117.68775177002, 7.08147267997265), phase4);
            AddPedCrossing(a, 2,
                new LineSegment(95.7277297973633, 0.0212106257677078, 90.9035491943359, 1.65426445007324),
                new LineSegment(96.5065765380859, 2.35792519152164, 91.2301177978516, 4.06635677814484), phase6);
            AddPedCrossing(a, 3,
                new LineSegment(100.476539611816, -6.00902140140533, 96.9337768554688, -4.90361320972443),
                new LineSegment(101.029251098633, -4.04919612407684, 97.3357315063477, -2.64227592945099), phase5);
            AddPedCrossing(a, 4,
                new LineSegment(86.9839019775391, 62.7356185913086, 91.9588470458984, 71.0773086547852),
                new LineSegment(88.2903823852539, 61.0773010253906, 93.6422119140625, 69.8712615966797), phase12);
            AddPedCrossing(a, 5,
                new LineSegment(81.9335784912109, 79.6202697753906, 84.4210510253906, 84.1176834106445),
                new LineSegment(84.4461135864258, 78.1880874633789, 86.9335861206055, 82.6855010986328), phase13);
            AddPedCrossing(a, 6,
                new LineSegment(109.597259521484, 79.0926208496094, 100.928802490234, 83.5146560668945),
                new LineSegment(110.752990722656, 81.2032012939453, 102.310661315918, 85.8513717651367), phase14);
            AddPedCrossing(a, 7,
                new LineSegment(126.331161499023, 89.8716506958008, 118.717987060547, 92.1077270507813),
                new LineSegment(126.95923614502, 91.906852722168, 120.024475097656, 94.4444427490234), phase22);
            AddPedCrossing(a, 8,
                new LineSegment(8.59088516235352, 105.173385620117, 0.073183536529541, 110.424575805664),
                new LineSegment(9.82199001312256, 107.660858154297, 0.927399516105652, 113.062805175781), phase19);
            AddPedCrossing(a, 9,
                new LineSegment(-3.69571232795715, 121.75651550293, 2.10838556289673, 131.605758666992),
                new LineSegment(-1.86158376932144, 120.17357635498, 4.16864794492722, 130.324333190918), phase20);
            AddPedCrossing(a, 10,
                new LineSegment(16.7316970825195, 109.771430969238, 22.3850393295288, 119.31916809082),
                new LineSegment(18.867338180542, 108.791519165039, 24.5206804275513, 118.339256286621), phase18);

            // Each path joins a source lane to a destination lane, with start and end direction
            // vectors and zero or more control points. Each vector is the lane's own start-to-end
            // vector scaled to length √200 ≈ 14.14. Lane 2 runs (-20.04, 11.16) and its vector
            // here is (-12.36, 6.88): the ratio is 1.622 on both axes, and 12.36² + 6.88² ≈ 200.
            AddTurnPath(a, lane2, lane7,
                new Vector2D(-12.3558894117772, 6.87982534981327),
                new Vector2D(-2.46726140885415, -13.9252512056472),
                new PointD(102.155776977539, 10.6113319396973));
            AddTurnPath(a, lane2, lane13,
                new Vector2D(-12.3558894117772, 6.87982534981327),
                new Vector2D(3.53608791892503, 13.6929208801348),
                new PointD(101.710304260254, 16.8479099273682));
            AddTurnPath(a, lane1, lane12,
                new Vector2D(-12.3558894117772, 6.87982534981327),
                new Vector2D(5.18435338512868, 13.1576016043238),
                new PointD(103.492179870605, 19.1866264343262));
            AddTurnPath(a, lane1, lane11,
                new Vector2D(-12.3558894117772, 6.87982534981327),
                new Vector2D(5.18435338512868, 13.1576016043238),
                new PointD(102.712608337402, 20.8571395874023));
            AddTurnPath(a, lane3, lane11,
                new Vector2D(3.59308994443133, 13.678073864811),
                new Vector2D(5.18435338512868, 13.1576016043238),
                new PointD(101.376205444336, 12.5045785903931));
            AddTurnPath(a, lane3, lane12,
                new Vector2D(3.59308994443133, 13.678073864811),
                new Vector2D(5.18435338512868, 13.1576016043238),
                new PointD(100.151161193848, 13.8409881591797));
            AddTurnPath(a, lane3, lane13,
                new Vector2D(3.59308994443133, 13.678073864811),
                new Vector2D(3.53608791892503, 13.6929208801348),
                new PointD(100.596626281738, 16.291072845459));
            // The end direction is derived from the destination lane in the same way. Lane 7 runs
            // (-2.92, -16.51), and (-2.47, -13.93) is the same vector divided by 1.186.
            AddTurnPath(a, lane4, lane7,
                new Vector2D(3.46022109938336, -13.7122890118092),
                new Vector2D(-2.46726140885415, -13.9252512056472),
                new PointD(93.0236434936523, 6.82483816146851));
            AddTurnPath(a, lane5, lane6,
                new Vector2D(3.42631997406552, -13.7207992272797),
                new Vector2D(12.5077734118461, -6.59966698234962),
                new PointD(105.162696838379, 4.26338624954224));
            // The paths from 11 to 14 and from 12 to 15 pass no control points, so only the two
            // directions are set. Those directions differ by less than 0.05 on each axis.
            AddTurnPath(a, lane11, lane14,
                new Vector2D(5.18435338512868, 13.1576016043238),
                new Vector2D(5.23278943226115, 13.1384137078118));
            AddTurnPath(a, lane12, lane15,
                new Vector2D(5.18435338512868, 13.1576016043238),
                new Vector2D(5.23278943226115, 13.1384137078118));
            AddTurnPath(a, lane14, lane16,
                new Vector2D(5.23278943226115, 13.1384137078118),
                new Vector2D(4.11636791367491, 13.5298010036832));
            AddTurnPath(a, lane15, lane17,
                new Vector2D(5.23278943226115, 13.1384137078118),
                new Vector2D(4.11636791367491, 13.5298010036832));
            // The paths 8→5 and 9→4 pass two control points, which AddTurnPath inserts at
            // positions 1 and 2 in the order given.
            AddTurnPath(a, lane8, lane5,
                new Vector2D(-6.0547983634048, -12.7804310091057),
                new Vector2D(3.42631997406552, -13.7207992272797),
                new PointD(100.485260009766, 65.1813888549805),
                new PointD(90.9076614379883, 45.0238800048828));
            AddTurnPath(a, lane9, lane4,
                new Vector2D(-6.0547983634048, -12.7804310091057),
                new Vector2D(3.46022109938336, -13.7122890118092),
                new PointD(96.58740234375, 64.0677185058594),
                new PointD(87.6780014038086, 43.4647369384766));
            AddTurnPath(a, lane9, lane18,
                new Vector2D(-6.0547983634048, -12.7804310091057),
                new Vector2D(-13.4619310288327, -4.33317585322261),
                new PointD(95.4737243652344, 62.063102722168));
            AddTurnPath(a, lane19, lane18,
                new Vector2D(11.9777537442928, -7.51887060941207),
                new Vector2D(-13.4619310288327, -4.33317585322261),
                new PointD(90.3508224487305, 55.3810577392578));
            AddTurnPath(a, lane10, lane26,
                new Vector2D(-6.0547983634048, -12.7804310091057),
                new Vector2D(-12.1369516847004, 7.25909111413054),
                new PointD(96.0305633544922, 78.1000213623047));
            AddTurnPath(a, lane19, lane4,
                new Vector2D(11.9777537442928, -7.51887060941207),
                new Vector2D(3.46022109938336, -13.7122890118092),
                new PointD(91.5758666992188, 52.9309730529785));
            AddTurnPath(a, lane19, lane5,
                new Vector2D(11.9777537442928, -7.51887060941207),
                new Vector2D(3.42631997406552, -13.7207992272797),
                new PointD(91.4645004272461, 54.7128524780273));
            AddTurnPath(a, lane13, lane26,
                new Vector2D(3.53608791892503, 13.6929208801348),
                new Vector2D(-12.1369516847004, 7.25909111413054),
                new PointD(99.4829559326172, 71.8634414672852));
            // Lane 26 continues to lane 28 with no control point, and it branches to lane 29
            // through one point in the next call.
            AddTurnPath(a, lane26, lane28,
                new Vector2D(-12.1369516847004, 7.25909111413054),
                new Vector2D(-12.2294322801085, 7.10218178493349));
            AddTurnPath(a, lane26, lane29,
                new Vector2D(-12.1369516847004, 7.25909111413054),
                new Vector2D(-6.56455064397668, -12.5262394533501),
                new PointD(10.0548715591431, 120.531028747559));
            AddTurnPath(a, lane22, lane29,
                new Vector2D(12.0398684572347, -7.41900044025379),
                new Vector2D(-6.56455064397668, -12.5262394533501),
                new PointD(2.14778161048889, 115.296760559082));
            AddTurnPath(a, lane22, lane27,
                new Vector2D(12.0398684572347, -7.41900044025379),
                new Vector2D(12.0659619604374, -7.37648710222402));
            AddTurnPath(a, lane23, lane30,
                new Vector2D(12.0398684572347, -7.41900044025379),
                new Vector2D(12.0659619604374, -7.37648710222402));
            AddTurnPath(a, lane25, lane28,
                new Vector2D(6.87841050273523, 12.3566771000889),
                new Vector2D(-12.2294322801085, 7.10218178493349),
                new PointD(7.04795026779175, 122.647010803223));
            AddTurnPath(a, lane24, lane27,
                new Vector2D(6.87841050273523, 12.3566771000889),
                new Vector2D(12.0659619604374, -7.37648710222402),
                new PointD(14.3982028961182, 111.733001708984));
            AddTurnPath(a, lane24, lane30,
                new Vector2D(6.87841050273523, 12.3566771000889),
                new Vector2D(12.0659619604374, -7.37648710222402),
                new PointD(16.0687141418457, 113.514877319336));

            // Each override is registered for both orders of the pair, (1,2) and then (2,1): once
            // through the wrapper and once by calling GetOrAddOverride directly. The store is
            // fetched afresh from GetResultsView for each call.
            AddPhaseConflictOverride(GetPhaseConflictOverrides(GetPhaseConflictSource(a)),
                new PhasePair(phase1, phase2), PhaseConflictOverride.OverrideStatus.OpposeNotConflict);
            ((PhaseConflictOverrideStore)GetPhaseConflictOverrides(GetPhaseConflictSource(a))).GetOrAddOverride(
                new PhasePair(phase2, phase1), PhaseConflictOverride.OverrideStatus.OpposeNotConflict);
            // Phases 16 and 15 receive the same mutual OpposeNotConflict status, here in the order
            // (16,15) and then (15,16).
            AddPhaseConflictOverride(GetPhaseConflictOverrides(GetPhaseConflictSource(a)),
                new PhasePair(phase16, phase15), PhaseConflictOverride.OverrideStatus.OpposeNotConflict);
            ((PhaseConflictOverrideStore)GetPhaseConflictOverrides(GetPhaseConflictSource(a))).GetOrAddOverride(
                new PhasePair(phase15, phase16), PhaseConflictOverride.OverrideStatus.OpposeNotConflict);

            // The image path comes from a resource string, and new Bitmap(string) loads the file
            // immediately. A missing or unreadable file therefore throws here, after every
            // junction item above has already been added.
            Bitmap background = new Bitmap((string)LoadResourceString(98494));
            ImageElement image = ((ConflictAnalyzer)a).CreateDiagram(background);
            // The calibrator receives 79 through SetFraction and then a segment through
            // SetSegment. CalibrationPerformed is set to true only after both values are in place.
            SetCalibrationScale(GetPlacedImageData(image), 79d);
            SetCalibrationPoints(GetPlacedImageData(image),
                new LineSegment(589.094360351563, 318.954376220703, 723.099670410156, 335.821228027344));
            SetCalibrationPerformed(GetPlacedImageData(image), true);
            // Translation, scale and rotation are fixed values set after calibration. Rotation 0
            // leaves the image unturned, and opacity 0.7 leaves it partly transparent.
            SetImagePosition(image, new PointD(-46.2449158423562, -41.1823901173778));
            image.Scale = 1.71808875531609;
            image.Rotation = 0d;
            SetImageOpacity(image, 0.7);
        }

        /// <summary>
        /// Fetches the phase numbered index from the controller's Phases through GetOrCreateStop,
        /// overwrites its PhaseType and returns it as a SignalPhase. The returned phase can then be
        /// handed to lanes, crossings and phase pairs.
        /// </summary>
        private static SignalPhase ConfigurePhase(object a, int index, SignalPhase.ePhaseType phaseType)
        {
            object phase = GetPhaseByIndex(GetPhases(GetController(a)), index);
            SetPhaseType(phase, phaseType);
            return (SignalPhase)phase;
        }

        /// <summary>
        /// Inserts the lane with a fixed width of 3, turns off its advanced cycle stop line and
        /// assigns both phases. Either phase may be null: BuildJunctionLayout passes null for the
        /// second phase on most lanes and for both phases on lanes it leaves uncontrolled.
        /// </summary>
        private static SignalLane AddLane(object a, int index, PointD start, PointD end,
            SignalPhase primaryPhase, SignalPhase secondaryPhase)
        {
            // Lanes live in the collection reached from JunctionGeometry. Turn paths are created
            // through the same collection, so a lane must exist before any path refers to it.
            object lane = CreateLane(GetLanes(GetJunctionGeometry(a)), index, start, end, 3d);
            SetAdvancedCycleStopline(lane, false);
            SetLanePhases(lane, primaryPhase, secondaryPhase);
            return (SignalLane)lane;
        }

        /// <summary>
        /// Creates the crossing with the fixed values 1.2, 2 and ToFurthestEdge, ignoring the
        /// settings defaults. It then stores a distance of 0, marks the distance as computed and
        /// assigns the controlling phase.
        /// </summary>
        private static void AddPedCrossing(object a, int index, LineSegment first, LineSegment second,
            SignalPhase phase)
        {
            object crossing = CreatePedCrossing(GetPedCrossings(GetJunctionGeometry(a)), index, first, second,
                1.2, 2, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            // The stored distance is set to 0 before the crossing is marked as computed, so it
            // never holds a stale value.
            SetPedCrossingDistance(crossing, 0d);
            // The wrapper forwards true to SetDistanceComputed, so this step changes the computed
            // flag and nothing else.
            SetPedCrossingEnabled(crossing, true);
            SetPedCrossingPhase(crossing, phase);
        }

        /// <summary>
        /// Gets or creates the path between the two lanes, then sets its movement index to 0 and
        /// its adjustment policy. After that it inserts any control points and finally sets both
        /// end directions on the path's Bezier geometry.
        /// </summary>
        private static void AddTurnPath(object a, SignalLane from, SignalLane to,
            Vector2D startDirection, Vector2D endDirection, params PointD[] controlPoints)
        {
            object turnPath = CreateTurnPath(GetLanes(GetJunctionGeometry(a)), from, to);
            // SetTurnPathPriority calls SetMovementIndex, so every path built here gets movement
            // index 0.
            SetTurnPathPriority(turnPath, 0);
            // This is the same policy that BuildJunctionLayout stores as the default for new turn
            // paths, but here it is written explicitly on each path.
            SetTurningPolicy(turnPath,
                eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold);
            // Control points are inserted at positions index + 1, that is 1, 2 and so on, in array
            // order. With an empty array the loop body never runs.
            for (int index = 0; index < controlPoints.Length; index++)
            {
                // The geometry is fetched again through GetTurnGeometry on every pass and cast to
                // BezierSpline by the wrapper.
                AddTurnPathControlPoint(GetTurnPathGeometry(turnPath), index + 1, controlPoints[index]);
            }

            SetStartDirection(GetTurnPathGeometry(turnPath), startDirection);
            SetEndDirection(GetTurnPathGeometry(turnPath), endDirection);
        }

        /// <summary>
        /// Creating an instance runs InitGuard.EnsureInitialized. None of the static methods call
        /// it, so BuildJunctionLayout does not depend on an instance being created.
        /// </summary>
        public JunctionBuilder()
        {
            InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used. This
        /// guarantees ResourceStrings.Initialise runs before every resource lookup in
        /// BuildJunctionLayout.
        /// </summary>
        static JunctionBuilder()
        {
            InitialiseResources();
        }

        internal static object GetProjectInfo(object a)
        {
            return ((ConflictAnalyzer)a).GetSignalPlan();
        }

        /// <summary>
        /// Returns object, so callers cast the result back to string. A null result passes that
        /// cast and is stored as null, while new Bitmap with a null path throws.
        /// </summary>
        internal static object LoadResourceString(int a)
        {
            return ResourceStrings.GetString(a);
        }

        /// <summary>
        /// All the setters below follow one pattern: cast a, then assign b or forward it. A null a
        /// passes the cast but fails on member access with NullReferenceException. An object of
        /// another type throws InvalidCastException.
        /// </summary>
        internal static void SetProjectName(object a, object b)
        {
            ((ProjectSettings)a).ProjectName = (string)b;
        }

        internal static void SetProjectTitle(object a, object b)
        {
            ((ProjectSettings)a).ProjectTitle = (string)b;
        }

        internal static void SetNotes(object a, object b)
        {
            ((ProjectSettings)a).Notes = (string)b;
        }

        internal static void SetLocation(object a, object b)
        {
            ((ProjectSettings)a).Location = (string)b;
        }

        internal static void SetUserName(object a, object b)
        {
            ((ProjectSettings)a).UserName = (string)b;
        }

        internal static void SetOrganisationName(object a, object b)
        {
            ((ProjectSettings)a).OrganisationName = (string)b;
        }

        internal static void SetAddress(object a, object b)
        {
            ((ProjectSettings)a).Address = (string)b;
        }

        /// <summary>
        /// Returns the same object as ((ConflictAnalyzer)a).JunctionSettings, which every
        /// intergreen setter casts to IntergreenSettings.
        /// </summary>
        internal static object GetJunctionSettings(object a)
        {
            return ((ConflictAnalyzer)a).JunctionSettings;
        }

        internal static void SetBoundaryIntergreenDistance(object a, double b)
        {
            ((IntergreenSettings)a).MaximumDistanceForBoundaryIntergreenChecking = b;
        }

        internal static void SetDefaultIntegerValue(object a, int b)
        {
            ((IntergreenSettings)a).TurningMovementThreshold = b;
        }

        internal static void SetDefaultIntergreenPolicy(object a,
            eTurningMovementIntergreenAdjustmentPolicy b)
        {
            ((IntergreenSettings)a).DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = b;
        }

        internal static void SetDefaultLaneWidth(object a, double b)
        {
            ((IntergreenSettings)a).DefaultLaneWidthForNewLanes = b;
        }

        internal static void SetDefaultWalkSpeed(object a, double b)
        {
            ((IntergreenSettings)a).DefaultPedCrossingWalkSpeedForNewPedCrossings = b;
        }

        internal static object GetController(object a)
        {
            return ((ConflictAnalyzer)a).Controller;
        }

        /// <summary>
        /// Casts the phases to StopCollection and passes the number unchanged to GetOrCreateStop,
        /// so ConfigurePhase's 1 to 22 are used as given.
        /// </summary>
        internal static object GetPhaseByIndex(object a, int b)
        {
            return ((StopCollection)a).GetOrCreateStop(b);
        }

        internal static void SetPhaseType(object a, SignalPhase.ePhaseType b)
        {
            ((SignalPhase)a).PhaseType = b;
        }

        internal static object GetPhases(object a)
        {
            return ((PhaseController)a).Phases;
        }

        internal static object GetJunctionGeometry(object a)
        {
            return ((ConflictAnalyzer)a).JunctionGeometry;
        }

        /// <summary>
        /// Forwards the index, both points and width i to InsertLane and returns the result
        /// untyped. AddLane casts it back to SignalLane.
        /// </summary>
        internal static object CreateLane(object a, int b, PointD c,
            PointD e, double i)
        {
            return ((LaneCollection)a).InsertLane(b, c, e, i);
        }

        /// <summary>
        /// The first phase is passed as primary and the second as secondary. Casting null to
        /// SignalPhase yields null, so lanes with no phase pass two nulls through.
        /// </summary>
        internal static void SetLanePhases(object a, object b, object c)
        {
            ((SignalLane)a).SetControllingPhase((SignalPhase)b, (SignalPhase)c);
        }

        internal static void SetAdvancedCycleStopline(object a, bool b)
        {
            ((SignalLane)a).HasAdvancedCycleStopline = b;
        }

        /// <summary>
        /// Casts the junction geometry to SignalController. The same Lanes collection serves both
        /// lane insertion and turn-path creation.
        /// </summary>
        internal static object GetLanes(object a)
        {
            return ((SignalController)a).Lanes;
        }

        internal static object GetPedCrossings(object a)
        {
            return ((SignalController)a).PedCrossings;
        }

        /// <summary>
        /// Casts the two segments and forwards every other value to PedCrossingCollection.Create
        /// unchanged and in the same order.
        /// </summary>
        internal static object CreatePedCrossing(object a, int b, object c, object e,
            double i, int k,
            PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod l)
        {
            return ((PedCrossingCollection)a).Create(b, (LineSegment)c,
                (LineSegment)e, i,
                k, l);
        }

        internal static void SetPedCrossingEnabled(object a, bool b)
        {
            ((PedCrossing)a).SetDistanceComputed(b);
        }

        internal static void SetPedCrossingPhase(object a, object b)
        {
            ((PedCrossing)a).SetControllingPhase((SignalPhase)b);
        }

        internal static void SetPedCrossingDistance(object a, double b)
        {
            ((PedCrossing)a).SetCachedDistance(b);
        }

        internal static void SetTurnPathPriority(object a, int b)
        {
            ((TurnPath)a).SetMovementIndex(b);
        }

        internal static void SetTurningPolicy(object a,
            eTurningMovementIntergreenAdjustmentPolicy b)
        {
            ((TurnPath)a).TurningMovementIntergreenAdjustmentPolicy = b;
        }

        /// <summary>
        /// InsertAt takes the position first and the point second. AddTurnPath supplies positions
        /// counting up from 1.
        /// </summary>
        internal static void AddTurnPathControlPoint(object a, int b, PointD c)
        {
            ((BezierSpline)a).InsertAt(b, c);
        }

        internal static object GetTurnPathGeometry(object a)
        {
            return ((TurnPath)a).GetTurnGeometry();
        }

        /// <summary>
        /// The path is looked up by its pair of lanes. Each of the 29 pairs in BuildJunctionLayout
        /// is distinct, so every call there names a different path.
        /// </summary>
        internal static object CreateTurnPath(object a, object b, object c)
        {
            return ((LaneCollection)a).GetOrCreateTurnPath((SignalLane)b, (SignalLane)c);
        }

        internal static void SetStartDirection(object a, Vector2D b)
        {
            ((BezierSpline)a).StartDirection = b;
        }

        internal static void SetEndDirection(object a, Vector2D b)
        {
            ((BezierSpline)a).EndDirection = b;
        }

        /// <summary>
        /// GetPhaseConflictOverrides treats the results view as a PhaseConflictManager.
        /// </summary>
        internal static object GetPhaseConflictSource(object a)
        {
            return ((ConflictAnalyzer)a).GetResultsView();
        }

        internal static object GetPhaseConflictOverrides(object a)
        {
            return ((PhaseConflictManager)a).PhaseConflictOverrides;
        }

        /// <summary>
        /// Returns the override produced by GetOrAddOverride, and BuildJunctionLayout ignores this
        /// result.
        /// </summary>
        internal static object AddPhaseConflictOverride(object a, PhasePair b, PhaseConflictOverride.OverrideStatus c)
        {
            return ((PhaseConflictOverrideStore)a).GetOrAddOverride(b, c);
        }

        /// <summary>
        /// The image's calibrator is cast to SegmentEditor by each of the three calibration
        /// setters.
        /// </summary>
        internal static object GetPlacedImageData(object a)
        {
            return ((ImageElement)a).GetCalibrator();
        }

        internal static void SetCalibrationScale(object a, double b)
        {
            ((SegmentEditor)a).SetFraction(b);
        }

        internal static void SetCalibrationPoints(object a, object b)
        {
            ((SegmentEditor)a).SetSegment((LineSegment)b);
        }

        internal static void SetCalibrationPerformed(object a, bool b)
        {
            ((SegmentEditor)a).CalibrationPerformed = b;
        }

        internal static void SetImagePosition(object a, PointD b)
        {
            ((ImageElement)a).SetTranslation(b);
        }

        internal static void SetImageOpacity(object a, double b)
        {
            ((ImageElement)a).Opacity = b;
        }

        /// <summary>
        /// Called only from the static constructor.
        /// </summary>
        internal static void InitialiseResources()
        {
            ResourceStrings.Initialise();
        }
    }
}
