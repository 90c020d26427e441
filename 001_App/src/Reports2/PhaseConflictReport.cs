/*
 * Builds the intergreen part of a report as a phase-by-phase matrix, plus an optional notes table,
 * a key, and settings bullets. Render reads the phase list, the conflict manager's computed
 * intergreens, notes and overrides, and the controller's lanes and approaches, then writes
 * everything through the DocumentBuilder. The matrix is filled cell by cell. Any cell that carries
 * a note or an effective override also adds a PhaseConflictNotes entry, and those entries later
 * become the rows of the notes table. The class keeps no state between calls beyond the four
 * injected collaborators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Routing;
using Conflicts.Manager;
using Conflicts.OverrideModel;
using Enums;
using Geometry9;
using MigraDocCore.DocumentObjectModel;
using PhaseConflicts;
using PhasePairs;
using ReportSections;
using Reporting2;
using Reporting3;
using Resources3;
using Tables2;
using Traffic.Settings2;

namespace Reports2
{
    public class PhaseConflictReport : IReportSection
    {
        private readonly StopCollection phases;
        private readonly PhaseConflictManager conflictManager;
        private readonly SignalController controller;
        private readonly IntergreenSettings intergreenSettings;

        public PhaseConflictReport(StopCollection phases, PhaseConflictManager conflictManager, SignalController controller, IntergreenSettings intergreenSettings)
        {
            this.phases = phases;
            this.conflictManager = conflictManager;
            this.controller = controller;
            this.intergreenSettings = intergreenSettings;
        }

        /// <summary>
        /// The caption and every other visible string come from LookupText by numeric resource id.
        /// </summary>
        public string Caption() => LookupText(31822);

        public ReportSectionKind Section() => ReportSectionKind.Intergreens;

        public void Render(DocumentBuilder builder)
        {
            builder.SetKeepWithNext(true);

            // With an empty conflict model, only a single paragraph is written and no tables are
            // built.
            if (!conflictManager.GetConflictModel().Any())
            {
                builder.AddParagraph2(LookupText(65324));
                return;
            }

            // The matrix has three header rows (title, "to" caption, to-phase letters) above the
            // phase rows. It has two header columns (rotated "from" caption, from-phase letters)
            // to the left of the phase columns. With 4 phases it is 6 columns by 7 rows.
            const int rowOffset = 3;
            const int columnOffset = 2;
            var rowCount = phases.GetCount() + rowOffset;
            var columnCount = phases.GetCount() + columnOffset;

            // Phase-to-phase intergreen matrix
            var matrix = new Table2(columnCount, rowCount);
            matrix.SetShown(true);
            matrix.GetRow(0).SetVisible(true);
            matrix.GetRow(1).SetVisible(true);
            matrix.GetRow(2).SetVisible(true);
            matrix.GetColumn(0).SetHighlighted(true);
            matrix.GetColumn(0).Width = 60;
            matrix.GetColumn(0).SetVisible(true);
            matrix.GetColumn(1).SetHighlighted(true);
            matrix.GetColumn(1).Width = 20;
            matrix.GetColumn(1).SetVisible(true);

            // Column 2 maps to phase 1 because phaseIndex = 2 - 2 + 1; the two header columns give
            // phaseIndex 0 or less and stay blank in row 2.
            for (var column = 0; column < columnCount; column++)
            {
                matrix.GetColumn(column).SetAlignment(ParagraphAlignment.Center);
                var phaseIndex = column - columnOffset + 1;
                if (phaseIndex >= 1)
                    matrix.GetCell(column, 2).SetText(phases.GetStop(phaseIndex).PhaseLetter);
            }

            // Cells are addressed as (column, row). The title spans every column, the "to" caption
            // starts at column 2 and spans the phase columns, and the "from" caption starts at row
            // 3 and spans the phase rows.
            matrix.GetCell(0, 0).SetText(LookupText(65372));
            matrix.GetCell(0, 0).SetColumnSpan(columnCount);
            matrix.GetCell(2, 1).SetText(LookupText(58182));
            matrix.GetCell(2, 1).SetColumnSpan(columnCount - 2);
            matrix.GetCell(0, 3).SetText(LookupText(59296));
            matrix.GetCell(0, 3).SetRowSpan(rowCount - 3);

            for (var row = 0; row < rowCount; row++)
            {
                // Row 3 is phase 1 (3 - 3 + 1), so each phase row gets its letter in column 1.
                var phaseIndex = row - rowOffset + 1;
                if (phaseIndex >= 1)
                    matrix.GetCell(1, row).SetText(phases.GetStop(phaseIndex).PhaseLetter);
            }

            var notes = new List<PhaseConflictNotes>();
            // Every phase pair is visited row-major, including a phase against itself on the
            // diagonal, so notes are collected in from-phase then to-phase order.
            for (var row = 0; row < rowCount; row++)
            {
                for (var column = 0; column < columnCount; column++)
                {
                    var fromIndex = row - rowOffset + 1;
                    var toIndex = column - columnOffset + 1;
                    if (fromIndex < 1 || toIndex < 1)
                        continue;

                    var toPhase = phases.GetStop(toIndex);
                    var fromPhase = phases.GetStop(fromIndex);
                    // The default text stays in the cell when no phase intergreen can be evaluated
                    // and no override replaces it.
                    var text = LookupText(58902);
                    var pair = new PhasePair(fromPhase, toPhase);

                    // The intergreen and conflict flag from TryEvaluateConflict drive bold styling
                    // and the custom-intergreen comparison. The phase intergreen from
                    // TryEvaluatePhaseConflict is what is printed.
                    conflictManager.TryEvaluateConflict(fromPhase, toPhase, out var intergreen, out _, out var conflicting);
                    var hasPhaseIntergreen = conflictManager.TryEvaluatePhaseConflict(fromPhase, toPhase, out var phaseIntergreen, out _, out _);
                    var noteText = conflictManager.PhaseConflictNotes.GetNoteText(pair);
                    var conflictOverride = conflictManager.PhaseConflictOverrides.FindOverride(pair);

                    var addNote = false;
                    var hasNote = false;
                    var overridden = false;
                    // A note text forces a notes-table row and a superscript marker, even when the
                    // override status is AutoCalculated or there is no override.
                    if (!string.IsNullOrEmpty(noteText))
                    {
                        addNote = true;
                        hasNote = true;
                    }

                    if (hasPhaseIntergreen)
                        text = phaseIntergreen.ToString();

                    // These two statuses replace the intergreen with fixed text and mark the cell
                    // overridden, which suppresses bold below.
                    if (conflictOverride != null && conflictOverride.PhaseConflictOverrideStatus == PhaseConflictOverride.OverrideStatus.ForceNoConflict)
                    {
                        text = LookupText(65418);
                        overridden = true;
                    }
                    else if (conflictOverride != null && conflictOverride.PhaseConflictOverrideStatus == PhaseConflictOverride.OverrideStatus.OpposeNotConflict)
                    {
                        text = LookupText(65428);
                        overridden = true;
                    }

                    var cellParagraph = new Paragraph();
                    if (conflictOverride != null)
                    {
                        // Prefix markers show the direction of a manual change. For example, a
                        // custom intergreen of 7 against a calculated 5 gives a difference of 2
                        // and the first marker. An equal value gives no marker but still adds a
                        // note.
                        switch (conflictOverride.PhaseConflictOverrideStatus)
                        {
                            case PhaseConflictOverride.OverrideStatus.AutoCalculated:
                                break;
                            case PhaseConflictOverride.OverrideStatus.CustomIntergreen:
                                var difference = conflictOverride.CustomIntergreen - intergreen;
                                if (difference > 0)
                                    cellParagraph.AddFormattedText(LookupText(65438));
                                else if (difference < 0)
                                    cellParagraph.AddFormattedText(LookupText(65448));
                                addNote = true;
                                break;
                            // An adjustment of zero leaves the cell unmarked and adds no note for
                            // this override.
                            case PhaseConflictOverride.OverrideStatus.AdjustedIntergreen:
                                if (conflictOverride.IntergreenAdjustment != 0)
                                {
                                    if (conflictOverride.IntergreenAdjustment > 0)
                                        cellParagraph.AddFormattedText(LookupText(65438));
                                    else
                                        cellParagraph.AddFormattedText(LookupText(65448));
                                    addNote = true;
                                }
                                break;
                            case PhaseConflictOverride.OverrideStatus.OpposeNotConflict:
                            case PhaseConflictOverride.OverrideStatus.ForceNoConflict:
                                addNote = true;
                                break;
                            // Any status outside the handled values stops rendering with an
                            // exception.
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    // Bold flags a pair the manager reports as conflicting, unless an override has
                    // replaced the value.
                    if (conflicting && !overridden)
                        cellParagraph.AddFormattedText(text, TextFormat.Bold);
                    else
                        cellParagraph.AddText(text);

                    if (hasNote)
                        cellParagraph.AddFormattedText(LookupText(17236)).Superscript = true;

                    // The entry keeps both intergreens, the override and the note text, so the
                    // notes table can describe the pair.
                    if (addNote)
                        notes.Add(new PhaseConflictNotes(fromPhase, toPhase, intergreen, phaseIntergreen, conflictOverride, noteText));

                    matrix.GetCell(column, row).SetParagraph(cellParagraph);
                }
            }

            // Notes table
            Table2 notesTable = null;
            // The notes table is built only when at least one note exists, so notesTable stays
            // null otherwise. The later use is guarded by the same check.
            if (notes.Any())
            {
                const int notesColumnCount = 5;
                // There is one header row plus one row per note, in the order the notes were
                // collected.
                notesTable = new Table2(notesColumnCount, notes.Count + 1);
                notesTable.SetShown(true);
                notesTable.GetRow(0).SetVisible(true);
                for (var column = 0; column < notesColumnCount; column++)
                    notesTable.GetColumn(column).SetAlignment(ParagraphAlignment.Center);

                notesTable.GetCell(0, 0).SetText(LookupText(52828));
                notesTable.GetCell(1, 0).SetText(LookupText(65458));
                notesTable.GetCell(2, 0).SetText(LookupText(65470));
                notesTable.GetCell(3, 0).SetText(LookupText(65506));
                notesTable.GetCell(4, 0).SetText(LookupText(44128));

                var noteRow = 1;
                foreach (var note in notes)
                {
                    notesTable.GetCell(0, noteRow).SetText(note.GetPhasePair());
                    notesTable.GetCell(1, noteRow).SetText(note.GetConflictText());
                    notesTable.GetCell(2, noteRow).SetText(note.GetIntergreenValue());
                    notesTable.GetCell(3, noteRow).SetText(note.GetIntergreenText());
                    notesTable.GetCell(4, noteRow).SetText(note.PhaseConflictNote);
                    noteRow++;
                }
            }

            // The matrix is rendered before the key and notes table, so those follow it in the
            // same section.
            builder.RenderTable(matrix, false);

            if (notes.Any())
            {
                // The key is appended directly to the last section in an 8 point font. It explains
                // the markers and the superscript used in the matrix cells.
                var keyParagraph = builder.GetLastSection().AddParagraph();
                keyParagraph.Format.SpaceBefore = Unit.FromMillimeter(2);
                keyParagraph.Format.Alignment = ParagraphAlignment.Left;
                keyParagraph.Format.Font = new Font(LookupText(65538), Unit.FromPoint(8));
                keyParagraph.AddText(LookupText(65552));
                keyParagraph.AddText(LookupText(65598));
                keyParagraph.AddText(LookupText(65652));
                keyParagraph.AddText(LookupText(65662));
                keyParagraph.AddText(LookupText(65742));
                keyParagraph.AddLineBreak();
                keyParagraph.AddText(LookupText(17236));
                keyParagraph.AddText(LookupText(65826));

                // Keep-with-next is turned off for the heading and then back on, so the notes
                // table is rendered with it enabled.
                builder.SetKeepWithNext(false);
                builder.SetKeepWithNext(false);
                builder.AddHeading(LookupText(65858));
                builder.SetKeepWithNext(true);
                builder.RenderTable(notesTable, false);
            }

            // Stop line and turning movement settings
            var hasAdvancedStopLines = controller.Lanes.GetOpenLanes().Any(lane => lane.IsAdvancedCycleStoplineActive());
            var hasTurningMovements = controller.GetApproaches().Any(path => path.IsTurningMovement);
            var turningMovementText = LookupText(65930);

            // With neither condition true, the report ends after the matrix and notes.
            if (!(hasAdvancedStopLines | hasTurningMovements))
                return;

            builder.SetKeepWithNext(false);
            builder.AddHeading(LookupText(66252));
            builder.SetKeepWithNext(true);

            // Both list formats share bullet type and number position. The second continues the
            // previous list, so a turning-movement bullet after a stop-line bullet stays in the
            // same list.
            var listInfo = new ListInfo();
            listInfo.ListType = ListType.BulletList1;
            listInfo.NumberPosition = Unit.FromMillimeter(8);

            var continuedListInfo = new ListInfo();
            continuedListInfo.ContinuePreviousList = true;
            continuedListInfo.ListType = listInfo.ListType;
            continuedListInfo.NumberPosition = listInfo.NumberPosition;

            if (hasAdvancedStopLines)
            {
                var stopLineParagraph = builder.GetLastSection().AddParagraph();
                // Each paragraph gets its own clone, so the two ListInfo objects built above are
                // never shared between paragraphs.
                stopLineParagraph.Format.ListInfo = listInfo.Clone();
                stopLineParagraph.Format.LeftIndent = Unit.FromMillimeter(12);
                stopLineParagraph.AddFormattedText(LookupText(66302), TextFormat.Bold);
                // The bold label is followed by the description of the configured advanced stop
                // line usage policy.
                stopLineParagraph.AddText(EnumHelper.GetDescription(intergreenSettings.AdvancedCycleStopLineUsagePolicy));
            }

            if (hasTurningMovements)
            {
                // When this is the only bullet, it still uses the continuing list format.
                var turningParagraph = builder.GetLastSection().AddParagraph();
                turningParagraph.Format.LeftIndent = Unit.FromMillimeter(12);
                turningParagraph.Format.ListInfo = continuedListInfo.Clone();
                turningParagraph.AddText(turningMovementText);
            }
        }

        /// <summary>
        /// Central access point for resource strings, so all ids used in this report resolve the
        /// same way.
        /// </summary>
        private static string LookupText(int id)
        {
            return ResourceStrings.xhw(id);
        }
    }
}
