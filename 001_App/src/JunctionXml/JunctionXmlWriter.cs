/*
 * Serializes a junction's conflict analysis into one LINQ to XML tree. BuildJunctionElement is the
 * only public method. It casts its argument to ConflictAnalyzer and passes each part to a private
 * builder: phases, phase conflict overrides, conflict notes, project settings, controller
 * geometry, diagram image, audit log and intergreen settings. Each builder returns a detached
 * XElement, and BuildJunctionElement appends them in a fixed order. The controller builder fans
 * out to lanes, pedestrian crossings and turn paths, and each turn path fans out to its spline
 * geometry. Every element and attribute name is looked up through ResourceStrings.xhw by number.
 */
using App.Drawing2;
using Conflicts.NoteStore;
using Conflicts.Notes;
using Conflicts.OverrideModel;
using Conflicts.OverrideStore;
using Geometry10;
using Geometry9;
using GeometryXml;
using ImageWriting;
using LayerCollections;
using Layers;
using PedestrianCrossings;
using PhasePairs;
using PhaseWriting;
using ProjectInfo;
using Resources3;
using Signals3;
using Splines;
using Traffic.Settings2;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;
using System.Globalization;
using System.Xml.Linq;

namespace JunctionXml
{
    /// <summary>
    /// The class holds only static members and, being abstract, cannot be instantiated, so callers
    /// use BuildJunctionElement directly.
    /// </summary>
    public abstract class JunctionXmlWriter
    {
        /// <summary>
        /// The static constructor runs ResourceStrings.xhr once, before any member of this class is
        /// first used, so it has already run when any builder looks up a name through xhw.
        /// </summary>
        static JunctionXmlWriter()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// The embedImage flag is passed only to ImageWriter.WriteImageXml and affects nothing
        /// else. The cast below throws InvalidCastException if source is not a ConflictAnalyzer.
        /// </summary>
        public static XElement BuildJunctionElement(object source, bool embedImage)
        {
            ConflictAnalyzer analyzer = (ConflictAnalyzer)source;
            XElement junctionElement = new XElement(ResourceStrings.xhw(51534));
            junctionElement.Add(PhaseWriter.SerializePhases(analyzer.Controller));
            XElement intergreensElement = new XElement(ResourceStrings.xhw(52910));
            // The wrapper joins the tree before it is filled. This works because XElement children
            // are held by reference, so content added afterwards still appears under the junction.
            junctionElement.Add(intergreensElement);
            // The phase conflict overrides are not a direct child of the junction but sit inside
            // this extra wrapper element.
            intergreensElement.Add(BuildPhaseConflictsElement(analyzer.GetResultsView().PhaseConflictOverrides));
            junctionElement.Add(BuildConflictNotesElement(analyzer.GetResultsView().PhaseConflictNotes));
            junctionElement.Add(BuildProjectElement(analyzer.GetSignalPlan()));
            XElement geometryElement = BuildControllerElement(analyzer.JunctionGeometry);
            junctionElement.Add(geometryElement);
            // The opacity attribute is added after the geometry element is already in the tree.
            // Attributes are kept apart from child nodes, so this does not change the order of the
            // lanes, crossings and turn paths inside it.
            geometryElement.Add(new XAttribute(ResourceStrings.xhw(52936), analyzer.GeometryOpacity.ToString(CultureInfo.InvariantCulture)));
            // The flag is written as bool text, True or False.
            junctionElement.Add(new XElement(ResourceStrings.xhw(52970), analyzer.AllowBackgroundLayoutImageSelection.ToString(CultureInfo.InvariantCulture)));
            ImageElement diagram = analyzer.GetDiagram();
            // The image element is left out when there is no diagram or the diagram has no
            // content, so the output may not contain it.
            if (diagram != null && diagram.HasContent())
                junctionElement.Add(ImageWriter.WriteImageXml(analyzer.GetDiagram(), embedImage));
            junctionElement.Add(BuildAuditLogElement(analyzer.AuditLogRecords));
            junctionElement.Add(BuildAdvancedSettingsElement(analyzer.JunctionSettings));
            return junctionElement;
        }

