/*
 * Holds a bitmap placed in model space with its scale, rotation, translation and opacity, plus a
 * JPEG copy of its pixels as Base64. Constructing with a bitmap shrinks it to at most four million
 * pixels, encodes it, and asks the renderer to create the drawable image. Geometry, bounds, hit
 * testing and outline drawing all go through a transform stack that is built on first use and
 * dropped whenever scale, rotation or translation changes. ClearSource, which Dispose also calls,
 * releases the image and restores the default placement.
 */
using App.Editor.SelectionTools;
using App.Imaging;
using Collections;
using Drawing.Transforms;
using Drawing.Transforms.Rotation;
using Drawing.Transforms.Scaling;
using Drawing.Transforms.Translation;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry11;
using Geometry4;
using Geometry5;
using Geometry6;
using Graph;
using Pens2;
using Rendering3;
using SegmentEditing;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace App.Drawing2
{
	public class ImageElement : IDisposable, IGraphNode
	{
		private double zoom;

		private double rotation;

		private PointD translation;

		private double opacity;

		private readonly object calibration;

		/// <summary>
		/// Cached TransformStack; null means GetTransformGroup rebuilds it on the next call.
		/// </summary>
		private object shapeRegion;

		private object image;

		private object imageBase64;

		/// <summary>
		/// Model units (metres) per image pixel at a scale of 1.
		/// </summary>
		private static readonly double ImageSizeConversionFactor = 0.1;

		private ImageElement()
		{
			zoom = 1.0;
			rotation = 0.0;
			opacity = 0.7;
			calibration = new SegmentEditor(this);
		}

		public ImageElement(Bitmap image, RendererBase imageRenderer)
			: this()
		{
			if (image != null)
			{
				LoadImage(image, imageRenderer);
			}
		}

		public void SetSource(ImageBase source)
		{
			// The Base64 string is regenerated only when there is no live image; otherwise the
			// earlier string is kept. The previous image is then disposed, and this element takes
			// over source.
			if (image == null || ((ImageBase)image).IsDisposed())
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					((Image)source.ToBitmap()).Save((Stream)memoryStream, ImageFormat.Jpeg);
					imageBase64 = Convert.ToBase64String(memoryStream.ToArray());
				}
			}
			if (image != null)
			{
				((ImageBase)image).Dispose();
			}
			image = source;
		}

		public bool HasContent()
		{
			if (image != null)
			{
				return !((ImageBase)image).Size.IsEmpty;
			}
			return false;
		}

		public SizeF ReadSourceSize()
		{
			return (image == null) ? Size.Empty : ((SizeF)((ImageBase)image).Size);
		}

		/// <summary>
		/// Exposes the model-units-per-pixel factor that is used in the transform.
		/// </summary>
		public static double GetReferenceLength()
		{
			return ImageSizeConversionFactor;
		}

		public INodeContainer<IGraphNode> GetChildren()
		{
			return new SelectionTool(this);
		}

		public bool HasSource()
		{
			return image != null;
		}

		public ImageBase GetSource()
		{
			return (ImageBase)image;
		}

		public string GetBase64()
		{
			return (string)imageBase64;
		}

		private void LoadImage(Bitmap loadedImage, RendererBase imageRenderer)
		{
			int width = loadedImage.Width;
			int height = loadedImage.Height;
			int num = width * height;
			Bitmap bitmap;
			// Larger images are scaled evenly to about four million pixels: 4000×2000 gives a
			// factor of sqrt(0.5) ≈ 0.7071, so the result is 2828×1414 = 3,998,792 pixels with the
			// aspect ratio kept.
			if (num > 4000000)
			{
				double num3 = Math.Sqrt(Convert.ToDouble(4000000) / num);
				int num4 = (int)Math.Floor(width * num3);
				int num5 = (int)Math.Floor(height * num3);
				bitmap = new Bitmap(num4, num5);
				Graphics.FromImage((Image)bitmap).DrawImage((Image)loadedImage, new Rectangle(0, 0, num4, num5));
			}
			else
			{
				// Small images are copied at full size in their original pixel format.
				bitmap = (Bitmap)loadedImage.Clone(new RectangleF(0f, 0f, (float)width, (float)height), loadedImage.PixelFormat);
			}
			using (MemoryStream memoryStream = new MemoryStream())
			{
				bitmap.Save((Stream)memoryStream, ImageFormat.Jpeg);
				imageBase64 = Convert.ToBase64String(memoryStream.ToArray());
			}
			// A new image leaves the calibrator marked as not calibrated.
			image = imageRenderer.CreateImage(bitmap, default(Color?));
			((SegmentEditor)calibration).CalibrationPerformed = false;
		}

		public double Scale
		{
			get
			{
				return zoom;
			}
			set
			{
				zoom = value;
				shapeRegion = null;
			}
		}

		public double Rotation
		{
			get
			{
				return rotation;
			}
			set
			{
				// The angle is normalized with AngleMath.WrapToPi before it is stored.
				rotation = AngleMath.WrapToPi(value);
				shapeRegion = null;
			}
		}

		public PointD GetTranslation()
		{
			return translation;
		}

		public void SetTranslation(PointD value)
		{
			translation = value;
			shapeRegion = null;
		}

		public double TranslationX
		{
			get
			{
				return translation.X;
			}
			set
			{
				shapeRegion = null;
				translation = new PointD(value, translation.Y);
			}
		}

		public double TranslationY
		{
			get
			{
				return translation.Y;
			}
			set
			{
				shapeRegion = null;
				translation = new PointD(translation.X, value);
			}
		}

		public double Opacity
		{
			get
			{
				return opacity;
			}
			set
			{
				opacity = value;
				// Clamps to [0, 1]: 1.3 becomes 1.0, −0.2 becomes 0.0, and 0.5 is kept.
				if (!(opacity > 1.0))
				{
					if (!(opacity < 0.0))
					{
						return;
					}
					opacity = 0.0;
				}
				else
				{
					opacity = 1.0;
				}
			}
		}

		public DoubleRectangle GetBounds()
		{
			return GetGeometry().Bounds();
		}

		public Polygon GetGeometry()
		{
			TransformStack transform = GetTransformGroup();
			// Requires a loaded image. Its pixel rectangle, starting at the origin, is mapped
			// through the transform into a polygon.
			SizeF imageSize = ((ImageBase)image).Size;
			PointD location = new PointD(0.0, 0.0);
			DoubleSize size = (DoubleSize)imageSize;
			DoubleRectangle rectangle = new DoubleRectangle(in location, in size);
			return transform.TransformRectangleToPolygon(in rectangle);
		}

		public SegmentEditor GetCalibrator()
		{
			return (SegmentEditor)calibration;
		}

		public TransformStack GetTransformGroup()
		{
			TransformStack val = (TransformStack)shapeRegion;
			if (val == null)
			{
				val = CalculateTransformationMatrix();
				shapeRegion = val;
			}
			return val;
		}

		public void DrawOutline(RendererBase g, Color color)
		{
			Polygon rectangle = GetGeometry();
			g.DrawPolygon(rectangle, g.ToPen(in color, 0.25f, PenBase.DashStyle2.Solid));
			RendererBase obj = g;
			Polygon obj2 = rectangle;
			RendererBase obj3 = g;
			// The outline is filled with the same colour at alpha 35 of 255 under the 0.25-wide
			// stroke.
			Color color2 = Color.FromArgb(35, color);
			obj.FillPolygon(obj2, obj3.ToBrush(in color2));
		}

		public SelectionTool HitTest(in PointD mousePoint)
		{
			// Returns null for points outside the transformed image polygon.
			if (!GetGeometry().Contains(in mousePoint))
			{
				return null;
			}
			return new SelectionTool(this, in mousePoint);
		}

		public void Dispose()
		{
			ClearSource();
		}

		public void ClearSource()
		{
			if (image != null)
			{
				((ImageBase)image).Dispose();
			}
			image = null;
			// Resets placement to the constructor defaults. imageBase64 is left as it was.
			zoom = 1.0;
			rotation = 0.0;
			translation = default(PointD);
			opacity = 0.7;
		}

		/// <summary>
		/// The steps are appended in this order: move the image centre to the origin, scale by
		/// 0.1×zoom, and shift by the scaled half-size so the top-left corner sits at the origin.
		/// Then the translation is added, and the image is rotated about the translation point,
		/// which is its top-left corner. Example: a 200×100 image at zoom 2 spans (0,0) to (40,20)
		/// before the translation.
		/// </summary>
		private TransformStack CalculateTransformationMatrix()
		{
			TransformStack val = new TransformStack();
			PointF val2 = new PointF(0.5f * ((ImageBase)image).Size.Width, 0.5f * ((ImageBase)image).Size.Height);
			Vector2D val3 = new Vector2D((double)(0f - val2.X), (double)(0f - val2.Y));
			val.Append(new TranslationOperation(in val3));
			val3 = new Vector2D(ImageSizeConversionFactor * zoom, ImageSizeConversionFactor * zoom);
			val.Append(new ScaleOperation(in val3));
			val3 = new Vector2D(ImageSizeConversionFactor * zoom * val2.X, ImageSizeConversionFactor * zoom * val2.Y);
			val.Append(new TranslationOperation(in val3));
			val3 = new Vector2D(translation.X, translation.Y);
			val.Append(new TranslationOperation(in val3));
			val.Append(new RotationOperation(rotation, new PointD(translation.X, translation.Y)));
			return val;
		}
	}
}
