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
		/// <summary>
		/// A Clicks count of 2 makes this mouse-up a double click at (0, 0); which editor opens
		/// depends on the selection.
		/// </summary>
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
				// Each of the two menu additions below must add exactly one undo step.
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
				// The selection decides which editor the double click opens: the lane's approach
				// children here, the diagram's children next.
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
				// A fresh file name per run; the finally deletes it even when an assertion fails.
				string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
				try
				{
					Assert.Equal(CheckState2.Success, WindowTest.Call(main, "SaveFile", path, false, false));
					// Fitting changes the view before reopening, so the bounds compared below can
					// only come from the saved file.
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

		[Fact]
		public void TheBackgroundPictureIsPaintedWhereTheZoomAndItsOwnPlacePutIt()
		{
			using (var program = new Tests.Dialogs.MainWindow())
			{
				program.Show();
				program.Click("GroupMenuItem");
				JunctionGeometryForm view = program.Form.GetViewService();
				using (var picture = new Bitmap(40, 20))
				{
					using (Graphics g = Graphics.FromImage(picture))
						g.Clear(Color.Blue);
					AppSettingsStore.DataRoot.CreateDiagram(picture);
				}
				var plan = AppSettingsStore.DataRoot.GetDiagram();
				plan.Scale = 2;
				plan.SetTranslation(new PointD(30, 15));
				view.ZoomIn();
				view.ZoomIn();

				var canvas = WindowTest.Field<Control>(view, "canvasControl");
				using (var bitmap = new Bitmap(canvas.ClientSize.Width, canvas.ClientSize.Height))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
						WindowTest.Call(view, "OnCanvasPaint", canvas, new PaintEventArgs(g, canvas.ClientRectangle));
					// Where a point of the plan lands in the window, and whether the picture's blue is there.
					var visible = view.GetCanvasBounds();
					bool Blue(double x, double y)
					{
						// A plan point maps to a pixel by its share of the visible bounds, e.g. x
						// 10 in a view from 0 to 40 across 400 pixels gives pixel 100.
						Color pixel = bitmap.GetPixel((int)((x - visible.Left) / visible.Width * bitmap.Width), (int)((y - visible.GetTop()) / visible.Height * bitmap.Height));
						// Blue must lead red by more than 50, so edge pixels blended with the
						// white ground are not counted.
						return pixel.B > pixel.R + 50;
					}
					var bounds = plan.GetBounds();
					// Its lower corners are blue, what lies beside and below it is not (its top carries the calibration line).
					Assert.True(Blue(bounds.Left + 0.1 * bounds.Width, bounds.GetTop() + 0.9 * bounds.Height));
					Assert.True(Blue(bounds.Left + 0.9 * bounds.Width, bounds.GetTop() + 0.9 * bounds.Height));
					// Points at 1.1 of the width and 1.2 of the height lie outside the picture.
					Assert.False(Blue(bounds.Left + 1.1 * bounds.Width, bounds.GetTop() + 0.5 * bounds.Height));
					Assert.False(Blue(bounds.Left + 0.5 * bounds.Width, bounds.GetTop() + 1.2 * bounds.Height));
				}
			}
		}
	}
}
