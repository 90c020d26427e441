/*
 * Lets the user edit an IntergreenSettings object in a PropertyGrid. Edits go to a separate copy
 * built in the constructor. OK and Apply copy that copy back into the caller's object and record
 * an undo checkpoint, and Apply also asks the ConflictAnalyzer root to refresh. Defaults reloads
 * both objects from the stored junction settings. Cancel only closes the form, so it does not
 * revert anything already written by Apply or Defaults.
 */
namespace App.Settings2
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using App.Events2;
    using Host;
    using Resources3;
    using Traffic.Settings2;
    using TrafficSignals.Conflicts;

    public class PropertyDialog : Form
    {
        /// <summary>
        /// The caller's object, which only OK, Apply and Defaults change.
        /// </summary>
        private readonly IntergreenSettings originalSettings;
        /// <summary>
        /// The working copy shown in the grid, so grid edits stay out of originalSettings until
        /// they are committed.
        /// </summary>
        private readonly IntergreenSettings editedSettings;
        private IContainer components;
        private Button defaultsButton;
        protected PropertyGrid propertyGrid;
        private Button okButton;
        private Button cancelButton;
        private Button applyButton;
        private Label headerLabel;

        public PropertyDialog(IntergreenSettings settings)
        {
            this.InitializeComponent();
            this.originalSettings = settings;
            this.editedSettings = new IntergreenSettings(settings);
        }

        public ConflictAnalyzer DataRoot
        {
            get
            {
                // Casts the shared data root, so a root of any other type throws
                // InvalidCastException.
                return (ConflictAnalyzer) AppSettingsStore.DataRoot;
            }
        }

        private static string ResolveString(int id)
        {
            return ResourceStrings.xhw(id);
        }

        /// <summary>
        /// Walks from the current selection up to the root item, then selects the root's first
        /// child. This needs a selected item and a root with at least one child.
        /// </summary>
        private void collapseToTopLevel()
        {
            GridItem selectedGridItem = this.propertyGrid.SelectedGridItem;
            while (null != selectedGridItem.Parent)
            {
                selectedGridItem = selectedGridItem.Parent;
            }
            this.propertyGrid.SelectedGridItem = selectedGridItem.GridItems[0];
        }

        private void PropertyDialog_Load(object sender, EventArgs e)
        {
            // The grid must be given its object and refreshed before collapseToTopLevel, which
            // reads the selection built from it.
            this.propertyGrid.SelectedObject = this.editedSettings;
            this.propertyGrid.Refresh();
            this.collapseToTopLevel();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            this.originalSettings.CopyFrom(this.editedSettings);
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(ResolveString(42162));
            this.Close();
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            this.originalSettings.CopyFrom(this.editedSettings);
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(ResolveString(42162));
            // Unlike OK, this keeps the dialog open and passes every flag so that all listeners
            // refresh.
            this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetAllFlags()));
        }

        private void DefaultsButton_Click(object sender, EventArgs e)
        {
            // Both objects are reset so the grid and the caller's settings agree; the undo
            // checkpoint is recorded after the change.
            this.originalSettings.LoadFrom(AppSettingsStore.GetJunctionSettings());
            this.editedSettings.LoadFrom(AppSettingsStore.GetJunctionSettings());
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(ResolveString(42214));
            this.propertyGrid.Refresh();
            this.DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetAllFlags()));
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertyDialog));
            this.defaultsButton = new Button();
            this.propertyGrid = new PropertyGrid();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.applyButton = new Button();
            this.headerLabel = new Label();
            this.SuspendLayout();
            this.defaultsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.defaultsButton.Location = new Point(12, 331);
            this.defaultsButton.Name = ResolveString(37642);
            this.defaultsButton.Size = new Size(106, 23);
            this.defaultsButton.TabIndex = 2;
            this.defaultsButton.Text = ResolveString(41034);
            this.defaultsButton.UseVisualStyleBackColor = true;
            this.defaultsButton.Click += new EventHandler(this.DefaultsButton_Click);
            this.propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.propertyGrid.Location = new Point(10, 32);
            this.propertyGrid.Name = ResolveString(41072);
            this.propertyGrid.Size = new Size(999, 281);
            this.propertyGrid.TabIndex = 1;
            this.propertyGrid.ToolbarVisible = false;
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(784, 331);
            this.okButton.Name = ResolveString(274);
            this.okButton.Size = new Size(71, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = ResolveString(288);
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.OKButton_Click);
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(938, 331);
            this.cancelButton.Name = ResolveString(1840);
            this.cancelButton.Size = new Size(71, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = ResolveString(1862);
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            this.applyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.applyButton.Location = new Point(861, 331);
            this.applyButton.Name = ResolveString(41100);
            this.applyButton.Size = new Size(71, 23);
            this.applyButton.TabIndex = 4;
            this.applyButton.Text = ResolveString(37740);
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new EventHandler(this.ApplyButton_Click);
            this.headerLabel.Location = new Point(7, 9);
            this.headerLabel.Name = ResolveString(7778);
            this.headerLabel.Size = new Size(722, 20);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = ResolveString(42288);
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(1021, 366);
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.defaultsButton);
            this.Controls.Add(this.propertyGrid);
            this.Icon = (Icon) resources.GetObject(ResolveString(1434));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(376, 260);
            this.Name = ResolveString(42602);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = ResolveString(42644);
            this.Load += new EventHandler(this.PropertyDialog_Load);
            this.ResumeLayout(false);
        }
    }
}
