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
			ToolStripItem item = Field<ToolStripItem>(menuItem);
			Tests.Windows.WindowTest.Call(this.Form, "UpdateMenuState", this.Form, EventArgs.Empty);
			Xunit.Assert.True(item.Enabled, menuItem);
			item.PerformClick();
		}

		internal T Field<T>(string name)
		{
			return (T)typeof(EditorForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this.Form);
		}

		/// <summary>Answers every message box with its first button, OK.</summary>
		internal static void AnswerMessages(Tests.Licensing.ModalDialogs dialogs)
		{
			Answer(dialogs, "System.Windows.Forms.MessageBox+MessageBoxForm", form => form.DialogResult = DialogResult.OK);
		}

		/// <summary>Answers the file dialog as the user does who types a file's name and opens it.</summary>
		internal static void AnswerFile(Tests.Licensing.ModalDialogs dialogs, FileDialog dialog, string path)
		{
			Answer(dialogs, "System.Windows.Forms.CommonDialog+DialogForm", form => form.BeginInvoke((Action)(() =>
			{
				((Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = path;
				typeof(FileDialog).GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
			})));
		}

		// The message box and file dialog forms are Windows Forms' own, not public.
		private static void Answer(Tests.Licensing.ModalDialogs dialogs, string formType, Action<Form> handler)
		{
			dialogs.On(typeof(Form).Assembly.GetType(formType), handler);
		}

		/// <summary>Presses a dialog's button once the dialog is idle, as the user's click does.</summary>
		internal static void Press(Control button, bool mouse = false)
		{
			button.BeginInvoke((Action)(() =>
			{
				if (mouse)
				{
					typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
				}
				typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
			}));
		}

		public void Dispose()
		{
			Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), this.Form, "UpdateMenuState");
			App.Startup.AppLauncher.RemoveStopped(this.Form.HandleNewRequest);
			this.Form.Dispose();
		}
	}
}
