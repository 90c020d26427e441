using System.Drawing;
using System.Windows.Forms;
using Resources3;

namespace Jobs2
{
	/// <summary>
	/// The developer menu's modal test window; its caller reads nothing from it.
	/// </summary>
	public class MainForm : Form
	{
		public MainForm()
		{
			Button closeButton = new Button();
			closeButton.Text = ResourceStrings.xhw(288);
			closeButton.DialogResult = DialogResult.OK;
			closeButton.Dock = DockStyle.Bottom;
			Controls.Add(closeButton);
			AcceptButton = closeButton;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 200);
		}
	}
}
