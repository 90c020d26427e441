/*
 * Builds a plain-text report of a signalised junction from one analyzer object and, as a side
 * effect, saves the junction's background image as a JPEG file. BuildJunctionReport pulls six
 * sections from the analyzer in a fixed order: project details, intergreen defaults, phases,
 * geometry, phase-conflict notes and overrides, and the image. It hands each section to a Format
 * method that appends labelled lines to its own StringBuilder. Every label and format pattern
 * comes from ResourceStrings by integer id through GetResourceText. The small internal helpers
 * take and return object and cast to the concrete type, so passing the wrong type fails with
 * InvalidCastException at the cast.
 */
using System;
using System.Drawing.Imaging;
using System.Text;
using App.Drawing2;
using App.Imaging;
using App.Registry;
using App.Routing;
using Conflicts.Manager;
using Conflicts.NoteStore;
using Conflicts.Notes;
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
using Resources3;
using SegmentEditing;
using Signals3;
using Splines;
using Traffic.Settings2;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace App.Reporting
{
    /// <summary>
    /// Has only static members, and being abstract it cannot be instantiated directly.
    /// </summary>
    public abstract class JunctionReport
    {
        /// <summary>
        /// Returns the whole report as one string. A null analyzer returns a single resource text
        /// at once, and nothing is written to disk. Otherwise every section getter casts the
        /// analyzer to ConflictAnalyzer, and the image section also saves a JPEG file before the
        /// string comes back. Sections are appended in a fixed order with one line break between
        /// them, so moving a call reorders the report.
        /// </summary>
        public static string BuildJunctionReport(object analyzer)
        {
            if (analyzer == null)
            {
                return (string)GetResourceText(118922);
            }

            StringBuilder sb = new StringBuilder();
            sb.Append((string)GetResourceText(118940));
            // Project details come from GetSignalPlan, which FormatProjectSection reads as
            // ProjectSettings.
            AppendText(sb, BuildProjectSectionText(GetJunctionSettings(analyzer)));
            AppendText(sb, Environment.NewLine);
            // Intergreen defaults come from the analyzer's JunctionSettings, which the formatter
            // casts to IntergreenSettings.
            sb.Append((string)BuildDefaultsSectionText(GetJunctionOptions(analyzer)));
            AppendText(sb, NewLine());
            AppendText(sb, BuildPhaseSectionText(GetController(analyzer)));
            AppendText(sb, Environment.NewLine);
            // JunctionGeometry is treated as a SignalController and yields lanes, pedestrian
            // crossings and turn paths, in that order.
            AppendText(sb, BuildGeometrySectionText(GetJunctionGeometry(analyzer)));
            AppendText(sb, NewLine());
            // GetLanes returns GetResultsView, which FormatPhaseConflicts casts to
            // PhaseConflictManager, so this section lists conflict notes and overrides rather than
            // lanes.
            AppendText(sb, BuildPhaseConflictSectionText(GetLanes(analyzer)));
            sb.Append((string)NewLine());
            // GetPedCrossings returns GetDiagram, which FormatImage treats as an ImageElement.
            // This call also writes the image file, so building a report has a file-system effect.
            AppendText(sb, BuildImageSectionText(GetPedCrossings(analyzer)));
            // Two line breaks separate the image section from the closing resource text.
            sb.Append((string)ConcatThree(Environment.NewLine, Environment.NewLine, GetResourceText(119078)));
            return sb.ToString();
        }

        /// <summary>
        /// Writes one line per project field, each made of prefix, label, value, closing text and
        /// line break. The same prefix and closing resource text frame all seven lines, so changing
        /// either changes every line. string.Concat treats a null field as empty, so a missing name
        /// or note prints an empty value instead of failing. A settings object that is not
        /// ProjectSettings fails at the cast.
        /// </summary>
        private static string FormatProjectSection(object settings)
        {
            string prefix = (string)GetResourceText(119084);
            StringBuilder sb = new StringBuilder();
            AppendText(sb, string.Concat(new string[] { prefix, (string)GetResourceText(119174), ((ProjectSettings)settings).ProjectName, (string)GetResourceText(119212), Environment.NewLine }));
            AppendText(sb, ConcatStrings(new string[] { prefix, (string)GetResourceText(119222), (string)GetProjectTitle(settings), (string)GetResourceText(119212), (string)NewLine() }));
            AppendText(sb, string.Concat(new string[] { prefix, (string)GetResourceText(119262), ((ProjectSettings)settings).Notes, (string)GetResourceText(119212), (string)NewLine() }));
            AppendText(sb, ConcatStrings(new string[] { prefix, (string)GetResourceText(119288), (string)GetProjectLocation(settings), (string)GetResourceText(119212), (string)NewLine() }));
            AppendText(sb, string.Concat(new string[] { prefix, (string)GetResourceText(119320), (string)GetUserName(settings), (string)GetResourceText(119212), (string)NewLine() }));
            AppendText(sb, ConcatStrings(new string[] { prefix, (string)GetResourceText(119352), (string)GetOrganisationName(settings), (string)GetResourceText(119212), (string)NewLine() }));
            AppendText(sb, ConcatStrings(new string[] { prefix, (string)GetResourceText(119400), ((ProjectSettings)settings).Address, (string)GetResourceText(119212), (string)NewLine() }));
            return sb.ToString();
        }

        /// <summary>
        /// Writes eight default settings. Each goes through a format pattern that receives the
        /// prefix, the value and a line break as arguments 0, 1 and 2. string.Format renders enum
        /// values by member name and doubles with the current culture, so decimal separators follow
        /// the machine's locale. A pattern that references an index above 2 throws FormatException.
        /// </summary>
        private static string FormatDefaultsSection(object settings)
        {
            string prefix = (string)GetResourceText(119430);
            StringBuilder sb = new StringBuilder();
            AppendText(sb, string.Format((string)GetResourceText(119484), prefix, GetAdvancedCycleStopLinePolicy(settings), Environment.NewLine));
            AppendText(sb, FormatThree(GetResourceText(119650), prefix, GetMaxBoundaryIntergreenDistance(settings), Environment.NewLine));
            // GetDefaultIntergreen reads TurningMovementThreshold, so this line reports that
            // threshold.
            AppendText(sb, FormatThree(GetResourceText(119780), prefix, GetDefaultIntergreen(settings), NewLine()));
            AppendText(sb, FormatThree(GetResourceText(119902), prefix, GetDefaultTurnPolicy(settings), NewLine()));
            AppendText(sb, FormatThree(GetResourceText(120148), prefix, GetDefaultLaneWidth(settings), NewLine()));
            AppendText(sb, FormatThree(GetResourceText(120244), prefix, GetDefaultPedWalkSpeed(settings), NewLine()));
            sb.Append((string)FormatThree(GetResourceText(120376), prefix, ((IntergreenSettings)settings).DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings, NewLine()));
            AppendText(sb, FormatThree(GetResourceText(120536), prefix, GetDefaultPedConflictMethod(settings), NewLine()));
            return sb.ToString();
        }

        /// <summary>
        /// Lists the geometry's lanes, then its pedestrian crossings, then its turn paths, with a
        /// line break after each part. GetGeometryController returns GetApproaches, which
        /// FormatTurnPaths enumerates as TurnPath items.
        /// </summary>
        private static string FormatGeometrySection(object geometry)
        {
            StringBuilder sb = new StringBuilder();
            AppendText(sb, FormatLanes(GetLanesOfGeometry(geometry)));
            AppendText(sb, Environment.NewLine);
            sb.Append(FormatPedCrossings(GetPedCrossingsOfGeometry(geometry)));
            AppendText(sb, NewLine());
            AppendText(sb, BuildPhaseListText(GetGeometryController(geometry)));
            AppendText(sb, NewLine());
            return sb.ToString();
        }

        /// <summary>
        /// Emits one block per lane: a coordinates line, optional advanced cycle stop line details,
        /// a controlling-phase line and a blank separator line. laneName comes from FormatLaneName,
        /// so it joins a lane resource text with the lane number, and the same name starts every
        /// line in the block. An empty collection yields an empty string.
        /// </summary>
        private static string FormatLanes(object lanes)
        {
            string prefix = (string)GetResourceText(120828);
            StringBuilder sb = new StringBuilder();
            foreach (SignalLane lane in (LaneCollection)lanes)
            {
                string laneName = (string)FormatPhaseLabelOf(lane);
                // Six fragments are joined with no separator: header (name, prefix, number), start
                // X, start Y, end X, end Y, then width plus line break. GetStart and
                // GetLaneStartPoint are the same call, so both start coordinates come from one
                // point, and likewise for the end. Both Y values share one format pattern.
                AppendText(sb, ConcatStrings(new string[]
                {
                    (string)FormatThree(GetResourceText(120894), laneName, prefix, GetLaneNum(lane)),
                    (string)FormatTwo(GetResourceText(120958), lane.GetStart().X),
                    (string)FormatTwo(GetResourceText(121000), GetLaneStartPoint(lane).Y),
                    string.Format((string)GetResourceText(121024), GetLaneEndPoint(lane).X),
                    (string)FormatTwo(GetResourceText(121000), lane.GetEnd().Y),
                    string.Format((string)GetResourceText(121068), lane.LaneWidth, NewLine())
                }));

                // Only lanes that have an advanced cycle stop line get the two extra lines. Other
                // lanes go straight to the phase line.
                if (HasAdvancedCycleStopLine(lane))
                {
                    // The yes/no text uses the same resource pair as the crossing and image
                    // calibration lines.
                    AppendText(sb, string.Concat(new string[] { laneName, (string)GetResourceText(121098), lane.HasAdvancedCycleStopline ? (string)GetResourceText(121172) : (string)GetResourceText(121158), (string)GetResourceText(121184), Environment.NewLine }));
                    sb.Append((string)FormatThree(GetResourceText(121192), laneName, lane.AdvancedCycleStoplineLength, NewLine()));
                }

                // A lane with no full-green or no arrow phase prints the shared placeholder text
                // from FormatPhaseName instead of failing.
                string fullGreenPhase = FormatPhaseName(lane.FullGreenControllingPhase);
                string arrowPhase = (string)FormatPhaseName2(GetArrowControllingPhase(lane));
                AppendText(sb, string.Concat(new string[] { laneName, (string)GetResourceText(121288), fullGreenPhase, (string)GetResourceText(68006), arrowPhase, (string)GetResourceText(121336), (string)NewLine() }));
                // The extra line break leaves one blank line between lane blocks.
                sb.Append((string)NewLine());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Emits one block per turn path. Each block has a header naming the turn and its from and
        /// to lanes, its movement index and adjustment policy, each interior spline point, and the
        /// start and end direction vectors. turnName is built from the two lane numbers. For
        /// example, from lane 2 to lane 5 gives the turn text, the number text for 2, the separator
        /// text, then the number text for 5.
        /// </summary>
        private static string FormatTurnPaths(object turns)
        {
            StringBuilder sb = new StringBuilder();
            foreach (TurnPath turn in (ConnectionRegistry)turns)
            {
                string turnName = (string)FormatPhaseSummary(turn);
                string fromLane = FormatLaneName(turn.GetFromLane());
                string toLane = (string)FormatPhaseLabelOf(GetTurnCollection(turn));
                AppendText(sb, ConcatStrings(new string[] { (string)GetResourceText(121346), turnName, (string)GetResourceText(121368), fromLane, (string)GetResourceText(95684), toLane, (string)GetResourceText(121336), (string)NewLine() }));
                // GetTurnIntergreen returns GetMovementIndex, so this line prints the movement
                // index.
                AppendText(sb, string.Format((string)GetResourceText(121492), turnName, GetTurnIntergreen(turn), Environment.NewLine));
                AppendText(sb, FormatThree(GetResourceText(121576), turnName, GetTurnAdjustmentPolicy(turn), NewLine()));

                // Points run from index 1 up to but not including GetLastIndex, so the first and
                // last spline points are not listed. For example, a last index of 3 prints points
                // 1 and 2, and a last index of 1 or less prints none. GetTurnGeometry is called
                // again on each test and on each point read.
                for (int pointIndex = 1; pointIndex < turn.GetTurnGeometry().GetLastIndex(); pointIndex++)
                {
                    PointD point = GetPointAt(turn.GetTurnGeometry(), pointIndex);
                    // Each point line receives the turn name, the point index, X, Y and a line
                    // break as arguments 0 to 4.
                    AppendText(sb, FormatWithArgs(GetResourceText(121778), new object[] { turnName, pointIndex, point.X, point.Y, NewLine() }));
                }

                // GetTurnEndLane returns the turn's geometry spline, so both components of the
                // start direction come from that one spline's StartDirection, despite the two call
                // paths.
                AppendText(sb, FormatWithArgs(GetResourceText(121936), new object[] { turnName, GetStartDirection(GetTurnEndLane(turn)).GetX(), GetStartDirection(turn.GetTurnGeometry()).GetY(), NewLine() }));
                // EndDirection is read the same way, so both components come from the same spline.
                AppendText(sb, string.Format((string)GetResourceText(122080), new object[] { turnName, GetEndDirection(GetTurnEndLane(turn)).GetX(), GetEndDirection(turn.GetTurnGeometry()).GetY(), NewLine() }));
                AppendText(sb, NewLine());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Emits one block per crossing: position, speed and conflict settings, cached distance, a
        /// computed yes/no line, the controlling phase and a blank line. crossingName is a resource
        /// pattern filled with the crossing number, and the header repeats that number after the
        /// prefix.
        /// </summary>
        private static string FormatPedCrossings(object crossings)
        {
            string prefix = (string)GetResourceText(122220);
            StringBuilder sb = new StringBuilder();
            foreach (PedCrossing crossing in (PedCrossingCollection)crossings)
            {
                string crossingName = (string)FormatTwo(GetResourceText(122300), GetPedCrossingNum(crossing));
                // Both coordinate fragments use one four-value pattern: start X, start Y, end X,
                // end Y, first of the first stud span and then of the last. GetPedCrossingStart is
                // the same call as GetStudSpanFirst, and GetPedCrossingEnd the same as
                // GetStudSpanLast. Unlike the other fragments, these two get no line break
                // argument.
                AppendText(sb, string.Concat(new string[]
                {
                    (string)FormatThree(GetResourceText(122336), crossingName, prefix, GetPedCrossingNum(crossing)),
                    (string)FormatWithArgs(GetResourceText(122428), new object[]
                    {
                        GetLinkStart(GetPedCrossingStart(crossing)).X,
                        GetLinkStart(crossing.GetStudSpanFirst()).Y,
                        GetLinkEnd(crossing.GetStudSpanFirst()).X,
                        GetLinkEnd(GetPedCrossingStart(crossing)).Y
                    }),
                    (string)FormatWithArgs(GetResourceText(122428), new object[]
                    {
                        GetLinkStart(GetPedCrossingEnd(crossing)).X,
                        GetLinkStart(crossing.GetStudSpanLast()).Y,
                        GetLinkEnd(GetPedCrossingEnd(crossing)).X,
                        GetLinkEnd(GetPedCrossingEnd(crossing)).Y
                    }),
                    (string)FormatTwo(GetResourceText(122536), GetPedWalkSpeed(crossing)),
                    (string)FormatTwo(GetResourceText(122556), crossing.PedToTrafficAdditionalPedClearanceTime),
                    (string)FormatThreeArgs(GetResourceText(122568), GetPedConflictMethod(crossing), Environment.NewLine)
                }));
                // GetPedClearance reads GetCachedDistance, and the value is printed whether or not
                // the next line reports the distance as computed.
                AppendText(sb, FormatThree(GetResourceText(122708), crossingName, GetPedClearance(crossing), Environment.NewLine));
                // The yes/no text reflects IsDistanceComputed, and the same two resource texts serve
                // as the yes/no pair used for lanes and calibration.
                sb.Append((string)ConcatStrings(new string[] { crossingName, (string)GetResourceText(122804), (string)(IsPedCrossingEnabled(crossing) ? GetResourceText(121172) : GetResourceText(121158)), (string)GetResourceText(121184), Environment.NewLine }));
                // A crossing without a controlling phase prints the shared placeholder text.
                string controllingPhase = (string)FormatPhaseName2(GetPedControllingPhase(crossing));
                AppendText(sb, string.Concat(new string[] { crossingName, (string)GetResourceText(122882), controllingPhase, (string)GetResourceText(121336), (string)NewLine() }));
                AppendText(sb, Environment.NewLine);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Emits one block per phase in the controller's Phases: a line with name, prefix and
        /// number, a phase-type line, and a blank line. The name is built from the same GetNumber
        /// value that the first line prints as the number.
        /// </summary>
        private static string FormatPhases(object controller)
        {
            string prefix = (string)GetResourceText(122950);
            StringBuilder sb = new StringBuilder();
            foreach (SignalPhase phase in (StopCollection)GetPhases(controller))
            {
                string phaseName = (string)FormatPhaseName2(phase);
                AppendText(sb, string.Format((string)GetResourceText(122992), new object[] { phaseName, prefix, GetPhaseNum(phase), Environment.NewLine }));
                AppendText(sb, string.Format((string)GetResourceText(123084), phaseName, GetPhaseType(phase), NewLine()));
                AppendText(sb, NewLine());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes all conflict notes first, then all overrides. Nothing separates the two lists
        /// beyond each block's trailing blank line.
        /// </summary>
        private static string FormatPhaseConflicts(object manager)
        {
            StringBuilder sb = new StringBuilder();
            AppendText(sb, BuildPhaseConflictNotesText(GetPhaseConflictNotes(manager)));
            AppendText(sb, FormatConflictOverrides(GetPhaseConflictOverrides(manager)));
            return sb.ToString();
        }

        /// <summary>
        /// Each note is keyed by a PhasePair. Its line shows the stopping phase, the starting phase
        /// and the note text wrapped between two resource texts. A pair with a null phase prints
        /// the placeholder for that side.
        /// </summary>
        private static string FormatConflictNotes(object notes)
        {
            string prefix = (string)GetResourceText(123168);
            StringBuilder sb = new StringBuilder();
            foreach (ConflictNote note in (PhaseConflictNoteStore)notes)
            {
                string stoppingPhase = FormatPhaseName(GetPhaseReference(note).StoppingPhase);
                string startingPhase = (string)FormatPhaseName2(GetPhaseReference(note).StartingPhase);
                string noteText = (string)ConcatThree(GetResourceText(123262), GetPhaseConflictTarget(note), GetResourceText(20168));
                AppendText(sb, ConcatStrings(new string[] { prefix, (string)GetResourceText(123270), stoppingPhase, (string)GetResourceText(68006), startingPhase, (string)GetResourceText(123354), noteText, (string)GetResourceText(121336), (string)NewLine() }));
                AppendText(sb, NewLine());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each override prints a summary line, then at most one extra line chosen by status.
        /// CustomIntergreen adds the custom value, AdjustedIntergreen adds the adjustment, and any
        /// other status adds nothing. The two checks are separate ifs, but the status is one value,
        /// so both cannot match.
        /// </summary>
        private static string FormatConflictOverrides(object overrides)
        {
            string prefix = (string)GetResourceText(123364);
            StringBuilder sb = new StringBuilder();
            foreach (PhaseConflictOverride phaseOverride in (PhaseConflictOverrideStore)overrides)
            {
                string stoppingPhase = FormatPhaseName(GetStoppingPhase(phaseOverride));
                string startingPhase = (string)FormatPhaseName2(GetStartingPhase(phaseOverride));
                // overrideName uses bare phase numbers through FormatPhaseNameOrEmpty, which gives
                // an empty string for a null phase, while stoppingPhase and startingPhase fall
                // back to the placeholder. For example, stopping phase 1 and starting phase 3 give
                // the first text, the number text for 1, the joining text, then the number text
                // for 3.
                string overrideName = (string)ConcatFour(GetResourceText(123466), FormatPhaseNameOrEmpty(phaseOverride.StoppingPhase), GetResourceText(123528), FormatPhaseNameOrEmpty(GetStartingPhase(phaseOverride)));
                // Arguments 0 to 5 are name, prefix, stopping phase, starting phase, status and
                // line break. The status enum prints by member name.
                AppendText(sb, FormatWithArgs(GetResourceText(123548), new object[] { overrideName, prefix, stoppingPhase, startingPhase, GetOverrideStatus(phaseOverride), NewLine() }));

                if (GetOverrideStatus(phaseOverride) == PhaseConflictOverride.OverrideStatus.CustomIntergreen)
                {
                    AppendText(sb, FormatThree(GetResourceText(123852), overrideName, GetCustomIntergreen(phaseOverride), Environment.NewLine));
                }

                if (GetOverrideStatus(phaseOverride) == PhaseConflictOverride.OverrideStatus.AdjustedIntergreen)
                {
                    AppendText(sb, FormatThree(GetResourceText(123918), overrideName, GetIntergreenAdjustment(phaseOverride), NewLine()));
                }

                AppendText(sb, NewLine());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Describes the background image and its calibration, then saves the image as a JPEG. The
        /// same imagePath, under the common application data folder, is written into the text and
        /// also used for the save, so the report names the file it produced. Calibration values
        /// come from the SegmentEditor that GetCalibrator returns. Translation, scale, rotation and
        /// opacity come from the ImageElement itself.
        /// </summary>
        private static string FormatImage(object image)
        {
            string imagePath = string.Concat((string)GetAppDataPath(), (string)GetResourceText(123992));
            StringBuilder sb = new StringBuilder();
            AppendText(sb, string.Concat((string)GetResourceText(124034), (string)NewLine()));
            AppendText(sb, ConcatFour(GetResourceText(124348), imagePath, GetResourceText(124440), NewLine()));
            AppendText(sb, ConcatTwo(GetResourceText(124450), NewLine()));
            AppendText(sb, FormatThreeArgs(GetResourceText(124642), GetImageScale(GetImageSource(image)), NewLine()));
            // All four coordinates come from the calibrator's one segment through different helper
            // paths, giving start X, start Y, end X and end Y.
            AppendText(sb, FormatWithArgs(GetResourceText(124860), new object[]
            {
                GetLinkStart(GetImageSize(((ImageElement)image).GetCalibrator())).X,
                GetLinkStart(GetImageSize(GetImageSource(image))).Y,
                ((LineSegment)GetImageSize(GetImageSource(image))).End.X,
                GetLinkEnd(((SegmentEditor)GetImageSource(image)).GetSegment()).Y,
                NewLine()
            }));
            // Chooses from CalibrationPerformed between the same yes/no resource pair used for
            // lanes and crossings.
            object calibrationFlag = ((SegmentEditor)GetImageSource(image)).CalibrationPerformed ? GetResourceText(121172) : GetResourceText(121158);
            AppendText(sb, ConcatFour(GetResourceText(125092), calibrationFlag, GetResourceText(125226), NewLine()));
            // X and Y come from the same GetTranslation point.
            sb.Append((string)FormatThree(GetResourceText(125232), GetImageOrigin(image).X, ((ImageElement)image).GetTranslation().Y, NewLine()));
            AppendText(sb, FormatThreeArgs(GetResourceText(125332), GetImageScaleFactor(image), Environment.NewLine));
            sb.Append((string)FormatThreeArgs(GetResourceText(125406), GetImageRotation(image), NewLine()));
            sb.Append((string)FormatThreeArgs(GetResourceText(125486), GetImageOpacity(image), NewLine()));
            // The save runs last, after all text is built. If it throws, the exception propagates
            // and BuildJunctionReport returns no report.
            ExportImage(GetImageFile(image), imagePath, ImageFormat.Jpeg);
            return sb.ToString();
        }

        /// <summary>
        /// Returns an empty string for a null phase, so composite labels such as override names
        /// drop that number.
        /// </summary>
        private static string FormatPhaseNumber(object phase)
        {
            if (phase == null)
            {
                return "";
            }

            return (string)FormatTwo(GetResourceText(71758), GetPhaseNum(phase));
        }

        /// <summary>
        /// Returns an empty string for a null lane, so a turn label with a missing lane keeps only
        /// the other lane's number and the separator.
        /// </summary>
        private static string FormatLaneNumber(object lane)
        {
            if (lane == null)
            {
                return "";
            }

            return (string)FormatTwo(GetResourceText(125564), GetLaneNum(lane));
        }

        /// <summary>
        /// Joins the from-lane number, a separator text and the to-lane number, and gives an empty
        /// string for a null turn. GetTurnEnumerator returns GetFromLane, which FormatTurnLabelOf
        /// formats as a lane number.
        /// </summary>
        private static string FormatTurnLabel(object turn)
        {
            if (turn == null)
            {
                return "";
            }

            return (string)ConcatThree(FormatTurnLabelOf(GetTurnEnumerator(turn)), GetResourceText(125576), FormatLaneNumber(((TurnPath)turn).GetToLane()));
        }

        /// <summary>
        /// A null phase maps to the placeholder resource text shared with FormatLaneName and
        /// FormatTurnName. Otherwise a phase resource text goes before the numbered phase text.
        /// </summary>
        private static string FormatPhaseName(object phase)
        {
            if (phase == null)
            {
                return (string)GetResourceText(125584);
            }

            return string.Concat((string)GetResourceText(125596), (string)FormatPhaseNameOrEmpty(phase));
        }

        /// <summary>
        /// A null lane gives the shared placeholder; otherwise a lane resource text goes before the
        /// lane number text.
        /// </summary>
        private static string FormatLaneName(object lane)
        {
            if (lane == null)
            {
                return (string)GetResourceText(125584);
            }

            return (string)ConcatTwo(GetResourceText(125610), FormatLaneNumber(lane));
        }

        /// <summary>
        /// A null turn gives the shared placeholder; otherwise a turn resource text goes before the
        /// two-lane label.
        /// </summary>
        private static string FormatTurnName(object turn)
        {
            if (turn == null)
            {
                return (string)GetResourceText(125584);
            }

            return (string)ConcatTwo(GetResourceText(125622), FormatTurnLabel(turn));
        }

        /// <summary>
        /// Runs once, before the first access to any member, so ResourceStrings.xhr is called
        /// before the first GetResourceText lookup.
        /// </summary>
        static JunctionReport()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Every label and pattern in the report comes through here, and callers cast the result to
        /// string.
        /// </summary>
        internal static object GetResourceText(int id)
        {
            return ResourceStrings.xhw(id);
        }

        /// <summary>
        /// The GetSignalPlan result is later cast to ProjectSettings.
        /// </summary>
        internal static object GetJunctionSettings(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).GetSignalPlan();
        }

        internal static object BuildProjectSectionText(object settings)
        {
            return FormatProjectSection(settings);
        }

        /// <summary>
        /// Returns the builder as object, and every caller ignores it, so appending is its only
        /// effect.
        /// </summary>
        internal static object AppendText(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        internal static object GetJunctionOptions(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).JunctionSettings;
        }

        internal static object BuildDefaultsSectionText(object settings)
        {
            return FormatDefaultsSection(settings);
        }

        /// <summary>
        /// Gives the same value as Environment.NewLine, typed as object so it mixes with resource
        /// texts in the concat helpers.
        /// </summary>
        internal static object NewLine()
        {
            return Environment.NewLine;
        }

        internal static object GetController(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).Controller;
        }

        internal static object BuildPhaseSectionText(object controller)
        {
            return FormatPhases(controller);
        }

        internal static object GetJunctionGeometry(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).JunctionGeometry;
        }

        internal static object BuildGeometrySectionText(object geometry)
        {
            return FormatGeometrySection(geometry);
        }

        internal static object GetLanes(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).GetResultsView();
        }

        internal static object BuildPhaseConflictSectionText(object manager)
        {
            return FormatPhaseConflicts(manager);
        }

        internal static object GetPedCrossings(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).GetDiagram();
        }

        internal static object BuildImageSectionText(object image)
        {
            return FormatImage(image);
        }

        internal static object ConcatThree(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        internal static object GetProjectTitle(object settings)
        {
            return ((ProjectSettings)settings).ProjectTitle;
        }

        /// <summary>
        /// Expects a string[]; string.Concat treats null elements as empty.
        /// </summary>
        internal static object ConcatStrings(object parts)
        {
            return string.Concat((string[])parts);
        }

        internal static object GetProjectLocation(object settings)
        {
            return ((ProjectSettings)settings).Location;
        }

        internal static object GetUserName(object settings)
        {
            return ((ProjectSettings)settings).UserName;
        }

        internal static object GetOrganisationName(object settings)
        {
            return ((ProjectSettings)settings).OrganisationName;
        }

        internal static quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy GetAdvancedCycleStopLinePolicy(object settings)
        {
            return ((IntergreenSettings)settings).AdvancedCycleStopLineUsagePolicy;
        }

        internal static double GetMaxBoundaryIntergreenDistance(object settings)
        {
            return ((IntergreenSettings)settings).MaximumDistanceForBoundaryIntergreenChecking;
        }

        /// <summary>
        /// Fills format indices 0 to 2 with the three arguments in order.
        /// </summary>
        internal static object FormatThree(object format, object first, object second, object third)
        {
            return string.Format((string)format, first, second, third);
        }

        /// <summary>
        /// Reads TurningMovementThreshold, although the name speaks of a default intergreen.
        /// </summary>
        internal static int GetDefaultIntergreen(object settings)
        {
            return ((IntergreenSettings)settings).TurningMovementThreshold;
        }

        internal static quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy GetDefaultTurnPolicy(object settings)
        {
            return ((IntergreenSettings)settings).DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths;
        }

        internal static double GetDefaultLaneWidth(object settings)
        {
            return ((IntergreenSettings)settings).DefaultLaneWidthForNewLanes;
        }

        internal static double GetDefaultPedWalkSpeed(object settings)
        {
            return ((IntergreenSettings)settings).DefaultPedCrossingWalkSpeedForNewPedCrossings;
        }

        internal static PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod GetDefaultPedConflictMethod(object settings)
        {
            return ((IntergreenSettings)settings).DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings;
        }

        /// <summary>
        /// Reads the lanes of the JunctionGeometry, which is treated as a SignalController.
        /// </summary>
        internal static object GetLanesOfGeometry(object geometry)
        {
            return ((SignalController)geometry).Lanes;
        }

        internal static object GetPedCrossingsOfGeometry(object geometry)
        {
            return ((SignalController)geometry).PedCrossings;
        }

        /// <summary>
        /// Returns GetApproaches, which FormatTurnPaths enumerates as a ConnectionRegistry of
        /// TurnPath.
        /// </summary>
        internal static object GetGeometryController(object geometry)
        {
            return ((SignalController)geometry).GetApproaches();
        }

        internal static object BuildPhaseListText(object turns)
        {
            return FormatTurnPaths(turns);
        }

        /// <summary>
        /// Formats a lane label through FormatLaneName, and it serves both for a lane block and for
        /// a turn's destination lane.
        /// </summary>
        internal static object FormatPhaseLabelOf(object lane)
        {
            return FormatLaneName(lane);
        }

        internal static int GetLaneNum(object lane)
        {
            return ((SignalLane)lane).LaneNum;
        }

        /// <summary>
        /// Fills format index 0 only.
        /// </summary>
        internal static object FormatTwo(object format, object value)
        {
            return string.Format((string)format, value);
        }

        internal static PointD GetLaneStartPoint(object lane)
        {
            return ((SignalLane)lane).GetStart();
        }

        internal static PointD GetLaneEndPoint(object lane)
        {
            return ((SignalLane)lane).GetEnd();
        }

        internal static bool HasAdvancedCycleStopLine(object lane)
        {
            return ((SignalLane)lane).HasAdvancedCycleStopline;
        }

        internal static object GetArrowControllingPhase(object lane)
        {
            return ((SignalLane)lane).ArrowControllingPhase;
        }

        /// <summary>
        /// Forwards to FormatPhaseName, so a null phase gives the placeholder.
        /// </summary>
        internal static object FormatPhaseName2(object phase)
        {
            return FormatPhaseName(phase);
        }

        internal static object FormatPhaseSummary(object turn)
        {
            return FormatTurnName(turn);
        }

        /// <summary>
        /// Returns the turn's to-lane, printed as the destination in the turn header.
        /// </summary>
        internal static object GetTurnCollection(object turn)
        {
            return ((TurnPath)turn).GetToLane();
        }

        /// <summary>
        /// Returns GetMovementIndex, not an intergreen value.
        /// </summary>
        internal static int GetTurnIntergreen(object turn)
        {
            return ((TurnPath)turn).GetMovementIndex();
        }

        internal static quickGreen.JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy GetTurnAdjustmentPolicy(object turn)
        {
            return ((TurnPath)turn).TurningMovementIntergreenAdjustmentPolicy;
        }

        /// <summary>
        /// FormatTurnPaths asks only for indices between the first and last points.
        /// </summary>
        internal static PointD GetPointAt(object spline, int index)
        {
            return ((BezierSpline)spline).GetPoint(index);
        }

        /// <summary>
        /// args must be an object[], with each element filling the matching format index.
        /// </summary>
        internal static object FormatWithArgs(object format, object args)
        {
            return string.Format((string)format, (object[])args);
        }

        /// <summary>
        /// Returns the turn's spline, not a lane, and both direction helpers are fed this spline.
        /// </summary>
        internal static object GetTurnEndLane(object turn)
        {
            return ((TurnPath)turn).GetTurnGeometry();
        }

        internal static Vector2D GetStartDirection(object spline)
        {
            return ((BezierSpline)spline).StartDirection;
        }

        internal static Vector2D GetEndDirection(object spline)
        {
            return ((BezierSpline)spline).EndDirection;
        }

        internal static int GetPedCrossingNum(object crossing)
        {
            return ((PedCrossing)crossing).PedCrossingNum;
        }

        /// <summary>
        /// Returns the first stud span, whose start and end points form the crossing's first
        /// coordinate fragment.
        /// </summary>
        internal static object GetPedCrossingStart(object crossing)
        {
            return ((PedCrossing)crossing).GetStudSpanFirst();
        }

        internal static PointD GetLinkStart(object segment)
        {
            return ((LineSegment)segment).Start;
        }

        internal static PointD GetLinkEnd(object segment)
        {
            return ((LineSegment)segment).End;
        }

        /// <summary>
        /// Returns the last stud span, used for the second coordinate fragment.
        /// </summary>
        internal static object GetPedCrossingEnd(object crossing)
        {
            return ((PedCrossing)crossing).GetStudSpanLast();
        }

        internal static double GetPedWalkSpeed(object crossing)
        {
            return ((PedCrossing)crossing).PedCrossingWalkSpeed;
        }

        internal static PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod GetPedConflictMethod(object crossing)
        {
            return ((PedCrossing)crossing).TrafficToPedConflictDistanceMeasurementMethod;
        }

        /// <summary>
        /// Takes two arguments for indices 0 and 1, despite its name.
        /// </summary>
        internal static object FormatThreeArgs(object format, object first, object second)
        {
            return string.Format((string)format, first, second);
        }

        internal static double GetPedClearance(object crossing)
        {
            return ((PedCrossing)crossing).GetCachedDistance();
        }

        internal static bool IsPedCrossingEnabled(object crossing)
        {
            return ((PedCrossing)crossing).IsDistanceComputed();
        }

        internal static object GetPedControllingPhase(object crossing)
        {
            return ((PedCrossing)crossing).ControllingPhase;
        }

        internal static object GetPhases(object controller)
        {
            return ((PhaseController)controller).Phases;
        }

        /// <summary>
        /// The phase number here feeds both phase names and numbered lines.
        /// </summary>
        internal static int GetPhaseNum(object phase)
        {
            return ((SignalPhase)phase).GetNumber();
        }

        internal static SignalPhase.ePhaseType GetPhaseType(object phase)
        {
            return ((SignalPhase)phase).PhaseType;
        }

        internal static object GetPhaseConflictNotes(object manager)
        {
            return ((PhaseConflictManager)manager).PhaseConflictNotes;
        }

        internal static object BuildPhaseConflictNotesText(object notes)
        {
            return FormatConflictNotes(notes);
        }

        internal static object GetPhaseConflictOverrides(object manager)
        {
            return ((PhaseConflictManager)manager).PhaseConflictOverrides;
        }

        /// <summary>
        /// The PhasePair key provides the stopping and starting phases printed for a note.
        /// </summary>
        internal static PhasePair GetPhaseReference(object note)
        {
            return ((ConflictNote)note).GetKey();
        }

        internal static object GetPhaseConflictTarget(object note)
        {
            return ((ConflictNote)note).GetText();
        }

        internal static object GetStoppingPhase(object phaseOverride)
        {
            return ((PhaseConflictOverride)phaseOverride).StoppingPhase;
        }

        internal static object GetStartingPhase(object phaseOverride)
        {
            return ((PhaseConflictOverride)phaseOverride).StartingPhase;
        }

        /// <summary>
        /// Forwards to FormatPhaseNumber, giving bare number text, or an empty string for null.
        /// </summary>
        internal static object FormatPhaseNameOrEmpty(object phase)
        {
            return FormatPhaseNumber(phase);
        }

        internal static object ConcatFour(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }

        internal static PhaseConflictOverride.OverrideStatus GetOverrideStatus(object phaseOverride)
        {
            return ((PhaseConflictOverride)phaseOverride).PhaseConflictOverrideStatus;
        }

        internal static int GetCustomIntergreen(object phaseOverride)
        {
            return ((PhaseConflictOverride)phaseOverride).CustomIntergreen;
        }

        internal static int GetIntergreenAdjustment(object phaseOverride)
        {
            return ((PhaseConflictOverride)phaseOverride).IntergreenAdjustment;
        }

        /// <summary>
        /// The WinForms common application data path, under which FormatImage saves the JPEG.
        /// </summary>
        internal static object GetAppDataPath()
        {
            return System.Windows.Forms.Application.CommonAppDataPath;
        }

        internal static object ConcatTwo(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// Returns the image's calibrator, which the other image helpers cast to SegmentEditor.
        /// </summary>
        internal static object GetImageSource(object image)
        {
            return ((ImageElement)image).GetCalibrator();
        }

        /// <summary>
        /// Returns the calibrator's GetFraction, printed as the image scale value.
        /// </summary>
        internal static double GetImageScale(object calibrator)
        {
            return ((SegmentEditor)calibrator).GetFraction();
        }

        /// <summary>
        /// Returns the calibrator's line segment, whose endpoints are printed.
        /// </summary>
        internal static object GetImageSize(object calibrator)
        {
            return ((SegmentEditor)calibrator).GetSegment();
        }

        internal static PointD GetImageOrigin(object image)
        {
            return ((ImageElement)image).GetTranslation();
        }

        internal static double GetImageScaleFactor(object image)
        {
            return ((ImageElement)image).Scale;
        }

        internal static double GetImageRotation(object image)
        {
            return ((ImageElement)image).Rotation;
        }

        internal static double GetImageOpacity(object image)
        {
            return ((ImageElement)image).Opacity;
        }

        internal static object GetImageFile(object image)
        {
            return ((ImageElement)image).GetSource();
        }

        /// <summary>
        /// Saves the image source through Save3 in the format passed, which is JPEG for every
        /// report.
        /// </summary>
        internal static void ExportImage(object image, object path, object format)
        {
            ((ImageBase)image).Save3((string)path, (ImageFormat)format);
        }

        /// <summary>
        /// Returns the turn's from-lane, which supplies the first number in a turn label.
        /// </summary>
        internal static object GetTurnEnumerator(object turn)
        {
            return ((TurnPath)turn).GetFromLane();
        }

        /// <summary>
        /// Gives lane number text only, or an empty string for a null lane.
        /// </summary>
        internal static object FormatTurnLabelOf(object lane)
        {
            return FormatLaneNumber(lane);
        }
    }
}
