namespace Logging
{
    partial class ReplaceTextDialog
    {
        /// <summary>
        /// Releases the components of the dialog.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !(components == null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private global::System.ComponentModel.IContainer components;
        private global::System.Windows.Forms.TextBox textBox;
        private global::System.Windows.Forms.Button okButton;
        private global::System.Windows.Forms.Button showTextButton;

        /// <summary>
        /// Builds the controls of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            textBox = new global::System.Windows.Forms.TextBox();
            okButton = new global::System.Windows.Forms.Button();
            showTextButton = new global::System.Windows.Forms.Button();
            SuspendLayout();
            textBox.Anchor =
                global::System.Windows.Forms.AnchorStyles.Top |
                global::System.Windows.Forms.AnchorStyles.Bottom |
                global::System.Windows.Forms.AnchorStyles.Left |
                global::System.Windows.Forms.AnchorStyles.Right;
            textBox.BackColor = global::System.Drawing.SystemColors.Window;
            textBox.Font = new global::System.Drawing.Font(
                qe.ResourceStrings.xhw(65538),
                9.75F,
                global::System.Drawing.FontStyle.Regular,
                global::System.Drawing.GraphicsUnit.Point,
                0);
            textBox.Location = new global::System.Drawing.Point(13, 13);
            textBox.Multiline = true;
            textBox.Name = qe.ResourceStrings.xhw(162526);
            textBox.ReadOnly = true;
            textBox.ScrollBars = global::System.Windows.Forms.ScrollBars.Vertical;
            textBox.Size = new global::System.Drawing.Size(466, 460);
            textBox.TabIndex = 0;
            textBox.Text = qe.ResourceStrings.xhw(162558);
            okButton.Anchor =
                global::System.Windows.Forms.AnchorStyles.Bottom |
                global::System.Windows.Forms.AnchorStyles.Right;
            okButton.Location = new global::System.Drawing.Point(404, 479);
            okButton.Name = qe.ResourceStrings.xhw(64014);
            okButton.Size = new global::System.Drawing.Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = qe.ResourceStrings.xhw(8474);
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;
            showTextButton.Anchor =
                global::System.Windows.Forms.AnchorStyles.Bottom |
                global::System.Windows.Forms.AnchorStyles.Left;
            showTextButton.Location = new global::System.Drawing.Point(13, 479);
            showTextButton.Name = qe.ResourceStrings.xhw(162600);
            showTextButton.Size = new global::System.Drawing.Size(180, 23);
            showTextButton.TabIndex = 2;
            showTextButton.Text = qe.ResourceStrings.xhw(162664);
            showTextButton.UseVisualStyleBackColor = true;
            showTextButton.Click += showTextButton_Click;
            AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new global::System.Drawing.Size(491, 514);
            Controls.Add(showTextButton);
            Controls.Add(okButton);
            Controls.Add(textBox);
            Name = qe.ResourceStrings.xhw(162726);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            Text = qe.ResourceStrings.xhw(162558);
            Load += ReplaceTextDialog_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
