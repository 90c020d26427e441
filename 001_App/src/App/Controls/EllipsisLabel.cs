using System.Windows.Forms;

namespace App.Controls
{
	/// <summary>
	/// The export window's file-name label; the window turns on AutoEllipsis so that a long path
	/// ends in an ellipsis.
	/// </summary>
	public class EllipsisLabel : Label
	{
	}
}
