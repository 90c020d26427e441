/*
 * Lets the user choose which report fragments to include and where to write the PDF report, then
 * builds, saves and opens it. Check states are loaded from ReportSelectionStore into a
 * kind-to-flag dictionary and shown in a checked list. They are read back and saved whenever the
 * user changes them or generates a report. The output path starts from the current intergreen file
 * name with a .pdf extension and can be changed through a save dialog. Before ReportBuilder runs,
 * generation checks that the path can be opened for writing, and it opens the finished file with
 * its associated program.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

public class frmReportGenerator : PinnableForm
{
	/// <summary>
	/// Full path of the PDF to write; it is shown in labelFileName and also used as the report
	/// title.
	/// </summary>
	private string _intergreenFilenameInClass;

	private ReportBuilder _reportBuilder;

	/// <summary>
	/// Include flag per fragment kind; it must hold an entry for every kind returned by
	/// ReportBuilder.AllFragments, or the indexer in PopulateFragmentList throws.
	/// </summary>
	private readonly Dictionary<ReportFragmentKind, bool> _whatToInclude;

	private Container components;

	private CheckedListBox checkedListBox;

	private ToolTip _toolTip;

	private EllipsisLabel labelFileName;

	private GroupBox groupBoxFilename;

	private Button btnSaveAndViewReport;

	private Button btnClose;

	private Label label1;

	private Button cmdSelectReportOutputFileName;

	public frmReportGenerator()
	{
		InitializeComponent_1();
		_whatToInclude = new Dictionary<ReportFragmentKind, bool>();
		_whatToInclude = ReportSelectionStore.Load();
		// The list is filled after InitializeComponent_1 has created it and after the stored flags
		// are loaded, because each item's initial check state comes from them.
		PopulateFragmentList();
		// The default output path is derived from the current intergreen file; see
		// GetDefaultReportFileName for the cases.
		_intergreenFilenameInClass = GetDefaultReportFileName(AppState.GetIntergreenFileName());
		UpdateFileNameLabel();
	}

	public DataHub DataRoot => AppState.DataRoot;

	public override string FormName => "ReportGeneratorForm";

	/// <summary>
	/// Starts the dialog in the folder, and with the name, of the current path; cancelling keeps
	/// that path, and the label is refreshed in both cases.
	/// </summary>
	private void SelectReportFileName()
	{
		using (SaveFileDialog saveFileDialog = new SaveFileDialog())
		{
			saveFileDialog.InitialDirectory = Path.GetDirectoryName(_intergreenFilenameInClass);
			saveFileDialog.AddExtension = true;
			saveFileDialog.DefaultExt = ".pdf";
			saveFileDialog.FileName = Path.GetFileName(_intergreenFilenameInClass);
			saveFileDialog.Filter = "PDF files (*.pdf)|*.pdf";
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				_intergreenFilenameInClass = saveFileDialog.FileName;
			}
		}
		UpdateFileNameLabel();
	}

	private void PopulateFragmentList()
	{
		foreach (ReportFragment item in ReportBuilder.AllFragments())
		{
			checkedListBox.Items.Add(item, _whatToInclude[item.Kind()]);
		}
	}

	/// <summary>
	/// Copies each item's check state back into the dictionary under its fragment kind, finding the
	/// item's index to read the state.
	/// </summary>
	private void ReadFragmentSelections()
	{
		foreach (ReportFragment item in checkedListBox.Items)
		{
			int num = checkedListBox.Items.IndexOf(item);
			_whatToInclude[item.Kind()] = checkedListBox.GetItemChecked(num);
		}
	}

	private void UpdateFileNameLabel()
	{
		labelFileName.Text = _intergreenFilenameInClass;
	}

	private void cmdSelectReportOutputFileName_Click(object sender, EventArgs e)
	{
		SelectReportFileName();
	}

	private void btnSaveAndViewReport_Click(object sender, EventArgs e)
	{
		// The selection is saved before the overwrite prompt, so cancelling there still keeps the
		// user's choices.
		ReadFragmentSelections();
		ReportSelectionStore.Save(_whatToInclude);
		_reportBuilder = new ReportBuilder(_whatToInclude, DataRoot);
		if (File.Exists(_intergreenFilenameInClass) && MessageBox.Show("The report file already exists.  Do you wish to overwrite it ?", "quickGreen Intergreen Calculator", MessageBoxButtons.OKCancel) != DialogResult.OK)
		{
			return;
		}
		// Writability is tested by opening the file for read-write, and OpenOrCreate creates an
		// empty file when none exists. Any exception, such as a locked file or denied access,
		// leaves the flag false.
		bool flag = false;
		try
		{
			FileStream fileStream = File.Open(_intergreenFilenameInClass, FileMode.OpenOrCreate, FileAccess.ReadWrite);
			try
			{
				if (fileStream.CanWrite)
				{
					flag = true;
				}
			}
			finally
			{
				if (fileStream != null)
				{
					((IDisposable)fileStream).Dispose();
				}
			}
		}
		catch
		{
		}
		// On failure the dialog reopens for another path, but the report is not built until the
		// button is pressed again.
		if (!flag)
		{
			MessageBox.Show("quickGreen cannot write to the report file specified.  Please select a different file or location.");
			SelectReportFileName();
			return;
		}
		_reportBuilder.Title = _intergreenFilenameInClass;
		Cursor = Cursors.WaitCursor;
		_reportBuilder.Build();
		_reportBuilder.Save(_intergreenFilenameInClass);
		Cursor = Cursors.Default;
		// UseShellExecute opens the PDF with the program associated with its extension;
		// ErrorDialog lets the system show its own error if that fails.
		Process process = new Process();
		process.StartInfo.UseShellExecute = true;
		process.StartInfo.ErrorDialog = true;
		process.StartInfo.FileName = _intergreenFilenameInClass;
		process.Start();
	}

	/// <summary>
	/// Worked cases: 'dir\junction.dat' gives 'dir\junction.pdf'. A name with no directory part,
	/// such as 'junction.dat', gives 'junction.pdf' in the user's documents folder. A null or empty
	/// name gives just '.pdf' in that folder.
	/// </summary>
	private string GetDefaultReportFileName(string fileName)
	{
		string directoryName = string.IsNullOrEmpty(fileName) ? "" : Path.GetDirectoryName(fileName);
		string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
		string result;
		if (string.IsNullOrEmpty(fileName) || !(directoryName != ""))
		{
			result = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + fileNameWithoutExtension + ".pdf";
		}
		else
		{
			result = directoryName + "\\" + fileNameWithoutExtension + ".pdf";
		}
		return result;
	}

	private void btnClose_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void checkedListBox_SelectedValueChanged(object sender, EventArgs e)
	{
		// Saving only while the list has focus limits persistence to the user's own interaction
		// with the list.
		if (checkedListBox.Focused)
		{
			ReadFragmentSelections();
			ReportSelectionStore.Save(_whatToInclude);
		}
	}

	protected override void Dispose(bool disposing)
	{
		// The components container owns the tooltip, so disposing it releases that.
		if (disposing && components != null)
		{
			((IDisposable)components).Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout. The list shows each fragment through its FragmentName property, and
	/// CheckOnClick toggles an item with a single click.
	/// </summary>
	private void InitializeComponent_1()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(frmReportGenerator));
		this.label1 = new System.Windows.Forms.Label();
		this.cmdSelectReportOutputFileName = new System.Windows.Forms.Button();
		this.checkedListBox = new System.Windows.Forms.CheckedListBox();
		this._toolTip = new System.Windows.Forms.ToolTip(this.components);
		this.labelFileName = new EllipsisLabel();
		this.groupBoxFilename = new System.Windows.Forms.GroupBox();
		this.btnSaveAndViewReport = new System.Windows.Forms.Button();
		this.btnClose = new System.Windows.Forms.Button();
		this.groupBoxFilename.SuspendLayout();
		base.SuspendLayout();
		this.label1.AutoSize = true;
		this.label1.BackColor = System.Drawing.SystemColors.Control;
		this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
		this.label1.Location = new System.Drawing.Point(9, 9);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(193, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Select the items to include in the report:";
		this.cmdSelectReportOutputFileName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.cmdSelectReportOutputFileName.Location = new System.Drawing.Point(9, 29);
		this.cmdSelectReportOutputFileName.Name = "cmdSelectReportOutputFileName";
		this.cmdSelectReportOutputFileName.Size = new System.Drawing.Size(75, 23);
		this.cmdSelectReportOutputFileName.TabIndex = 0;
		this.cmdSelectReportOutputFileName.Text = "Select...";
		this.cmdSelectReportOutputFileName.UseVisualStyleBackColor = true;
		this.cmdSelectReportOutputFileName.Click += new System.EventHandler(cmdSelectReportOutputFileName_Click);
		this.checkedListBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.checkedListBox.CheckOnClick = true;
		this.checkedListBox.DisplayMember = "FragmentName";
		this.checkedListBox.FormattingEnabled = true;
		this.checkedListBox.Location = new System.Drawing.Point(12, 23);
		this.checkedListBox.Name = "checkedListBox";
		this.checkedListBox.Size = new System.Drawing.Size(457, 229);
		this.checkedListBox.TabIndex = 1;
		this._toolTip.SetToolTip(this.checkedListBox, "Click the boxes of the items you want to include in the report");
		this.checkedListBox.SelectedValueChanged += new System.EventHandler(checkedListBox_SelectedValueChanged);
		this.labelFileName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.labelFileName.AutoEllipsis = true;
		this.labelFileName.Location = new System.Drawing.Point(90, 29);
		this.labelFileName.Name = "labelFileName";
		this.labelFileName.Size = new System.Drawing.Size(370, 23);
		this.labelFileName.TabIndex = 1;
		this.labelFileName.Text = "File Name";
		this.groupBoxFilename.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.groupBoxFilename.Controls.Add(this.cmdSelectReportOutputFileName);
		this.groupBoxFilename.Controls.Add(this.labelFileName);
		this.groupBoxFilename.Location = new System.Drawing.Point(3, 258);
		this.groupBoxFilename.Name = "groupBoxFilename";
		this.groupBoxFilename.Size = new System.Drawing.Size(466, 56);
		this.groupBoxFilename.TabIndex = 2;
		this.groupBoxFilename.TabStop = false;
		this.groupBoxFilename.Text = "Report filename";
		this.btnSaveAndViewReport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.btnSaveAndViewReport.Location = new System.Drawing.Point(293, 320);
		this.btnSaveAndViewReport.Name = "btnSaveAndViewReport";
		this.btnSaveAndViewReport.Size = new System.Drawing.Size(95, 23);
		this.btnSaveAndViewReport.TabIndex = 3;
		this.btnSaveAndViewReport.Text = "Save and View";
		this.btnSaveAndViewReport.UseVisualStyleBackColor = true;
		this.btnSaveAndViewReport.Click += new System.EventHandler(btnSaveAndViewReport_Click);
		this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.btnClose.Location = new System.Drawing.Point(394, 320);
		this.btnClose.Name = "btnClose";
		this.btnClose.Size = new System.Drawing.Size(75, 23);
		this.btnClose.TabIndex = 4;
		this.btnClose.Text = "Close";
		this.btnClose.UseVisualStyleBackColor = true;
		this.btnClose.Click += new System.EventHandler(btnClose_Click);
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(481, 355);
		base.Controls.Add(this.checkedListBox);
		base.Controls.Add(this.label1);
		base.Controls.Add(this.btnClose);
		base.Controls.Add(this.btnSaveAndViewReport);
		base.Controls.Add(this.groupBoxFilename);
		base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "frmReportGenerator";
		base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.Text = "Report Generator";
		this.groupBoxFilename.ResumeLayout(false);
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
