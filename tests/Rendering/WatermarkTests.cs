using System.Drawing;
using Drawing.Transforms;
using Drawing.Transforms.Scaling;
using GdiRendering;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry11;
using Layout;
using Xunit;

namespace Tests.Rendering
{
	public class WatermarkTests
	{
		[Fact]
		public void TheWatermarkIsTiledInABrickPattern()
		{
			using (var renderer = new GdiRenderer())
			{
				int id = renderer.AddImage(new DoubleSize(400, 400));
				renderer.ClearImage(id, Color.White);
				var scale = new TransformStack();
				// Each unit is drawn as 4 pixels, so Inked multiplies by 4.
				scale.Append(new ScaleOperation(new Vector2D(4, 4)));
				renderer.BindHost(scale);
				GridPainter.DrawLabels(renderer, new DoubleRectangle(0, 0, 100, 100));
				renderer.ResetTransform();
				Bitmap bitmap = renderer.GetImageHandle(id).ToBitmap();

				// Rows are 35 units apart; every second row is shifted by half the 70-unit column step.
				Assert.True(Inked(bitmap, 0, 0));
				Assert.True(Inked(bitmap, 70, 0));
				Assert.True(Inked(bitmap, 35, 35));
				Assert.True(Inked(bitmap, 70, 70));
				// Rows 35 units apart; the second row is shifted by 35, so its marks are at 35 and
				// 105, and (70,35) stays blank.
				Assert.False(Inked(bitmap, 70, 35));
				Assert.False(Inked(bitmap, 35, 70));
			}
		}

		private static bool Inked(Bitmap bitmap, int x, int y)
		{
			// Searches 6 pixels either side and 3 pixels up and down (1.5 and 0.75 units), clipped
			// to the bitmap; a red value under 200 counts as ink.
			for (int px = 4 * x - 6; px <= 4 * x + 6; px++)
				for (int py = 4 * y - 3; py <= 4 * y + 3; py++)
					if (px >= 0 && py >= 0 && px < bitmap.Width && py < bitmap.Height && bitmap.GetPixel(px, py).R < 200)
						return true;
			return false;
		}
	}
}
