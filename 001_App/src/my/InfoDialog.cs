/*
 * Shows a modal message box with an icon, a text and one button that closes it with OK. The
 * constructor's flag picks between two looks. One is a green tick with one wording. The other is
 * the system information icon with a text that includes the message twice. The flag only changes
 * how the box looks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TaldeTo.Properties;

namespace my
{
	public class InfoDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button okButton;

		private System.Windows.Forms.Label messageLabel;

		private System.Windows.Forms.PictureBox iconPictureBox;

		static InfoDialog()
		{
			Resources3.ResourceStrings.xhr();
		}

		public InfoDialog(string message, bool auto_close)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			InitializeComponent();
			if (auto_close)
			{
				iconPictureBox.Image = TaldeTo.Properties.Resources.green_tick;
				messageLabel.Text = message + Resources3.ResourceStrings.xhw(152868);
				okButton.Text = Resources3.ResourceStrings.xhw(153666);
			}
			else
			{
				iconPictureBox.Image = Bitmap.FromHicon(SystemIcons.Information.Handle);
				messageLabel.Text = message + Resources3.ResourceStrings.xhw(153740) + message + Resources3.ResourceStrings.xhw(153894);
				okButton.Text = Resources3.ResourceStrings.xhw(154090);
			}
			// Centers the button after its text is set. With the designer client width of 417 and
			// button width 75, this gives 171, the designer position.
			okButton.Left = (ClientSize.Width - okButton.Width) / 2;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			okButton = new System.Windows.Forms.Button();
			messageLabel = new System.Windows.Forms.Label();
			iconPictureBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
			SuspendLayout();
			okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			okButton.AutoSize = true;
			okButton.Location = new System.Drawing.Point(171, 157);
			okButton.Name = Resources3.ResourceStrings.xhw(154178);
			okButton.Size = new System.Drawing.Size(75, 23);
			okButton.TabIndex = 0;
			okButton.Text = Resources3.ResourceStrings.xhw(154204);
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += new System.EventHandler(okButton_Click);
			messageLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			messageLabel.Location = new System.Drawing.Point(50, 13);
			messageLabel.Name = Resources3.ResourceStrings.xhw(154230);
			messageLabel.Size = new System.Drawing.Size(355, 132);
			messageLabel.TabIndex = 1;
			messageLabel.Text = Resources3.ResourceStrings.xhw(58902);
			iconPictureBox.Location = new System.Drawing.Point(12, 13);
			iconPictureBox.Name = Resources3.ResourceStrings.xhw(154252);
			iconPictureBox.Size = new System.Drawing.Size(32, 32);
			iconPictureBox.TabIndex = 2;
			iconPictureBox.TabStop = false;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(417, 192);
			base.Controls.Add(iconPictureBox);
			base.Controls.Add(messageLabel);
			base.Controls.Add(okButton);
			Name = Resources3.ResourceStrings.xhw(154272);
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = Resources3.ResourceStrings.xhw(154340);
			((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
			ResumeLayout(performLayout: false);
			PerformLayout();
		}
	}
}
