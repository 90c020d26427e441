using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Logging;
using App.Paths;
using Forms;
using LogEvents;
using Logging;
using Metadata;
using Xunit;

namespace Tests.Settings
{
	// One class, so the runs of the program (one message loop, one clipboard, the static log)
	// never overlap.
	public class ScreenCaptureTests
	{
		// Runs Launcher.Program.Main; while it runs, each tick hands the visible window to step
		// until step returns true.
		private static void RunProgram(string[] args, Func<Form, bool> step)
		{
			// A Windows Forms timer ticks on the message loop, so step runs only once Main's loop
			// is running.
			var timer = new Timer { Interval = 300 };
			timer.Tick += (s, e) =>
			{
				// Takes the most recently opened form that is visible.
				Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
				// Returning false keeps the timer ticking; true stops it.
				if (form != null && step(form))
				{
					timer.Stop();
				}
			};
			timer.Start();
			// Main is non-public, so it is called through reflection; the call blocks until the
			// program ends, and any exception arrives wrapped in TargetInvocationException.
			typeof(Launcher.Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
			timer.Dispose();
		}

		private static void Raise(Control control, string method, EventArgs e)
		{
			// Calls the protected OnXxx method by reflection, which raises the control's events
			// without real input.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		// The log as Program.Main starts it, with its folder made so no message box stops the test.
		private static LogEvent StartLog()
		{
			// Formats ResourceText aqv(2902) with the temp path and three directory separators.
			string folder = string.Format(ay.ResourceStrings.aqv(2902), Path.GetTempPath(), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
			Directory.CreateDirectory(folder);
			Log.Initialize(folder, "Tests", 1);
			return ViewOptions.GetLayout();
		}

		[Fact]
		public void WithoutAnIndexThePickerListsTheScreensAndOpensTheOverlayOnTheChosenOne()
		{
			int listed = -1;
			Rectangle overlayBounds = Rectangle.Empty;

			RunProgram(new string[0], form =>
			{
				if (form is ScreenPicker.MainForm picker)
				{
					listed = picker.cboScreenToUse.Items.Count;
					picker.btnStartCapture.PerformClick();
					// The overlay opens on a later tick.
					return false;
				}
				overlayBounds = form.Bounds;
				// Escape closes the overlay; returning true stops the timer.
				Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Escape));
				return true;
			});

			Assert.Equal(Screen.AllScreens.Length, listed);
			Assert.Equal(Screen.AllScreens[0].Bounds, overlayBounds);
		}

		[Fact]
		public void AScreenIndexOpensTheOverlayAtOnceAndEscapeClearsTheClipboard()
		{
			// Text is put on the clipboard first, so the last assert shows that Escape cleared it.
			Clipboard.SetText("before");
			Form first = null;

			RunProgram(new[] { "0" }, form =>
			{
				first = form;
				Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Escape));
				return true;
			});

			Assert.IsType<CaptureOverlayForm>(first);
			Assert.Equal(Screen.AllScreens[0].Bounds, first.Bounds);
			Assert.False(Clipboard.ContainsText());
		}

		[Fact]
		public void DraggingARectangleCopiesItToTheClipboardAndEndsTheProgram()
		{
			Clipboard.Clear();
			bool openAfterClick = false;

			RunProgram(new[] { "0" }, form =>
			{
				// A click without a drag makes no picture and leaves the overlay open.
				Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 40, 40, 0));
				Raise(form, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 40, 0));
				openAfterClick = form.Visible && !Clipboard.ContainsImage();

				// A drag from (110,70) back to (10,20) covers a rectangle 100 wide and 50 high.
				Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 110, 70, 0));
				Raise(form, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 10, 20, 0));
				Raise(form, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 20, 0));
				return true;
			});

			Assert.True(openAfterClick);
			Assert.True(Clipboard.ContainsImage());
		}

		[Fact]
		public void FileLoggingWritesWhatTheCategoryAndLevelLetThrough()
		{
			LogEvent layout = StartLog();
			LogTarget view = layout.GetTarget();
			// The log is static, so this setting is switched off again in the finally block.
			Log.AllowLoggingToFile = true;
			try
			{
				Log.PrepareLogFile();
				// The file's size before writing; an unchanged size means nothing was written.
				long before = new FileInfo(Log.GetLogFilePath()).Length;

				// A category starts with file writing off.
				Log.LogEntry("off", layout, Log.LogLevel.Error);
				view.AllowWriteToFile = LogTarget.WriteMode.Default;
				// Verbose is below what the category lets through, and CreateRoute returns null
				// for a level that is not let through.
				Log.LogEntry("too detailed", layout, Log.LogLevel.Verbose);
				Assert.Null(Log.CreateRoute(layout, Log.LogLevel.Verbose));
				Assert.Equal(before, new FileInfo(Log.GetLogFilePath()).Length);

				string message = "written " + Guid.NewGuid().ToString("N");
				// CreateRoute returns a nullable value, which holds a value here.
				Log.CreateRoute(layout, Log.LogLevel.Warning).Value.Write(message);
				// The entry is a line of its own that carries its level and the message.
				string line = File.ReadAllLines(Log.GetLogFilePath()).Single(l => l.Contains(message));
				Assert.Contains(Log.LogLevel.Warning.ToString(), line);
			}
			finally
			{
				Log.AllowLoggingToFile = false;
				view.AllowWriteToFile = LogTarget.WriteMode.ALL;
			}
		}

		[Fact]
		public void LoggingSettingsSavedByTheDialogAreAppliedAtTheNextStart()
		{
			LogEvent layout = StartLog();
			LogTarget view = layout.GetTarget();
			// A random file holds the saved settings and is deleted in the finally block.
			string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			LogPaths.Initialize(file);
			try
			{
				view.AllowWriteToConsole = LogTarget.WriteMode.Always;
				layout.SetFileLevel(Log.LogLevel.Error);
				using (var dialog = new LoggingConfiguration.MainForm())
				{
					dialog.Show();
					// The private click handler is invoked by reflection with a null sender.
					typeof(LoggingConfiguration.MainForm).GetMethod("SaveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
				}
				// The values are changed after saving, so only a reload can bring back the saved
				// ones.
				view.AllowWriteToConsole = LogTarget.WriteMode.ALL;
				layout.SetFileLevel(Log.LogLevel.Information);

				// This call stands for the next start.
				typeof(Launcher.Program).GetMethod("LoadConfigurationSettings", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

				Assert.Equal(LogTarget.WriteMode.Always, view.AllowWriteToConsole);
				Assert.Equal(Log.LogLevel.Error, layout.GetFileLevel());
			}
			finally
			{
				view.AllowWriteToConsole = LogTarget.WriteMode.ALL;
				layout.SetFileLevel(Log.LogLevel.Information);
				File.Delete(file);
			}
		}
	}
}
