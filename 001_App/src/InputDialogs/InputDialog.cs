/*
 * A modal form that collects a name and either a positive number or a checked option that shows
 * the Limit value in place of the number. Callers set the properties before showing the form and
 * read them back after it closes with OK. RefreshControls copies the fields into the controls on
 * load, when the checkbox changes, and after a search. The search button runs a BroadcastService
 * with the constructor's ports and message. On a reply it fills the name and number; otherwise it
 * keeps the service's log for the log button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Dialogs2;
using Bootstrap;
using Networking;
using Resources3;

namespace InputDialogs
{
	internal class InputDialog : Form
	{
		internal string EntryName { get { return entryName; } set { entryName = value; } }

		internal int Number { get { return number; } set { number = value; } }

		internal int Limit { get { return limit; } set { limit = value; } }

		internal bool IsOptionChecked { get { return optionChecked; } set { optionChecked = value; } }

		private string entryName;
		private int number;
		private int limit;
		private bool optionChecked;
		private int broadcastPort;
		private int listenPort;
		private string broadcastMessage;
		private string logText;
		private IContainer components = null;
		private Label descriptionLabel;
		private Label nameLabel;
		private TextBox nameTextBox;
		private Label numberLabel;
		private TextBox numberTextBox;
		private CheckBox optionCheckBox;
		private Button okButton;
		private Button cancelButton;
		private Button searchButton;
		private Button logButton;

		static InputDialog() {
			ResourceStrings.Initialize();
		}

		internal InputDialog(int a, int b, string c) {
			InitGuard.EnsureInitialized();
			InitializeComponent();
			broadcastPort = a;
			listenPort = b;
			broadcastMessage = c;
		}

		private void RefreshControls() {
			nameTextBox.Text = entryName;
			optionCheckBox.Checked = optionChecked;
			if(optionChecked) {
				// While checked, the box shows Limit and is disabled, so OK parses Limit into
				// number.
				numberTextBox.Text = string.Format(ResourceStrings.GetString(15170), limit);
				numberTextBox.Enabled = false;
			} else {
				numberTextBox.Text = string.Format(ResourceStrings.GetString(15170), number);
				numberTextBox.Enabled = true;
			}
			// An empty log hides the log button, so a successful search clears logText to hide it.
			logButton.Visible = !string.IsNullOrEmpty(logText);
		}

		private void OkButton_Click(object a, EventArgs b) {
			entryName = nameTextBox.Text.Trim();
			// TryParse leaves number at 0 on non-numeric text: "abc" with the option unchecked
			// gives 0 and is rejected below.
			int.TryParse(numberTextBox.Text, out number);
			optionChecked = optionCheckBox.Checked;
			if(entryName == "") {
				MessageBox.Show(ResourceStrings.GetString(162770));
				return;
			}
			// A checked option accepts the dialog whatever number holds.
			if(number > 0 || optionChecked) {
				DialogResult = DialogResult.OK;
				return;
			}
			MessageBox.Show(ResourceStrings.GetString(162856));
		}

		private void CancelButton_Click(object a, EventArgs b) {
			DialogResult = DialogResult.Cancel;
		}

		private void OptionCheckBox_CheckedChanged(object a, EventArgs b) {
			optionChecked = optionCheckBox.Checked;
			RefreshControls();
		}

		private void InputDialog_Load(object a, EventArgs b) {
			RefreshControls();
		}

		private void SearchButton_Click(object a, EventArgs b) {
			BroadcastService service = new BroadcastService();
			service.BroadcastPort = broadcastPort;
			service.ListenPort = listenPort;
			try
			{
				// The finally block restores the cursor even if StartBroadcasting throws; the
				// exception still reaches the caller.
				Cursor = System.Windows.Forms.Cursors.WaitCursor;
				service.StartBroadcasting(broadcastMessage);
			}
			finally
			{
				Cursor = System.Windows.Forms.Cursors.Default;
			}

			// A reply counts only when it has both an address and a non-zero port.
			if(!string.IsNullOrEmpty(service.RemoteAddress) && service.ClientPort != 0) {
				EntryName = service.RemoteAddress;
				number = service.ClientPort;
				// The option is ticked only when the found port equals Limit, e.g. both 8080.
				optionChecked = service.ClientPort == limit;
				logText = "";
				RefreshControls();
				MessageBox.Show(ResourceStrings.GetString(162920));
				return;
			}

			logText = service.GetLogText();
			RefreshControls();
			MessageBox.Show(ResourceStrings.GetString(163014));
		}

		private void LogButton_Click(object a, EventArgs b) {
			using(TextViewerDialog viewer = new TextViewerDialog(logText)) {
				viewer.ShowDialog(this);
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(InputDialog));
			descriptionLabel = new Label();
			nameLabel = new Label();
			nameTextBox = new TextBox();
			numberLabel = new Label();
			numberTextBox = new TextBox();
			optionCheckBox = new CheckBox();
			okButton = new Button();
			cancelButton = new Button();
			searchButton = new Button();
			logButton = new Button();
			SuspendLayout();

			descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			descriptionLabel.Location = new Point(13, 13);
			descriptionLabel.Name = ResourceStrings.GetString(7778);
			descriptionLabel.Size = new Size(355, 124);
			descriptionLabel.TabIndex = 0;
			descriptionLabel.Text = resources.GetString(ResourceStrings.GetString(112572));

			nameLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			nameLabel.AutoSize = true;
			nameLabel.Location = new Point(16, 194);
			nameLabel.Name = ResourceStrings.GetString(7690);
			nameLabel.Size = new Size(123, 13);
			nameLabel.TabIndex = 1;
			nameLabel.Text = ResourceStrings.GetString(163310);

			nameTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			nameTextBox.Location = new Point(145, 191);
			nameTextBox.Name = ResourceStrings.GetString(163360);
			nameTextBox.Size = new Size(223, 20);
			nameTextBox.TabIndex = 2;

			numberLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			numberLabel.AutoSize = true;
			numberLabel.Location = new Point(16, 224);
			numberLabel.Name = ResourceStrings.GetString(7602);
			numberLabel.Size = new Size(72, 13);
			numberLabel.TabIndex = 3;
			numberLabel.Text = ResourceStrings.GetString(163386);

			numberTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			numberTextBox.Location = new Point(145, 221);
			numberTextBox.Name = ResourceStrings.GetString(163416);
			numberTextBox.Size = new Size(60, 20);
			numberTextBox.TabIndex = 4;

			optionCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			optionCheckBox.AutoSize = true;
			optionCheckBox.Location = new Point(211, 223);
			optionCheckBox.Name = ResourceStrings.GetString(163434);
			optionCheckBox.Size = new Size(139, 17);
			optionCheckBox.TabIndex = 5;
			optionCheckBox.Text = ResourceStrings.GetString(163472);
			optionCheckBox.UseVisualStyleBackColor = true;
			optionCheckBox.CheckedChanged += OptionCheckBox_CheckedChanged;

			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			okButton.Location = new Point(211, 271);
			okButton.Name = ResourceStrings.GetString(274);
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 6;
			okButton.Text = ResourceStrings.GetString(288);
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += OkButton_Click;

			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			cancelButton.Location = new Point(293, 271);
			cancelButton.Name = ResourceStrings.GetString(1840);
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 7;
			cancelButton.Text = ResourceStrings.GetString(1862);
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += CancelButton_Click;

			searchButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			searchButton.Location = new Point(145, 161);
			searchButton.Name = ResourceStrings.GetString(163522);
			searchButton.Size = new Size(93, 24);
			searchButton.TabIndex = 8;
			searchButton.Text = ResourceStrings.GetString(163556);
			searchButton.UseVisualStyleBackColor = true;
			searchButton.Click += SearchButton_Click;

			logButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			logButton.Location = new Point(262, 145);
			logButton.Name = ResourceStrings.GetString(163586);
			logButton.Size = new Size(106, 39);
			logButton.TabIndex = 9;
			logButton.Text = ResourceStrings.GetString(163614);
			logButton.UseVisualStyleBackColor = true;
			logButton.Visible = false;
			logButton.Click += LogButton_Click;

			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(380, 306);
			Controls.Add(logButton);
			Controls.Add(searchButton);
			Controls.Add(cancelButton);
			Controls.Add(okButton);
			Controls.Add(optionCheckBox);
			Controls.Add(numberTextBox);
			Controls.Add(numberLabel);
			Controls.Add(nameTextBox);
			Controls.Add(nameLabel);
			Controls.Add(descriptionLabel);
			Name = ResourceStrings.GetString(163676);
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = ResourceStrings.GetString(163748);
			Load += InputDialog_Load;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