        /// <summary>
        /// The cast requires ProjectSettings, which is the object GetSignalPlan returned in
        /// BuildJunctionElement.
        /// </summary>
        private static XElement BuildProjectElement(object source)
        {
            ProjectSettings settings = (ProjectSettings)source;
            XElement projectElement = new XElement(ResourceStrings.xhw(48338));
            projectElement.Add(new XElement(ResourceStrings.xhw(53044), settings.ProjectName));
            projectElement.Add(new XElement(ResourceStrings.xhw(48446), settings.ProjectTitle));
            // A null Notes value gives an empty element, because XElement ignores null content.
            // Otherwise each occurrence of one looked-up string is replaced by another before
            // writing. Address below gets the same replacement and null handling.
            projectElement.Add(new XElement(ResourceStrings.xhw(44128), settings.Notes == null ? null : settings.Notes.Replace(ResourceStrings.xhw(53070), ResourceStrings.xhw(53078))));
            projectElement.Add(new XElement(ResourceStrings.xhw(2234), settings.Location));
            projectElement.Add(new XElement(ResourceStrings.xhw(50662), settings.UserName));
            projectElement.Add(new XElement(ResourceStrings.xhw(48410), settings.OrganisationName));
            projectElement.Add(new XElement(ResourceStrings.xhw(44244), settings.Address == null ? null : ((string)settings.Address).Replace(ResourceStrings.xhw(53070), ResourceStrings.xhw(53078))));
            return projectElement;
        }

        /// <summary>
        /// Values passed CultureInfo.InvariantCulture produce locale-independent text. Values
        /// written with parameterless ToString use their type's default formatting.
        /// </summary>
        private static XElement BuildAdvancedSettingsElement(object source)
        {
            IntergreenSettings settings = (IntergreenSettings)source;
            XElement settingsElement = new XElement(ResourceStrings.xhw(47562));
            settingsElement.Add(new XElement(ResourceStrings.xhw(49502), settings.AdvancedCycleStopLineUsagePolicy.ToString()));
            settingsElement.Add(new XElement(ResourceStrings.xhw(53084), settings.MaximumDistanceForBoundaryIntergreenChecking.ToString(CultureInfo.InvariantCulture)));
            settingsElement.Add(new XElement(ResourceStrings.xhw(53176), settings.TurningMovementThreshold.ToString()));
            settingsElement.Add(new XElement(ResourceStrings.xhw(49324), settings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths.ToString()));
            settingsElement.Add(new XElement(ResourceStrings.xhw(53248), settings.DefaultLaneWidthForNewLanes.ToString(CultureInfo.InvariantCulture)));
            settingsElement.Add(new XElement(ResourceStrings.xhw(53306), settings.DefaultPedCrossingWalkSpeedForNewPedCrossings.ToString(CultureInfo.InvariantCulture)));
            settingsElement.Add(new XElement(ResourceStrings.xhw(49044), settings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings.ToString(CultureInfo.InvariantCulture)));
            settingsElement.Add(new XElement(ResourceStrings.xhw(53400), settings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings.ToString()));
            return settingsElement;
        }

        /// <summary>
        /// Three containers are written in a fixed order: lanes, pedestrian crossings, then turn
        /// paths. An empty collection still produces its container, just with no children.
        /// </summary>
        private static XElement BuildControllerElement(object source)
        {
            SignalController controller = (SignalController)source;
            XElement controllerElement = new XElement(ResourceStrings.xhw(53544));
            XElement lanesElement = new XElement(ResourceStrings.xhw(50764));
            controllerElement.Add(lanesElement);
            foreach (SignalLane lane in controller.Lanes)
            {
                lanesElement.Add(BuildLaneElement(lane));
            }
            XElement pedCrossingsElement = new XElement(ResourceStrings.xhw(48474));
            controllerElement.Add(pedCrossingsElement);
            foreach (PedCrossing pedCrossing in controller.PedCrossings)
            {
                pedCrossingsElement.Add(BuildPedCrossingElement(pedCrossing));
            }
            XElement turnPathsElement = new XElement(ResourceStrings.xhw(48830));
            controllerElement.Add(turnPathsElement);
            // Turn paths come from GetApproaches. Each item is cast to TurnPath by the foreach, so
            // an item of another type throws.
            foreach (TurnPath turnPath in controller.GetApproaches())
            {
                turnPathsElement.Add(BuildTurnPathElement(turnPath));
            }
            return controllerElement;
        }

