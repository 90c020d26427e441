using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Geometry5;
using Host;
using kv;
using Records;
using Tests.Licensing;
using Tests.Windows;
using Timeline;
using UndoCheckpoints;
using Xunit;
using ResourceText = Resources3.ResourceStrings;

namespace Tests.Main
{
	[Collection("Data root")]
	public class UndoTests
	{
		[Fact]
		public void EditUndoAndRedoStepThroughTheCheckpointsAndTheHistoryWindowRevertsToOne()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			var messages = new List<string>();
			using (var dialogs = new ModalDialogs().Messages(DialogResult.Yes, messages))
			{
				AppSettingsStore.SetCurrentLabel(null);
				var form = MainWindow.Start(dialogs);
				var history = (UndoManager)AppSettingsStore.GetViewSettings();

				// A lane drawn, and its checkpoint, as the lane tool takes it.
				AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(1, new PointD(5, 10), new PointD(25, 10), 3);
				history.CreateUndoCheckpoint("lane");
				int latest = history.GetCurrentCheckpointNumber();

				// Edit > Undo, Edit > Redo.
				MainWindow.Click(form, "ShowStatusBarItem");
				Assert.Equal(0, MainWindow.Lanes());
				Assert.Equal(latest - 1, history.GetCurrentCheckpointNumber());
				MainWindow.Click(form, "ShowGridItem");
				Assert.Equal(1, MainWindow.Lanes());
				Assert.Equal(latest, history.GetCurrentCheckpointNumber());

				// Edit > Undo history: the window lists the checkpoints, newest first; a click on
				// the line below the newest asks, then goes back to the one before.
				MainWindow.Click(form, "ShowRulersItem");
				var window = form.GetProjectService();
				Assert.Same(form, window.MdiParent);
				var timeline = window.Controls.OfType<TimelineView>().Single();
				var entries = WindowTest.Field<List<LogEntry>>(timeline, "entries");
				Assert.Equal(history.GetCheckpointCount(), entries.Count);
				Assert.Equal(latest, entries[0].GetNumber());
				MainWindow.ClickAt(timeline, new Point(60, 38));
				WindowTest.Pump(() => messages.Count == 1 && MainWindow.Lanes() == 0);
				Assert.Equal(ResourceText.GetString(118040), messages[0]);
				Assert.Equal(latest - 1, history.GetCurrentCheckpointNumber());

				MainWindow.LetGo(form);
				form.Dispose();
			}
		}
	}
}
