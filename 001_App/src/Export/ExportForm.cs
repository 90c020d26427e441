/*
 * Lets the user choose which report sections to include and a target file, then builds a
 * JunctionReport, saves it and opens the saved file with the shell. The check state of each
 * section is loaded from RegistryStateStore when the form is built. It is written back whenever
 * the list changes while focused, and again on OK. The constructor must create the controls, then
 * load the states, then fill the list, because FillNoteTypes reads both the list box and the
 * dictionary. fileName starts from DefaultFileName, changes only through the save dialog, and
 * lblFileName mirrors it after every change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.Controls;
using Host;
using MdiPinning;
using RegistryStorage;
using Reporting;
using Reporting2;
using ReportSections2;
using Resources3;
using TrafficSignals.Conflicts;

namespace Export
{
    public class ExportForm : PinnableMdiForm
    {
        private string fileName;
        private JunctionReport report;
        /// <summary>
        /// Maps each section kind to its checked state; the same dictionary feeds the list, the
        /// registry store and the JunctionReport constructor.
        /// </summary>
        private readonly Dictionary<ReportSectionKind, bool> sectionSelection;
        private IContainer components;
        private CheckedListBox lstNoteTypes;
        private ToolTip toolTip;
        private EllipsisLabel lblFileName;
        private GroupBox grpFile;
        private Button cmdOK;
        private Button cmdCancel;
        private Label lblNoteTypes;
        private Button cmdSelect;

        public ExportForm()
        {
            // Must run first: FillNoteTypes and UpdateFileLabel touch controls created here.
            InitializeComponent();
            sectionSelection = new Dictionary<ReportSectionKind, bool>();
            sectionSelection = RegistryStateStore.LoadStates();
            FillNoteTypes();
            fileName = DefaultFileName(AppSettingsStore.GetCurrentLabel());
            UpdateFileLabel();
        }

        public ConflictAnalyzer DataRoot { get { return AppSettingsStore.DataRoot; } }

        public override string FormName { get { return ResourceStrings.xhw(50062); } }

        private void FileSelect()
        {
            using (var sfd = new System.Windows.Forms.SaveFileDialog())
            {
                sfd.InitialDirectory = Path.GetDirectoryName(fileName);
                sfd.AddExtension = true;
                sfd.DefaultExt = ResourceStrings.xhw(63068);
                sfd.FileName = Path.GetFileName(fileName);
                sfd.Filter = ResourceStrings.xhw(63080);
                // On Cancel fileName is kept; the label is refreshed either way.
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    fileName = sfd.FileName;
                }
            }
            UpdateFileLabel();
        }

        private void FillNoteTypes()
        {
            foreach (ReportSectionDescriptor nt in JunctionReport.CreateSectionDescriptors())
            {
                // The dictionary indexer throws KeyNotFoundException if the loaded states lack any
                // descriptor's section id.
                lstNoteTypes.Items.Add(nt, sectionSelection[nt.GetSectionId()]);
            }
        }

        private void NoteMark()
        {
            foreach (ReportSectionDescriptor item in lstNoteTypes.Items)
            {
                // The item's position is needed because CheckedListBox exposes check state by
                // index, not by item.
                sectionSelection[item.GetSectionId()] = lstNoteTypes.GetItemChecked(lstNoteTypes.Items.IndexOf(item));
            }
        }

        private void UpdateFileLabel()
        {
            lblFileName.Text = fileName;
        }

        private void SelectionButton_Click(object sender, System.EventArgs e)
        {
            FileSelect();
        }

        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            // The states are synced and saved before the overwrite prompt, so they persist even if
            // the user then cancels.
            NoteMark();
            RegistryStateStore.SaveStates(sectionSelection);
            report = new JunctionReport(sectionSelection, DataRoot);
            if (File.Exists(fileName))
            {
                if (System.Windows.Forms.MessageBox.Show(ResourceStrings.xhw(63130),
                                                         ResourceStrings.xhw(1488),
                                                         MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    return;
                }
            }

            // On failure the dialog is reopened, but only fileName changes; the user must press OK
            // again to export.
            if (CheckFileType())
            {
                report.Title = fileName;
                Cursor = System.Windows.Forms.Cursors.WaitCursor;
                report.BuildContent();
                report.SaveAs(fileName);
                Cursor = System.Windows.Forms.Cursors.Default;
                // UseShellExecute opens the file in its associated application; ErrorDialog makes
                // Windows show its own dialog if that launch fails.
                var proc = new System.Diagnostics.Process {StartInfo =
                                                           {  UseShellExecute = true,
                                                                  ErrorDialog = true,
                                                                  FileName = fileName,
                                                           }
                                                         };

                proc.Start();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(ResourceStrings.xhw(63258));
                FileSelect();
            }
        }

        private bool CheckFileType()
        {
            FileStream fs = null;
            bool canWrite = false;
            try
            {
                // OpenOrCreate creates an empty file when none exists, so a missing path exists
                // after this check. Any exception (bad path, denied access, locked file) is
                // swallowed and leaves canWrite false.
                fs = File.Open(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                if (fs.CanWrite)
                {
                    canWrite = true;
                }
            }
            catch
            {
            }
            finally
            {
                fs?.Close();
            }
            return canWrite;
        }

        private string DefaultFileName(string value)
        {
            // For "C:\Data\site.jdb" this gives dir "C:\Data" and fn "site". For a bare
            // "site.jdb", GetDirectoryName returns "", so the Personal folder is used.
            string dir = string.IsNullOrEmpty(value) ? null : Path.GetDirectoryName(value);
            string fn = Path.GetFileNameWithoutExtension(value);
            string ext = ResourceStrings.xhw(63068);
            string returnString;
            if (!string.IsNullOrEmpty(value) && dir != "")
            {
                // The result is dir, a resource string, the name without extension, then the
                // export extension. The same extension is used as the save dialog's DefaultExt.
                returnString = string.Concat(dir, ResourceStrings.xhw(100), fn, ext);
            }
            else
            {
                // For a null or empty value fn is null or empty, which Concat treats as "", so the
                // name is only the extension.
                returnString = string.Concat(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), ResourceStrings.xhw(100), fn, ext);
            }
            return returnString;
        }

        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void ksParms_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // Saving only while the list has focus ties persistence to changes the user makes in
            // the list.
            if (lstNoteTypes.Focused)
            {
                NoteMark();
                RegistryStateStore.SaveStates(sectionSelection);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportForm));
            lblNoteTypes = new Label();
            cmdSelect = new Button();
            lstNoteTypes = new CheckedListBox();
            toolTip = new ToolTip(components);
            lblFileName = new EllipsisLabel();
            grpFile = new GroupBox();
            cmdOK = new Button();
            cmdCancel = new Button();
            grpFile.SuspendLayout();
            SuspendLayout();
            // 
            // lblNoteTypes
            // 
            lblNoteTypes.AutoSize = true;
            lblNoteTypes.BackColor = SystemColors.Control;
            lblNoteTypes.ForeColor = SystemColors.ControlText;
            lblNoteTypes.Location = new Point(9, 9);
            lblNoteTypes.Name = ResourceStrings.xhw(7778);
            lblNoteTypes.Size = new Size(193, 13);
            lblNoteTypes.TabIndex = 0;
            lblNoteTypes.Text = ResourceStrings.xhw(63458);
            // 
            // cmdSelect
            // 
            cmdSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cmdSelect.Location = new Point(9, 29);
            cmdSelect.Name = ResourceStrings.xhw(63546);
            cmdSelect.Size = new Size(75, 23);
            cmdSelect.TabIndex = 0;
            cmdSelect.Text = ResourceStrings.xhw(63608);
            cmdSelect.UseVisualStyleBackColor = true;
            cmdSelect.Click += SelectionButton_Click;
            // 
            // lstNoteTypes
            // 
            lstNoteTypes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstNoteTypes.CheckOnClick = true;
            lstNoteTypes.DisplayMember = ResourceStrings.xhw(63630);
            lstNoteTypes.FormattingEnabled = true;
            lstNoteTypes.Location = new Point(12, 23);
            lstNoteTypes.Name = ResourceStrings.xhw(63658);
            lstNoteTypes.Size = new Size(457, 229);
            lstNoteTypes.TabIndex = 1;
            toolTip.SetToolTip(lstNoteTypes, ResourceStrings.xhw(63690));
            lstNoteTypes.SelectedValueChanged += ksParms_SelectedValueChanged;
            // 
            // lblFileName
            // 
            lblFileName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblFileName.AutoEllipsis = true;
            lblFileName.Location = new Point(90, 29);
            lblFileName.Name = ResourceStrings.xhw(63818);
            lblFileName.Size = new Size(370, 23);
            lblFileName.TabIndex = 1;
            lblFileName.Text = ResourceStrings.xhw(63848);
            // 
            // grpFile
            // 
            grpFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpFile.Controls.Add(cmdSelect);
            grpFile.Controls.Add(lblFileName);
            grpFile.Location = new Point(3, 258);
            grpFile.Name = ResourceStrings.xhw(63870);
            grpFile.Size = new Size(466, 56);
            grpFile.TabIndex = 2;
            grpFile.TabStop = false;
            grpFile.Text = ResourceStrings.xhw(63906);
            // 
            // cmdOK
            // 
            cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.Location = new Point(293, 320);
            cmdOK.Name = ResourceStrings.xhw(63940);
            cmdOK.Size = new Size(95, 23);
            cmdOK.TabIndex = 3;
            cmdOK.Text = ResourceStrings.xhw(63984);
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // cmdCancel
            // 
            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.Location = new Point(394, 320);
            cmdCancel.Name = ResourceStrings.xhw(64014);
            cmdCancel.Size = new Size(75, 23);
            cmdCancel.TabIndex = 4;
            cmdCancel.Text = ResourceStrings.xhw(8474);
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += cmdCancel_Click;
            // 
            // ExportForm
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(481, 355);
            Controls.Add(lstNoteTypes);
            Controls.Add(lblNoteTypes);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            Controls.Add(grpFile);
            Icon = (Icon)resources.GetObject(ResourceStrings.xhw(1434));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = ResourceStrings.xhw(64034);
            SizeGripStyle = SizeGripStyle.Show;
            Text = ResourceStrings.xhw(31954);
            grpFile.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
