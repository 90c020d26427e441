using System.Drawing;
using App.Drawing;
using App.JunctionLayout;
using App.Imaging;
using Geometry.Vectors;
using Geometry11;
using Geometry5;
using Host;
using JunctionLanes;
using kv;
using Geometry9;
using TrafficSignals;
using TrafficSignals.Conflicts;
using Xunit;

namespace Tests.Rendering
{
	[Collection("Data root")]
	public class JunctionPictureTests
	{
		[Fact]
		public void TheExampleJunctionIsDrawnOnItsLanesAndNowhereElse()
		{
			GraphicsSystem.ResetGraphicsSystem(GraphicsSystem.eVALTENOGraphicsDrawingMethod.GDI);
			AppSettingsStore.CreateDataRoot();
			ConflictAnalyzer analyzer = AppSettingsStore.DataRoot;
			JunctionLayoutBuilder.BuildJunction(analyzer);
			DoubleRectangle area = analyzer.GetGeometry();

			// At 1:1000 and 254 dpi a metre is ten pixels, and the page is as many millimetres as the area is metres.
			ImageBase image = JunctionRenderer.RenderJunction(GraphicsSystem.GetRenderer(), analyzer, new DoubleRectangle(0, 0, area.Width, area.Height),
				area, 0.001, new Vector2D(0, 0), false, 0, Color.Empty, false, 254);
			Bitmap bitmap = image.ToBitmap();

			// Each lane is filled beside its centre line, where its white arrow runs.
			foreach (SignalLane lane in (LaneCollection)((SignalController)analyzer.JunctionGeometry).Lanes)
			{
				PointD start = lane.GetGeometry().Start, end = lane.GetGeometry().End;
				double length = start.DistanceTo(end);
				var beside = new PointD((start.X + end.X) / 2 - 1.2 * (end.Y - start.Y) / length, (start.Y + end.Y) / 2 + 1.2 * (end.X - start.X) / length);
				Color pixel = bitmap.GetPixel((int)((beside.X - area.Left) * 10), (int)((beside.Y - area.GetTop()) * 10));
				Assert.NotEqual(Color.White.ToArgb(), pixel.ToArgb());
			}
			// The corners of the area hold nothing, and most of the picture stays white.
			Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(bitmap.Width - 1, 0).ToArgb());
			Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(0, bitmap.Height - 1).ToArgb());
			Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(bitmap.Width - 1, bitmap.Height - 1).ToArgb());
			int white = 0, watermark = 0;
			for (int x = 0; x < bitmap.Width; x += 2)
				for (int y = 0; y < bitmap.Height; y += 2)
				{
					Color pixel = bitmap.GetPixel(x, y);
					white += pixel.ToArgb() == Color.White.ToArgb() ? 1 : 0;
					// Unlicensed, the half-transparent dark label is tiled over the picture: grey 135 on white.
					watermark += pixel.R == pixel.G && pixel.G == pixel.B && pixel.R >= 133 && pixel.R <= 137 ? 1 : 0;
				}
			Assert.True(white > bitmap.Width * bitmap.Height / 4 * 2 / 3, "white " + white);
			Assert.True(watermark > 500, "watermark " + watermark);
		}
	}
}
