/*
 * A modal WinForms dialog that collects four details, writes each one into an ActivationLicense as
 * it is typed, and activates that licence with a code entered on an online tab or a manual tab.
 * The constructor gets the licence from the LicenseManager and fills the fields from it. On Shown,
 * a ProgressDialog sets isOnline, which picks the preselected tab and the initial focus.
 * TextChanged handlers store and save the trimmed text, then call ValidateChildren: the Validating
 * handlers flag empty values, and the Validated handlers refresh the request code and the activate
 * buttons. A successful activation sets DialogResult to OK; a failed one passes the returned
 * message and title to ActivationLicense.WriteLicenseFile.
 */
namespace Licensing2 {
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Licensing5;
    using System.Drawing;
    using Licensing4;
    using Licensing6;
    using Resources3;

    class LicenceForm : Form {
		private LicenseManager licenseManager;
		/// <summary>
		/// The licence whose fields this dialog edits and saves. It is created once in the
		/// constructor and exposed through GetModel.
		/// </summary>
		private ActivationLicense license;
        /// <summary>
        /// Holds the ProgressDialog result from CheckConnection. It decides which tab is selected,
        /// which tab gets the suffix appended to its caption, and which code box receives focus
        /// once all the details are filled.
        /// </summary>
        private bool isOnline;
        private string websiteUrl;

		System.ComponentModel.IContainer components;
		Label titleLabel;
		Button websiteButton;
		Label versionLabel;
		TextBox footerTextBox;
		Label nameLabel;
		Label companyLabel;
		TextBox nameTextBox;
		TextBox companyTextBox;
		ErrorProvider errorProvider;
		TabControl tabControl;
		TabPage onlineTabPage;
		Button pasteOnlineButton;
		TextBox onlineCodeTextBox;
		Button activateOnlineButton;
		TextBox onlineInfoTextBox;
		TabPage manualTabPage;
		Button activateManualButton;
		TextBox manualCodeTextBox;
		Label manualCodeLabel;
		TextBox requestCodeTextBox;
		Button emailButton;
		Button copyButton;
		Button pasteManualButton;
		TextBox officeLocationTextBox;
		Label officeLocationLabel;
		Label manualInfoLabel;
		Label onlineInfoLabel;
		Button restoreCompanyButton;
		Button restoreNameButton;
		Label contactEmailLabel;
		TextBox contactEmailTextBox;


