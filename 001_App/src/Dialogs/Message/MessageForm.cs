/*
 * Shows a dialog whose title and message come from resources, with read-only code and details
 * boxes filled from the constructor. The OK button sets DialogResult, which closes the form when
 * it is shown with ShowDialog.
 */
namespace Dialogs.Message
{
	internal class MessageForm : global::System.Windows.Forms.Form
	{
		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.Label titleLabel;

		private global::System.Windows.Forms.Label detailsLabel;

		private global::System.Windows.Forms.TextBox detailsTextBox;

		private global::System.Windows.Forms.Button okButton;

		private global::System.Windows.Forms.Label codeLabel;

		private global::System.Windows.Forms.TextBox codeTextBox;

		private global::System.Windows.Forms.Label messageLabel;

		/// <summary>
		/// Runs the ResourceStrings setup once for the type, before any instance calls
		/// ResourceStrings.GetString in InitializeComponent.
		/// </summary>
		static MessageForm()
		{
			global::Resources3.ResourceStrings.Initialize();
		}

		internal MessageForm(string code, string details)
		{
			// Must come first, because the text boxes and the button are created here and are null
			// until it runs.
			this.InitializeComponent();
			this.codeTextBox.Text = code;
			this.detailsTextBox.Text = details;
			this.okButton.Focus();
		}

		private void OkButton_Click(object sender, global::System.EventArgs e)
		{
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
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(global::System.Type.GetTypeFromHandle(global::Metadata.ModuleContext.GetRuntimeTypeHandle(33554903)));
			this.titleLabel = new global::System.Windows.Forms.Label();
			this.detailsLabel = new global::System.Windows.Forms.Label();
			this.detailsTextBox = new global::System.Windows.Forms.TextBox();
			this.okButton = new global::System.Windows.Forms.Button();
			this.codeLabel = new global::System.Windows.Forms.Label();
			this.codeTextBox = new global::System.Windows.Forms.TextBox();
			this.messageLabel = new global::System.Windows.Forms.Label();
			this.SuspendLayout();
			this.titleLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.titleLabel.Font = new global::System.Drawing.Font(global::Resources3.ResourceStrings.GetString(58138), 9f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 0);
			this.titleLabel.Location = new global::System.Drawing.Point(13, 13);
			this.titleLabel.Name = global::Resources3.ResourceStrings.GetString(7778);
			this.titleLabel.Size = new global::System.Drawing.Size(598, 184);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = resources.GetString(global::Resources3.ResourceStrings.GetString(112572));
			this.detailsLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left;
			this.detailsLabel.AutoSize = true;
			this.detailsLabel.Location = new global::System.Drawing.Point(16, 374);
			this.detailsLabel.Name = global::Resources3.ResourceStrings.GetString(7690);
			this.detailsLabel.Size = new global::System.Drawing.Size(97, 13);
			this.detailsLabel.TabIndex = 3;
			this.detailsLabel.Text = global::Resources3.ResourceStrings.GetString(154808);
			this.detailsTextBox.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.detailsTextBox.Location = new global::System.Drawing.Point(119, 371);
			this.detailsTextBox.Name = global::Resources3.ResourceStrings.GetString(154852);
			this.detailsTextBox.ReadOnly = true;
			this.detailsTextBox.Size = new global::System.Drawing.Size(492, 20);
			this.detailsTextBox.TabIndex = 4;
			this.okButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Location = new global::System.Drawing.Point(536, 416);
			this.okButton.Name = global::Resources3.ResourceStrings.GetString(64014);
			this.okButton.Size = new global::System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 5;
			this.okButton.Text = global::Resources3.ResourceStrings.GetString(8474);
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new global::System.EventHandler(this.OkButton_Click);
			this.codeLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left;
			this.codeLabel.AutoSize = true;
			this.codeLabel.Location = new global::System.Drawing.Point(19, 348);
			this.codeLabel.Name = global::Resources3.ResourceStrings.GetString(7602);
			this.codeLabel.Size = new global::System.Drawing.Size(76, 13);
			this.codeLabel.TabIndex = 1;
			this.codeLabel.Text = global::Resources3.ResourceStrings.GetString(154896);
			this.codeTextBox.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left;
			this.codeTextBox.Location = new global::System.Drawing.Point(119, 345);
			this.codeTextBox.Name = global::Resources3.ResourceStrings.GetString(154926);
			this.codeTextBox.ReadOnly = true;
			this.codeTextBox.Size = new global::System.Drawing.Size(48, 20);
			this.codeTextBox.TabIndex = 2;
			this.messageLabel.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.messageLabel.Font = new global::System.Drawing.Font(global::Resources3.ResourceStrings.GetString(58138), 9f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
			this.messageLabel.Location = new global::System.Drawing.Point(13, 197);
			this.messageLabel.Name = global::Resources3.ResourceStrings.GetString(44158);
			this.messageLabel.Size = new global::System.Drawing.Size(598, 145);
			this.messageLabel.TabIndex = 6;
			this.messageLabel.Text = resources.GetString(global::Resources3.ResourceStrings.GetString(115180));
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(623, 451);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.codeTextBox);
			this.Controls.Add(this.codeLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.detailsTextBox);
			this.Controls.Add(this.detailsLabel);
			this.Controls.Add(this.titleLabel);
			this.MinimumSize = new global::System.Drawing.Size(384, 396);
			this.Name = global::Resources3.ResourceStrings.GetString(154958);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = global::Resources3.ResourceStrings.GetString(154984);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
