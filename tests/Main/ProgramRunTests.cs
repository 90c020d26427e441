using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Editor2;
using App.Startup;
using CrashReporting;
using Geometry5;
using go;
using Host;
using Microsoft.Win32;
using Tests.Licensing;
using Xunit;
using ResourceText = Resources3.ResourceStrings;

namespace Tests.Main
{
	[Collection("Data root")]
	public class ProgramRunTests
	{
		/// <summary>
		/// The program's own start, AppLauncher.Main, with a project file on its command line:
		/// the file opens; then the developer menu's crash test raises an error that reaches the
		/// crash handler, whose form sends the report into the report folder; File > Exit ends
		/// the run.
		/// </summary>
		[Fact]
		public void TheProgramOpensTheFileOnItsCommandLineAndReportsAnUnhandledError()
		{
			// The program's start hands the process's unhandled errors to its crash form for good;
			// the tests' own handler steps aside for the run and takes its place again after it.
			FieldInfo threadErrors = typeof(Application).GetField("ThreadException", BindingFlags.Static | BindingFlags.NonPublic);
			FieldInfo otherErrors = typeof(AppDomain).GetField("UnhandledException", BindingFlags.Instance | BindingFlags.NonPublic);
			object tests = threadErrors.GetValue(null), others = otherErrors.GetValue(AppDomain.CurrentDomain);
			threadErrors.SetValue(null, null);
			try
			{
				using (MainWindow.KeepSettings())
				{
					Run();
				}
			}
			finally
			{
				threadErrors.SetValue(null, tests);
				otherErrors.SetValue(AppDomain.CurrentDomain, others);
			}
		}

		private static void Run()
		{
			// The machine's settings the README gives: drawing with GDI, the developer menu shown.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ResourceText.GetString(2940)))
			{
				key.SetValue(ResourceText.GetString(45314), "GDI");
			}
			MainWindow.ShowDeveloperMenu();
			AppSettingsStore.CreateDataRoot();
			AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(1, new PointD(5, 10), new PointD(25, 10), 3);
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			Persistence.ProjectFile.WriteXMLFile(path, AppSettingsStore.DataRoot, null);
			AppSettingsStore.CreateDataRoot();
			string folder = ErrorReporter.nbk();
			string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];

			bool opened = false, reported = false;
			EditorForm window = null;
			using (var dialogs = new ModalDialogs().On<CrashReportForm>(form =>
			{
				ModalDialogs.Field<TextBox>(form, "txtDescription").Text = "crash test form";
				form.Disposed += (s, e) => reported = true;
				ModalDialogs.Field<Button>(form, "btnSend").PerformClick();
			}))
			using (var steps = new Timer { Interval = 100 })
			{
				MainWindow.AnswerLicenceDialogs(dialogs);
				steps.Tick += (s, e) =>
				{
					window = EditorForm.GetInstance5();
					if (!opened && window.Visible && AppSettingsStore.GetCurrentLabel() == path && AppSettingsStore.DataRoot.JunctionGeometry.Lanes.Cast<object>().Count() == 1)
					{
						// Developer > crash test, and its divide-by-zero button.
						opened = true;
						MainWindow.Developer(window, 5).PerformClick();
						var crashTest = Application.OpenForms.OfType<DialogDemo.MainForm>().Single();
						MainWindow.ClickAt(ModalDialogs.Field<Button>(crashTest, "divideByZeroButton"), new System.Drawing.Point(5, 5));
					}
					else if (reported)
					{
						// The report is sent and its form gone: the crash test form and the
						// program are closed.
						reported = false;
						Application.OpenForms.OfType<DialogDemo.MainForm>().Single().Close();
						MainWindow.Click(window, "RulerService");
					}
				};
				steps.Start();
				typeof(AppLauncher).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new[] { path } });
				MainWindow.LetGo(window);
			}

			File.Delete(path);
			Assert.True(opened);
			Assert.True(window.IsDisposed);
			string report = File.ReadAllText(Directory.GetFiles(folder).Except(before).Single());
			Assert.Contains(typeof(DivideByZeroException).FullName, report);
			Assert.Contains("crash test form", report);
		}
	}
}
