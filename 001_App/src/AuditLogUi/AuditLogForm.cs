/*
 * Shows the audit log records of the ConflictAnalyzer data root in a three-column list and lets
 * the user add, edit and delete them through InputDialog. Each change writes to the record list,
 * creates an undo checkpoint, then calls RefreshRecords, which rebuilds the list and reselects the
 * record held in selectedRecord. That field is shared by the list's selection handler, the button
 * handlers and the idle handler that enables Edit and Delete. The form subscribes to
 * Application.Idle and to analyzer result changes when constructed, and unsubscribes when closing.
 */
using Dialogs;
using TrafficSignals.Conflicts;
using App.Events2;
using UndoCheckpoints;
using Resources3;
using Host;
using MdiPinning;
using LayerCollections;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Layers;

namespace AuditLogUi {
public class AuditLogForm : PinnableMdiForm
	{
	/// <summary>
	/// Record to show as selected; set by selection changes and by add and delete so RefreshRecords
	/// can reselect it after rebuilding the items.
	/// </summary>
	private Layer selectedRecord;
	private IContainer components;
	private Button addButton;
	private Button editButton;
	private Button deleteButton;
	private Button closeButton;
	private ColumnHeader dataColumn;
	private ColumnHeader descriptionColumn;
	private ColumnHeader userColumn;
	internal ListView recordsListView;
	static AuditLogForm()
	{
		ResourceStrings.xhr();
	}
	public AuditLogForm()
	{
		InitializeComponent();
		// Both handlers are removed again in AuditLogForm_FormClosing, so a closed form stops
		// receiving idle and results-changed calls.
		Application.Idle += Application_Idle;
		ConflictAnalyzer.AddResultsChangedHandler(UpdateData);
	}
	public ConflictAnalyzer DataRoot
	{
		get
		{
			return (ConflictAnalyzer)AppSettingsStore.DataRoot;
		}
	}
	public override string FormName
	{
		
		get
		{
			return ResourceStrings.xhw(7910);
		}
	}
	private void AuditLogForm_Load(object sender, EventArgs e)
	{
		RefreshRecords();
	}
	private void RefreshRecords()
	{
		recordsListView.Enabled = true;
		recordsListView.Items.Clear();
		// position counts from 1 while selectedIndex counts from 0; a match on the third record
		// gives selectedIndex 2.
		int position = 1;
		int selectedIndex = -1;
		foreach(Layer record in (LayerList)DataRoot.AuditLogRecords)
		{
			ListViewItem listViewItem = new ListViewItem();
			listViewItem.Tag = record;
			listViewItem.Text = record.Station;
			// Line breaks in the signal text are replaced so the description cell stays on one
			// row; the tooltip keeps the full text.
			string what = record.Signal.Replace(System.Environment.NewLine, ResourceStrings.xhw(7952));
			listViewItem.SubItems.Add(what);
			listViewItem.SubItems.Add(record.Id);
			listViewItem.ToolTipText = record.Signal;
			recordsListView.Items.Add(listViewItem);
			if(selectedRecord == record)
			{
				selectedIndex = position - 1;
			}
			position++;
		}
		// With no match, for example a deselected or removed record, the rebuilt list has no
		// selection.
		if(selectedIndex < 0)
		{
			return;
		}
		recordsListView.SelectedItems.Clear();
		recordsListView.SelectedIndices.Add(selectedIndex);
		// Focusing the list and scrolling to the row keep the reselected record visible to the
		// user.
		recordsListView.Items[selectedIndex].Focused = true;
		recordsListView.Focus();
		recordsListView.EnsureVisible(selectedIndex);
	}
	private void addButton_Click(object sender, EventArgs e)
	{
		InputDialog dialog = new InputDialog(false);
		try
		{
			if(dialog.ShowDialog(this) == DialogResult.OK)
			{
				// The new record takes the list's next free index, which also goes into the undo
				// checkpoint text.
				int num = ((LayerList)DataRoot.AuditLogRecords).AvailableNewTrackIndex;
				Layer value2 = (Layer)((LayerList)DataRoot.AuditLogRecords).NewTrack(num, dialog.Timestamp, dialog.Caption, dialog.Notes);
				selectedRecord = value2;
				((UndoManager)AppSettingsStore.GetViewSettings()).CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(7958), num));
			}
		}
		finally
		{
			if (dialog != null)
			{
				((IDisposable)(dialog)).Dispose();
			}
		}
		// Runs even when the dialog is cancelled, so the list is rebuilt either way.
		RefreshRecords();
	}
	private void editButton_Click(object sender, EventArgs e)
	{
		if (selectedRecord == null)
		{
			return;
		}
		// Constructed with true, unlike add, and prefilled from the selected record before
		// showing.
		InputDialog dialog = new InputDialog(true);
		try
		{
			dialog.Caption = selectedRecord.Station;
			dialog.Notes = selectedRecord.Signal;
			dialog.Timestamp = selectedRecord.Id;
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				selectedRecord.Station = dialog.Caption;
				selectedRecord.Signal = dialog.Notes;
				selectedRecord.Id = dialog.Timestamp;
				((UndoManager)AppSettingsStore.GetViewSettings()).CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(8018), selectedRecord.Index));
			}
		}
		finally
		{
			if ((dialog != null))
			{
				((IDisposable)(dialog)).Dispose();
			}
		}
		RefreshRecords();
	}
	private void deleteButton_Click(object sender, EventArgs e)
	{
		if (selectedRecord == null)
		{
			return;
		}
		// The neighbour to select is chosen before removal: with 5 records, deleting number 3
		// selects number 4, and deleting number 5 (not below Count) selects number 4.
		int type = selectedRecord.Index;
		Layer nextRecord;
		if (type < ((LayerList)DataRoot.AuditLogRecords).Count)
		{
			nextRecord = (Layer)((LayerList)DataRoot.AuditLogRecords).GetNumberedTrack(type + 1);
		}
		else
		{
			nextRecord = (Layer)((LayerList)DataRoot.AuditLogRecords).GetNumberedTrack(type - 1);
		}
		selectedRecord = nextRecord;
		((LayerList)DataRoot.AuditLogRecords).RemoveNumberedTrack(type);
		((UndoManager)AppSettingsStore.GetViewSettings()).CreateUndoCheckpoint(string.Format(ResourceStrings.xhw(8072), type));
		RefreshRecords();
	}
	private void btnClose(object sender, EventArgs e)
	{
		Close();
	}
	private void recordsListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
	{
		if(e.IsSelected)
		{
			// Tag holds the Layer stored on the item by RefreshRecords.
			selectedRecord = (Layer)e.Item.Tag;
			return;
		}
		// Deselecting clears the record, so the next idle pass disables Edit and Delete.
		selectedRecord = null;
	}
	private void Application_Idle(object sender, EventArgs e)
	{
		UpdateButtons();
	}
	/// <summary>
	/// Called on every Application.Idle, so button state follows selectedRecord without explicit
	/// calls after each change.
	/// </summary>
	private void UpdateButtons()
	{
		editButton.Enabled = (selectedRecord != null);
		deleteButton.Enabled = (selectedRecord != null);
	}
	private void recordsListView_MouseDoubleClick(object sender, MouseEventArgs e)
	{
		// Reuses the edit handler, which does nothing when no record is selected.
		editButton_Click(sender, e);
	}
	public void UpdateData(object obj, FlagEventArgs e)
	{
		RefreshRecords();
	}
	private void AuditLogForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		Application.Idle -= Application_Idle;
		ConflictAnalyzer.RemoveResultsChangedHandler(UpdateData);
	}
	protected override void Dispose(bool disposing)
	{
		if(disposing && components != null)
		{
			((IDisposable)(components)).Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// The placeholder empty list item added here is cleared on load when RefreshRecords rebuilds
	/// the items.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(AuditLogForm));
		addButton = new System.Windows.Forms.Button();
		editButton = new System.Windows.Forms.Button();
		deleteButton = new System.Windows.Forms.Button();
		closeButton = new System.Windows.Forms.Button();
		dataColumn = new System.Windows.Forms.ColumnHeader();
		descriptionColumn = new System.Windows.Forms.ColumnHeader();
		userColumn = new System.Windows.Forms.ColumnHeader();
		recordsListView = new System.Windows.Forms.ListView();
		this.SuspendLayout();
		addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		addButton.Location = new System.Drawing.Point(11, 357);
		addButton.Name = ResourceStrings.xhw(8192);
		addButton.Size = new System.Drawing.Size(111, 23);
		addButton.TabIndex = 1;
		addButton.Text = ResourceStrings.xhw(8242);
		addButton.UseVisualStyleBackColor = true;
		addButton.Click += addButton_Click;
		editButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		editButton.Location = new System.Drawing.Point(128, 357);
		editButton.Name = ResourceStrings.xhw(8272);
		editButton.Size = new System.Drawing.Size(111, 23);
		editButton.TabIndex = 2;
		editButton.Text = ResourceStrings.xhw(8324);
		editButton.UseVisualStyleBackColor = true;
		editButton.Click += editButton_Click;
		deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		deleteButton.Location = new System.Drawing.Point(245, 357);
		deleteButton.Name = ResourceStrings.xhw(8356);
		deleteButton.Size = new System.Drawing.Size(111, 23);
		deleteButton.TabIndex = 3;
		deleteButton.Text = ResourceStrings.xhw(8412);
		deleteButton.UseVisualStyleBackColor = true;
		deleteButton.Click += deleteButton_Click;
		closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		closeButton.Location = new System.Drawing.Point(687, 357);
		closeButton.Name = ResourceStrings.xhw(8448);
		closeButton.Size = new System.Drawing.Size(111, 23);
		closeButton.TabIndex = 4;
		closeButton.Text = ResourceStrings.xhw(8474);
		closeButton.UseVisualStyleBackColor = true;
		closeButton.Click += btnClose;
		this.dataColumn.Text = ResourceStrings.xhw(7794);
		this.dataColumn.Width = 116;
		this.descriptionColumn.Text = ResourceStrings.xhw(7706);
		this.descriptionColumn.Width = 520;
		this.userColumn.Text = ResourceStrings.xhw(8170);
		this.userColumn.Width = 145;
		recordsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
		| System.Windows.Forms.AnchorStyles.Left)
		| System.Windows.Forms.AnchorStyles.Right)));
		this.recordsListView.Columns.AddRange(new ColumnHeader[] {this.dataColumn,
			this.descriptionColumn,
			this.userColumn});
		this.recordsListView.FullRowSelect = true;
		this.recordsListView.GridLines = true;
		this.recordsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
		this.recordsListView.HideSelection = false;
		this.recordsListView.Items.AddRange(new ListViewItem[] {new ListViewItem("")});
		this.recordsListView.Location = new System.Drawing.Point(11, 12);
		this.recordsListView.Name = ResourceStrings.xhw(8130);
		this.recordsListView.Size = new System.Drawing.Size(786, 339);
		this.recordsListView.TabIndex = 0;
		this.recordsListView.UseCompatibleStateImageBehavior = false;
		this.recordsListView.View = System.Windows.Forms.View.Details;
		this.recordsListView.MouseDoubleClick += recordsListView_MouseDoubleClick;
		this.recordsListView.ItemSelectionChanged += recordsListView_ItemSelectionChanged;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(810, 387);
		this.Controls.Add(closeButton);
		this.Controls.Add(deleteButton);
		this.Controls.Add(editButton);
		this.Controls.Add(addButton);
		this.Controls.Add(recordsListView);
		Icon = ((System.Drawing.Icon)(resources.GetObject(ResourceStrings.xhw(1434))));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = ResourceStrings.xhw(8488);
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.Text = ResourceStrings.xhw(8528);
		this.FormClosing += AuditLogForm_FormClosing;
		Load += AuditLogForm_Load;
		this.ResumeLayout(false);
	}
}
}
