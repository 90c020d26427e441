using System;
using App.Dialogs2;
using App.Startup;

namespace App.Editor2
{
	/// <summary>
	/// The about box: the product, its version and licence status, and the licensee, in the text
	/// viewer.
	/// </summary>
	public class AboutDialog : TextViewerDialog
	{
		public AboutDialog()
			: base(AppLauncher.BuildStoragePath() + Environment.NewLine + AppLauncher.GetInfoValue())
		{
		}
	}
}
