using System;
using System.Windows.Forms;
using Dialogs.Text;

namespace Logging
{
    internal partial class ReplaceTextDialog : Form
    {
        private string searchText;
        private string replaceText;

        internal ReplaceTextDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The report text shown in the text box.
        /// </summary>
        internal string SearchText
        {
            get { return searchText; }
            set { searchText = value; }
        }

        /// <summary>
        /// The text opened in a separate copyable window.
        /// </summary>
        internal string ReplaceText
        {
            get { return replaceText; }
            set { replaceText = value; }
        }

        /// <summary>
        /// Fills the text box and enables the second button when there
        /// is a text to show.
        /// </summary>
        private void ReplaceTextDialog_Load(object sender, EventArgs e)
        {
            // searchText must be set before the dialog is shown; a null value throws here when the
            // form loads. Each line-break marker becomes Environment.NewLine so the multiline box
            // shows real line breaks.
            textBox.Text = searchText.Replace(qe.ResourceStrings.xhw(53078), Environment.NewLine);
            // Putting the caret at the start clears the selection the text box would otherwise
            // show on load.
            textBox.Select(0, 0);
            showTextButton.Enabled = !string.IsNullOrEmpty(replaceText);
        }

        /// <summary>
        /// Closes the dialog with DialogResult.OK.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Opens the second text in a copyable text window.
        /// </summary>
        private void showTextButton_Click(object sender, EventArgs e)
        {
            // Disposing after ShowDialog returns releases the modal window, which Close alone
            // leaves undisposed.
            using (var p = new CopyableTextForm(replaceText))
            {
                p.ShowDialog(this);
            }
        }
    }
}
