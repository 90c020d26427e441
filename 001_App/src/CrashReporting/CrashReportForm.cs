/*
 * A crash-report dialog that collects optional contact details and a description, then passes them
 * on to go.ErrorReporter.nbr. Load pre-fills the name and organisation fields. Shown then focuses
 * the name box and enables both the send button and the folder link. The checkbox turns the
 * contact fields on or off. Send and Cancel both hide the form, but only Send reports anything.
 */
namespace CrashReporting
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using Host;
	using TrafficSignals.Conflicts;

	public class CrashReportForm : Form
	{
		private IContainer components;

		private Button btnSend;

		private GroupBox grpReport;

		private TextBox txtName;

		private CheckBox chkContactDetails;

		private Label lblStatus;

		private Button btnCancel;

		private GroupBox grpContact;

		private Label lblPhone;

		private TextBox txtPhone;

		private Label lblEmail;

		private TextBox txtEmail;

		private Label lblName;

		private Label lblOrganisation;

		private TextBox txtOrganisation;

		private LinkLabel lnkOpenReportFolder;

		private Label lblIntro;

		private TextBox txtDescription;

		private Label lblDescriptionNote;

		private Label lblTitle;

		private Label lblContactNote;

		private Label lblExplanation;

		private Label lblDescriptionPrompt;

		static CrashReportForm()
		{
			qe.ResourceStrings.xhr();
		}

		public CrashReportForm()
		{
			Bootstrap.InitGuard.EnsureInitialized();
			InitializeComponent();
		}

		public void ShowMessage(string a)
		{
			lblStatus.Text = a;
			Invalidate();
		}

		private void frmCrashHandler_Load(object sender, EventArgs e)
		{
			try
			{
				// Each field falls back in order: the signal plan's value, then the junction
				// settings default, then an empty string. A failure here is logged, so the dialog
				// still loads.
				txtName.Text = ((ConflictAnalyzer)AppSettingsStore.DataRoot)?.GetSignalPlan()?.UserName ?? AppSettingsStore.GetJunctionSettings()?.DefaultDesignerNameForNewFiles ?? "";
				txtOrganisation.Text = ((ConflictAnalyzer)AppSettingsStore.DataRoot)?.GetSignalPlan()?.OrganisationName ?? AppSettingsStore.GetJunctionSettings()?.DefaultCompanyNameForNewFiles ?? "";
				btnSend.Enabled = true;
				// Load runs before Shown, so this is only temporary: Shown enables the link again.
				lnkOpenReportFolder.Enabled = false;
			}
			catch (Exception ex)
			{
				App.Logging.Engine.Logger.Log(string.Format(qe.ResourceStrings.xhw(112746), ex), jn.TraceAppender.GetTraceSettings(), App.Logging.Engine.Logger.LogLevel.Error, qe.ResourceStrings.xhw(112818), qe.ResourceStrings.xhw(112974), 59);
			}
		}

		private void CrashReportForm_Shown(object sender, EventArgs e)
		{
			txtName.Focus();
			btnSend.Enabled = true;
			lnkOpenReportFolder.Enabled = true;
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			btnSend.Enabled = false;
			// Setting OK before hiding lets the caller tell a send apart from a cancel. Cancel
			// only hides and keeps the button's Cancel result.
			DialogResult = DialogResult.OK;
			// The checkbox state is passed along with the text fields, which are sent even when
			// the box is unchecked.
			go.ErrorReporter.nbr(chkContactDetails.Checked, txtName.Text, txtEmail.Text, txtPhone.Text, txtOrganisation.Text, txtDescription.Text);
			Hide();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Hide();
		}

		private void chkContactDetails_CheckedChanged(object sender, EventArgs e)
		{
			// The checkbox is left out of this list, so it stays enabled and can turn the fields
			// back on.
			Control[] array = new Control[8]
			{
				lblEmail,
				lblName,
				lblPhone,
				lblOrganisation,
				txtEmail,
				txtName,
				txtPhone,
				txtOrganisation
			};
			for (int i = 0; i < array.Length; i++)
			{
				array[i].Enabled = chkContactDetails.Checked;
			}
		}

		private void lnkOpenReportFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string folder = go.ErrorReporter.nbk();
			try
			{
				// If the folder is missing, nothing happens; only an exception from starting the
				// process shows the error box.
				if (Directory.Exists(folder))
				{
					Process.Start(new ProcessStartInfo(qe.ResourceStrings.xhw(5656), folder));
				}
			}
			catch
			{
				MessageBox.Show(qe.ResourceStrings.xhw(113018), qe.ResourceStrings.xhw(113124), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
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
		/// AcceptButton and CancelButton link the Enter and Escape keys to Send and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager a = new ComponentResourceManager(typeof(CrashReportForm));
			btnSend = new Button();
			grpReport = new GroupBox();
			lblDescriptionPrompt = new Label();
			lblDescriptionNote = new Label();
			txtDescription = new TextBox();
			lblContactNote = new Label();
			grpContact = new GroupBox();
			lblOrganisation = new Label();
			txtOrganisation = new TextBox();
			lblPhone = new Label();
			txtPhone = new TextBox();
			lblEmail = new Label();
			txtEmail = new TextBox();
			lblName = new Label();
			txtName = new TextBox();
			chkContactDetails = new CheckBox();
			lblStatus = new Label();
			btnCancel = new Button();
			lnkOpenReportFolder = new LinkLabel();
			lblIntro = new Label();
			lblTitle = new Label();
			lblExplanation = new Label();
			grpReport.SuspendLayout();
			grpContact.SuspendLayout();
			SuspendLayout();
			btnSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnSend.DialogResult = DialogResult.OK;
			btnSend.Location = new Point(459, 661);
			btnSend.Name = qe.ResourceStrings.xhw(113154);
			btnSend.Size = new Size(127, 23);
			btnSend.TabIndex = 7;
			btnSend.Text = qe.ResourceStrings.xhw(113194);
			btnSend.UseVisualStyleBackColor = true;
			btnSend.Click += new EventHandler(btnSend_Click);
			grpReport.Controls.Add(lblDescriptionPrompt);
			grpReport.Controls.Add(lblDescriptionNote);
			grpReport.Controls.Add(txtDescription);
			grpReport.Controls.Add(lblContactNote);
			grpReport.Controls.Add(grpContact);
			grpReport.FlatStyle = FlatStyle.Flat;
			grpReport.Location = new Point(16, 206);
			grpReport.Name = qe.ResourceStrings.xhw(6486);
			grpReport.Size = new Size(570, 412);
			grpReport.TabIndex = 4;
			grpReport.TabStop = false;
			grpReport.Text = qe.ResourceStrings.xhw(113232);
			lblDescriptionPrompt.Location = new Point(2, 214);
			lblDescriptionPrompt.Name = qe.ResourceStrings.xhw(44262);
			lblDescriptionPrompt.Size = new Size(560, 29);
			lblDescriptionPrompt.TabIndex = 2;
			lblDescriptionPrompt.Text = a.GetString(qe.ResourceStrings.xhw(113272));
			lblDescriptionNote.Location = new Point(4, 367);
			lblDescriptionNote.Name = qe.ResourceStrings.xhw(7690);
			lblDescriptionNote.Size = new Size(560, 29);
			lblDescriptionNote.TabIndex = 4;
			lblDescriptionNote.Text = qe.ResourceStrings.xhw(113298);
			txtDescription.AcceptsReturn = true;
			txtDescription.Location = new Point(5, 246);
			txtDescription.Multiline = true;
			txtDescription.Name = qe.ResourceStrings.xhw(113592);
			txtDescription.Size = new Size(558, 118);
			txtDescription.TabIndex = 3;
			lblContactNote.Location = new Point(6, 22);
			lblContactNote.Name = qe.ResourceStrings.xhw(44338);
			lblContactNote.Size = new Size(550, 35);
			lblContactNote.TabIndex = 0;
			lblContactNote.Text = a.GetString(qe.ResourceStrings.xhw(113624));
			grpContact.Controls.Add(lblOrganisation);
			grpContact.Controls.Add(txtOrganisation);
			grpContact.Controls.Add(lblPhone);
			grpContact.Controls.Add(txtPhone);
			grpContact.Controls.Add(lblEmail);
			grpContact.Controls.Add(txtEmail);
			grpContact.Controls.Add(lblName);
			grpContact.Controls.Add(txtName);
			grpContact.Controls.Add(chkContactDetails);
			grpContact.Location = new Point(6, 60);
			grpContact.Name = qe.ResourceStrings.xhw(6706);
			grpContact.Size = new Size(555, 145);
			grpContact.TabIndex = 1;
			grpContact.TabStop = false;
			grpContact.Text = qe.ResourceStrings.xhw(113650);
			lblOrganisation.AutoSize = true;
			lblOrganisation.Location = new Point(6, 46);
			lblOrganisation.Name = qe.ResourceStrings.xhw(113720);
			lblOrganisation.Size = new Size(51, 13);
			lblOrganisation.TabIndex = 2;
			lblOrganisation.Text = qe.ResourceStrings.xhw(113772);
			txtOrganisation.AcceptsReturn = true;
			txtOrganisation.Location = new Point(267, 43);
			txtOrganisation.Name = qe.ResourceStrings.xhw(113790);
			txtOrganisation.Size = new Size(282, 20);
			txtOrganisation.TabIndex = 3;
			lblPhone.AutoSize = true;
			lblPhone.Location = new Point(6, 98);
			lblPhone.Name = qe.ResourceStrings.xhw(113842);
			lblPhone.Size = new Size(106, 13);
			lblPhone.TabIndex = 6;
			lblPhone.Text = qe.ResourceStrings.xhw(113890);
			txtPhone.AcceptsReturn = true;
			txtPhone.Location = new Point(267, 95);
			txtPhone.Name = qe.ResourceStrings.xhw(113932);
			txtPhone.Size = new Size(282, 20);
			txtPhone.TabIndex = 7;
			lblEmail.AutoSize = true;
			lblEmail.Location = new Point(6, 72);
			lblEmail.Name = qe.ResourceStrings.xhw(113980);
			lblEmail.Size = new Size(96, 13);
			lblEmail.TabIndex = 4;
			lblEmail.Text = qe.ResourceStrings.xhw(114028);
			txtEmail.AcceptsReturn = true;
			txtEmail.Location = new Point(267, 69);
			txtEmail.Name = qe.ResourceStrings.xhw(114068);
			txtEmail.Size = new Size(282, 20);
			txtEmail.TabIndex = 5;
			lblName.AutoSize = true;
			lblName.Location = new Point(6, 20);
			lblName.Name = qe.ResourceStrings.xhw(114116);
			lblName.Size = new Size(58, 13);
			lblName.TabIndex = 0;
			lblName.Text = qe.ResourceStrings.xhw(114162);
			txtName.AcceptsReturn = true;
			txtName.Location = new Point(267, 17);
			txtName.Name = qe.ResourceStrings.xhw(114184);
			txtName.Size = new Size(282, 20);
			txtName.TabIndex = 1;
			chkContactDetails.AutoSize = true;
			chkContactDetails.Checked = true;
			chkContactDetails.CheckState = CheckState.Checked;
			chkContactDetails.Location = new Point(9, 119);
			chkContactDetails.Name = qe.ResourceStrings.xhw(114230);
			chkContactDetails.Size = new Size(232, 17);
			chkContactDetails.TabIndex = 8;
			chkContactDetails.Text = qe.ResourceStrings.xhw(114264);
			chkContactDetails.UseVisualStyleBackColor = true;
			chkContactDetails.CheckedChanged += new EventHandler(chkContactDetails_CheckedChanged);
			lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			lblStatus.Location = new Point(19, 628);
			lblStatus.Name = qe.ResourceStrings.xhw(114354);
			lblStatus.Size = new Size(430, 17);
			lblStatus.TabIndex = 5;
			lblStatus.Text = qe.ResourceStrings.xhw(114388);
			lblStatus.TextAlign = ContentAlignment.MiddleLeft;
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(266, 661);
			btnCancel.Name = qe.ResourceStrings.xhw(1840);
			btnCancel.Size = new Size(187, 23);
			btnCancel.TabIndex = 6;
			btnCancel.Text = qe.ResourceStrings.xhw(114506);
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += new EventHandler(btnCancel_Click);
			lnkOpenReportFolder.AutoSize = true;
			lnkOpenReportFolder.Location = new Point(13, 181);
			lnkOpenReportFolder.Name = qe.ResourceStrings.xhw(114578);
			lnkOpenReportFolder.Size = new Size(227, 13);
			lnkOpenReportFolder.TabIndex = 3;
			lnkOpenReportFolder.TabStop = true;
			lnkOpenReportFolder.Text = qe.ResourceStrings.xhw(114626);
			lnkOpenReportFolder.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkOpenReportFolder_LinkClicked);
			lblIntro.Location = new Point(16, 44);
			lblIntro.Name = qe.ResourceStrings.xhw(7778);
			lblIntro.Size = new Size(570, 31);
			lblIntro.TabIndex = 1;
			lblIntro.Text = qe.ResourceStrings.xhw(114722);
			lblTitle.AutoSize = true;
			lblTitle.Font = new Font(qe.ResourceStrings.xhw(58138), 14.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			lblTitle.Location = new Point(16, 9);
			lblTitle.Name = qe.ResourceStrings.xhw(7602);
			lblTitle.Size = new Size(556, 24);
			lblTitle.TabIndex = 0;
			lblTitle.Text = qe.ResourceStrings.xhw(115064);
			lblExplanation.Location = new Point(16, 75);
			lblExplanation.Name = qe.ResourceStrings.xhw(44158);
			lblExplanation.Size = new Size(570, 93);
			lblExplanation.TabIndex = 2;
			lblExplanation.Text = a.GetString(qe.ResourceStrings.xhw(115180));
			AcceptButton = btnSend;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = btnCancel;
			ClientSize = new Size(605, 696);
			Controls.Add(lblExplanation);
			Controls.Add(lblTitle);
			Controls.Add(lblIntro);
			Controls.Add(lnkOpenReportFolder);
			Controls.Add(lblStatus);
			Controls.Add(grpReport);
			Controls.Add(btnCancel);
			Controls.Add(btnSend);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (Icon)a.GetObject(qe.ResourceStrings.xhw(1434));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = qe.ResourceStrings.xhw(115206);
			StartPosition = FormStartPosition.CenterScreen;
			Text = qe.ResourceStrings.xhw(115240);
			Load += new EventHandler(frmCrashHandler_Load);
			Shown += new EventHandler(CrashReportForm_Shown);
			grpReport.ResumeLayout(false);
			grpReport.PerformLayout();
			grpContact.ResumeLayout(false);
			grpContact.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
