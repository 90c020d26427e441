using App.Dialogs2;
using App.Dpi;

namespace App.Dialogs3
{
	/// <summary>
	/// The notice shown at start when the process does not run with the DPI awareness that the
	/// drawing expects: the text viewer, holding the awareness in force, to read and copy.
	/// </summary>
	public class CopyDetailsDialog : TextViewerDialog
	{
		public CopyDetailsDialog()
			: base(DpiAwarenessHelper.AwarenessName(DpiAwarenessHelper.CurrentProcessAwareness()))
		{
		}
	}
}