        private static XElement BuildLaneElement(object source)
        {
            SignalLane lane = (SignalLane)source;
            XElement laneElement = new XElement(ResourceStrings.xhw(53580));
            // The lane number is stored as an attribute, and turn paths later refer to lanes by
            // this same LaneNum.
            laneElement.Add(new XAttribute(ResourceStrings.xhw(50778), lane.LaneNum.ToString()));
            // The lane's start and end points are written as a line segment, under the same
            // element name that pedestrian crossings use for their quad.
            laneElement.Add(GeometryXmlSerializer.WriteSegment(new LineSegment(lane.GetStart(), lane.GetEnd()), ResourceStrings.xhw(53592)));
            laneElement.Add(new XElement(ResourceStrings.xhw(53612), lane.LaneWidth.ToString(CultureInfo.InvariantCulture)));
            // A lane with no full-green phase gets an empty element; otherwise the element holds
            // the phase number. The arrow phase on the next line follows the same rule.
            laneElement.Add(new XElement(ResourceStrings.xhw(53634), lane.FullGreenControllingPhase == null ? null : ((SignalPhase)lane.FullGreenControllingPhase).GetNumber().ToString()));
            laneElement.Add(new XElement(ResourceStrings.xhw(53688), lane.ArrowControllingPhase == null ? null : ((SignalPhase)lane.ArrowControllingPhase).GetNumber().ToString()));
            laneElement.Add(new XElement(ResourceStrings.xhw(53734), lane.HasAdvancedCycleStopline.ToString()));
            laneElement.Add(new XElement(ResourceStrings.xhw(53786), lane.AdvancedCycleStoplineLength.ToString(CultureInfo.InvariantCulture)));
            return laneElement;
        }

        private static XElement BuildPedCrossingElement(object source)
        {
            PedCrossing pedCrossing = (PedCrossing)source;
            XElement pedCrossingElement = new XElement(ResourceStrings.xhw(53844));
            // The crossing number uses the same attribute name as the lane number.
            pedCrossingElement.Add(new XAttribute(ResourceStrings.xhw(50778), pedCrossing.PedCrossingNum.ToString()));
            pedCrossingElement.Add(GeometryXmlSerializer.WriteQuad(pedCrossing.GetStudLines(), ResourceStrings.xhw(53592)));
            // A missing phase is written as an empty string rather than null. The element then has
            // empty text content, so it is not self-closing like the null case in the lane
            // builder.
            pedCrossingElement.Add(new XElement(ResourceStrings.xhw(53870), pedCrossing.ControllingPhase != null ? ((SignalPhase)pedCrossing.ControllingPhase).GetNumber().ToString() : ""));
            // The computed flag is written next to the stored distance, which counts only when the
            // flag is false.
            pedCrossingElement.Add(new XElement(ResourceStrings.xhw(53906), pedCrossing.IsDistanceComputed().ToString()));
            pedCrossingElement.Add(new XElement(ResourceStrings.xhw(53950), pedCrossing.GetCachedDistance().ToString(CultureInfo.InvariantCulture)));
            pedCrossingElement.Add(new XElement(ResourceStrings.xhw(48656), pedCrossing.PedCrossingWalkSpeed.ToString(CultureInfo.InvariantCulture)));
            pedCrossingElement.Add(new XElement(ResourceStrings.xhw(48750), pedCrossing.PedToTrafficAdditionalPedClearanceTime.ToString()));
            pedCrossingElement.Add(new XElement(ResourceStrings.xhw(48540), pedCrossing.TrafficToPedConflictDistanceMeasurementMethod.ToString()));
            return pedCrossingElement;
        }

        private static XElement BuildTurnPathElement(object source)
        {
            TurnPath turnPath = (TurnPath)source;
            XElement turnPathElement = new XElement(ResourceStrings.xhw(47672));
            // The from and to lanes are stored only as lane numbers, which must match the LaneNum
            // attributes in the lanes container. Both casts require the ends to be SignalLane.
            turnPathElement.Add(new XElement(ResourceStrings.xhw(50788), ((SignalLane)turnPath.GetFromLane()).LaneNum.ToString()));
            turnPathElement.Add(new XElement(ResourceStrings.xhw(50810), ((SignalLane)turnPath.GetToLane()).LaneNum.ToString()));
            turnPathElement.Add(BuildTurnGeometryElement(turnPath.GetTurnGeometry()));
            turnPathElement.Add(new XElement(ResourceStrings.xhw(47744), turnPath.GetMovementIndex().ToString()));
            turnPathElement.Add(new XElement(ResourceStrings.xhw(48852), turnPath.TurningMovementIntergreenAdjustmentPolicy.ToString()));
            turnPathElement.Add(new XElement(ResourceStrings.xhw(54002), turnPath.IsTurnPathControlledByUpstreamLaneArrowPhase.ToString()));
            return turnPathElement;
        }

        private static XElement BuildTurnGeometryElement(object source)
        {
            BezierSpline spline = (BezierSpline)source;
            XElement geometryElement = new XElement(ResourceStrings.xhw(54094));
            // The count is last index plus one, and the loop reads index minus one, so every point
            // from 0 to the last index is written in order. For example, a last index of 3 writes
            // points 0, 1, 2 and 3. A last index of -1 writes no points, but the two directions
            // are still written.
            int pointCount = spline.GetLastIndex() + 1;
            for (int index = 1; index <= pointCount; index++)
            {
                geometryElement.Add(GeometryXmlSerializer.WritePoint(spline.GetPoint(index - 1), ResourceStrings.xhw(54128)));
            }
            // The start and end directions come after all the points, so the points are the only
            // repeated children.
            geometryElement.Add(GeometryXmlSerializer.WriteSizeD(spline.StartDirection, ResourceStrings.xhw(54140)));
            geometryElement.Add(GeometryXmlSerializer.WriteSizeD(spline.EndDirection, ResourceStrings.xhw(54172)));
            return geometryElement;
        }

