/*
 * Prints a junction layout as a single page: a ruled frame with a title block, and a rendered
 * picture of the junction at a fixed scale. The constructor copies scale, orientation, paper,
 * offset, margin and title-block settings into fields, which the public accessors can change
 * before printing. OnPrintPage converts the page to millimetres, draws the frame and title block,
 * clips to the drawing area, and, if auto-centring is on, recomputes the print offset. It then
 * renders the layout to a 300 dpi bitmap and draws it at its true millimetre size. On any failure
 * it logs the error, cancels the job and prints an error message across a blank page.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using App.Drawing;
using App.Geometry.Extensions;
using App.Imaging;
using App.Layouts;
using App.Logging.Engine;
using App.Printing;
using App.Rendering;
using Bootstrap;
using Geometry.Sizes;
using Geometry.Vectors;
using Geometry11;
using Geometry5;
using Geometry9;
using Host;
using kv;
using ProjectInfo;
using Junction.Drawing;
using Resources3;
using TrafficSignals.Conflicts;

namespace Printing
{
	internal partial class JunctionPrintDocument : PrintDocument
	{
		private readonly ConflictAnalyzer layout;

		private int printScaleDenominator;

		private Vector2D printOffset;

		private Font labelFont;

		private double lineWidth;

		private double marginWidth;

		private double titleBlockWidth;

		private bool autoCentre;

		private bool includeBackgroundInCentring;

		/// <summary>
		/// Resource strings are initialised once, before any instance reads them for the label font
		/// or log messages.
		/// </summary>
		static JunctionPrintDocument()
		{
			ResourceStrings.Initialise();
		}

		public JunctionPrintDocument(ConflictAnalyzer layout, PrintLayoutSettings settings)
		{
			InitGuard.EnsureInitialized();
			this.lineWidth = 0.5;
			this.layout = layout;
			// Margins are handled in OnPrintPage through marginWidth rather than by the print
			// framework.
			base.OriginAtMargins = false;
			this.printScaleDenominator = settings.PrintScaleDenominator;
			base.DefaultPageSettings.Landscape = settings.PaperOrientationIsLandscape;
			// When the printer offers no paper of the requested kind, the default paper size is
			// kept.
			PaperSize paperSize = this.FindPaperSize(settings.PaperKind);
			if (paperSize != null)
			{
				base.DefaultPageSettings.PaperSize = paperSize;
			}
			this.labelFont = new Font(ResourceStrings.GetString(65538), 4f, FontStyle.Regular);
			this.autoCentre = settings.AutoCentreJunctionLayout;
			this.includeBackgroundInCentring = settings.IncludeBackgroundInAutoJunctionCentring;
			this.printOffset = new Vector2D(settings.XPrintOffset, settings.YPrintOffset);
			this.marginWidth = settings.MarginWidth;
			this.titleBlockWidth = settings.TitleBlockWidth;
		}

		public ConflictAnalyzer GetLayout()
		{
			return this.layout;
		}

		public PaperSize GetPaperSize()
		{
			return base.DefaultPageSettings.PaperSize;
		}

		public bool IsAutoCentred()
		{
			return this.autoCentre;
		}

		public void SetAutoCentred(bool value)
		{
			this.autoCentre = value;
		}

		public bool IncludeBackgroundInAutoJunctionCentring
		{
			get
			{
				return this.includeBackgroundInCentring;
			}
			set
			{
				this.includeBackgroundInCentring = value;
			}
		}

		public double MarginWidth
		{
			get
			{
				return this.marginWidth;
			}
			set
			{
				this.marginWidth = value;
			}
		}

		public double TitleBlockWidth
		{
			get
			{
				return this.titleBlockWidth;
			}
			set
			{
				this.titleBlockWidth = value;
			}
		}

		public int PrintScaleDenominator
		{
			get
			{
				return this.printScaleDenominator;
			}
			set
			{
				this.printScaleDenominator = value;
			}
		}

		public void SetPrintOffset(double X, double Y)
		{
			this.printOffset = new Vector2D(X, Y);
		}

		public Vector2D GetPrintOffset()
		{
			return this.printOffset;
		}

		private PaperSize FindPaperSize(PaperKind paperKind)
		{
			// Returns the first paper of the requested kind in the printer's list, or null if
			// there is none.
			foreach (PaperSize paperSize in base.PrinterSettings.PaperSizes)
			{
				if (paperSize.Kind == paperKind)
				{
					return paperSize;
				}
			}
			return null;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			// Both the renderer and the pixel-to-millimetre conversion below use this value, so
			// they must stay equal.
			int dotsPerInch = 300;
			try
			{
				Graphics graphics = e.Graphics;
				// PageBounds is in hundredths of an inch; for example, 850 x 1100 becomes 215.9 x
				// 279.4 mm.
				DoubleRectangle page = this.ToMillimetres((DoubleRectangle)e.PageBounds);
				DoubleRectangle border = page.Inflate(-this.marginWidth, -this.marginWidth, -this.marginWidth, -this.marginWidth);
				// titleBlockWidth is a percentage of the border width; for example, 20 on a 195.9
				// mm border gives 39.18 mm.
				double titleBlock = this.titleBlockWidth * border.Width / 100.0;
				graphics.Transform = this.CreateMillimetreTransform();
				this.DrawFrame(graphics, border, titleBlock, (float)this.lineWidth);
				// The 2 mm gap on every side plus the title-block width on one side keep the
				// drawing off the frame and out of the title block column.
				DoubleRectangle drawingArea = border.Inflate(-2.0, -2.0, -(2.0 + titleBlock), -2.0);
				// The clip is set while only the millimetre scale is in force, so it is fixed in
				// page millimetres, and the following translation does not move it.
				graphics.Clip = new Region((RectangleF)drawingArea);
				// MultiplyTransform prepends by default, so this translation is applied in
				// millimetres before the scale to hundredths of an inch.
				graphics.MultiplyTransform(this.CreateTranslation(drawingArea.GetTopLeft()));
				PointD origin = new PointD(0.0, 0.0);
				DoubleSize areaSize = drawingArea.GetSize();
				DoubleRectangle viewArea = new DoubleRectangle(origin, areaSize);
				DoubleRectangle contentBounds;
				if (this.includeBackgroundInCentring)
				{
					contentBounds = this.layout.GetGeometry();
				}
				else
				{
					contentBounds = ((SignalController)this.layout.JunctionGeometry).CreateSignalPlan();
				}
				if (this.autoCentre)
				{
					// This overwrites the stored offset, so GetPrintOffset afterwards returns the
					// computed centring offset.
					this.printOffset = this.GetCentringOffset(viewArea, contentBounds);
				}
				double worldScale = 1.0 / this.printScaleDenominator;
				Bitmap bitmap = ((ImageBase)JunctionRenderer.RenderJunction(GraphicsSystem.GetRenderer(), this.layout, viewArea, contentBounds, worldScale, this.printOffset, ((JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings()).ShowJunctionGeometryViewGrid, 10.0, Color.LightGray, ((JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings()).ShowBackgroundLayoutImageCalibrationLine, dotsPerInch)).ToBitmap();
				using (bitmap)
				{
					// Pixels become millimetres at 300 dpi; for example, a 2400 pixel width gives
					// 25.4 * 2400 / 300 = 203.2 mm.
					DoubleSize imageSize = new DoubleSize(25.4 * bitmap.Width / dotsPerInch, 25.4 * bitmap.Height / dotsPerInch);
					graphics.DrawImage(bitmap, 0f, 0f, (float)imageSize.Width, (float)imageSize.Height);
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ResourceStrings.GetString(70878) + ex.Message, LayoutOptions.GetGridLayout(), Logger.LogLevel.Error, ResourceStrings.GetString(71016), ResourceStrings.GetString(71188), 159);
				e.Cancel = true;
				using (Font font = new Font(FontFamily.GenericSansSerif, 64f))
				{
					// Clip and transform are cleared so the message is laid out in raw page units
					// across the whole page.
					e.Graphics.ResetClip();
					e.Graphics.ResetTransform();
					e.Graphics.Clear(Color.White);
					PointF centre = RectangleExtensions.CenterOf(e.PageBounds);
					StringFormat stringFormat = new StringFormat();
					stringFormat.Alignment = StringAlignment.Center;
					stringFormat.LineAlignment = StringAlignment.Center;
					e.Graphics.DrawString(ResourceStrings.GetString(71214), font, Brushes.Black, centre, stringFormat);
				}
			}
		}

		protected override void OnEndPrint(PrintEventArgs e)
		{
			base.OnEndPrint(e);
		}

		private DoubleRectangle ToMillimetres(DoubleRectangle R)
		{
			// 0.254 mm per hundredth of an inch (25.4 mm / 100).
			double factor = 0.2539999918720003;
			return new DoubleRectangle(factor * R.Left, factor * R.GetTop(), factor * R.Right, factor * R.GetBottom());
		}

		private DoubleSize ToMillimetres(DoubleSize S)
		{
			double factor = 0.2539999918720003;
			return new DoubleSize(factor * S.Width, factor * S.Height);
		}

		private double ToMillimetres(double Value)
		{
			return 0.2539999918720003 * Value;
		}

		private double ToHundredthsOfInch(double Value)
		{
			// 100 / 25.4 hundredths of an inch per millimetre, the inverse of ToMillimetres.
			return 3.9370079999999996 * Value;
		}

		/// <summary>
		/// Each edge is multiplied by 1000·W; for example, W = 0.002 gives a factor of 2.
		/// </summary>
		private DoubleRectangle ScaleRectangle(DoubleRectangle R, double W)
		{
			double factor = 1000.0 * W;
			return new DoubleRectangle(factor * R.Left, factor * R.GetTop(), factor * R.Right, factor * R.GetBottom());
		}

		private Matrix CreateMillimetreTransform()
		{
			Matrix matrix = new Matrix();
			// Maps millimetre coordinates onto the page's hundredths of an inch.
			matrix.Scale(3.937008f, 3.937008f, MatrixOrder.Append);
			return matrix;
		}

		private Matrix CreateTranslation(PointD P)
		{
			Matrix matrix = new Matrix();
			matrix.Translate((float)P.X, (float)P.Y, MatrixOrder.Append);
			return matrix;
		}

		private Matrix CreateWorldTransform(double XW, DoubleRectangle R)
		{
			Matrix matrix = new Matrix();
			// The content's top-left corner moves to the origin, is scaled by 1000·XW, and then
			// shifts by the print offset.
			matrix.Translate((float)(-R.Left), (float)(-R.GetTop()));
			matrix.Scale((float)(XW * 1000.0), (float)(XW * 1000.0), MatrixOrder.Append);
			matrix.Translate((float)this.printOffset.GetX(), (float)this.printOffset.GetY(), MatrixOrder.Append);
			return matrix;
		}

		/// <summary>
		/// Draws the border and, along its right side, the title block: rows for the project's
		/// name, location and designer and the print scale, each under a ruled line, from the
		/// foot of the frame upwards.
		/// </summary>
		private void DrawFrame(Graphics G, DoubleRectangle Border, double TitleBlock, float LineWidth)
		{
			// Left edge of the title block column, which sits flush against the border's right
			// side.
			double left = Border.Right - TitleBlock;
			using (Pen pen = new Pen(Color.Black, LineWidth))
			{
				G.DrawRectangle(pen, (float)Border.Left, (float)Border.GetTop(), (float)Border.Width, (float)Border.Height);
				G.DrawLine(pen, (float)left, (float)Border.GetTop(), (float)left, (float)Border.GetBottom());
			}
			ProjectSettings project = (ProjectSettings)this.layout.GetSignalPlan();
			// The last row shows the scale, for example "1:500".
			string[] rows = { project.ProjectName, project.Location, project.UserName, "1:" + this.printScaleDenominator };
			double rowHeight = 8.0;
			// The rows are stacked so that the last one ends on the border's bottom edge; four
			// rows of 8 mm start 32 mm above it.
			double top = Border.GetBottom() - rows.Length * rowHeight;
			for (int i = 0; i < rows.Length; i++)
			{
				this.DrawLabelledLine(G, new DoubleRectangle(left, top + i * rowHeight, Border.Right, top + (i + 1) * rowHeight), rows[i], LineWidth);
			}
		}

		/// <summary>
		/// The print offset, in millimetres, that puts the content's centre on the view's centre
		/// at the print scale, the way CreateWorldTransform places the content.
		/// </summary>
		private Vector2D GetCentringOffset(DoubleRectangle View, DoubleRectangle Content)
		{
			// For example, a denominator of 500 gives a scale of 2: a 150 x 200 view with 50 x 80
			// content scaled to 100 x 160 gives an offset of (25, 20).
			double scale = 1000.0 / this.printScaleDenominator;
			return new Vector2D(View.Left + (View.Width - Content.Width * scale) / 2.0, View.GetTop() + (View.Height - Content.Height * scale) / 2.0);
		}

		private void DrawLabelledLine(Graphics G, DoubleRectangle R, string LabelText, float LineWidth)
		{
			Pen pen = new Pen(Color.Black, LineWidth);
			// The rule along the row's top is drawn even when there is no label.
			G.DrawLine(pen, (PointF)R.GetTopLeft(), (PointF)R.GetTopRight());
			if (LabelText == null)
			{
				return;
			}
			// The label is centred on the row's middle and not wrapped, so long text can spill
			// past the row's edges.
			StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap)
			{
				Alignment = StringAlignment.Center
			};
			stringFormat.LineAlignment = StringAlignment.Center;
			G.DrawString(LabelText, this.labelFont, Brushes.Black, (PointF)R.GetCenter(), stringFormat);
		}
	}
}
