using System;
using System.Reflection;
using System.Windows.Forms;
using App.Editor2;
using kv;

namespace Tests.Dialogs
{
	/// <summary>
	/// The real main window over a new project, as the program opens it, with the reach into its
	/// menu items; it lets go of the application's events when disposed, as closing it does.
	/// </summary>
	internal sealed class MainWindow : IDisposable
	{
		internal EditorForm Form { get; }

		internal MainWindow()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			this.Form = new EditorForm();
			Tests.Windows.WindowTest.NewJunction();
		}

		/// <summary>Shows the window without the licence dialogs of its first showing.</summary>
		internal void Show()
		{
			this.Form.Shown -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this.Form, "HandleFormLoad");
			this.Form.Show();
		}

		/// <summary>Clicks the menu item as the application's idle time has left it: enabled.</summary>
		internal void Click(string menuItem)
		{
			Tests.Main.MainWindow.Click(this.Form, menuItem);
		}

		/// <summary>Presses a dialog's button once the dialog is idle, as the user's click does.</summary>
		internal static void Press(Control button, bool mouse = false)
		{
			LoopErrors.Later(button, () =>
			{
				if (mouse)
				{
					typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
				}
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
			});
		}

		public void Dispose()
		{
			// Closing the tool windows takes them off the calculation's listeners.
			foreach (System.Windows.Forms.Form child in this.Form.MdiChildren)
			{
				child.Close();
			}
			Tests.Main.MainWindow.LetGo(this.Form);
			this.Form.Dispose();
		}
	}
}