        internal ActivationLicense GetModel() {
            return license;
        }

        
        /// <summary>
        /// The wait cursor covers the setup. The detail fields become read-only only when an
        /// existing licence is present and its activation client, cast to LicenceManager, reports
        /// IsServerContactRequired; with no existing licence they stay editable. The restore
        /// buttons are disabled under the same condition.
        /// </summary>
        internal LicenceForm(LicenseManager manager) {
            InitializeComponent();
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            licenseManager = manager;
            license = (ActivationLicense) licenseManager.CreateLicense();
            titleLabel.Text = (string) license.GetStoragePath();
            footerTextBox.Text = string.Format(ResourceStrings.xhw(157786), license.GetStoragePath());
            // Assigning these texts raises the TextChanged handlers. Those compare the trimmed
            // text with the stored value, so a value loaded unchanged is not saved again.
            nameTextBox.Text = (string) license.GetMachineName();
            companyTextBox.Text = (string) license.GetOfficeLocationValue();
            officeLocationTextBox.Text = license.OfficeLocation;
            contactEmailTextBox.Text = license.ContactEmail;
            // The request code stays empty until HasRequiredDetails passes.
            requestCodeTextBox.Text = GetRequestCode();
            bool readOnly;
            if(licenseManager.Licence == null) {
                readOnly = false;
            }
            else {
                readOnly = ((LicenceManager) ((ActivationLicense) licenseManager.Licence).GetActivationClient()).IsServerContactRequired();
            }
            nameTextBox.ReadOnly = readOnly;
            companyTextBox.ReadOnly = readOnly;
            officeLocationTextBox.ReadOnly = readOnly;
            contactEmailTextBox.ReadOnly = readOnly;
            restoreNameButton.Enabled = !readOnly;
            restoreCompanyButton.Enabled = !readOnly;
            Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        internal string Version {
            set {
                // Prefixes the supplied version with a fixed resource string.
                versionLabel.Text = ResourceStrings.xhw(2270) + value;
            }
        }

        internal string GetWebsiteUrl() {
            return websiteUrl;
        }


        internal void SetWebsiteUrl(string url) {
            websiteUrl = url;
        }

        void OnCancelClick(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }


        void OnWebsiteClick(object sender, EventArgs e) {
            Process.Start(GetWebsiteUrl());
        }


        /// <summary>
        /// Setting Text raises OnOnlineCodeTextChanged, which re-evaluates the activate buttons.
        /// </summary>
        void OnPasteOnlineClick(object sender, EventArgs e) {
            onlineCodeTextBox.Text = Clipboard.GetText();
            Validate();
        }

        void OnPasteManualClick(object sender, EventArgs e) {
            manualCodeTextBox.Text = Clipboard.GetText();
            Validate();
        }

        /// <summary>
        /// ValidateChildren returns false when any Validating handler cancels, so nothing is copied
        /// while a required field is empty. The resource string passed in serves as the line
        /// separator in BuildRequestText.
        /// </summary>
        void OnCopyClick(object sender, EventArgs e) {
            if (ValidateChildren())
            {
                Clipboard.SetText(BuildRequestText(ResourceStrings.xhw(53070)));
            }
        }

        void OnActivateOnlineClick(object sender, EventArgs e) {
            if (ValidateChildren())
            {
                ActivateWithCode(onlineCodeTextBox.Text);
            }
        }

        void OnActivateManualClick(object sender, EventArgs e) {
            if (ValidateChildren())
            {
                ActivateWithCode(manualCodeTextBox.Text);
            }
        }

        /// <summary>
        /// ResetState runs before each attempt, and the manager's existing licence is passed as it
        /// is. Only a true result sets DialogResult to OK; otherwise the message and title filled
        /// by TryActivate are passed to WriteLicenseFile together with the licence owner.
        /// </summary>
        void ActivateWithCode(string code) {
            string message, title;

            license.ResetState();
            if (license.TryActivate((ActivationLicense) licenseManager.Licence, false, this, code, out message, out title))
            {
                DialogResult = DialogResult.OK;
                return;
            }
            ActivationLicense.WriteLicenseFile(this, message, title, license.GetLicenseOwner());
        }

        /// <summary>
        /// Validated is raised only when OnNameValidating did not cancel. The request code and the
        /// buttons are therefore rebuilt only for a non-empty name.
        /// </summary>
        void OnNameValidated(object sender, EventArgs e) {
            requestCodeTextBox.Text = GetRequestCode();
            UpdateActivateButtons();
        }

        void OnCompanyValidated(object sender, EventArgs e) {
            requestCodeTextBox.Text = GetRequestCode();
            UpdateActivateButtons();
        }

        void OnOfficeLocationValidated(object sender, EventArgs e) {
            requestCodeTextBox.Text = GetRequestCode();
            UpdateActivateButtons();
        }

        /// <summary>
        /// Comparing with the stored value skips saving when nothing changed. For example, typing
        /// "Ann " after "Ann" changes the text, but the trimmed value still equals the stored
        /// "Ann", so nothing is saved and no validation runs.
        /// </summary>
        void OnNameTextChanged(object sender, EventArgs e) {
            string name = nameTextBox.Text.Trim();
            if ((string) license.GetMachineName() != name)
            {
                license.SetMachineName(name);
                license.SaveLicenseValues();
                ValidateChildren();
            }
        }

        void OnCompanyTextChanged(object sender, EventArgs e) {
            string company = companyTextBox.Text.Trim();
            if(license.GetOfficeLocationValue() != company)
            {
                license.SetOfficeLocationValue(company);
                license.SaveLicenseValues();
                ValidateChildren();
            }
        }

        void OnOfficeLocationTextChanged(object sender, EventArgs e) {
            string location = officeLocationTextBox.Text.Trim();

            if((string) license.OfficeLocation != location) {
                license.OfficeLocation = location;
                license.SaveLicenseValues();
                ValidateChildren();
            }
        }

        /// <summary>
        /// The URI is assembled from resource pieces. The escaped title-plus-suffix and the escaped
        /// request text are embedded with Uri.EscapeDataString, and Process.Start hands the whole
        /// URI to the shell. If the shell cannot start it, the Win32Exception is caught and an
        /// error box is shown instead.
        /// </summary>
        void OnEmailClick(object sender, EventArgs e) {
            if(!ValidateChildren()) {
                return;
            }
            try {
                System.Text.StringBuilder k = new System.Text.StringBuilder();
                k.Append(ResourceStrings.xhw(116134));
                k.Append(ResourceStrings.xhw(156392));
                k.Append(ResourceStrings.xhw(156458));
                k.Append(ResourceStrings.xhw(156464));
                k.Append(Uri.EscapeDataString((string) license.GetStoragePath() + ResourceStrings.xhw(163820)));
                k.Append(ResourceStrings.xhw(40));
                k.Append(ResourceStrings.xhw(156522));
                k.Append(Uri.EscapeDataString(BuildRequestText(ResourceStrings.xhw(53070))));
                Process.Start(k.ToString());
            } catch(System.ComponentModel.Win32Exception) {
                MessageBox.Show(ResourceStrings.xhw(156552),
                    (string) license.GetStoragePath(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The separator is a parameter, so one layout serves every caller. The layout is: two
        /// header lines, a blank line, name, company value, office location and contact email, then
        /// product name and version, a label, the activation code, a blank line, and two closing
        /// lines.
        /// </summary>
        string BuildRequestText(string newLine) {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            b.Append(ResourceStrings.xhw(163862));
            b.Append(newLine);
            b.Append(ResourceStrings.xhw(163922));
            b.Append(newLine);
            b.Append(newLine);
            b.Append(ResourceStrings.xhw(163978) + (string) license.GetMachineName());
            b.Append(newLine);
            b.Append(ResourceStrings.xhw(164010) + (string) license.GetOfficeLocationValue());
            b.Append(newLine);
            b.Append(ResourceStrings.xhw(156942) + (string) license.OfficeLocation);
            b.Append(newLine);
            b.Append(ResourceStrings.xhw(157060) + (string) license.ContactEmail);
            b.Append(newLine);
            b.Append((string) licenseManager.GetProductName());
            b.Append(ResourceStrings.xhw(7952));
            b.Append(licenseManager.GetProductVersion());
            b.Append(newLine);
            b.Append(ResourceStrings.xhw(164034));
            b.Append(newLine);
            b.Append((string) license.GetActivationCode());
            b.Append(newLine);
            b.Append(newLine);
            b.Append(ResourceStrings.xhw(164064));
            b.Append(newLine);
            b.Append(ResourceStrings.xhw(157302));

            return b.ToString();
        }

        /// <summary>
        /// Only these three values are required; the contact email is not checked. A value counts
        /// as present when it differs from the empty string.
        /// </summary>
        bool HasRequiredDetails() {
            return (string) license.GetOfficeLocationValue() != "" &&
                   (string) license.GetMachineName() != "" &&
                   (string) license.OfficeLocation != "";
        }


        string GetRequestCode() {
            if(HasRequiredDetails()) {
                return (string) license.GetActivationCode();
            }
            return "";
        }

        /// <summary>
        /// Checks the fields in the order name, company value, office location. It shows the
        /// message for the first missing one and stops there.
        /// </summary>
        bool CheckRequiredDetails() {
            if((string) license.GetMachineName() == "") {
                MessageBox.Show(ResourceStrings.xhw(164150));
                return false;
            }
            if((string) license.GetOfficeLocationValue() == "") {
                MessageBox.Show(ResourceStrings.xhw(164220));
                return false;
            }
            if((string) license.OfficeLocation == "") {
                MessageBox.Show(ResourceStrings.xhw(164282));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The restore button appears whenever the stored name differs from
        /// ActivationLicense.ReadMachineKey. An empty name sets the error icon and cancels
        /// validation; passing an empty string to SetError removes the icon.
        /// </summary>
        void OnNameValidating(object sender, System.ComponentModel.CancelEventArgs e) {
            restoreNameButton.Visible = (string) license.GetMachineName() != (string) ActivationLicense.ReadMachineKey();
            if ((string) license.GetMachineName() == "")
            {
                errorProvider.SetError(nameTextBox, ResourceStrings.xhw(164150));
                e.Cancel = true;
            }
            else
                errorProvider.SetError(nameTextBox, string.Empty);
        }

        void OnCompanyValidating(object sender, System.ComponentModel.CancelEventArgs e) {
            restoreCompanyButton.Visible = (string) license.GetOfficeLocationValue() != (string) ActivationLicense.ReadRegistryKey();
            if ((string) license.GetOfficeLocationValue() == "")
            {
                errorProvider.SetError(companyTextBox, ResourceStrings.xhw(164220));
                e.Cancel = true;
            }
            else
                errorProvider.SetError(companyTextBox, string.Empty);
        }

        void OnOfficeLocationValidating(object sender, System.ComponentModel.CancelEventArgs e) {
            if ((string) license.OfficeLocation == "")
            {
                errorProvider.SetError(officeLocationTextBox, ResourceStrings.xhw(164282));
                e.Cancel = true;
            }
            else
                errorProvider.SetError(officeLocationTextBox, string.Empty);
        }

        /// <summary>
        /// Both activate buttons follow the same rule: a code with non-whitespace content plus the
        /// required details. A code of only spaces trims to "" and leaves the button disabled.
        /// </summary>
        void OnManualCodeTextChanged(object sender, EventArgs e) {
            UpdateActivateButtons();
        }

        void OnOnlineCodeTextChanged(object sender, EventArgs e) {
            UpdateActivateButtons();
        }

        void UpdateActivateButtons() {
            activateManualButton.Enabled = manualCodeTextBox.Text.Trim() != "" && HasRequiredDetails();
            activateOnlineButton.Enabled = onlineCodeTextBox.Text.Trim() != "" && HasRequiredDetails();
        }

        /// <summary>
        /// ShowDialog blocks until the progress dialog closes, and only then is IsSucceeded read.
        /// The InfoDialog then reports the outcome, and both dialogs are disposed by their using
        /// blocks.
        /// </summary>
        void CheckConnection()
        {
            using (Workers.ProgressDialog progress = new Workers.ProgressDialog(license))
            {
                progress.ShowDialog(this);
                isOnline = progress.IsSucceeded;
            }
            using (my.InfoDialog info = new my.InfoDialog((string) license.GetStoragePath(), isOnline))
            {
                info.ShowDialog(this);
            }
        }

        /// <summary>
        /// Both tab captions are reset to their base text before the suffix is added, so exactly
        /// one tab carries it. Focus is placed before ValidateChildren runs, so the error icons
        /// show on every empty required field.
        /// </summary>
        void OnFormShown(object sender, EventArgs e) {
            errorProvider.Clear();
            CheckConnection();
            tabControl.SelectTab(isOnline ? onlineTabPage : manualTabPage);
            onlineTabPage.Text = ResourceStrings.xhw(164348);
            manualTabPage.Text = ResourceStrings.xhw(164390);
            if (isOnline)
            {
                onlineTabPage.Text = onlineTabPage.Text + ResourceStrings.xhw(164446);
            }
            else
            {
                manualTabPage.Text = manualTabPage.Text + ResourceStrings.xhw(164446);
            }
            FocusFirstEmptyField();
            ValidateChildren();
        }

        /// <summary>
        /// Checks the fields in on-screen order, including the optional contact email. The first
        /// blank field gets focus; when none is blank, focus goes to the code box on the tab chosen
        /// by isOnline.
        /// </summary>
        void FocusFirstEmptyField() {
            if (nameTextBox.Text.Trim() == "")
            {
                nameTextBox.Focus();
                return;
            }
            if (companyTextBox.Text.Trim() == "")
            {
                companyTextBox.Focus();
                return;
            }
            if (officeLocationTextBox.Text.Trim() == "")
            {
                officeLocationTextBox.Focus();
                return;
            }
            if (contactEmailTextBox.Text.Trim() == "")
            {
                contactEmailTextBox.Focus();
                return;
            }
            if (isOnline)
            {
                onlineCodeTextBox.Focus();
            }
            else
            {
                manualCodeTextBox.Focus();
            }
        }

        /// <summary>
        /// Assigning Text raises OnNameTextChanged, which stores and saves the key value whenever
        /// it differs. The following ValidateChildren hides the restore button again, because the
        /// name now equals ReadMachineKey.
        /// </summary>
        void OnRestoreNameClick(object sender, EventArgs e) {
            nameTextBox.Text = (string) ActivationLicense.ReadMachineKey();
            license.SaveLicenseValues();
            ValidateChildren();
        }

        void OnRestoreCompanyClick(object sender, EventArgs e) {
            companyTextBox.Text = (string) ActivationLicense.ReadRegistryKey();
            license.SaveLicenseValues();
            ValidateChildren();
        }

        /// <summary>
        /// The contact email is stored and saved like the other fields, but no Validating handler
        /// checks it.
        /// </summary>
        void OnContactEmailTextChanged(object sender, EventArgs e) {
            string email = contactEmailTextBox.Text.Trim();

            if((string) license.ContactEmail != email) {
                license.ContactEmail = email;
                license.SaveLicenseValues();
                ValidateChildren();
            }
        }

        /// <summary>
        /// components owns the errorProvider, so disposing it releases the provider along with the
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs ResourceStrings.xhr once, before the first instance is created or a static member
        /// is used.
        /// </summary>
        static LicenceForm() {
            ResourceStrings.xhr();
        }

		/// <summary>
		/// AutoValidate is Disable, so moving focus never validates; validation happens only
		/// through the explicit ValidateChildren and Validate calls. The restore buttons start
		/// hidden. activateManualButton starts disabled, while activateOnlineButton stays enabled
		/// until UpdateActivateButtons first runs.
		/// </summary>
		void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenceForm));
            titleLabel = new System.Windows.Forms.Label();
            websiteButton = new System.Windows.Forms.Button();
            footerTextBox = new System.Windows.Forms.TextBox();
            versionLabel = new System.Windows.Forms.Label();
            nameLabel = new System.Windows.Forms.Label();
            companyLabel = new System.Windows.Forms.Label();
            nameTextBox = new System.Windows.Forms.TextBox();
            companyTextBox = new System.Windows.Forms.TextBox();
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            tabControl = new System.Windows.Forms.TabControl();
            onlineTabPage = new System.Windows.Forms.TabPage();
            onlineInfoLabel = new System.Windows.Forms.Label();
            activateOnlineButton = new System.Windows.Forms.Button();
            pasteOnlineButton = new System.Windows.Forms.Button();
            onlineCodeTextBox = new System.Windows.Forms.TextBox();
            onlineInfoTextBox = new System.Windows.Forms.TextBox();
            manualTabPage = new System.Windows.Forms.TabPage();
            manualInfoLabel = new System.Windows.Forms.Label();
            activateManualButton = new System.Windows.Forms.Button();
            emailButton = new System.Windows.Forms.Button();
            copyButton = new System.Windows.Forms.Button();
            pasteManualButton = new System.Windows.Forms.Button();
            manualCodeTextBox = new System.Windows.Forms.TextBox();
            manualCodeLabel = new System.Windows.Forms.Label();
            requestCodeTextBox = new System.Windows.Forms.TextBox();
            officeLocationTextBox = new System.Windows.Forms.TextBox();
            officeLocationLabel = new System.Windows.Forms.Label();
            restoreNameButton = new System.Windows.Forms.Button();
            restoreCompanyButton = new System.Windows.Forms.Button();
            contactEmailLabel = new System.Windows.Forms.Label();
            contactEmailTextBox = new System.Windows.Forms.TextBox();
            System.Windows.Forms.TextBox manualInfoTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize) errorProvider).BeginInit();
            tabControl.SuspendLayout();
            onlineTabPage.SuspendLayout();
            manualTabPage.SuspendLayout();
            SuspendLayout();

            manualInfoTextBox.BackColor = System.Drawing.SystemColors.Control;
            manualInfoTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            manualInfoTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            manualInfoTextBox.Location = new System.Drawing.Point(10, 6);
            manualInfoTextBox.Multiline = true;
            manualInfoTextBox.Name = ResourceStrings.xhw(159704);
            manualInfoTextBox.ReadOnly = true;
            manualInfoTextBox.Size = new System.Drawing.Size(514, 145);
            manualInfoTextBox.TabIndex = 32;
            manualInfoTextBox.Text = resources.GetString(ResourceStrings.xhw(164478));

            titleLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            titleLabel.Font = new System.Drawing.Font(ResourceStrings.xhw(58138), 14.25f, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, (byte) 0);
            titleLabel.Location = new System.Drawing.Point(12, 4);
            titleLabel.Name = ResourceStrings.xhw(44086);
            titleLabel.Size = new System.Drawing.Size(553, 24);
			titleLabel.TabIndex = 0;
            titleLabel.Text = ResourceStrings.xhw(164508);

            websiteButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            websiteButton.Location = new System.Drawing.Point(16, 649);
            websiteButton.Name = ResourceStrings.xhw(159062);
            websiteButton.Size = new System.Drawing.Size(190, 23);
            websiteButton.TabIndex = 13;
            websiteButton.Text = ResourceStrings.xhw(159092);
            websiteButton.UseVisualStyleBackColor = true;
            websiteButton.Click += new EventHandler(OnWebsiteClick);

            footerTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            footerTextBox.BackColor = System.Drawing.SystemColors.Control;
            footerTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            footerTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            footerTextBox.Location = new System.Drawing.Point(212, 654);
            footerTextBox.Multiline = true;
            footerTextBox.Name = ResourceStrings.xhw(158962);
            footerTextBox.ReadOnly = true;
            footerTextBox.Size = new System.Drawing.Size(332, 18);
            footerTextBox.TabIndex = 14;
            footerTextBox.Text = ResourceStrings.xhw(158982);

            versionLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            versionLabel.Font = new System.Drawing.Font(ResourceStrings.xhw(58138), 8.25f, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, (byte) 0);
            versionLabel.Location = new System.Drawing.Point(28, 33);
            versionLabel.Name = ResourceStrings.xhw(159250);
            versionLabel.Size = new System.Drawing.Size(537, 13);
            versionLabel.TabIndex = 1;
            versionLabel.Text = ResourceStrings.xhw(159278);

            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(16, 57);
            nameLabel.Name = ResourceStrings.xhw(7778);
            nameLabel.Size = new System.Drawing.Size(142, 13);
            nameLabel.TabIndex = 2;
            nameLabel.Text = ResourceStrings.xhw(164536);

            companyLabel.AutoSize = true;
            companyLabel.Location = new System.Drawing.Point(16, 80);
            companyLabel.Name = ResourceStrings.xhw(7690);
            companyLabel.Size = new System.Drawing.Size(119, 13);
            companyLabel.TabIndex = 4;
            companyLabel.Text = ResourceStrings.xhw(164592);

            nameTextBox.Location = new System.Drawing.Point(226, 57);
            nameTextBox.Name = ResourceStrings.xhw(159542);
            nameTextBox.Size = new System.Drawing.Size(199, 20);
            nameTextBox.TabIndex = 3;
            nameTextBox.TextChanged += new EventHandler(OnNameTextChanged);
            nameTextBox.Validated += new EventHandler(OnNameValidated);
            nameTextBox.Validating += new System.ComponentModel.CancelEventHandler(OnNameValidating);

			companyTextBox.Location = new System.Drawing.Point(226, 80);
            companyTextBox.Name = ResourceStrings.xhw(159512);
            companyTextBox.Size = new System.Drawing.Size(199, 20);
            companyTextBox.TabIndex = 5;
            companyTextBox.TextChanged += new EventHandler(OnCompanyTextChanged);
            companyTextBox.Validated += new EventHandler(OnCompanyValidated);
            companyTextBox.Validating += new System.ComponentModel.CancelEventHandler(OnCompanyValidating);

            errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = this;

            tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabControl.Controls.Add(onlineTabPage);
            tabControl.Controls.Add(manualTabPage);
            tabControl.Location = new System.Drawing.Point(16, 150);
            tabControl.Name = ResourceStrings.xhw(164640);
            tabControl.SelectedIndex = 0;
            tabControl.Size = new System.Drawing.Size(542, 494);
            tabControl.TabIndex = 12;

            onlineTabPage.BackColor = System.Drawing.SystemColors.ButtonFace;
            onlineTabPage.Controls.Add(onlineInfoLabel);
            onlineTabPage.Controls.Add(activateOnlineButton);
            onlineTabPage.Controls.Add(pasteOnlineButton);
            onlineTabPage.Controls.Add(onlineCodeTextBox);
            onlineTabPage.Controls.Add(onlineInfoTextBox);
			onlineTabPage.Location = new System.Drawing.Point(4, 22);
            onlineTabPage.Name = ResourceStrings.xhw(164666);
            onlineTabPage.Padding = new System.Windows.Forms.Padding(3);
            onlineTabPage.Size = new System.Drawing.Size(534, 468);
            onlineTabPage.TabIndex = 0;
            onlineTabPage.Text = ResourceStrings.xhw(164348);

            onlineInfoLabel.AutoSize = true;
            onlineInfoLabel.Location = new System.Drawing.Point(6, 161);
            onlineInfoLabel.Name = ResourceStrings.xhw(44262);
            onlineInfoLabel.Size = new System.Drawing.Size(298, 13);
            onlineInfoLabel.TabIndex = 2;
            onlineInfoLabel.Text = ResourceStrings.xhw(164686);

            activateOnlineButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            activateOnlineButton.Font = new System.Drawing.Font(ResourceStrings.xhw(58138), 9.75f, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, (byte) 0);
            activateOnlineButton.Location = new System.Drawing.Point(157, 296);
            activateOnlineButton.Name = ResourceStrings.xhw(164814);
            activateOnlineButton.Size = new System.Drawing.Size(199, 29);
            activateOnlineButton.TabIndex = 4;
            activateOnlineButton.Text = ResourceStrings.xhw(164852);
            activateOnlineButton.UseVisualStyleBackColor = true;
            activateOnlineButton.Click += new EventHandler(OnActivateOnlineClick);

            pasteOnlineButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            pasteOnlineButton.Location = new System.Drawing.Point(475, 151);
			pasteOnlineButton.Name = ResourceStrings.xhw(164894);
            pasteOnlineButton.Size = new System.Drawing.Size(43, 23);
            pasteOnlineButton.TabIndex = 1;
            pasteOnlineButton.Text = ResourceStrings.xhw(164920);
            pasteOnlineButton.UseVisualStyleBackColor = true;
            pasteOnlineButton.Click += new EventHandler(OnPasteOnlineClick);

			onlineCodeTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            onlineCodeTextBox.Location = new System.Drawing.Point(6, 180);
            onlineCodeTextBox.Multiline = true;
            onlineCodeTextBox.Name = ResourceStrings.xhw(164934);
            onlineCodeTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            onlineCodeTextBox.Size = new System.Drawing.Size(512, 110);
            onlineCodeTextBox.TabIndex = 3;
            onlineCodeTextBox.TextChanged += new EventHandler(OnOnlineCodeTextChanged);

            onlineInfoTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            onlineInfoTextBox.BackColor = System.Drawing.SystemColors.Control;
            onlineInfoTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            onlineInfoTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            onlineInfoTextBox.Location = new System.Drawing.Point(6, 6);
            onlineInfoTextBox.Multiline = true;
            onlineInfoTextBox.Name = ResourceStrings.xhw(164976);
            onlineInfoTextBox.ReadOnly = true;
            onlineInfoTextBox.Size = new System.Drawing.Size(460, 144);
            onlineInfoTextBox.TabIndex = 0;
            onlineInfoTextBox.Text = resources.GetString(ResourceStrings.xhw(165002));

            manualTabPage.BackColor = System.Drawing.SystemColors.ButtonFace;
            manualTabPage.Controls.Add(manualInfoLabel);
            manualTabPage.Controls.Add(activateManualButton);
            manualTabPage.Controls.Add(manualInfoTextBox);
            manualTabPage.Controls.Add(emailButton);
            manualTabPage.Controls.Add(copyButton);
            manualTabPage.Controls.Add(pasteManualButton);
            manualTabPage.Controls.Add(manualCodeTextBox);
            manualTabPage.Controls.Add(manualCodeLabel);
            manualTabPage.Controls.Add(requestCodeTextBox);
            manualTabPage.Location = new System.Drawing.Point(4, 22);
            manualTabPage.Name = ResourceStrings.xhw(165038);
            manualTabPage.Padding = new System.Windows.Forms.Padding(3);
            manualTabPage.Size = new System.Drawing.Size(534, 468);
            manualTabPage.TabIndex = 1;
            manualTabPage.Text = ResourceStrings.xhw(164390);

            manualInfoLabel.AutoSize = true;
            manualInfoLabel.Location = new System.Drawing.Point(94, 164);
            manualInfoLabel.Name = ResourceStrings.xhw(44338);
            manualInfoLabel.Size = new System.Drawing.Size(363, 13);
            manualInfoLabel.TabIndex = 33;
            manualInfoLabel.Text = ResourceStrings.xhw(165058);

            activateManualButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            activateManualButton.Enabled = false;
            activateManualButton.Font = new System.Drawing.Font(ResourceStrings.xhw(58138), 9.75f, System.Drawing.FontStyle.Bold);
            activateManualButton.Location = new System.Drawing.Point(148, 433);
            activateManualButton.Name = ResourceStrings.xhw(165208);
            activateManualButton.Size = new System.Drawing.Size(240, 29);
            activateManualButton.TabIndex = 23;
            activateManualButton.Text = ResourceStrings.xhw(165254);
            activateManualButton.UseVisualStyleBackColor = true;
            activateManualButton.Click += new EventHandler(OnActivateManualClick);

            emailButton.Location = new System.Drawing.Point(11, 209);
            emailButton.Name = ResourceStrings.xhw(165316);
            emailButton.Size = new System.Drawing.Size(80, 23);
            emailButton.TabIndex = 31;
            emailButton.Text = ResourceStrings.xhw(165364);
            emailButton.UseVisualStyleBackColor = true;
            emailButton.Click += new EventHandler(OnEmailClick);

            copyButton.Location = new System.Drawing.Point(11, 180);
            copyButton.Name = ResourceStrings.xhw(165384);
            copyButton.Size = new System.Drawing.Size(80, 23);
            copyButton.TabIndex = 30;
            copyButton.Text = ResourceStrings.xhw(165430);
            copyButton.UseVisualStyleBackColor = true;
            copyButton.Click += new EventHandler(OnCopyClick);

            pasteManualButton.Location = new System.Drawing.Point(6, 305);
            pasteManualButton.Name = ResourceStrings.xhw(165442);
            pasteManualButton.Size = new System.Drawing.Size(43, 20);
            pasteManualButton.TabIndex = 29;
            pasteManualButton.Text = ResourceStrings.xhw(164920);
            pasteManualButton.UseVisualStyleBackColor = true;
            pasteManualButton.Click += new EventHandler(OnPasteManualClick);

            manualCodeTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            manualCodeTextBox.Location = new System.Drawing.Point(55, 306);
            manualCodeTextBox.Multiline = true;
            manualCodeTextBox.Name = ResourceStrings.xhw(165470);
            manualCodeTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            manualCodeTextBox.Size = new System.Drawing.Size(473, 122);
            manualCodeTextBox.TabIndex = 27;
            manualCodeTextBox.TextChanged += new EventHandler(OnManualCodeTextChanged);

            manualCodeLabel.AutoSize = true;
            manualCodeLabel.Location = new System.Drawing.Point(3, 289);
            manualCodeLabel.Name = ResourceStrings.xhw(44158);
            manualCodeLabel.Size = new System.Drawing.Size(369, 13);
            manualCodeLabel.TabIndex = 26;
            manualCodeLabel.Text = ResourceStrings.xhw(165514);

            requestCodeTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            requestCodeTextBox.Font = new System.Drawing.Font(ResourceStrings.xhw(58138), 8f, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, (byte) 0);
            requestCodeTextBox.Location = new System.Drawing.Point(97, 180);
            requestCodeTextBox.Multiline = true;
            requestCodeTextBox.Name = ResourceStrings.xhw(159312);
            requestCodeTextBox.ReadOnly = true;
            requestCodeTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            requestCodeTextBox.Size = new System.Drawing.Size(431, 87);
            requestCodeTextBox.TabIndex = 24;

            officeLocationTextBox.Location = new System.Drawing.Point(226, 103);
            officeLocationTextBox.Name = ResourceStrings.xhw(161878);
            officeLocationTextBox.Size = new System.Drawing.Size(199, 20);
            officeLocationTextBox.TabIndex = 7;
            officeLocationTextBox.TextChanged += new EventHandler(OnOfficeLocationTextChanged);
            officeLocationTextBox.Validated += new EventHandler(OnOfficeLocationValidated);
            officeLocationTextBox.Validating += new System.ComponentModel.CancelEventHandler(OnOfficeLocationValidating);

            officeLocationLabel.AutoSize = true;
            officeLocationLabel.Location = new System.Drawing.Point(16, 103);
            officeLocationLabel.Name = ResourceStrings.xhw(7602);
            officeLocationLabel.Size = new System.Drawing.Size(130, 13);
            officeLocationLabel.TabIndex = 6;
            officeLocationLabel.Text = ResourceStrings.xhw(165670);

            restoreNameButton.Location = new System.Drawing.Point(442, 57);
            restoreNameButton.Name = ResourceStrings.xhw(165726);
            restoreNameButton.Size = new System.Drawing.Size(97, 20);
            restoreNameButton.TabIndex = 10;
            restoreNameButton.Text = ResourceStrings.xhw(165780);
            restoreNameButton.UseVisualStyleBackColor = true;
            restoreNameButton.Visible = false;
            restoreNameButton.Click += new EventHandler(OnRestoreNameClick);

            restoreCompanyButton.Location = new System.Drawing.Point(442, 80);
            restoreCompanyButton.Name = ResourceStrings.xhw(165816);
            restoreCompanyButton.Size = new System.Drawing.Size(97, 20);
            restoreCompanyButton.TabIndex = 11;
            restoreCompanyButton.Text = ResourceStrings.xhw(165780);
            restoreCompanyButton.UseVisualStyleBackColor = true;
            restoreCompanyButton.Visible = false;
            restoreCompanyButton.Click += new EventHandler(OnRestoreCompanyClick);

            contactEmailLabel.AutoSize = true;
            contactEmailLabel.Location = new System.Drawing.Point(16, 126);
            contactEmailLabel.Name = ResourceStrings.xhw(44228);
            contactEmailLabel.Size = new System.Drawing.Size(147, 13);
            contactEmailLabel.TabIndex = 8;
            contactEmailLabel.Text = ResourceStrings.xhw(165862);

            contactEmailTextBox.Location = new System.Drawing.Point(226, 126);
            contactEmailTextBox.Name = ResourceStrings.xhw(162256);
            contactEmailTextBox.Size = new System.Drawing.Size(199, 20);
            contactEmailTextBox.TabIndex = 9;
            contactEmailTextBox.TextChanged += new EventHandler(OnContactEmailTextChanged);

            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            ClientSize = new System.Drawing.Size(577, 676);
            Controls.Add(contactEmailTextBox);
            Controls.Add(contactEmailLabel);
            Controls.Add(restoreCompanyButton);
            Controls.Add(restoreNameButton);
            Controls.Add(officeLocationTextBox);
            Controls.Add(officeLocationLabel);
            Controls.Add(tabControl);
            Controls.Add(companyTextBox);
            Controls.Add(nameTextBox);
            Controls.Add(companyLabel);
            Controls.Add(nameLabel);
            Controls.Add(footerTextBox);
            Controls.Add(websiteButton);
            Controls.Add(titleLabel);
            Controls.Add(versionLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = ResourceStrings.xhw(165924);
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = ResourceStrings.xhw(165958);
            Shown += new EventHandler(OnFormShown);
            ((System.ComponentModel.ISupportInitialize) errorProvider).EndInit();
            tabControl.ResumeLayout(false);
            onlineTabPage.ResumeLayout(false);
            onlineTabPage.PerformLayout();
            manualTabPage.ResumeLayout(false);
            manualTabPage.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
