/*
 * Shows a matrix of minimum overlap distances between lanes that have movements, highlights the
 * lane conflicts selected here or elsewhere, and sums up the critical one in three labels.
 * UpdateData runs once on Load and then on each static DataHub.DataUpdated event. It rebuilds
 * everything in a fixed order: grid values, then the _pairs list of highlighted conflicts, then
 * cell highlights, then labels, since the last two read _pairs. Clicking a cell stores a
 * highlighted lane conflict on the shared hub and sends a ResultDataChanged update, and closing
 * the form clears that highlight. Dispose detaches both event handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class frmLaneConflictDistances : PinnableForm
{
    /// <summary>
    /// Keys the colours of the grid highlighter; Critical is set to pink in
    /// UpdateHighlightedLaneCellsTextGrid.
    /// </summary>
    private enum HighlightStyle
    {
        Critical = 0
    }

    private SimpleGridCtl gridConflictDistances;
    private Label label1;
    /// <summary>
    /// Highlighted lane conflicts, emptied and refilled on each relevant update rather than
    /// replaced, since the field is readonly.
    /// </summary>
    private readonly List<LaneConflict> _pairs;
    private IDisposable _disposable;
    private VerticalLabel verticalLabel1;
    private GroupBox groupBox1;
    private Button cmdClose;
    private Label lblCriticalLaneConflictStoppingLaneDescription;
    private GroupBox groupBox2;
    private Label label3;
    private Label lblCriticalLaneConflictDistanceDescription;
    private Label label2;
    private Label lblCriticalLaneConflictStartingLaneDescription;
    private Label label4;

    // ***************************************************************
    public frmLaneConflictDistances()
    {
        InitializeComponent();
        // This static event keeps the form reachable from DataHub until Dispose removes the
        // handler.
        DataHub.DataUpdated += UpdateData;

        gridConflictDistances.CellSelected += (CellSelected);
        _pairs = new List<LaneConflict>();
    }

    // ***************************************************************
    private void frmLaneConflictDistances_Load(object sender, EventArgs e)
    {
        // Sends a ResultsLoaded update so the form shows current results at once instead of
        // waiting for the next broadcast.
        UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.ResultsLoaded()));
    }

    // ***************************************************************
    public DataHub DataRoot
    {
        // Read from AppState on every access, so the form always sees the current hub and not one
        // captured at construction.
        get { return AppState.DataRoot; }
    }

    // ***************************************************************
    public override string FormName
    {
        get { return "LaneConflictDistancesForm"; }
    }
    // ***************************************************************
    public void UpdateData(object sender, DataUpdateEventArgs e)
    {
        // Without results only the grid is emptied; _pairs, the highlights and the labels keep
        // their last state.
        if (!DataRoot.ResultsAvailable())
        {
            Logger.Log("frmLaneConflictDistances.UpdateData - Results Unavailable", LogSource.Current(), LogLevel.Verbose);
            this.gridConflictDistances.ClearData();
            this.gridConflictDistances.Invalidate();
            return;
        }

        // Other message types, such as the ResultDataChanged that CellSelected raises, pass
        // through without touching the grid.
        if (e.IsConflictCalculationsFinished() || e.IsResultsLoaded())
        {
            Logger.Log($"---Start frmLaneConflictDistances.UpdateData after ConflictCalculationsFinished - {e.GetMessageType()} Results:{DataRoot.ResultsAvailable()}", LogSource.Current(), LogLevel.Verbose);
            // Order matters: the highlight and label steps read _pairs, so it must be rebuilt
            // first, and invalidation comes last so one repaint shows every change.
            UpdateConflictDistancesInGrid();
            this.UpadteLaneConflictsToHighlight();
            this.UpdateHighlightedLaneCellsTextGrid();
            this.UpdateCriticalLaneConflictDataForTextControls();

            this.gridConflictDistances.Invalidate();
            Logger.Log($"---End frmLaneConflictDistances.UpdateData after ConflictCalculationsFinished - {e.GetMessageType()} Results:{DataRoot.ResultsAvailable()}", LogSource.Current(), LogLevel.Verbose);
        }
    }

    // ***************************************************************
    public void UpdateConflictDistancesInGrid()
    {
        Logger.Log(String.Format("frmLaneConflictDistances.UpdateConflictDistancesInGrid()\n"), LogSource.Current(), LogLevel.Detail);
        // Values and both label sets are cleared so that lanes removed since the last update leave
        // no stale rows or columns.
        this.gridConflictDistances.ClearData();
        this.gridConflictDistances.ClearRowLabels();
        this.gridConflictDistances.ClearColLabels();

        int Col = 1;

        // Only lanes with at least one movement get a row; the lane number is both the label text
        // and the id that GetSrcID and GetDestID later map back to a grid position.
        foreach (Lane lane in DataRoot.JunctionGeometry.Lanes)
        {
            if (lane.GetMovements().GetCount() > 0)
            {
                this.gridConflictDistances.SetRowLabel(lane.LaneNum.ToString(), lane.LaneNum);
                Col++;
            }
        }

        int Row;
        {
            Row = 1;

            foreach (Lane lane in DataRoot.JunctionGeometry.Lanes)
            {
                if (lane.GetMovements().GetCount() > 0)
                {
                    this.gridConflictDistances.SetColLabel(lane.LaneNum.ToString(), lane.LaneNum);
                    Row++;
                }
            }
            // Row and Col are 1-based positions that count only lanes with movements; with lanes
            // 1, 2 and 3 where lane 2 has none, lane 3 sits at position 2.
            Col = 1;
            foreach (Lane dest in DataRoot.JunctionGeometry.Lanes)
            {
                if (dest.GetMovements().GetCount() > 0)
                {
                    Row = 1;
                    foreach (Lane src in DataRoot.JunctionGeometry.Lanes)
                    {
                        if (src.GetMovements().GetCount() > 0)
                        {
                            LaneConflict lp;

                            // The null-conditional makes missing conflict results act like a
                            // missing pair, and such cells stay empty after ClearData.
                            lp = DataRoot.GetConflictResults()?.GetLaneConflicts().GetForLanes(dest, src);
                            if (lp != null)
                            {
                                ConflictSummary ls;
                                ls = lp.GetSummary();
                                // The cell value is the minimum overlap from the pair's summary,
                                // narrowed to float.
                                this.gridConflictDistances.SetDistance(Col, Row, (float)ls.GetMinOverlap());
                            }

                            Row++;
                        }
                    }
                    Col++;
                }
            }
        }
    }

    // ***************************************************************
    private void UpadteLaneConflictsToHighlight()
    {
        _pairs.Clear();

        // A highlighted phase conflict takes precedence; the lane conflict definition is read only
        // when no phase conflict is set.
        if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
        {
            PhaseConflictKey key = DataRoot.HighlightedPhaseConflictDefinition.Value;
            PhaseConflict phaseConflict = DataRoot.GetPhaseResults().GetPhaseConflicts().Find(key);
            if (phaseConflict != null)
            {
                // Every first-lane and second-lane combination is tried, so 2 first lanes and 3
                // second lanes give up to 6 pairs; combinations without a lane conflict are
                // skipped, and a failed Find leaves the list empty.
                foreach (Lane i1 in phaseConflict.GetFirstLanes())
                {
                    foreach (Lane i2 in phaseConflict.GetSecondLanes())
                    {
                        LaneConflict lp = DataRoot.GetConflictResults().GetLaneConflicts().GetForLanes(i1, i2);
                        if (lp != null)
                        {
                            _pairs.Add(lp);
                        }
                    }
                }
            }
        }
        else if (DataRoot.HighlightedLaneConflictDefinition.HasValue)
        {   // lane pair
            ConflictLookup lookup = DataRoot.GetConflictResults().GetLaneConflicts();
            // The lookup takes the stopping lane first and the starting lane second.
            LaneConflict lp = lookup.GetForLanes(DataRoot.HighlightedLaneConflictDefinition.Value.StoppingLane, DataRoot.HighlightedLaneConflictDefinition.Value.StartingLane);
            if (lp != null)
            {
                _pairs.Add(lp);
            }
        }
    }

    private void UpdateCriticalLaneConflictDataForTextControls()
    {
        // An empty _pairs blanks all three labels, which also replaces the designer's placeholder
        // text.
        if (_pairs.Count > 0)
        {
            // A single critical summary is taken from all highlighted pairs by
            // LaneConflict.GetCriticalConflict.
            ConflictSummary LaneConficltPair = LaneConflict.GetCriticalConflict(_pairs);
            this.lblCriticalLaneConflictStoppingLaneDescription.Text = $"{LaneConficltPair.GetStoppingPair().GetFirstLane().LaneNum} -> {LaneConficltPair.GetStoppingPair().GetSecondLane().LaneNum}";
            this.lblCriticalLaneConflictStartingLaneDescription.Text = $"{LaneConficltPair.GetStartingPair().GetFirstLane().LaneNum} -> {LaneConficltPair.GetStartingPair().GetSecondLane().LaneNum}";
            // Two decimals each: a minimum overlap of 3.456 with R2 10.2 and R1 6.744 shows "3.46m
            // (10.20 - 6.74)".
            this.lblCriticalLaneConflictDistanceDescription.Text = $"{LaneConficltPair.GetMinOverlap():0.00}m ({LaneConficltPair.GetR2Distance():0.00} - {LaneConficltPair.GetR1Distance():0.00})";
        }
        else
        {
            this.lblCriticalLaneConflictStoppingLaneDescription.Text = string.Empty;
            this.lblCriticalLaneConflictStartingLaneDescription.Text = string.Empty;
            this.lblCriticalLaneConflictDistanceDescription.Text = string.Empty;
        }
    }

    // ***************************************************************
    // highlights the cells of the lane conflicts that are currently highlighted
    private void UpdateHighlightedLaneCellsTextGrid()
    {
        // Clearing first removes the highlights of pairs that are no longer selected.
        this.gridConflictDistances.ClearCells();

        this.gridConflictDistances.GetHighlighter().SetHighlightColor(HighlightStyle.Critical, Color.Pink);

        foreach (LaneConflict lp in _pairs)
        {
            // The stopping lane picks the row and the starting lane picks the column, each turned
            // from a lane number into a grid position.
            int row = this.gridConflictDistances.GetSrcID(lp.StoppingLane.LaneNum);
            int col = this.gridConflictDistances.GetDestID(lp.StartingLane.LaneNum);
            GridCell rc = new GridCell(row, col);
            this.gridConflictDistances.GetHighlighter().HighlightCell(rc, HighlightStyle.Critical);
        }
    }
    // ***************************************************************
    // the user clicked on a cell in the lane distance grid
    private void CellSelected(object sender, CellSelectionEventArgs e)
    {
        Logger.Log($"Row {e.GetRow()} Col {e.GetCol()}", LogSource.Current(), LogLevel.Information);
        // An invalid selection clears the hub's highlighted lane conflict and still broadcasts, so
        // listeners can drop their highlight.
        if (!e.IsValid())
        {
            this.DataRoot.ClearHighlightedLaneConflict();
            this.DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.ResultDataChanged()));
            return;
        }

        // Row and column values are looked up as lane numbers, which depends on the grid labels
        // using LaneNum as their id.
        Lane lane1 = DataRoot.JunctionGeometry.Lanes.FindByNum(e.GetRow());
        Lane lane2 = DataRoot.JunctionGeometry.Lanes.FindByNum(e.GetCol());
        DataRoot.HighlightedLaneConflictDefinition = new LaneConflictDefinition(lane1, lane2);

        // tell other forms about our change of lanes to highlight
        this.DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.ResultDataChanged()));
    }

    // ***************************************************************
    private void frmLaneConflictDistances_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        // If validation fails, Cancel is forced to false so the form still closes, but the hub's
        // highlight is then left in place.
        if (this.Validate())
        {
            this.DataRoot.ClearHighlightedLaneConflict();
        }
        else
        {
            e.Cancel = false;
        }
    }

    // ***************************************************************
    private void cmdClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLaneConflictDistances));
        this.gridConflictDistances = new SimpleGridCtl();
        this.label1 = new Label();
        this.groupBox1 = new GroupBox();
        this.groupBox2 = new GroupBox();
        this.label3 = new Label();
        this.lblCriticalLaneConflictDistanceDescription = new Label();
        this.label2 = new Label();
        this.lblCriticalLaneConflictStartingLaneDescription = new Label();
        this.lblCriticalLaneConflictStoppingLaneDescription = new Label();
        this.label4 = new Label();
        this.verticalLabel1 = new VerticalLabel();
        this.cmdClose = new Button();
        this.groupBox1.SuspendLayout();
        this.groupBox2.SuspendLayout();
        SuspendLayout();

        // 
        // gridConflictDistances
        // 
        this.gridConflictDistances.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
        | AnchorStyles.Right);
        this.gridConflictDistances.AutoScroll = true;
        this.gridConflictDistances.AutoScrollMinSize = new Size(60, 18);
        this.gridConflictDistances.BackColor = SystemColors.Window;
        this.gridConflictDistances.Color1 = Color.White;
        this.gridConflictDistances.CornerHeaderLabelFormat = "0.00";
        this.gridConflictDistances.DefaultColWidth = 60.0D;
        this.gridConflictDistances.DefaultRowHeight = 18.0D;
        this.gridConflictDistances.GridColor = Color.Gray;
        this.gridConflictDistances.HeaderColor = Color.LightGray;
        this.gridConflictDistances.ShowCornerHeaderLabel = false;
        this.gridConflictDistances.Location = new Point(55, 52);
        this.gridConflictDistances.Name = "gridConflictDistances";
        this.gridConflictDistances.SelectedCellOne = null;
        this.gridConflictDistances.ShowText = true;
        this.gridConflictDistances.Size = new Size(722, 206);
        this.gridConflictDistances.TabIndex = 1;
        this.gridConflictDistances.TextColor = Color.Black;
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
        this.label1.Location = new Point(181, 16);
        this.label1.Name = "label1";
        this.label1.Size = new Size(99, 16);
        this.label1.TabIndex = 0;
        this.label1.Text = "Starting Lane";
        // 
        // groupBox1
        // 
        this.groupBox1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) 
        | AnchorStyles.Right);
        this.groupBox1.Controls.Add(this.groupBox2);
        this.groupBox1.Controls.Add(this.label1);
        this.groupBox1.Controls.Add(this.verticalLabel1);
        this.groupBox1.Location = new Point(11, 12);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new Size(785, 363);
        this.groupBox1.TabIndex = 0;
        this.groupBox1.TabStop = false;
        // 
        // groupBox2
        // 
        this.groupBox2.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
        this.groupBox2.Controls.Add(this.label3);
        this.groupBox2.Controls.Add(this.lblCriticalLaneConflictDistanceDescription);
        this.groupBox2.Controls.Add(this.label2);
        this.groupBox2.Controls.Add(this.lblCriticalLaneConflictStartingLaneDescription);
        this.groupBox2.Controls.Add(this.lblCriticalLaneConflictStoppingLaneDescription);
        this.groupBox2.Controls.Add(this.label4);
        this.groupBox2.Location = new Point(14, 252);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.Size = new Size(300, 95);
        this.groupBox2.TabIndex = 2;
        this.groupBox2.TabStop = false;
        this.groupBox2.Text = "Critical Lane Conflict ";
        // 
        // label3
        // 
        this.label3.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
        this.label3.AutoSize = true;
        this.label3.Location = new Point(6, 44);
        this.label3.Name = "label3";
        this.label3.Size = new Size(70, 13);
        this.label3.TabIndex = 2;
        this.label3.Text = "Starting Lane";
        // 
        // lblCriticalLaneConflictDistanceDescription
        // 
        this.lblCriticalLaneConflictDistanceDescription.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
        this.lblCriticalLaneConflictDistanceDescription.AutoSize = true;
        this.lblCriticalLaneConflictDistanceDescription.Location = new Point(132, 67);
        this.lblCriticalLaneConflictDistanceDescription.Name = "lblCriticalLaneConflictDistanceDescription";
        this.lblCriticalLaneConflictDistanceDescription.Size = new Size(55, 13);
        this.lblCriticalLaneConflictDistanceDescription.TabIndex = 5;
        this.lblCriticalLaneConflictDistanceDescription.Text = "Initial Text";
        this.lblCriticalLaneConflictDistanceDescription.TextAlign = ContentAlignment.TopRight;
        // 
        // label2
        // 
        this.label2.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
        this.label2.AutoSize = true;
        this.label2.Location = new Point(6, 67);
        this.label2.Name = "label2";
        this.label2.Size = new Size(121, 13);
        this.label2.TabIndex = 4;
        this.label2.Text = "Critical Conflcit Distance";
        // 
        // lblCriticalLaneConflictStartingLaneDescription
        // 
        this.lblCriticalLaneConflictStartingLaneDescription.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
        this.lblCriticalLaneConflictStartingLaneDescription.AutoSize = true;
        this.lblCriticalLaneConflictStartingLaneDescription.Location = new Point(132, 44);
        this.lblCriticalLaneConflictStartingLaneDescription.Name = "lblCriticalLaneConflictStartingLaneDescription";
        this.lblCriticalLaneConflictStartingLaneDescription.Size = new Size(55, 13);
        this.lblCriticalLaneConflictStartingLaneDescription.TabIndex = 3;
        this.lblCriticalLaneConflictStartingLaneDescription.Text = "Initial Text";
        this.lblCriticalLaneConflictStartingLaneDescription.TextAlign = ContentAlignment.TopRight;
        // 
        // lblCriticalLaneConflictStoppingLaneDescription
        // 
        this.lblCriticalLaneConflictStoppingLaneDescription.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
        this.lblCriticalLaneConflictStoppingLaneDescription.AutoSize = true;
        this.lblCriticalLaneConflictStoppingLaneDescription.Location = new Point(132, 22);
        this.lblCriticalLaneConflictStoppingLaneDescription.Name = "lblCriticalLaneConflictStoppingLaneDescription";
        this.lblCriticalLaneConflictStoppingLaneDescription.Size = new Size(55, 13);
        this.lblCriticalLaneConflictStoppingLaneDescription.TabIndex = 1;
        this.lblCriticalLaneConflictStoppingLaneDescription.Text = "Initial Text";
        this.lblCriticalLaneConflictStoppingLaneDescription.TextAlign = ContentAlignment.TopRight;
        // 
        // label4
        // 
        this.label4.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
        this.label4.AutoSize = true;
        this.label4.Location = new Point(6, 22);
        this.label4.Name = "label4";
        this.label4.Size = new Size(76, 13);
        this.label4.TabIndex = 0;
        this.label4.Text = "Stopping Lane";
        // 
        // verticalLabel1
        // 
        this.verticalLabel1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
        this.verticalLabel1.Location = new Point(14, 98);
        this.verticalLabel1.Name = "verticalLabel1";
        this.verticalLabel1.Size = new Size(24, 132);
        this.verticalLabel1.TabIndex = 1;
        this.verticalLabel1.Text = "Terminating Lane";
        this.verticalLabel1.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cmdClose
        // 
        this.cmdClose.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
        this.cmdClose.Location = new Point(720, 381);
        this.cmdClose.Name = "cmdClose";
        this.cmdClose.Size = new Size(76, 26);
        this.cmdClose.TabIndex = 2;
        this.cmdClose.Text = "Close";
        this.cmdClose.UseVisualStyleBackColor = true;
        this.cmdClose.Click += (cmdClose_Click);
        // 
        // frmLaneConflictDistances
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(808, 418);
        this.Controls.Add(this.cmdClose);
        this.Controls.Add(this.gridConflictDistances);
        this.Controls.Add(this.groupBox1);
        this.Icon = (Icon)(resources.GetObject("$this.Icon"));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmLaneConflictDistances";
        this.Padding = new Padding(8);
        this.SizeGripStyle = SizeGripStyle.Show;
        this.Text = "Lane Conflict Distances";
        this.FormClosing += (frmLaneConflictDistances_FormClosing);
        this.Load += (frmLaneConflictDistances_Load);
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.groupBox2.ResumeLayout(false);
        this.groupBox2.PerformLayout();
        ResumeLayout(false);
    }
    #endregion

    // ***************************************************************
    // Clean up any resources being used.
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Detaching from the static event stops the hub from calling UpdateData on a disposed
            // form.
            DataHub.DataUpdated -= UpdateData;
            gridConflictDistances.CellSelected -= CellSelected;
        }

        if (disposing && _disposable != null)
        {
            _disposable.Dispose();
        }

        base.Dispose(disposing);
    }
}
