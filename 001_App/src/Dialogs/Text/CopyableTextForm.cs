/*
 * Shows a caller-supplied string in a read-only, scrollable multiline box. One button copies that
 * same string to the clipboard, and OK sets DialogResult, which closes the form when it is shown
 * with ShowDialog.
 */
namespace Dialogs.Text
{
	public class CopyableTextForm : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// Copy uses this field rather than reading textBox.Text, so the clipboard gets exactly the
		/// constructor's string.
		/// </summary>
		private string textToCopy;

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.TextBox textBox;

		private global::System.Windows.Forms.Button okButton;

		private global::System.Windows.Forms.Button copyButton;

		static CopyableTextForm()
		{
			global::Resources3.ResourceStrings.Initialize();
		}

		public CopyableTextForm(string text)
		{
			this.InitializeComponent();
			this.textToCopy = text;
			this.textBox.Text = text;
		}

		private void CopyButton_Click(object sender, global::System.EventArgs e)
		{
			// Clipboard.SetText throws for null or empty text, so an empty string passed to the
			// constructor makes this click fail.
			global::System.Windows.Forms.Clipboard.SetText(this.textToCopy);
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
			this.textBox = new global::System.Windows.Forms.TextBox();
			this.okButton = new global::System.Windows.Forms.Button();
			this.copyButton = new global::System.Windows.Forms.Button();
			this.SuspendLayout();
			this.textBox.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
			this.textBox.Location = new global::System.Drawing.Point(12, 12);
			this.textBox.Multiline = true;
			this.textBox.Name = global::Resources3.ResourceStrings.GetString(154622);
			this.textBox.ReadOnly = true;
			this.textBox.ScrollBars = global::System.Windows.Forms.ScrollBars.Both;
			this.textBox.Size = new global::System.Drawing.Size(335, 205);
			this.textBox.TabIndex = 0;
			this.okButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Location = new global::System.Drawing.Point(272, 223);
			this.okButton.Name = global::Resources3.ResourceStrings.GetString(64014);
			this.okButton.Size = new global::System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = global::Resources3.ResourceStrings.GetString(8474);
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new global::System.EventHandler(this.OkButton_Click);
			this.copyButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left;
			this.copyButton.Location = new global::System.Drawing.Point(12, 223);
			this.copyButton.Name = global::Resources3.ResourceStrings.GetString(154672);
			this.copyButton.Size = new global::System.Drawing.Size(115, 23);
			this.copyButton.TabIndex = 2;
			this.copyButton.Text = global::Resources3.ResourceStrings.GetString(57986);
			this.copyButton.UseVisualStyleBackColor = true;
			this.copyButton.Click += new global::System.EventHandler(this.CopyButton_Click);
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new global::System.Drawing.Size(359, 258);
			this.Controls.Add(this.copyButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.textBox);
			this.Name = global::Resources3.ResourceStrings.GetString(154712);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = global::Resources3.ResourceStrings.GetString(154762);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
