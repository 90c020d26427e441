/*
 * Shows a matrix of conflict distances in metres between traffic lanes that give way and
 * pedestrian crossings, and keeps it in step with the shared DataHub. Rows come from lanes with at
 * least one give-way entry, and there is one column for each pedestrian crossing. Each cell holds
 * the closest conflict distance that the lane calculator reports for that pair. Highlights are
 * stored in DataHub: a highlighted phase conflict or lane-to-crossing pair becomes a list of
 * conflicts whose cells are tinted pink, and whose smallest distance fills the critical-conflict
 * labels. Selecting a cell writes a new highlight back to the hub and calls its UpdateData, and
 * closing the form clears all highlights.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

public class frmLanePedCrossingConflictDistances : PinnableForm
{
	/// <summary>
	/// Style key under which the grid stores the pink tint for highlighted cells;
	/// InitHighlightedDistancesInGrid registers the colour before assigning this key to cells.
	/// </summary>
	internal enum HighlightStyle
	{
		CriticalDistance
	}

	/// <summary>
	/// Conflicts currently highlighted, rebuilt from the hub by InitHighlightedDistances and read
	/// by both the grid tinting and the critical-conflict labels, so it must be filled before
	/// either of them runs.
	/// </summary>
	private readonly List<LaneConflict2> _highlightedDistances;

	private IDisposable _disposable;

	private SimpleGridCtl gridConflictDistances;

	private GroupBox groupBox1;

	private VerticalLabel verticalLabel1;

	private Label label1;

	private Button cmdClose;

	private GroupBox groupBox2;

	private Label label3;

	private Label lblCriticalConflictDistanceDescription;

	private Label label2;

	private Label lblCriticalLanePedConflictStartingPedCrossingDescription;

	private Label lblCriticalLaneConflictStoppingLaneDescription;

	private Label label4;

	public frmLanePedCrossingConflictDistances()
	{
		InitializeComponent_1();
		// The event is static on DataHub, so Dispose must remove this handler or the hub keeps the
		// form alive and keeps calling UpdateData on it.
		DataHub.ConflictCalculationsFinished += UpdateData;
		// Grid selections drive the highlight kept in the hub, through CellSelected.
		gridConflictDistances.CellSelected += CellSelected;
		_highlightedDistances = new List<LaneConflict2>();
	}

	private void frmLanePedCrossingConflictDistances_Load(object sender, EventArgs e)
	{
		// The grid is filled before the highlight steps because they find rows and columns through
		// the headers built here; highlights are computed only when the hub reports valid
		// conflicts.
		UpdateConflictDistancesInGrid();
		if (DataRoot.HaveValidConflicts)
		{
			InitHighlightedDistances();
			InitHighlightedDistancesInGrid();
			InitCriticalDataDescriptions();
		}
		gridConflictDistances.Invalidate();
	}

	public DataHub DataRoot => AppState.DataRoot;

	public override string FormName => "LanePedCrossingConflictDistancesForm";

	public void UpdateData(object sender, DataUpdateEventArgs e)
	{
		// With no valid conflicts only the cells are cleared; the row and column headers stay
		// until the next full rebuild.
		if (!DataRoot.HaveValidConflicts)
		{
			gridConflictDistances.ClearCells();
			gridConflictDistances.Invalidate();
		}
		else if (e.Are_Results_Undefined() || e.Results_Were_Defined())
		{
			Logger.Log(string.Format("---Start frmLanePedCrossingConflictDistances.UpdateData after ConflictCalculationsFinished - {0} Results:{1}", e.CalculationsStrategyApplied(), DataRoot.HaveValidConflicts), LogSource.Current(), Logger.LogLevel.Verbose, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\ResultsForms\\frmLanePedCrossingConflictDistances.cs", "UpdateData", 65);
			// Same sequence as Load: headers and values first, then the highlight list, then its
			// cell styles and labels, and a single Invalidate to repaint.
			UpdateConflictDistancesInGrid();
			InitHighlightedDistances();
			InitHighlightedDistancesInGrid();
			InitCriticalDataDescriptions();
			gridConflictDistances.Invalidate();
			Logger.Log(string.Format("---End frmLanePedCrossingConflictDistances.UpdateData after ConflictCalculationsFinished - {0} Results:{1}", e.CalculationsStrategyApplied(), DataRoot.HaveValidConflicts), LogSource.Current(), Logger.LogLevel.Verbose, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\ResultsForms\\frmLanePedCrossingConflictDistances.cs", "UpdateData", 74);
		}
	}

	/// <summary>
	/// Rebuilds headers and values from scratch with 1-based indexes. Row n is the n-th lane, in
	/// JunctionGeometry order, whose WillingToGiveWay list is non-empty, and column m is the m-th
	/// pedestrian crossing. Each header carries its lane or crossing number as a tag, which
	/// GetRowFromLane and GetColFromPedCrossingNum use later. Example: for lanes 1, 2 and 3 where
	/// only 2 and 3 give way, rows 1 and 2 are headed '2' and '3'.
	/// </summary>
	public void UpdateConflictDistancesInGrid()
	{
		gridConflictDistances.ClearCells();
		gridConflictDistances.ClearColumnHeaders();
		gridConflictDistances.ClearRowHeaders();
		int num = 1;
		foreach (Lane lane in DataRoot.JunctionGeometry.Lanes)
		{
			if (lane.WillingToGiveWay().Count() > 0)
			{
				SimpleGridCtl simpleGridCtl = gridConflictDistances;
				int num2 = lane.LaneNum;
				simpleGridCtl.AddRowHeader(num2.ToString(), lane.LaneNum);
				num++;
			}
		}
		int num3 = 1;
		foreach (PedCrossing pedCrossing in DataRoot.JunctionGeometry.PedCrossings)
		{
			SimpleGridCtl simpleGridCtl2 = gridConflictDistances;
			int num2 = pedCrossing.PedCrossingNum;
			simpleGridCtl2.AddColHeader(num2.ToString(), pedCrossing.PedCrossingNum);
			num3++;
		}
		// The value pass must skip exactly the lanes the header pass skipped, or values land in
		// the wrong rows.
		num = 1;
		foreach (Lane lane2 in DataRoot.JunctionGeometry.Lanes)
		{
			if (lane2.WillingToGiveWay().Count() > 0)
			{
				num3 = 1;
				foreach (PedCrossing pedCrossing2 in DataRoot.JunctionGeometry.PedCrossings)
				{
					// The null-conditional calls leave the cell empty when the hub has no safe
					// data or no conflict for this pair, and the ClearCells call above means no
					// stale value remains.
					LaneConflict2 laneToPedConflictDistance = DataRoot.GetSafeData()?.LaneCalculator()?.GetConflict(lane2, pedCrossing2);
					if (laneToPedConflictDistance != null)
					{
						// Only the closest of the pair's conflict distances is shown, converted to
						// metres and narrowed to float for the grid.
						ConflictDistanceResult conflictDistance = laneToPedConflictDistance.ClosestConflictDistance();
						gridConflictDistances.SetValue(num, num3, (float)conflictDistance.InMetres());
					}
					num3++;
				}
				num++;
			}
		}
	}

	/// <summary>
	/// A phase highlight takes precedence over a lane-to-crossing highlight. For a phase conflict,
	/// every lane of it is paired with every pedestrian crossing of it, so 2 lanes and 3 crossings
	/// give up to 6 entries; pairs without a conflict are skipped.
	/// </summary>
	private void InitHighlightedDistances()
	{
		_highlightedDistances.Clear();
		if (DataRoot.HighlightedPhaseConflictDefinition.HasValue)
		{
			PhaseConflictKey value = DataRoot.HighlightedPhaseConflictDefinition.Value;
			PhaseConflict phaseConflict = DataRoot.GetData().PhaseCalculator().GetPhaseConflict(value);
			if (phaseConflict != null)
			{
				foreach (Lane item in phaseConflict.Lanes())
				{
					foreach (PedCrossing item2 in phaseConflict.PedCrossings())
					{
						LaneConflict2 laneToPedConflictDistance = DataRoot.GetSafeData().LaneCalculator().GetConflict(item, item2);
						if (laneToPedConflictDistance != null)
						{
							_highlightedDistances.Add(laneToPedConflictDistance);
						}
					}
				}
			}
		}
		else
		{
			// When no lane-to-crossing highlight is set, both arguments passed to GetConflict are
			// null; only a non-null result is added, so the list can stay empty.
			LaneConflictIndex laneConflictIndex = DataRoot.GetSafeData().LaneCalculator();
			LaneToPedCrossingKey? highlightedLaneToPedCrossingConflictDefinition = DataRoot.HighlightedLaneToPedCrossingConflictDefinition;
			Lane stoppingLane = (highlightedLaneToPedCrossingConflictDefinition.HasValue ? highlightedLaneToPedCrossingConflictDefinition.GetValueOrDefault().StoppingLane : null);
			highlightedLaneToPedCrossingConflictDefinition = DataRoot.HighlightedLaneToPedCrossingConflictDefinition;
			LaneConflict2 laneToPedConflictDistance2 = laneConflictIndex.GetConflict(stoppingLane, highlightedLaneToPedCrossingConflictDefinition.HasValue ? highlightedLaneToPedCrossingConflictDefinition.GetValueOrDefault().StartingPedCrossing : null);
			if (laneToPedConflictDistance2 != null)
			{
				_highlightedDistances.Add(laneToPedConflictDistance2);
			}
		}
	}

	/// <summary>
	/// Earlier highlights are cleared first, so cells from a previous selection lose their tint.
	/// Each conflict's cell is found from its stopping lane number and starting crossing number,
	/// through the header tags set in UpdateConflictDistancesInGrid.
	/// </summary>
	private void InitHighlightedDistancesInGrid()
	{
		gridConflictDistances.ClearAllHighlightedSquares();
		gridConflictDistances.GetCellAttributes().SetStyleColor(HighlightStyle.CriticalDistance, Color.Pink);
		foreach (LaneConflict2 highlightedDistance in _highlightedDistances)
		{
			int row = gridConflictDistances.GetRowFromLane(highlightedDistance.StoppingLane.LaneNum);
			int col = gridConflictDistances.GetColFromPedCrossingNum(highlightedDistance.StartingPedCrossing.PedCrossingNum);
			GridCell position = new GridCell(row, col);
			gridConflictDistances.GetCellAttributes().SetCellStyle(position, HighlightStyle.CriticalDistance);
		}
	}

	/// <summary>
	/// The labels describe the single smallest distance among the highlighted conflicts; an empty
	/// list blanks them instead, so SmallestDistance is only called with at least one entry.
	/// </summary>
	private void InitCriticalDataDescriptions()
	{
		if (_highlightedDistances.Count > 0)
		{
			ConflictDistanceResult conflictDistance = LaneConflict2.SmallestDistance(_highlightedDistances);
			// Shown as the stopping lane, then the give-way lane, e.g. '4 -> 7'.
			lblCriticalLaneConflictStoppingLaneDescription.Text = $"{conflictDistance.Lanes().StoppingLane().LaneNum} -> {conflictDistance.Lanes().GivewayLane().LaneNum}";
			lblCriticalLanePedConflictStartingPedCrossingDescription.Text = $"{conflictDistance.StartingPedCrossing.PedCrossingNum}";
			// Two decimals and a unit suffix, e.g. 3.456 becomes '3.46m'.
			lblCriticalConflictDistanceDescription.Text = $"{conflictDistance.InMetres():0.00}m";
		}
		else
		{
			lblCriticalLaneConflictStoppingLaneDescription.Text = "";
			lblCriticalLanePedConflictStartingPedCrossingDescription.Text = "";
			lblCriticalConflictDistanceDescription.Text = "";
		}
	}

	/// <summary>
	/// Selecting a cell replaces any highlight in the hub with this lane-to-crossing pair; a
	/// cleared selection removes every highlight.
	/// </summary>
	private void CellSelected(object sender, CellSelectionEventArgs e)
	{
		Logger.Log($"Row {e.Row()} Col {e.Col()}", LogSource.Current(), Logger.LogLevel.Detail, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\ResultsForms\\frmLanePedCrossingConflictDistances.cs", "CellSelected", 192);
		if (e.HasSelection())
		{
			// The row is mapped back to its lane by counting only lanes with give-way entries, as
			// the row headers were built; the column is passed straight to GetItem as an index.
			Lane lane = null;
			int num = 1;
			foreach (Lane lane2 in DataRoot.JunctionGeometry.Lanes)
			{
				if (lane2.WillingToGiveWay().Count() > 0)
				{
					if (num == e.Row())
					{
						lane = lane2;
						break;
					}
					num++;
				}
			}
			PedCrossing pedCrossing = DataRoot.JunctionGeometry.PedCrossings.GetItem(e.Col());
			DataRoot.HighlightedLaneToPedCrossingConflictDefinition = new LaneToPedCrossingKey(lane, pedCrossing);
			// The other two highlight kinds are nulled because a phase highlight takes precedence
			// in InitHighlightedDistances and would otherwise hide this selection.
			DataRoot.HighlightedLaneConflictDefinition = null;
			DataRoot.HighlightedPhaseConflictDefinition = null;
			DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.DefaultUpdate()));
		}
		else
		{
			ClearHighlightedConflicts();
		}
	}

	/// <summary>
	/// Clears all three highlight kinds together and notifies the hub, so that views listening to
	/// it can drop their highlights.
	/// </summary>
	public void ClearHighlightedConflicts()
	{
		DataRoot.HighlightedLaneToPedCrossingConflictDefinition = null;
		DataRoot.HighlightedPhaseConflictDefinition = null;
		DataRoot.HighlightedLaneConflictDefinition = null;
		DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.DefaultUpdate()));
	}

	private void cmdClose_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void frmLanePedCrossingConflictDistances_FormClosing(object sender, FormClosingEventArgs e)
	{
		// Highlights set from this form are cleared on close so they do not outlive it.
		ClearHighlightedConflicts();
		// A failed validation does not stop the form from closing.
		if (!this.Validate())
		{
			e.Cancel = false;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			// Removing the handlers from the static hub event and the grid event stops callbacks
			// into a disposed form.
			DataHub.ConflictCalculationsFinished -= UpdateData;
			gridConflictDistances.CellSelected -= CellSelected;
		}
		if (disposing && _disposable != null)
		{
			_disposable.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout. The grid and its axis captions sit in groupBox1, which stretches with the
	/// form, while the critical-conflict labels in groupBox2 stay anchored to its bottom-left
	/// corner.
	/// </summary>
	private void InitializeComponent_1()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(frmLanePedCrossingConflictDistances));
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.label3 = new System.Windows.Forms.Label();
		this.lblCriticalConflictDistanceDescription = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.lblCriticalLanePedConflictStartingPedCrossingDescription = new System.Windows.Forms.Label();
		this.lblCriticalLaneConflictStoppingLaneDescription = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.verticalLabel1 = new VerticalLabel();
		this.label1 = new System.Windows.Forms.Label();
		this.gridConflictDistances = new SimpleGridCtl();
		this.cmdClose = new System.Windows.Forms.Button();
		this.groupBox1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		base.SuspendLayout();
		this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.groupBox1.Controls.Add(this.groupBox2);
		this.groupBox1.Controls.Add(this.verticalLabel1);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.gridConflictDistances);
		this.groupBox1.Location = new System.Drawing.Point(13, 4);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(320, 415);
		this.groupBox1.TabIndex = 0;
		this.groupBox1.TabStop = false;
		this.groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.groupBox2.Controls.Add(this.label3);
		this.groupBox2.Controls.Add(this.lblCriticalConflictDistanceDescription);
		this.groupBox2.Controls.Add(this.label2);
		this.groupBox2.Controls.Add(this.lblCriticalLanePedConflictStartingPedCrossingDescription);
		this.groupBox2.Controls.Add(this.lblCriticalLaneConflictStoppingLaneDescription);
		this.groupBox2.Controls.Add(this.label4);
		this.groupBox2.Location = new System.Drawing.Point(10, 307);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new System.Drawing.Size(243, 95);
		this.groupBox2.TabIndex = 3;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "Critical Lane/Pedestrian Crossing Conflict ";
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(6, 44);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(108, 13);
		this.label3.TabIndex = 2;
		this.label3.Text = "Starting Ped Crossing";
		this.lblCriticalConflictDistanceDescription.AutoSize = true;
		this.lblCriticalConflictDistanceDescription.Location = new System.Drawing.Point(132, 67);
		this.lblCriticalConflictDistanceDescription.Name = "lblCriticalConflictDistanceDescription";
		this.lblCriticalConflictDistanceDescription.Size = new System.Drawing.Size(55, 13);
		this.lblCriticalConflictDistanceDescription.TabIndex = 5;
		this.lblCriticalConflictDistanceDescription.Text = "Initial Text";
		this.lblCriticalConflictDistanceDescription.TextAlign = System.Drawing.ContentAlignment.TopRight;
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(6, 67);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(121, 13);
		this.label2.TabIndex = 4;
		this.label2.Text = "Critical Conflcit Distance";
		this.lblCriticalLanePedConflictStartingPedCrossingDescription.AutoSize = true;
		this.lblCriticalLanePedConflictStartingPedCrossingDescription.Location = new System.Drawing.Point(132, 44);
		this.lblCriticalLanePedConflictStartingPedCrossingDescription.Name = "lblCriticalLanePedConflictStartingPedCrossingDescription";
		this.lblCriticalLanePedConflictStartingPedCrossingDescription.Size = new System.Drawing.Size(55, 13);
		this.lblCriticalLanePedConflictStartingPedCrossingDescription.TabIndex = 3;
		this.lblCriticalLanePedConflictStartingPedCrossingDescription.Text = "Initial Text";
		this.lblCriticalLanePedConflictStartingPedCrossingDescription.TextAlign = System.Drawing.ContentAlignment.TopRight;
		this.lblCriticalLaneConflictStoppingLaneDescription.AutoSize = true;
		this.lblCriticalLaneConflictStoppingLaneDescription.Location = new System.Drawing.Point(132, 22);
		this.lblCriticalLaneConflictStoppingLaneDescription.Name = "lblCriticalLaneConflictStoppingLaneDescription";
		this.lblCriticalLaneConflictStoppingLaneDescription.Size = new System.Drawing.Size(55, 13);
		this.lblCriticalLaneConflictStoppingLaneDescription.TabIndex = 1;
		this.lblCriticalLaneConflictStoppingLaneDescription.Text = "Initial Text";
		this.lblCriticalLaneConflictStoppingLaneDescription.TextAlign = System.Drawing.ContentAlignment.TopRight;
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(6, 22);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(76, 13);
		this.label4.TabIndex = 0;
		this.label4.Text = "Stopping Lane";
		this.verticalLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.verticalLabel1.Location = new System.Drawing.Point(10, 76);
		this.verticalLabel1.Name = "verticalLabel1";
		this.verticalLabel1.Size = new System.Drawing.Size(24, 159);
		this.verticalLabel1.TabIndex = 1;
		this.verticalLabel1.Text = "Terminating Traffic Lane";
		this.verticalLabel1.TextAlignment = System.Drawing.ContentAlignment.MiddleRight;
		this.label1.AutoSize = true;
		this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.label1.Location = new System.Drawing.Point(103, 17);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(167, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Starting Pedestrian Crossing";
		this.gridConflictDistances.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.gridConflictDistances.AutoScroll = true;
		this.gridConflictDistances.AutoScrollMinSize = new System.Drawing.Size(60, 18);
		this.gridConflictDistances.BackColor = System.Drawing.SystemColors.Window;
		this.gridConflictDistances.SetCellBackColor(Color.White);
		// Values are read-only and shown with two decimals; selection stays enabled because it is
		// what raises CellSelected.
		this.gridConflictDistances.SetNumberFormat("0.00");
		this.gridConflictDistances.SetColumnWidth(60.0);
		this.gridConflictDistances.SetRowHeight(18.0);
		this.gridConflictDistances.GridLineColor = Color.Gray;
		this.gridConflictDistances.SetHeaderBackColor(Color.LightGray);
		this.gridConflictDistances.SetEditable(false);
		this.gridConflictDistances.Location = new System.Drawing.Point(33, 36);
		this.gridConflictDistances.Name = "gridConflictDistances";
		this.gridConflictDistances.SetSelectedCell(null);
		this.gridConflictDistances.SetAllowSelection(true);
		this.gridConflictDistances.Size = new System.Drawing.Size(273, 265);
		this.gridConflictDistances.TabIndex = 2;
		this.gridConflictDistances.SetTextColor(Color.Black);
		this.cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdClose.Location = new System.Drawing.Point(258, 437);
		this.cmdClose.Name = "cmdClose";
		this.cmdClose.Size = new System.Drawing.Size(75, 23);
		this.cmdClose.TabIndex = 1;
		this.cmdClose.Text = "Close";
		this.cmdClose.UseVisualStyleBackColor = true;
		this.cmdClose.Click += new System.EventHandler(cmdClose_Click);
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(345, 472);
		base.Controls.Add(this.cmdClose);
		base.Controls.Add(this.groupBox1);
		base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.MinimumSize = new System.Drawing.Size(332, 370);
		base.Name = "frmLanePedCrossingConflictDistances";
		base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.Text = "Traffic/Pedestrian Conflict Distances Matrix";
		// The Load handler wired here does the first fill of the grid.
		base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(frmLanePedCrossingConflictDistances_FormClosing);
		base.Load += new System.EventHandler(frmLanePedCrossingConflictDistances_Load);
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		base.ResumeLayout(false);
	}
}
