/*
 * A modal, resizable multiline text-entry dialog. The constructor stores the starting text, Load
 * copies it into the text box, and OK copies the box back into resultText before closing with
 * DialogResult.OK. The Cancel handler closes without copying. The Validated handler also copies
 * the box. GetResultText returns whatever resultText holds last, which is the starting text if
 * neither OK nor validation has overwritten it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Resources3;

namespace Dialogs2
{
    public class InputDialog : Form
    {
        private string resultText;
        private IContainer components = null;
        private TextBox inputTextBox;
        private Button cancelButton;
        private Button okButton;

        public InputDialog(string text)
        {
            InitializeComponent();
            // This is set after InitializeComponent and reaches the text box only when Load runs.
            resultText = text;
        }

        public string GetResultText()
        {
            return resultText;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            resultText = inputTextBox.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InputDialog_Validating(object sender, CancelEventArgs e)
        {
        }

        private void InputDialog_Validated(object sender, EventArgs e)
        {
            resultText = inputTextBox.Text;
        }

        private void InputDialog_Load(object sender, EventArgs e)
        {
            inputTextBox.Text = resultText;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InputDialog));
            inputTextBox = new TextBox();
            cancelButton = new Button();
            okButton = new Button();
            SuspendLayout();
            //
            // inputTextBox
            //
            inputTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            inputTextBox.Location = new Point(12, 12);
            inputTextBox.Multiline = true;
            inputTextBox.Name = ResourceStrings.xhw(8566);
            inputTextBox.Size = new Size(237, 218);
            inputTextBox.TabIndex = 0;
            //
            // cancelButton
            //
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(174, 236);
            cancelButton.Name = ResourceStrings.xhw(1840);
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 2;
            cancelButton.Text = ResourceStrings.xhw(1862);
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(CancelButton_Click);
            //
            // okButton
            //
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(93, 236);
            okButton.Name = ResourceStrings.xhw(274);
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 1;
            okButton.Text = ResourceStrings.xhw(288);
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(OkButton_Click);
            //
            // InputDialog
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(261, 264);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(inputTextBox);
            Icon = (Icon)resources.GetObject(ResourceStrings.xhw(1434));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = ResourceStrings.xhw(8600);
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = ResourceStrings.xhw(8652);
            Load += new EventHandler(InputDialog_Load);
            Validating += new CancelEventHandler(InputDialog_Validating);
            Validated += new EventHandler(InputDialog_Validated);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
