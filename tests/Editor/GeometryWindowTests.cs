using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Drawing2;
using App.Grid;
using App.Input.Selection;
using App.JunctionGeometry;
using ConflictViewer;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using Grid;
using Host;
using Junction.Drawing;
using kv;
using PedestrianCrossings;
using TrafficSignals;
using TrafficSignals.Conflicts;
using Tests.Windows;
using TurnPaths;
using Xunit;

namespace Tests.Editor
{
	/// <summary>
	/// The plan view driven through its own handlers: a lane from (5, 10) to (25, 10), 3 wide,
	/// drawn at 10 pixels a unit, so its middle is at pixel (150, 100).
	/// </summary>
	public class GeometryWindowTests
	{
		/// <summary>
		/// Set by Show and only valid inside the test body; the using disposes it afterwards.
		/// </summary>
		private JunctionGeometryForm form;
		private SignalLane lane;

		/// <summary>
		/// Runs a test body on a shown view; the view is made and closed on the test's own thread,
		/// as Windows Forms needs.
		/// </summary>
		private void WithView(Action body)
		{
			AppSettingsStore.CreateDataRoot();
			AppSettingsStore.CreateViewSettings();
			lane = AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(1, new PointD(5, 10), new PointD(25, 10), 3);
			Show(body);
		}

		/// <summary>Shows the view of the data root as it stands, in the default colours and options.</summary>
		private void Show(Action body)
		{
			// The drawing method and colours are reset on every run, so nothing from an earlier
			// test changes the pixels counted.
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			((JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings()).ResetDefaults();
			using (form = new JunctionGeometryForm())
			{
				Call("ApplyToolbarLayout", form, EventArgs.Empty);
				// The same size as Paint's bitmap; at 10 pixels a unit the view shows 40 by 30
				// units.
				Canvas.Size = new Size(400, 300);
				Idle();
				body();
			}
		}

		/// <summary>What the application's idle time does: the menus and buttons follow the data.</summary>
		private void Idle() => Call("UpdateControlStates", form, EventArgs.Empty);

		private static ConflictAnalyzer Root => AppSettingsStore.DataRoot;

		private Control Canvas => (Control)Field("canvasControl");

		private object Field(string name) => typeof(JunctionGeometryForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

		/// <summary>
		/// The first method with that name and argument count is taken; exceptions it throws arrive
		/// wrapped in TargetInvocationException.
		/// </summary>
		private object Call(string name, params object[] args) =>
			typeof(JunctionGeometryForm).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);

		private static MouseEventArgs Mouse(MouseButtons button, int x, int y, int delta = 0) => new MouseEventArgs(button, 1, x, y, delta);

		private int Undos => AppSettingsStore.GetViewSettings().GetCheckpointCount();

		/// <summary>
		/// Each gesture ends with OnCanvasMouseDown at its last point, so a click is two calls at
		/// one point.
		/// </summary>
		private void Click(int x, int y)
		{
			Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Left, x, y));
			Call("OnCanvasMouseDown", Canvas, Mouse(MouseButtons.Left, x, y));
		}

