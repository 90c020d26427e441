using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Drawing2;
using Host;
using ImageTools;
using Tests.Licensing;
using Tests.Main;
using Xunit;

namespace Tests.Dialogs
{
	/// <summary>
	/// The test loads and removes the plan picture in the shared data root, so it runs serially
	/// with the other tests.
	/// </summary>
	[Collection("Data root")]
	public class BackgroundPictureTests
	{
		private static int Checkpoints => AppSettingsStore.GetViewSettings().GetCheckpointCount();

		[Fact]
		public void APictureFromAFileIsAdjustedCalibratedAndRemoved()
		{
			// A random name in the temp folder avoids clashes with leftover files. The finally
			// block deletes it even when an assertion fails.
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
			// Disposing the bitmap finishes writing the file and releases it before the program
			// opens it.
			using (var picture = new Bitmap(40, 30))
			{
				picture.Save(path, ImageFormat.Png);
			}
			try
			{
				using (var dialogs = new ModalDialogs())
				using (var window = new MainWindow())
				{
					dialogs.Messages(DialogResult.OK, new List<string>());
					// The file dialog answers with this path.
					dialogs.FileNames(new Queue<string>(new[] { path }));
					window.Show();
					window.Form.ShowPrimaryView();
					int checkpoints = Checkpoints;

					window.Click("MirrorMenuItem");
					ImageElement plan = AppSettingsStore.DataRoot.GetDiagram();
					Assert.True(plan.HasContent());
					Assert.Equal(new SizeF(40, 30), plan.ReadSourceSize());
					Assert.True(AppSettingsStore.GetGraphicalSettings().ShowBackgroundLayoutImageCalibrationLine);
					// Loading the picture adds exactly one undo checkpoint.
					Assert.Equal(checkpoints + 1, Checkpoints);

					window.Click("HighlightMenuItem");
					ImageAdjustmentForm adjust = window.Form.GetIndexService();
					// Waits until the adjustment form has enabled its controls, since setting the
					// rotation earlier would not take effect.
					Tests.Windows.WindowTest.Pump(() => ModalDialogs.Field<NumericUpDown>(adjust, "scaleUpDown").Enabled);
					ModalDialogs.Field<NumericUpDown>(adjust, "rotationUpDown").Value = 90;
					// The 90 degrees entered are stored as π/2 radians.
					Assert.Equal(System.Math.PI / 2, plan.Rotation, 6);
					Assert.Equal(checkpoints + 2, Checkpoints);

					// The calibration line spans a known length on the plan: twice its drawn length.
					double drawn = plan.GetCalibrator().CloneSegment().Length();
					Assert.Equal(drawn, double.Parse(ModalDialogs.Field<Label>(adjust, "lengthValueLabel").Text), 6);
					double scale = plan.Scale;
					TextBox fraction = ModalDialogs.Field<TextBox>(adjust, "fractionTextBox");
					fraction.Text = (2 * drawn).ToString();
					// Setting Text alone raises no Validated event without a change of focus, so
					// OnValidated is called by reflection.
					typeof(Control).GetMethod("OnValidated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(fraction, new object[] { System.EventArgs.Empty });
					ModalDialogs.Field<Button>(adjust, "applyCalibrationButton").PerformClick();
					// Entering twice the drawn length as the known length doubles the scale.
					Assert.Equal(2 * scale, plan.Scale, 6);
					Assert.True(plan.GetCalibrator().CalibrationPerformed);

					window.Click("ShowHiddenItem");
					// A missing diagram and an empty one both count as removed.
					Assert.False(AppSettingsStore.DataRoot.GetDiagram()?.HasContent() ?? false);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// Finds the capture program the main window starts, reads its arguments and drags a
		/// region over its overlay as the user does; kills it by its id if it has not ended in time.
		/// </summary>
		private static string DragOverTheCaptureProgram(ref bool endedByItself)
		{
			int self = System.Diagnostics.Process.GetCurrentProcess().Id;
			System.DateTime end = System.DateTime.Now.AddSeconds(40);
			string pid = null;
			while (pid == null && System.DateTime.Now < end)
			{
				pid = Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(name => name.All(char.IsDigit)).FirstOrDefault(name =>
				{
					try
					{
						// The stat text after ')' reads like " S 1234 ...", so splitting on spaces
						// gives "", the state, then the parent id at index 2.
						return File.ReadAllText("/proc/" + name + "/stat").Split(')')[1].Split(' ')[2] == self.ToString() && File.ReadAllText("/proc/" + name + "/cmdline").Contains("s15096");
					}
					catch (IOException)
					{
						return false;
					}
				});
				System.Threading.Thread.Sleep(200);
			}
			if (pid == null)
			{
				return null;
			}
			// cmdline is NUL-separated and ends with a NUL. Trimming it first keeps the last entry
			// a real argument rather than an empty string.
			string[] commandLine = File.ReadAllText("/proc/" + pid + "/cmdline").TrimEnd('\0').Split('\0');
			while (Directory.Exists("/proc/" + pid) && System.DateTime.Now < end)
			{
				System.Threading.Thread.Sleep(2000);
				// The drag is repeated every 2 s until the program ends, because an early drag may
				// come before its overlay is ready.
				System.Diagnostics.Process.Start("xdotool", "mousemove 100 100 mousedown 1 mousemove 200 150 mousemove 300 200 mouseup 1").WaitForExit();
			}
			endedByItself = !Directory.Exists("/proc/" + pid);
			if (!endedByItself)
			{
				// Kills the program only when the deadline passed, so no stray process outlives
				// the test.
				System.Diagnostics.Process.GetProcessById(int.Parse(pid)).Kill();
			}
			return commandLine.Last();
		}

		[Fact]
		public void APictureFromTheScreenStartsTheCaptureProgramOnTheChosenScreen()
		{
			using (var dialogs = new ModalDialogs())
			using (var window = new MainWindow())
			{
				dialogs.Messages(DialogResult.OK, new List<string>());
				int listed = 0;
				dialogs.On<ScreenPicker.ScreenSelectionForm>(form =>
				{
					listed = ModalDialogs.Field<ComboBox>(form, "screensCombo").Items.Count;
					MainWindow.Press(ModalDialogs.Field<Button>(form, "okButton"));
				});
				window.Show();
				window.Form.ShowPrimaryView();
				bool endedByItself = false;
				string argument = null;
				// Started before the click so that polling is already running when the capture
				// program appears.
				var capture = System.Threading.Tasks.Task.Run(() => argument = DragOverTheCaptureProgram(ref endedByItself));

				window.Click("UnlockMenuItem");
				capture.Wait();

				Assert.Equal(Screen.AllScreens.Length, listed);
				Assert.Equal("0", argument);
				Assert.True(endedByItself);
				Assert.True(window.Form.Visible);

				// Without the capture program the start fails, and the window shows again.
				string program = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "s15096");
				// Moved back in finally so later tests still find the program.
				File.Move(program, program + ".away");
				try
				{
					Assert.Throws<System.ComponentModel.Win32Exception>(() => window.Click("UnlockMenuItem"));
					Assert.True(window.Form.Visible);
				}
				finally
				{
					File.Move(program + ".away", program);
				}
			}
		}

		[Fact]
		public void AClipboardWithoutAPictureLeavesThePlanAsItIs()
		{
			using (var dialogs = new ModalDialogs())
			using (var window = new MainWindow())
			{
				dialogs.Messages(DialogResult.OK, new List<string>());
				// The clipboard holds only text, so loading shows a message and leaves the diagram
				// object and checkpoint count unchanged.
				Clipboard.SetText("no picture");
				window.Form.ShowPrimaryView();
				ImageElement plan = AppSettingsStore.DataRoot.GetDiagram();
				int checkpoints = Checkpoints;

				window.Click("LockMenuItem");

				Assert.Contains(dialogs.Seen, name => name.EndsWith("MessageBoxForm"));
				Assert.Same(plan, AppSettingsStore.DataRoot.GetDiagram());
				Assert.Equal(checkpoints, Checkpoints);
			}
		}
	}
}
