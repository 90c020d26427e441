using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Drawing2;
using Host;
using ImageTools;
using Tests.Licensing;
using Xunit;

namespace Tests.Dialogs
{
	[Collection("Data root")]
	public class BackgroundPictureTests
	{
		private static int Checkpoints => AppSettingsStore.GetViewSettings().GetCheckpointCount();

		[Fact]
		public void APictureFromAFileIsAdjustedCalibratedAndRemoved()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
			using (var picture = new Bitmap(40, 30))
			{
				picture.Save(path, ImageFormat.Png);
			}
			try
			{
				using (var dialogs = new ModalDialogs())
				using (var window = new MainWindow())
				{
					MainWindow.AnswerMessages(dialogs);
					MainWindow.AnswerFile(dialogs, window.Field<FileDialog>("openFileDialog"), path);
					window.Show();
					int checkpoints = Checkpoints;

					window.Click("MirrorMenuItem");
					ImageElement plan = AppSettingsStore.DataRoot.GetDiagram();
					Assert.True(plan.HasContent());
					Assert.Equal(new SizeF(40, 30), plan.ReadSourceSize());
					Assert.True(AppSettingsStore.GetGraphicalSettings().ShowBackgroundLayoutImageCalibrationLine);
					Assert.Equal(checkpoints + 1, Checkpoints);

					window.Click("HighlightMenuItem");
					ImageAdjustmentForm adjust = window.Form.MdiChildren.OfType<ImageAdjustmentForm>().Single();
					Tests.Windows.WindowTest.Pump(() => ModalDialogs.Field<NumericUpDown>(adjust, "scaleUpDown").Enabled);
					ModalDialogs.Field<NumericUpDown>(adjust, "rotationUpDown").Value = 90;
					Assert.Equal(System.Math.PI / 2, plan.Rotation, 6);
					Assert.Equal(checkpoints + 2, Checkpoints);

					// The calibration line spans a known length on the plan: twice its drawn length.
					double drawn = plan.GetCalibrator().CloneSegment().Length();
					double scale = plan.Scale;
					TextBox fraction = ModalDialogs.Field<TextBox>(adjust, "fractionTextBox");
					fraction.Text = (2 * drawn).ToString();
					typeof(Control).GetMethod("OnValidated", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(fraction, new object[] { System.EventArgs.Empty });
					ModalDialogs.Field<Button>(adjust, "applyCalibrationButton").PerformClick();
					Assert.Equal(2 * scale, plan.Scale, 6);
					Assert.True(plan.GetCalibrator().CalibrationPerformed);

					window.Click("ShowHiddenItem");
					Assert.False(AppSettingsStore.DataRoot.GetDiagram()?.HasContent() ?? false);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void AClipboardWithoutAPictureLeavesThePlanAsItIs()
		{
			using (var dialogs = new ModalDialogs())
			using (var window = new MainWindow())
			{
				MainWindow.AnswerMessages(dialogs);
				Clipboard.SetText("no picture");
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