		private void Drag(int x, int y, int toX, int toY)
		{
			// A drag is down at the start, a move to the target, then the closing call at the
			// target.
			Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Left, x, y));
			Call("HandleMouseMove", Canvas, Mouse(MouseButtons.Left, toX, toY));
			Call("OnCanvasMouseDown", Canvas, Mouse(MouseButtons.Left, toX, toY));
		}

		/// <summary>
		/// Plan units to pixels at 10 pixels a unit, rounded, e.g. (28, 16) gives (280, 160).
		/// </summary>
		private static Point Pixel(PointD point) => new Point((int)Math.Round(point.X * 10), (int)Math.Round(point.Y * 10));

		/// <summary>Clicks an item of the context menu that the view picks for the selection.</summary>
		private void Menu(string item)
		{
			var menu = (ContextMenuStrip)Call("BuildContextMenu", Root.SelectedItems);
			var menuItem = (ToolStripItem)Field(item);
			// Idle runs after the menu is built so the item's enabled state follows the selection
			// before the click; the item name is the assertion's message.
			Idle();
			Assert.True(menu != null && menu.Items.Contains(menuItem), item);
			menuItem.PerformClick();
		}

		private Bitmap Paint()
		{
			var bitmap = new Bitmap(400, 300);
			using (Graphics g = Graphics.FromImage(bitmap))
				Call("OnCanvasPaint", Canvas, new PaintEventArgs(g, new Rectangle(0, 0, 400, 300)));
			return bitmap;
		}

		private int Count(Color colour)
		{
			using (Bitmap bitmap = Paint())
				return Enumerable.Range(0, 400 * 300).Count(i => bitmap.GetPixel(i % 400, i / 400).ToArgb() == colour.ToArgb());
		}

		/// <summary>Holds a modifier key down in the keyboard state that Mono's X11 driver keeps.</summary>
		private static void Holding(Keys key, Action body)
		{
			object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			var keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
			// 0x10 and 0x11 are the values of Keys.ShiftKey and Keys.ControlKey; any key other
			// than Shift is held as Control.
			int code = key == Keys.Shift ? 0x10 : 0x11;
			// The high bit marks the key as down in the table.
			keys[code] = 0x80;
			try
			{
				Assert.Equal(key, Control.ModifierKeys);
				body();
			}
			finally
			{
				// Cleared in finally so a failing body leaves no key held for later tests.
				keys[code] = 0;
			}
		}

		[Fact]
		public void PaintDrawsBackgroundGridAndEachKindOfItemOverTheWhiteGround()
		{
			WithView(() =>
			{
				using (Bitmap bitmap = Paint())
				{
					// (150, 100) is the lane's middle; (150, 250) is the empty point (15, 25).
					Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(150, 100).ToArgb());
					Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(150, 250).ToArgb());
				}

				var grid = (ToolStripButton)Field("infoState");
				// The first click turns the grid off, the second turns it back on.
				grid.PerformClick();
				Assert.Equal(0, Count(Color.LightGray));
				grid.PerformClick();
				Assert.NotEqual(0, Count(Color.LightGray));

				Assert.Equal(0, Count(Color.Red));
				Click(150, 100);
				Assert.NotEqual(0, Count(Color.Red));

				Assert.Equal(0, Count(Color.PaleVioletRed));
				Menu("startLaneItems");
				Assert.NotEqual(0, Count(Color.PaleVioletRed));

				// The count taken before the second lane, the turn, the crossing and the picture
				// are added, each of which may draw in gray.
				int gray = Count(Color.Gray);
				SignalLane second = Root.JunctionGeometry.Lanes.InsertLane(2, new PointD(32, 16), new PointD(32, 26), 3);
				Root.JunctionGeometry.Lanes.GetOrCreateTurnPath(lane, second);
				form.AddCrossingAt(new PointD(10, 18));
				using (var picture = new Bitmap(40, 20))
				{
					using (Graphics g = Graphics.FromImage(picture))
						g.Clear(Color.Blue);
					Root.CreateDiagram(picture);
				}
				Assert.True(Count(Color.Gray) > gray);
				using (Bitmap bitmap = Paint())
				{
					Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(120, 230).ToArgb());
					// (20, 10) is the plan point (2, 1), which the picture covers.
					Color background = bitmap.GetPixel(20, 10);
					Assert.True(background.B > background.R + 50, background.ToString());
				}
			});
		}

		[Fact]
		public void ALaneConflictPickedInTheConflictWindowIsMarkedOnThePlan()
		{
			ConflictAnalyzer root = WindowTest.NewJunction();
			Show(() =>
			{
				form.FitLayerToScreen();
				Assert.Equal(0, Count(Color.DodgerBlue));
				using (var conflicts = new ConflictForm())
				{
					conflicts.Show();
					var grid = WindowTest.Field<GridControl>(conflicts, "dataGridView1");
					var lanes = root.JunctionGeometry.Lanes.Where(l => l.GetSensors().ConnectionCount() > 0).ToList();
					var pair = root.GetJunctionResults().SecondStage().First(g => lanes.Contains(g.StoppingLane) && lanes.Contains(g.StartingLane));
					// Row is the stopping lane and column the starting lane of a pair that both
					// lie among the connected lanes.
					grid.OnCellSelected(new GridCell(grid.FindRowIndex(pair.StoppingLane.LaneNum), grid.FindColumnIndex(pair.StartingLane.LaneNum)), true);

					Assert.NotEqual(0, Count(Color.DodgerBlue));
				}
			});
		}

		[Fact]
		public void ZoomFitAndWheelKeepTheirPoints()
		{
			WithView(() =>
			{
				form.ZoomIn();
				// One zoom step takes the 40-unit width to 400 / 11, about 36.36, i.e. from 10 to
				// 11 pixels a unit.
				Assert.Equal(400 / 11.0, form.GetCanvasBounds().Width, 6);
				form.ZoomOut();
				Assert.Equal(40.0, form.GetCanvasBounds().Width, 6);

				form.FitLayerToScreen();
				// 15 is the middle of the lane, which runs from x 5 to 25.
				Assert.Equal(15.0, form.GetCanvasBounds().GetCenter().X, 6);
				form.ZoomIn();
				form.FitLayerToWindow();
				Assert.Equal(15.0, form.GetCanvasBounds().GetCenter().X, 6);

				PointD before = (PointD)Call("PointToCalibrationSpace", new Point(100, 50));
				// A wheel notch of 120 with no modifier zooms about the cursor, so the plan point
				// under (100, 50) must not move.
				Call("OnCanvasMouseMove", Canvas, Mouse(MouseButtons.None, 100, 50, 120));
				Assert.True(PointD.AreClose(before, (PointD)Call("PointToCalibrationSpace", new Point(100, 50)), 1e-6));
			});
		}

		[Fact]
		public void DraggingEmptySpacePansTheView()
		{
			WithView(() =>
			{
				// The mouse moves by (+20, -10) pixels, so the view moves by (-2, +1) units and
				// its top-left goes from (0, 0) to (-2, 1).
				Drag(300, 250, 320, 240);

				Assert.Equal(new PointD(-2, 1), form.GetCanvasBounds().GetTopLeft());
			});
		}

		[Fact]
		public void ClickSelectsTheLaneAndHoverNamesIt()
		{
			WithView(() =>
			{
				Click(150, 100);
				Assert.True(Root.SelectedItems.IsSingleOf<SelectionGesture>());

				// (150, 101) is still on the lane; (300, 250) below is empty space, where the
				// label clears and the cursor goes back to the default.
				Call("HandleMouseMove", Canvas, Mouse(MouseButtons.None, 150, 101));
				Assert.Equal(Resources3.ResourceStrings.LaneStartDirectionTooltipText, ((ToolStripItem)Field("labelTarget")).Text);
				Assert.NotEqual(System.Windows.Forms.Cursors.Default, form.Cursor);
				Call("HandleMouseMove", Canvas, Mouse(MouseButtons.None, 300, 250));
				Assert.Equal("", ((ToolStripItem)Field("labelTarget")).Text);
				Assert.Equal(System.Windows.Forms.Cursors.Default, form.Cursor);
			});
		}

		[Fact]
		public void DragsMoveALaneItsEndACrossingItsSideAndASelectionWithOneUndoStepEach()
		{
			WithView(() =>
			{
				form.AddCrossingAt(new PointD(10, 18));
				PedCrossing crossing = Root.JunctionGeometry.PedCrossings.Single();
				int undos = Undos;

				// The lane's middle moves by (2, 2) units, so its start goes from (5, 10) to (7,
				// 12) and its end to (27, 12).
				Drag(150, 100, 170, 120);
				Assert.Equal(new PointD(7, 12), lane.GetStart());
				// (270, 120) is the moved end; only that end moves, down 5 units.
				Drag(270, 120, 270, 170);
				Assert.Equal(new PointD(27, 17), lane.GetEnd());

				Drag(120, 180, 120, 170);
				Assert.Equal(new PointD(10, 17), crossing.GetStudLine(1));
				Assert.Equal(new PointD(10, 28), crossing.GetStudLine(4));

				// (120, 230) is (12, 23), inside the crossing, so the whole crossing moves one
				// unit to the right.
				Drag(120, 230, 130, 230);
				Assert.Equal(new PointD(11, 17), crossing.GetStudLine(1));

				// Ctrl adds the lane to the selected crossing; a drag then moves both.
				Holding(Keys.Control, () => Click(170, 145));
				Assert.Equal(2, Root.SelectedItems.EnumerateItems().Count());
				Drag(130, 230, 130, 240);
				Assert.Equal(new PointD(7, 13), lane.GetStart());
				Assert.Equal(new PointD(11, 18), crossing.GetStudLine(1));

				// Ctrl on the lane takes it out of the selection again, and starts no move.
				Holding(Keys.Control, () => Drag(170, 155, 170, 175));
				Assert.Equal(new PointD(11, 18), crossing.GetStudLine(1));

				// One undo step for each of the five drags; the Ctrl clicks add none.
				Assert.Equal(undos + 5, Undos);
			});
		}

		[Fact]
		public void ShiftDragMakesATurnAndDragsMoveItsPointTheCalibrationLineAndTheBackground()
		{
			WithView(() =>
			{
				SignalLane second = Root.JunctionGeometry.Lanes.InsertLane(2, new PointD(32, 16), new PointD(32, 26), 3);
				int undos = Undos;

				// From the lane's end at (25, 10) to the second lane's start at (32, 16).
				Holding(Keys.Shift, () => Drag(250, 100, 320, 160));
				TurnPath turn = Root.JunctionGeometry.GetApproaches().Single();
				Assert.Same(second, turn.GetToLane());

				// Added through the model rather than the view, so it is not among the four undo
				// steps counted at the end.
				turn.GetTurnGeometry().InsertAt(1, new PointD(28, 14));
				Drag(280, 140, 280, 160);
				Assert.Equal(new PointD(28, 16), turn.GetTurnGeometry().GetPoint(1));

				ImageElement picture;
				using (var bitmap = new Bitmap(100, 50))
					picture = Root.CreateDiagram(bitmap);
				Idle();
				LineSegment line = picture.GetCalibrator().CloneSegment();
				Drag(Pixel(line.Midpoint()).X, Pixel(line.Midpoint()).Y, Pixel(line.Midpoint()).X, Pixel(line.Midpoint()).Y + 20);
				// 0.11 allows for the midpoint being rounded to whole pixels, 0.05 units on each
				// axis.
				Assert.True(PointD.AreClose(line.Start + new Vector2D(0, 2), picture.GetCalibrator().CloneSegment().Start, 0.11));

				Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Right, 80, 45));
				Menu("backgroundSelectMenuItem");
				// The background was selected through the menu, so this 2-unit drag moves the
				// picture rather than panning the view.
				Drag(80, 45, 100, 65);
				Assert.Equal(new PointD(2, 2), picture.GetTranslation());

				Assert.Equal(undos + 4, Undos);
			});
		}

		[Fact]
		public void ShiftAndTheWheelRotateTheSelectedLaneOrCrossingWithOneUndoStepEach()
		{
			WithView(() =>
			{
				form.AddCrossingAt(new PointD(10, 18));
				PedCrossing crossing = Root.JunctionGeometry.PedCrossings.Single();
				double laneAngle = lane.GetGeometryWidth(), crossingAngle = crossing.GetCrossingLength();
				int undos = Undos;

				Click(150, 100);
				Holding(Keys.Shift, () => Call("OnCanvasMouseMove", Canvas, Mouse(MouseButtons.None, 150, 100, 120)));
				// One notch with Shift lowers the value by pi / 18.
				Assert.Equal(laneAngle - Math.PI / 18, lane.GetGeometryWidth(), 6);
				// The undo step arrives after the wheel call returns, so messages are pumped until
				// it does.
				WindowTest.Pump(() => Undos == undos + 1);

				Click(120, 230);
				Holding(Keys.Shift, () => Call("OnCanvasMouseMove", Canvas, Mouse(MouseButtons.None, 120, 230, -120)));
				// A negative notch turns the crossing; only a change is checked, not its
				// direction.
				Assert.NotEqual(crossingAngle, crossing.GetCrossingLength(), 6);
				WindowTest.Pump(() => Undos == undos + 2);
			});
		}

		[Fact]
		public void AddLaneAndCrossingAtTheCursorOrInTheMiddleAndDeleteWithTheKey()
		{
			WithView(() =>
			{
				var lanes = Root.JunctionGeometry.Lanes;
				using (var bitmap = new Bitmap(10, 10))
					Root.CreateDiagram(bitmap);
				Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Right, 100, 200));
				Menu("SelectionCountItem");
				// A right click at (100, 200) puts the new lane's start at the cursor, (10, 20).
				Assert.Equal(new PointD(10, 20), lanes.Last().GetStart());
				Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Right, 300, 250));
				Menu("layerBar");
				Assert.Equal(new PointD(30, 25), Root.JunctionGeometry.PedCrossings.Last().GetStudLine(1));

				((ToolStripItem)Field("deleteMenuItem")).PerformClick();
				// These items add in the middle of the 40 by 30 view, (20, 15).
				Assert.Equal(new PointD(20, 15), lanes.Last().GetStart());
				((ToolStripItem)Field("lockMenuItem")).PerformClick();
				Assert.Equal(new PointD(20, 15), Root.JunctionGeometry.PedCrossings.Last().GetStudLine(1));
				// The lane made at the start and the two added here.
				Assert.Equal(3, lanes.Count());

				// The Delete key removes the crossing that was just added, leaving the other one.
				Call("frmJunctionGeometry_KeyDown", form, new KeyEventArgs(Keys.Delete));
				Assert.Single(Root.JunctionGeometry.PedCrossings);
			});
		}

		[Fact]
		public void ContextMenusDuplicateAndDeleteLanesCrossingsTurnsAndTheirPoints()
		{
			WithView(() =>
			{
				var lanes = Root.JunctionGeometry.Lanes;
				Click(150, 100);
				int undos = Undos;
				Menu("pathBar");
				Menu("shapeBar");
				// Both copies are offset by 3, the lane's width, to either side of y 10.
				Assert.Equal(new[] { 10d, 7d, 13d }, lanes.Select(l => l.GetStart().Y));
				Menu("IfSelectedItem");
				Assert.DoesNotContain(lane, lanes);

				form.AddCrossingAt(new PointD(10, 18));
				Click(120, 230);
				Menu("edgeBar");
				Assert.Empty(Root.JunctionGeometry.PedCrossings);

				// A straight turn from (25, 7) to (33, 7): a point is added on it and taken out again.
				TurnPath turn = lanes.GetOrCreateTurnPath(lanes.First(), lanes.InsertLane(3, new PointD(33, 7), new PointD(39, 7), 3));
				// (287, 70) is (28.7, 7), on the straight turn.
				Click(287, 70);
				Menu("anchorState");
				PointD point = turn.GetTurnGeometry().GetPoint(1);
				// Within one unit of the click, as the point's exact place on the turn is left to
				// the view.
				Assert.True(PointD.AreClose(new PointD(28.7, 7), point, 1));
				Click(Pixel(point).X, Pixel(point).Y);
				Menu("edgeState");
				Assert.Equal(1, turn.GetTurnGeometry().GetLastIndex());
				Click(287, 70);
				Menu("frameBar");
				Assert.Empty(Root.JunctionGeometry.GetApproaches());

				Assert.Equal(undos + 8, Undos);
			});
		}

		[Fact]
		public void TheCalibrationLineAndTheOpacitySlidersShowOnThePlan()
		{
			WithView(() =>
			{
				ImageElement picture;
				using (var bitmap = new Bitmap(100, 50))
					picture = Root.CreateDiagram(bitmap);
				// The calibration line is drawn in orange; the menu item hides it, and the second
				// click shows it again.
				Assert.NotEqual(0, Count(Color.Orange));
				Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Right, 300, 250));
				Menu("backgroundLayoutImage");
				Assert.Equal(0, Count(Color.Orange));
				Menu("backgroundLayoutImage");

				var slider = (ToolStripHosts.TrackBarHost)Field("opacitySlider");
				// Slider values are ten-thousandths, so 5000 gives an opacity of 0.5; the handler
				// is called directly after Value is set.
				slider.Value = 5000;
				Call("OnOpacitySliderChanged", slider, EventArgs.Empty);
				Assert.Equal(0.5, picture.Opacity, 6);

				slider = (ToolStripHosts.TrackBarHost)Field("geometryOpacitySlider");
				slider.Value = 2500;
				Call("OnGeometryOpacityChanged", slider, EventArgs.Empty);
				Assert.Equal(0.25, Root.GeometryOpacity, 6);
			});
		}
	}
}
