/*
 * Tests of the GDI renderer. Each drawing test adds a target image with AddImage and clears it
 * with ClearImage, draws into it, then calls ResetTransform before reading its pixels back through
 * GetImageHandle. The tests cover the order those calls must come in, blending by opacity, filling
 * between two outlines, and rotated text.
 */
using System;
using System.Drawing;
using App.Imaging;
using GdiRendering;
using Geometry.Sizes;
using Geometry11;
using Geometry5;
using Rendering3;
using Xunit;

namespace Tests.Rendering
{
	public class GdiRendererTests
	{
		[Fact]
		public void ImagesAreOpenedAndClosedInPairs()
		{
			using (var renderer = new GdiRenderer())
			{
				// ResetTransform with no image begun throws, and so does a second ClearImage on
				// the same image before ResetTransform.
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
				// Black laid at opacity 0.5 over white gives about 127 in each channel, so red is
				// checked within 100 to 155.
				renderer.DrawImage(black, in frame, in frame, 0.5);
				renderer.ResetTransform();

				Color mixed = renderer.GetImageHandle(id).ToBitmap().GetPixel(5, 5);
				Assert.InRange(mixed.R, 100, 155);
			}
		}

		[Fact]
		public void TheBandBetweenTwoOutlinesIsFilledAndTheInnerAreaLeftOpen()
		{
			using (var renderer = new GdiRenderer())
			{
				int id = renderer.AddImage(new DoubleSize(40, 40));
				renderer.ClearImage(id, Color.White);
				// The outer square spans 0 to 40 and the inner 10 to 30. Pixel (5,5) lies in the
				// band and is dark; (20,20) lies in the inner area and stays white.
				renderer.FillBetween(new[] { new PointD(0, 0), new PointD(40, 0), new PointD(40, 40), new PointD(0, 40) },
					new[] { new PointD(10, 10), new PointD(30, 10), new PointD(30, 30), new PointD(10, 30) }, renderer.ToBrush(Color.Black));
				renderer.ResetTransform();

				Bitmap bitmap = renderer.GetImageHandle(id).ToBitmap();
				Assert.True(bitmap.GetPixel(5, 5).R < 128);
				Assert.True(bitmap.GetPixel(20, 20).R > 128);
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
				// Turned by a quarter turn about (100,100), the text runs up and down. Ink more
				// than 25 pixels from the anchor is looked for along x=100 and must not appear
				// along y=100.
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