        private static XElement BuildPhaseConflictsElement(object source)
        {
            XElement overridesElement = new XElement(ResourceStrings.xhw(54200));
            // Each override in the store becomes one child element, keyed by the numbers of its
            // stopping and starting phases.
            foreach (PhaseConflictOverride conflictOverride in (PhaseConflictOverrideStore)source)
            {
                int startingPhase = ((SignalPhase)conflictOverride.StartingPhase).GetNumber();
                int stoppingPhase = ((SignalPhase)conflictOverride.StoppingPhase).GetNumber();
                PhaseConflictOverride.OverrideStatus status = conflictOverride.PhaseConflictOverrideStatus;
                // Both numeric fields are always written, but only the one matching the status is
                // filled and the other stays 0. For example, a CustomIntergreen override with
                // CustomIntergreen 5 writes adjustment 0 and custom 5. Any status other than these
                // two writes 0 for both.
                int intergreenAdjustment = 0;
                int customIntergreen = 0;
                if (status == PhaseConflictOverride.OverrideStatus.AdjustedIntergreen)
                    intergreenAdjustment = conflictOverride.IntergreenAdjustment;
                else if (status == PhaseConflictOverride.OverrideStatus.CustomIntergreen)
                    customIntergreen = conflictOverride.CustomIntergreen;
                XElement overrideElement = new XElement(ResourceStrings.xhw(54248));
                overridesElement.Add(overrideElement);
                // The two phase attributes use the same names as in the conflict notes, so an
                // override and a note for the same phase pair carry matching keys.
                overrideElement.Add(new XAttribute(ResourceStrings.xhw(50506), stoppingPhase.ToString()));
                overrideElement.Add(new XAttribute(ResourceStrings.xhw(50554), startingPhase.ToString()));
                overrideElement.Add(new XElement(ResourceStrings.xhw(48068), status.ToString()));
                overrideElement.Add(new XElement(ResourceStrings.xhw(48170), intergreenAdjustment.ToString()));
                overrideElement.Add(new XElement(ResourceStrings.xhw(48276), customIntergreen.ToString()));
            }
            return overridesElement;
        }

        private static XElement BuildConflictNotesElement(object source)
        {
            XElement notesElement = new XElement(ResourceStrings.xhw(47930));
            foreach (ConflictNote note in (PhaseConflictNoteStore)source)
            {
                // The stopping and starting phase numbers both come from the note's PhasePair key.
                PhasePair phasePair = note.GetKey();
                int stoppingPhase = ((SignalPhase)phasePair.StoppingPhase).GetNumber();
                int startingPhase = ((SignalPhase)note.GetKey().StartingPhase).GetNumber();
                string text = note.GetText();
                XElement noteElement = new XElement(ResourceStrings.xhw(47998));
                notesElement.Add(noteElement);
                noteElement.Add(new XAttribute(ResourceStrings.xhw(50506), stoppingPhase.ToString()));
                noteElement.Add(new XAttribute(ResourceStrings.xhw(50554), startingPhase.ToString()));
                // A null text produces an empty element.
                noteElement.Add(new XElement(ResourceStrings.xhw(54294), text));
            }
            return notesElement;
        }

        /// <summary>
        /// Each record writes its Index with the invariant culture, along with Station, Signal and
        /// Id.
        /// </summary>
        private static XElement BuildAuditLogElement(object source)
        {
            XElement auditLogElement = new XElement(ResourceStrings.xhw(50584));
            // Each LayerList item is cast to Layer. Station and Id become attributes and Signal
            // becomes child element content.
            foreach (Layer record in (LayerList)source)
            {
                XElement recordElement = new XElement(ResourceStrings.xhw(50618));
                recordElement.Add(new XAttribute(ResourceStrings.xhw(54314), record.Index.ToString(CultureInfo.InvariantCulture)));
                recordElement.Add(new XAttribute(ResourceStrings.xhw(50662), record.Station));
                recordElement.Add(new XElement(ResourceStrings.xhw(50682), record.Signal));
                recordElement.Add(new XAttribute(ResourceStrings.xhw(50722), record.Id));
                // Here each record is appended only after its attributes and content are set,
                // unlike the other builders. The resulting tree is the same.
                auditLogElement.Add(recordElement);
            }
            return auditLogElement;
        }
    }
}
