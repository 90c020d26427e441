using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Editor2;
using App.JunctionGeometry;
using Geometry5;
using Host;
using Selection;
using Tests.Windows;
using TrafficSignals.Conflicts;
using Xunit;

namespace Tests.Editor
{
	/// <summary>The geometry window as the main window opens it, with the example junction.</summary>
	[Collection("Data root")]
	public class GeometryWindowInTheProgramTests
	{
		private static void DoubleClick(JunctionGeometryForm view) =>
			WindowTest.Call(view, "OnCanvasMouseUp", view, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));

		[Fact]
		public void TheToolbarOpensTheGeometryWindowWhereTheMenusAddAndDoubleClicksOpenEditorsAndItsLayoutGoesWithTheProject()
		{
			using (var program = new Tests.Dialogs.MainWindow())
			{
				EditorForm main = program.Form;
				// Shown behind the start's checks and questions, which are tested with the licence.
				main.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), main, "OnFormLoad");
				program.Show();
				ConflictAnalyzer root = AppSettingsStore.DataRoot;
				program.Click("GroupMenuItem");
				JunctionGeometryForm view = main.GetViewService();
				Assert.Same(main, view.MdiParent);
				Assert.True(view.Visible);

				// The Lanes and Crossings menus add over a background picture.
				using (var bitmap = new Bitmap(100, 50))
					root.CreateDiagram(bitmap);
				int lanes = root.JunctionGeometry.Lanes.Count(), crossings = root.JunctionGeometry.PedCrossings.Count();
				int undos = WindowTest.Checkpoints();
				program.Click("PasteMenuItem");
				program.Click("PropertiesMenuItem");
				Assert.Equal(lanes + 1, root.JunctionGeometry.Lanes.Count());
				Assert.Equal(crossings + 1, root.JunctionGeometry.PedCrossings.Count());
				Assert.Equal(undos + 2, WindowTest.Checkpoints());

				// The calculation that the additions started is let finish before the editors open.
				WindowTest.Recalculate();
				DoubleClick(view);
				Assert.NotNull(main.GetStatusService());
				main.GetStatusService().Close();
				root.SelectedItems = new SelectionSet(root.JunctionGeometry.Lanes.First().GetApproach().GetChildren());
				DoubleClick(view);
				Assert.NotNull(main.GetToolService());
				main.GetToolService().Close();
				root.SelectedItems = new SelectionSet(root.GetDiagram().GetChildren());
				DoubleClick(view);
				Assert.NotNull(main.GetIndexService());
				main.GetIndexService().Close();

				view.ZoomIn();
				var bounds = view.GetCanvasBounds();
				string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
				try
				{
					Assert.Equal(CheckState2.Success, WindowTest.Call(main, "SaveFile", path, false, false));
					view.FitLayerToScreen();
					Assert.Equal(CheckState2.Success, WindowTest.Call(main, "OpenFile", path));
					var restored = main.GetViewService().GetCanvasBounds();
					Assert.True(PointD.AreClose(bounds.GetTopLeft(), restored.GetTopLeft(), 1e-9));
					Assert.Equal(bounds.Width, restored.Width, 9);
				}
				finally
				{
					File.Delete(path);
				}

				main.GetViewService().Close();
			}
		}
	}
}
