/*
 * Builds a Windows Forms editor for the logging setup. On load it copies Log's global console and
 * file switches into two check boxes, then fills two grids from Log.GetActiveSinks: one row per
 * log target with its console and file write modes, and one row per entry of each target with its
 * console and file levels. Each row keeps its live LogTarget or LogEvent in Tag. When a combo
 * drop-down closes, the chosen value is written straight onto that object, picked by column index.
 * Save writes the current state to the settings file at LogPaths.GetFilePath and closes the form.
 */
namespace LoggingConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using App.Logging;
    using App.Paths;
    using Configuration;
    using Logging;
    using LogEvents;
    using UtilityPrimitives;

    public class MainForm : Form
    {
        /// <summary>
        /// Shared by both grids: holds every combo editing control that already has a
        /// DropDownClosed handler, so each control is hooked only once.
        /// </summary>
        private readonly List<Control> hookedEditingControls;
        private IContainer components;
        private DataGridView targetsGrid;
        private DataGridView eventsGrid;
        private Button saveButton;
        private SplitContainer splitContainer;
        private CheckBox consoleLoggingCheckBox;
        private CheckBox fileLoggingCheckBox;

        public MainForm()
        {
            // Controls are created and their events wired here, before the list exists; the list
            // is ready before Load, where the first grid events can occur.
            InitializeComponent();
            this.hookedEditingControls = new List<Control>();
        }

        /// <summary>
        /// Every caption, column name, control name, format string and combo member name in this
        /// form comes through this lookup by numeric id.
        /// </summary>
        internal static string GetResourceString(int id)
        {
            return ay.ResourceStrings.aqv(id);
        }

        /// <summary>
        /// The order of columns fixes the indices used elsewhere: targets grid 0 text, 1 console
        /// mode, 2 file mode; events grid 0 target, 1 source, 2 message, 3 console level, 4 file
        /// level. PopulateGrids adds cells in the same order and the drop-down handlers test 1/2
        /// and 3/4, so any reordering must change all three places together.
        /// </summary>
        private void InitializeColumns()
        {
            DataGridViewTextBoxColumn targetColumn = new DataGridViewTextBoxColumn();
            targetColumn.Name = GetResourceString(3486);
            targetColumn.HeaderText = GetResourceString(3486);
            targetColumn.Width = 175;
            this.targetsGrid.Columns.Add(targetColumn);

            DataGridViewComboBoxColumn consoleModeColumn = new DataGridViewComboBoxColumn();
            consoleModeColumn.HeaderText = GetResourceString(3506);
            consoleModeColumn.Name = GetResourceString(3580);
            consoleModeColumn.MaxDropDownItems = 5;
            consoleModeColumn.FlatStyle = FlatStyle.Flat;
            consoleModeColumn.Width = 175;
            this.targetsGrid.Columns.Add(consoleModeColumn);

            DataGridViewComboBoxColumn fileModeColumn = new DataGridViewComboBoxColumn();
            fileModeColumn.HeaderText = GetResourceString(3620);
            fileModeColumn.Name = GetResourceString(3688);
            fileModeColumn.MaxDropDownItems = 5;
            fileModeColumn.FlatStyle = FlatStyle.Flat;
            fileModeColumn.Width = 175;
            this.targetsGrid.Columns.Add(fileModeColumn);

            DataGridViewTextBoxColumn eventTargetColumn = new DataGridViewTextBoxColumn();
            eventTargetColumn.Name = GetResourceString(3486);
            eventTargetColumn.HeaderText = GetResourceString(3486);
            eventTargetColumn.Width = 175;
            this.eventsGrid.Columns.Add(eventTargetColumn);

            DataGridViewTextBoxColumn sourceColumn = new DataGridViewTextBoxColumn();
            sourceColumn.Name = GetResourceString(3722);
            sourceColumn.HeaderText = GetResourceString(3722);
            sourceColumn.Width = 250;
            this.eventsGrid.Columns.Add(sourceColumn);

            DataGridViewTextBoxColumn messageColumn = new DataGridViewTextBoxColumn();
            messageColumn.Name = GetResourceString(3750);
            messageColumn.HeaderText = GetResourceString(3750);
            messageColumn.Width = 300;
            this.eventsGrid.Columns.Add(messageColumn);

            // The level columns reuse the header and name ids of the mode columns in the targets
            // grid, only narrower.
            DataGridViewComboBoxColumn consoleLevelColumn = new DataGridViewComboBoxColumn();
            consoleLevelColumn.HeaderText = GetResourceString(3506);
            consoleLevelColumn.Name = GetResourceString(3580);
            consoleLevelColumn.MaxDropDownItems = 5;
            consoleLevelColumn.FlatStyle = FlatStyle.Flat;
            consoleLevelColumn.Width = 113;
            this.eventsGrid.Columns.Add(consoleLevelColumn);

            DataGridViewComboBoxColumn fileLevelColumn = new DataGridViewComboBoxColumn();
            fileLevelColumn.HeaderText = GetResourceString(3620);
            fileLevelColumn.Name = GetResourceString(3688);
            fileLevelColumn.MaxDropDownItems = 5;
            fileLevelColumn.FlatStyle = FlatStyle.Flat;
            fileLevelColumn.Width = 113;
            this.eventsGrid.Columns.Add(fileLevelColumn);
        }

        /// <summary>
        /// Both grids are made editable, but every text cell is then set read-only, which leaves
        /// only the combo cells open to the user.
        /// </summary>
        private void PopulateGrids()
        {
            this.targetsGrid.ReadOnly = false;
            this.eventsGrid.ReadOnly = false;
            this.targetsGrid.RowHeadersVisible = false;
            this.eventsGrid.RowHeadersVisible = false;

            // After each target's row, that target's entries are appended to the events grid, so
            // events appear grouped by target in sink order.
            foreach (LogTarget target in Log.GetActiveSinks())
            {
                DataGridViewRow targetRow = new DataGridViewRow();
                // The row keeps the live target object; TargetComboBox_DropDownClosed reads it
                // back and applies edits to it directly.
                targetRow.Tag = target;

                DataGridViewTextBoxCell formatCell = new DataGridViewTextBoxCell();
                formatCell.Value = target.GetFormat();
                targetRow.Cells.Add(formatCell);
                formatCell.ReadOnly = true;

                DataGridViewComboBoxCell consoleModeCell = new DataGridViewComboBoxCell();
                // These two ids name the properties of ComboBoxItem that the cell shows and uses
                // as its value.
                consoleModeCell.DisplayMember = GetResourceString(3776);
                consoleModeCell.ValueMember = GetResourceString(3810);
                // Stays null if no enum value equals the target's current mode, and the cell then
                // shows nothing selected.
                GeneralUIUtilities.ComboBoxItem<LogTarget.WriteMode> selectedConsoleMode = null;
                // One item is added per enum value, labelled by ToModeString; the item whose value
                // equals AllowWriteToConsole becomes the cell's value.
                foreach (LogTarget.WriteMode mode in Enum.GetValues(typeof(LogTarget.WriteMode)))
                {
                    GeneralUIUtilities.ComboBoxItem<LogTarget.WriteMode> item =
                        new GeneralUIUtilities.ComboBoxItem<LogTarget.WriteMode>(mode, (string)LogTarget.ToModeString(mode));
                    consoleModeCell.Items.Add(item);
                    if (mode == target.AllowWriteToConsole)
                    {
                        selectedConsoleMode = item;
                    }
                }
                // The cell value is the ComboBoxItem object itself, not the bare enum value,
                // matching the items added above.
                consoleModeCell.Value = selectedConsoleMode;
                targetRow.Cells.Add(consoleModeCell);

                DataGridViewComboBoxCell fileModeCell = new DataGridViewComboBoxCell();
                fileModeCell.DisplayMember = GetResourceString(3776);
                fileModeCell.ValueMember = GetResourceString(3810);
                GeneralUIUtilities.ComboBoxItem<LogTarget.WriteMode> selectedFileMode = null;
                foreach (LogTarget.WriteMode mode in Enum.GetValues(typeof(LogTarget.WriteMode)))
                {
                    GeneralUIUtilities.ComboBoxItem<LogTarget.WriteMode> item =
                        new GeneralUIUtilities.ComboBoxItem<LogTarget.WriteMode>(mode, (string)LogTarget.ToModeString(mode));
                    fileModeCell.Items.Add(item);
                    if (mode == target.AllowWriteToFile)
                    {
                        selectedFileMode = item;
                    }
                }
                fileModeCell.Value = selectedFileMode;
                targetRow.Cells.Add(fileModeCell);

                this.targetsGrid.Rows.Add(targetRow);

                foreach (LogEvent logEvent in target.GetEntries())
                {
                    DataGridViewRow eventRow = new DataGridViewRow();
                    eventRow.Tag = logEvent;

                    DataGridViewTextBoxCell targetCell = new DataGridViewTextBoxCell();
                    // The target text comes from the event's own target via GetTarget, cast to
                    // LogTarget, not from the loop variable.
                    targetCell.Value = ((LogTarget)logEvent.GetTarget()).GetFormat();
                    eventRow.Cells.Add(targetCell);
                    targetCell.ReadOnly = true;

                    DataGridViewTextBoxCell sourceCell = new DataGridViewTextBoxCell();
                    sourceCell.Value = logEvent.GetSource();
                    eventRow.Cells.Add(sourceCell);
                    sourceCell.ReadOnly = true;

                    DataGridViewTextBoxCell messageCell = new DataGridViewTextBoxCell();
                    messageCell.Value = logEvent.GetMessage();
                    eventRow.Cells.Add(messageCell);
                    messageCell.ReadOnly = true;

                    DataGridViewComboBoxCell consoleLevelCell = new DataGridViewComboBoxCell();
                    consoleLevelCell.DisplayMember = GetResourceString(3776);
                    consoleLevelCell.ValueMember = GetResourceString(3810);
                    GeneralUIUtilities.ComboBoxItem<Log.LogLevel> selectedConsoleLevel = null;
                    // Level items are labelled with the enum name via ToString, whereas write
                    // modes use LogTarget.ToModeString.
                    foreach (Log.LogLevel level in Enum.GetValues(typeof(Log.LogLevel)))
                    {
                        GeneralUIUtilities.ComboBoxItem<Log.LogLevel> item =
                            new GeneralUIUtilities.ComboBoxItem<Log.LogLevel>(level, level.ToString());
                        consoleLevelCell.Items.Add(item);
                        if (level == logEvent.GetConsoleLevel())
                        {
                            selectedConsoleLevel = item;
                        }
                    }
                    consoleLevelCell.Value = selectedConsoleLevel;
                    eventRow.Cells.Add(consoleLevelCell);
                    // Set explicitly so that, in the events grid, only the two level columns take
                    // input.
                    consoleLevelCell.ReadOnly = false;

                    DataGridViewComboBoxCell fileLevelCell = new DataGridViewComboBoxCell();
                    fileLevelCell.DisplayMember = GetResourceString(3776);
                    fileLevelCell.ValueMember = GetResourceString(3810);
                    GeneralUIUtilities.ComboBoxItem<Log.LogLevel> selectedFileLevel = null;
                    foreach (Log.LogLevel level in Enum.GetValues(typeof(Log.LogLevel)))
                    {
                        GeneralUIUtilities.ComboBoxItem<Log.LogLevel> item =
                            new GeneralUIUtilities.ComboBoxItem<Log.LogLevel>(level, level.ToString());
                        fileLevelCell.Items.Add(item);
                        if (level == logEvent.GetFileLevel())
                        {
                            selectedFileLevel = item;
                        }
                    }
                    fileLevelCell.Value = selectedFileLevel;
                    eventRow.Cells.Add(fileLevelCell);
                    fileLevelCell.ReadOnly = false;

                    this.eventsGrid.Rows.Add(eventRow);
                }
            }
        }

        /// <summary>
        /// The check boxes are set first: assigning Checked raises CheckedChanged when the value
        /// differs from the unchecked default, so the handlers write the same value back to Log
        /// and, for file logging, may call PrepareLogFile. Columns must exist before PopulateGrids
        /// adds rows whose cells line up with them.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            this.consoleLoggingCheckBox.Checked = Log.AllowLoggingToConsole;
            this.fileLoggingCheckBox.Checked = Log.AllowLoggingToFile;
            InitializeColumns();
            PopulateGrids();
        }

        /// <summary>
        /// Looks only at combo cells and prints row, column, value and value type to the console;
        /// it changes no logging state.
        /// </summary>
        private void TargetsGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewComboBoxCell cell = this.targetsGrid.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewComboBoxCell;
            if (cell == null)
            {
                return;
            }
            Console.WriteLine(string.Format(GetResourceString(3832), e.RowIndex, e.ColumnIndex, cell.Value, cell.Value.GetType()));
        }

        /// <summary>
        /// Runs each time the grid shows an editor; editors that are not combo boxes are ignored.
        /// </summary>
        private void TargetsGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewComboBoxEditingControl comboBox = e.Control as DataGridViewComboBoxEditingControl;
            if (comboBox == null)
            {
                return;
            }
            // Subscribing again would add a second DropDownClosed handler, and each selection
            // would then be applied twice. The printed count covers both grids, since the list is
            // shared.
            if (this.hookedEditingControls.Contains(comboBox))
            {
                Console.WriteLine(string.Format(GetResourceString(3900), this.hookedEditingControls.Count));
                return;
            }
            this.hookedEditingControls.Add(comboBox);
            comboBox.DropDownClosed += new EventHandler(TargetComboBox_DropDownClosed);
        }

        private void EventsGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            DataGridViewComboBoxEditingControl comboBox = e.Control as DataGridViewComboBoxEditingControl;
            if (comboBox == null)
            {
                return;
            }
            if (this.hookedEditingControls.Contains(comboBox))
            {
                Console.WriteLine(string.Format(GetResourceString(3900), this.hookedEditingControls.Count));
                return;
            }
            this.hookedEditingControls.Add(comboBox);
            // Same hooking as for the targets grid, but routed to the handler that updates log
            // events.
            comboBox.DropDownClosed += new EventHandler(EventComboBox_DropDownClosed);
        }

        /// <summary>
        /// Applies a closed drop-down's selection to the LogTarget in the edited row: the row comes
        /// from EditingControlRowIndex and the column from the first selected cell.
        /// </summary>
        private void TargetComboBox_DropDownClosed(object sender, EventArgs e)
        {
            DataGridViewComboBoxEditingControl comboBox = sender as DataGridViewComboBoxEditingControl;
            if (comboBox == null)
            {
                return;
            }
            LogTarget target = this.targetsGrid.Rows[comboBox.EditingControlRowIndex].Tag as LogTarget;
            if (target == null)
            {
                return;
            }
            // Null when the drop-down closed with nothing selected; nothing is changed then.
            GeneralUIUtilities.ComboBoxItem<LogTarget.WriteMode> selected = comboBox.SelectedItem as GeneralUIUtilities.ComboBoxItem<LogTarget.WriteMode>;
            if (selected == null)
            {
                return;
            }
            // Index 1 is the console-mode column and 2 the file-mode column from
            // InitializeColumns; for example, a choice made in column 2 sets AllowWriteToFile, and
            // any other column is ignored.
            int columnIndex = this.targetsGrid.SelectedCells[0].ColumnIndex;
            if (columnIndex == 1)
            {
                target.AllowWriteToConsole = selected.ItemValue;
            }
            else if (columnIndex == 2)
            {
                target.AllowWriteToFile = selected.ItemValue;
            }
        }

        /// <summary>
        /// Same flow as TargetComboBox_DropDownClosed, but sets the console or file level of the
        /// LogEvent stored in the edited row's Tag.
        /// </summary>
        private void EventComboBox_DropDownClosed(object sender, EventArgs e)
        {
            DataGridViewComboBoxEditingControl comboBox = sender as DataGridViewComboBoxEditingControl;
            if (comboBox == null)
            {
                return;
            }
            LogEvent logEvent = this.eventsGrid.Rows[comboBox.EditingControlRowIndex].Tag as LogEvent;
            if (logEvent == null)
            {
                return;
            }
            GeneralUIUtilities.ComboBoxItem<Log.LogLevel> selected = comboBox.SelectedItem as GeneralUIUtilities.ComboBoxItem<Log.LogLevel>;
            if (selected == null)
            {
                return;
            }
            // Columns 3 and 4 are the console-level and file-level columns of the events grid; the
            // text columns 0 to 2 never reach here with a level item.
            int columnIndex = this.eventsGrid.SelectedCells[0].ColumnIndex;
            if (columnIndex == 3)
            {
                logEvent.SetConsoleLevel(selected.ItemValue);
            }
            else if (columnIndex == 4)
            {
                logEvent.SetFileLevel(selected.ItemValue);
            }
        }

        /// <summary>
        /// Edits were already applied to the live objects as they were made, so this step only
        /// writes them out. The builder's XML goes to the settings file at the path from LogPaths,
        /// and the form closes only after SaveDocument returns.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            new SettingsFile((string)LogPaths.GetFilePath()).SaveDocument((XElement)new ar.SettingsXmlBuilder().ajf());
            Close();
        }

        private void ConsoleLoggingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Takes effect at once on the global Log switch, not only on save.
            Log.AllowLoggingToConsole = this.consoleLoggingCheckBox.Checked;
        }

        private void FileLoggingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The switch is set first because the condition below reads it back from Log.
            Log.AllowLoggingToFile = this.fileLoggingCheckBox.Checked;
            // The log file is prepared only when file logging is being turned on and the directory
            // is not ready; turning it off does nothing more.
            if (!Log.IsLogDirectoryReady() && Log.AllowLoggingToFile)
            {
                Log.PrepareLogFile();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose and one exists, then
            // lets Form release its own resources.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a horizontal split with the targets grid in the top panel and the events grid
        /// in the bottom panel, the two check boxes above it, and Save at the bottom right. Save is
        /// the AcceptButton, so Enter triggers it. Only the targets grid gets a CellValueChanged
        /// handler, while both grids hook EditingControlShowing. Layout is suspended while
        /// properties are set and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.targetsGrid = new DataGridView();
            this.eventsGrid = new DataGridView();
            this.saveButton = new Button();
            this.splitContainer = new SplitContainer();
            this.consoleLoggingCheckBox = new CheckBox();
            this.fileLoggingCheckBox = new CheckBox();
            ((ISupportInitialize)this.targetsGrid).BeginInit();
            ((ISupportInitialize)this.eventsGrid).BeginInit();
            ((ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // targetsGrid
            // 
            this.targetsGrid.AllowUserToAddRows = false;
            this.targetsGrid.AllowUserToDeleteRows = false;
            this.targetsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.targetsGrid.Dock = DockStyle.Fill;
            this.targetsGrid.Location = new Point(0, 0);
            this.targetsGrid.Name = GetResourceString(3964);
            this.targetsGrid.Size = new Size(988, 285);
            this.targetsGrid.TabIndex = 0;
            this.targetsGrid.CellValueChanged += new DataGridViewCellEventHandler(TargetsGrid_CellValueChanged);
            this.targetsGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(TargetsGrid_EditingControlShowing);
            // 
            // eventsGrid
            // 
            this.eventsGrid.AllowUserToAddRows = false;
            this.eventsGrid.AllowUserToDeleteRows = false;
            this.eventsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eventsGrid.Dock = DockStyle.Fill;
            this.eventsGrid.Location = new Point(0, 0);
            this.eventsGrid.Name = GetResourceString(3994);
            this.eventsGrid.Size = new Size(988, 281);
            this.eventsGrid.TabIndex = 0;
            this.eventsGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(EventsGrid_EditingControlShowing);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.saveButton.Location = new Point(925, 611);
            this.saveButton.Name = GetResourceString(4030);
            this.saveButton.Size = new Size(75, 23);
            this.saveButton.TabIndex = 3;
            this.saveButton.Text = GetResourceString(4044);
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new EventHandler(SaveButton_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer.Location = new Point(12, 35);
            this.splitContainer.Name = GetResourceString(4052);
            this.splitContainer.Orientation = Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.targetsGrid);
            this.splitContainer.Panel2.Controls.Add(this.eventsGrid);
            this.splitContainer.Size = new Size(988, 570);
            this.splitContainer.SplitterDistance = 285;
            this.splitContainer.TabIndex = 2;
            // 
            // consoleLoggingCheckBox
            // 
            this.consoleLoggingCheckBox.AutoSize = true;
            this.consoleLoggingCheckBox.Location = new Point(12, 12);
            this.consoleLoggingCheckBox.Name = GetResourceString(4086);
            this.consoleLoggingCheckBox.Size = new Size(139, 17);
            this.consoleLoggingCheckBox.TabIndex = 0;
            this.consoleLoggingCheckBox.Text = GetResourceString(4120);
            this.consoleLoggingCheckBox.UseVisualStyleBackColor = true;
            this.consoleLoggingCheckBox.CheckedChanged += new EventHandler(ConsoleLoggingCheckBox_CheckedChanged);
            // 
            // fileLoggingCheckBox
            // 
            this.fileLoggingCheckBox.AutoSize = true;
            this.fileLoggingCheckBox.Location = new Point(157, 12);
            this.fileLoggingCheckBox.Name = GetResourceString(4168);
            this.fileLoggingCheckBox.Size = new Size(117, 17);
            this.fileLoggingCheckBox.TabIndex = 1;
            this.fileLoggingCheckBox.Text = GetResourceString(4196);
            this.fileLoggingCheckBox.UseVisualStyleBackColor = true;
            this.fileLoggingCheckBox.CheckedChanged += new EventHandler(FileLoggingCheckBox_CheckedChanged);
            // 
            // MainForm
            // 
            this.AcceptButton = this.saveButton;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1012, 646);
            this.Controls.Add(this.fileLoggingCheckBox);
            this.Controls.Add(this.consoleLoggingCheckBox);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.saveButton);
            this.Name = GetResourceString(4238);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = GetResourceString(4284);
            this.Load += new EventHandler(MainForm_Load);
            ((ISupportInitialize)this.targetsGrid).EndInit();
            ((ISupportInitialize)this.eventsGrid).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
