using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Input.Selection;
using App.JunctionGeometry;
using Geometry5;
using Host;
using kv;
using TrafficSignals;
using Xunit;

namespace Tests.Editor
{
	/// <summary>
	/// The plan view driven through its own handlers: a lane from (5, 10) to (25, 10), 3 wide,
	/// drawn at 10 pixels a unit, so its middle is at pixel (150, 100).
	/// </summary>
	public class GeometryWindowTests
	{
		private JunctionGeometryForm form;
		private SignalLane lane;

		/// <summary>
		/// Runs a test body on a shown view; the view is made and closed on the test's own thread,
		/// as Windows Forms needs.
		/// </summary>
		private void WithView(Action body)
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			AppSettingsStore.CreateDataRoot();
			AppSettingsStore.CreateViewSettings();
			lane = AppSettingsStore.DataRoot.JunctionGeometry.Lanes.InsertLane(1, new PointD(5, 10), new PointD(25, 10), 3);
			using (form = new JunctionGeometryForm())
			{
				Call("ApplyToolbarLayout", form, EventArgs.Empty);
				Canvas.Size = new Size(400, 300);
				body();
			}
		}

		private Control Canvas => (Control)Field("canvasControl");

		private object Field(string name) => typeof(JunctionGeometryForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

		private object Call(string name, params object[] args) =>
			typeof(JunctionGeometryForm).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
				.First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);

		private static MouseEventArgs Mouse(MouseButtons button, int x, int y, int delta = 0) => new MouseEventArgs(button, 1, x, y, delta);

		private int Undos => AppSettingsStore.GetViewSettings().GetCheckpointCount();

		[Fact]
		public void PaintDrawsTheLanesOverTheWhiteGround()
		{
			WithView(() =>
			{
				using (var bitmap = new Bitmap(400, 300))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
						Call("OnCanvasPaint", Canvas, new PaintEventArgs(g, new Rectangle(0, 0, 400, 300)));

					Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(150, 100).ToArgb());
					Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(150, 250).ToArgb());
				}
			});
		}

		[Fact]
		public void ZoomFitAndWheelKeepTheirPoints()
		{
			WithView(() =>
			{
				form.ZoomIn();
				Assert.Equal(400 / 11.0, form.GetCanvasBounds().Width, 6);

				form.FitLayerToScreen();
				Assert.Equal(15.0, form.GetCanvasBounds().GetCenter().X, 6);

				PointD before = (PointD)Call("PointToCalibrationSpace", new Point(100, 50));
				Call("OnCanvasMouseMove", Canvas, Mouse(MouseButtons.None, 100, 50, 120));
				Assert.True(PointD.AreClose(before, (PointD)Call("PointToCalibrationSpace", new Point(100, 50)), 1e-6));
			});
		}

		[Fact]
		public void DraggingEmptySpacePansTheView()
		{
			WithView(() =>
			{
				Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Left, 300, 250));
				Call("HandleMouseMove", Canvas, Mouse(MouseButtons.Left, 320, 240));
				Call("OnCanvasMouseDown", Canvas, Mouse(MouseButtons.Left, 320, 240));

				Assert.Equal(new PointD(-2, 1), form.GetCanvasBounds().GetTopLeft());
			});
		}

		[Fact]
		public void ClickSelectsTheLaneAndHoverNamesIt()
		{
			WithView(() =>
			{
				Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Left, 150, 100));
				Call("OnCanvasMouseDown", Canvas, Mouse(MouseButtons.Left, 150, 100));
				Assert.True(AppSettingsStore.DataRoot.SelectedItems.IsSingleOf<SelectionGesture>());

				Call("HandleMouseMove", Canvas, Mouse(MouseButtons.None, 150, 101));
				Assert.Equal(Resources3.ResourceStrings.LaneStartDirectionTooltipText, ((ToolStripItem)Field("labelTarget")).Text);
				Call("HandleMouseMove", Canvas, Mouse(MouseButtons.None, 300, 250));
				Assert.Equal("", ((ToolStripItem)Field("labelTarget")).Text);
			});
		}

		[Fact]
		public void DraggingALaneMovesItWithOneUndoStep()
		{
			WithView(() =>
			{
				int undos = Undos;
				Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Left, 150, 100));
				Call("HandleMouseMove", Canvas, Mouse(MouseButtons.Left, 170, 120));
				Call("OnCanvasMouseDown", Canvas, Mouse(MouseButtons.Left, 170, 120));

				Assert.Equal(new PointD(7, 12), lane.GetStart());
				Assert.Equal(undos + 1, Undos);
			});
		}

		[Fact]
		public void AddLaneAtTheCursorAndDeleteIt()
		{
			WithView(() =>
			{
				var lanes = AppSettingsStore.DataRoot.JunctionGeometry.Lanes;
				Call("HandleMouseDown", Canvas, Mouse(MouseButtons.Left, 100, 200));
				Call("OnCanvasMouseDown", Canvas, Mouse(MouseButtons.Left, 100, 200));
				Call("OnAddLaneRequested", form, EventArgs.Empty);
				Assert.Equal(2, lanes.Count());
				Assert.Equal(new PointD(10, 20), lanes.Last().GetStart());

				Call("frmJunctionGeometry_KeyDown", form, new KeyEventArgs(Keys.Delete));
				Assert.Single(lanes);
			});
		}

		[Fact]
		public void GeometryOpacityAndViewLayoutAreKept()
		{
			WithView(() =>
			{
				var slider = (ToolStripHosts.TrackBarHost)Field("geometryOpacitySlider");
				slider.Value = 2500;
				Call("OnGeometryOpacityChanged", slider, EventArgs.Empty);
				Assert.Equal(0.25, AppSettingsStore.DataRoot.GeometryOpacity, 6);

				form.ZoomIn();
				XElement saved = form.GetFormSettingsAsXML();
				var bounds = form.GetCanvasBounds();
				form.FitLayerToScreen();
				form.SetFormSettingsFromXML(saved);
				Assert.Equal(bounds, form.GetCanvasBounds());
			});
		}
	}
}
