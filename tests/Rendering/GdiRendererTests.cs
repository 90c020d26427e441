using System;
using System.Drawing;
using App.Imaging;
using Drawing.Transforms;
using Drawing.Transforms.Scaling;
using GdiRendering;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry11;
using Geometry5;
using Rendering3;
using Xunit;

namespace Tests.Rendering
{
	public class GdiRendererTests
	{
		private static TransformStack Scaled(double factor)
		{
			var stack = new TransformStack();
			stack.Append(new ScaleOperation(new Vector2D(factor, factor)));
			return stack;
		}

		[Fact]
		public void AnOffscreenImageIsDrawnThroughTheBoundTransform()
		{
			using (var renderer = new GdiRenderer())
			{
				int id = renderer.AddImage(new DoubleSize(100, 100));
				renderer.ClearImage(id, Color.White);
				renderer.BindHost(Scaled(10));
				renderer.FillRectangleColour(new DoubleRectangle(1, 1, 3, 3), Color.Red);
				renderer.DrawLine3(new PointD(5, 0), new PointD(5, 10), renderer.ToPen(Color.Blue, 0.4f));
				renderer.ResetTransform();

				using (ImageBase image = renderer.GetImageHandle(id))
				{
					renderer.ReleaseImage(id);
					Bitmap bitmap = image.ToBitmap();
					Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 20).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(50, 80).ToArgb());
					Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(80, 80).ToArgb());
				}
			}
		}

		[Fact]
		public void ClosingAnImageGivesTheWindowFrameBackItsTransform()
		{
			using (var window = new Bitmap(50, 50))
			using (Graphics graphics = Graphics.FromImage(window))
			using (var renderer = new GdiRenderer())
			{
				renderer.BeginDrawDevice(graphics, new Rectangle(0, 0, 50, 50), Color.White);
				renderer.BindHost(Scaled(10));
				int id = renderer.AddImage(new DoubleSize(10, 10));
				renderer.ClearImage(id, Color.Black);
				renderer.ResetTransform();
				renderer.RebindHost(new TransformStack());
				renderer.FillRectangleColour(new DoubleRectangle(2, 2, 3, 3), Color.Red);
				renderer.EndDrawDevice();

				Assert.Equal(Color.Red.ToArgb(), window.GetPixel(25, 25).ToArgb());
				Assert.Equal(Color.White.ToArgb(), window.GetPixel(5, 5).ToArgb());
			}
		}

		[Fact]
		public void ImagesAreOpenedAndClosedInPairs()
		{
			using (var renderer = new GdiRenderer())
			{
				Assert.Throws<InvalidOperationException>(() => renderer.ResetTransform());
				int id = renderer.AddImage(new DoubleSize(10, 10));
				renderer.ClearImage(id, Color.White);
				Assert.Throws<InvalidOperationException>(() => renderer.ClearImage(id, Color.White));
			}
		}

		[Fact]
		public void AnImageIsLaidOverAnotherWithItsOpacity()
		{
			using (var renderer = new GdiRenderer())
			using (ImageBase black = renderer.CreateImage(new Size(10, 10)))
			{
				using (Graphics graphics = Graphics.FromImage(black.ToBitmap()))
					graphics.Clear(Color.Black);
				int id = renderer.AddImage(new DoubleSize(10, 10));
				renderer.ClearImage(id, Color.White);
				var frame = new DoubleRectangle(0, 0, 10, 10);
				renderer.DrawImage(black, in frame, in frame, 0.5);
				renderer.ResetTransform();

				Color mixed = renderer.GetImageHandle(id).ToBitmap().GetPixel(5, 5);
				Assert.InRange(mixed.R, 100, 155);
			}
		}

		[Fact]
		public void RotatedTextIsDrawnAroundItsAnchor()
		{
			using (var renderer = new GdiRenderer())
			{
				int id = renderer.AddImage(new DoubleSize(200, 200));
				renderer.ClearImage(id, Color.White);
				renderer.DrawTextRotated("WWWW", renderer.ToFont("Sans", 20f, Typography.FontFormat.TextFlags.Bold), new PointD(100, 100),
					renderer.ToBrush(Color.Black), Math.PI / 2);
				renderer.ResetTransform();

				Bitmap bitmap = renderer.GetImageHandle(id).ToBitmap();
				Func<int, int, bool> inked = (x, y) => bitmap.GetPixel(x, y).R < 128;
				bool upright = false, across = false;
				for (int i = 60; i < 140; i++)
				{
					upright |= inked(100, i) && Math.Abs(i - 100) > 25;
					across |= inked(i, 100) && Math.Abs(i - 100) > 25;
				}
				Assert.True(upright);
				Assert.False(across);
			}
		}
	}
}
