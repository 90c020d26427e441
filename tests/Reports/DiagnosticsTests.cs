using System;
using System.Collections.Generic;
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
			// Help > diagnostics on the main window opens the diagnostics window as a dialog; the save
			// dialog's file name box and save button are filled and pressed as the user would.
			using (MainWindow main = new MainWindow())
			using (Tests.Main.MainWindow.FileNames(new ModalDialogs(), new Queue<string>(new[] { chosen })).On<DiagnosticForm>(form =>
			{
				((CheckBox)Member(form, "includeUndoStackCheckBox")).Checked = true;
				ModalDialogs.Click(form, "collectDataButton", true);
			}))
			{
				main.Click("showAboutMenuItem");
			}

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
