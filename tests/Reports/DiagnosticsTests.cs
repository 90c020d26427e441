using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tests.Dialogs;
using DiagnosticTools;
using Tests.Licensing;
using Xunit;

namespace Tests.Reports
{
	[Collection("Data root")]
	public class DiagnosticsTests
	{
		// "Collect data" in the diagnostics window with the undo stack ticked: the system, process
		// and settings reports and the error snapshot are written, zipped and the zip copied to the
		// file chosen in the save dialog.
		[Fact]
		public void CollectingDataZipsTheReportFilesToTheChosenFile()
		{
			string chosen = Path.Combine(Path.GetTempPath(), "diagnostics-" + Guid.NewGuid().ToString("N") + ".zip");
			Timer answer = new Timer { Interval = 100 };
			answer.Tick += (s, e) =>
			{
				// The save dialog's window holds the dialog; its file name box and save button are
				// filled and pressed as the user would.
				Form window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
				if (window == null)
					return;
				answer.Stop();
				object dialog = Member(window, "owner");
				((ComboBox)Member(dialog, "fileNameComboBox")).Text = chosen;
				dialog.GetType().BaseType.GetMethod("OnClickOpenSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
			};

			// Help > diagnostics on the main window opens the diagnostics window as a dialog.
			using (MainWindow main = new MainWindow())
			using (new ModalDialogs().On<DiagnosticForm>(form =>
			{
				((CheckBox)Member(form, "includeUndoStackCheckBox")).Checked = true;
				answer.Start();
				ModalDialogs.Click(form, "collectDataButton", true);
			}))
			{
				main.Click("showAboutMenuItem");
			}
			answer.Dispose();

			using (ZipArchive zip = ZipFile.OpenRead(chosen))
			{
				string[] names = zip.Entries.Select(entry => entry.Name).ToArray();
				Assert.Contains(names, n => n.EndsWith(".Systeminfo.txt"));
				Assert.Contains(names, n => n.EndsWith(".ProcessList.txt"));
				Assert.Contains(names, n => n.EndsWith(".DirectoryInfo.txt"));
				Assert.Contains(names, n => n.EndsWith(".ErrorSnapshot.log"));
				Assert.All(zip.Entries, entry => Assert.True(entry.Length > 0));
			}
		}

		private static object Member(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
				if (field != null)
					return field.GetValue(owner);
			}
			return null;
		}
	}
}
