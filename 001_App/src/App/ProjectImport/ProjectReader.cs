/*
 * Reads a project XML document into an in-memory ConflictAnalyzer model, which every method
 * receives as a plain object and casts back. ReadProjectHeader is the entry point: it looks up
 * each optional top-level section by a name drawn from ResourceStrings and hands it to a section
 * reader. Those readers fill junction settings, phases, conflict overrides and notes, project
 * details, lanes, pedestrian crossings, turn paths, the background image and the audit log. The
 * order matters because later sections resolve phases and lanes by number and take their defaults
 * from junction settings. The many small internal static helpers each do one cast, XML lookup,
 * parse or property assignment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using App.Routing;
using Conflicts.Manager;
using Conflicts.NoteStore;
using Conflicts.OverrideModel;
using Conflicts.OverrideStore;
using Controllers;
using CrossingCollections;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using Geometry9;
using GeometryXml;
using ImageReading;
using JunctionLanes;
using LayerCollections;
using Metadata;
using PedestrianCrossings;
using PhasePairs;
using PhaseReading;
using ProjectInfo;
using Resources3;
using Signals3;
using Splines;
using Traffic.Settings2;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace App.ProjectImport
{
    /// <summary>
    /// Abstract with only static members, so it is never instantiated; callers use
    /// ReadProjectHeader directly.
    /// </summary>
    public abstract class ProjectReader
    {
        /// <summary>
        /// Runs the section readers in a fixed order against the root element. Junction settings go
        /// first so their defaults exist when lanes and crossings are created. Phases come next,
        /// because overrides, notes, lanes and crossings look up phases by number through the
        /// controller. Most sections are skipped when their element is absent, leaving the model's
        /// existing values untouched.
        /// </summary>
        public static void ReadProjectHeader(object model, object root)
        {
            // This must run before the layout is read, since ReadLane and ReadPedCrossing take
            // default lane width, walk speed, clearance time and measurement method from the
            // junction settings it fills.
            var settingsElement = (XElement)GetChildElement(root, ToXName(ResolveName(47562)));
            if (settingsElement != null)
            {
                ReadJunctionSettings(model, settingsElement);
            }

            // The phases element is searched for in three places, in this order. First a direct
            // child of the root. Then a named child inside a controller element. Last, a top-level
            // element with that same child name. The first one found wins, so a file holding both
            // a direct phases element and a controller element uses only the direct one.
            var phasesElement = (XElement)GetChildElement(root, ToXName(ResourceStrings.GetString(52866)));
            XElement signalsElement;
            if (phasesElement != null)
            {
                signalsElement = phasesElement;
            }
            else
            {
                var controllerElement = (XElement)GetChildElement(root, ToXName(ResolveName(54324)));
                if (controllerElement != null)
                {
                    signalsElement = controllerElement.Element((XName)ToXName(ResourceStrings.GetString(54354)));
                }
                else
                {
                    signalsElement = (XElement)GetChildElement(root, ToXName(ResolveName(54354)));
                }
            }

            // PhaseReader.ReadPhases fills the controller's phase collection. Everything below
            // that calls GetStop or GetPhaseAt by phase number depends on this running first.
            ApplyLayoutSetting(GetController(model), signalsElement);

            // Conflict overrides sit one level down, inside a conflicts element. They are read
            // only when both the outer and the inner element exist.
            var conflictsElement = GetChildElement(root, ToXName(ResolveName(52910)));
            var overridesElement = conflictsElement != null
                ? (XElement)FindChildElement(conflictsElement, (XName)ResourceStrings.GetString(54200))
                : null;
            if (overridesElement != null)
            {
                // ReadLanes only forwards to ReadConflictOverrideList, so this reads the
                // phase-pair override entries and not lanes.
                ReadLanes(model, overridesElement);
            }

            var notesElement = (XElement)GetChildElement(root, ToXName(ResolveName(47930)));
            if (notesElement != null)
            {
                ReadConflictNotes(model, notesElement);
            }

            // Uses XContainer.Element directly, which is the same lookup GetChildElement performs.
            var detailsElement = ((XContainer)root).Element((XName)ToXName(ResolveName(48338)));
            if (detailsElement != null)
            {
                ReadDetailsBlock(model, detailsElement);
            }

            // This element holds the opacity as an attribute, and ReadPhasesBlock also receives it
            // below as the source of the junction layout.
            var geometryElement = (XElement)GetChildElement(root, (XName)(string)ResolveName(53544));
            var opacityAttribute = (XAttribute)GetAttribute(geometryElement, ToXName(ResolveName(52936)));
            if (opacityAttribute != null)
            {
                // The invariant culture makes the decimal point fixed: "0.5" parses to 0.5
                // whatever the machine's locale. A comma form such as "0,5" throws a
                // FormatException.
                double opacity = ParseDouble(GetAttributeValue(opacityAttribute), GetInvariantCulture());
                SetGeometryOpacity(model, opacity);
            }

            var imageSelectionElement = (XElement)GetChildElement(root, ToXName(ResolveName(52970)));
            if (imageSelectionElement != null)
            {
                // Convert.ToBoolean accepts "True" or "false" in any letter case, after trimming
                // white space. Any other text throws a FormatException.
                bool allowSelection = ParseBool(GetElementValue(imageSelectionElement), CultureInfo.InvariantCulture);
                SetAllowBackgroundImageSelection(model, allowSelection);
            }

            // ReadPhasesBlock only forwards to ReadJunctionLayout, so this reads lanes, pedestrian
            // crossings and turn paths from the geometry element.
            ReadPhasesBlock(model, geometryElement);

            var imageElement = (XElement)GetChildElement(root, ToXName(ResolveName(47528)));
            if (imageElement != null)
            {
                // ReadSettingsBlock passes this element to ImageLoader.LoadImage along with the
                // model.
                ReadSettingsBlock(model, imageElement);
            }

            var auditElement = (XElement)GetChildElement(root, ToXName(ResolveName(50584)));
            if (auditElement != null)
            {
                ReadAuditBlock(model, auditElement);
            }
        }

        /// <summary>
        /// Copies the project description fields into the object returned by GetSignalPlan;
        /// GetProjectInfo returns that same object. Each field falls back to an empty string when
        /// its element is missing, so none of these properties is ever set to null here.
        /// </summary>
        private static void ReadProjectDetails(object model, object element)
        {
            ProjectSettings projectSettings = ((ConflictAnalyzer)model).GetSignalPlan();
            var nameElement = GetChildElement(element, ToXName(ResolveName(53044)));
            string projectName = nameElement != null ? ((XElement)nameElement).Value : null;
            SetProjectName(projectSettings, projectName ?? "");

            var titleTarget = GetProjectInfo(model);
            var titleElement = GetChildElement(element, ToXName(ResolveName(48446)));
            var title = titleElement != null ? GetElementText(titleElement) : null;
            SetProjectTitle(titleTarget, title ?? "");

            var notesTarget = GetProjectInfo(model);
            var notesElement = GetChildElement(element, ToXName(ResolveName(44128)));
            // Notes and address are the only fields passed through ReplaceText. It uses
            // string.Replace, so every occurrence of the first resource string is swapped for the
            // second before storing.
            var notes = notesElement != null
                ? ReplaceText(GetElementText(notesElement), ResolveName(53078), ResolveName(53070))
                : null;
            SetNotes(notesTarget, notes ?? "");

            ProjectSettings locationTarget = ((ConflictAnalyzer)model).GetSignalPlan();
            // The null-conditional ?.Value yields null for a missing element, and the ?? below
            // then turns that into an empty string, the same as the other fields.
            string location = ((XElement)GetChildElement(element, (XName)ResourceStrings.GetString(2234)))?.Value;
            SetLocation(locationTarget, location ?? "");

            var userTarget = GetProjectInfo(model);
            var userElement = GetChildElement(element, (XName)(string)ResolveName(50662));
            var userName = userElement != null ? GetElementText(userElement) : null;
            SetUserName(userTarget, userName ?? "");

            var organisationTarget = GetProjectInfo(model);
            var organisationElement = GetChildElement(element, ToXName(ResolveName(48410)));
            var organisationName = organisationElement != null ? GetElementText(organisationElement) : null;
            SetOrganisationName(organisationTarget, organisationName ?? "");

            var addressTarget = GetProjectInfo(model);
            var addressElement = ((XContainer)element).Element((XName)(string)ResolveName(44244));
            var address = addressElement != null
                ? ReplaceText(GetElementText(addressElement), ResolveName(53078), ResourceStrings.GetString(53070))
                : null;
            SetAddress(addressTarget, address ?? "");
        }

        /// <summary>
        /// Reads junction-wide defaults, each guarded by its own presence check. The turn-policy
        /// element acts as a gate. When it is missing the method returns at once, so boundary
        /// distance, lane width, walk speed, clearance time and measurement method are not read
        /// even if present, and keep their current values.
        /// </summary>
        private static void ReadJunctionSettings(object model, object element)
        {
            var analyzer = (ConflictAnalyzer)model;

            var stopLinePolicyElement = (XElement)GetChildElement(element, ToXName(ResourceStrings.GetString(49502)));
            if (stopLinePolicyElement != null)
            {
                // Enum.Parse matches member names case-sensitively and also accepts a numeric
                // string. Unknown text throws an ArgumentException.
                SetAdvancedCycleStopLinePolicy(analyzer.JunctionSettings, (quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy)ParseEnum(Type.GetTypeFromHandle(GetTypeHandle(33554488)), GetElementValue(stopLinePolicyElement)));
            }

            var thresholdElement = (XElement)GetChildElement(element, ToXName(ResolveName(53176)));
            // ParseInt goes through Convert.ToInt32, so an empty threshold element throws a
            // FormatException rather than giving zero.
            if (thresholdElement != null)
            {
                ((IntergreenSettings)GetJunctionSettings(model)).TurningMovementThreshold = ParseInt(GetElementValue(thresholdElement));
            }

            var turnPolicyElement = (XElement)GetChildElement(element, ToXName(ResolveName(49324)));
            if (turnPolicyElement == null)
            {
                // Early exit: every setting read after this point depends on the turn-policy
                // element being present.
                return;
            }

            SetDefaultTurnPolicy(GetJunctionSettings(model), (quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy)ParseEnum(GetSystemType(ModuleContext.GetRuntimeTypeHandle(33554581)), GetElementValue(turnPolicyElement)));

            var boundaryElement = (XElement)GetChildElement(element, ToXName(ResolveName(53084)));
            if (boundaryElement != null)
            {
                // All decimal settings here are parsed with the invariant culture, so "3.65" is
                // read as 3.65 on any locale.
                SetMaximumBoundaryDistance(GetJunctionSettings(model), ParseDouble(GetElementValue(boundaryElement), GetInvariantCulture()));
            }

            var laneWidthElement = (XElement)GetChildElement(element, ToXName(ResolveName(53248)));
            if (laneWidthElement != null)
            {
                SetDefaultLaneWidth(analyzer.JunctionSettings, ParseDouble(GetElementValue(laneWidthElement), GetInvariantCulture()));
            }

            var walkSpeedElement = (XElement)GetChildElement(element, (XName)(string)ResolveName(53306));
            if (walkSpeedElement != null)
            {
                SetDefaultPedWalkSpeed(GetJunctionSettings(model), ParseDouble(GetElementValue(walkSpeedElement), CultureInfo.InvariantCulture));
            }

            var clearanceElement = ((XContainer)element).Element((XName)ResourceStrings.GetString(49044));
            if (clearanceElement != null)
            {
                // Convert.ToInt32(string) uses the current culture. A plain integer such as "2"
                // gives 2.
                SetDefaultPedClearanceTime(analyzer.JunctionSettings, Convert.ToInt32((string)GetElementValue(clearanceElement)));
            }

            var methodElement = (XElement)GetChildElement(element, ToXName(ResolveName(53400)));
            if (methodElement != null)
            {
                SetDefaultTrafficToPedMethod(analyzer.JunctionSettings, (PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod)ParseEnum(GetSystemType(GetTypeHandle(33554572)), methodElement.Value));
            }
        }

        /// <summary>
        /// Lanes are read before turn paths because ReadTurnPath finds its two lanes by number in
        /// the lane collection that ReadLane fills.
        /// </summary>
        private static void ReadJunctionLayout(object model, object element)
        {
            var lanesElement = (XElement)GetChildElement(element, ToXName(ResolveName(50764)));
            if (lanesElement != null)
            {
                ReadLaneList(model, lanesElement);
            }

            var crossingsElement = ((XContainer)element).Element((XName)ToXName(ResourceStrings.GetString(48474)));
            if (crossingsElement != null)
            {
                ReadPedCrossingList(model, crossingsElement);
            }

            var turnPathsElement = (XElement)GetChildElement(element, ToXName(ResourceStrings.GetString(48830)));
            if (turnPathsElement != null)
            {
                ReadTurnPathsOf(model, turnPathsElement);
            }
        }

        private static void ReadLaneList(object model, object element)
        {
            // Every child element is treated as a lane, whatever its name, through
            // ReadConflictSettingsOf, which calls ReadLane.
            foreach (var laneElement in ((XContainer)element).Elements())
            {
                ReadConflictSettingsOf(model, laneElement);
            }
        }

        /// <summary>
        /// Builds one lane and inserts it into the junction's lane collection, then attaches its
        /// controlling phases and stop-line data. A missing number attribute gives lane number 0,
        /// because Convert.ToInt32 returns 0 for a null string.
        /// </summary>
        private static void ReadLane(object model, object element)
        {
            var numberAttribute = ((XElement)element).Attribute((XName)ToXName(ResolveName(50778)));
            int laneNumber = ParseInt(numberAttribute != null ? GetAttributeText(numberAttribute) : null);

            var segment = (LineSegment)ResolveObject(GetChildElement(element, (XName)ResourceStrings.GetString(53592)));
            // Starts from the junction default width, which ReadJunctionSettings has already set,
            // and overrides it only when the lane has its own width element.
            double laneWidth = GetDefaultLaneWidth(((ConflictAnalyzer)model).JunctionSettings);
            var widthElement = (XElement)GetChildElement(element, ToXName(ResolveName(53612)));
            if (widthElement != null)
            {
                laneWidth = ParseDouble(GetElementValue(widthElement), CultureInfo.InvariantCulture);
            }

            // Start and end points come from the segment element read by
            // GeometryXmlSerializer.ReadSegment.
            var lane = (SignalLane)CreateLaneSet(GetLanes(GetJunctionGeometry(model)), laneNumber, GetLaneStart(segment), GetLaneEnd(segment), laneWidth);

            SignalPhase phase = null;
            SignalPhase arrowPhase = null;

            var phaseElement = (XElement)GetChildElement(element, (XName)(string)ResolveName(53634));
            // The empty-string test matters because Convert.ToInt32("") throws. An empty or
            // missing phase element leaves phase null.
            if (phaseElement != null && (string)GetElementValue(phaseElement) != "")
            {
                int phaseNumber = Convert.ToInt32((string)GetElementValue(phaseElement));
                phase = (SignalPhase)GetPhaseAt(GetPhases(GetController(model)), phaseNumber);
            }

            var arrowPhaseElement = (XElement)GetChildElement(element, ToXName(ResolveName(53688)));
            if (arrowPhaseElement != null && IsNotEqual(GetElementValue(arrowPhaseElement), ""))
            {
                int arrowPhaseNumber = ParseInt(GetElementValue(arrowPhaseElement));
                arrowPhase = (SignalPhase)GetPhaseAt(GetPhases(GetController(model)), arrowPhaseNumber);
            }

            // Called even when both phases are null, so a lane with no phase elements is still
            // given null controlling phases explicitly.
            SetConflict(lane, phase, arrowPhase);

            var stoplineElement = (XElement)GetChildElement(element, ToXName(ResolveName(53734)));
            if (stoplineElement != null)
            {
                SetHasAdvancedCycleStopline(lane, ParseBoolValue(stoplineElement.Value));
            }

            var stoplineLengthElement = ((XContainer)element).Element((XName)ToXName(ResourceStrings.GetString(53786)));
            if (stoplineLengthElement != null)
            {
                // Invariant culture again: "4.5" gives a stop-line length of 4.5.
                double stoplineLength = Convert.ToDouble((string)GetElementValue(stoplineLengthElement), (IFormatProvider)GetInvariantCulture());
                SetAdvancedCycleStoplineLength(lane, stoplineLength);
            }
        }

        private static void ReadConflictNoteList(object model, object element)
        {
            foreach (var noteElement in ((XContainer)element).Elements())
            {
                ReadConflictNoteOf(model, noteElement);
            }
        }

        /// <summary>
        /// Stores the note text for the ordered pair (first phase, second phase) in the results
        /// view's note store. Missing phase attributes give phase number 0, and a missing note
        /// element gives an empty note.
        /// </summary>
        private static void ReadConflictNote(object model, object element)
        {
            var firstAttribute = GetAttribute(element, (XName)(string)ResolveName(50506));
            int firstPhaseNumber = ParseInt(firstAttribute != null ? GetAttributeText(firstAttribute) : null);

            var secondAttribute = GetAttribute(element, (XName)(string)ResolveName(50554));
            int secondPhaseNumber = ParseInt(secondAttribute != null ? GetAttributeText(secondAttribute) : null);

            var noteElement = GetChildElement(element, (XName)(string)ResolveName(54294));
            string note = (string)(noteElement != null ? GetElementText(noteElement) : null) ?? "";

            var firstPhase = (SignalPhase)GetPhaseAt(GetPhases(GetController(model)), firstPhaseNumber);
            // Goes through the Controller property directly; this is the same GetStop lookup that
            // GetPhaseAt performs.
            SignalPhase secondPhase = ((StopCollection)GetPhases(((ConflictAnalyzer)model).Controller)).GetStop(secondPhaseNumber);
            AddConflictNote(GetPhaseConflictNotes(GetResultsView(model)), new PhasePair(firstPhase, secondPhase), note);
        }

        private static void ReadConflictOverrideList(object model, object element)
        {
            foreach (var overrideElement in ((XContainer)element).Elements())
            {
                ReadConflictOverride(model, overrideElement);
            }
        }

        /// <summary>
        /// Reads one phase-pair override. Status defaults to AutoCalculated, and adjustment and
        /// custom intergreen default to 0 when their elements are missing or empty. The store
        /// returns an override for the pair, and only the value that matches that override's own
        /// status is written. For example, status "CustomIntergreen" with custom value "7" sets
        /// CustomIntergreen to 7, and the adjustment is ignored.
        /// </summary>
        private static void ReadConflictOverride(object model, object element)
        {
            var firstAttribute = ((XElement)element).Attribute((XName)ToXName(ResourceStrings.GetString(50506)));
            int firstPhaseNumber = ParseInt(firstAttribute != null ? GetAttributeText(firstAttribute) : null);

            var secondAttribute = GetAttribute(element, (XName)ResourceStrings.GetString(50554));
            int secondPhaseNumber = ParseInt(secondAttribute != null ? GetAttributeText(secondAttribute) : null);

            var statusElement = (XElement)GetChildElement(element, ToXName(ResolveName(48068)));
            var status = PhaseConflictOverride.OverrideStatus.AutoCalculated;
            if (statusElement != null && (string)GetElementValue(statusElement) != "")
            {
                // Parsed the same way as ParseEnum, with case-sensitive names, numeric strings
                // accepted, and an ArgumentException on unknown text.
                status = (PhaseConflictOverride.OverrideStatus)Enum.Parse(GetSystemType(GetTypeHandle(33554657)), (string)GetElementValue(statusElement));
            }

            var adjustmentElement = (XElement)GetChildElement(element, ToXName(ResolveName(48170)));
            int adjustment = 0;
            if (adjustmentElement != null && IsNotEqual(GetElementValue(adjustmentElement), ""))
            {
                adjustment = Convert.ToInt32((string)GetElementValue(adjustmentElement));
            }

            var customElement = (XElement)GetChildElement(element, ToXName(ResolveName(48276)));
            int customIntergreen = 0;
            if (customElement != null && IsNotEqual(GetElementValue(customElement), ""))
            {
                customIntergreen = ParseInt(customElement.Value);
            }

            SignalPhase firstPhase = ((ConflictAnalyzer)model).Controller.Phases.GetStop(firstPhaseNumber);
            SignalPhase secondPhase = ((StopCollection)GetPhases(GetController(model))).GetStop(secondPhaseNumber);
            var conflictOverride = (PhaseConflictOverride)GetConflictOverride(((PhaseConflictManager)GetResultsView(model)).PhaseConflictOverrides, new PhasePair(firstPhase, secondPhase), status);
            // A null result means there is nothing to update, so the parsed adjustment and custom
            // values are dropped.
            if (conflictOverride == null)
            {
                return;
            }

            // The status tested is the one on the returned override, not the parsed status. Any
            // status other than these two writes neither value.
            if (GetOverrideStatus(conflictOverride) == PhaseConflictOverride.OverrideStatus.AdjustedIntergreen)
            {
                SetIntergreenAdjustment(conflictOverride, adjustment);
            }
            else if (GetOverrideStatus(conflictOverride) == PhaseConflictOverride.OverrideStatus.CustomIntergreen)
            {
                conflictOverride.CustomIntergreen = customIntergreen;
            }
        }

        private static void ReadPedCrossingList(object model, object element)
        {
            foreach (var crossingElement in ((XContainer)element).Elements())
            {
                ReadPedCrossingOf(model, crossingElement);
            }
        }

        /// <summary>
        /// Creates one pedestrian crossing from its outline points using the junction defaults,
        /// then overrides each default for which the crossing has its own non-empty element. The
        /// outline element has the same name lookup as a lane's segment element. Every child of it
        /// is read as a point, in document order.
        /// </summary>
        private static void ReadPedCrossing(object model, object element)
        {
            var numberAttribute = ((XElement)element).Attribute((XName)ToXName(ResolveName(50778)));
            int crossingNumber = ParseInt(numberAttribute != null ? GetAttributeText(numberAttribute) : null);

            var pointsElement = GetChildElement(element, (XName)(string)ResolveName(53592));
            // The list capacity of 4 is only an initial size; more points are still accepted.
            var points = new List<PointD>(4);
            foreach (var pointElement in ((XContainer)pointsElement).Elements())
            {
                points.Add(ConvertToAck(pointElement));
            }

            // Walk speed, clearance time and measurement method passed here are the junction
            // defaults, which the per-crossing elements below may replace.
            PedCrossing crossing = ((PedCrossingCollection)GetPedCrossings(((ConflictAnalyzer)model).JunctionGeometry)).CreateFromPoints(
                crossingNumber,
                points,
                GetDefaultPedWalkSpeed(GetJunctionSettings(model)),
                ((IntergreenSettings)GetJunctionSettings(model)).DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings,
                GetDefaultPedToTrafficMethod(GetJunctionSettings(model)));

            var phaseElement = (XElement)GetChildElement(element, ToXName(ResourceStrings.GetString(53870)));
            if (phaseElement != null && IsNotEqual(phaseElement.Value, ""))
            {
                // Like ReadLane, the empty check comes first because Convert.ToInt32("") throws.
                int phaseNumber = Convert.ToInt32((string)GetElementValue(phaseElement));
                var phase = (SignalPhase)GetPhaseAt(GetPhases(GetController(model)), phaseNumber);
                AddPhaseSignal(crossing, phase);
            }

            var distanceComputedElement = (XElement)GetChildElement(element, (XName)(string)ResolveName(53906));
            // The computed flag is set before the stored distance; both are skipped when their
            // elements are empty.
            if (distanceComputedElement != null && (string)GetElementValue(distanceComputedElement) != "")
            {
                bool distanceComputed = Convert.ToBoolean((string)GetElementValue(distanceComputedElement));
                SetPhaseFlag(crossing, distanceComputed);
            }

            var distanceElement = (XElement)GetChildElement(element, ToXName(ResolveName(53950)));
            if (distanceElement != null && IsNotEqual(GetElementValue(distanceElement), ""))
            {
                double distance = ParseDouble(GetElementValue(distanceElement), GetInvariantCulture());
                crossing.SetCachedDistance(distance);
            }

            var walkSpeedElement = ((XContainer)element).Element((XName)ToXName(ResolveName(48656)));
            if (walkSpeedElement != null && IsNotEqual(GetElementValue(walkSpeedElement), ""))
            {
                double walkSpeed = Convert.ToDouble((string)GetElementValue(walkSpeedElement), (IFormatProvider)CultureInfo.InvariantCulture);
                SetPedWalkSpeed(crossing, walkSpeed);
            }

            var clearanceElement = (XElement)GetChildElement(element, (XName)(string)ResolveName(48750));
            if (clearanceElement != null && IsNotEqual(clearanceElement.Value, ""))
            {
                // ParseInt uses the current culture, unlike the decimal fields above, which use
                // the invariant culture.
                crossing.PedToTrafficAdditionalPedClearanceTime = ParseInt(GetElementValue(clearanceElement));
            }

            var methodElement = ((XContainer)element).Element((XName)ToXName(ResolveName(48540)));
            if (methodElement != null && IsNotEqual(GetElementValue(methodElement), ""))
            {
                crossing.TrafficToPedConflictDistanceMeasurementMethod = (PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod)ParseEnum(Type.GetTypeFromHandle(GetTypeHandle(33554572)), GetElementValue(methodElement));
            }
            else
            {
                // With no method element the crossing gets ToFurthestEdge, replacing the junction
                // default given to CreateFromPoints.
                SetTrafficToPedMethod(crossing, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge);
            }
        }

        private static void ReadTurnPathList(object model, object element)
        {
            foreach (var turnPathElement in ((XContainer)element).Elements())
            {
                ReadTurnPathOf(model, turnPathElement);
            }
        }

        /// <summary>
        /// Finds or creates the turn path between two lanes looked up by number, then fills in its
        /// spline's interior points, end directions, movement index, adjustment policy and
        /// arrow-phase flag. A missing from or to element gives lane number 0.
        /// </summary>
        private static void ReadTurnPath(object model, object element)
        {
            var fromElement = GetChildElement(element, ToXName(ResolveName(50788)));
            int fromLaneNumber = ParseInt(fromElement != null ? GetElementText(fromElement) : null);

            var toElement = GetChildElement(element, ToXName(ResourceStrings.GetString(50810)));
            int toLaneNumber = Convert.ToInt32((string)(toElement != null ? GetElementText(toElement) : null));

            // GetTurnPathAt returns a lane by its number (GetLaneByNumber), not a turn path. Both
            // lanes must already have been read by ReadLaneList.
            var turnPath = (TurnPath)CreateTurnPath(
                GetLanes(GetJunctionGeometry(model)),
                GetTurnPathAt(GetLanes(((ConflictAnalyzer)model).JunctionGeometry), fromLaneNumber),
                GetTurnPathAt(GetLanes(GetJunctionGeometry(model)), toLaneNumber));

            var pathElement = (XElement)GetChildElement(element, ToXName(ResourceStrings.GetString(54094)));
            // Only child elements with the point name are collected, and ToList keeps them in
            // document order.
            List<XElement> pointElements = pathElement.Elements((XName)ToXName(ResolveName(54128))).ToList();
            int index = 0;
            foreach (var pointElement in pointElements)
            {
                // XElement does not overload ==, so this compares references and skips exactly the
                // first and last point elements. The index still counts them. With points P0, P1,
                // P2 and P3, P1 is inserted at index 1 and P2 at index 2. With one or two points
                // nothing is inserted.
                if (pointElement != pointElements.First() && pointElement != pointElements.Last())
                {
                    PointD point = ConvertToAck(pointElement);
                    AddTurnPathLane(GetTurnPathObject(turnPath), index, point);
                }

                index++;
            }

            var startDirectionElement = (XElement)GetChildElement(pathElement, (XName)ResourceStrings.GetString(54140));
            if (startDirectionElement != null)
            {
                // GetDirection reads the element with GeometryXmlSerializer.ReadSizeD and returns
                // it as a Vector2D.
                Vector2D startDirection = GetDirection(startDirectionElement);
                SetStartDirection(GetTurnPathObject(turnPath), startDirection);
            }

            var endDirectionElement = (XElement)GetChildElement(pathElement, ToXName(ResolveName(54172)));
            if (endDirectionElement != null)
            {
                Vector2D endDirection = GetDirection(endDirectionElement);
                SetEndDirection(turnPath.GetTurnGeometry(), endDirection);
            }

            var movementElement = (XElement)GetChildElement(element, ToXName(ResourceStrings.GetString(47744)));
            if (movementElement != null)
            {
                turnPath.SetMovementIndex(ParseInt(GetElementValue(movementElement)));
            }

            var policyElement = (XElement)GetChildElement(element, ToXName(ResolveName(48852)));
            if (policyElement != null)
            {
                // A present policy element must hold an enum member name or a number, or
                // Enum.Parse throws.
                turnPath.TurningMovementIntergreenAdjustmentPolicy = (quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy)ParseEnum(GetSystemType(GetTypeHandle(33554581)), GetElementValue(policyElement));
            }
            else
            {
                // Without a policy element the turn path gets AlwaysApplyIntergreenAdjustment, not
                // the junction-level default read in ReadJunctionSettings.
                SetTurningMovementPolicy(turnPath, quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy.AlwaysApplyIntergreenAdjustment);
            }

            var arrowControlElement = (XElement)GetChildElement(element, ToXName(ResourceStrings.GetString(54002)));
            if (arrowControlElement != null)
            {
                // Convert.ToBoolean here reads "true" or "false" in any case.
                SetControlledByArrowPhase(turnPath, ParseBoolValue(GetElementValue(arrowControlElement)));
            }
        }

        private static void ReadAuditLog(object model, object element)
        {
            foreach (var recordElement in ((XContainer)element).Elements())
            {
                ReadAuditRecordOf(model, recordElement);
            }
        }

        /// <summary>
        /// Adds one audit record to the model's audit log collection. The id is parsed with the
        /// invariant culture and becomes 0 when the attribute is missing. User name, text and info
        /// are trimmed when present and stay null when absent. NewTrack takes info before user
        /// name, which differs from the order they are read here.
        /// </summary>
        private static void ReadAuditRecord(object model, object element)
        {
            var idAttribute = GetAttribute(element, ToXName(ResolveName(54314)));
            int recordId = Convert.ToInt32((string)(idAttribute != null ? GetAttributeText(idAttribute) : null), (IFormatProvider)GetInvariantCulture());

            var userAttribute = GetAttribute(element, ToXName(ResolveName(50662)));
            string userName = (string)(userAttribute != null ? TrimText(GetAttributeText(userAttribute)) : null);

            var textElement = GetChildElement(element, (XName)ResourceStrings.GetString(50682));
            string text = textElement != null ? ((string)GetElementText(textElement)).Trim() : null;

            var infoAttribute = GetAttribute(element, ToXName(ResourceStrings.GetString(50722)));
            string info = (string)(infoAttribute != null ? TrimText(GetAttributeText(infoAttribute)) : null);

            ((LayerList)GetAuditLogRecords(model)).NewTrack(recordId, info, userName, text);
        }

        static ProjectReader()
        {
            // The static constructor runs before the first static member is used, so
            // ResourceStrings is initialized before any element name is looked up.
            InitializeResources();
        }

        /// <summary>
        /// Every element and attribute name in this class comes through this lookup.
        /// </summary>
        internal static object ResolveName(int id)
        {
            return ResourceStrings.GetString(id);
        }

        /// <summary>
        /// The implicit string-to-XName conversion gives null for a null string.
        /// </summary>
        internal static object ToXName(object name)
        {
            return (XName)(string)name;
        }

        /// <summary>
        /// XContainer.Element returns the first direct child with that name, or null; descendants
        /// below the first level are not searched.
        /// </summary>
        internal static object GetChildElement(object container, object name)
        {
            return ((XContainer)container).Element((XName)name);
        }

        internal static object GetController(object model)
        {
            return ((ConflictAnalyzer)model).Controller;
        }

        internal static void ApplyLayoutSetting(object controller, object element)
        {
            PhaseReader.ReadPhases((PhaseController)controller, (XContainer)element);
        }

        /// <summary>
        /// Same lookup as GetChildElement.
        /// </summary>
        internal static object FindChildElement(object container, object name)
        {
            return ((XContainer)container).Element((XName)name);
        }

        internal static void ReadLanes(object model, object element)
        {
            ReadConflictOverrideList(model, element);
        }

        internal static void ReadConflictNotes(object model, object element)
        {
            ReadConflictNoteList(model, element);
        }

        internal static void ReadDetailsBlock(object model, object element)
        {
            ReadProjectDetails(model, element);
        }

        internal static object GetAttribute(object element, object name)
        {
            return ((XElement)element).Attribute((XName)name);
        }

        internal static object GetAttributeValue(object attribute)
        {
            return ((XAttribute)attribute).Value;
        }

        internal static object GetInvariantCulture()
        {
            return CultureInfo.InvariantCulture;
        }

        internal static double ParseDouble(object text, object provider)
        {
            return Convert.ToDouble((string)text, (IFormatProvider)provider);
        }

        internal static void SetGeometryOpacity(object model, double opacity)
        {
            ((ConflictAnalyzer)model).GeometryOpacity = opacity;
        }

        /// <summary>
        /// XElement.Value joins the text of all descendant text nodes, so an element with nested
        /// children returns their combined text.
        /// </summary>
        internal static object GetElementValue(object element)
        {
            return ((XElement)element).Value;
        }

        internal static bool ParseBool(object text, object provider)
        {
            return Convert.ToBoolean((string)text, (IFormatProvider)provider);
        }

        internal static void SetAllowBackgroundImageSelection(object model, bool allow)
        {
            ((ConflictAnalyzer)model).AllowBackgroundLayoutImageSelection = allow;
        }

        internal static void ReadPhasesBlock(object model, object element)
        {
            ReadJunctionLayout(model, element);
        }

        internal static void ReadSettingsBlock(object model, object element)
        {
            ImageLoader.LoadImage(model, element);
        }

        internal static void ReadAuditBlock(object model, object element)
        {
            ReadAuditLog(model, element);
        }

        internal static void SetProjectName(object projectSettings, object value)
        {
            ((ProjectSettings)projectSettings).ProjectName = (string)value;
        }

        internal static object GetProjectInfo(object model)
        {
            // Returns the same object as GetSignalPlan, so project details and location all land
            // in one ProjectSettings instance.
            return ((ConflictAnalyzer)model).GetSignalPlan();
        }

        internal static object GetElementText(object element)
        {
            return ((XElement)element).Value;
        }

        internal static void SetProjectTitle(object projectSettings, object value)
        {
            ((ProjectSettings)projectSettings).ProjectTitle = (string)value;
        }

        /// <summary>
        /// string.Replace swaps every occurrence, not just the first.
        /// </summary>
        internal static object ReplaceText(object text, object oldValue, object newValue)
        {
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }

        internal static void SetNotes(object projectSettings, object value)
        {
            ((ProjectSettings)projectSettings).Notes = (string)value;
        }

        internal static void SetLocation(object projectSettings, object value)
        {
            ((ProjectSettings)projectSettings).Location = (string)value;
        }

        internal static void SetUserName(object projectSettings, object value)
        {
            ((ProjectSettings)projectSettings).UserName = (string)value;
        }

        internal static void SetOrganisationName(object projectSettings, object value)
        {
            ((ProjectSettings)projectSettings).OrganisationName = (string)value;
        }

        internal static void SetAddress(object projectSettings, object value)
        {
            ((ProjectSettings)projectSettings).Address = (string)value;
        }

        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return ModuleContext.GetRuntimeTypeHandle(token);
        }

        /// <summary>
        /// Case-sensitive name match. Numeric text such as "1" is also accepted, even if no member
        /// has that value.
        /// </summary>
        internal static object ParseEnum(Type enumType, object text)
        {
            return Enum.Parse(enumType, (string)text);
        }

        internal static void SetAdvancedCycleStopLinePolicy(object settings, quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy policy)
        {
            ((IntergreenSettings)settings).AdvancedCycleStopLineUsagePolicy = policy;
        }

        internal static object GetJunctionSettings(object model)
        {
            return ((ConflictAnalyzer)model).JunctionSettings;
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string but throws for an empty one, which is why
        /// callers check for "" before calling it.
        /// </summary>
        internal static int ParseInt(object text)
        {
            return Convert.ToInt32((string)text);
        }

        internal static Type GetSystemType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        internal static void SetDefaultTurnPolicy(object settings, quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy policy)
        {
            ((IntergreenSettings)settings).DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths = policy;
        }

        internal static void SetMaximumBoundaryDistance(object settings, double distance)
        {
            ((IntergreenSettings)settings).MaximumDistanceForBoundaryIntergreenChecking = distance;
        }

        internal static void SetDefaultLaneWidth(object settings, double width)
        {
            ((IntergreenSettings)settings).DefaultLaneWidthForNewLanes = width;
        }

        internal static void SetDefaultPedWalkSpeed(object settings, double speed)
        {
            ((IntergreenSettings)settings).DefaultPedCrossingWalkSpeedForNewPedCrossings = speed;
        }

        internal static void SetDefaultPedClearanceTime(object settings, int time)
        {
            ((IntergreenSettings)settings).DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings = time;
        }

        internal static void SetDefaultTrafficToPedMethod(object settings, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod method)
        {
            ((IntergreenSettings)settings).DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings = method;
        }

        internal static void ReadTurnPathsOf(object model, object element)
        {
            ReadTurnPathList(model, element);
        }

        internal static void ReadConflictSettingsOf(object model, object element)
        {
            ReadLane(model, element);
        }

        internal static object GetAttributeText(object attribute)
        {
            return ((XAttribute)attribute).Value;
        }

        internal static object ResolveObject(object element)
        {
            return GeometryXmlSerializer.ReadSegment(element);
        }

        internal static double GetDefaultLaneWidth(object settings)
        {
            return ((IntergreenSettings)settings).DefaultLaneWidthForNewLanes;
        }

        internal static object GetJunctionGeometry(object model)
        {
            return ((ConflictAnalyzer)model).JunctionGeometry;
        }

        internal static object GetLanes(object geometry)
        {
            return ((SignalController)geometry).Lanes;
        }

        internal static PointD GetLaneStart(object segment)
        {
            return ((LineSegment)segment).Start;
        }

        internal static PointD GetLaneEnd(object segment)
        {
            return ((LineSegment)segment).End;
        }

        internal static object CreateLaneSet(object lanes, int laneNumber, PointD start, PointD end, double width)
        {
            return ((LaneCollection)lanes).InsertLane(laneNumber, start, end, width);
        }

        internal static object GetPhases(object controller)
        {
            return ((PhaseController)controller).Phases;
        }

        internal static object GetPhaseAt(object phases, int phaseNumber)
        {
            return ((StopCollection)phases).GetStop(phaseNumber);
        }

        /// <summary>
        /// String equality is ordinal, so a null value compared with "" counts as not equal.
        /// </summary>
        internal static bool IsNotEqual(object first, object second)
        {
            return (string)first != (string)second;
        }

        internal static void SetConflict(object lane, object phase, object arrowPhase)
        {
            ((SignalLane)lane).SetControllingPhase((SignalPhase)phase, (SignalPhase)arrowPhase);
        }

        /// <summary>
        /// Accepts "true" or "false" in any case and throws otherwise.
        /// </summary>
        internal static bool ParseBoolValue(object text)
        {
            return Convert.ToBoolean((string)text);
        }

        internal static void SetHasAdvancedCycleStopline(object lane, bool hasStopline)
        {
            ((SignalLane)lane).HasAdvancedCycleStopline = hasStopline;
        }

        internal static void SetAdvancedCycleStoplineLength(object lane, double length)
        {
            ((SignalLane)lane).AdvancedCycleStoplineLength = length;
        }

        internal static void ReadConflictNoteOf(object model, object element)
        {
            ReadConflictNote(model, element);
        }

        internal static object GetResultsView(object model)
        {
            return ((ConflictAnalyzer)model).GetResultsView();
        }

        internal static object GetPhaseConflictNotes(object manager)
        {
            return ((PhaseConflictManager)manager).PhaseConflictNotes;
        }

        internal static void AddConflictNote(object notes, PhasePair pair, object note)
        {
            ((PhaseConflictNoteStore)notes).SetNote(pair, (string)note);
        }

        internal static object GetConflictOverride(object overrides, PhasePair pair, PhaseConflictOverride.OverrideStatus status)
        {
            // Takes the parsed status along with the pair; ReadConflictOverride then relies on the
            // returned object's own status.
            return ((PhaseConflictOverrideStore)overrides).GetOrAddOverride(pair, status);
        }

        internal static PhaseConflictOverride.OverrideStatus GetOverrideStatus(object conflictOverride)
        {
            return ((PhaseConflictOverride)conflictOverride).PhaseConflictOverrideStatus;
        }

        internal static void SetIntergreenAdjustment(object conflictOverride, int adjustment)
        {
            ((PhaseConflictOverride)conflictOverride).IntergreenAdjustment = adjustment;
        }

        internal static void ReadPedCrossingOf(object model, object element)
        {
            ReadPedCrossing(model, element);
        }

        internal static PointD ConvertToAck(object element)
        {
            return GeometryXmlSerializer.ReadPointD(element);
        }

        internal static object GetPedCrossings(object geometry)
        {
            return ((SignalController)geometry).PedCrossings;
        }

        internal static double GetDefaultPedWalkSpeed(object settings)
        {
            return ((IntergreenSettings)settings).DefaultPedCrossingWalkSpeedForNewPedCrossings;
        }

        internal static PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod GetDefaultPedToTrafficMethod(object settings)
        {
            return ((IntergreenSettings)settings).DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings;
        }

        internal static void AddPhaseSignal(object crossing, object phase)
        {
            ((PedCrossing)crossing).SetControllingPhase((SignalPhase)phase);
        }

        internal static void SetPhaseFlag(object crossing, bool value)
        {
            ((PedCrossing)crossing).SetDistanceComputed(value);
        }

        internal static void SetPedWalkSpeed(object crossing, double speed)
        {
            ((PedCrossing)crossing).PedCrossingWalkSpeed = speed;
        }

        internal static void SetTrafficToPedMethod(object crossing, PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod method)
        {
            ((PedCrossing)crossing).TrafficToPedConflictDistanceMeasurementMethod = method;
        }

        internal static void ReadTurnPathOf(object model, object element)
        {
            ReadTurnPath(model, element);
        }

        internal static object GetTurnPathAt(object lanes, int laneNumber)
        {
            return ((LaneCollection)lanes).GetLaneByNumber(laneNumber);
        }

        internal static object CreateTurnPath(object lanes, object fromLane, object toLane)
        {
            // Casts both lanes to SignalLane, so a null lane passes through the cast unchanged.
            return ((LaneCollection)lanes).GetOrCreateTurnPath((SignalLane)fromLane, (SignalLane)toLane);
        }

        internal static object GetTurnPathObject(object turnPath)
        {
            return ((TurnPath)turnPath).GetTurnGeometry();
        }

        /// <summary>
        /// Inserts the point at the given position in the turn path's Bezier spline; ReadTurnPath
        /// passes positions that count the skipped first point.
        /// </summary>
        internal static void AddTurnPathLane(object spline, int index, PointD point)
        {
            ((BezierSpline)spline).InsertAt(index, point);
        }

        internal static Vector2D GetDirection(object element)
        {
            return GeometryXmlSerializer.ReadSizeD(element);
        }

        internal static void SetStartDirection(object spline, Vector2D direction)
        {
            ((BezierSpline)spline).StartDirection = direction;
        }

        internal static void SetEndDirection(object spline, Vector2D direction)
        {
            ((BezierSpline)spline).EndDirection = direction;
        }

        internal static void SetTurningMovementPolicy(object turnPath, quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy policy)
        {
            ((TurnPath)turnPath).TurningMovementIntergreenAdjustmentPolicy = policy;
        }

        internal static void SetControlledByArrowPhase(object turnPath, bool controlled)
        {
            ((TurnPath)turnPath).IsTurnPathControlledByUpstreamLaneArrowPhase = controlled;
        }

        internal static void ReadAuditRecordOf(object model, object element)
        {
            ReadAuditRecord(model, element);
        }

        internal static object TrimText(object text)
        {
            // Trims leading and trailing white space only.
            return ((string)text).Trim();
        }

        internal static object GetAuditLogRecords(object model)
        {
            return ((ConflictAnalyzer)model).AuditLogRecords;
        }

        internal static void InitializeResources()
        {
            ResourceStrings.Initialize();
        }
    }
}
