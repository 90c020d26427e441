using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Editor2;
using Host;
using LicenceDialogs;
using Licensing.Dialogs;
using LicenseUi;
using Microsoft.Win32;
using Tests.Licensing;
using Tests.Windows;

namespace Tests.Main
{
	/// <summary>
	/// The main window as the user meets it: its menu items by their field names, and answers to
	/// the file dialogs and message boxes its jobs open (Mono's own dialog forms).
	/// </summary>
	internal static class MainWindow
	{
		private static readonly Type FileDialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
		private static readonly Type MessageBoxForm = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);

		/// <summary>
		/// Opens the window as the program's start does: the licence dialogs come and go, then the
		/// window is shown with its project.
		/// </summary>
		internal static EditorForm Start(ModalDialogs dialogs)
		{
			AnswerLicenceDialogs(dialogs);
			var window = new EditorForm();
			bool started = false;
			window.Shown += (s, e) => started = true;
			window.Show();
			WindowTest.Pump(() => started);
			return window;
		}

		/// <summary>The licence check at start: the status dialog goes by itself, the others are closed.</summary>
		internal static void AnswerLicenceDialogs(ModalDialogs dialogs)
		{
			dialogs.On<StatusDialog>(form => { }).On<LicenceForm>(form => form.Close()).On<ActivationDialog>(form => form.Close());
		}

		/// <summary>The number of lanes of the open project.</summary>
		internal static int Lanes()
		{
			return AppSettingsStore.DataRoot.JunctionGeometry.Lanes.Cast<object>().Count();
		}

		/// <summary>File > Exit.</summary>
		internal static void Exit(EditorForm form)
		{
			Click(form, "RulerService");
			Xunit.Assert.True(form.IsDisposed);
			LetGo(form);
		}

		/// <summary>
		/// Keeps the registry keys that File > Exit writes (the new-file defaults, program,
		/// graphics and print settings, the recent-files list) and puts them back when disposed,
		/// so that what other tests of this run changed in those settings does not reach the next
		/// run on this machine.
		/// </summary>
		internal static IDisposable KeepSettings()
		{
			var kept = new Dictionary<string, Dictionary<string, Tuple<object, RegistryValueKind>>>();
			foreach (int id in new[] { 2718, 2940, 3096, 3256, 10278 })
			{
				string name = Resources3.ResourceStrings.GetString(id);
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(name))
				{
					kept[name] = key?.GetValueNames().ToDictionary(value => value, value => Tuple.Create(key.GetValue(value), key.GetValueKind(value)));
				}
			}
			return new Restore(kept);
		}

		private sealed class Restore : IDisposable
		{
			private readonly Dictionary<string, Dictionary<string, Tuple<object, RegistryValueKind>>> kept;

			internal Restore(Dictionary<string, Dictionary<string, Tuple<object, RegistryValueKind>>> kept)
			{
				this.kept = kept;
			}

			public void Dispose()
			{
				foreach (var key in this.kept)
				{
					Registry.CurrentUser.DeleteSubKeyTree(key.Key, false);
					if (key.Value != null)
					{
						using (RegistryKey restored = Registry.CurrentUser.CreateSubKey(key.Key))
						{
							foreach (var value in key.Value)
							{
								restored.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
							}
						}
					}
				}
			}
		}

		/// <summary>Sets the flag that shows the developer menu, as the README says.</summary>
		internal static void ShowDeveloperMenu()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Resources3.ResourceStrings.GetString(3540)))
			{
				key.SetValue(Resources3.ResourceStrings.GetString(46724), Resources3.ResourceStrings.GetString(46742));
			}
		}

		/// <summary>
		/// An item of the developer menu, the last of the menu bar, by its place (EditorForm.MenuState.cs
		/// InitializeMenus): 3 saves and 4 loads the undo history, 5 is the crash test, 7 saves the
		/// project as plain XML, 8 unzips a project's XML, 9 holds the example junctions.
		/// </summary>
		internal static ToolStripMenuItem Developer(EditorForm form, int index)
		{
			var menuBar = WindowTest.Field<MenuStrip>(form, "MenuBar");
			return (ToolStripMenuItem)((ToolStripMenuItem)menuBar.Items[menuBar.Items.Count - 1]).DropDownItems[index];
		}

		/// <summary>Clicks a menu item or toolbar button of the window, once the menus are up to date.</summary>
		internal static void Click(EditorForm form, string item)
		{
			WindowTest.Call(form, "UpdateMenuState", form, EventArgs.Empty);
			ToolStripItem menuItem = WindowTest.Field<ToolStripItem>(form, item);
			Xunit.Assert.True(menuItem.Enabled, item + " is disabled");
			menuItem.PerformClick();
		}

		/// <summary>
		/// A mouse click at a point of the control, as the window system hands it over: its
		/// handlers run once the messages are pumped, inside the message loop, which passes their
		/// errors to the application's handler.
		/// </summary>
		internal static void ClickAt(Control control, System.Drawing.Point point)
		{
			Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
			Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
			MethodInfo post = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
			IntPtr at = (IntPtr)(point.X | (point.Y << 16));
			// WM_MOUSEMOVE, WM_LBUTTONDOWN with the left button held, WM_LBUTTONUP.
			post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x0200), IntPtr.Zero, at });
			post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x0201), (IntPtr)1, at });
			post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x0202), IntPtr.Zero, at });
		}

		/// <summary>Types the next path of the queue into each file dialog and presses its OK button.</summary>
		internal static ModalDialogs FileNames(this ModalDialogs dialogs, Queue<string> paths)
		{
			OpenFileDialogsOnAnEmptyFolder();
			return dialogs.On(FileDialogForm, form =>
			{
				var dialog = (FileDialog)form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
				FileDialogField<ComboBox>(dialog, "fileNameComboBox").Text = paths.Dequeue();
				FileDialogField<Button>(dialog, "openSaveButton").PerformClick();
				OpenFileDialogsOnAnEmptyFolder();
			});
		}

		/// <summary>
		/// Mono's file dialog opens on the folder it showed last, kept in the user's Mono settings.
		/// In a folder with pictures it makes thumbnails on a thread of its own, which deadlocks
		/// with a dialog answered at once; so each dialog opens on an empty folder instead.
		/// </summary>
		private static void OpenFileDialogsOnAnEmptyFolder()
		{
			string empty = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Tests.FileDialogs")).FullName;
			typeof(CommonDialog).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", empty });
		}

		/// <summary>Answers each message box, keeping its text.</summary>
		internal static ModalDialogs Messages(this ModalDialogs dialogs, DialogResult answer, List<string> texts)
		{
			return dialogs.On(MessageBoxForm, form =>
			{
				texts.Add((string)MessageBoxForm.GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
				form.DialogResult = answer;
			});
		}

		private static T FileDialogField<T>(FileDialog dialog, string name)
		{
			return (T)typeof(FileDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
		}

		/// <summary>
		/// The window listens to the application's idle time and to the start's requests, and its
		/// autosave timer runs, until the program ends.
		/// </summary>
		internal static void LetGo(EditorForm form)
		{
			Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "UpdateMenuState");
			App.Startup.AppLauncher.RemoveStopped(form.HandleNewRequest);
			WindowTest.Field<Timer>(form, "AutoSaveTimer").Stop();
		}
	}
}
