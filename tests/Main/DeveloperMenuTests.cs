using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Geometry5;
using Host;
using Ionic.Zip;
using kv;
using SessionPicker;
using Tests.Licensing;
using UndoCheckpoints;
using Xunit;
using ResourceText = Resources3.ResourceStrings;

namespace Tests.Main
{
	[Collection("Data root")]
	public class DeveloperMenuTests
	{
		[Fact]
		public void TheExampleJunctionsOpenAndTheUndoHistoryAndAProjectsXmlAreSavedAndRead()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			MainWindow.ShowDeveloperMenu();
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			// Paths are queued in the order the file dialogs open, so each one is queued just
			// before the click that opens its dialog.
			var paths = new Queue<string>();
			var messages = new List<string>();
			// Stays 0 unless the snapshot picker opens.
			int picked = 0;
			using (MainWindow.KeepSettings())
			using (var dialogs = new ModalDialogs().FileNames(paths).Messages(DialogResult.No, messages)
				.On<SessionPickerForm>(form =>
				{
					// Picks the first snapshot in the list.
					ModalDialogs.Field<ListBox>(form, "snapshotList").SelectedIndex = 0;
					picked = form.GetSelectedValue();
					((Button)form.AcceptButton).PerformClick();
				}))
			{
				AppSettingsStore.SetCurrentLabel(null);
				var form = MainWindow.Start(dialogs);

				// The twelve example junctions: one item of the menu, eleven of its submenu. Each
				// opens as a new project in the geometry window, with a junction drawn.
				var examples = new List<ToolStripItem> { MainWindow.Developer(form, 2) };
				examples.AddRange(MainWindow.Developer(form, 9).DropDownItems.Cast<ToolStripItem>());
				// One item from the menu plus eleven from the submenu makes 12.
				Assert.Equal(12, examples.Count);
				foreach (ToolStripItem example in examples)
				{
					example.PerformClick();
					Assert.NotNull(form.GetViewService());
					Assert.True(MainWindow.Lanes() > 0);
					Assert.False(AppSettingsStore.GetIsDirty());
					// Each example opens with exactly one undo checkpoint.
					Assert.Equal(1, ((UndoManager)AppSettingsStore.GetViewSettings()).GetCheckpointCount());
				}
				int lanes = MainWindow.Lanes();

				// A lane more, then the undo history saved and loaded: the first snapshot picked
				// is the example as it opened.
				AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(lanes + 1, new PointD(5, 10), new PointD(25, 10), 3);
				((UndoManager)AppSettingsStore.GetViewSettings()).CreateUndoCheckpoint("lane");
				string history = Path.Combine(folder, "history.xml");
				paths.Enqueue(history);
				MainWindow.Developer(form, 3).PerformClick();
				Assert.True(File.Exists(history));
				// The same path is queued a second time so the load reads the file the save has
				// just written.
				paths.Enqueue(history);
				MainWindow.Developer(form, 4).PerformClick();
				Assert.Equal(1, picked);
				// Loading the first snapshot brings the lane count back to the example's, without
				// the added lane.
				Assert.Equal(lanes, MainWindow.Lanes());
				Assert.Equal(ResourceText.GetString(2082), AppSettingsStore.GetCurrentLabel());

				// A zipped project's XML unzipped beside it, under the zip's name.
				string zipped = Path.Combine(folder, "junction.zip");
				paths.Enqueue(zipped);
				MainWindow.Click(form, "SaveMenuItem");
				Assert.True(ZipFile.IsZipFile(zipped));
				paths.Enqueue(zipped);
				MainWindow.Developer(form, 8).PerformClick();
				// The zip's path with its extension replaced by ResourceText 16972.
				string unzipped = Path.ChangeExtension(zipped, ResourceText.GetString(16972));
				MainWindow.Click(form, "EditMenuItem");
				paths.Enqueue(unzipped);
				MainWindow.Click(form, "ViewMenuItem");
				Assert.Equal(lanes, MainWindow.Lanes());

				MainWindow.Exit(form);
			}

			// No message box came up during the whole run.
			Assert.Empty(messages);
			Directory.Delete(folder, true);
		}
	}
}
