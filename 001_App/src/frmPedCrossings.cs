/*
 * Shows the pedestrian crossings of DataRoot.JunctionGeometry in a grid, with one row per crossing
 * and five numeric columns, and keeps the grid's highlight in step with DataRoot.SelectedItems.
 * The constructor passes UpdateData to DataHub.smethod_0 and wires the grid's selection and
 * activation handlers and an Application.Idle handler; closing detaches Idle and passes UpdateData
 * to DataHub.smethod_1. Grid clicks replace or clear the selection and then call
 * DataRoot.UpdateData. UpdateData either redraws only the highlight or rebuilds the whole grid,
 * depending on the event flags. Delete removes the selected crossing and records an undo
 * checkpoint, while the Idle handler enables Edit and Delete only when a crossing is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class frmPedCrossings : PinnableForm
{
    /// <summary>
    /// Style key that UpdateSelectionHighlight binds to pink and then assigns to the selected row's
    /// cells.
    /// </summary>
    internal enum CellStyle
    {
        Selected
    }

    /// <summary>
    /// Released in Dispose only when non-null.
    /// </summary>
    private System.IDisposable components;
    private SimpleGridCtl gridPedestrianCrossings;
    private System.Windows.Forms.GroupBox grpMainControls;
    private System.Windows.Forms.Button cmdClose;
    private System.Windows.Forms.Label lblAddPedCrossing;
    private System.Windows.Forms.Button cmdPedCrossingEdit;
    private System.Windows.Forms.Button cmdPedCrossingDelete;
    /// <summary>
    /// Static slot whose only use in this class is the null test in IsInstanceNull.
    /// </summary>
    internal static object sharedInstance;

    /// <summary>
    /// InitializeComponent_1 must run first, because gridPedestrianCrossings stays null until it
    /// does, and the handler registrations on the grid would throw.
    /// </summary>
    public frmPedCrossings()
    {
        InitializeComponent_1();
        DataHub.smethod_0(UpdateData);
        this.gridPedestrianCrossings.method_0(CellSelected);
        this.gridPedestrianCrossings.method_2(this.CellActivated);
        // Application.Idle is a static event, so this handler keeps the form reachable until
        // FormClosing removes it.
        System.Windows.Forms.Application.Idle += Application_Idle;
    }

    /// <summary>
    /// Reads AppState.DataRoot on every access instead of caching it, so the form always works
    /// against whatever AppState currently holds.
    /// </summary>
    public DataHub DataRoot { get { return AppState.DataRoot; } }
    public override string FormName { get { return "PedCrossingsForm"; } }

    /// <summary>
    /// Passes method_18 the value 75 here, although the designer passed 60d, then asks the hub to
    /// broadcast an update with the smethod_1 flags, so the first fill of the grid goes through the
    /// same route as later updates.
    /// </summary>
    private void gridPedestrianCrossings_Load(object sender, System.EventArgs e)
    {
        gridPedestrianCrossings.method_18(75);

        DataRoot.UpdateData(this,
        new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
    }

    /// <summary>
    /// The two checks are independent, so one event can trigger both a highlight refresh and a full
    /// rebuild. The rebuild is followed by a fresh highlight, because rows can only be found by
    /// PedCrossingNum once they have been added again.
    /// </summary>
    public void UpdateData(object sender, DataUpdateEventArgs e)
    {
        if (e.method_2() && DataRoot.method_1())
        {
            UpdateSelectionHighlight();
            gridPedestrianCrossings.Invalidate();
        }
        if (e.method_7())
        {
            LoadGridData();
            UpdateSelectionHighlight();
            gridPedestrianCrossings.Invalidate();
        }
    }

    /// <summary>
    /// Rebuilds the grid from scratch: it saves the scroll position, resets the grid, sets column 0
    /// to width 40 with the heading "Crossing", names columns 1 to 5, adds the rows, restores the
    /// scroll position and writes the values.
    /// </summary>
    public void LoadGridData()
    {
        // Store Scroll Position
        var initialScrollPosition = gridPedestrianCrossings.method_48();

        gridPedestrianCrossings.method_12();
        gridPedestrianCrossings.method_15();
        gridPedestrianCrossings.method_16();
        gridPedestrianCrossings.method_9(0).method_1(40d);

        gridPedestrianCrossings.method_11(0).method_3("Crossing");
        gridPedestrianCrossings.method_32("Walk Speed (m/s)", 1);
        gridPedestrianCrossings.method_32("Walk Distance (m)", 2);
        gridPedestrianCrossings.method_32("Walk Time (s)", 3);
        gridPedestrianCrossings.method_32("Additional Clearance Time (s)", 4);
        gridPedestrianCrossings.method_32("Terminating Intergreen (s)", 5);

        // Each row is added with the text from method_3 and keyed by PedCrossingNum, which is the
        // key method_34 later uses to find the row to highlight.
        foreach (var pedCrossing in DataRoot.JunctionGeometry.PedCrossings)
        {
            gridPedestrianCrossings.method_31(pedCrossing.method_3(),
                pedCrossing.PedCrossingNum);
        }


        // Set Scroll Position
        if (initialScrollPosition != null)
            initialScrollPosition = gridPedestrianCrossings.method_51((GridCell)initialScrollPosition);
        // When a position was saved, it first passes through method_51 against the new rows; a
        // null position is passed on unchanged, as the designer does with method_49(null).
        gridPedestrianCrossings.method_49(initialScrollPosition);

        {
            // Row numbers start at 1 and this loop walks PedCrossings in the same order as the
            // loop that added the rows, so the i-th crossing's values land in row i; for example,
            // the third crossing fills row 3, columns 1 to 5. This depends on the collection
            // staying unchanged between the two loops.
            int i = 1;
            foreach (var pedCrossingBoundary in DataRoot.JunctionGeometry.PedCrossings)
            {
                // Every value is cast to float before method_45 stores it.
                gridPedestrianCrossings.method_45(i, 1, (float)pedCrossingBoundary.PedCrossingWalkSpeed);

                gridPedestrianCrossings.method_45(i, 2, (float)pedCrossingBoundary.method_24());
                gridPedestrianCrossings.method_45(i, 3, (float)pedCrossingBoundary.method_29());

                gridPedestrianCrossings.method_45(i, 4,
                    (float)pedCrossingBoundary.PedToTrafficAdditionalPedClearanceTime);

                gridPedestrianCrossings.method_45(i, 5, (float)pedCrossingBoundary.method_30());

                i++;
            }
        }
    }

    /// <summary>
    /// Clears all cell styles, binds Selected to pink again, and tags columns 1 to 5 of the
    /// selected crossing's row. Column 0 is never tagged, and when nothing is selected the grid is
    /// left without any highlight.
    /// </summary>
    private void UpdateSelectionHighlight()
    {
        gridPedestrianCrossings.method_44();

        gridPedestrianCrossings.method_13().method_6(CellStyle.Selected, System.Drawing.Color.Pink);

        // Yields null when SelectedItems returns no PedCrossingGraphic, and the highlight step is
        // then skipped.
        var selectedPedCrossing = DataRoot.SelectedItems.method_28<PedCrossingGraphic>()?.
            imethod_2().method_0();

        if (selectedPedCrossing != null)
        {
            // Finds the row from PedCrossingNum rather than from the crossing's position, so the
            // lookup works no matter which view made the selection.
            var row = gridPedestrianCrossings.method_34(selectedPedCrossing.PedCrossingNum);
            gridPedestrianCrossings.method_13().method_1(new GridCell(row, 1), CellStyle.Selected);
            gridPedestrianCrossings.method_13().method_1(new GridCell(row, 2),
                CellStyle.Selected);
            gridPedestrianCrossings.method_13().method_1(new GridCell(row, 3),
                CellStyle.Selected);
            gridPedestrianCrossings.method_13().method_1(new GridCell(row, 4),
                CellStyle.Selected);
            gridPedestrianCrossings.method_13().method_1(new GridCell(row, 5),
                CellStyle.Selected);
        }
    }

    /// <summary>
    /// Logs the row and column of every selection. Both branches clear SelectedItems and the three
    /// highlighted conflict definitions and then broadcast smethod_0. Only when e.method_1() is
    /// true is a single PedCrossingGraphic added, built from the crossing that method_7 returns for
    /// the row e.method_2().
    /// </summary>
    private void CellSelected(object sender, CellSelectionEventArgs e)
    {
        Logger.smethod_6(string.Format("Ped Crossing Selected Row {0} Col {1}",
            e.method_2(), e.method_3()),
            LogSource.smethod_7(),
            Logger.LogLevel.Information, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\JunctionGeometryForms\\frmPedCrossings.cs",
             "CellSelected", 112);
        if (e.method_1())
        {
            DataRoot.SelectedItems.Clear();
            DataRoot.HighlightedPhaseConflictDefinition = null;
            DataRoot.HighlightedLaneConflictDefinition = null;
            DataRoot.HighlightedLaneToPedCrossingConflictDefinition = null;
            // The grid row number itself is passed to method_7 to fetch the crossing.
            var ped = DataRoot.JunctionGeometry.PedCrossings.method_7(e.method_2());
            DataRoot.SelectedItems.method_14(
                new PedCrossingGraphic(ped.method_1()));
            DataRoot.UpdateData(this,
                new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
        }
        else
        {
            DataRoot.SelectedItems.Clear();
            DataRoot.HighlightedPhaseConflictDefinition = null;
            DataRoot.HighlightedLaneConflictDefinition = null;
            DataRoot.HighlightedLaneToPedCrossingConflictDefinition = null;
            DataRoot.UpdateData(this,
                new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
        }
    }
    /// <summary>
    /// Runs only when a crossing is already selected and e.method_1() is true. It then follows the
    /// same path as the Edit button.
    /// </summary>
    private void CellActivated(object sender, CellSelectionEventArgs e)
    {
        var currentlySelectedPedestrian = DataRoot.SelectedItems.method_28<PedCrossingGraphic>();
        // Relies on the form being an MDI child of frmMain; the as-cast gives null for any other
        // parent.
        if (currentlySelectedPedestrian?.imethod_2()?.method_0()  != null && e.method_1())
        {
            (MdiParent as frmMain).method_69();
            DataRoot.UpdateData(this,
                new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
        }
    }

    /// <summary>
    /// Acts only when SelectedItems holds a PedCrossingGraphic that resolves to a crossing; the
    /// Idle handler keeps this button disabled in every other case.
    /// </summary>
    private void cmdPedCrossingEdit_Click(object sender, EventArgs e)
    {
        var currentlySelectedPedestrian = DataRoot.SelectedItems.method_28<PedCrossingGraphic>();
        if (currentlySelectedPedestrian?.imethod_2()?.method_0() != null)
        {
            (MdiParent as frmMain).method_69();
            DataRoot.UpdateData(this,
                new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
        }

    }

    /// <summary>
    /// Removes the crossing and clears the selection before recording the undo checkpoint. The
    /// label uses the number kept in ped, so crossing 3 is recorded as "Delete Pedestrian Crossing
    /// 3". The final broadcast combines both flags with a bitwise OR, so listeners get both kinds
    /// of change in a single update.
    /// </summary>
    private void cmdPedCrossingDelete_Click(object sender, EventArgs e)
    {
        var currentlySelectedPedestrian = DataRoot.SelectedItems.method_28<PedCrossingGraphic>();
        var ped = currentlySelectedPedestrian?.imethod_2()?.method_0();
        if (ped != null)
        {
            DataRoot.JunctionGeometry.PedCrossings.method_8(ped);
            DataRoot.SelectedItems.Clear();

            AppState.smethod_5().CreateUndoCheckpoint(
                     string.Format("Delete Pedestrian Crossing {0}",
                         ped.PedCrossingNum));

            DataRoot.UpdateData(this,
                new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1() |
                    DataUpdateEventArgs.smethod_0()));
        }
    }

    private void cmdClose_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    /// <summary>
    /// The null-conditional on DataRoot disables both buttons when no hub exists, rather than
    /// throwing. Edit and Delete always share the same enabled state.
    /// </summary>
    private void Application_Idle(object sender, System.EventArgs e)
    {
        var currentlySelectedPedestrian = DataRoot?.SelectedItems.
            method_28<PedCrossingGraphic>()?.imethod_2()?.method_0();
        cmdPedCrossingDelete.Enabled = currentlySelectedPedestrian != null;
        cmdPedCrossingEdit.Enabled = currentlySelectedPedestrian != null;
    }
    /// <summary>
    /// Removes the Idle handler and hands UpdateData to DataHub.smethod_1, undoing the wiring done
    /// in the constructor.
    /// </summary>
    private void frmPedCrossings_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (!this.Validate())
        {
            e.Cancel = false;
        }
        System.Windows.Forms.Application.Idle -= Application_Idle;
        DataHub.smethod_1(UpdateData);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls inside a SuspendLayout/ResumeLayout pair so layout runs once. The grid
    /// and the group box are anchored on all four sides and stretch with the form, the side buttons
    /// stay at the top right, and Close stays at the bottom right.
    /// </summary>
    private void InitializeComponent_1()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPedCrossings));
        this.cmdClose = new System.Windows.Forms.Button();
        this.gridPedestrianCrossings = new SimpleGridCtl();
        this.grpMainControls = new System.Windows.Forms.GroupBox();
        this.lblAddPedCrossing = new System.Windows.Forms.Label();
        this.cmdPedCrossingEdit = new System.Windows.Forms.Button();
        this.cmdPedCrossingDelete = new System.Windows.Forms.Button();
        this.grpMainControls.SuspendLayout();
        this.SuspendLayout();
        //
        // cmdClose
        //
        this.cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.cmdClose.Location = new System.Drawing.Point(497, 319);
        this.cmdClose.Name = "cmdClose";
        this.cmdClose.Size = new System.Drawing.Size(75, 23);
        this.cmdClose.TabIndex = 1;
        this.cmdClose.Text = "Close";
        this.cmdClose.UseVisualStyleBackColor = true;
        this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
        //
        // gridPedestrianCrossings
        //
        this.gridPedestrianCrossings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.gridPedestrianCrossings.AutoScroll = true;
        this.gridPedestrianCrossings.AutoScrollMinSize = new System.Drawing.Size(60, 18);
        this.gridPedestrianCrossings.BackColor = System.Drawing.SystemColors.Window;
        this.gridPedestrianCrossings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.gridPedestrianCrossings.method_36(System.Drawing.Color.White);
        this.gridPedestrianCrossings.method_24("0.00");
        // The grid's Load handler later passes 75 to this same method.
        this.gridPedestrianCrossings.method_18(60d);
        this.gridPedestrianCrossings.method_20(18d);
        this.gridPedestrianCrossings.Color_0 = System.Drawing.Color.Gray;
        this.gridPedestrianCrossings.method_38(System.Drawing.Color.LightGray);
        this.gridPedestrianCrossings.method_22(false);
        this.gridPedestrianCrossings.Location = new System.Drawing.Point(8, 16);
        this.gridPedestrianCrossings.Name = "gridPedestrianCrossings";
        this.gridPedestrianCrossings.method_49(null);
        this.gridPedestrianCrossings.method_42(true);
        this.gridPedestrianCrossings.Size = new System.Drawing.Size(472, 286);
        this.gridPedestrianCrossings.TabIndex = 0;
        this.gridPedestrianCrossings.method_26(System.Drawing.Color.Black);
        this.gridPedestrianCrossings.Load += new System.EventHandler(this.gridPedestrianCrossings_Load);
        //
        // grpMainControls
        //
        this.grpMainControls.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.grpMainControls.Controls.Add(this.lblAddPedCrossing);
        this.grpMainControls.Controls.Add(this.cmdPedCrossingEdit);
        this.grpMainControls.Controls.Add(this.gridPedestrianCrossings);
        this.grpMainControls.Controls.Add(this.cmdPedCrossingDelete);
        this.grpMainControls.Location = new System.Drawing.Point(8, 8);
        this.grpMainControls.Margin = new System.Windows.Forms.Padding(0);
        this.grpMainControls.Name = "grpMainControls";
        this.grpMainControls.Padding = new System.Windows.Forms.Padding(8, 3, 8, 3);
        this.grpMainControls.Size = new System.Drawing.Size(577, 308);
        this.grpMainControls.TabIndex = 0;
        this.grpMainControls.TabStop = false;
        //
        // lblAddPedCrossing
        //
        this.lblAddPedCrossing.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.lblAddPedCrossing.Location = new System.Drawing.Point(486, 16);
        this.lblAddPedCrossing.Name = "lblAddPedCrossing";
        this.lblAddPedCrossing.Size = new System.Drawing.Size(70, 67);
        this.lblAddPedCrossing.TabIndex = 1;
        this.lblAddPedCrossing.Text = "Add Ped Crossings in Junction Geometry View";
        this.lblAddPedCrossing.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        //
        // cmdPedCrossingEdit
        //
        this.cmdPedCrossingEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.cmdPedCrossingEdit.Location = new System.Drawing.Point(486, 86);
        this.cmdPedCrossingEdit.Name = "cmdPedCrossingEdit";
        this.cmdPedCrossingEdit.Size = new System.Drawing.Size(75, 35);
        this.cmdPedCrossingEdit.TabIndex = 2;
        this.cmdPedCrossingEdit.Text = "Edit Ped Crossing";
        this.cmdPedCrossingEdit.UseVisualStyleBackColor = true;
        this.cmdPedCrossingEdit.Click += new System.EventHandler(this.cmdPedCrossingEdit_Click);
        //
        // cmdPedCrossingDelete
        //
        this.cmdPedCrossingDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.cmdPedCrossingDelete.Location = new System.Drawing.Point(486, 127);
        this.cmdPedCrossingDelete.Name = "cmdPedCrossingDelete";
        this.cmdPedCrossingDelete.Size = new System.Drawing.Size(75, 35);
        this.cmdPedCrossingDelete.TabIndex = 3;
        this.cmdPedCrossingDelete.Text = "Delete Ped Crossing";
        this.cmdPedCrossingDelete.UseVisualStyleBackColor = true;
        this.cmdPedCrossingDelete.Click += new System.EventHandler(this.cmdPedCrossingDelete_Click);
        //
        // frmPedCrossings
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(597, 348);
        this.Controls.Add(this.cmdClose);
        this.Controls.Add(this.grpMainControls);
        // The icon is loaded from the form's embedded resources under the key "$this.Icon".
        this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        // Limits how small the resizable form can be dragged, while the maximize and minimize
        // boxes are turned off.
        this.MinimumSize = new System.Drawing.Size(476, 350);
        this.Name = "frmPedCrossings";
        this.Padding = new System.Windows.Forms.Padding(8, 8, 8, 3);
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        this.Text = "Pedestrian Crossings View";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPedCrossings_FormClosing);
        this.grpMainControls.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    internal static void Placeholder()
    {
    }

    /// <summary>
    /// Returns true while sharedInstance is null.
    /// </summary>
    internal static bool IsInstanceNull()
    {
        return sharedInstance == null;
    }
}
