/*
 * Lists the junction's pedestrian crossings in a grid with five numeric columns and lets the user
 * select, edit or delete one. Clicking a cell clears the data root's selection and conflict
 * highlights, selects a gesture for that crossing and announces the change with flag two.
 * UpdateData reacts to flag two by recolouring the row of the selected crossing, and to flag
 * sixty-four by rebuilding the whole grid. Highlighting, editing, deleting and button state all
 * read the selected crossing back from the data root's single CompositeGesture rather than from
 * the grid. Handlers added in the constructor stay attached until FormClosing removes them.
 */
using App.Caching2;
using App.Display;
using App.Editor2;
using App.Events2;
using App.Grid;
using App.Input.Composite;
using App.Labels;
using App.Logging.Engine;
using App.Signals2;
using CrossingCollections;
using Geometry9;
using Grid;
using Host;
using jr;
using MdiPinning;
using PedestrianCrossings;
using Resources3;
using Theming;
using TrafficSignals.Conflicts;
using Transfers;
using UndoCheckpoints;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TrafficEditor
{
    public class PedCrossingForm : PinnableMdiForm
    {
        #region Private Fields

        private IContainer components;
        private GridControl grid;
        private GroupBox groupBox;
        private Button closeButton;
        private Label infoLabel;
        private Button editButton;
        private Button deleteButton;

        #endregion Private Fields

        #region Private Types

        /// <summary>
        /// Category key for the grid's colour scheme; HighlightSelectedCrossing maps Selected to
        /// pink and assigns the selected row's cells to it.
        /// </summary>
        private enum HighlightStyle
        {
            Selected = 0
        }

        #endregion Private Types

        #region Constructors

        public PedCrossingForm()
        {
            this.InitializeComponent();
            // Removed again in FormClosing, together with the idle handler.
            ConflictAnalyzer.AddResultsChangedHandler(new EventHandler<FlagEventArgs>(this.UpdateData));
            this.grid.AddCellSelected(new EventHandler<TransferEventArgs>(this.CellSelected));
            this.grid.CellActivated += new EventHandler<TransferEventArgs>(this.GridCellActivated);
            Application.Idle += new EventHandler(this.Application_Idle);
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Re-reads and casts the shared data root on every access instead of caching it; a null
        /// root passes through the cast as null, which Application_Idle checks for.
        /// </summary>
        public ConflictAnalyzer DataRoot => (ConflictAnalyzer)AppSettingsStore.DataRoot;

        public override string FormName => (string)ResourceStrings.xhw(49968);

        #endregion Public Properties

        #region Public Methods

        public void UpdateData(object obj, FlagEventArgs e)
        {
            // A selection change without a reload only re-colours the rows. The row set itself
            // has not changed; with a reload the rows are coloured after it, since a new
            // crossing has no row before it.
            if (e.HasFlagTwo() && !e.HasFlagSixtyFour() && DataRoot.ResultsAvailable())
            {
                this.HighlightSelectedCrossing();
                this.grid.Invalidate();
            }
            // When flags sixty-four and two are both set, only this branch runs, because the
            // branch above excludes sixty-four; this branch does not check ResultsAvailable.
            if (e.HasFlagSixtyFour())
            {
                this.LoadPedCrossings();
                this.HighlightSelectedCrossing();
                this.grid.Invalidate();
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch: it saves the selected cell, clears values, rows and
        /// columns, adds headers, adds one row per crossing keyed by its number, restores the
        /// selection and then fills the values.
        /// </summary>
        public void LoadPedCrossings()
        {
            Nullable<GridCell> selected = this.grid.GetSelectedCell();
            this.grid.ClearCellValues();
            this.grid.ResetRows();
            this.grid.ResetColumns();
            ((LabelOptions)this.grid.GetRow(0)).SetScale(40.0);
            ((ItemOptions)this.grid.GetColumn(0)).SetText((string)ResourceStrings.xhw(67396));
            this.grid.AddColumn((string)ResourceStrings.xhw(81768), 1);
            this.grid.AddColumn((string)ResourceStrings.xhw(81804), 2);
            this.grid.AddColumn((string)ResourceStrings.xhw(81842), 3);
            this.grid.AddColumn((string)ResourceStrings.xhw(67520), 4);
            this.grid.AddColumn((string)ResourceStrings.xhw(67582), 5);

            // Rows follow the collection's order, which CellSelected relies on when it turns the
            // event's value back into a crossing with GetAt.
            foreach (PedCrossing k in ((PedCrossingCollection)((SignalController)this.DataRoot.JunctionGeometry).PedCrossings))
            {
                this.grid.AddRow((string)k.GetDebuggerDisplay3(), k.PedCrossingNum);
            }

            // The old cell is passed through ClampCell against the rebuilt grid before it is
            // restored, because the set of rows may now differ.
            if (selected.HasValue)
            {
                GridCell cell = selected.Value;
                selected = new Nullable<GridCell>(this.grid.ClampCell(in cell));
            }
            this.grid.SetSelectedCell(selected);

            // Data rows start at 1 because row 0 is the header row; both loops walk the same
            // collection, so the nth crossing's values land on data row n, in columns 1 to 5 as
            // added above.
            int e = 1;
            foreach (PedCrossing k in ((PedCrossingCollection)((SignalController)this.DataRoot.JunctionGeometry).PedCrossings))
            {
                this.grid.AddCellValue(e, 1, (float)k.PedCrossingWalkSpeed);
                this.grid.AddCellValue(e, 2, (float)k.GetConflictDistance());
                this.grid.AddCellValue(e, 3, (float)k.GetPedWalkTime());
                this.grid.AddCellValue(e, 4, k.PedToTrafficAdditionalPedClearanceTime);
                this.grid.AddCellValue(e, 5, (float)k.GetTotalPedClearanceTime());
                ++e;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Widens the columns from the 60 set in InitializeComponent to 75, then sends a flag-four
        /// update through the data root.
        /// </summary>
        private void Grid_Load(object a, EventArgs b)
        {
            this.grid.SetZoomX(75.0);
            this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
        }

        /// <summary>
        /// Styles are reset first so that only one row stays pink; with no single gesture or no
        /// owning crossing, the method returns with nothing highlighted.
        /// </summary>
        private void HighlightSelectedCrossing()
        {
            this.grid.ResetStyles();
            ((ColorPalette)this.grid.ColorScheme()).SetColor(HighlightStyle.Selected, Color.Pink);

            PedCrossing crossing = null;
            CompositeGesture gesture = this.DataRoot.SelectedItems.GetSingle<CompositeGesture>();
            if (gesture != null)
            {
                crossing = gesture.CurrentNode().GetOwner();
            }
            if (crossing == null)
            {
                return;
            }

            // The row is found by crossing number rather than by position, and only data columns 1
            // to 5 are coloured, not header column 0.
            int row = this.grid.FindRowIndex(crossing.PedCrossingNum);
            for (int column = 1; column <= 5; column++)
            {
                ((CellCategoryMap)this.grid.ColorScheme()).Categorize(new GridCell(row, column), HighlightStyle.Selected);
            }
        }

        /// <summary>
        /// Returns null when the selection is not a single CompositeGesture or when that gesture
        /// has no current node.
        /// </summary>
        private PedCrossing GetSelectedCrossing()
        {
            CompositeGesture gesture = this.DataRoot.SelectedItems.GetSingle<CompositeGesture>();
            if (gesture == null)
            {
                return null;
            }
            SignalPainter painter = gesture.CurrentNode();
            if (painter == null)
            {
                return null;
            }
            return painter.GetOwner();
        }

        private void CellSelected(object source, TransferEventArgs e)
        {
            Logger.Log(string.Format((string)ResourceStrings.xhw(81872), (object)e.Count(), (object)e.Limit()), CategoryAppender.GetDebugSettings(), Logger.LogLevel.Information, (string)ResourceStrings.xhw(81950), (string)ResourceStrings.xhw(56218), 112);

            // Clearing the selection and all three highlighted conflict definitions leaves the
            // crossing as the only highlighted item.
            this.DataRoot.SelectedItems.Clear();
            this.DataRoot.HighlightedPhaseConflictDefinition = null;
            this.DataRoot.HighlightedLaneConflictDefinition = null;
            this.DataRoot.HighlightedLaneToPedCrossingConflictDefinition = null;

            // When the selection is not final, the selection stays empty and only the flag-two
            // update is sent.
            if (e.IsFinal())
            {
                PedCrossing crossing = (PedCrossing)((PedCrossingCollection)((SignalController)this.DataRoot.JunctionGeometry).PedCrossings).GetAt(e.Count());
                this.DataRoot.SelectedItems.AddItem(new CompositeGesture(crossing.GetHitTester()));
            }

            this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
        }

        /// <summary>
        /// Asks the MDI parent to attach its tool window, but only for a final activation while a
        /// crossing is selected.
        /// </summary>
        private void GridCellActivated(object a, TransferEventArgs b)
        {
            PedCrossing crossing = this.GetSelectedCrossing();
            if (crossing != null && b.IsFinal())
            {
                (MdiParent as EditorForm).AttachToolWindow();
                this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
            }
        }

        /// <summary>
        /// Does the same as a cell activation, without the final check.
        /// </summary>
        private void EditButton_Click(object a, EventArgs b)
        {
            PedCrossing crossing = this.GetSelectedCrossing();
            if (crossing == null)
            {
                return;
            }
            (MdiParent as EditorForm).AttachToolWindow();
            this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
        }

        private void DeleteButton_Click(object a, EventArgs b)
        {
            PedCrossing crossing = this.GetSelectedCrossing();
            if (crossing == null)
            {
                return;
            }
            ((PedCrossingCollection)((SignalController)this.DataRoot.JunctionGeometry).PedCrossings).Remove(crossing);
            // The selection is cleared after the removal so that no gesture refers to a deleted
            // crossing. The undo checkpoint is taken after the removal and carries the crossing's
            // number.
            this.DataRoot.SelectedItems.Clear();
            ((UndoManager)AppSettingsStore.GetViewSettings()).CreateUndoCheckpoint(string.Format((string)ResourceStrings.xhw(16380), (object)crossing.PedCrossingNum));
            // Flags four and two are combined so that listeners handle both the data change and
            // the selection change in one update.
            this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour() | FlagEventArgs.GetFlagTwo()));
        }

        private void CloseButton_Click(object a, EventArgs b)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on every idle pass. Each step is null-checked because the data root, the gesture or
        /// its node may be absent, and edit and delete are enabled only when a crossing is
        /// selected.
        /// </summary>
        private void Application_Idle(object a, EventArgs b)
        {
            PedCrossing crossing = null;
            ConflictAnalyzer root = this.DataRoot;
            if (root != null)
            {
                CompositeGesture gesture = root.SelectedItems.GetSingle<CompositeGesture>();
                if (gesture != null)
                {
                    SignalPainter painter = gesture.CurrentNode();
                    if (painter != null)
                    {
                        crossing = painter.GetOwner();
                    }
                }
            }
            this.deleteButton.Enabled = crossing != null;
            this.editButton.Enabled = crossing != null;
        }

        private void PedCrossingForm_FormClosing(object a, FormClosingEventArgs b)
        {
            if (!this.Validate())
            {
                b.Cancel = false;
            }
            // Application.Idle is a static event, so both subscriptions would keep this form alive
            // and keep calling into it after it closes if they were not removed here.
            Application.Idle -= new EventHandler(this.Application_Idle);
            ConflictAnalyzer.RemoveResultsChangedHandler(new EventHandler<FlagEventArgs>(this.UpdateData));
        }

        #endregion Private Methods

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Lays out the controls. Grid selection is disabled, cells start at 60 by 18, and
        /// Grid_Load is attached so that the first data load waits until the grid has loaded.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PedCrossingForm));
            this.closeButton = new Button();
            this.grid = new GridControl();
            this.groupBox = new GroupBox();
            this.infoLabel = new Label();
            this.editButton = new Button();
            this.deleteButton = new Button();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();

            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Location = new Point(497, 319);
            this.closeButton.Name = (string)ResourceStrings.xhw(60130);
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = (string)ResourceStrings.xhw(8474);
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.CloseButton_Click);

            this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grid.AutoScroll = true;
            this.grid.AutoScrollMinSize = new Size(60, 18);
            this.grid.BackColor = SystemColors.Window;
            this.grid.BorderStyle = BorderStyle.FixedSingle;
            this.grid.SetHighlightColor(Color.White);
            this.grid.SetNumberFormat((string)ResourceStrings.xhw(59334));
            this.grid.SetZoomX(60.0);
            this.grid.SetZoomY(18.0);
            this.grid.LineColor = Color.Gray;
            this.grid.SetHeaderColor(Color.LightGray);
            this.grid.SetSelectionEnabled(false);
            this.grid.Location = new Point(8, 16);
            this.grid.Name = (string)ResourceStrings.xhw(82124);
            this.grid.SetSelectedCell(default(Nullable<GridCell>));
            this.grid.SetShowFocusRectangle(true);
            this.grid.Size = new Size(472, 286);
            this.grid.TabIndex = 0;
            this.grid.SetTextColor(Color.Black);
            this.grid.Load += new EventHandler(this.Grid_Load);

            this.groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox.Controls.Add(this.infoLabel);
            this.groupBox.Controls.Add(this.editButton);
            this.groupBox.Controls.Add(this.grid);
            this.groupBox.Controls.Add(this.deleteButton);
            this.groupBox.Location = new Point(8, 8);
            this.groupBox.Margin = new Padding(0);
            this.groupBox.Name = (string)ResourceStrings.xhw(82174);
            this.groupBox.Padding = new Padding(8, 3, 8, 3);
            this.groupBox.Size = new Size(577, 308);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;

            this.infoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.infoLabel.Location = new Point(486, 16);
            this.infoLabel.Name = (string)ResourceStrings.xhw(82208);
            this.infoLabel.Size = new Size(70, 67);
            this.infoLabel.TabIndex = 1;
            this.infoLabel.Text = (string)ResourceStrings.xhw(82246);
            this.infoLabel.TextAlign = ContentAlignment.MiddleCenter;

            this.editButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.editButton.Location = new Point(486, 86);
            this.editButton.Name = (string)ResourceStrings.xhw(82336);
            this.editButton.Size = new Size(75, 35);
            this.editButton.TabIndex = 2;
            this.editButton.Text = (string)ResourceStrings.xhw(82376);
            this.editButton.UseVisualStyleBackColor = true;
            this.editButton.Click += new EventHandler(this.EditButton_Click);

            this.deleteButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.deleteButton.Location = new Point(486, 127);
            this.deleteButton.Name = (string)ResourceStrings.xhw(82414);
            this.deleteButton.Size = new Size(75, 35);
            this.deleteButton.TabIndex = 3;
            this.deleteButton.Text = (string)ResourceStrings.xhw(82458);
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new EventHandler(this.DeleteButton_Click);

            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(597, 348);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.groupBox);
            this.Icon = (Icon)resources.GetObject((string)ResourceStrings.xhw(1434));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(476, 350);
            this.Name = (string)ResourceStrings.xhw(82500);
            this.Padding = new Padding(8, 8, 8, 3);
            this.SizeGripStyle = SizeGripStyle.Show;
            this.Text = (string)ResourceStrings.xhw(31456);
            this.FormClosing += new FormClosingEventHandler(this.PedCrossingForm_FormClosing);
            this.groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Private Methods
    }
}
