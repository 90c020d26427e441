/*
 * Shows a matrix of distances between junction lanes and highlights the cells of a chosen phase or
 * lane conflict. The constructor subscribes UpdateData to the analyzer's results-changed event and
 * CellSelected to the grid, and Dispose removes both. UpdateData rebuilds the grid from lanes that
 * have sensor connections, then fills highlightedConflicts, colours their cells and writes the
 * longest highlighted path into the labels. Selecting a cell stores a lane highlight in the shared
 * DataRoot and asks it to update with flag two. The list must be filled before the colouring and
 * label steps, which both read it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Caching2;
using App.Events2;
using App.Grid;
using jr;
using App.Logging.Engine;
using App.Signals;
using Host;
using Jobs;
using LaneGroupIndexes;
using LaneGroups;
using LaneKeys;
using MdiPinning;
using PathSegments;
using PhasePairs;
using Theming;
using TrafficSignals;
using TrafficSignals.Conflicts;
using Transfers;
using LogLevel = App.Logging.Engine.Logger.LogLevel;

namespace ConflictViewer
{
    using Strings = Resources3.ResourceStrings;

    /// <summary>
    /// Windows form for monitoring Input Validation
    /// </summary>
	public partial class ConflictForm : PinnableMdiForm
    {
        /// <summary>
        /// Used as the colour category key: HighlightConflictCells maps Conflict to pink and
        /// assigns highlighted cells to it.
        /// </summary>
        public enum HighlightMode
        {
            Conflict
        }

        /// <summary>
        /// Cleared and refilled by UpdateHighlightedConflicts on each refresh, then read by
        /// HighlightConflictCells and UpdateConflictLabels; readonly keeps the same list instance
        /// for the form's lifetime.
        /// </summary>
        readonly List<LaneGroup> highlightedConflicts;

        public ConflictForm()
        {
            // Must run first, because it creates dataGridView1, which the next line subscribes to.
            InitializeComponent();
            highlightedConflicts = new List<LaneGroup>();

            dataGridView1.AddCellSelected(CellSelected);
            // The static registration is paired with the removal in Dispose; both handlers are
            // detached there together.
            ConflictAnalyzer.AddResultsChangedHandler(UpdateData);  // add a handler for the results changed event

        }
       
        private void frmInputValidation_Load(object sender, EventArgs e)        
        {
            // Passes every flag, so the grid is filled on first display instead of waiting for a
            // results change.
            UpdateData(this, new FlagEventArgs(FlagEventArgs.GetAllFlags()));
        }

        public ConflictAnalyzer DataRoot
        {
            // Reads the shared store on every access and casts it; an object of another type
            // throws InvalidCastException here.
            get { return (ConflictAnalyzer)AppSettingsStore.DataRoot; }
        }

        public override string FormName
        {
            // The title comes from a resource lookup by numeric id.
            get { return Strings.xhw(50262); }
        }
        #region Event Handlers
        /// <summary>
        /// Update the form when the conflict results change
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        public void UpdateData(object obj, FlagEventArgs e)
        {
            // Without results the grid values are cleared and repainted, but the highlight list
            // and labels keep their last contents.
            if (!DataRoot.ResultsAvailable())
            {
                Logger.Log(Strings.msgUpdateComplete, CategoryAppender.GetAuditSettings(), 
                                        LogLevel.Verbose, Strings.srcInputValidation, Strings.tsUpdateComplete, 45);
                dataGridView1.ClearCellValues();
                dataGridView1.Invalidate();
                return;
            }
            // Update the conflict data
            if (e.HasFlagTwo() || e.HasFlagSixtyFour())
            {
                // Only flag two or flag sixty-four triggers a rebuild; other flags leave the form
                // unchanged even when results exist.
                Logger.Log(string.Format(Strings.msgGeometryOK, e.GetFlags(), DataRoot.ResultsAvailable()),
                    CategoryAppender.GetAuditSettings(), LogLevel.Verbose,
                    Strings.srcInputValidation, Strings.tsUpdateComplete,  53);

                // Update conflict data
                UpdateConflictDistancesInGrid();
                // Order matters: cell colouring and labels both depend on the list this call
                // fills.
                UpdateHighlightedConflicts();
                HighlightConflictCells();
                UpdateConflictLabels();
                // Repaints once after values, styles and labels have all changed.
                dataGridView1.Invalidate();

                Logger.Log(string.Format(Strings.msgConflictDataUpdated, e.GetFlags(), DataRoot.ResultsAvailable()),
                    CategoryAppender.GetAuditSettings(), LogLevel.Verbose,
                    Strings.srcInputValidation, Strings.tsUpdateComplete, 59);
            }
        }
        /// <summary>
        /// Fill the grid with the conflict distances between the lanes
        /// </summary>
        public void UpdateConflictDistancesInGrid()
        {
            // One-based grid positions that count only lanes with sensor connections, not lane
            // numbers.
            int RowNumber = 1;
            int ColumnNumber = 1;

            Logger.Log(Strings.msgUpdateConflictDistances, CategoryAppender.GetAuditSettings(),
                                    LogLevel.Detail, Strings.srcInputValidation, Strings.tsUpdateConflictDistancesInGrid, 65);
            // Values, rows and columns are all reset, so the matrix is rebuilt from scratch on
            // each update.
            this.dataGridView1.ClearCellValues();
            this.dataGridView1.ResetRows();
            this.dataGridView1.ResetColumns();

            // Set the header row text
            foreach (SignalLane Lane in DataRoot.JunctionGeometry.Lanes)
            {
                if (Lane.GetSensors().ConnectionCount() > 0)
                {
                    // All three loops use the same connection filter, keeping rows and columns
                    // aligned; with lanes 1, 2, 3 where lane 2 has no connections, positions 1 and
                    // 2 hold lanes 1 and 3. HighlightConflictCells later finds rows by lane
                    // number.
                    dataGridView1.AddRow(Lane.LaneNum.ToString(), Lane.LaneNum);
                }
            }

            // Set the header column text
            foreach (SignalLane Lane in DataRoot.JunctionGeometry.Lanes)
            {
                if (Lane.GetSensors().ConnectionCount() > 0)
                {
                    dataGridView1.AddColumn(Lane.LaneNum.ToString(), Lane.LaneNum);
                }
            }

            foreach (SignalLane Lane in DataRoot.JunctionGeometry.Lanes)
            {
                if (Lane.GetSensors().ConnectionCount() > 0)
                {
                    // Restarts at the first column for each new row.
                    ColumnNumber = 1;
                    foreach (SignalLane LaneToCheck in DataRoot.JunctionGeometry.Lanes)
                    {
                        if (LaneToCheck.GetSensors().ConnectionCount() > 0)
                        {
                            LaneGroup Conflict = null;
                            // With no junction results no group is looked up, so every cell stays
                            // empty.
                            JobRunner Results = DataRoot.GetJunctionResults();

                            if (Results != null)
                            {
                                // Find the conflict on this and the other lane
                                Conflict = Results.SecondStage().FindGroup(Lane, LaneToCheck);
                            }
                            // Lane pairs without a group are left blank, as the values were
                            // cleared above.
                            if (Conflict != null)
                            {
                                PathSegment distance = Conflict.FindNextPath();
                                dataGridView1.AddCellValue(RowNumber, ColumnNumber, (float)distance.Length());
                            }
                            // Advanced whether or not a value was written, so later cells stay
                            // under the right column.
                            ColumnNumber++;
                        }
                    }
                    RowNumber++;
                }
            }

        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Collect the lane groups of the highlighted phase or lane conflict
        /// </summary>
        private void UpdateHighlightedConflicts()
        {
            // Cleared first, so old highlights disappear when neither definition is set.
            highlightedConflicts.Clear();

            // A phase highlight takes priority; the lane highlight is only used when no phase
            // highlight exists.
            if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
            {
                PhasePair PhaseConflict = DataRoot.HighlightedPhaseConflictDefinition.Value;
                // A null route returns with the list left empty, so no cells are coloured and the
                // labels are blanked.
                PhaseSequence Sequence = (PhaseSequence)DataRoot.GetResultsView().GetConflictModel().FindRoute(PhaseConflict);
                if (Sequence == null)
                {
                    return;
                }
                // Checks every start and stop signal pair; two start and three stop signals give
                // up to six groups.
                foreach (SignalLane LaneFrom in Sequence.GetStartSignals())
                {
                    foreach (SignalLane LaneTo in Sequence.GetStopSignals())
                    {
                        LaneGroup Conflict = DataRoot.GetJunctionResults().SecondStage().FindGroup(LaneFrom, LaneTo);
                        if (Conflict != null)
                        {
                            highlightedConflicts.Add(Conflict);
                        }
                    }
                }
            }
            else if (DataRoot.HighlightedLaneConflictDefinition.HasValue)
            {
                LaneGroupIndex Groups = DataRoot.GetJunctionResults().SecondStage();
                LaneKey? LaneConflict = DataRoot.HighlightedLaneConflictDefinition;
                // The stopping lane is passed to FindGroup first here, while the phase branch
                // above passes the start signal first.
                SignalLane StoppingLane = LaneConflict.HasValue ? LaneConflict.Value.StoppingLane : null;
                SignalLane StartingLane = LaneConflict.HasValue ? LaneConflict.Value.StartingLane : null;

                LaneGroup Conflict = Groups.FindGroup(StoppingLane, StartingLane);
                if (Conflict != null)
                {
                    highlightedConflicts.Add(Conflict);
                }
            }
        }

        /// <summary>
        /// Show the lanes and distances of the longest highlighted conflict
        /// </summary>
        private void UpdateConflictLabels()
        {
            if (highlightedConflicts.Count > 0)
            {
                // Picks one path from all highlighted groups; with a single group it is that
                // group's path.
                PathSegment Path = LaneGroup.FindLongestPath(highlightedConflicts);
                // The start label shows the from and to lanes of the path's first turn, and the
                // stop label those of its last turn.
                lblLaneConflictStart.Text = string.Format(Strings.fmtLanePair,
                    Path.FromTurn().GetFromLane().LaneNum, Path.FromTurn().GetToLane().LaneNum);
                lblLaneConflictStop.Text = string.Format(Strings.fmtLanePair,
                    Path.ToTurn().GetFromLane().LaneNum, Path.ToTurn().GetToLane().LaneNum);
                // Format arguments are length, end offset, then start offset, in that order.
                lblLane1_XY.Text = string.Format(Strings.fmtConflictDistance,
                    Path.Length(), Path.EndOffset(), Path.StartOffset());
            }
            else
            {
                // Blanked when nothing is highlighted, so no values from an earlier selection
                // remain.
                lblLaneConflictStart.Text = "";
                lblLaneConflictStop.Text = "";
                lblLane1_XY.Text = "";
            }
        }

        /// <summary>
        /// Mark the grid cells of the highlighted conflicts
        /// </summary>
        private void HighlightConflictCells()
        {
            // Old categories are removed before the pink colour is registered again and the
            // current cells are marked.
            dataGridView1.ResetStyles();
            ((ColorPalette)dataGridView1.ColorScheme()).SetColor(HighlightMode.Conflict, Color.Pink);

            foreach (LaneGroup Conflict in highlightedConflicts)
            {
                // The row comes from the stopping lane and the column from the starting lane, both
                // by lane number.
                int RowIndex = dataGridView1.FindRowIndex(Conflict.StoppingLane.LaneNum);
                int ColumnIndex = dataGridView1.FindColumnIndex(Conflict.StartingLane.LaneNum);
                GridCell Cell = new GridCell(RowIndex, ColumnIndex);
                ((CellCategoryMap)dataGridView1.ColorScheme()).Categorize(Cell, HighlightMode.Conflict);
            }
        }

        /// <summary>
        /// Highlight the conflict of the selected cell
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void CellSelected(object source, TransferEventArgs e)
        {
            // Count and Limit are used as the row and column lane numbers passed to
            // GetLaneByNumber below.
            int RowNumber = e.Count();
            int ColumnNumber = e.Limit();
            Logger.Log(string.Format(Strings.msgFrmInputValidation, RowNumber, ColumnNumber), CategoryAppender.GetAuditSettings(), 
                            LogLevel.Information, Strings.srcInputValidation, Strings.lblFrmInputValidation, 179);
                            
            // A final selection stores the row and column lanes as the lane highlight; otherwise
            // every highlight is cleared. Either way DataRoot is updated with flag two, one of the
            // flags UpdateData rebuilds on.
            if (e.IsFinal())
            {
                SignalLane LaneFrom = DataRoot.JunctionGeometry.Lanes.GetLaneByNumber(RowNumber);
                SignalLane LaneTo = DataRoot.JunctionGeometry.Lanes.GetLaneByNumber(ColumnNumber);

                DataRoot.HighlightedLaneConflictDefinition = new LaneKey(LaneFrom, LaneTo);
                DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
            }
            else
            {
                DataRoot.ClearHighlights();
                DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
            }
        }
        #endregion
        #region Form Initialization
        private void frmInputValidation_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Highlights in the shared DataRoot are cleared only when validation succeeds.
            if (this.Validate())
            {
                DataRoot.ClearHighlights();
            }
            else
            {
                e.Cancel = false;
            }

        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which runs the handler above.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches both handlers registered in the constructor, so no update reaches a
                // disposed form.
                ConflictAnalyzer.RemoveResultsChangedHandler(UpdateData);  // remove the handler for the results changed event
                dataGridView1.RemoveCellSelected(CellSelected);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Always called, whether or not disposing is true.
            base.Dispose(disposing);
        }

        #endregion

    }
}
