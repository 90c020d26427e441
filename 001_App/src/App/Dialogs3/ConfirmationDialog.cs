namespace App.Dialogs3
{
	/// <summary>
	/// Asks whether usage reporting may run: a check box with the usage reporting caption and an
	/// OK button. DialogAccepted is the box's state when OK closed the dialog.
	/// </summary>
	internal class ConfirmationDialog : global::System.Windows.Forms.Form
	{
		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.CheckBox acceptCheckBox;

		private global::System.Windows.Forms.Button okButton;

		/// <summary>
		/// Runs before the first instance, so the resource strings that InitializeComponent reads
		/// for captions are ready.
		/// </summary>
		static ConfirmationDialog()
		{
			global::Resources3.ResourceStrings.Initialize();
		}

		internal ConfirmationDialog()
		{
			this.InitializeComponent();
		}

		internal bool DialogAccepted { get; private set; }

		private void OkButton_Click(object sender, global::System.EventArgs e)
		{
			// Set only on OK; closing the dialog any other way leaves it false.
			this.DialogAccepted = this.acceptCheckBox.Checked;
			this.DialogResult = global::System.Windows.Forms.DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.acceptCheckBox = new global::System.Windows.Forms.CheckBox();
			this.okButton = new global::System.Windows.Forms.Button();
			this.SuspendLayout();
			this.acceptCheckBox.Checked = true;
			this.acceptCheckBox.Location = new global::System.Drawing.Point(12, 12);
			this.acceptCheckBox.Size = new global::System.Drawing.Size(335, 40);
			this.acceptCheckBox.TabIndex = 0;
			this.acceptCheckBox.Text = global::Resources3.ResourceStrings.xhw(158646);
			this.okButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Location = new global::System.Drawing.Point(272, 60);
			this.okButton.Size = new global::System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = global::Resources3.ResourceStrings.GetString(8474);
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new global::System.EventHandler(this.OkButton_Click);
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(359, 95);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.acceptCheckBox);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = global::Resources3.ResourceStrings.xhw(158646);
			this.ResumeLayout(false);
		}
	}
}
