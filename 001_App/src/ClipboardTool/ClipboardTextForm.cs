using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClipboardTool
{
	/// <summary>
	/// Shows the text on the clipboard when the window opens, read again each time it is
	/// activated.
	/// </summary>
	public class ClipboardTextForm : Form
	{
		private readonly TextBox clipboardTextBox;

		public ClipboardTextForm()
		{
			clipboardTextBox = new TextBox();
			clipboardTextBox.Dock = DockStyle.Fill;
			clipboardTextBox.Multiline = true;
			clipboardTextBox.ReadOnly = true;
			clipboardTextBox.ScrollBars = ScrollBars.Both;
			clipboardTextBox.WordWrap = false;
			Controls.Add(clipboardTextBox);
			ClientSize = new Size(480, 360);
		}

		protected override void OnLoad(EventArgs e)
		{
			ReadClipboard();
			base.OnLoad(e);
		}

		protected override void OnActivated(EventArgs e)
		{
			ReadClipboard();
			base.OnActivated(e);
		}

		private void ReadClipboard()
		{
			clipboardTextBox.Text = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
		}
	}
}
