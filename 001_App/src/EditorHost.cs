/*
 * Shows a grid of conflict distances with one row per lane that has sensor connections and one
 * column per pedestrian crossing, filled from the analyzer's final-stage results. It also
 * highlights the currently selected conflict groups in pink and shows the best of them in three
 * distance labels. The constructor subscribes UpdateData to result changes and CellSelected to
 * grid selection, and Dispose removes both. Load and UpdateData rebuild in a fixed order: grid
 * values, the highlighted group list, cell colours, labels, then repaint. Selecting a cell writes
 * a highlight definition onto the shared DataRoot and passes a flag-two update to
 * DataRoot.UpdateData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Caching2;
using App.Events2;
using App.Grid;
using App.Logging.Engine;
using App.Signals;
using CrossingIndexes;
using Grid;
using Host;
using Jobs;
using LaneCrossingGroups;
using LaneCrossings;
using MdiPinning;
using PedestrianCrossings;
using PhasePairs;
using Theming;
using Traffic.ConflictResults;
using TrafficSignals;
using TrafficSignals.Conflicts;
using Transfers;
using VerticalLabels;
using jr;

namespace cj;

public partial class EditorHost : PinnableMdiForm
{
    /// <summary>
    /// The colour category key of the highlighted grid cells.
    /// </summary>
    private enum CellHighlight
    {
        Conflict
    }

    #region MemberVariables

    /// <summary>
    /// Holds the groups currently highlighted. GetJunctionLaneConflicts clears and refills it, and
    /// HighlightConflictCells and UpdateDistanceLabels only read it, so those two must run after
    /// it.
    /// </summary>
    private readonly List<LaneCrossingGroup> _junctionLaneConflicts;

    #endregion
    #region Constructors

    public EditorHost()
    {
        InitializeComponent();
        ConflictAnalyzer.AddResultsChangedHandler(UpdateData);
        // spreadsheet1 exists only once InitializeComponent has run, so this subscription must
        // come after it.
        spreadsheet1.AddCellSelected(CellSelected);
        _junctionLaneConflicts = new List<LaneCrossingGroup>();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// The grid is always rebuilt. Highlighting and labels run only when results exist, because
    /// GetJunctionLaneConflicts reads the final stage without null checks.
    /// </summary>
    private void onLoad(object sender, EventArgs e)
    {
        UpdateConflictDistancesInGrid();
        if (DataRoot.ResultsAvailable())
        {
            GetJunctionLaneConflicts();
            HighlightConflictCells();
            UpdateDistanceLabels();
        }
        spreadsheet1.Invalidate();
    }

    #endregion

    #region Properties

    public ConflictAnalyzer DataRoot { get { return (ConflictAnalyzer)AppSettingsStore.DataRoot; } }

    public override string FormName
    {
        get { return Resources3.ResourceStrings.xhw(50408); }
    }

    #endregion
    #region Methods

    /// <summary>
    /// With no results the grid values are cleared and nothing else happens. Otherwise only changes
    /// carrying flag two or flag sixty-four trigger a rebuild, and every other flag is ignored.
    /// </summary>
    public void UpdateData(object obj, FlagEventArgs e)
    {
        if (!DataRoot.ResultsAvailable())
        {
            spreadsheet1.ClearCellValues();
            spreadsheet1.Invalidate();
            return;
        }

        if (!e.HasFlagTwo() && !e.HasFlagSixtyFour()) return;

        Logger.Log(String.Format("Item received for table update: {0} ({1})", e.GetFlags(), DataRoot.ResultsAvailable()),
            CategoryAppender.GetSecuritySettings(), Logger.LogLevel.Verbose, "UpdateData", "TypeOfChange", 65);

        UpdateConflictDistancesInGrid();
        GetJunctionLaneConflicts();
        HighlightConflictCells();
        UpdateDistanceLabels();
        spreadsheet1.Invalidate();

        Logger.Log(String.Format("Conflict type changed: {0} ({1})", e.GetFlags(), DataRoot.ResultsAvailable()),
            CategoryAppender.GetSecuritySettings(), Logger.LogLevel.Verbose, "UpdateData", "TypeOfChange", 74);
    }
    /// <summary>
    /// Rows are added only for lanes whose sensors have at least one connection, while columns are
    /// added for every crossing. The second loop skips the same lanes, so the 1-based i stays
    /// aligned with the rows. For example, with lanes 1, 2 and 3 where lane 2 has no connections,
    /// lane 1 fills row 1 and lane 3 fills row 2.
    /// </summary>
    public void UpdateConflictDistancesInGrid()
    {
        spreadsheet1.ClearCellValues();
        spreadsheet1.ResetRows();
        spreadsheet1.ResetColumns();

        foreach (SignalLane lane in DataRoot.JunctionGeometry.Lanes)
        {
            if (lane.GetSensors().ConnectionCount() > 0)
            {
                spreadsheet1.AddRow(lane.LaneNum.ToString(), lane.LaneNum);
            }
        }
        foreach (PedCrossing pedCrossing in DataRoot.JunctionGeometry.PedCrossings)
        {
            spreadsheet1.AddColumn(pedCrossing.PedCrossingNum.ToString(), pedCrossing.PedCrossingNum);
        }

        int i = 1;
        foreach (SignalLane lane in DataRoot.JunctionGeometry.Lanes)
        {
            if (lane.GetSensors().ConnectionCount() <= 0) continue;
            int j = 1;
            foreach (PedCrossing pedCrossing in DataRoot.JunctionGeometry.PedCrossings)
            {
                LaneCrossingGroup group = null;
                // Results and the final stage are null-checked per cell, so a missing stage leaves
                // every cell empty instead of failing.
                JobRunner results = DataRoot.GetJunctionResults();
                if (results != null)
                {
                    CrossingIndex index = results.FinalStage();
                    if (index != null)
                    {
                        group = index.GetGroup(lane, pedCrossing);
                    }
                }
                if (group != null)
                {
                    ConflictResult conflict = group.GetBestCandidate();
                    // The grid displays this float with the "0.0" number format set during
                    // designer initialisation.
                    spreadsheet1.AddCellValue(i, j, (float)conflict.ConflictDistance());
                }
                j++;
            }
            i++;
        }
    }
    /// <summary>
    /// A highlighted phase pair takes priority. When one is set, every start signal crossed with
    /// every starting crossing that has a group is collected, and the lane-to-crossing highlight is
    /// ignored. If no route is found, the list stays empty.
    /// </summary>
    private void GetJunctionLaneConflicts()
    {
        _junctionLaneConflicts.Clear();
        PhasePair? highlightedPhase = DataRoot.HighlightedPhaseConflictDefinition;
        if (highlightedPhase.HasValue)
        {
            PhaseSequence sequence = DataRoot.GetResultsView().GetConflictModel().FindRoute(highlightedPhase.Value);
            if (sequence == null) return;
            foreach (SignalLane lane in sequence.GetStartSignals())
            {
                foreach (PedCrossing pedCrossing in sequence.GetStartingCrossings())
                {
                    LaneCrossingGroup group = DataRoot.GetJunctionResults().FinalStage().GetGroup(lane, pedCrossing);
                    if (group != null)
                    {
                        _junctionLaneConflicts.Add(group);
                    }
                }
            }
            return;
        }

        // Without a phase highlight, at most one group is added: the one for the highlighted lane
        // and crossing key. When no key is set, null lane and crossing values are passed.
        CrossingIndex crossingIndex = DataRoot.GetJunctionResults().FinalStage();
        LaneCrossingKey? highlightedCrossing = DataRoot.HighlightedLaneToPedCrossingConflictDefinition;
        SignalLane stoppingLane = highlightedCrossing.HasValue ? highlightedCrossing.Value.StoppingLane : null;
        PedCrossing startingPedCrossing = highlightedCrossing.HasValue ? highlightedCrossing.Value.StartingPedCrossing : null;
        LaneCrossingGroup highlightedGroup = crossingIndex.GetGroup(stoppingLane, startingPedCrossing);
        if (highlightedGroup != null)
        {
            _junctionLaneConflicts.Add(highlightedGroup);
        }
    }
    private void HighlightConflictCells()
    {
        // Styles are reset first, so cells from the previous highlight lose their pink before the
        // new set is coloured.
        spreadsheet1.ResetStyles();
        spreadsheet1.ColorScheme().SetColor(CellHighlight.Conflict, Color.Pink);
        foreach (LaneCrossingGroup group in _junctionLaneConflicts)
        {
            // Cells are located by lane and crossing number rather than by list position, matching
            // the keys given to AddRow and AddColumn.
            int row = spreadsheet1.FindRowIndex(group.StoppingLane.LaneNum);
            int column = spreadsheet1.FindColumnIndex(group.StartingPedCrossing.PedCrossingNum);
            GridCell cell = new GridCell(row, column);
            spreadsheet1.ColorScheme().Categorize(cell, CellHighlight.Conflict);
        }
    }
    private void UpdateDistanceLabels()
    {
        if (_junctionLaneConflicts.Count > 0)
        {
            // A single result is chosen across all highlighted groups. label8 shows its turn
            // path's from and to lanes, label7 the crossing number and label1 the distance, and an
            // empty list blanks all three.
            ConflictResult conflict = LaneCrossingGroup.SelectBest(_junctionLaneConflicts);
            label8.Text = string.Format("{0} - {1}", conflict.GetTurnPath().GetFromLane().LaneNum, conflict.GetTurnPath().GetToLane().LaneNum);
            label7.Text = string.Format("{0}", conflict.StartingPedCrossing.PedCrossingNum);
            label1.Text = string.Format("{0}", conflict.ConflictDistance());
        }
        else
        {
            label8.Text = "";
            label7.Text = "";
            label1.Text = "";
        }
    }
    /// <summary>
    /// A non-final selection clears every highlight. A final one reads e.Count() as a lane number
    /// and e.Limit() as a crossing position. The other two definitions are cleared so that a phase
    /// highlight cannot override this one in GetJunctionLaneConflicts.
    /// </summary>
    private void CellSelected(object source, TransferEventArgs e)
    {
        Logger.Log(string.Format("Lane table cell selected: {0}, {1}", e.Count(), e.Limit()),
            CategoryAppender.GetSecuritySettings(), Logger.LogLevel.Detail, "UpdateData", "OnLaneTableCellSelection", 192);
        if (!e.IsFinal())
        {
            ClearHighlightedConflict();
            return;
        }

        SignalLane lane = DataRoot.JunctionGeometry.Lanes.GetLaneByNumber(e.Count());
        PedCrossing pedCrossing = DataRoot.JunctionGeometry.PedCrossings.GetAt(e.Limit());
        DataRoot.HighlightedLaneToPedCrossingConflictDefinition = new LaneCrossingKey(lane, pedCrossing);
        DataRoot.HighlightedLaneConflictDefinition = null;
        DataRoot.HighlightedPhaseConflictDefinition = null;
        DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
    }

    /// <summary>
    /// Clears all three highlight kinds and pushes a flag-two update, the same flag UpdateData
    /// accepts.
    /// </summary>
    public void ClearHighlightedConflict()
    {
        DataRoot.HighlightedLaneToPedCrossingConflictDefinition = null;
        DataRoot.HighlightedPhaseConflictDefinition = null;
        DataRoot.HighlightedLaneConflictDefinition = null;
        DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
    }
    private void OnAcceptButtonClicked(object sender, EventArgs e)
    {
        Close();
    }
    /// <summary>
    /// Highlights are cleared on close, so the shared DataRoot does not keep a selection made in
    /// this form.
    /// </summary>
    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        ClearHighlightedConflict();
        if (!Validate())
            e.Cancel = false;
    }
    /// <summary>
    /// Detaches the two handlers added in the constructor, so result changes and grid selections no
    /// longer reach this form once it is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            ConflictAnalyzer.RemoveResultsChangedHandler(UpdateData);
            spreadsheet1.RemoveCellSelected(CellSelected);
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    #endregion
    #region Windows Forms Designer generated code
    /// <summary>
    /// Besides layout, this disables grid selection, sets the cell number format and wires the
    /// Load, FormClosing and Accept button handlers.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(EditorHost));
        groupBox1 = new GroupBox();
        groupBox2 = new GroupBox();
        label2 = new Label();
        label1 = new Label();
        label14 = new Label();
        label7 = new Label();
        label8 = new Label();
        label5 = new Label();
        verticalLabel1 = new VerticalLabel();
        label6 = new Label();
        spreadsheet1 = new GridControl();
        acceptButton = new Button();
        groupBox1.SuspendLayout();
        groupBox2.SuspendLayout();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        groupBox1.Controls.Add(groupBox2);
        groupBox1.Controls.Add(verticalLabel1);
        groupBox1.Controls.Add(label6);
        groupBox1.Controls.Add(spreadsheet1);
        groupBox1.Location = new Point(13, 4);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new Size(320, 415);
        groupBox1.TabIndex = 0;
        groupBox1.TabStop = false;
        // 
        // groupBox2
        // 
        groupBox2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        groupBox2.Controls.Add(label2);
        groupBox2.Controls.Add(label1);
        groupBox2.Controls.Add(label14);
        groupBox2.Controls.Add(label7);
        groupBox2.Controls.Add(label8);
        groupBox2.Controls.Add(label5);
        groupBox2.Location = new Point(10, 307);
        groupBox2.Name = "groupBox2";
        groupBox2.Size = new Size(243, 95);
        groupBox2.TabIndex = 3;
        groupBox2.TabStop = false;
        groupBox2.Text = "Distances";
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(6, 44);
        label2.Name = "label2";
        label2.Size = new Size(108, 13);
        label2.TabIndex = 2;
        label2.Text = "Distance Scenario 1: ";
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(132, 67);
        label1.Name = "label1";
        label1.Size = new Size(55, 13);
        label1.TabIndex = 5;
        label1.Text = "label1";
        label1.TextAlign = ContentAlignment.TopRight;
        // 
        // label14
        // 
        label14.AutoSize = true;
        label14.Location = new Point(6, 67);
        label14.Name = "label14";
        label14.Size = new Size(121, 13);
        label14.TabIndex = 4;
        label14.Text = "Distance of Conflict: ";
        // 
        // label7
        // 
        label7.AutoSize = true;
        label7.Location = new Point(132, 44);
        label7.Name = "label7";
        label7.Size = new Size(55, 13);
        label7.TabIndex = 3;
        label7.Text = "Conflicts - Proceed CF";
        label7.TextAlign = ContentAlignment.TopRight;
        // 
        // label8
        // 
        label8.AutoSize = true;
        label8.Location = new Point(132, 22);
        label8.Name = "label8";
        label8.Size = new Size(55, 13);
        label8.TabIndex = 1;
        label8.Text = "Advances";
        label8.TextAlign = ContentAlignment.TopRight;
        // 
        // label5
        // 
        label5.AutoSize = true;
        label5.Location = new Point(6, 22);
        label5.Name = "label5";
        label5.Size = new Size(76, 13);
        label5.TabIndex = 0;
        label5.Text = "Picture Guide";
        // 
        // verticalLabel1
        // 
        verticalLabel1.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        verticalLabel1.Location = new Point(10, 76);
        verticalLabel1.Name = "verticalLabel1";
        verticalLabel1.Size = new Size(24, 159);
        verticalLabel1.TabIndex = 1;
        verticalLabel1.Text = "verticalLabel1";
        verticalLabel1.TextAlignment = ContentAlignment.MiddleRight;
        // 
        // label6
        // 
        label6.AutoSize = true;
        label6.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        label6.Location = new Point(103, 17);
        label6.Name = "label6";
        label6.Size = new Size(167, 13);
        label6.TabIndex = 0;
        label6.Text = "Clear to Proceed - Desired Phase";
        // 
        // spreadsheet1
        // 
        spreadsheet1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        spreadsheet1.AutoScroll = true;
        spreadsheet1.AutoScrollMinSize = new Size(60, 18);
        spreadsheet1.BackColor = SystemColors.Window;
        spreadsheet1.SetHighlightColor(Color.White);
        spreadsheet1.SetNumberFormat("0.0");
        spreadsheet1.SetZoomX(60d);
        spreadsheet1.SetZoomY(18d);
        spreadsheet1.LineColor = Color.Gray;
        spreadsheet1.SetHeaderColor(Color.LightGray);
        spreadsheet1.SetSelectionEnabled(false);
        spreadsheet1.Location = new Point(33, 36);
        spreadsheet1.Name = "spreadsheet1";
        spreadsheet1.SetSelectedCell(null);
        spreadsheet1.SetShowFocusRectangle(true);
        spreadsheet1.Size = new Size(273, 265);
        spreadsheet1.TabIndex = 2;
        spreadsheet1.SetTextColor(Color.Black);
        // 
        // acceptButton
        // 
        acceptButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        acceptButton.Location = new Point(258, 437);
        acceptButton.Name = "acceptButton";
        acceptButton.Size = new Size(75, 23);
        acceptButton.TabIndex = 1;
        acceptButton.Text = "Accept";
        acceptButton.UseVisualStyleBackColor = true;
        acceptButton.Click += new System.EventHandler(OnAcceptButtonClicked);
        // 
        // EditorHost
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new Size(345, 472);
        Controls.Add(acceptButton);
        Controls.Add(groupBox1);
        Icon = (Icon)resources.GetObject("$this.Icon");
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(332, 370);
        Name = "PhasingConflictsForm";
        SizeGripStyle = SizeGripStyle.Show;
        Text = "Conflicting Lanes";
        FormClosing += new FormClosingEventHandler(OnFormClosing);
        Load += new System.EventHandler(onLoad);
        groupBox1.ResumeLayout(false);
        groupBox1.PerformLayout();
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        ResumeLayout(false);

    }
    #endregion

    private IContainer components = null;
    private GridControl spreadsheet1;
    private GroupBox groupBox1;
    private VerticalLabel verticalLabel1;
    private Label label6;
    private Button acceptButton;
    private GroupBox groupBox2;
    private Label label2;
    private Label label1;
    private Label label14;
    private Label label7;
    private Label label8;
    private Label label5;
}
