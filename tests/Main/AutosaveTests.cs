using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Configuration;
using Geometry5;
using Host;
using kv;
using Tests.Licensing;
using Tests.Windows;
using Xunit;
using ResourceText = Resources3.ResourceStrings;

namespace Tests.Main
{
	/// <summary>
	/// Tests in the "Data root" collection share AppSettingsStore.DataRoot, so xunit runs them one
	/// at a time.
	/// </summary>
	[Collection("Data root")]
	public class AutosaveTests
	{
		[Fact]
		public void AutosaveWritesARecoveryFileThatTheNextStartOffersAfterACrash()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			AppSettings settings = AppSettingsStore.GetProgramSettings();
			// This copy is written back in the finally block, so the temporary folder and the
			// short interval do not carry over into other tests.
			var saved = new AppSettings();
			saved.CopyFrom(settings);
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			settings.AutosaveDirectory = folder;
			// A short interval, so the pump below sees an autosave file soon.
			settings.AutosaveInterval = 1;
			settings.AutosaveEnabled = true;
			var messages = new List<string>();
			try
			{
				using (var dialogs = new ModalDialogs().Messages(DialogResult.Yes, messages))
				{
					AppSettingsStore.SetCurrentLabel(null);
					var form = MainWindow.Start(dialogs);
					AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(1, new PointD(5, 10), new PointD(25, 10), 3);
					// Keeps the message loop running until the autosave folder holds a file.
					WindowTest.Pump(() => Directory.Exists(folder) && Directory.GetFiles(folder).Length > 0);
					string autosave = Directory.GetFiles(folder).Single();

					// The run ends without the normal exit, as in a crash: its recovery file stays.
					MainWindow.LetGo(form);
					form.Dispose();
					Assert.True(File.Exists(autosave));
					// A fresh data root, so the lane found after the next start can only have come
					// from the recovery file.
					AppSettingsStore.CreateDataRoot();

					// The next start offers it; the answer Yes opens it as unsaved work.
					var next = MainWindow.Start(dialogs);
					// The recovery question must be the only message shown; its Yes answer opens
					// the file.
					Assert.Equal(new[] { ResourceText.GetString(20940) }, messages);
					Assert.Single(AppSettingsStore.DataRoot.JunctionGeometry.Lanes.Cast<object>());
					Assert.Equal(ResourceText.GetString(21072), AppSettingsStore.GetCurrentLabel());
					Assert.True(AppSettingsStore.GetIsDirty());
					// Once the recovery file is opened, it is removed.
					Assert.False(File.Exists(autosave));
					MainWindow.LetGo(next);
					next.Dispose();
				}
			}
			finally
			{
				settings.CopyFrom(saved);
				// Resets the dirty and loaded flags so the next test starts from a loaded,
				// unmodified project.
				AppSettingsStore.SetIsDirty(false);
				AppSettingsStore.SetIsLoaded(true);
				if (Directory.Exists(folder))
				{
					Directory.Delete(folder, true);
				}
			}
		}
	}
}
