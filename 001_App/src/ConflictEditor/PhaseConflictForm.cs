/*
 * Shows a square matrix of intergreen times between signal phases, with rows for the stopping
 * phase and columns for the starting phase, and lets the user override, adjust or annotate the
 * pair picked in the grid. Analyzer changes reach UpdateData, which decides from the event flags
 * whether to rebuild the grid rows or only restyle the cells, then refreshes the details text and
 * the override panel. The highlighted pair is kept on the shared DataRoot rather than in the form,
 * so every edit handler reads it from there and passes the change back through DataRoot.UpdateData
 * with a flag. AutoFlag picks which of two evaluations fills the cells, the details and the
 * clipboard copy. When AppLauncher.IsInfoFlagClear() returns true, phases beyond the fifth are
 * blanked, blacked out and locked against editing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Events2;
using App.Grid;
using App.Logging.Engine;
using App.Startup;
using Conflicts.Manager;
using Conflicts.OverrideModel;
using Grid;
using Host;
using jr;
using MdiPinning;
using PhasePairs;
using Signals3;
using TrafficSignals.Conflicts;
using Transfers;
using VerticalLabels;

namespace ConflictEditor
{
    public class PhaseConflictForm : PinnableMdiForm
    {
        /// <summary>
        /// Keys under which HighlightConflictCells registers colours and a font style with the
        /// grid, and then files cells. Emphasised goes to the font-style table, and the other four
        /// go to the colour scheme. The legend swatches built in InitializeComponent use the same
        /// colours: pink, dark goldenrod, yellow and bold.
        /// </summary>
        private enum CellStyle
        {
            Selected = 0,
            IncreasedIntergreen = 1,
            Overridden = 2,
            Unavailable = 3,
            Emphasised = 4
        }

        /// <summary>
        /// True shows intergreens that include overrides, from TryEvaluatePhaseConflict, and false
        /// shows raw calculated values, from TryEvaluateConflict. The show radio buttons set it,
        /// and it is read when filling cells, styling them, writing details and copying.
        /// </summary>
        private bool AutoFlag;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Grid whose rows and columns are keyed by phase number. Cell lookups therefore go through
        /// FindRowIndex and FindColumnIndex, not through list positions.
        /// </summary>
        private GridControl ConflictMatrixUI;
        private System.Windows.Forms.Label ColumnAxisLabel;
        private System.Windows.Forms.Button CopyButton;
        private System.Windows.Forms.GroupBox MainGroupBox;
        private System.Windows.Forms.Button CloseButton;
        private VerticalLabel RowAxisLabel;
        private System.Windows.Forms.TextBox NotesTextBox;
        private System.Windows.Forms.GroupBox OverrideGroupBox;
        private System.Windows.Forms.RadioButton ForceNoConflictRadioButton;
        private System.Windows.Forms.RadioButton OpposeNotConflictRadioButton;
        private System.Windows.Forms.RadioButton AutoCalculatedRadioButton;
        private System.Windows.Forms.TextBox CustomIntergreenTextBox;
        private System.Windows.Forms.RadioButton CustomIntergreenRadioButton;
        private System.Windows.Forms.Label NotesLabel;
        private System.Windows.Forms.TextBox DetailsTextBox;
        private System.Windows.Forms.TextBox AdjustmentTextBox;
        private System.Windows.Forms.RadioButton AdjustedIntergreenRadioButton;
        private System.Windows.Forms.RadioButton ShowOverriddenRadioButton;
        private System.Windows.Forms.RadioButton ShowCalculatedRadioButton;
        private System.Windows.Forms.GroupBox MatrixGroupBox;
        /// <summary>
        /// Shows the range and integer messages next to the adjustment and custom intergreen boxes.
        /// AutoCalculatedRadioButton_Click clears both messages.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorprovider;
        private System.Windows.Forms.Label WarningLabel;
        private System.Windows.Forms.GroupBox DetailsGroupBox;
        private System.Windows.Forms.GroupBox LegendGroupBox;
        private System.Windows.Forms.Label WhiteSwatchLabel;
        private System.Windows.Forms.Label YellowSwatchLabel;
        private System.Windows.Forms.Label WhiteLegendLabel;
        private System.Windows.Forms.Label YellowLegendLabel;
        private System.Windows.Forms.Label PinkLegendLabel;
        private System.Windows.Forms.Label PinkSwatchLabel;
        private System.Windows.Forms.Label GoldenrodLegendLabel;
        private System.Windows.Forms.Label GoldenrodSwatchLabel;
        private System.Windows.Forms.Label BoldSwatchLabel;
        private System.Windows.Forms.Label BoldLegendLabel;

        /// <summary>
        /// SetZoomX(20) runs after InitializeComponent, so it replaces the designer's column width
        /// of 60, while the row height stays at 18. The number format is set again here with the
        /// same value the designer gives.
        /// </summary>
        public PhaseConflictForm()
        {
            InitializeComponent();
            ConflictAnalyzer.AddResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
            ConflictMatrixUI.AddCellSelected(new EventHandler<TransferEventArgs>(CellSelected));
            ConflictMatrixUI.SetNumberFormat("0");
            ConflictMatrixUI.SetZoomX(20D);
        }

        /// <summary>
        /// Read again from AppSettingsStore on every access, so the form holds no copy of its own
        /// and always follows the current store value.
        /// </summary>
        public ConflictAnalyzer DataRoot { get { return AppSettingsStore.DataRoot; } }

        /// <summary>
        /// Title comes from the resource table through a numeric key, not from the Text property
        /// set in the designer.
        /// </summary>
        public override string FormName { get { return Resources3.ResourceStrings.xhw(50164); } }


        /// <summary>
        /// Checking the overridden view and setting AutoFlag before the first refresh keeps the
        /// radio state and the data mode in step. Passing every flag sends the refresh down the
        /// full rebuild path.
        /// </summary>
        private void PhaseConflictForm_Load(object sender, EventArgs e)
        {
            ShowOverriddenRadioButton.Select();
            AutoFlag = true;
            UpdateData(this, new FlagEventArgs(FlagEventArgs.GetAllFlags()));
        }


        /// <summary>
        /// Refresh entry point, also registered with ConflictAnalyzer in the constructor. Flags 16,
        /// 32 or 64 rebuild rows, columns and values, and then restyle. Flag 2 alone only restyles.
        /// Every call that gets past the availability check refreshes the details and the override
        /// panel, then repaints.
        /// </summary>
        public void UpdateData(object obj, FlagEventArgs e)
        {
            // Before results exist the grid is emptied and the details cleared rather than filled,
            // so no stale values from an earlier analysis stay on screen.
            if (!DataRoot.ResultsAvailable())
            {
                Logger.Log(
                    ("Conflict Matrix: update reported before conflict results are available"),
                    CategoryAppender.GetTimingSettings(), Logger.LogLevel.Detail, "Conflict Matrix", "UpdateData", 50);
                ConflictMatrixUI.ClearCellValues();
                ClearConflictDetails();
                ConflictMatrixUI.Invalidate();
                return;
            }

            if (e.HasFlagThirtyTwo() || e.HasFlagSixteen() || e.HasFlagSixtyFour())
            {
                if (e.HasFlagSixtyFour())
                {
                    Logger.Log(
                        string.Format("Conflict Matrix: Conflict Definition Change Reported: {0}; {1}", e.GetFlags(), DataRoot.ResultsAvailable()),
                        CategoryAppender.GetTimingSettings(), Logger.LogLevel.Verbose, "Conflict Matrix", "UpdateData", 59);
                }
                // Rows must be rebuilt before the highlight pass, because HighlightConflictCells
                // finds cells by phase number and those keys only exist once LoadPhaseConflictRows
                // has added them.
                LoadPhaseConflictRows();
                HighlightConflictCells();
            }
            else if (e.HasFlagTwo())
            {
                // Flag 2 means only the selection, overrides or notes changed, so the cell values
                // stay and only the styling is redone.
                HighlightConflictCells();
            }

            // Runs on every refresh path, because the highlighted pair or its override can change
            // under any of the flags.
            ShowConflictDetails();
            FillInUI();
            ConflictMatrixUI.Invalidate();

            if (e.HasFlagSixtyFour())
            {
                Logger.Log(
                    string.Format("Conflict Matrix: Highlighted Phase Conflict Change Reported: {0}; {1}", e.GetFlags(), DataRoot.ResultsAvailable()),
                    CategoryAppender.GetTimingSettings(), Logger.LogLevel.Verbose, "Conflict Matrix", "UpdateData", 72);
            }
        }

        /// <summary>
        /// Grid selection handler. The log message treats e.Count() as the row and e.Limit() as the
        /// column, and both are passed to Phases.GetStop to find the phases.
        /// </summary>
        private void CellSelected(object source, TransferEventArgs e)
        {
            Logger.Log(
                string.Format("Conflict Matrix cell selected: row: {0}; column: {1}", e.Count(), e.Limit()),
                CategoryAppender.GetTimingSettings(), Logger.LogLevel.Information, "Conflict Matrix", "CellSelected", 78);
            // A final selection makes the clicked pair the highlighted phase conflict. Any other
            // selection event drops all highlights.
            if (e.IsFinal())
            {
                SignalPhase myStoppingPhase = DataRoot.Controller.Phases.GetStop(e.Count());
                SignalPhase myStartingPhase = DataRoot.Controller.Phases.GetStop(e.Limit());
                // Stopping phase comes from the row and starting phase from the column, matching
                // the axis labels "Stopping phase" and "Starting phase".
                DataRoot.HighlightedPhaseConflictDefinition = new PhasePair(myStoppingPhase, myStartingPhase);
                // The lane and lane-to-crossing highlights are nulled so only this phase pair is
                // highlighted, and flag 2 then asks for a restyle without rebuilding values.
                DataRoot.HighlightedLaneToPedCrossingConflictDefinition = null;
                DataRoot.HighlightedLaneConflictDefinition = null;
                DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
            }
            else
            {
                ClearHighlights();
            }
        }

        /// <summary>
        /// Clears all four highlight slots on DataRoot. Each one is tested with HasValue first, so
        /// a slot that is already empty is not assigned again. One flag-2 update is sent at the end
        /// even when nothing was highlighted.
        /// </summary>
        public void ClearHighlights()
        {
            if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                DataRoot.HighlightedPhaseConflictDefinition = null;
            }
            if (DataRoot.HighlightedLaneConflictDefinition.HasValue)
            {
                DataRoot.HighlightedLaneConflictDefinition = null;
            }
            if (DataRoot.HighlightedLaneToPedCrossingConflictDefinition.HasValue)
            {
                DataRoot.HighlightedLaneToPedCrossingConflictDefinition = null;
            }
            if (DataRoot.HighlightedPedCrossingToLaneConflictDefinition.HasValue)
            {
                DataRoot.HighlightedPedCrossingToLaneConflictDefinition = null;
            }
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
        }

        /// <summary>
        /// Rebuilds both axes from the same ordered phase list, so row i and column i name the same
        /// phase. Rows and columns are keyed by the phase's number and labelled with its letter.
        /// </summary>
        public void LoadPhaseConflictRows()
        {
            // Values, rows and columns are all reset first, so a change in the number of phases
            // leaves no orphan cells behind.
            ConflictMatrixUI.ClearCellValues();
            ConflictMatrixUI.ResetRows();
            ConflictMatrixUI.ResetColumns();

            foreach (SignalPhase myRowPhase in DataRoot.Controller.Phases)
            {
                ConflictMatrixUI.AddRow(myRowPhase.PhaseLetter, myRowPhase.GetNumber());
            }

            foreach (SignalPhase myColumnPhase in DataRoot.Controller.Phases)
            {
                ConflictMatrixUI.AddColumn(myColumnPhase.PhaseLetter, myColumnPhase.GetNumber());
            }

            // AutoFlag true fills the grid with override-aware values, and false fills it with raw
            // calculated ones.
            if (AutoFlag)
            {
                FillOverriddenIntergreens();
            }
            else
            {
                FillCalculatedIntergreens();
            }
        }

        /// <summary>
        /// Writes raw calculated intergreens into the grid using 1-based position counters, not
        /// phase numbers. A pair that TryEvaluateConflict rejects gets no value, so its cell stays
        /// blank after the earlier ClearCellValues.
        /// </summary>
        private void FillCalculatedIntergreens()
        {
            int row = 1;
            foreach (SignalPhase myStoppingPhase in DataRoot.Controller.Phases)
            {
                // In the restricted mode, reaching the sixth row ends the whole fill, and a sixth
                // column ends only the current row. With eight phases, only the top-left 5 by 5
                // block gets values.
                if (AppLauncher.IsInfoFlagClear() && row > 5)
                {
                    return;
                }
                int column = 1;
                foreach (SignalPhase myStartingPhase in DataRoot.Controller.Phases)
                {
                    if (AppLauncher.IsInfoFlagClear() && column > 5)
                    {
                        break;
                    }
                    int intergreen;
                    string description;
                    bool flagged;
                    if (DataRoot.GetResultsView().TryEvaluateConflict(myStoppingPhase, myStartingPhase, out intergreen, out description, out flagged))
                    {
                        ConflictMatrixUI.AddCellValue(row, column, intergreen);
                    }
                    column++;
                }
                row++;
            }
        }

        /// <summary>
        /// Same walk as FillCalculatedIntergreens, but each value comes from
        /// TryEvaluatePhaseConflict, so overrides are reflected in the numbers shown.
        /// </summary>
        private void FillOverriddenIntergreens()
        {
            int row = 1;
            foreach (SignalPhase myStoppingPhase in DataRoot.Controller.Phases)
            {
                if (AppLauncher.IsInfoFlagClear() && row > 5)
                {
                    return;
                }
                int column = 1;
                foreach (SignalPhase myStartingPhase in DataRoot.Controller.Phases)
                {
                    if (AppLauncher.IsInfoFlagClear() && column > 5)
                    {
                        break;
                    }
                    int intergreen;
                    string description;
                    bool flagged;
                    if (DataRoot.GetResultsView().TryEvaluatePhaseConflict(myStoppingPhase, myStartingPhase, out intergreen, out description, out flagged))
                    {
                        ConflictMatrixUI.AddCellValue(row, column, intergreen);
                    }
                    column++;
                }
                row++;
            }
        }

        /// <summary>
        /// Restyles every cell without touching its value. Styles are reset and the four colours
        /// and the bold style are registered again each time, then the highlighted cell, then
        /// emphasis and override colouring per pair, and finally the restricted-mode blackout.
        /// </summary>
        private void HighlightConflictCells()
        {
            int calculatedIntergreen;
            string description;
            bool flagged;

            ConflictMatrixUI.ResetStyles();
            ConflictMatrixUI.ColorScheme().SetColor(CellStyle.Selected, Color.Pink);
            ConflictMatrixUI.ColorScheme().SetColor(CellStyle.IncreasedIntergreen, Color.DarkGoldenrod);
            ConflictMatrixUI.ColorScheme().SetColor(CellStyle.Overridden, Color.Yellow);
            ConflictMatrixUI.ColorScheme().SetColor(CellStyle.Unavailable, Color.Black);
            ConflictMatrixUI.FontStyles().SetFontStyle(CellStyle.Emphasised, FontStyle.Bold);
            // The previous selection is cleared first, so when no pair is highlighted the grid
            // shows no selected cell.
            ConflictMatrixUI.ClearSelection();

            // The highlighted cell is always selected, but it is only coloured pink when the raw
            // evaluation says the pair is a conflict.
            if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                int selectedRow = ConflictMatrixUI.FindRowIndex(myConflictDefinition.StoppingPhase.GetNumber());
                int selectedColumn = ConflictMatrixUI.FindColumnIndex(myConflictDefinition.StartingPhase.GetNumber());
                GridCell selectedCell = new GridCell(selectedRow, selectedColumn);
                ConflictMatrixUI.SetSelectedCell(selectedCell);
                if (DataRoot.GetResultsView().TryEvaluateConflict(myConflictDefinition.StoppingPhase, myConflictDefinition.StartingPhase, out calculatedIntergreen, out description, out flagged))
                {
                    ConflictMatrixUI.ColorScheme().Categorize(selectedCell, CellStyle.Selected);
                }
            }

            // Every pair is visited here, with no five-phase limit, because the restricted-mode
            // styling itself happens inside this loop.
            int row = 1;
            foreach (SignalPhase myStoppingPhase in DataRoot.Controller.Phases)
            {
                int column = 1;
                foreach (SignalPhase myStartingPhase in DataRoot.Controller.Phases)
                {
                    int rowIndex = ConflictMatrixUI.FindRowIndex(myStoppingPhase.GetNumber());
                    int columnIndex = ConflictMatrixUI.FindColumnIndex(myStartingPhase.GetNumber());
                    bool isConflict = DataRoot.GetResultsView().TryEvaluateConflict(myStoppingPhase, myStartingPhase, out calculatedIntergreen, out description, out flagged);
                    // Bold marks pairs that the raw evaluation both accepts and flags. Because &
                    // does not short-circuit, both operands are already computed.
                    if (isConflict & flagged)
                    {
                        ConflictMatrixUI.FontStyles().Categorize(new GridCell(rowIndex, columnIndex), CellStyle.Emphasised);
                    }

                    // Override colouring applies only in the overridden view. A pair qualifies
                    // when it has a non-empty note or an override whose status is not
                    // AutoCalculated.
                    if (AutoFlag)
                    {
                        PhaseConflictOverride conflictOverride = DataRoot.GetResultsView().PhaseConflictOverrides.FindOverride(new PhasePair(myStoppingPhase, myStartingPhase));
                        string note = DataRoot.GetResultsView().PhaseConflictNotes.GetNoteText(new PhasePair(myStoppingPhase, myStartingPhase));
                        // A missing note counts as length zero, so a null note never leads to a
                        // colour.
                        int noteLength = (note != null) ? note.Length : 0;
                        if (noteLength > 0
                            || (conflictOverride != null && conflictOverride.PhaseConflictOverrideStatus != PhaseConflictOverride.OverrideStatus.AutoCalculated))
                        {
                            int overriddenIntergreen;
                            bool isOverriddenConflict = DataRoot.GetResultsView().TryEvaluatePhaseConflict(myStoppingPhase, myStartingPhase, out overriddenIntergreen, out description, out flagged);
                            // Goldenrod only when both evaluations succeed and the override raises
                            // the time. For example, calculated 5 and overridden 7 gives
                            // goldenrod, while overridden 3, or a pair with no raw conflict, gives
                            // yellow.
                            if (isConflict & isOverriddenConflict & (overriddenIntergreen > calculatedIntergreen))
                            {
                                ConflictMatrixUI.ColorScheme().Categorize(new GridCell(rowIndex, columnIndex), CellStyle.IncreasedIntergreen);
                            }
                            else
                            {
                                ConflictMatrixUI.ColorScheme().Categorize(new GridCell(rowIndex, columnIndex), CellStyle.Overridden);
                            }
                        }
                    }

                    // Restricted mode blacks out any pair whose position is past the fifth row or
                    // column. The cell is addressed by the position counters, not by FindRowIndex
                    // or FindColumnIndex.
                    if (AppLauncher.IsInfoFlagClear() && (column > 5 || row > 5))
                    {
                        ConflictMatrixUI.ColorScheme().Categorize(new GridCell(row, column), CellStyle.Unavailable);
                    }
                    column++;
                }
                row++;
            }
        }

        /// <summary>
        /// Brings the view radios and the override panel in line with the current state. With a
        /// pair highlighted it sets the title and the enabled controls, loads the note, then checks
        /// the radio that matches any stored override and fills its value.
        /// </summary>
        private void FillInUI()
        {
            // Set directly from AutoFlag so the radios follow the mode even when it was changed
            // outside a click.
            ShowCalculatedRadioButton.Checked = !AutoFlag;
            ShowOverriddenRadioButton.Checked = AutoFlag;

            if ((DataRoot.HighlightedPhaseConflictDefinition.HasValue))
            {
                PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                OverrideGroupBox.Text = string.Concat("Conflict ", myConflictDefinition.StoppingPhase.PhaseLetter, " to ", myConflictDefinition.StartingPhase.PhaseLetter);
                NotesTextBox.Enabled = true;

                int CurrentIntergreen;
                string OverrideStatus;
                bool flagged;
                bool isConflict = DataRoot.GetResultsView().TryEvaluateConflict(myConflictDefinition.StoppingPhase, myConflictDefinition.StartingPhase, out CurrentIntergreen, out OverrideStatus, out flagged);

                // Locking tests the phases' own numbers against 5, while the grid fill limit
                // counts positions, so the two agree only when phases are numbered in list order
                // starting from 1.
                bool isLocked = AppLauncher.IsInfoFlagClear()
                    && ((myConflictDefinition.StoppingPhase.GetNumber() > 5) || (myConflictDefinition.StartingPhase.GetNumber() > 5));

                // A locked pair can only be left on auto calculated, and its details and notes
                // cannot be edited.
                if (isLocked)
                {
                    AutoCalculatedRadioButton.Checked = true;
                    AutoCalculatedRadioButton.Enabled = true;
                    CustomIntergreenRadioButton.Enabled = false;
                    CustomIntergreenTextBox.Enabled = false;
                    AdjustedIntergreenRadioButton.Enabled = false;
                    AdjustmentTextBox.Enabled = false;
                    OpposeNotConflictRadioButton.Enabled = false;
                    ForceNoConflictRadioButton.Enabled = false;
                    DetailsTextBox.Enabled = false;
                    NotesTextBox.Enabled = false;
                }
                else if (isConflict)
                {
                    // A real conflict allows every kind of override.
                    AutoCalculatedRadioButton.Checked = true;
                    AutoCalculatedRadioButton.Enabled = true;
                    CustomIntergreenRadioButton.Enabled = true;
                    CustomIntergreenTextBox.Enabled = true;
                    AdjustedIntergreenRadioButton.Enabled = true;
                    AdjustmentTextBox.Enabled = true;
                    OpposeNotConflictRadioButton.Enabled = true;
                    ForceNoConflictRadioButton.Enabled = true;
                    DetailsTextBox.Enabled = true;
                    NotesTextBox.Enabled = true;
                }
                else
                {
                    // With no raw conflict, only auto calculated and a custom intergreen stay
                    // allowed, since adjusting, ignoring or forcing no conflict need an existing
                    // conflict.
                    AutoCalculatedRadioButton.Checked = true;
                    AutoCalculatedRadioButton.Enabled = true;
                    CustomIntergreenRadioButton.Enabled = true;
                    CustomIntergreenTextBox.Enabled = true;
                    AdjustedIntergreenRadioButton.Enabled = false;
                    AdjustmentTextBox.Enabled = false;
                    OpposeNotConflictRadioButton.Enabled = false;
                    ForceNoConflictRadioButton.Enabled = false;
                    DetailsTextBox.Enabled = true;
                    NotesTextBox.Enabled = true;
                }

                // Both value boxes are blanked and disabled here, whatever the branch above set.
                // Only the override switch below turns one back on and fills it.
                CustomIntergreenTextBox.Enabled = false;
                CustomIntergreenTextBox.Text = "";
                AdjustmentTextBox.Enabled = false;
                AdjustmentTextBox.Text = "";
                // The note box is loaded with whatever the notes store returns for the pair.
                NotesTextBox.Text = DataRoot.GetResultsView().PhaseConflictNotes.GetNoteText(myConflictDefinition);

                // With no override, or one whose status is AutoCalculated, which has no case here,
                // the auto calculated radio checked above stays selected.
                PhaseConflictOverride conflictOverride = DataRoot.GetResultsView().PhaseConflictOverrides.FindOverride(myConflictDefinition);
                if (conflictOverride != null)
                {
                    switch (conflictOverride.PhaseConflictOverrideStatus)
                    {
                        case PhaseConflictOverride.OverrideStatus.CustomIntergreen:
                            {
                                CustomIntergreenRadioButton.Checked = true;
                                CustomIntergreenTextBox.Text = conflictOverride.CustomIntergreen.ToString();
                                CustomIntergreenTextBox.Enabled = true;
                                break;
                            }
                        case PhaseConflictOverride.OverrideStatus.AdjustedIntergreen:
                            {
                                AdjustedIntergreenRadioButton.Checked = true;
                                AdjustmentTextBox.Text = conflictOverride.IntergreenAdjustment.ToString();
                                // The stored adjustment is shown even for a non-conflict, but the
                                // box can only be edited when the raw evaluation reports a
                                // conflict.
                                AdjustmentTextBox.Enabled = isConflict;
                                break;
                            }
                        case PhaseConflictOverride.OverrideStatus.OpposeNotConflict:
                            {
                                OpposeNotConflictRadioButton.Checked = true;
                                break;
                            }
                        case PhaseConflictOverride.OverrideStatus.ForceNoConflict:
                            {
                                ForceNoConflictRadioButton.Checked = true;
                                break;
                            }
                    }
                }
            }
            else
            {
                // With nothing highlighted, every override control is disabled and blanked, and
                // the group title is cleared.
                NotesTextBox.Text = "";
                NotesTextBox.Enabled = false;
                AutoCalculatedRadioButton.Enabled = false;
                AdjustedIntergreenRadioButton.Enabled = false;
                AdjustmentTextBox.Enabled = false;
                AdjustmentTextBox.Text = "";
                CustomIntergreenRadioButton.Enabled = false;
                CustomIntergreenTextBox.Text = "";
                OpposeNotConflictRadioButton.Enabled = false;
                ForceNoConflictRadioButton.Enabled = false;
                CustomIntergreenTextBox.Enabled = false;
                OverrideGroupBox.Text = "";
            }

            // The warning is written on every refresh, so leaving the restricted mode empties it
            // again.
            if (AppLauncher.IsInfoFlagClear())
            {
                WarningLabel.Text = string.Format("Phases after phase {0} are not available", 5);
                WarningLabel.ForeColor = Color.Red;
            }
            else
            {
                WarningLabel.Text = "";
            }
        }

        /// <summary>
        /// Fills the read-only details box with the pair's letters and the description from the
        /// evaluation that matches AutoFlag. Locked pairs and the no-highlight case both clear it
        /// instead.
        /// </summary>
        private void ShowConflictDetails()
        {
            if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                bool isLocked = AppLauncher.IsInfoFlagClear()
                    && ((myConflictDefinition.StoppingPhase.GetNumber() > 5) || (myConflictDefinition.StartingPhase.GetNumber() > 5));
                if (isLocked)
                {
                    ClearConflictDetails();
                    return;
                }

                int intergreen;
                string description;
                bool flagged;
                // The success result is ignored here. Only the description is used, whether or not
                // the pair evaluated as a conflict.
                if (AutoFlag)
                {
                    DataRoot.GetResultsView().TryEvaluatePhaseConflict(myConflictDefinition.StoppingPhase, myConflictDefinition.StartingPhase, out intergreen, out description, out flagged);
                }
                else
                {
                    DataRoot.GetResultsView().TryEvaluateConflict(myConflictDefinition.StoppingPhase, myConflictDefinition.StartingPhase, out intergreen, out description, out flagged);
                }
                DetailsTextBox.Text = string.Concat(new string[]
                {
                    "Conflict ", myConflictDefinition.StoppingPhase.PhaseLetter, " to ", myConflictDefinition.StartingPhase.PhaseLetter, Environment.NewLine, description
                });
                // Left enabled but read-only, so the user can scroll and select the text but not
                // change it.
                DetailsTextBox.Enabled = true;
                DetailsTextBox.ReadOnly = true;
            }
            else
            {
                ClearConflictDetails();
            }
        }

        /// <summary>
        /// Shared reset used when results are missing, nothing is highlighted, or the highlighted
        /// pair is locked.
        /// </summary>
        private void ClearConflictDetails()
        {
            DetailsTextBox.Text = "";
            DetailsTextBox.Enabled = false;
            DetailsTextBox.ReadOnly = true;
        }

        /// <summary>
        /// The override radios share one pattern. When checked with a pair highlighted, each gets
        /// or adds the override with its status, records an undo checkpoint with a label, and sends
        /// flags 32 and 2 so values are rebuilt and cells restyled.
        /// </summary>
        private void AutoCalculatedRadioButton_Click(object sender, EventArgs e)
        {
            if (AutoCalculatedRadioButton.Checked)
            {
                if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
                {
                    PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                    // Auto calculated is kept as an override entry with AutoCalculated status
                    // rather than removed, and HighlightConflictCells treats that status as not
                    // overridden.
                    DataRoot.GetResultsView().PhaseConflictOverrides.GetOrAddOverride(myConflictDefinition, PhaseConflictOverride.OverrideStatus.AutoCalculated);
                    AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Concat("Auto Calculated Intergreen (", myConflictDefinition.GetDebuggerDisplay2(), ")"));
                    DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo() | FlagEventArgs.GetFlagTwo()));
                    // Switching back to auto calculated clears any pending error icons on both
                    // value boxes, since neither box is in use any more.
                    errorprovider.SetError(AdjustmentTextBox, "");
                    errorprovider.SetError(CustomIntergreenTextBox, "");
                }
            }
        }

        private void AdjustedIntergreenRadioButton_Click(object sender, EventArgs e)
        {
            if (AdjustedIntergreenRadioButton.Checked)
            {
                if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
                {
                    PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                    // The checkpoint label carries the adjustment held by the override that
                    // GetOrAddOverride returned, and the null-conditional access prints an empty
                    // value if none came back.
                    PhaseConflictOverride conflictOverride = DataRoot.GetResultsView().PhaseConflictOverrides.GetOrAddOverride(myConflictDefinition, PhaseConflictOverride.OverrideStatus.AdjustedIntergreen);
                    AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format("Adjust Intergreen - {0} ({1})", myConflictDefinition.GetDebuggerDisplay2(), conflictOverride?.IntergreenAdjustment));
                    DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo() | FlagEventArgs.GetFlagTwo()));
                }
            }
        }

        /// <summary>
        /// Same pattern as the other override radios. The checkpoint label includes the custom
        /// intergreen held by the override that came back.
        /// </summary>
        private void CustomIntergreenRadioButton_Click(object sender, EventArgs e)
        {
            if (CustomIntergreenRadioButton.Checked)
            {
                if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
                {
                    PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                    PhaseConflictOverride conflictOverride = DataRoot.GetResultsView().PhaseConflictOverrides.GetOrAddOverride(myConflictDefinition, PhaseConflictOverride.OverrideStatus.CustomIntergreen);
                    AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format("Custom Intergreen Override - {0} ({1})", myConflictDefinition.GetDebuggerDisplay2(), conflictOverride?.CustomIntergreen));
                    DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo() | FlagEventArgs.GetFlagTwo()));
                }
            }
        }

        /// <summary>
        /// Stores the OpposeNotConflict status, which the radio text and the checkpoint label call
        /// ignoring the intergreen.
        /// </summary>
        private void OpposeNotConflictRadioButton_Click(object sender, EventArgs e)
        {
            if (OpposeNotConflictRadioButton.Checked)
            {
                if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
                {
                    PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                    DataRoot.GetResultsView().PhaseConflictOverrides.GetOrAddOverride(myConflictDefinition, PhaseConflictOverride.OverrideStatus.OpposeNotConflict);
                    AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Concat("Ignore Intergreen Requirement (", myConflictDefinition.GetDebuggerDisplay2(), ")"));
                    DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo() | FlagEventArgs.GetFlagTwo()));
                }
            }
        }

        /// <summary>
        /// Stores the ForceNoConflict status and rebuilds the grid so the forced result shows in
        /// the cell values.
        /// </summary>
        private void ForceNoConflictRadioButton_Click(object sender, EventArgs e)
        {
            if (ForceNoConflictRadioButton.Checked)
            {
                if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
                {
                    PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                    DataRoot.GetResultsView().PhaseConflictOverrides.GetOrAddOverride(myConflictDefinition, PhaseConflictOverride.OverrideStatus.ForceNoConflict);
                    AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Concat("Force No Conflict (", myConflictDefinition.GetDebuggerDisplay2(), ")"));
                    DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo() | FlagEventArgs.GetFlagTwo()));
                }
            }
        }

        /// <summary>
        /// Validating handler for the adjustment box. Cancelling keeps focus in the box and stops
        /// AdjustmentTextBox_Validated from writing the value. With no pair highlighted it accepts
        /// anything.
        /// </summary>
        private void AdjustmentTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (!DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                return;
            }
            PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
            int IntergreenAdjustment;

            bool successfulint = int.TryParse(AdjustmentTextBox.Text, out IntergreenAdjustment);

            if (successfulint)
            {
                int CurrentIntergreen;
                string OverrideStatus;
                bool flagged;
                DataRoot.GetResultsView().TryEvaluateConflict(myConflictDefinition.StoppingPhase, myConflictDefinition.StartingPhase, out CurrentIntergreen, out OverrideStatus, out flagged);
                // The lower bound is the negative of the raw calculated intergreen, so the
                // adjusted total cannot go below zero. With a current value of 6, the range is -6
                // to 10, and both -7 and 11 are rejected.
                int minimumAdjustment = 0 - CurrentIntergreen;
                if (IntergreenAdjustment < minimumAdjustment || IntergreenAdjustment > 10)
                {
                    errorprovider.SetError(this.AdjustmentTextBox, string.Format("Cannot adjust intergreens to less than {0} or more than 10 seconds", minimumAdjustment));
                    e.Cancel = true;
                }
                else
                {
                    errorprovider.SetError(this.AdjustmentTextBox, "");
                }
            }
            else
            {
                errorprovider.SetError(this.AdjustmentTextBox, "Please enter an integer");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs only after validation has passed, so Convert.ToInt32 is given text that
        /// int.TryParse already accepted. It writes into the override found for the pair and labels
        /// the undo step with the old and new values, for example 0 -&gt; 3.
        /// </summary>
        private void AdjustmentTextBox_Validated(object sender, EventArgs e)
        {
            if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                PhaseConflictOverride conflictOverride = DataRoot.GetResultsView().PhaseConflictOverrides.FindOverride(myConflictDefinition);
                int previousAdjustment = conflictOverride.IntergreenAdjustment;
                int IntergreenAdjustment = Convert.ToInt32(AdjustmentTextBox.Text);
                conflictOverride.IntergreenAdjustment = IntergreenAdjustment;
                AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format("Adjust Intergreen - {2}: {0} -> {1}", previousAdjustment, IntergreenAdjustment, myConflictDefinition.GetDebuggerDisplay2()));
                // Flag 32 alone rebuilds values and restyles. No separate flag-2 refresh is
                // needed, because UpdateData takes the rebuild path first.
                DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo()));
            }
        }

        /// <summary>
        /// Custom intergreens are accepted from 0 to 50 inclusive. Values outside that range, and
        /// text that is not an integer, set an error and keep focus in the box.
        /// </summary>
        private void CustomIntergreenTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (!DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                return;
            }
            int CustomIntergreen;
            if (int.TryParse(CustomIntergreenTextBox.Text, out CustomIntergreen))
            {
                if (CustomIntergreen < 0 || CustomIntergreen > 50)
                {
                    errorprovider.SetError(CustomIntergreenTextBox, "Custom intergreens must be between 0 and 50 seconds");
                    e.Cancel = true;
                }
                else
                {
                    errorprovider.SetError(CustomIntergreenTextBox, "");
                }
            }
            else
            {
                errorprovider.SetError(CustomIntergreenTextBox, "Please enter an integer");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same commit pattern as AdjustmentTextBox_Validated, applied to the override's custom
        /// intergreen, with an undo label such as 4 -&gt; 8.
        /// </summary>
        private void CustomIntergreenTextBox_Validated(object sender, EventArgs e)
        {
            if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                PhaseConflictOverride conflictOverride = DataRoot.GetResultsView().PhaseConflictOverrides.FindOverride(myConflictDefinition);
                int previousIntergreen = conflictOverride.CustomIntergreen;
                int CustomIntergreen = Convert.ToInt32(CustomIntergreenTextBox.Text);
                conflictOverride.CustomIntergreen = CustomIntergreen;
                AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format("Custom Intergreen Override - {2}: {0} -> {1}", previousIntergreen, CustomIntergreen, myConflictDefinition.GetDebuggerDisplay2()));
                DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo()));
            }
        }

        /// <summary>
        /// Any note text passes, so leaving the box always goes on to NotesTextBox_Validated.
        /// </summary>
        private void NotesTextBox_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Saves the trimmed note only when it differs from the stored one, with a missing note
        /// counting as empty. For example, with no stored note, typing only spaces trims to empty
        /// and saves nothing.
        /// </summary>
        private void NotesTextBox_Validated(object sender, EventArgs e)
        {
            if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                PhasePair myConflictDefinition = DataRoot.HighlightedPhaseConflictDefinition.Value;
                string currentNote = DataRoot.GetResultsView().PhaseConflictNotes.GetNoteText(myConflictDefinition);
                if (currentNote == null)
                {
                    currentNote = "";
                }
                string newNote = NotesTextBox.Text.Trim();
                if (currentNote != newNote)
                {
                    DataRoot.GetResultsView().PhaseConflictNotes.SetNote(myConflictDefinition, newNote);
                    AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Concat("Edit Conflict Note (", myConflictDefinition.GetDebuggerDisplay2(), ")"));
                    // A note change affects only the yellow colouring, so flag 2 restyles without
                    // rebuilding values.
                    DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
                }
            }
        }

        /// <summary>
        /// Wired to the Close button in InitializeComponent. The FormClosing handler below still
        /// runs.
        /// </summary>
        void closeConflictClicked(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Switches to the raw calculated view. Flag 32 makes the grid rebuild its values under the
        /// new mode.
        /// </summary>
        void ShowCalculatedRadioButton_Click(object sender, EventArgs e)
        {
            AutoFlag = false;
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo()));
        }

        /// <summary>
        /// Switches to the override-aware view, also through a flag-32 rebuild.
        /// </summary>
        void ShowOverriddenRadioButton_Click(object sender, EventArgs e)
        {
            AutoFlag = true;
            DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagThirtyTwo()));
        }

        /// <summary>
        /// Builds tab-separated text for pasting into a spreadsheet, using the same evaluation as
        /// the current view. With phases A, B and C, the header is a tab, then A, B and C each
        /// followed by a tab. Each row is its letter and a tab, then three values separated by
        /// tabs. Pairs that are not conflicts are left empty.
        /// </summary>
        private void CopyMatrixClicked(object sender, EventArgs e)
        {
            // Copying is refused outright in the restricted mode, so the hidden phases cannot be
            // exported this way.
            if (AppLauncher.IsInfoFlagClear())
            {
                MessageBox.Show("Copying the matrix is not available in this mode.", "Conflict Matrix");
                return;
            }

            string matrixText = "";
            matrixText = matrixText + "\t";
            foreach (SignalPhase myColumnPhase in DataRoot.Controller.Phases)
            {
                matrixText = matrixText + myColumnPhase.PhaseLetter;
                matrixText = matrixText + "\t";
            }
            matrixText = matrixText + Environment.NewLine;

            int rowNumber = 1;
            foreach (SignalPhase myRowPhase in DataRoot.Controller.Phases)
            {
                int columnNumber = 1;
                matrixText = matrixText + myRowPhase.PhaseLetter;
                matrixText = matrixText + "\t";
                foreach (SignalPhase myColumnPhase in DataRoot.Controller.Phases)
                {
                    int intergreen;
                    string description;
                    bool flagged;
                    bool isConflict;
                    if (AutoFlag)
                    {
                        isConflict = DataRoot.GetResultsView().TryEvaluatePhaseConflict(myRowPhase, myColumnPhase, out intergreen, out description, out flagged);
                    }
                    else
                    {
                        isConflict = DataRoot.GetResultsView().TryEvaluateConflict(myRowPhase, myColumnPhase, out intergreen, out description, out flagged);
                    }
                    if (isConflict)
                    {
                        matrixText = matrixText + intergreen.ToString();
                    }
                    // A tab goes between cells but not after the last column, which is found by
                    // comparing the 1-based counter with GetCount().
                    if (columnNumber < DataRoot.Controller.Phases.GetCount())
                    {
                        matrixText = matrixText + "\t";
                    }
                    columnNumber++;
                }
                if (rowNumber <= DataRoot.Controller.Phases.GetCount())
                {
                    matrixText = matrixText + Environment.NewLine;
                }
                rowNumber++;
            }

            // Replaces the clipboard contents with the matrix text before the confirmation message
            // is shown.
            Clipboard.SetText(matrixText);
            MessageBox.Show("The matrix has been copied to the clipboard.", "Conflict Matrix");
        }

        /// <summary>
        /// Validate() runs validation on the focused control. When it passes, the highlights are
        /// cleared so other views stop showing this form's selection.
        /// </summary>
        private void PhaseConflictForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Validate())
            {
                ClearHighlights();
            }
            else
            {
                // A failed validation leaves e.Cancel false, so the form still closes, without
                // clearing the highlights.
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Return moves focus to the next control. Leaving the box raises Validating and Validated,
        /// so pressing Return commits the adjustment.
        /// </summary>
        private void AdjustmentTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(AdjustmentTextBox, true, true, true, true);
            }
        }

        /// <summary>
        /// Same Return-to-commit behaviour for the custom intergreen box.
        /// </summary>
        private void CustomIntergreenTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControl(CustomIntergreenTextBox, true, true, true, true);
            }
        }

        /// <summary>
        /// Selecting all the text on entry lets a typed number replace the old value instead of
        /// being added to it.
        /// </summary>
        private void AdjustmentTextBox_Enter(object sender, EventArgs e)
        {
            AdjustmentTextBox.SelectAll();
        }

        private void CustomIntergreenTextBox_Enter(object sender, EventArgs e)
        {
            CustomIntergreenTextBox.SelectAll();
        }

        /// <summary>
        /// Unregisters the two handlers added in the constructor. New delegates for the same target
        /// and method compare equal, so they match the ones registered.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ConflictAnalyzer.RemoveResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
                ConflictMatrixUI.RemoveCellSelected(new EventHandler<TransferEventArgs>(CellSelected));
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The override radios have CausesValidation set to false, so clicking one
        /// does not trigger validation of a value box that still holds invalid text. The value and
        /// note boxes are wired to their Validating and Validated handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhaseConflictForm));
            this.ColumnAxisLabel = new System.Windows.Forms.Label();
            this.CopyButton = new System.Windows.Forms.Button();
            this.MainGroupBox = new System.Windows.Forms.GroupBox();
            this.LegendGroupBox = new System.Windows.Forms.GroupBox();
            this.BoldLegendLabel = new System.Windows.Forms.Label();
            this.BoldSwatchLabel = new System.Windows.Forms.Label();
            this.PinkLegendLabel = new System.Windows.Forms.Label();
            this.PinkSwatchLabel = new System.Windows.Forms.Label();
            this.GoldenrodLegendLabel = new System.Windows.Forms.Label();
            this.GoldenrodSwatchLabel = new System.Windows.Forms.Label();
            this.YellowLegendLabel = new System.Windows.Forms.Label();
            this.YellowSwatchLabel = new System.Windows.Forms.Label();
            this.WhiteLegendLabel = new System.Windows.Forms.Label();
            this.WhiteSwatchLabel = new System.Windows.Forms.Label();
            this.WarningLabel = new System.Windows.Forms.Label();
            this.MatrixGroupBox = new System.Windows.Forms.GroupBox();
            this.DetailsTextBox = new System.Windows.Forms.TextBox();
            this.DetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.ShowOverriddenRadioButton = new System.Windows.Forms.RadioButton();
            this.ShowCalculatedRadioButton = new System.Windows.Forms.RadioButton();
            this.RowAxisLabel = new VerticalLabel();
            this.ConflictMatrixUI = new GridControl();
            this.OverrideGroupBox = new System.Windows.Forms.GroupBox();
            this.AdjustmentTextBox = new System.Windows.Forms.TextBox();
            this.AdjustedIntergreenRadioButton = new System.Windows.Forms.RadioButton();
            this.NotesLabel = new System.Windows.Forms.Label();
            this.CustomIntergreenTextBox = new System.Windows.Forms.TextBox();
            this.CustomIntergreenRadioButton = new System.Windows.Forms.RadioButton();
            this.ForceNoConflictRadioButton = new System.Windows.Forms.RadioButton();
            this.NotesTextBox = new System.Windows.Forms.TextBox();
            this.OpposeNotConflictRadioButton = new System.Windows.Forms.RadioButton();
            this.AutoCalculatedRadioButton = new System.Windows.Forms.RadioButton();
            this.CloseButton = new System.Windows.Forms.Button();
            this.errorprovider = new System.Windows.Forms.ErrorProvider(this.components);
            this.MainGroupBox.SuspendLayout();
            this.LegendGroupBox.SuspendLayout();
            this.MatrixGroupBox.SuspendLayout();
            this.OverrideGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorprovider)).BeginInit();
            this.SuspendLayout();

            this.ColumnAxisLabel.AutoSize = true;
            this.ColumnAxisLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ColumnAxisLabel.Location = new System.Drawing.Point(69, 52);
            this.ColumnAxisLabel.Name = "ColumnAxisLabel";
            this.ColumnAxisLabel.Size = new System.Drawing.Size(109, 16);
            this.ColumnAxisLabel.TabIndex = 2;
            this.ColumnAxisLabel.Text = "Starting phase";

            this.CopyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CopyButton.Location = new System.Drawing.Point(12, 614);
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.Size = new System.Drawing.Size(109, 25);
            this.CopyButton.TabIndex = 1;
            this.CopyButton.Text = "Copy to clipboard";
            this.CopyButton.UseVisualStyleBackColor = true;
            this.CopyButton.Click += new System.EventHandler(this.CopyMatrixClicked);

            this.MainGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.MainGroupBox.Controls.Add(this.LegendGroupBox);
            this.MainGroupBox.Controls.Add(this.WarningLabel);
            this.MainGroupBox.Controls.Add(this.MatrixGroupBox);
            this.MainGroupBox.Controls.Add(this.OverrideGroupBox);
            this.MainGroupBox.Location = new System.Drawing.Point(12, 12);
            this.MainGroupBox.Name = "MainGroupBox";
            this.MainGroupBox.Size = new System.Drawing.Size(559, 596);
            this.MainGroupBox.TabIndex = 0;
            this.MainGroupBox.TabStop = false;

            this.LegendGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LegendGroupBox.Controls.Add(this.BoldLegendLabel);
            this.LegendGroupBox.Controls.Add(this.BoldSwatchLabel);
            this.LegendGroupBox.Controls.Add(this.PinkLegendLabel);
            this.LegendGroupBox.Controls.Add(this.PinkSwatchLabel);
            this.LegendGroupBox.Controls.Add(this.GoldenrodLegendLabel);
            this.LegendGroupBox.Controls.Add(this.GoldenrodSwatchLabel);
            this.LegendGroupBox.Controls.Add(this.YellowLegendLabel);
            this.LegendGroupBox.Controls.Add(this.YellowSwatchLabel);
            this.LegendGroupBox.Controls.Add(this.WhiteLegendLabel);
            this.LegendGroupBox.Controls.Add(this.WhiteSwatchLabel);
            this.LegendGroupBox.Location = new System.Drawing.Point(371, 374);
            this.LegendGroupBox.Name = "LegendGroupBox";
            this.LegendGroupBox.Size = new System.Drawing.Size(173, 185);
            this.LegendGroupBox.TabIndex = 2;
            this.LegendGroupBox.TabStop = false;
            this.LegendGroupBox.Text = "Legend";

            this.BoldLegendLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BoldLegendLabel.Location = new System.Drawing.Point(37, 144);
            this.BoldLegendLabel.Name = "BoldLegendLabel";
            this.BoldLegendLabel.Size = new System.Drawing.Size(130, 32);
            this.BoldLegendLabel.TabIndex = 9;
            this.BoldLegendLabel.Text = "Emphasised conflict";
            this.BoldLegendLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.BoldSwatchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BoldSwatchLabel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.BoldSwatchLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.BoldSwatchLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BoldSwatchLabel.Location = new System.Drawing.Point(7, 148);
            this.BoldSwatchLabel.Name = "BoldSwatchLabel";
            this.BoldSwatchLabel.Size = new System.Drawing.Size(24, 23);
            this.BoldSwatchLabel.TabIndex = 8;
            this.BoldSwatchLabel.Text = "0";
            this.BoldSwatchLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.PinkLegendLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PinkLegendLabel.Location = new System.Drawing.Point(37, 112);
            this.PinkLegendLabel.Name = "PinkLegendLabel";
            this.PinkLegendLabel.Size = new System.Drawing.Size(130, 32);
            this.PinkLegendLabel.TabIndex = 7;
            this.PinkLegendLabel.Text = "Selected conflict";
            this.PinkLegendLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.PinkSwatchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PinkSwatchLabel.BackColor = System.Drawing.Color.Pink;
            this.PinkSwatchLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PinkSwatchLabel.Location = new System.Drawing.Point(7, 116);
            this.PinkSwatchLabel.Name = "PinkSwatchLabel";
            this.PinkSwatchLabel.Size = new System.Drawing.Size(24, 23);
            this.PinkSwatchLabel.TabIndex = 6;

            this.GoldenrodLegendLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GoldenrodLegendLabel.Location = new System.Drawing.Point(37, 80);
            this.GoldenrodLegendLabel.Name = "GoldenrodLegendLabel";
            this.GoldenrodLegendLabel.Size = new System.Drawing.Size(130, 32);
            this.GoldenrodLegendLabel.TabIndex = 5;
            this.GoldenrodLegendLabel.Text = "Override increases intergreen";
            this.GoldenrodLegendLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.GoldenrodSwatchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GoldenrodSwatchLabel.BackColor = System.Drawing.Color.DarkGoldenrod;
            this.GoldenrodSwatchLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.GoldenrodSwatchLabel.Location = new System.Drawing.Point(7, 84);
            this.GoldenrodSwatchLabel.Name = "GoldenrodSwatchLabel";
            this.GoldenrodSwatchLabel.Size = new System.Drawing.Size(24, 23);
            this.GoldenrodSwatchLabel.TabIndex = 4;

            this.YellowLegendLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.YellowLegendLabel.Location = new System.Drawing.Point(37, 48);
            this.YellowLegendLabel.Name = "YellowLegendLabel";
            this.YellowLegendLabel.Size = new System.Drawing.Size(130, 32);
            this.YellowLegendLabel.TabIndex = 3;
            this.YellowLegendLabel.Text = "Overridden or noted";
            this.YellowLegendLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.YellowSwatchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.YellowSwatchLabel.BackColor = System.Drawing.Color.Yellow;
            this.YellowSwatchLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.YellowSwatchLabel.Location = new System.Drawing.Point(7, 52);
            this.YellowSwatchLabel.Name = "YellowSwatchLabel";
            this.YellowSwatchLabel.Size = new System.Drawing.Size(24, 23);
            this.YellowSwatchLabel.TabIndex = 2;

            this.WhiteLegendLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.WhiteLegendLabel.Location = new System.Drawing.Point(37, 16);
            this.WhiteLegendLabel.Name = "WhiteLegendLabel";
            this.WhiteLegendLabel.Size = new System.Drawing.Size(130, 32);
            this.WhiteLegendLabel.TabIndex = 1;
            this.WhiteLegendLabel.Text = "Calculated";
            this.WhiteLegendLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.WhiteSwatchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.WhiteSwatchLabel.BackColor = System.Drawing.Color.White;
            this.WhiteSwatchLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.WhiteSwatchLabel.Location = new System.Drawing.Point(7, 20);
            this.WhiteSwatchLabel.Name = "WhiteSwatchLabel";
            this.WhiteSwatchLabel.Size = new System.Drawing.Size(24, 23);
            this.WhiteSwatchLabel.TabIndex = 0;

            this.WarningLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.WarningLabel.AutoSize = true;
            this.WarningLabel.Location = new System.Drawing.Point(6, 567);
            this.WarningLabel.Name = "WarningLabel";
            this.WarningLabel.Size = new System.Drawing.Size(10, 13);
            this.WarningLabel.TabIndex = 3;
            this.WarningLabel.Text = "";

            this.MatrixGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.MatrixGroupBox.Controls.Add(this.DetailsTextBox);
            this.MatrixGroupBox.Controls.Add(this.DetailsGroupBox);
            this.MatrixGroupBox.Controls.Add(this.ShowOverriddenRadioButton);
            this.MatrixGroupBox.Controls.Add(this.ShowCalculatedRadioButton);
            this.MatrixGroupBox.Controls.Add(this.RowAxisLabel);
            this.MatrixGroupBox.Controls.Add(this.ColumnAxisLabel);
            this.MatrixGroupBox.Controls.Add(this.ConflictMatrixUI);
            this.MatrixGroupBox.Location = new System.Drawing.Point(6, 14);
            this.MatrixGroupBox.Name = "MatrixGroupBox";
            this.MatrixGroupBox.Size = new System.Drawing.Size(356, 546);
            this.MatrixGroupBox.TabIndex = 0;
            this.MatrixGroupBox.TabStop = false;
            this.MatrixGroupBox.Text = "Intergreen matrix";

            this.DetailsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DetailsTextBox.Location = new System.Drawing.Point(44, 365);
            this.DetailsTextBox.Multiline = true;
            this.DetailsTextBox.Name = "DetailsTextBox";
            this.DetailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.DetailsTextBox.Size = new System.Drawing.Size(288, 169);
            this.DetailsTextBox.TabIndex = 6;

            this.DetailsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DetailsGroupBox.Location = new System.Drawing.Point(29, 345);
            this.DetailsGroupBox.Name = "DetailsGroupBox";
            this.DetailsGroupBox.Size = new System.Drawing.Size(314, 195);
            this.DetailsGroupBox.TabIndex = 5;
            this.DetailsGroupBox.TabStop = false;
            this.DetailsGroupBox.Text = "Details";

            this.ShowOverriddenRadioButton.Location = new System.Drawing.Point(145, 15);
            this.ShowOverriddenRadioButton.Name = "ShowOverriddenRadioButton";
            this.ShowOverriddenRadioButton.Size = new System.Drawing.Size(104, 30);
            this.ShowOverriddenRadioButton.TabIndex = 1;
            this.ShowOverriddenRadioButton.TabStop = true;
            this.ShowOverriddenRadioButton.Text = "With overrides";
            this.ShowOverriddenRadioButton.UseVisualStyleBackColor = true;
            this.ShowOverriddenRadioButton.Click += new System.EventHandler(this.ShowOverriddenRadioButton_Click);

            this.ShowCalculatedRadioButton.Location = new System.Drawing.Point(29, 15);
            this.ShowCalculatedRadioButton.Name = "ShowCalculatedRadioButton";
            this.ShowCalculatedRadioButton.Size = new System.Drawing.Size(110, 30);
            this.ShowCalculatedRadioButton.TabIndex = 0;
            this.ShowCalculatedRadioButton.TabStop = true;
            this.ShowCalculatedRadioButton.Text = "Calculated";
            this.ShowCalculatedRadioButton.UseVisualStyleBackColor = true;
            this.ShowCalculatedRadioButton.Click += new System.EventHandler(this.ShowCalculatedRadioButton_Click);

            this.RowAxisLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RowAxisLabel.Location = new System.Drawing.Point(14, 80);
            this.RowAxisLabel.Name = "RowAxisLabel";
            this.RowAxisLabel.Size = new System.Drawing.Size(24, 132);
            this.RowAxisLabel.TabIndex = 3;
            this.RowAxisLabel.Text = "Stopping phase";
            this.RowAxisLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;

            this.ConflictMatrixUI.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ConflictMatrixUI.AutoScroll = true;
            this.ConflictMatrixUI.AutoScrollMinSize = new System.Drawing.Size(60, 18);
            this.ConflictMatrixUI.BackColor = System.Drawing.SystemColors.Window;
            this.ConflictMatrixUI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ConflictMatrixUI.SetHighlightColor(System.Drawing.Color.White);
            this.ConflictMatrixUI.SetNumberFormat("0");
            this.ConflictMatrixUI.SetZoomX(60D);
            this.ConflictMatrixUI.SetZoomY(18D);
            this.ConflictMatrixUI.LineColor = System.Drawing.Color.Gray;
            this.ConflictMatrixUI.SetHeaderColor(System.Drawing.Color.LightGray);
            this.ConflictMatrixUI.SetSelectionEnabled(false);
            this.ConflictMatrixUI.Location = new System.Drawing.Point(44, 71);
            this.ConflictMatrixUI.Name = "ConflictMatrixUI";
            this.ConflictMatrixUI.SetSelectedCell(null);
            this.ConflictMatrixUI.SetShowFocusRectangle(true);
            this.ConflictMatrixUI.Size = new System.Drawing.Size(288, 268);
            this.ConflictMatrixUI.TabIndex = 4;
            this.ConflictMatrixUI.SetTextColor(System.Drawing.Color.Black);

            this.OverrideGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.OverrideGroupBox.Controls.Add(this.AdjustmentTextBox);
            this.OverrideGroupBox.Controls.Add(this.AdjustedIntergreenRadioButton);
            this.OverrideGroupBox.Controls.Add(this.NotesLabel);
            this.OverrideGroupBox.Controls.Add(this.CustomIntergreenTextBox);
            this.OverrideGroupBox.Controls.Add(this.CustomIntergreenRadioButton);
            this.OverrideGroupBox.Controls.Add(this.ForceNoConflictRadioButton);
            this.OverrideGroupBox.Controls.Add(this.NotesTextBox);
            this.OverrideGroupBox.Controls.Add(this.OpposeNotConflictRadioButton);
            this.OverrideGroupBox.Controls.Add(this.AutoCalculatedRadioButton);
            this.OverrideGroupBox.Location = new System.Drawing.Point(372, 14);
            this.OverrideGroupBox.Name = "OverrideGroupBox";
            this.OverrideGroupBox.Size = new System.Drawing.Size(173, 349);
            this.OverrideGroupBox.TabIndex = 1;
            this.OverrideGroupBox.TabStop = false;
            this.OverrideGroupBox.Text = "Override";

            this.AdjustmentTextBox.Location = new System.Drawing.Point(113, 64);
            this.AdjustmentTextBox.Name = "AdjustmentTextBox";
            this.AdjustmentTextBox.Size = new System.Drawing.Size(28, 20);
            this.AdjustmentTextBox.TabIndex = 2;
            this.AdjustmentTextBox.Enter += new System.EventHandler(this.AdjustmentTextBox_Enter);
            this.AdjustmentTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AdjustmentTextBox_KeyDown);
            this.AdjustmentTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.AdjustmentTextBox_Validating);
            this.AdjustmentTextBox.Validated += new System.EventHandler(this.AdjustmentTextBox_Validated);

            this.AdjustedIntergreenRadioButton.CausesValidation = false;
            this.AdjustedIntergreenRadioButton.Location = new System.Drawing.Point(6, 55);
            this.AdjustedIntergreenRadioButton.Name = "AdjustedIntergreenRadioButton";
            this.AdjustedIntergreenRadioButton.Size = new System.Drawing.Size(104, 30);
            this.AdjustedIntergreenRadioButton.TabIndex = 1;
            this.AdjustedIntergreenRadioButton.TabStop = true;
            this.AdjustedIntergreenRadioButton.Text = "Adjust intergreen";
            this.AdjustedIntergreenRadioButton.UseVisualStyleBackColor = true;
            this.AdjustedIntergreenRadioButton.Click += new System.EventHandler(this.AdjustedIntergreenRadioButton_Click);

            this.NotesLabel.AutoSize = true;
            this.NotesLabel.Location = new System.Drawing.Point(12, 191);
            this.NotesLabel.Name = "NotesLabel";
            this.NotesLabel.Size = new System.Drawing.Size(38, 13);
            this.NotesLabel.TabIndex = 7;
            this.NotesLabel.Text = "Notes:";

            this.CustomIntergreenTextBox.Location = new System.Drawing.Point(113, 100);
            this.CustomIntergreenTextBox.Name = "CustomIntergreenTextBox";
            this.CustomIntergreenTextBox.Size = new System.Drawing.Size(28, 20);
            this.CustomIntergreenTextBox.TabIndex = 4;
            this.CustomIntergreenTextBox.Enter += new System.EventHandler(this.CustomIntergreenTextBox_Enter);
            this.CustomIntergreenTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CustomIntergreenTextBox_KeyDown);
            this.CustomIntergreenTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.CustomIntergreenTextBox_Validating);
            this.CustomIntergreenTextBox.Validated += new System.EventHandler(this.CustomIntergreenTextBox_Validated);

            this.CustomIntergreenRadioButton.CausesValidation = false;
            this.CustomIntergreenRadioButton.Location = new System.Drawing.Point(6, 90);
            this.CustomIntergreenRadioButton.Name = "CustomIntergreenRadioButton";
            this.CustomIntergreenRadioButton.Size = new System.Drawing.Size(107, 30);
            this.CustomIntergreenRadioButton.TabIndex = 3;
            this.CustomIntergreenRadioButton.TabStop = true;
            this.CustomIntergreenRadioButton.Text = "Custom intergreen";
            this.CustomIntergreenRadioButton.UseVisualStyleBackColor = true;
            this.CustomIntergreenRadioButton.Click += new System.EventHandler(this.CustomIntergreenRadioButton_Click);

            this.ForceNoConflictRadioButton.AutoSize = true;
            this.ForceNoConflictRadioButton.CausesValidation = false;
            this.ForceNoConflictRadioButton.Location = new System.Drawing.Point(6, 162);
            this.ForceNoConflictRadioButton.Name = "ForceNoConflictRadioButton";
            this.ForceNoConflictRadioButton.Size = new System.Drawing.Size(107, 17);
            this.ForceNoConflictRadioButton.TabIndex = 6;
            this.ForceNoConflictRadioButton.TabStop = true;
            this.ForceNoConflictRadioButton.Text = "Force no conflict";
            this.ForceNoConflictRadioButton.UseVisualStyleBackColor = true;
            this.ForceNoConflictRadioButton.Click += new System.EventHandler(this.ForceNoConflictRadioButton_Click);

            this.NotesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.NotesTextBox.Location = new System.Drawing.Point(12, 207);
            this.NotesTextBox.Multiline = true;
            this.NotesTextBox.Name = "NotesTextBox";
            this.NotesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.NotesTextBox.Size = new System.Drawing.Size(148, 132);
            this.NotesTextBox.TabIndex = 8;
            this.NotesTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.NotesTextBox_Validating);
            this.NotesTextBox.Validated += new System.EventHandler(this.NotesTextBox_Validated);

            this.OpposeNotConflictRadioButton.CausesValidation = false;
            this.OpposeNotConflictRadioButton.Location = new System.Drawing.Point(6, 126);
            this.OpposeNotConflictRadioButton.Name = "OpposeNotConflictRadioButton";
            this.OpposeNotConflictRadioButton.Size = new System.Drawing.Size(127, 30);
            this.OpposeNotConflictRadioButton.TabIndex = 5;
            this.OpposeNotConflictRadioButton.TabStop = true;
            this.OpposeNotConflictRadioButton.Text = "Ignore intergreen";
            this.OpposeNotConflictRadioButton.UseVisualStyleBackColor = true;
            this.OpposeNotConflictRadioButton.Click += new System.EventHandler(this.OpposeNotConflictRadioButton_Click);

            this.AutoCalculatedRadioButton.CausesValidation = false;
            this.AutoCalculatedRadioButton.Location = new System.Drawing.Point(6, 19);
            this.AutoCalculatedRadioButton.Name = "AutoCalculatedRadioButton";
            this.AutoCalculatedRadioButton.Size = new System.Drawing.Size(129, 30);
            this.AutoCalculatedRadioButton.TabIndex = 0;
            this.AutoCalculatedRadioButton.TabStop = true;
            this.AutoCalculatedRadioButton.Text = "Auto calculated";
            this.AutoCalculatedRadioButton.UseVisualStyleBackColor = true;
            this.AutoCalculatedRadioButton.Click += new System.EventHandler(this.AutoCalculatedRadioButton_Click);

            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseButton.Location = new System.Drawing.Point(496, 616);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 2;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.closeConflictClicked);

            this.errorprovider.ContainerControl = this;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(582, 651);
            this.Controls.Add(this.CopyButton);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.MainGroupBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PhaseConflictForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Conflict Matrix";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PhaseConflictForm_FormClosing);
            this.Load += new System.EventHandler(this.PhaseConflictForm_Load);
            this.MainGroupBox.ResumeLayout(false);
            this.MainGroupBox.PerformLayout();
            this.LegendGroupBox.ResumeLayout(false);
            this.MatrixGroupBox.ResumeLayout(false);
            this.MatrixGroupBox.PerformLayout();
            this.OverrideGroupBox.ResumeLayout(false);
            this.OverrideGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorprovider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
