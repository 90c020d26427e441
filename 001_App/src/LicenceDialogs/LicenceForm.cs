/*
 * Shows the licence held by a LicenseManager in a fixed-size dialog and lets the user act on it.
 * The constructor fills the fields through LoadLicenceDetails and then collapses or expands the
 * details section. The detailsVisible flag records which layout the controls are in, so the
 * move-and-resize step runs only on a real change of state. Button handlers open further dialogs,
 * and several reload the fields afterwards so the status banner and button states follow the
 * licence. The contact email box stays read-only until the pencil button unlocks it. Enter,
 * leaving the box or clicking the form saves and relocks it, and Escape restores the stored value.
 */
using App.Dialogs3;
using App.Forms;
using Core;
using Dialogs.Message;
using LicenseDialogs;
using LicenseUi;
using Licensing3;
using Licensing4;
using Licensing5;
using Licensing6;
using Logging;
using LogicNP.CryptoLicensing;
using Resources3;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace LicenceDialogs
{
	internal class LicenceForm : Form
	{
		/// <summary>
		/// Supplies the licence and the deactivate, registration and usage-reporting operations. It
		/// is assigned once in the constructor, after InitializeComponent has built the controls.
		/// </summary>
		private LicenseManager licenseManager;

		/// <summary>
		/// True while the expanded layout is in effect. Collapse and expand shift controls and
		/// resize the form only when this differs from the requested state, so it must match the
		/// real layout.
		/// </summary>
		private bool detailsVisible;

		/// <summary>
		/// Target opened by the website button. Only SetWebsiteUrl assigns it; nothing in this
		/// class does.
		/// </summary>
		private string websiteUrl;

		private System.ComponentModel.IContainer components;

		private Button websiteButton;

		private Button detailsButton;

		private Label titleLabel;

		private Label versionLabel;

		private TextBox websiteTextBox;

		private TextBox activationCodeTextBox;

		private TextBox activationCodeCaptionTextBox;

		private TextBox officeLocationValueTextBox;

		private TextBox machineNameTextBox;

		private Label officeLocationValueLabel;

		private Label machineNameLabel;

		private TextBox numberOfUsersTextBox;

		private Label numberOfUsersLabel;

		private TextBox organisationTextBox;

		private Label organisationLabel;

		private TextBox modulesTextBox;

		private Label modulesLabel;

		private TextBox usageReportingTextBox;

		private Button deactivateButton;

		private TextBox deactivateTextBox;

		private TextBox productNameTextBox;

		private Label productNameLabel;

		private Label statusLabel;

		private Button registerButton;

		private TextBox registerTextBox;

		private TextBox detailsTextBox;

		private Button licenceFileButton;

		private Button usageReportingButton;

		private Button statusButton;

		private Button activateButton;

		private TextBox activateTextBox;

		private Button reportButton;

		private TextBox officeLocationTextBox;

		private Label officeLocationLabel;

		private Label referenceLabel;

		private TextBox referenceTextBox;

		private Label sourceLabel;

		private TextBox sourceTextBox;

		private Button sourceButton;

		private Label runtimeVersionLabel;

		private TextBox contactEmailTextBox;

		private Label contactEmailLabel;

		private Button editContactEmailButton;

		/// <summary>
		/// Read from the manager at each access rather than kept in a field, so handlers that
		/// reload after a dialog see the manager's current licence.
		/// </summary>
		private ActivationLicense Licence
		{
			get
			{
				return licenseManager.Licence;
			}
		}

		/// <summary>
		/// The designer lays the form out with the details shown. A compact form (the licence
		/// needs no attention) starts with them collapsed to the status.
		/// </summary>
		internal LicenceForm(LicenseManager manager, bool compact)
		{
			InitializeComponent();
			licenseManager = manager;
			// The designer builds the expanded layout, so the flag starts true. CollapseDetails
			// then really moves controls up, while ExpandDetails skips the move and only sets
			// visibility.
			detailsVisible = true;
			// Loaded before the layout is chosen, because CollapseDetails must override the
			// visibilities that loading sets on the activate controls.
			LoadLicenceDetails();
			if (compact)
			{
				CollapseDetails();
			}
			else
			{
				ExpandDetails();
			}
		}

		/// <summary>
		/// Copies licence values into the controls and decides which actions are shown or enabled.
		/// The status dialog and registration handlers call it again after those dialogs. It does
		/// not touch detailsVisible or move any control.
		/// </summary>
		internal void LoadLicenceDetails()
		{
			// The usage-reporting button and its caption are hidden when the manager reports the
			// service as enabled.
			usageReportingButton.Visible = !licenseManager.IsServiceEnabled();
			usageReportingTextBox.Visible = !licenseManager.IsServiceEnabled();
			UpdateUsageReportingText();
			titleLabel.Text = Licence.GetStoragePath();
			websiteTextBox.Text = string.Format(ResourceStrings.xhw(157786), Licence.GetStoragePath());
			machineNameTextBox.Text = Licence.GetMachineName();
			officeLocationValueTextBox.Text = Licence.GetOfficeLocationValue();
			officeLocationTextBox.Text = Licence.OfficeLocation;
			contactEmailTextBox.Text = Licence.ContactEmail;
			activationCodeTextBox.Text = Licence.GetActivationCode();
			// Three cases: no user count gives an empty box, and 9999 or more shows a fixed
			// resource text. Any other count fills a format string; for example, 25 is placed into
			// that resource pattern.
			if (!Licence.HasNumberOfUsers)
			{
				numberOfUsersTextBox.Text = "";
			}
			else if (Licence.NumberOfUsers >= 9999)
			{
				numberOfUsersTextBox.Text = ResourceStrings.xhw(151472);
			}
			else
			{
				numberOfUsersTextBox.Text = string.Format(ResourceStrings.xhw(157866), Licence.NumberOfUsers);
			}
			// LicenseDetails is built from the licence passed as CryptoLicense and supplies the
			// organisation, product, modules, reference and source texts.
			LicenseDetails details = new LicenseDetails((CryptoLicense)Licence);
			organisationTextBox.Text = details.OrganisationName;
			productNameTextBox.Text = details.GetProductName();
			modulesTextBox.Text = details.GetModules();
			referenceTextBox.Text = details.GetReference();
			DateTime? expiry = details.GetExpiryDate();
			// With an expiry, the source text is used as a format string whose placeholder gets
			// the expiry converted to local time and formatted with a resource pattern. Without
			// one, the source text is shown unchanged. SourceButton_Click repeats this.
			if (expiry.HasValue)
			{
				sourceTextBox.Text = string.Format(details.GetSource(), expiry.Value.ToLocalTime().ToString(ResourceStrings.xhw(157884)));
			}
			else
			{
				sourceTextBox.Text = details.GetSource();
			}
			// The designer hides the status label, so it first appears here. Colours and message
			// all come from the activation client.
			statusLabel.Visible = true;
			statusLabel.Text = Licence.GetActivationClient().BuildStatusMessage(Licence, true);
			statusLabel.ForeColor = Licence.GetActivationClient().GetStatusColour();
			statusLabel.BackColor = Licence.GetActivationClient().GetStatusHighlightColour();
			LicenceManager.StatusTone tone = Licence.GetActivationClient().GetStatusTone();
			// Tone 0 hides the report button and tones 1 to 3 show it. Any other value leaves its
			// visibility unchanged, and the designer does not hide it.
			if ((int)tone == 0)
			{
				reportButton.Visible = false;
			}
			else if ((int)tone >= 1 && (int)tone <= 3)
			{
				reportButton.Visible = true;
			}
			// Deactivate, the source button and the deactivate caption are enabled together, only
			// for a recoverable status.
			deactivateButton.Enabled = Licence.GetActivationClient().IsRecoverableStatus();
			sourceButton.Enabled = Licence.GetActivationClient().IsRecoverableStatus();
			deactivateTextBox.Enabled = Licence.GetActivationClient().IsRecoverableStatus();
			registerButton.Enabled = true;
			// The register button keeps the plain control colour when the server must be
			// contacted, and turns light green otherwise.
			registerButton.BackColor = Licence.GetActivationClient().IsServerContactRequired() ? SystemColors.Control : Color.LightGreen;
			registerTextBox.Enabled = true;
			// The activate controls are shown when the licence is unlicensed or the feature given
			// by stage 6 is enabled.
			activateButton.Visible = Licence.IsUnlicensed() || Licence.IsFeatureEnabled((Bootstrap2.Stage)6);
			activateTextBox.Visible = Licence.IsUnlicensed() || Licence.IsFeatureEnabled((Bootstrap2.Stage)6);
			// The licence file button needs a non-empty contact phone.
			licenceFileButton.Enabled = !string.IsNullOrEmpty(Licence.GetContactPhone());
			if (Licence.IsFeatureEnabled((Bootstrap2.Stage)2))
			{
				deactivateTextBox.Text = string.Format(ResourceStrings.xhw(157924), Licence.GetStoragePath());
			}
			else
			{
				deactivateTextBox.Text = string.Format(ResourceStrings.xhw(158184), Licence.GetStoragePath());
			}
			// Shows the executing assembly's version together with the runtime version.
			runtimeVersionLabel.Text = string.Format(ResourceStrings.xhw(158350), Assembly.GetExecutingAssembly().GetName().Version.ToString(), Environment.Version);
		}

		/// <summary>
		/// Write-only; the value is shown after a fixed resource prefix.
		/// </summary>
		internal string Version
		{
			set
			{
				versionLabel.Text = string.Concat(ResourceStrings.xhw(2270), value);
			}
		}

		internal string GetWebsiteUrl()
		{
			return websiteUrl;
		}

		internal void SetWebsiteUrl(string value)
		{
			websiteUrl = value;
		}

		/// <summary>
		/// Closes the gap between the machine-name row and the website row, and removes the
		/// activation-code box height. With designer positions, offset = 446 − 175 = 271, so the
		/// form shrinks by 271 + 70 = 341 and the website button moves from 446 to 175.
		/// </summary>
		private void CollapseDetails()
		{
			if (detailsVisible)
			{
				int offset = websiteButton.Location.Y - machineNameLabel.Location.Y;
				Size = new Size(Size.Width, Size.Height - offset - activationCodeTextBox.Height);
				websiteButton.Location = new Point(websiteButton.Location.X, websiteButton.Location.Y - offset);
				websiteTextBox.Location = new Point(websiteTextBox.Location.X, websiteTextBox.Location.Y - offset);
				usageReportingTextBox.Location = new Point(usageReportingTextBox.Location.X, usageReportingTextBox.Location.Y - offset);
				usageReportingButton.Location = new Point(usageReportingButton.Location.X, usageReportingButton.Location.Y - offset);
			}
			// The hiding runs even when already collapsed, so a repeated call re-hides controls
			// that a reload made visible.
			activationCodeCaptionTextBox.Visible = false;
			runtimeVersionLabel.Visible = false;
			machineNameLabel.Visible = false;
			officeLocationValueLabel.Visible = false;
			numberOfUsersLabel.Visible = false;
			organisationLabel.Visible = false;
			modulesLabel.Visible = false;
			productNameLabel.Visible = false;
			officeLocationLabel.Visible = false;
			referenceLabel.Visible = false;
			sourceLabel.Visible = false;
			contactEmailLabel.Visible = false;
			activationCodeTextBox.Visible = false;
			machineNameTextBox.Visible = false;
			officeLocationValueTextBox.Visible = false;
			officeLocationTextBox.Visible = false;
			contactEmailTextBox.Visible = false;
			editContactEmailButton.Visible = false;
			referenceTextBox.Visible = false;
			sourceTextBox.Visible = false;
			numberOfUsersTextBox.Visible = false;
			organisationTextBox.Visible = false;
			modulesTextBox.Visible = false;
			productNameTextBox.Visible = false;
			deactivateButton.Visible = false;
			sourceButton.Visible = false;
			licenceFileButton.Visible = false;
			registerButton.Visible = false;
			deactivateTextBox.Visible = false;
			registerTextBox.Visible = false;
			activateButton.Visible = false;
			activateTextBox.Visible = false;
			// Caption and button switch to the collapsed wording that the details button toggles
			// from.
			detailsTextBox.Text = ResourceStrings.xhw(158378);
			detailsButton.Text = ResourceStrings.xhw(158468);
			detailsVisible = false;
		}

		/// <summary>
		/// Moves the website and usage-reporting rows back down to 37 below the activate button,
		/// which collapsing does not move. For example, with activate at 417 and website at 175,
		/// offset = 417 + 37 − 175 = 279, and the form grows by 279 plus the activation-code box
		/// height.
		/// </summary>
		private void ExpandDetails()
		{
			if (!detailsVisible)
			{
				int offset = activateButton.Location.Y + 37 - websiteButton.Location.Y;
				Size = new Size(Size.Width, Size.Height + offset + activationCodeTextBox.Height);
				websiteButton.Location = new Point(websiteButton.Location.X, websiteButton.Location.Y + offset);
				websiteTextBox.Location = new Point(websiteTextBox.Location.X, websiteTextBox.Location.Y + offset);
				usageReportingTextBox.Location = new Point(usageReportingTextBox.Location.X, usageReportingTextBox.Location.Y + offset);
				usageReportingButton.Location = new Point(usageReportingButton.Location.X, usageReportingButton.Location.Y + offset);
			}
			activationCodeCaptionTextBox.Visible = true;
			runtimeVersionLabel.Visible = true;
			machineNameLabel.Visible = true;
			officeLocationValueLabel.Visible = true;
			numberOfUsersLabel.Visible = true;
			organisationLabel.Visible = true;
			modulesLabel.Visible = true;
			productNameLabel.Visible = true;
			officeLocationLabel.Visible = true;
			referenceLabel.Visible = true;
			sourceLabel.Visible = true;
			contactEmailLabel.Visible = true;
			activationCodeTextBox.Visible = true;
			machineNameTextBox.Visible = true;
			officeLocationValueTextBox.Visible = true;
			officeLocationTextBox.Visible = true;
			contactEmailTextBox.Visible = true;
			editContactEmailButton.Visible = true;
			referenceTextBox.Visible = true;
			sourceTextBox.Visible = true;
			numberOfUsersTextBox.Visible = true;
			organisationTextBox.Visible = true;
			modulesTextBox.Visible = true;
			productNameTextBox.Visible = true;
			deactivateButton.Visible = true;
			sourceButton.Visible = true;
			licenceFileButton.Visible = true;
			registerButton.Visible = true;
			deactivateTextBox.Visible = true;
			registerTextBox.Visible = true;
			// Unlike the other detail controls, the activate pair follows the licence rule from
			// LoadLicenceDetails instead of being forced visible.
			activateButton.Visible = Licence.IsUnlicensed() || Licence.IsFeatureEnabled((Bootstrap2.Stage)6);
			activateTextBox.Visible = Licence.IsUnlicensed() || Licence.IsFeatureEnabled((Bootstrap2.Stage)6);
			detailsTextBox.Text = ResourceStrings.xhw(158512);
			detailsButton.Text = ResourceStrings.xhw(158602);
			detailsVisible = true;
		}

		private void WebsiteButton_Click(object sender, EventArgs e)
		{
			// Opens whatever GetWebsiteUrl returns with the shell.
			Process.Start(GetWebsiteUrl());
		}

		private void DetailsButton_Click(object sender, EventArgs e)
		{
			if (!detailsVisible)
			{
				ExpandDetails();
			}
			else
			{
				CollapseDetails();
			}
		}

		/// <summary>
		/// Only a confirmed dialog followed by a successful Deactivate sets this form's
		/// DialogResult to OK, which closes it when shown modally. Cancelling or a failed
		/// deactivation leaves the form open.
		/// </summary>
		private void DeactivateButton_Click(object sender, EventArgs e)
		{
			using (ConfirmDialog dialog = new ConfirmDialog())
			{
				if (dialog.ShowDialog(this) == DialogResult.OK && licenseManager.Deactivate(this))
				{
					DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// The fields are reloaded whatever the registration result, and the form collapses only
		/// after a successful registration.
		/// </summary>
		private void RegisterButton_Click(object sender, EventArgs e)
		{
			bool registered = licenseManager.ShowRegistrationDialog(this);
			LoadLicenceDetails();
			if (registered)
			{
				CollapseDetails();
			}
		}

		private void LicenceFileButton_Click(object sender, EventArgs e)
		{
			using (LicenseForm form = new LicenseForm(licenseManager, true))
			{
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// Builds the button text from a base string plus one of two suffixes, chosen by whether
		/// usage reporting is currently active.
		/// </summary>
		private void UpdateUsageReportingText()
		{
			string text = ResourceStrings.xhw(158646);
			if (licenseManager.UsageReportingActive)
			{
				text = text + ResourceStrings.xhw(158730);
			}
			else
			{
				text = text + ResourceStrings.xhw(158768);
			}
			usageReportingButton.Text = text;
		}

		/// <summary>
		/// The setting changes only when the dialog returns OK; it then takes the dialog's
		/// DialogAccepted value and the button text is rebuilt.
		/// </summary>
		private void UsageReportingButton_Click(object sender, EventArgs e)
		{
			using (ConfirmationDialog dialog = new ConfirmationDialog())
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					licenseManager.UsageReportingActive = dialog.DialogAccepted;
					UpdateUsageReportingText();
				}
			}
		}

		/// <summary>
		/// Reloads after the status dialog closes, since that dialog receives the manager.
		/// </summary>
		private void StatusButton_Click(object sender, EventArgs e)
		{
			using (StatusDialog dialog = new StatusDialog(licenseManager))
			{
				dialog.ShowDialog(this);
			}
			LoadLicenceDetails();
		}

		private void ActivateButton_Click(object sender, EventArgs e)
		{
			Licence.ShowActivationForm(this);
		}

		/// <summary>
		/// Shared by the report button and by clicks on the status label. It fills the dialog's two
		/// text fields with the detailed status and the licence owner.
		/// </summary>
		private void ShowStatusReport()
		{
			using (ReplaceTextDialog dialog = new ReplaceTextDialog())
			{
				dialog.SearchText = Licence.GetActivationClient().BuildDetailedStatusText(Licence);
				dialog.ReplaceText = Licence.GetLicenseOwner();
				dialog.ShowDialog(this);
			}
		}

		private void ReportButton_Click(object sender, EventArgs e)
		{
			ShowStatusReport();
		}

		private void StatusLabel_Click(object sender, EventArgs e)
		{
			ShowStatusReport();
		}

		private void StatusLabel_MouseEnter(object sender, EventArgs e)
		{
			// Sets the form's cursor; the status label has no cursor of its own, so it shows the
			// hand while the pointer is over it.
			Cursor = System.Windows.Forms.Cursors.Hand;
		}

		private void StatusLabel_MouseLeave(object sender, EventArgs e)
		{
			Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Shows the same source text as the source box, expiry included, in a message form titled
		/// with the licence reference.
		/// </summary>
		private void SourceButton_Click(object sender, EventArgs e)
		{
			LicenseDetails details = new LicenseDetails((CryptoLicense)Licence);
			string title = details.GetReference();
			string text = "";
			DateTime? expiry = details.GetExpiryDate();
			if (expiry.HasValue)
			{
				text = string.Format(details.GetSource(), expiry.Value.ToLocalTime().ToString(ResourceStrings.xhw(157884)));
			}
			else
			{
				text = details.GetSource();
			}
			using (MessageForm form = new MessageForm(title, text))
			{
				form.StartPosition = FormStartPosition.CenterParent;
				form.ShowInTaskbar = false;
				form.ShowDialog(this);
			}
		}

		private void EditContactEmailButton_Click(object sender, EventArgs e)
		{
			BeginContactEmailEdit();
		}

		private void ContactEmailTextBox_Leave(object sender, EventArgs e)
		{
			// Leaving the box commits only an edit in progress; a read-only box is skipped.
			if (!contactEmailTextBox.ReadOnly)
			{
				SaveContactEmail();
			}
		}

		private void ContactEmailTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Keys matter only while editing: Enter saves and Escape cancels.
			if (contactEmailTextBox.ReadOnly)
			{
				return;
			}
			Keys key = e.KeyCode;
			if (key == Keys.Return)
			{
				SaveContactEmail();
			}
			else if (key == Keys.Escape)
			{
				CancelContactEmailEdit();
			}
		}

		/// <summary>
		/// Unlocks the box and focuses it; saving or cancelling relocks it.
		/// </summary>
		private void BeginContactEmailEdit()
		{
			contactEmailTextBox.ReadOnly = false;
			contactEmailTextBox.Focus();
		}

		/// <summary>
		/// Trims the text, stores it and reads the stored value back into the box. The box is
		/// relocked before focus moves, so the Leave event raised by SelectNextControl sees it
		/// read-only and does not save a second time.
		/// </summary>
		private void SaveContactEmail()
		{
			Licence.ContactEmail = contactEmailTextBox.Text.Trim();
			contactEmailTextBox.Text = Licence.ContactEmail;
			contactEmailTextBox.ReadOnly = true;
			Licence.SaveLicenseValues();
			SelectNextControl(contactEmailTextBox, true, true, true, true);
		}

		/// <summary>
		/// Relocks before moving focus for the same reason, and restores the value held by the
		/// licence.
		/// </summary>
		private void CancelContactEmailEdit()
		{
			contactEmailTextBox.ReadOnly = true;
			contactEmailTextBox.Text = Licence.ContactEmail;
			SelectNextControl(contactEmailTextBox, true, true, true, true);
		}

		/// <summary>
		/// Clicking the form background commits an edit in progress.
		/// </summary>
		private void LicenceForm_Click(object sender, EventArgs e)
		{
			if (!contactEmailTextBox.ReadOnly)
			{
				SaveContactEmail();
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
		/// Builds the expanded layout; the coordinates set here are the baseline that
		/// CollapseDetails and ExpandDetails shift from.
		/// </summary>
		private void InitializeComponent()
		{
			detailsTextBox = new TextBox();
			websiteTextBox = new TextBox();
			websiteButton = new Button();
			detailsButton = new Button();
			titleLabel = new Label();
			versionLabel = new Label();
			activationCodeTextBox = new TextBox();
			activationCodeCaptionTextBox = new TextBox();
			officeLocationValueTextBox = new TextBox();
			machineNameTextBox = new TextBox();
			officeLocationValueLabel = new Label();
			machineNameLabel = new Label();
			numberOfUsersTextBox = new TextBox();
			numberOfUsersLabel = new Label();
			organisationTextBox = new TextBox();
			organisationLabel = new Label();
			modulesTextBox = new TextBox();
			modulesLabel = new Label();
			usageReportingTextBox = new TextBox();
			deactivateButton = new Button();
			deactivateTextBox = new TextBox();
			productNameTextBox = new TextBox();
			productNameLabel = new Label();
			statusLabel = new Label();
			registerButton = new Button();
			registerTextBox = new TextBox();
			licenceFileButton = new Button();
			usageReportingButton = new Button();
			statusButton = new Button();
			activateButton = new Button();
			activateTextBox = new TextBox();
			reportButton = new Button();
			officeLocationTextBox = new TextBox();
			officeLocationLabel = new Label();
			referenceLabel = new Label();
			referenceTextBox = new TextBox();
			sourceLabel = new Label();
			sourceTextBox = new TextBox();
			sourceButton = new Button();
			runtimeVersionLabel = new Label();
			contactEmailTextBox = new TextBox();
			contactEmailLabel = new Label();
			editContactEmailButton = new Button();
			SuspendLayout();
			detailsTextBox.BackColor = SystemColors.Control;
			detailsTextBox.BorderStyle = BorderStyle.None;
			detailsTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			detailsTextBox.Location = new Point(220, 141);
			detailsTextBox.Name = ResourceStrings.xhw(158814);
			detailsTextBox.ReadOnly = true;
			detailsTextBox.Size = new Size(279, 13);
			detailsTextBox.TabIndex = 4;
			detailsTextBox.Text = ResourceStrings.xhw(158862);
			websiteTextBox.BackColor = SystemColors.Control;
			websiteTextBox.BorderStyle = BorderStyle.None;
			websiteTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			websiteTextBox.Location = new Point(223, 451);
			websiteTextBox.Name = ResourceStrings.xhw(158962);
			websiteTextBox.ReadOnly = true;
			websiteTextBox.Size = new Size(435, 13);
			websiteTextBox.TabIndex = 35;
			websiteTextBox.Text = ResourceStrings.xhw(158982);
			websiteButton.Location = new Point(16, 446);
			websiteButton.Name = ResourceStrings.xhw(159062);
			websiteButton.Size = new Size(190, 23);
			websiteButton.TabIndex = 34;
			websiteButton.Text = ResourceStrings.xhw(159092);
			websiteButton.UseVisualStyleBackColor = true;
			websiteButton.Click += new EventHandler(WebsiteButton_Click);
			detailsButton.Location = new Point(16, 136);
			detailsButton.Name = ResourceStrings.xhw(159156);
			detailsButton.Size = new Size(190, 23);
			detailsButton.TabIndex = 3;
			detailsButton.Text = ResourceStrings.xhw(159188);
			detailsButton.UseVisualStyleBackColor = true;
			detailsButton.Click += new EventHandler(DetailsButton_Click);
			titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			titleLabel.Font = new Font(ResourceStrings.xhw(58138), 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			titleLabel.Location = new Point(12, 0);
			titleLabel.Name = ResourceStrings.xhw(44086);
			titleLabel.Size = new Size(646, 24);
			titleLabel.TabIndex = 0;
			titleLabel.Text = ResourceStrings.xhw(159232);
			versionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			versionLabel.Font = new Font(ResourceStrings.xhw(58138), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			versionLabel.Location = new Point(28, 27);
			versionLabel.Name = ResourceStrings.xhw(159250);
			versionLabel.Size = new Size(630, 13);
			versionLabel.TabIndex = 1;
			versionLabel.Text = ResourceStrings.xhw(159278);
			activationCodeTextBox.Font = new Font(ResourceStrings.xhw(58138), 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			activationCodeTextBox.Location = new Point(220, 529);
			activationCodeTextBox.Multiline = true;
			activationCodeTextBox.Name = ResourceStrings.xhw(159312);
			activationCodeTextBox.ReadOnly = true;
			activationCodeTextBox.ScrollBars = ScrollBars.Vertical;
			activationCodeTextBox.Size = new Size(438, 70);
			activationCodeTextBox.TabIndex = 39;
			activationCodeCaptionTextBox.BackColor = SystemColors.Control;
			activationCodeCaptionTextBox.BorderStyle = BorderStyle.None;
			activationCodeCaptionTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			activationCodeCaptionTextBox.Location = new Point(13, 532);
			activationCodeCaptionTextBox.Multiline = true;
			activationCodeCaptionTextBox.Name = ResourceStrings.xhw(159352);
			activationCodeCaptionTextBox.ReadOnly = true;
			activationCodeCaptionTextBox.Size = new Size(190, 51);
			activationCodeCaptionTextBox.TabIndex = 38;
			activationCodeCaptionTextBox.Text = ResourceStrings.xhw(159372);
			officeLocationValueTextBox.CausesValidation = false;
			officeLocationValueTextBox.Location = new Point(125, 196);
			officeLocationValueTextBox.Name = ResourceStrings.xhw(159512);
			officeLocationValueTextBox.ReadOnly = true;
			officeLocationValueTextBox.Size = new Size(196, 20);
			officeLocationValueTextBox.TabIndex = 10;
			machineNameTextBox.CausesValidation = false;
			machineNameTextBox.Location = new Point(125, 172);
			machineNameTextBox.Name = ResourceStrings.xhw(159542);
			machineNameTextBox.ReadOnly = true;
			machineNameTextBox.Size = new Size(196, 20);
			machineNameTextBox.TabIndex = 6;
			officeLocationValueLabel.AutoSize = true;
			officeLocationValueLabel.Location = new Point(10, 199);
			officeLocationValueLabel.Name = ResourceStrings.xhw(7690);
			officeLocationValueLabel.Size = new Size(85, 13);
			officeLocationValueLabel.TabIndex = 9;
			officeLocationValueLabel.Text = ResourceStrings.xhw(159578);
			machineNameLabel.AutoSize = true;
			machineNameLabel.Location = new Point(10, 175);
			machineNameLabel.Name = ResourceStrings.xhw(7778);
			machineNameLabel.Size = new Size(108, 13);
			machineNameLabel.TabIndex = 5;
			machineNameLabel.Text = ResourceStrings.xhw(159612);
			numberOfUsersTextBox.CausesValidation = false;
			numberOfUsersTextBox.Location = new Point(433, 244);
			numberOfUsersTextBox.Name = ResourceStrings.xhw(159654);
			numberOfUsersTextBox.ReadOnly = true;
			numberOfUsersTextBox.Size = new Size(225, 20);
			numberOfUsersTextBox.TabIndex = 21;
			numberOfUsersLabel.AutoSize = true;
			numberOfUsersLabel.Location = new Point(352, 247);
			numberOfUsersLabel.Name = ResourceStrings.xhw(7602);
			numberOfUsersLabel.Size = new Size(69, 13);
			numberOfUsersLabel.TabIndex = 20;
			numberOfUsersLabel.Text = ResourceStrings.xhw(159674);
			organisationTextBox.CausesValidation = false;
			organisationTextBox.Location = new Point(433, 196);
			organisationTextBox.Name = ResourceStrings.xhw(159704);
			organisationTextBox.ReadOnly = true;
			organisationTextBox.Size = new Size(225, 20);
			organisationTextBox.TabIndex = 12;
			organisationLabel.AutoSize = true;
			organisationLabel.Location = new Point(352, 199);
			organisationLabel.Name = ResourceStrings.xhw(44158);
			organisationLabel.Size = new Size(69, 13);
			organisationLabel.TabIndex = 11;
			organisationLabel.Text = ResourceStrings.xhw(64390);
			modulesTextBox.CausesValidation = false;
			modulesTextBox.Location = new Point(433, 172);
			modulesTextBox.Name = ResourceStrings.xhw(159724);
			modulesTextBox.ReadOnly = true;
			modulesTextBox.Size = new Size(225, 20);
			modulesTextBox.TabIndex = 8;
			modulesLabel.AutoSize = true;
			modulesLabel.Location = new Point(352, 175);
			modulesLabel.Name = ResourceStrings.xhw(44338);
			modulesLabel.Size = new Size(62, 13);
			modulesLabel.TabIndex = 7;
			modulesLabel.Text = ResourceStrings.xhw(159744);
			usageReportingTextBox.BackColor = SystemColors.Control;
			usageReportingTextBox.BorderStyle = BorderStyle.None;
			usageReportingTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			usageReportingTextBox.Location = new Point(223, 485);
			usageReportingTextBox.Multiline = true;
			usageReportingTextBox.Name = ResourceStrings.xhw(159770);
			usageReportingTextBox.ReadOnly = true;
			usageReportingTextBox.Size = new Size(435, 33);
			usageReportingTextBox.TabIndex = 37;
			usageReportingTextBox.Text = ResourceStrings.xhw(159822);
			deactivateButton.BackColor = SystemColors.Control;
			deactivateButton.ForeColor = Color.DarkRed;
			deactivateButton.Location = new Point(16, 361);
			deactivateButton.Name = ResourceStrings.xhw(160060);
			deactivateButton.Size = new Size(190, 23);
			deactivateButton.TabIndex = 29;
			deactivateButton.Text = ResourceStrings.xhw(160096);
			deactivateButton.UseVisualStyleBackColor = true;
			deactivateButton.Click += new EventHandler(DeactivateButton_Click);
			deactivateTextBox.BackColor = SystemColors.Control;
			deactivateTextBox.BorderStyle = BorderStyle.None;
			deactivateTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			deactivateTextBox.Location = new Point(223, 367);
			deactivateTextBox.Multiline = true;
			deactivateTextBox.Name = ResourceStrings.xhw(160154);
			deactivateTextBox.ReadOnly = true;
			deactivateTextBox.Size = new Size(435, 36);
			deactivateTextBox.TabIndex = 30;
			deactivateTextBox.Text = ResourceStrings.xhw(160186);
			productNameTextBox.CausesValidation = false;
			productNameTextBox.Location = new Point(433, 220);
			productNameTextBox.Name = ResourceStrings.xhw(160460);
			productNameTextBox.ReadOnly = true;
			productNameTextBox.Size = new Size(225, 20);
			productNameTextBox.TabIndex = 16;
			productNameLabel.AutoSize = true;
			productNameLabel.Location = new Point(352, 223);
			productNameLabel.Name = ResourceStrings.xhw(44262);
			productNameLabel.Size = new Size(75, 13);
			productNameLabel.TabIndex = 15;
			productNameLabel.Text = ResourceStrings.xhw(160480);
			statusLabel.BackColor = SystemColors.ControlLight;
			statusLabel.BorderStyle = BorderStyle.FixedSingle;
			statusLabel.ForeColor = Color.FromArgb(192, 0, 0);
			statusLabel.Location = new Point(16, 43);
			statusLabel.Name = ResourceStrings.xhw(160512);
			statusLabel.Size = new Size(526, 90);
			statusLabel.TabIndex = 2;
			statusLabel.Text = ResourceStrings.xhw(160562);
			statusLabel.TextAlign = ContentAlignment.MiddleCenter;
			statusLabel.Visible = false;
			statusLabel.MouseLeave += new EventHandler(StatusLabel_MouseLeave);
			statusLabel.Click += new EventHandler(StatusLabel_Click);
			statusLabel.MouseEnter += new EventHandler(StatusLabel_MouseEnter);
			registerButton.BackColor = Color.FromArgb(192, 255, 192);
			registerButton.Font = new Font(ResourceStrings.xhw(58138), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			registerButton.ForeColor = Color.Black;
			registerButton.Location = new Point(16, 326);
			registerButton.Name = ResourceStrings.xhw(160910);
			registerButton.Size = new Size(190, 23);
			registerButton.TabIndex = 27;
			registerButton.Text = ResourceStrings.xhw(160946);
			registerButton.UseVisualStyleBackColor = false;
			registerButton.Click += new EventHandler(RegisterButton_Click);
			registerTextBox.BackColor = SystemColors.Control;
			registerTextBox.BorderStyle = BorderStyle.None;
			registerTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			registerTextBox.Location = new Point(223, 331);
			registerTextBox.Name = ResourceStrings.xhw(161002);
			registerTextBox.ReadOnly = true;
			registerTextBox.Size = new Size(395, 13);
			registerTextBox.TabIndex = 28;
			registerTextBox.Text = ResourceStrings.xhw(161024);
			licenceFileButton.Location = new Point(16, 388);
			licenceFileButton.Name = ResourceStrings.xhw(161160);
			licenceFileButton.Size = new Size(190, 23);
			licenceFileButton.TabIndex = 31;
			licenceFileButton.Text = ResourceStrings.xhw(161210);
			licenceFileButton.UseVisualStyleBackColor = true;
			licenceFileButton.Click += new EventHandler(LicenceFileButton_Click);
			usageReportingButton.Location = new Point(16, 478);
			usageReportingButton.Name = ResourceStrings.xhw(161282);
			usageReportingButton.Size = new Size(190, 40);
			usageReportingButton.TabIndex = 36;
			usageReportingButton.Text = ResourceStrings.xhw(161324);
			usageReportingButton.UseVisualStyleBackColor = true;
			usageReportingButton.Click += new EventHandler(UsageReportingButton_Click);
			statusButton.Location = new Point(548, 64);
			statusButton.Name = ResourceStrings.xhw(161412);
			statusButton.Size = new Size(110, 23);
			statusButton.TabIndex = 41;
			statusButton.Text = ResourceStrings.xhw(161456);
			statusButton.UseVisualStyleBackColor = true;
			statusButton.Click += new EventHandler(StatusButton_Click);
			activateButton.Location = new Point(16, 417);
			activateButton.Name = ResourceStrings.xhw(161474);
			activateButton.Size = new Size(190, 23);
			activateButton.TabIndex = 32;
			activateButton.Text = ResourceStrings.xhw(161546);
			activateButton.UseVisualStyleBackColor = true;
			activateButton.Click += new EventHandler(ActivateButton_Click);
			activateTextBox.BackColor = SystemColors.Control;
			activateTextBox.BorderStyle = BorderStyle.None;
			activateTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			activateTextBox.Location = new Point(223, 422);
			activateTextBox.Name = ResourceStrings.xhw(161624);
			activateTextBox.ReadOnly = true;
			activateTextBox.Size = new Size(435, 13);
			activateTextBox.TabIndex = 33;
			activateTextBox.Text = ResourceStrings.xhw(161696);
			reportButton.Font = new Font(ResourceStrings.xhw(58138), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			reportButton.Location = new Point(565, 93);
			reportButton.Name = ResourceStrings.xhw(161840);
			reportButton.Size = new Size(63, 23);
			reportButton.TabIndex = 42;
			reportButton.Text = ResourceStrings.xhw(161858);
			reportButton.UseVisualStyleBackColor = true;
			reportButton.Click += new EventHandler(ReportButton_Click);
			officeLocationTextBox.CausesValidation = false;
			officeLocationTextBox.Location = new Point(125, 220);
			officeLocationTextBox.Name = ResourceStrings.xhw(161878);
			officeLocationTextBox.ReadOnly = true;
			officeLocationTextBox.Size = new Size(196, 20);
			officeLocationTextBox.TabIndex = 14;
			officeLocationLabel.AutoSize = true;
			officeLocationLabel.Location = new Point(10, 223);
			officeLocationLabel.Name = ResourceStrings.xhw(44228);
			officeLocationLabel.Size = new Size(82, 13);
			officeLocationLabel.TabIndex = 13;
			officeLocationLabel.Text = ResourceStrings.xhw(161924);
			referenceLabel.AutoSize = true;
			referenceLabel.Location = new Point(10, 271);
			referenceLabel.Name = ResourceStrings.xhw(58568);
			referenceLabel.Size = new Size(76, 13);
			referenceLabel.TabIndex = 22;
			referenceLabel.Text = ResourceStrings.xhw(154896);
			referenceTextBox.CausesValidation = false;
			referenceTextBox.Location = new Point(125, 268);
			referenceTextBox.Name = ResourceStrings.xhw(161960);
			referenceTextBox.ReadOnly = true;
			referenceTextBox.Size = new Size(38, 20);
			referenceTextBox.TabIndex = 23;
			sourceLabel.AutoSize = true;
			sourceLabel.Location = new Point(10, 295);
			sourceLabel.Name = ResourceStrings.xhw(58360);
			sourceLabel.Size = new Size(95, 13);
			sourceLabel.TabIndex = 24;
			sourceLabel.Text = ResourceStrings.xhw(162000);
			sourceTextBox.Location = new Point(125, 292);
			sourceTextBox.Name = ResourceStrings.xhw(162042);
			sourceTextBox.ReadOnly = true;
			sourceTextBox.Size = new Size(236, 20);
			sourceTextBox.TabIndex = 25;
			sourceButton.Location = new Point(367, 291);
			sourceButton.Name = ResourceStrings.xhw(162094);
			sourceButton.Size = new Size(171, 20);
			sourceButton.TabIndex = 26;
			sourceButton.Text = ResourceStrings.xhw(162120);
			sourceButton.UseVisualStyleBackColor = true;
			sourceButton.Click += new EventHandler(SourceButton_Click);
			runtimeVersionLabel.AutoSize = true;
			runtimeVersionLabel.Location = new Point(13, 586);
			runtimeVersionLabel.Name = ResourceStrings.xhw(162186);
			runtimeVersionLabel.Size = new Size(46, 13);
			runtimeVersionLabel.TabIndex = 40;
			runtimeVersionLabel.Text = ResourceStrings.xhw(162234);
			contactEmailTextBox.CausesValidation = false;
			contactEmailTextBox.Location = new Point(125, 244);
			contactEmailTextBox.Name = ResourceStrings.xhw(162256);
			contactEmailTextBox.ReadOnly = true;
			contactEmailTextBox.Size = new Size(196, 20);
			contactEmailTextBox.TabIndex = 18;
			contactEmailTextBox.KeyDown += new KeyEventHandler(ContactEmailTextBox_KeyDown);
			contactEmailTextBox.Leave += new EventHandler(ContactEmailTextBox_Leave);
			contactEmailLabel.AutoSize = true;
			contactEmailLabel.Location = new Point(10, 247);
			contactEmailLabel.Name = ResourceStrings.xhw(58482);
			contactEmailLabel.Size = new Size(115, 13);
			contactEmailLabel.TabIndex = 17;
			contactEmailLabel.Text = ResourceStrings.xhw(162298);
			editContactEmailButton.BackgroundImage = TaldeTo.Properties.Resources.pencil;
			editContactEmailButton.BackgroundImageLayout = ImageLayout.Center;
			editContactEmailButton.Location = new Point(323, 244);
			editContactEmailButton.Name = ResourceStrings.xhw(162346);
			editContactEmailButton.Size = new Size(18, 21);
			editContactEmailButton.TabIndex = 19;
			editContactEmailButton.TabStop = false;
			editContactEmailButton.UseVisualStyleBackColor = true;
			editContactEmailButton.Click += new EventHandler(EditContactEmailButton_Click);
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CausesValidation = false;
			ClientSize = new Size(670, 611);
			Controls.Add(editContactEmailButton);
			Controls.Add(contactEmailTextBox);
			Controls.Add(contactEmailLabel);
			Controls.Add(runtimeVersionLabel);
			Controls.Add(sourceButton);
			Controls.Add(sourceTextBox);
			Controls.Add(sourceLabel);
			Controls.Add(referenceTextBox);
			Controls.Add(referenceLabel);
			Controls.Add(officeLocationTextBox);
			Controls.Add(officeLocationLabel);
			Controls.Add(reportButton);
			Controls.Add(activateTextBox);
			Controls.Add(activateButton);
			Controls.Add(statusButton);
			Controls.Add(usageReportingButton);
			Controls.Add(licenceFileButton);
			Controls.Add(registerTextBox);
			Controls.Add(registerButton);
			Controls.Add(statusLabel);
			Controls.Add(productNameTextBox);
			Controls.Add(productNameLabel);
			Controls.Add(deactivateButton);
			Controls.Add(deactivateTextBox);
			Controls.Add(modulesTextBox);
			Controls.Add(modulesLabel);
			Controls.Add(organisationTextBox);
			Controls.Add(organisationLabel);
			Controls.Add(numberOfUsersTextBox);
			Controls.Add(numberOfUsersLabel);
			Controls.Add(officeLocationValueTextBox);
			Controls.Add(machineNameTextBox);
			Controls.Add(officeLocationValueLabel);
			Controls.Add(machineNameLabel);
			Controls.Add(usageReportingTextBox);
			Controls.Add(activationCodeCaptionTextBox);
			Controls.Add(activationCodeTextBox);
			Controls.Add(websiteTextBox);
			Controls.Add(detailsTextBox);
			Controls.Add(websiteButton);
			Controls.Add(detailsButton);
			Controls.Add(titleLabel);
			Controls.Add(versionLabel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = ResourceStrings.xhw(162388);
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.CenterParent;
			Text = ResourceStrings.xhw(162426);
			Click += new EventHandler(LicenceForm_Click);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Runs once before the first instance is created or a static member is used, so
		/// ResourceStrings.xhr is called before InitializeComponent's resource lookups.
		/// </summary>
		static LicenceForm()
		{
			InitializeResources();
		}

		internal static void InitializeResources()
		{
			ResourceStrings.xhr();
		}
	}
}
