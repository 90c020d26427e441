/*
 * A fixed-size dialog that shows one resource-loaded message and one button. Clicking the button
 * sets DialogResult to OK, which closes the form when it was opened with ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Resources3;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Licensing.Dialogs
{
    public class ActivationDialog : Form
    {
        private IContainer components = null;
        private Label label1;
        private Button button1;

        public ActivationDialog()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// components stays null in this form, so only the base form's resources are disposed.
        /// </summary>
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ActivationDialog));
            this.label1 = new Label();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(13, 13);
            this.label1.Name = ResourceStrings.GetString(7778);
            this.label1.Size = new Size(464, 134);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString(ResourceStrings.GetString(112572));
            // 
            // button1
            // 
            this.button1.Location = new Point(210, 152);
            this.button1.Name = ResourceStrings.GetString(64014);
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = ResourceStrings.GetString(8474);
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // ActivationDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(489, 187);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = ResourceStrings.GetString(155020);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = ResourceStrings.GetString(155072);
            this.ResumeLayout(false);
        }
    }
}
