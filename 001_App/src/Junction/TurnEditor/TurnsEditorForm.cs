/*
 * Edits one signal lane and the turns that leave it. For the lane it covers the number, width,
 * full green and arrow controlling phases and the advanced stop line. For each turn it covers the
 * movement index, intergreen policy, upstream arrow flag and the lengths of the start and end
 * handles of its Bezier spline. The lane and turn are read from the model selection on Load, and
 * again in UpdateData whenever ConflictAnalyzer reports changed results. Each control edit runs
 * Validating, which checks or clamps the value and sets the error text, and then Validated, which
 * writes to the model, records an undo checkpoint and calls DataRoot.UpdateData with this form as
 * sender. The updating flag and the temporarily detached handlers keep refills from writing values
 * back into the model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AdvancedStopLine;
using App.Events2;
using App.Input.Selection;
using App.Input.Turns;
using App.Logging.Engine;
using App.Routing;
using Controllers;
using Geometry.Vectors;
using Geometry9;
using Host;
using JunctionLanes;
using MdiPinning;
using quickGreen.JunctionModelGeometry.TrafficGeometry;
using Resources3;
using Selection;
using Signals3;
using Splines;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurningMovements;
using TurnPaths;

namespace Junction.TurnEditor
{
	/// <summary>
	/// The model is reached through DataRoot on each access, so the form itself holds only the
	/// selected lane and turn, the grid columns and the updating flag.
	/// </summary>
	public class TurnsEditorForm : PinnableMdiForm
	{
		/// <summary>
		/// Lane shown by the lane controls; when null they are emptied and disabled by ClearLane,
		/// and every Validating and Validated handler returns at once.
		/// </summary>
		private SignalLane selectedLane;

		/// <summary>
		/// Turn shown by the grid selection and the shape sliders; UpdateData replaces it when it
		/// does not start from selectedLane.
		/// </summary>
		private TurnPath selectedTurnPath;

		/// <summary>
		/// The grid columns are built in code by CreateTurnColumns, not in InitializeComponent;
		/// their Index values locate the cells in each row and choose the branch CellValueChanged
		/// takes.
		/// </summary>
		private DataGridViewColumn colTurnNumber;

		private DataGridViewColumn colToLane;

		private DataGridViewColumn colMovement;

		private DataGridViewColumn colConflictThreshold;

		private DataGridViewColumn colUpstreamArrow;

		/// <summary>
		/// True while the form fills its controls from the model. Load and RefreshLane set it, and
		/// RefreshLane always clears it when it finishes, whatever its value was before.
		/// </summary>
		private bool updating;

		/// <summary>
		/// Owns the ErrorProvider and is disposed in Dispose.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Shows a validation message next to a control; setting an empty string removes it.
		/// </summary>
		private ErrorProvider errorProvider;

		private Button btnClose;

		private GroupBox grpLane;

		private NumericUpDown nudLaneWidth;

		private ComboBox cboFullGreenPhase;

		private Label lblFullGreenPhase;

		private GroupBox grpTurns;

		private GroupBox grpTurnShape;

		private Label lblEnd;

		private Label lblStart;

		private TrackBar trkEndLength;

		private TrackBar trkStartLength;

		private Label lblLaneWidth;

		private Label lblLaneNumber;

		private ComboBox cboArrowPhase;

		private Label lblArrowPhase;

		private Button btnClearArrowPhase;

		private Button btnClearFullGreenPhase;

		private Label lblAdvancedStopline;

		private CheckBox chkAdvancedStopline;

		private NumericUpDown nudStoplineLength;

		private DataGridView dgvTurnsFromLane;

		private ComboBox cboLaneNumber;

		private Button btnSelectApproach;

		private Label lblEndLengthValue;

		private Label lblStartLengthValue;

		/// <summary>
		/// The controls are created before the handler is subscribed, so a results change never
		/// reaches UpdateData before the fields it uses exist.
		/// </summary>
		public TurnsEditorForm()
		{
			this.InitializeComponent();
			// Removed again in FormClosing.
			ConflictAnalyzer.AddResultsChangedHandler(new EventHandler<FlagEventArgs>(this.UpdateData));
		}

		/// <summary>
		/// The stored root is cast on every read, so an AppSettingsStore root of another type
		/// throws InvalidCastException in any handler that uses this property.
		/// </summary>
		public ConflictAnalyzer DataRoot
		{
			get
			{
				return (ConflictAnalyzer)AppSettingsStore.DataRoot;
			}
		}

		/// <summary>
		/// Title supplied to the pinnable MDI base, read from the resource strings.
		/// </summary>
		public override string FormName
		{
			get
			{
				return ResourceStrings.xhw(54524);
			}
		}

		/// <summary>
		/// Reads the current lane and turn from the model selection. A lane selected directly wins;
		/// otherwise the lane is taken from the selected turn.
		/// </summary>
		private void TurnsEditorForm_Load(object sender, EventArgs e)
		{
			// The updating flag keeps the Validating and Validated handlers from writing control
			// values back into the model while the form fills its controls.
			this.updating = true;
			// Focus may leave a control whose validation failed, so one invalid field does not
			// lock the user inside it.
			this.AutoValidate = AutoValidate.EnableAllowFocusChange;
			// EditOnKeystroke starts a cell edit as soon as a key is typed in the current cell.
			this.dgvTurnsFromLane.EditMode = DataGridViewEditMode.EditOnKeystroke;
			// The lane comes from the current node of the one SelectionGesture in the selection;
			// the null-conditional call leaves the lane null when there is no current node.
			SelectionGesture laneGesture = ((SelectionSet)this.DataRoot.SelectedItems).GetSingle<SelectionGesture>();
			this.selectedLane = (laneGesture != null) ? laneGesture.CurrentNode()?.GetLane() : null;
			// The turn is taken the same way from a TurnGesture, and is null when either the
			// gesture or its current node is missing.
			TurnGesture turnGesture = ((SelectionSet)this.DataRoot.SelectedItems).GetSingle<TurnGesture>();
			TurningMovementItem turnItem = (turnGesture != null) ? turnGesture.CurrentNode() : null;
			this.selectedTurnPath = (turnItem != null) ? turnItem.GetTurningMovement() : null;
			if (this.selectedLane == null)
			{
				this.selectedLane = this.selectedTurnPath?.GetFromLane();
			}
			// Columns must exist before PopulateTurns adds rows, because each row's cells are
			// addressed by column Index. This is the only call, so the columns are created once
			// for the form.
			this.CreateTurnColumns();
			// Both phase lists are filled before RefreshLane, so that the SelectedItem assignments
			// there find the lane's phases among the items.
			this.PopulateFullGreenPhases();
			this.PopulateArrowPhases();
			if (this.selectedLane != null)
			{
				this.PopulateLaneNumbers();
				// True forces the turn rows to be rebuilt, since the grid is still empty at this
				// point.
				this.RefreshLane(true);
				// RefreshLane clears the flag when it finishes, so it is set again before
				// selecting the row and showing the geometry.
				this.updating = true;
				this.SelectCurrentTurnRow();
				this.RefreshTurnGeometry();
			}
			else
			{
				// With no lane from either source every lane control and the turn grid start
				// disabled.
				this.ClearLane();
			}
			this.updating = false;
		}

		/// <summary>
		/// Handles model updates from other views. Updates this form raised itself are ignored,
		/// because it has already refreshed and would otherwise rebuild its controls in response to
		/// its own edits.
		/// </summary>
		public void UpdateData(object sender, FlagEventArgs e)
		{
			if (sender == this)
			{
				return;
			}
			// The previous lane and turn decide, at the end, whether the grid selection and the
			// sliders must follow the model.
			SignalLane previousLane = this.selectedLane;
			TurnPath previousTurnPath = this.selectedTurnPath;
			// The first gesture of each type is used, so a selection that holds several gestures
			// still yields a single lane and turn.
			SelectionGesture laneGesture = ((SelectionSet)this.DataRoot.SelectedItems).GetFirstOfType<SelectionGesture>();
			AdvancedStopLineLayer laneLayer = (laneGesture != null) ? laneGesture.CurrentNode() : null;
			this.selectedLane = (laneLayer != null) ? laneLayer.GetLane() : null;
			TurnGesture turnGesture = ((SelectionSet)this.DataRoot.SelectedItems).GetFirstOfType<TurnGesture>();
			TurningMovementItem turnItem = (turnGesture != null) ? turnGesture.CurrentNode() : null;
			this.selectedTurnPath = (turnItem != null) ? turnItem.GetTurningMovement() : null;
			if (this.selectedLane == null)
			{
				this.selectedLane = this.selectedTurnPath?.GetFromLane();
			}
			// A selected turn that does not start from the selected lane is replaced by the lane's
			// first turn, or by none when the lane has no turns.
			if (this.selectedTurnPath == null || this.selectedTurnPath.GetFromLane() != this.selectedLane)
			{
				this.selectedTurnPath = (this.selectedLane != null) ? this.selectedLane.GetSensors().FirstOrDefault<TurnPath>() : null;
			}
			// Phase lists are only rebuilt when flag sixteen is set, which the phase edits in this
			// form also send.
			if (e.HasFlagSixteen())
			{
				this.PopulateFullGreenPhases();
				this.PopulateArrowPhases();
			}
			if (this.selectedLane == null)
			{
				this.ClearLane();
				return;
			}
			// True when another lane is now selected, which rebuilds the rows; false keeps the
			// rows when the turn count still matches the grid.
			this.RefreshLane(this.selectedLane != previousLane);
			// The lane list is filled again after every outside update, so its entries follow the
			// current lanes of the junction.
			this.PopulateLaneNumbers();
			// When neither the lane nor the turn changed, the grid selection and sliders are left
			// as they are so an edit in progress is not disturbed.
			if (this.selectedLane == previousLane && this.selectedTurnPath == previousTurnPath)
			{
				return;
			}
			// Reached when the lane or the turn changed; the grid row and the sliders are moved to
			// the new turn.
			this.SelectCurrentTurnRow();
			this.RefreshTurnGeometry();
		}

		/// <summary>
		/// Selects the grid row whose tag is the current turn; rows are matched by reference, not
		/// by turn number.
		/// </summary>
		private void SelectCurrentTurnRow()
		{
			// With no turn there is no row to pick, so any highlighted row is cleared.
			if (this.selectedTurnPath == null)
			{
				this.dgvTurnsFromLane.ClearSelection();
				return;
			}
			// When no row carries the turn, the current selection is left as it is.
			foreach (DataGridViewRow row in this.dgvTurnsFromLane.Rows)
			{
				if (row.Tag == (object)this.selectedTurnPath)
				{
					// MultiSelect is off, so selecting this row deselects any other row.
					row.Selected = true;
					return;
				}
			}
		}

		/// <summary>
		/// Copies the lane's values into the lane controls. laneChanged forces the turn grid to be
		/// rebuilt even if the turn count is unchanged.
		/// </summary>
		private void RefreshLane(bool laneChanged)
		{
			// Set because the assignments below raise SelectedIndexChanged and ValueChanged, whose
			// Validate calls would otherwise run the Validated handlers and write the same values
			// back with new undo steps.
			this.updating = true;
			// SelectedItem only takes effect when this lane is among the items that
			// PopulateLaneNumbers added.
			this.cboLaneNumber.SelectedItem = this.selectedLane;
			this.cboLaneNumber.Enabled = true;
			this.nudLaneWidth.Text = this.selectedLane.LaneWidth.ToString(ResourceStrings.xhw(59334));
			this.nudLaneWidth.Enabled = true;
			this.btnSelectApproach.Enabled = true;
			this.cboFullGreenPhase.SelectedItem = this.selectedLane.FullGreenControllingPhase;
			this.cboFullGreenPhase.Enabled = true;
			// An arrow phase is only offered when the lane has a full green phase; without one the
			// arrow box is cleared and disabled.
			if (this.selectedLane.FullGreenControllingPhase == null)
			{
				this.cboArrowPhase.SelectedItem = null;
				this.cboArrowPhase.Enabled = false;
			}
			else
			{
				this.cboArrowPhase.SelectedItem = this.selectedLane.ArrowControllingPhase;
				this.cboArrowPhase.Enabled = true;
			}
			this.nudStoplineLength.Text = this.selectedLane.AdvancedCycleStoplineLength.ToString(ResourceStrings.xhw(59334));
			// The length box is editable only while the lane has an advanced stop line, matching
			// the check box below.
			this.nudStoplineLength.Enabled = this.selectedLane.HasAdvancedCycleStopline;
			this.chkAdvancedStopline.Checked = this.selectedLane.HasAdvancedCycleStopline;
			this.chkAdvancedStopline.Enabled = true;
			// When the same lane is shown and the turn count matches the grid, only the geometry
			// is refreshed so the grid keeps its rows, current cell and any edit in progress;
			// otherwise the rows are rebuilt or cleared.
			if (!laneChanged && this.selectedLane.GetSensors().ConnectionCount() == this.dgvTurnsFromLane.RowCount)
			{
				this.RefreshTurnGeometry();
			}
			else if (this.selectedLane.GetSensors().ConnectionCount() <= 0)
			{
				this.ClearTurns();
			}
			else
			{
				this.PopulateTurns();
			}
			// Cleared unconditionally, so a caller that needs the flag for longer must set it
			// again, as Load does.
			this.updating = false;
		}

		private void PopulateLaneNumbers()
		{
			// Without a lane there is nothing to select, so every lane control is emptied instead.
			if (this.selectedLane == null)
			{
				this.ClearLane();
				return;
			}
			// The items are the lane objects themselves; DisplayMember names the property the box
			// shows for each one.
			this.cboLaneNumber.Items.Clear();
			this.cboLaneNumber.DisplayMember = ResourceStrings.xhw(73774);
			// Stays -1 when the selected lane is not among the junction's lanes, which leaves the
			// box with no selection and empty text.
			int selectedIndex = -1;
			// All lanes of the junction are listed, so picking another entry asks for the selected
			// lane to move to that entry's lane number.
			foreach (SignalLane lane in (LaneCollection)((SignalController)this.DataRoot.JunctionGeometry).Lanes)
			{
				int index = this.cboLaneNumber.Items.Add(lane);
				if (lane == this.selectedLane)
				{
					selectedIndex = index;
				}
			}
			this.cboLaneNumber.SelectedIndex = selectedIndex;
			if (selectedIndex == -1)
			{
				this.cboLaneNumber.Text = "";
			}
		}

		private void PopulateFullGreenPhases()
		{
			this.cboFullGreenPhase.Items.Clear();
			this.cboFullGreenPhase.DisplayMember = ResourceStrings.xhw(73792);
			int selectedIndex = -1;
			// The phases are listed in the controller's own order.
			foreach (SignalPhase phase in ((PhaseController)this.DataRoot.Controller).Phases)
			{
				// Only non-pedestrian phases that are not arrow phases are listed here;
				// PopulateArrowPhases lists the non-pedestrian arrow phases, so no phase appears
				// in both boxes.
				if (!phase.IsNotPedestrian() || phase.IsArrowPhase())
				{
					continue;
				}
				int index = this.cboFullGreenPhase.Items.Add(phase);
				// With no lane, currentPhase is null and no entry matches, so the box ends with no
				// selection and empty text.
				SignalPhase currentPhase = (this.selectedLane != null) ? this.selectedLane.FullGreenControllingPhase : null;
				if (phase == currentPhase)
				{
					selectedIndex = index;
				}
			}
			this.cboFullGreenPhase.SelectedIndex = selectedIndex;
			if (selectedIndex == -1)
			{
				this.cboFullGreenPhase.Text = "";
			}
		}

		private void PopulateArrowPhases()
		{
			this.cboArrowPhase.Items.Clear();
			this.cboArrowPhase.DisplayMember = ResourceStrings.xhw(73792);
			int selectedIndex = -1;
			foreach (SignalPhase phase in ((PhaseController)this.DataRoot.Controller).Phases)
			{
				// Same filter as the full green list with the arrow test inverted, so a
				// non-pedestrian phase lands in exactly one of the two boxes.
				if (!phase.IsNotPedestrian() || !phase.IsArrowPhase())
				{
					continue;
				}
				int index = this.cboArrowPhase.Items.Add(phase);
				// The match is by reference against the lane's arrow phase, so a null arrow phase
				// leaves the index at -1.
				SignalPhase currentPhase = (this.selectedLane != null) ? this.selectedLane.ArrowControllingPhase : null;
				if (phase == currentPhase)
				{
					selectedIndex = index;
				}
			}
			this.cboArrowPhase.SelectedIndex = selectedIndex;
			if (selectedIndex == -1)
			{
				this.cboArrowPhase.Text = "";
			}
		}

		/// <summary>
		/// Empties and disables every lane control when no lane is selected.
		/// </summary>
		private void ClearLane()
		{
			// Used when nothing is selected. Both clear buttons are disabled here along with the
			// boxes they act on.
			this.cboLaneNumber.Text = "";
			this.cboLaneNumber.Enabled = false;
			this.nudLaneWidth.Text = "";
			this.nudLaneWidth.Enabled = false;
			this.btnSelectApproach.Enabled = false;
			this.cboFullGreenPhase.SelectedItem = null;
			this.cboFullGreenPhase.Enabled = false;
			this.btnClearFullGreenPhase.Enabled = false;
			this.cboArrowPhase.SelectedItem = null;
			this.cboArrowPhase.Enabled = false;
			this.btnClearArrowPhase.Enabled = false;
			this.nudStoplineLength.Text = "";
			this.nudStoplineLength.Enabled = false;
			this.chkAdvancedStopline.Enabled = false;
			this.chkAdvancedStopline.Checked = false;
			// Clearing the turns also disables the grid and resets both sliders with their
			// handlers detached.
			this.ClearTurns();
		}

		private void CreateTurnColumns()
		{
			// The columns are plain DataGridViewColumn objects with no cell template, so each row
			// built in PopulateTurns supplies its own cells, in this same column order.
			this.colTurnNumber = new DataGridViewColumn();
			this.colTurnNumber.HeaderText = ResourceStrings.xhw(73818);
			this.colTurnNumber.HeaderCell.ToolTipText = ResourceStrings.xhw(73818);
			this.colTurnNumber.Width = 40;
			this.colTurnNumber.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.colTurnNumber.Resizable = DataGridViewTriState.True;
			// Turn number and destination lane are read-only; only the movement, threshold and
			// upstream arrow cells can be edited, and only those three are committed at once by
			// CurrentCellDirtyStateChanged.
			this.colTurnNumber.ReadOnly = true;
			this.dgvTurnsFromLane.Columns.Add(this.colTurnNumber);
			this.colToLane = new DataGridViewColumn();
			this.colToLane.HeaderText = ResourceStrings.xhw(73830);
			this.colToLane.HeaderCell.ToolTipText = ResourceStrings.xhw(73830);
			this.colToLane.Width = 40;
			this.colToLane.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.colToLane.Resizable = DataGridViewTriState.True;
			this.colToLane.ReadOnly = true;
			this.dgvTurnsFromLane.Columns.Add(this.colToLane);
			this.colMovement = new DataGridViewColumn();
			this.colMovement.HeaderText = ResourceStrings.xhw(68358);
			this.colMovement.HeaderCell.ToolTipText = ResourceStrings.xhw(73848);
			this.colMovement.Width = 83;
			this.colMovement.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.colMovement.Resizable = DataGridViewTriState.True;
			this.dgvTurnsFromLane.Columns.Add(this.colMovement);
			this.colConflictThreshold = new DataGridViewColumn();
			this.colConflictThreshold.HeaderText = ResourceStrings.xhw(74144);
			this.colConflictThreshold.HeaderCell.ToolTipText = ResourceStrings.xhw(74268);
			this.colConflictThreshold.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			// Fill makes the two check box columns share whatever width is left after the fixed
			// 40, 40 and 83 pixel columns.
			this.colConflictThreshold.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colConflictThreshold.Resizable = DataGridViewTriState.True;
			this.dgvTurnsFromLane.Columns.Add(this.colConflictThreshold);
			this.colUpstreamArrow = new DataGridViewColumn();
			this.colUpstreamArrow.HeaderText = ResourceStrings.xhw(74584);
			this.colUpstreamArrow.HeaderCell.ToolTipText = ResourceStrings.xhw(74736);
			this.colUpstreamArrow.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.colUpstreamArrow.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colUpstreamArrow.Resizable = DataGridViewTriState.True;
			this.dgvTurnsFromLane.Columns.Add(this.colUpstreamArrow);
		}

		private void PopulateTurns()
		{
			// The grid is only filled for a lane; callers clear it through ClearTurns when there
			// is none.
			if (this.selectedLane == null)
			{
				return;
			}
			// Selection events are detached while rows are rebuilt, so clearing and refilling the
			// grid does not change the model selection or treat the first row as a user pick; the
			// handler is attached again at the end.
			this.dgvTurnsFromLane.SelectionChanged -= this.dgvTurnsFromLane_SelectionChanged;
			// ClearTurns disables the grid, so it is enabled again before the rows are added.
			this.dgvTurnsFromLane.Enabled = true;
			this.dgvTurnsFromLane.Rows.Clear();
			int selectedRow = -1;
			int rowIndex = 0;
			// Rows follow the order of the lane's GetSensors, and each row's Tag holds its
			// TurnPath for the handlers to read back.
			foreach (TurnPath turnPath in this.selectedLane.GetSensors())
			{
				DataGridViewRow row = new DataGridViewRow
				{
					Tag = turnPath
				};
				row.Cells.Add(new DataGridViewTextBoxCell());
				row.Cells.Add(new DataGridViewTextBoxCell());
				row.Cells.Add(new DataGridViewComboBoxCell());
				row.Cells.Add(new DataGridViewCheckBoxCell());
				row.Cells.Add(new DataGridViewCheckBoxCell());
				// The turn number shown is the row's position counted from 1, not a value stored
				// on the turn.
				row.Cells[this.colTurnNumber.Index].Value = rowIndex + 1;
				row.Cells[this.colTurnNumber.Index].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				// The destination lane is shown by its lane number, so a renumbered lane only
				// shows its new number after the rows are rebuilt.
				row.Cells[this.colToLane.Index].Value = turnPath.GetToLane().LaneNum;
				row.Cells[this.colToLane.Index].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				((DataGridViewComboBoxCell)row.Cells[this.colMovement.Index]).DataSource = new string[]
				{
					ResourceStrings.xhw(75018),
					ResourceStrings.xhw(75044),
					ResourceStrings.xhw(75050),
					ResourceStrings.xhw(75056),
					ResourceStrings.xhw(75062),
					ResourceStrings.xhw(69212),
					ResourceStrings.xhw(75068),
					ResourceStrings.xhw(75074),
					ResourceStrings.xhw(58500),
					ResourceStrings.xhw(75080)
				};
				// A turn that is not a turning movement shows the first list entry; the cell value
				// must match one of the list strings exactly, and the CellValueChanged handler
				// maps that entry back to index 0.
				row.Cells[this.colMovement.Index].Value = turnPath.IsTurningMovement ? turnPath.GetMovementIndex().ToString() : ResourceStrings.xhw(75018);
				row.Cells[this.colMovement.Index].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				row.Cells[this.colConflictThreshold.Index].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				// The check box is ticked only for the threshold-based intergreen policy; unticked
				// maps back to the policy that always applies the adjustment.
				row.Cells[this.colConflictThreshold.Index].Value = turnPath.TurningMovementIntergreenAdjustmentPolicy == eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold;
				row.Cells[this.colUpstreamArrow.Index].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				// The cell value is a bool, which is what CellValueChanged unboxes.
				row.Cells[this.colUpstreamArrow.Index].Value = turnPath.IsTurnPathControlledByUpstreamLaneArrowPhase;
				this.dgvTurnsFromLane.Rows.Add(row);
				if (turnPath == this.selectedTurnPath)
				{
					selectedRow = rowIndex;
				}
				rowIndex++;
			}
			// The row stays unselected when the selected turn does not start from this lane.
			if (selectedRow >= 0)
			{
				this.dgvTurnsFromLane.Rows[selectedRow].Selected = true;
			}
			// The sliders are brought in line before the handler is attached again, so they show
			// selectedTurnPath even when no row matched it.
			this.RefreshTurnGeometry();
			this.dgvTurnsFromLane.SelectionChanged += this.dgvTurnsFromLane_SelectionChanged;
		}

		/// <summary>
		/// With no turns the grid is disabled and the shape sliders are cleared.
		/// </summary>
		private void ClearTurns()
		{
			// Clearing the rows with SelectionChanged attached may run the selection handler,
			// which only clears the sliders when no row is left.
			this.dgvTurnsFromLane.Rows.Clear();
			this.dgvTurnsFromLane.Enabled = false;
			this.ClearTurnGeometry();
		}

		private void RefreshTurnGeometry()
		{
			// A spline whose last index is 1 or less is treated as having no editable handles, and
			// the sliders are cleared instead.
			if (this.selectedTurnPath == null || ((BezierSpline)this.selectedTurnPath.GetTurnGeometry()).GetLastIndex() <= 1)
			{
				this.ClearTurnGeometry();
				return;
			}
			// Both reads of the geometry are cast to BezierSpline, so a turn with another geometry
			// type throws InvalidCastException here.
			BezierSpline spline = (BezierSpline)this.selectedTurnPath.GetTurnGeometry();
			this.trkStartLength.Enabled = true;
			// The handler is detached while the slider is positioned from the model, so showing a
			// turn does not write the same length back, create an undo step or raise a model
			// update.
			this.trkStartLength.ValueChanged -= this.trkStartLength_ValueChanged;
			// The slider works in thousandths, so a handle length of 2.5 becomes a slider value of
			// 2500; the slider maximum of 100000 caps a displayed length at 100.0.
			this.trkStartLength.Value = Math.Min((int)(1000.0 * spline.StartDirection.Length()), this.trkStartLength.Maximum);
			this.trkStartLength.ValueChanged += this.trkStartLength_ValueChanged;
			this.trkEndLength.Enabled = true;
			this.trkEndLength.ValueChanged -= this.trkEndLength_ValueChanged;
			this.trkEndLength.Value = Math.Min((int)(1000.0 * spline.EndDirection.Length()), this.trkEndLength.Maximum);
			this.trkEndLength.ValueChanged += this.trkEndLength_ValueChanged;
			// The labels show the length without the slider cap. For example, a start handle of
			// 150.0 puts the slider at its maximum of 100000 while the label still shows 150.
			this.lblStartLengthValue.Text = spline.StartDirection.Length().ToString(ResourceStrings.xhw(59334));
			this.lblEndLengthValue.Text = spline.EndDirection.Length().ToString(ResourceStrings.xhw(59334));
		}

		/// <summary>
		/// Sliders are reset to zero with their handlers detached so clearing does not write a
		/// length into any spline.
		/// </summary>
		private void ClearTurnGeometry()
		{
			this.trkStartLength.Enabled = false;
			this.trkStartLength.ValueChanged -= this.trkStartLength_ValueChanged;
			this.trkStartLength.Value = 0;
			this.trkStartLength.ValueChanged += this.trkStartLength_ValueChanged;
			this.trkEndLength.Enabled = false;
			this.trkEndLength.ValueChanged -= this.trkEndLength_ValueChanged;
			this.trkEndLength.Value = 0;
			this.trkEndLength.ValueChanged += this.trkEndLength_ValueChanged;
			this.lblStartLengthValue.Text = ResourceStrings.xhw(59334);
			this.lblEndLengthValue.Text = ResourceStrings.xhw(59334);
		}

		private void cboLaneNumber_Validating(object sender, CancelEventArgs e)
		{
			// Skipped while the form fills itself or has no lane, so values set in code never
			// raise an error.
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			// With no item picked the number is -1, which fails the range check below.
			int laneNumber = (this.cboLaneNumber.SelectedItem != null) ? ((SignalLane)this.cboLaneNumber.SelectedItem).LaneNum : -1;
			// Lane numbers are valid from 1 up to the junction's lane count.
			if (laneNumber > 0 && laneNumber <= ((LaneCollection)((SignalController)this.DataRoot.JunctionGeometry).Lanes).GetLaneCount())
			{
				this.errorProvider.SetError(this.cboLaneNumber, "");
				return;
			}
			this.errorProvider.SetError(this.cboLaneNumber, ResourceStrings.xhw(75086));
			// Cancelling keeps the focus in the box until a valid lane number is chosen.
			e.Cancel = true;
		}

		private void cboLaneNumber_Validated(object sender, EventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			// The number is read before the move, for the equality test and the undo text.
			int oldNumber = this.selectedLane.LaneNum;
			int newNumber;
			if (this.cboLaneNumber.SelectedItem != null)
			{
				newNumber = ((SignalLane)this.cboLaneNumber.SelectedItem).LaneNum;
			}
			else
			{
				newNumber = -1;
			}
			if (newNumber == oldNumber)
			{
				return;
			}
			((LaneCollection)this.selectedLane.GetController()).MoveLane(this.selectedLane, newNumber);
			this.PopulateLaneNumbers();
			this.RefreshLane(false);
			// The checkpoint is taken after the model has changed, with the old and new numbers in
			// its text.
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(75132), oldNumber, newNumber));
			// Flag sixteen is included so other views also rebuild phase and lane lists after the
			// renumbering.
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagSixteen() | FlagEventArgs.GetFlagFour()));
		}

		private void nudLaneWidth_Validating(object sender, CancelEventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			// Worked case: typing 5 sets the box to 4.5 and cancels, typing 2 sets it to 2.5 and
			// cancels, and 2.5 or 4.5 themselves pass because both limits are inclusive.
			double width = (double)this.nudLaneWidth.Value;
			// Lane widths are held between 2.5 and 4.5; an out-of-range value is set to the
			// nearest limit and focus change is cancelled so the error stays visible.
			if (width < 2.5)
			{
				this.errorProvider.SetError(this.nudLaneWidth, ResourceStrings.xhw(75188));
				this.nudLaneWidth.Value = 2.5m;
				e.Cancel = true;
				return;
			}
			if (width > 4.5)
			{
				this.errorProvider.SetError(this.nudLaneWidth, ResourceStrings.xhw(75244));
				this.nudLaneWidth.Value = 4.5m;
				e.Cancel = true;
				return;
			}
			this.errorProvider.SetError(this.nudLaneWidth, "");
		}

		private void nudLaneWidth_Validated(object sender, EventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			double oldWidth = this.selectedLane.LaneWidth;
			// The decimal value is compared as a double with the lane's width, so only an exact
			// difference counts as a change.
			double newWidth = (double)this.nudLaneWidth.Value;
			// Only a real change creates an undo step and a model update.
			if (newWidth == oldWidth)
			{
				return;
			}
			// The lane is changed before the checkpoint is taken and the update is sent.
			this.selectedLane.LaneWidth = newWidth;
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(75300), oldWidth, newWidth));
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		/// <summary>
		/// Focusing the box on wheel scrolling makes the change validate through the focus-based
		/// Validating and Validated events.
		/// </summary>
		private void cboLaneNumber_MouseWheel(object sender, MouseEventArgs e)
		{
			// Each wheel handler focuses its own box, so the Validate call raised by the new
			// selection checks that box.
			this.cboLaneNumber.Focus();
		}

		private void cboArrowPhase_MouseWheel(object sender, MouseEventArgs e)
		{
			this.cboArrowPhase.Focus();
		}

		private void cboFullGreenPhase_MouseWheel(object sender, MouseEventArgs e)
		{
			this.cboFullGreenPhase.Focus();
		}

		private void cboFullGreenPhase_Validating(object sender, CancelEventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			// A picked list entry is always valid here, because the list holds only full green
			// candidates.
			if (this.cboFullGreenPhase.SelectedIndex != -1)
			{
				this.errorProvider.SetError(this.cboFullGreenPhase, "");
				return;
			}
			// An empty entry is accepted and means no full green phase.
			if (this.cboFullGreenPhase.Text.Trim().Length == 0)
			{
				this.errorProvider.SetError(this.cboFullGreenPhase, "");
				return;
			}
			SignalPhase phase;
			// Typed text is accepted when it names a phase that is a full green phase.
			if (((StopCollection)((PhaseController)this.DataRoot.Controller).Phases).TryGetStopByKey(this.cboFullGreenPhase.Text, out phase) && phase.IsFullGreen())
			{
				this.errorProvider.SetError(this.cboFullGreenPhase, "");
				return;
			}
			this.errorProvider.SetError(this.cboFullGreenPhase, ResourceStrings.xhw(75376));
			e.Cancel = true;
		}

		private void cboFullGreenPhase_Validated(object sender, EventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			SignalPhase oldPhase = this.selectedLane.FullGreenControllingPhase;
			SignalPhase newPhase = null;
			// A picked entry is used directly; otherwise the typed text is looked up as a phase
			// key.
			if (this.cboFullGreenPhase.SelectedItem != null)
			{
				newPhase = (SignalPhase)this.cboFullGreenPhase.SelectedItem;
			}
			else
			{
				SignalPhase typedPhase;
				if (((StopCollection)((PhaseController)this.DataRoot.Controller).Phases).TryGetStopByKey(this.cboFullGreenPhase.Text, out typedPhase) && typedPhase.IsFullGreen())
				{
					newPhase = typedPhase;
					// Selecting the typed phase makes the box show the matching list entry.
					this.cboFullGreenPhase.SelectedItem = newPhase;
				}
			}
			if (newPhase == oldPhase)
			{
				return;
			}
			// Removing the full green phase also removes the arrow phase, because an arrow phase
			// is only kept while a full green phase is set.
			SignalPhase arrowPhase = (newPhase == null) ? null : this.selectedLane.ArrowControllingPhase;
			// RefreshLane follows, so the arrow box is enabled or disabled to suit the new full
			// green phase.
			this.selectedLane.SetControllingPhase(newPhase, arrowPhase);
			this.RefreshLane(false);
			// The undo text is joined from resource parts and the old and new phase letters, with
			// the xhw(75558) text put where a phase is null.
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Concat(new string[]
			{
				ResourceStrings.xhw(75470),
				oldPhase?.PhaseLetter ?? ResourceStrings.xhw(75558),
				ResourceStrings.xhw(37064),
				newPhase?.PhaseLetter ?? ResourceStrings.xhw(75558),
				ResourceStrings.xhw(10780)
			}));
			// Flag sixteen makes other views rebuild their phase lists; this form ignores the
			// update because it is the sender.
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagSixteen() | FlagEventArgs.GetFlagFour()));
		}

		private void cboArrowPhase_Validating(object sender, CancelEventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			// Two paths: text typed without a list pick, and a picked entry. In both, an arrow
			// phase is only accepted while the lane has a full green phase.
			if (this.cboArrowPhase.SelectedIndex == -1)
			{
				if (this.cboArrowPhase.Text.Trim().Length == 0)
				{
					this.errorProvider.SetError(this.cboArrowPhase, "");
					return;
				}
				SignalPhase phase;
				// Typed text must name an arrow phase; it is also rejected while the lane has no
				// full green phase.
				if (!((StopCollection)((PhaseController)this.DataRoot.Controller).Phases).TryGetStopByKey(this.cboArrowPhase.Text, out phase) || !phase.IsArrowPhase())
				{
					this.errorProvider.SetError(this.cboArrowPhase, ResourceStrings.xhw(75690));
					e.Cancel = true;
					return;
				}
				if (this.selectedLane.FullGreenControllingPhase != null)
				{
					this.errorProvider.SetError(this.cboArrowPhase, "");
					return;
				}
				this.errorProvider.SetError(this.cboArrowPhase, ResourceStrings.xhw(75570));
				e.Cancel = true;
				return;
			}
			// A picked entry needs no arrow check, because the list holds only arrow phases.
			if (this.selectedLane.FullGreenControllingPhase == null)
			{
				this.errorProvider.SetError(this.cboArrowPhase, ResourceStrings.xhw(75570));
				e.Cancel = true;
				return;
			}
			this.errorProvider.SetError(this.cboArrowPhase, "");
		}

		private void cboArrowPhase_Validated(object sender, EventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			SignalPhase oldPhase = this.selectedLane.ArrowControllingPhase;
			SignalPhase newPhase = null;
			// A picked entry is used directly; otherwise the typed text is looked up as a phase
			// key and accepted only for an arrow phase.
			if (this.cboArrowPhase.SelectedItem != null)
			{
				newPhase = (SignalPhase)this.cboArrowPhase.SelectedItem;
			}
			else
			{
				SignalPhase typedPhase;
				if (((StopCollection)((PhaseController)this.DataRoot.Controller).Phases).TryGetStopByKey(this.cboArrowPhase.Text, out typedPhase) && typedPhase.IsArrowPhase())
				{
					newPhase = typedPhase;
					this.cboArrowPhase.SelectedItem = newPhase;
				}
			}
			// The comparison uses the lane's current value; oldPhase is kept only for the undo
			// text.
			if (this.selectedLane.ArrowControllingPhase == newPhase)
			{
				return;
			}
			// The full green phase is passed back unchanged, so only the arrow phase changes.
			this.selectedLane.SetControllingPhase(this.selectedLane.FullGreenControllingPhase, newPhase);
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Concat(new string[]
			{
				ResourceStrings.xhw(75774),
				oldPhase?.PhaseLetter ?? ResourceStrings.xhw(75558),
				ResourceStrings.xhw(37064),
				newPhase?.PhaseLetter ?? ResourceStrings.xhw(75558),
				ResourceStrings.xhw(10780)
			}));
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagSixteen() | FlagEventArgs.GetFlagFour()));
		}

		private void nudStoplineLength_Validating(object sender, CancelEventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			double length = (double)this.nudStoplineLength.Value;
			// The box allows values down to -1, so a negative value can reach this check; it is
			// set to zero and focus stays in the box.
			if (length < 0.0)
			{
				this.errorProvider.SetError(this.nudStoplineLength, ResourceStrings.xhw(75852));
				this.nudStoplineLength.Value = decimal.Zero;
				e.Cancel = true;
				return;
			}
			// The advanced stop line length may not exceed the lane's nominal stop line length; a
			// larger value is replaced with that nominal length.
			if (length > this.selectedLane.GetNominalStoplineLength())
			{
				this.errorProvider.SetError(this.nudStoplineLength, string.Format(ResourceStrings.xhw(75926), this.selectedLane.GetNominalStoplineLength()));
				this.nudStoplineLength.Value = (decimal)this.selectedLane.GetNominalStoplineLength();
				// Unlike the negative case, focus may leave after the length has been reduced to
				// the nominal length.
				e.Cancel = false;
				return;
			}
			this.errorProvider.SetError(this.nudStoplineLength, "");
		}

		private void nudStoplineLength_Validated(object sender, EventArgs e)
		{
			if (this.updating || this.selectedLane == null)
			{
				return;
			}
			double oldLength = this.selectedLane.AdvancedCycleStoplineLength;
			double newLength = (double)this.nudStoplineLength.Value;
			// The same limits are applied again before writing. For example, with a nominal length
			// of 3.0, a value of 4.2 is stored as 3.0 and a value of -0.5 is stored as 0.
			if (newLength < 0.0)
			{
				newLength = 0.0;
			}
			if (newLength > this.selectedLane.GetNominalStoplineLength())
			{
				newLength = this.selectedLane.GetNominalStoplineLength();
			}
			if (newLength == oldLength)
			{
				return;
			}
			// A length of zero turns the advanced stop line off and any positive length turns it
			// on, so the check box follows the length.
			this.selectedLane.HasAdvancedCycleStopline = newLength > 0.0;
			this.selectedLane.AdvancedCycleStoplineLength = newLength;
			// The undo text holds the lane number and the old and new lengths.
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(76060), this.selectedLane.LaneNum, oldLength, newLength));
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		/// <summary>
		/// Return moves focus to the next control, which triggers validation of the value just
		/// typed.
		/// </summary>
		private void cboLaneNumber_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// The arguments move forward, to tab stops only, into nested controls, and wrap
				// round at the end.
				this.SelectNextControl(this.cboLaneNumber, true, true, true, true);
			}
		}

		private void nudLaneWidth_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.SelectNextControl(this.nudLaneWidth, true, true, true, true);
			}
		}

		private void cboFullGreenPhase_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.SelectNextControl(this.cboFullGreenPhase, true, true, true, true);
			}
		}

		private void cboArrowPhase_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.SelectNextControl(this.cboArrowPhase, true, true, true, true);
			}
		}

		private void nudStoplineLength_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this.SelectNextControl(this.nudStoplineLength, true, true, true, true);
			}
		}

		/// <summary>
		/// Selecting the whole text lets a typed value replace the old one.
		/// </summary>
		private void nudLaneWidth_Enter(object sender, EventArgs e)
		{
			// Select(0, length) highlights the whole text in the box.
			this.nudLaneWidth.Select(0, this.nudLaneWidth.Text.Length);
		}

		private void nudStoplineLength_Enter(object sender, EventArgs e)
		{
			this.nudStoplineLength.Select(0, this.nudStoplineLength.Text.Length);
		}

		/// <summary>
		/// Selection and value changes validate at once so the model updates without waiting for
		/// focus to leave the control.
		/// </summary>
		private void cboLaneNumber_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Validate runs the pending Validating and Validated handlers at once, which is where
			// the model is written; while updating is set those handlers return straight away.
			this.Validate();
		}

		private void nudLaneWidth_ValueChanged(object sender, EventArgs e)
		{
			this.Validate();
		}

		private void cboFullGreenPhase_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.Validate();
		}

		private void cboArrowPhase_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.Validate();
		}

		private void nudStoplineLength_ValueChanged(object sender, EventArgs e)
		{
			this.Validate();
		}

		/// <summary>
		/// Clearing the box and validating stores no full green phase, which also clears the arrow
		/// phase.
		/// </summary>
		private void btnClearFullGreenPhase_Click(object sender, EventArgs e)
		{
			// Resetting the index raises SelectedIndexChanged and a Validate call; the empty text
			// then makes Validating accept the box as having no phase.
			this.cboFullGreenPhase.SelectedIndex = -1;
			this.cboFullGreenPhase.Text = "";
			// Focusing the box first makes it the control that the Validate call below checks.
			this.cboFullGreenPhase.Focus();
			this.Validate();
		}

		private void btnClearArrowPhase_Click(object sender, EventArgs e)
		{
			this.cboArrowPhase.SelectedIndex = -1;
			this.cboArrowPhase.Text = "";
			this.cboArrowPhase.Focus();
			this.Validate();
		}

		/// <summary>
		/// Toggling the stop line changes the model directly without an undo step.
		/// </summary>
		private void chkAdvancedStopline_CheckedChanged(object sender, EventArgs e)
		{
			// This handler does not test the updating flag, so the Checked assignment in
			// RefreshLane also runs it whenever the value actually changes.
			if (this.selectedLane == null)
			{
				return;
			}
			this.selectedLane.HasAdvancedCycleStopline = this.chkAdvancedStopline.Checked;
			// The length box follows the check box, as it does in RefreshLane.
			this.nudStoplineLength.Enabled = this.chkAdvancedStopline.Checked;
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		private void trkStartLength_ValueChanged(object sender, EventArgs e)
		{
			// The slider is only enabled with a turn shown, but the handler still returns early
			// without one.
			if (this.selectedTurnPath == null)
			{
				return;
			}
			// The old length is read before the change, for the undo text.
			BezierSpline spline = (BezierSpline)this.selectedTurnPath.GetTurnGeometry();
			double oldLength = spline.StartDirection.Length();
			Vector2D direction = spline.StartDirection;
			// Slider value 2500 gives a handle length of 2.5; a value of 0 is raised to 0.001 so
			// the direction vector is never scaled to zero length.
			double newLength = this.trkStartLength.Value / 1000d;
			if (newLength < 0.001)
			{
				newLength = 0.001;
			}
			Vector2D newDirection = direction.Scale(newLength);
			Vector2D currentDirection = spline.StartDirection;
			// Changes below 1e-12 are ignored, so the write-back from RefreshTurnGeometry and
			// repeated identical slider values produce no model change or update.
			if (Vector2D.AlmostEquals(in currentDirection, in newDirection, 1e-12))
			{
				return;
			}
			spline.StartDirection = newDirection;
			// While the left button is held the slider is being dragged, so no undo step is made
			// per tick; the MouseUp handler records one step for the whole drag. Keyboard and
			// wheel changes record their own step here.
			if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.None)
			{
				AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(76222), new object[]
				{
					this.selectedTurnPath.GetFromLane().LaneNum,
					this.selectedTurnPath.GetToLane().LaneNum,
					oldLength,
					newLength
				}));
			}
			// RefreshLane is called with false so the grid keeps its rows and only the geometry
			// display is brought back in line with the spline.
			this.RefreshLane(false);
			// Each change sends flag four; the end of a mouse drag sends flag one from MouseUp.
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		private void trkEndLength_ValueChanged(object sender, EventArgs e)
		{
			// Same steps as the start slider, applied to the spline's end direction and with its
			// own undo text.
			if (this.selectedTurnPath == null)
			{
				return;
			}
			BezierSpline spline = (BezierSpline)this.selectedTurnPath.GetTurnGeometry();
			double oldLength = spline.EndDirection.Length();
			Vector2D direction = spline.EndDirection;
			// A slider value of 0 gives 0.0, which is raised to 0.001; 12345 gives 12.345.
			double newLength = this.trkEndLength.Value / 1000d;
			if (newLength < 0.001)
			{
				newLength = 0.001;
			}
			Vector2D newDirection = direction.Scale(newLength);
			Vector2D currentDirection = spline.EndDirection;
			if (Vector2D.AlmostEquals(in currentDirection, in newDirection, 1e-12))
			{
				return;
			}
			spline.EndDirection = newDirection;
			if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.None)
			{
				AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(76384), new object[]
				{
					this.selectedTurnPath.GetFromLane().LaneNum,
					this.selectedTurnPath.GetToLane().LaneNum,
					oldLength,
					newLength
				}));
			}
			this.RefreshLane(false);
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		/// <summary>
		/// Records the single undo step for a mouse drag and sends a model update with flag one
		/// once the drag ends.
		/// </summary>
		private void trkStartLength_MouseUp(object sender, MouseEventArgs e)
		{
			// There is no comparison with an earlier length here; every MouseUp with a turn shown
			// records a checkpoint and sends an update.
			if (this.selectedTurnPath == null)
			{
				return;
			}
			double length = ((BezierSpline)this.selectedTurnPath.GetTurnGeometry()).StartDirection.Length();
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(76542), this.selectedTurnPath.GetFromLane().LaneNum, this.selectedTurnPath.GetToLane().LaneNum, length));
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagOne()));
		}

		private void trkEndLength_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.selectedTurnPath == null)
			{
				return;
			}
			double length = ((BezierSpline)this.selectedTurnPath.GetTurnGeometry()).EndDirection.Length();
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(76686), this.selectedTurnPath.GetFromLane().LaneNum, this.selectedTurnPath.GetToLane().LaneNum, length));
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagOne()));
		}

		private void dgvTurnsFromLane_SelectionChanged(object sender, EventArgs e)
		{
			// The log call only records the event; the selection logic follows it.
			Logger.Log(ResourceStrings.xhw(76826), jr.CategoryAppender.GetInfoSettings(), Logger.LogLevel.Detail, ResourceStrings.xhw(76876), ResourceStrings.xhw(77042), 955);
			// No selected row occurs when the grid is emptied or its selection is removed; the
			// sliders are cleared but the model selection is kept.
			if (this.dgvTurnsFromLane.SelectedRows.Count == 0)
			{
				this.ClearTurnGeometry();
				return;
			}
			// MultiSelect is off, so at most one row is selected and row zero is the chosen turn.
			TurnPath turnPath = (TurnPath)this.dgvTurnsFromLane.SelectedRows[0].Tag;
			// Reselecting the turn already shown does nothing, which also stops loops when the
			// model selection drives the grid.
			if (this.selectedTurnPath == turnPath)
			{
				return;
			}
			((SelectionSet)this.DataRoot.SelectedItems).Clear();
			((SelectionSet)this.DataRoot.SelectedItems).AddItem(((TurningMovementItem)turnPath.GetLaneDisplay()).GetChildren());
			// The turn is stored after the model selection has changed, and the update names this
			// form as sender, so this form's UpdateData ignores it.
			this.selectedTurnPath = turnPath;
			this.RefreshTurnGeometry();
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
		}

		private void dgvTurnsFromLane_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Each of the three editable columns has its own branch; changes reported for a row
			// index below zero are ignored.
			if (e.ColumnIndex == this.colMovement.Index)
			{
				if (e.RowIndex < 0)
				{
					return;
				}
				DataGridViewRow row = this.dgvTurnsFromLane.Rows[e.RowIndex];
				TurnPath turnPath = (TurnPath)row.Tag;
				// The index is read before any change, for the undo text.
				int oldIndex = turnPath.GetMovementIndex();
				// The as cast gives null for a value that is not a string, and that case is
				// skipped.
				string text = row.Cells[this.colMovement.Index].Value as string;
				if (text == null)
				{
					return;
				}
				// Any entry other than the first list entry is parsed as a whole number, so every
				// other string in the movement list must be a plain integer.
				int newIndex = (text == ResourceStrings.xhw(75018)) ? 0 : int.Parse(text);
				if (newIndex == turnPath.GetMovementIndex())
				{
					return;
				}
				turnPath.SetMovementIndex(newIndex);
				AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(77112), new object[]
				{
					turnPath.GetFromLane().LaneNum,
					turnPath.GetToLane().LaneNum,
					oldIndex,
					newIndex
				}));
				this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo() | FlagEventArgs.GetFlagFour()));
				return;
			}
			if (e.ColumnIndex == this.colConflictThreshold.Index)
			{
				if (e.RowIndex < 0)
				{
					return;
				}
				DataGridViewRow row = this.dgvTurnsFromLane.Rows[e.RowIndex];
				TurnPath turnPath = (TurnPath)row.Tag;
				eTurningMovementIntergreenAdjustmentPolicy oldPolicy = turnPath.TurningMovementIntergreenAdjustmentPolicy;
				// The cell value is unboxed as a bool, so it must hold a bool, as PopulateTurns
				// sets it.
				eTurningMovementIntergreenAdjustmentPolicy newPolicy = (bool)row.Cells[this.colConflictThreshold.Index].Value
					? eTurningMovementIntergreenAdjustmentPolicy.OnlyApplyIntergreenAdjustmentIfConflictDistanceExceedsThreshold
					: eTurningMovementIntergreenAdjustmentPolicy.AlwaysApplyIntergreenAdjustment;
				if (newPolicy == turnPath.TurningMovementIntergreenAdjustmentPolicy)
				{
					return;
				}
				turnPath.TurningMovementIntergreenAdjustmentPolicy = newPolicy;
				AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(77294), new object[]
				{
					turnPath.GetFromLane().LaneNum,
					turnPath.GetToLane().LaneNum,
					oldPolicy,
					newPolicy
				}));
				this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo() | FlagEventArgs.GetFlagFour()));
				return;
			}
			if (e.ColumnIndex == this.colUpstreamArrow.Index)
			{
				if (e.RowIndex < 0)
				{
					return;
				}
				DataGridViewRow row = this.dgvTurnsFromLane.Rows[e.RowIndex];
				TurnPath turnPath = (TurnPath)row.Tag;
				bool oldValue = turnPath.IsTurnPathControlledByUpstreamLaneArrowPhase;
				// The new flag is read from the cell as a bool and compared with the turn before
				// anything is written.
				bool newValue = (bool)row.Cells[this.colUpstreamArrow.Index].Value;
				if (newValue == turnPath.IsTurnPathControlledByUpstreamLaneArrowPhase)
				{
					return;
				}
				turnPath.IsTurnPathControlledByUpstreamLaneArrowPhase = newValue;
				AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(77294), new object[]
				{
					turnPath.GetFromLane().LaneNum,
					turnPath.GetToLane().LaneNum,
					oldValue,
					newValue
				}));
				this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo() | FlagEventArgs.GetFlagFour()));
			}
		}

		private void dgvTurnsFromLane_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			Logger.Log(ResourceStrings.xhw(77490), jr.CategoryAppender.GetInfoSettings(), Logger.LogLevel.Detail, ResourceStrings.xhw(76876), ResourceStrings.xhw(77526), 1036);
			// Apart from logging, this handler changes nothing.
			if (this.selectedTurnPath == null)
			{
				return;
			}
			if (((DataGridView)sender).CurrentCell.EditType == typeof(DataGridViewComboBoxEditingControl))
			{
				Logger.Log(ResourceStrings.xhw(77582), jr.CategoryAppender.GetInfoSettings(), Logger.LogLevel.Detail, ResourceStrings.xhw(76876), ResourceStrings.xhw(77526), 1042);
			}
		}

		/// <summary>
		/// Check box and combo box cells only raise CellValueChanged after their edit is committed,
		/// so the edit is committed at once here to apply each click or pick immediately.
		/// </summary>
		private void dgvTurnsFromLane_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// The column is read from the current cell before the dirty test; only the three
			// editable columns are committed.
			int columnIndex = this.dgvTurnsFromLane.CurrentCell.ColumnIndex;
			if (!this.dgvTurnsFromLane.IsCurrentCellDirty)
			{
				return;
			}
			if (columnIndex == this.colMovement.Index || columnIndex == this.colConflictThreshold.Index || columnIndex == this.colUpstreamArrow.Index)
			{
				// CommitEdit pushes the editing value into the cell, which raises
				// CellValueChanged; EndEdit then leaves edit mode.
				this.dgvTurnsFromLane.CommitEdit(DataGridViewDataErrorContexts.Commit);
				this.dgvTurnsFromLane.EndEdit();
			}
		}

		private void dgvTurnsFromLane_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			Logger.Log(ResourceStrings.xhw(77634), jr.CategoryAppender.GetInfoSettings(), Logger.LogLevel.Detail, ResourceStrings.xhw(76876), ResourceStrings.xhw(77670), 1067);
			// With no lane the grid holds no rows, so there is nothing to edit.
			if (this.selectedLane == null)
			{
				return;
			}
			// Only the movement column opens its drop-down on a single click; other cells keep the
			// grid's normal behaviour.
			if (e.ColumnIndex != this.colMovement.Index)
			{
				return;
			}
			// BeginEdit(true) selects the editor's contents and creates the ComboBox editing
			// control that is read next.
			this.dgvTurnsFromLane.BeginEdit(true);
			ComboBox editor = this.dgvTurnsFromLane.EditingControl as ComboBox;
			if (editor != null)
			{
				// Opening the list at once saves the extra click a combo box cell would otherwise
				// need.
				editor.DroppedDown = true;
			}
			Logger.Log(ResourceStrings.xhw(77726), jr.CategoryAppender.GetInfoSettings(), Logger.LogLevel.Detail, ResourceStrings.xhw(76876), ResourceStrings.xhw(77670), 1075);
		}

		private void dgvTurnsFromLane_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// This handler and the next two only write log entries.
			Logger.Log(ResourceStrings.xhw(77824), jr.CategoryAppender.GetInfoSettings(), Logger.LogLevel.Detail, ResourceStrings.xhw(76876), ResourceStrings.xhw(77868), 1083);
		}

		private void dgvTurnsFromLane_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			Logger.Log(ResourceStrings.xhw(77932), jr.CategoryAppender.GetInfoSettings(), Logger.LogLevel.Detail, ResourceStrings.xhw(76876), ResourceStrings.xhw(77992), 1088);
		}

		private void dgvTurnsFromLane_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			Logger.Log(ResourceStrings.xhw(78072), jr.CategoryAppender.GetInfoSettings(), Logger.LogLevel.Detail, ResourceStrings.xhw(76876), ResourceStrings.xhw(78106), 1094);
		}

		private void btnSelectApproach_Click(object sender, EventArgs e)
		{
			// The approach is reached through the selected lane, so without one the button does
			// nothing.
			if (this.selectedLane == null)
			{
				return;
			}
			((SelectionSet)this.DataRoot.SelectedItems).Clear();
			((SelectionSet)this.DataRoot.SelectedItems).AddItem(((AdvancedStopLineLayer)this.selectedLane.GetApproach()).GetChildren());
			// The update carries only flag two, the same flag the grid's selection change sends.
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
		}

		private void TurnsEditorForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A stop line left switched on with length zero is switched off when the form closes.
			if (this.selectedLane != null && this.selectedLane.HasAdvancedCycleStopline && this.selectedLane.AdvancedCycleStoplineLength == 0.0)
			{
				this.selectedLane.HasAdvancedCycleStopline = false;
			}
			((SelectionSet)this.DataRoot.SelectedItems).RemoveOfType<TurnGesture>();
			// TurnGesture items are removed from the selection when the editor closes, and other
			// views are told through an update with flag two.
			this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
			// Validate runs any pending edit before closing; this handler never sets Cancel to
			// true, so the close goes ahead whatever the result.
			if (!this.Validate())
			{
				e.Cancel = false;
			}
			// The form unsubscribes from model results so a closed form receives no further
			// updates.
			ConflictAnalyzer.RemoveResultsChangedHandler(new EventHandler<FlagEventArgs>(this.UpdateData));
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			// The components container owns the ErrorProvider, so disposing it disposes that
			// provider.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The lane group holds the lane controls and the turns group, which holds the grid and the
		/// shape group with the two sliders. Both numeric boxes step by 0.05 and show two decimals.
		/// The lane width runs from 1 to 10 with 3.65 preset, and the stop line length runs from -1
		/// to 9999. Both sliders run from 0 to 100000 with steps of 1000 and 10000, which
		/// RefreshTurnGeometry reads as handle lengths of 1.0 and 10.0. The grid columns are added
		/// later by CreateTurnColumns.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(TurnsEditorForm));
			this.errorProvider = new ErrorProvider(this.components);
			this.btnClose = new Button();
			this.grpLane = new GroupBox();
			this.btnSelectApproach = new Button();
			this.cboLaneNumber = new ComboBox();
			this.nudStoplineLength = new NumericUpDown();
			this.chkAdvancedStopline = new CheckBox();
			this.lblAdvancedStopline = new Label();
			this.lblLaneNumber = new Label();
			this.lblLaneWidth = new Label();
			this.nudLaneWidth = new NumericUpDown();
			this.lblFullGreenPhase = new Label();
			this.cboFullGreenPhase = new ComboBox();
			this.btnClearFullGreenPhase = new Button();
			this.lblArrowPhase = new Label();
			this.cboArrowPhase = new ComboBox();
			this.btnClearArrowPhase = new Button();
			this.grpTurns = new GroupBox();
			this.dgvTurnsFromLane = new DataGridView();
			this.grpTurnShape = new GroupBox();
			this.lblEndLengthValue = new Label();
			this.lblStartLengthValue = new Label();
			this.trkStartLength = new TrackBar();
			this.trkEndLength = new TrackBar();
			this.lblEnd = new Label();
			this.lblStart = new Label();
			((ISupportInitialize)this.errorProvider).BeginInit();
			this.grpLane.SuspendLayout();
			((ISupportInitialize)this.nudStoplineLength).BeginInit();
			((ISupportInitialize)this.nudLaneWidth).BeginInit();
			this.grpTurns.SuspendLayout();
			((ISupportInitialize)this.dgvTurnsFromLane).BeginInit();
			this.grpTurnShape.SuspendLayout();
			((ISupportInitialize)this.trkStartLength).BeginInit();
			((ISupportInitialize)this.trkEndLength).BeginInit();
			this.SuspendLayout();
			this.errorProvider.ContainerControl = this;
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.Location = new Point(447, 513);
			this.btnClose.Name = ResourceStrings.xhw(60130);
			this.btnClose.Size = new Size(75, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = ResourceStrings.xhw(8474);
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += this.btnClose_Click;
			this.grpLane.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grpLane.Controls.Add(this.btnSelectApproach);
			this.grpLane.Controls.Add(this.cboLaneNumber);
			this.grpLane.Controls.Add(this.nudStoplineLength);
			this.grpLane.Controls.Add(this.chkAdvancedStopline);
			this.grpLane.Controls.Add(this.lblAdvancedStopline);
			this.grpLane.Controls.Add(this.lblLaneNumber);
			this.grpLane.Controls.Add(this.lblLaneWidth);
			this.grpLane.Controls.Add(this.nudLaneWidth);
			this.grpLane.Controls.Add(this.lblFullGreenPhase);
			this.grpLane.Controls.Add(this.cboFullGreenPhase);
			this.grpLane.Controls.Add(this.btnClearFullGreenPhase);
			this.grpLane.Controls.Add(this.lblArrowPhase);
			this.grpLane.Controls.Add(this.cboArrowPhase);
			this.grpLane.Controls.Add(this.btnClearArrowPhase);
			this.grpLane.Controls.Add(this.grpTurns);
			this.grpLane.Location = new Point(11, 12);
			this.grpLane.Name = ResourceStrings.xhw(58964);
			this.grpLane.Size = new Size(511, 495);
			this.grpLane.TabIndex = 0;
			this.grpLane.TabStop = false;
			this.btnSelectApproach.Location = new Point(235, 12);
			this.btnSelectApproach.Name = ResourceStrings.xhw(78160);
			this.btnSelectApproach.Size = new Size(209, 21);
			this.btnSelectApproach.TabIndex = 13;
			this.btnSelectApproach.Text = ResourceStrings.xhw(78190);
			this.btnSelectApproach.UseVisualStyleBackColor = true;
			this.btnSelectApproach.Click += this.btnSelectApproach_Click;
			this.cboLaneNumber.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.cboLaneNumber.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cboLaneNumber.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboLaneNumber.FormattingEnabled = true;
			this.cboLaneNumber.Location = new Point(133, 12);
			this.cboLaneNumber.Name = ResourceStrings.xhw(78268);
			this.cboLaneNumber.Size = new Size(55, 21);
			this.cboLaneNumber.TabIndex = 1;
			this.cboLaneNumber.SelectedIndexChanged += this.cboLaneNumber_SelectedIndexChanged;
			this.cboLaneNumber.KeyDown += this.cboLaneNumber_KeyDown;
			this.cboLaneNumber.MouseWheel += this.cboLaneNumber_MouseWheel;
			this.cboLaneNumber.Validating += this.cboLaneNumber_Validating;
			this.cboLaneNumber.Validated += this.cboLaneNumber_Validated;
			this.nudStoplineLength.DecimalPlaces = 2;
			this.nudStoplineLength.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
			this.nudStoplineLength.Location = new Point(133, 135);
			this.nudStoplineLength.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
			this.nudStoplineLength.Minimum = new decimal(new int[] { 1, 0, 0, int.MinValue });
			this.nudStoplineLength.Name = ResourceStrings.xhw(78292);
			this.nudStoplineLength.Size = new Size(58, 20);
			this.nudStoplineLength.TabIndex = 11;
			this.nudStoplineLength.TextAlign = HorizontalAlignment.Right;
			this.nudStoplineLength.ValueChanged += this.nudStoplineLength_ValueChanged;
			this.nudStoplineLength.Enter += this.nudStoplineLength_Enter;
			this.nudStoplineLength.KeyDown += this.nudStoplineLength_KeyDown;
			this.nudStoplineLength.Validating += this.nudStoplineLength_Validating;
			this.nudStoplineLength.Validated += this.nudStoplineLength_Validated;
			this.chkAdvancedStopline.Location = new Point(214, 128);
			this.chkAdvancedStopline.Name = ResourceStrings.xhw(78364);
			this.chkAdvancedStopline.Size = new Size(116, 33);
			this.chkAdvancedStopline.TabIndex = 12;
			this.chkAdvancedStopline.Text = ResourceStrings.xhw(78422);
			this.chkAdvancedStopline.UseVisualStyleBackColor = true;
			this.chkAdvancedStopline.CheckedChanged += this.chkAdvancedStopline_CheckedChanged;
			this.lblAdvancedStopline.Location = new Point(16, 131);
			this.lblAdvancedStopline.Name = ResourceStrings.xhw(44228);
			this.lblAdvancedStopline.Size = new Size(89, 40);
			this.lblAdvancedStopline.TabIndex = 10;
			this.lblAdvancedStopline.Text = ResourceStrings.xhw(78482);
			this.lblLaneNumber.AutoSize = true;
			this.lblLaneNumber.Location = new Point(16, 15);
			this.lblLaneNumber.Name = ResourceStrings.xhw(7778);
			this.lblLaneNumber.Size = new Size(71, 13);
			this.lblLaneNumber.TabIndex = 0;
			this.lblLaneNumber.Text = ResourceStrings.xhw(78578);
			this.lblLaneWidth.AutoSize = true;
			this.lblLaneWidth.Location = new Point(16, 42);
			this.lblLaneWidth.Name = ResourceStrings.xhw(7690);
			this.lblLaneWidth.Size = new Size(110, 13);
			this.lblLaneWidth.TabIndex = 2;
			this.lblLaneWidth.Text = ResourceStrings.xhw(78604);
			this.nudLaneWidth.DecimalPlaces = 2;
			this.nudLaneWidth.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
			this.nudLaneWidth.Location = new Point(133, 40);
			this.nudLaneWidth.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.nudLaneWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudLaneWidth.Name = ResourceStrings.xhw(78650);
			this.nudLaneWidth.Size = new Size(58, 20);
			this.nudLaneWidth.TabIndex = 3;
			this.nudLaneWidth.TextAlign = HorizontalAlignment.Right;
			this.nudLaneWidth.Value = new decimal(new int[] { 365, 0, 0, 131072 });
			this.nudLaneWidth.ValueChanged += this.nudLaneWidth_ValueChanged;
			this.nudLaneWidth.Enter += this.nudLaneWidth_Enter;
			this.nudLaneWidth.KeyDown += this.nudLaneWidth_KeyDown;
			this.nudLaneWidth.Validating += this.nudLaneWidth_Validating;
			this.nudLaneWidth.Validated += this.nudLaneWidth_Validated;
			this.lblFullGreenPhase.Location = new Point(16, 68);
			this.lblFullGreenPhase.Name = ResourceStrings.xhw(44338);
			this.lblFullGreenPhase.Size = new Size(95, 32);
			this.lblFullGreenPhase.TabIndex = 4;
			this.lblFullGreenPhase.Text = ResourceStrings.xhw(78678);
			this.cboFullGreenPhase.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.cboFullGreenPhase.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cboFullGreenPhase.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboFullGreenPhase.FormattingEnabled = true;
			this.cboFullGreenPhase.Location = new Point(133, 70);
			this.cboFullGreenPhase.Name = ResourceStrings.xhw(78738);
			this.cboFullGreenPhase.Size = new Size(58, 21);
			this.cboFullGreenPhase.TabIndex = 5;
			this.cboFullGreenPhase.SelectedIndexChanged += this.cboFullGreenPhase_SelectedIndexChanged;
			this.cboFullGreenPhase.KeyDown += this.cboFullGreenPhase_KeyDown;
			this.cboFullGreenPhase.MouseWheel += this.cboFullGreenPhase_MouseWheel;
			this.cboFullGreenPhase.Validating += this.cboFullGreenPhase_Validating;
			this.cboFullGreenPhase.Validated += this.cboFullGreenPhase_Validated;
			this.btnClearFullGreenPhase.Location = new Point(209, 70);
			this.btnClearFullGreenPhase.Name = ResourceStrings.xhw(78798);
			this.btnClearFullGreenPhase.Size = new Size(47, 21);
			this.btnClearFullGreenPhase.TabIndex = 6;
			this.btnClearFullGreenPhase.Text = ResourceStrings.xhw(78846);
			this.btnClearFullGreenPhase.UseVisualStyleBackColor = true;
			this.btnClearFullGreenPhase.Click += this.btnClearFullGreenPhase_Click;
			this.lblArrowPhase.Location = new Point(16, 100);
			this.lblArrowPhase.Name = ResourceStrings.xhw(44262);
			this.lblArrowPhase.Size = new Size(89, 32);
			this.lblArrowPhase.TabIndex = 7;
			this.lblArrowPhase.Text = ResourceStrings.xhw(78860);
			this.cboArrowPhase.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.cboArrowPhase.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cboArrowPhase.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboArrowPhase.FormattingEnabled = true;
			this.cboArrowPhase.Location = new Point(133, 102);
			this.cboArrowPhase.Name = ResourceStrings.xhw(78910);
			this.cboArrowPhase.Size = new Size(58, 21);
			this.cboArrowPhase.TabIndex = 8;
			this.cboArrowPhase.SelectedIndexChanged += this.cboArrowPhase_SelectedIndexChanged;
			this.cboArrowPhase.KeyDown += this.cboArrowPhase_KeyDown;
			this.cboArrowPhase.MouseWheel += this.cboArrowPhase_MouseWheel;
			this.cboArrowPhase.Validating += this.cboArrowPhase_Validating;
			this.cboArrowPhase.Validated += this.cboArrowPhase_Validated;
			this.btnClearArrowPhase.Location = new Point(209, 102);
			this.btnClearArrowPhase.Name = ResourceStrings.xhw(78962);
			this.btnClearArrowPhase.Size = new Size(47, 21);
			this.btnClearArrowPhase.TabIndex = 9;
			this.btnClearArrowPhase.Text = ResourceStrings.xhw(78846);
			this.btnClearArrowPhase.UseVisualStyleBackColor = true;
			this.btnClearArrowPhase.Click += this.btnClearArrowPhase_Click;
			this.grpTurns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grpTurns.Controls.Add(this.dgvTurnsFromLane);
			this.grpTurns.Controls.Add(this.grpTurnShape);
			this.grpTurns.Location = new Point(7, 180);
			this.grpTurns.Name = ResourceStrings.xhw(6486);
			this.grpTurns.Size = new Size(498, 309);
			this.grpTurns.TabIndex = 14;
			this.grpTurns.TabStop = false;
			this.grpTurns.Text = ResourceStrings.xhw(79002);
			this.dgvTurnsFromLane.AllowUserToAddRows = false;
			this.dgvTurnsFromLane.AllowUserToDeleteRows = false;
			this.dgvTurnsFromLane.AllowUserToResizeColumns = false;
			this.dgvTurnsFromLane.AllowUserToResizeRows = false;
			this.dgvTurnsFromLane.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			columnHeadersStyle.BackColor = SystemColors.Control;
			columnHeadersStyle.Font = new Font(ResourceStrings.xhw(58138), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			columnHeadersStyle.ForeColor = SystemColors.WindowText;
			columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeadersStyle.WrapMode = DataGridViewTriState.True;
			this.dgvTurnsFromLane.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
			this.dgvTurnsFromLane.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = SystemColors.Window;
			defaultCellStyle.Font = new Font(ResourceStrings.xhw(58138), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			defaultCellStyle.ForeColor = SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			this.dgvTurnsFromLane.DefaultCellStyle = defaultCellStyle;
			this.dgvTurnsFromLane.Location = new Point(6, 22);
			this.dgvTurnsFromLane.MultiSelect = false;
			this.dgvTurnsFromLane.Name = ResourceStrings.xhw(79036);
			rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			rowHeadersStyle.BackColor = SystemColors.Control;
			rowHeadersStyle.Font = new Font(ResourceStrings.xhw(58138), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			rowHeadersStyle.ForeColor = SystemColors.WindowText;
			rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			rowHeadersStyle.WrapMode = DataGridViewTriState.True;
			this.dgvTurnsFromLane.RowHeadersDefaultCellStyle = rowHeadersStyle;
			this.dgvTurnsFromLane.RowHeadersVisible = false;
			this.dgvTurnsFromLane.ScrollBars = ScrollBars.Vertical;
			this.dgvTurnsFromLane.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvTurnsFromLane.ShowEditingIcon = false;
			this.dgvTurnsFromLane.Size = new Size(486, 158);
			this.dgvTurnsFromLane.TabIndex = 0;
			this.dgvTurnsFromLane.CellBeginEdit += this.dgvTurnsFromLane_CellBeginEdit;
			this.dgvTurnsFromLane.CellClick += this.dgvTurnsFromLane_CellClick;
			this.dgvTurnsFromLane.CellEnter += this.dgvTurnsFromLane_CellEnter;
			this.dgvTurnsFromLane.CellValueChanged += this.dgvTurnsFromLane_CellValueChanged;
			this.dgvTurnsFromLane.CurrentCellDirtyStateChanged += this.dgvTurnsFromLane_CurrentCellDirtyStateChanged;
			this.dgvTurnsFromLane.EditingControlShowing += this.dgvTurnsFromLane_EditingControlShowing;
			this.dgvTurnsFromLane.RowEnter += this.dgvTurnsFromLane_RowEnter;
			this.dgvTurnsFromLane.SelectionChanged += this.dgvTurnsFromLane_SelectionChanged;
			this.grpTurnShape.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grpTurnShape.Controls.Add(this.lblEndLengthValue);
			this.grpTurnShape.Controls.Add(this.lblStartLengthValue);
			this.grpTurnShape.Controls.Add(this.trkStartLength);
			this.grpTurnShape.Controls.Add(this.trkEndLength);
			this.grpTurnShape.Controls.Add(this.lblEnd);
			this.grpTurnShape.Controls.Add(this.lblStart);
			this.grpTurnShape.Location = new Point(13, 186);
			this.grpTurnShape.Name = ResourceStrings.xhw(6706);
			this.grpTurnShape.Size = new Size(479, 117);
			this.grpTurnShape.TabIndex = 1;
			this.grpTurnShape.TabStop = false;
			this.grpTurnShape.Text = ResourceStrings.xhw(79072);
			this.lblEndLengthValue.Location = new Point(413, 66);
			this.lblEndLengthValue.Name = ResourceStrings.xhw(79132);
			this.lblEndLengthValue.Size = new Size(50, 17);
			this.lblEndLengthValue.TabIndex = 5;
			this.lblEndLengthValue.Text = ResourceStrings.xhw(79188);
			this.lblStartLengthValue.Location = new Point(412, 30);
			this.lblStartLengthValue.Name = ResourceStrings.xhw(79206);
			this.lblStartLengthValue.Size = new Size(50, 17);
			this.lblStartLengthValue.TabIndex = 2;
			this.lblStartLengthValue.Text = ResourceStrings.xhw(79188);
			this.trkStartLength.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.trkStartLength.LargeChange = 10000;
			this.trkStartLength.Location = new Point(37, 20);
			this.trkStartLength.Maximum = 100000;
			this.trkStartLength.Name = ResourceStrings.xhw(79258);
			this.trkStartLength.Size = new Size(369, 45);
			this.trkStartLength.SmallChange = 1000;
			this.trkStartLength.TabIndex = 1;
			this.trkStartLength.TickFrequency = 1000;
			this.trkStartLength.ValueChanged += this.trkStartLength_ValueChanged;
			this.trkStartLength.MouseUp += this.trkStartLength_MouseUp;
			this.trkEndLength.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.trkEndLength.LargeChange = 10000;
			this.trkEndLength.Location = new Point(37, 61);
			this.trkEndLength.Maximum = 100000;
			this.trkEndLength.Name = ResourceStrings.xhw(79304);
			this.trkEndLength.Size = new Size(369, 45);
			this.trkEndLength.SmallChange = 1000;
			this.trkEndLength.TabIndex = 4;
			this.trkEndLength.TickFrequency = 1000;
			this.trkEndLength.TickStyle = TickStyle.TopLeft;
			this.trkEndLength.ValueChanged += this.trkEndLength_ValueChanged;
			this.trkEndLength.MouseUp += this.trkEndLength_MouseUp;
			this.lblEnd.AutoSize = true;
			this.lblEnd.Location = new Point(8, 76);
			this.lblEnd.Name = ResourceStrings.xhw(44158);
			this.lblEnd.Size = new Size(26, 13);
			this.lblEnd.TabIndex = 3;
			this.lblEnd.Text = ResourceStrings.xhw(54450);
			this.lblStart.AutoSize = true;
			this.lblStart.Location = new Point(5, 25);
			this.lblStart.Name = ResourceStrings.xhw(7602);
			this.lblStart.Size = new Size(29, 13);
			this.lblStart.TabIndex = 0;
			this.lblStart.Text = ResourceStrings.xhw(54436);
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(534, 548);
			this.Controls.Add(this.grpLane);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = (Icon)resources.GetObject(ResourceStrings.xhw(1434));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ResourceStrings.xhw(79346);
			this.Text = ResourceStrings.xhw(79372);
			this.FormClosing += this.TurnsEditorForm_FormClosing;
			this.Load += this.TurnsEditorForm_Load;
			((ISupportInitialize)this.errorProvider).EndInit();
			this.grpLane.ResumeLayout(false);
			this.grpLane.PerformLayout();
			((ISupportInitialize)this.nudStoplineLength).EndInit();
			((ISupportInitialize)this.nudLaneWidth).EndInit();
			this.grpTurns.ResumeLayout(false);
			((ISupportInitialize)this.dgvTurnsFromLane).EndInit();
			this.grpTurnShape.ResumeLayout(false);
			this.grpTurnShape.PerformLayout();
			((ISupportInitialize)this.trkStartLength).EndInit();
			((ISupportInitialize)this.trkEndLength).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The resource strings are prepared before any instance reads them.
		/// </summary>
		static TurnsEditorForm()
		{
			// A static constructor runs before the first instance is created, so xhr has run
			// before InitializeComponent reads any string.
			ResourceStrings.xhr();
		}
	}
}
