using System;
using System.Windows.Forms;

namespace WinFormsExtensions
{
	public static class ControlExtensions
	{
		/// <summary>
		/// Runs the action on the control's UI thread, asynchronously if called from another thread.
		/// </summary>
		public static void InvokeOnUiThread(this object control, object action)
		{
			// From another thread the call is queued with BeginInvoke and returns before the
			// action runs; on the UI thread it runs at once.
			if (((Control) control).InvokeRequired)
			{
				((Control) control).BeginInvoke((Delegate) action);
				return;
			}

			((Action) action)();
		}

		/// <summary>
		/// Formats the items of a list control with the supplied display function.
		/// </summary>
		public static void AttachDisplayFormatter<T>(this object listControl, Func<T, string> displayFunc)
		{
			var control = (ListControl) listControl;
			control.FormattingEnabled = true;
			// Each call adds another Format handler, so calling it twice on one control runs both
			// formatters.
			control.Format += (sender, args) => args.Value = displayFunc((T) args.ListItem);
		}
	}
}
