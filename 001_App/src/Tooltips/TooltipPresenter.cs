/*
 * Shows a tooltip drawn through a shared renderer, switching between Hidden and Small states.
 * ShowTooltip builds a text layout and stores the anchor point only when the text changes, then
 * marks the tooltip shown and timestamps it. UpdateTooltipLayout draws a filled, outlined box
 * above the anchor while the state is not Hidden. CheckElapsed hides the tooltip after more than
 * 10 milliseconds of time of day. ResetState clears the layout and anchor, so the next ShowTooltip
 * with non-null text rebuilds them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Tooltips
{
    public partial class TooltipPresenter
	{
		private enum TooltipState
		{
			Hidden,
			Small
		}

		private Rendering3.RendererBase renderer;
		private object textLayout;
		private TooltipPresenter.TooltipState state;
		private Point? location;
		/// <summary>
		/// Milliseconds since midnight at the last ShowTooltip call.
		/// </summary>
		private double shownAtMilliseconds;
		private static object instance;

		public TooltipPresenter(Rendering3.RendererBase valteNoGraphicsCanvas)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			renderer = valteNoGraphicsCanvas;
			state = TooltipState.Hidden;
		}

		/// <summary>
		/// Repeated calls with the same text keep the first anchor, so the box does not follow the
		/// mouse until the text changes. Each call still refreshes the timestamp.
		/// </summary>
		public void ShowTooltip(string text, Point mouseLocation)
		{
			if (IsTextChanged(text, (textLayout as Text.TextLayout2)?.Text()))
			{
				textLayout = renderer.CreateLayout(text, renderer.ToFont((string)LookupString(91472), 12f, Typography.FontFormat.TextFlags.None), 10000, 10000, HorizontalAlignment.Left, VerticalAlignment.Top);
				location = mouseLocation;
			}

			state = TooltipState.Small;
			shownAtMilliseconds = GetCurrentTime().TimeOfDay.TotalMilliseconds;
		}

		/// <summary>
		/// The Hidden check guards location.Value below, because ResetState sets Hidden at the same
		/// time as it clears the anchor.
		/// </summary>
		public void UpdateTooltipLayout() 
		{
			if (state == TooltipState.Hidden)
			{
				return;
			}

			Rendering2.ColourBrush brush = renderer.ToBrush(GetKnownColor(System.Drawing.KnownColor.Info));
			renderer.ToBrush(GetKnownColor(System.Drawing.KnownColor.InfoText));
			SizeF sizeTextExtents = MeasureText(textLayout);

			// Example: anchor (100, 200) and extents 50 by 14 give x from 100 to 156 and y from
			// 182 to 200, which pads the text by 6 horizontally and 4 vertically.
			double xOrigin = location.Value.X;
			double yOrigin = location.Value.Y - (ToInt(sizeTextExtents.Height) + 4);
			double xMax = location.Value.X + System.Convert.ToInt32(sizeTextExtents.Width) + 6;
			double yMax = location.Value.Y;
			Geometry11.DoubleRectangle valteNoRectangleF = new Geometry11.DoubleRectangle(xOrigin, yOrigin, xMax, yMax);

			ApplyBorder(renderer);
			ApplyBackground(renderer);
			// The fill comes before the 1-unit black outline, so the border is drawn on top of the
			// fill.
			renderer.FillRectangle2(in valteNoRectangleF, brush);
			renderer.DrawRectangle2(in valteNoRectangleF, renderer.ToPen(GetBlackColor(), 1f, Pens2.PenBase.DashStyle2.Solid));
			ApplyShadow(renderer);
		}

		public void CheckElapsed()
		{
			DateTime now = GetCurrentTime();
			TimeSpan nowAsTimeSpan = now.TimeOfDay;
			if (nowAsTimeSpan.TotalMilliseconds - shownAtMilliseconds > 10.0)
			{
				ResetState();
			}
		}

		public void ResetState()
		{
			state = TooltipState.Hidden;
			// With textLayout null, IsTextChanged sees a difference for any non-null text, which
			// forces a new layout and anchor.
			location = null;
			textLayout = null;
		}

		static TooltipPresenter()
		{
			Resources3.ResourceStrings.xhr();
		}

		internal static bool IsInstanceNull() =>
			instance is null;

		internal static TooltipPresenter GetInstance() =>
			instance as TooltipPresenter;

		/// <summary>
		/// Compares by string value, and treats a non-string argument as null.
		/// </summary>
		internal static bool IsTextChanged(object a, object b) =>
			(a as string) != (b as string);

		internal static object LookupString(int a) =>
			Resources3.ResourceStrings.xhw(a);

		internal static DateTime GetCurrentTime() =>
			DateTime.Now;

		internal static Color GetKnownColor(KnownColor a) =>
			Color.FromKnownColor(a);

		internal static SizeF MeasureText(object a) =>
			(a as Text.TextLayout2).TextMetrics;

		internal static int ToInt(float a) =>
			System.Convert.ToInt32(a);

		internal static void ApplyBorder(object a) =>
			(a as Rendering3.RendererBase).BeginFrame();

		internal static void ApplyBackground(object a) =>
			(a as Rendering3.RendererBase).Flush();

		internal static Color GetBlackColor() =>
			Color.Black;

		internal static void ApplyShadow(object a) =>
			(a as Rendering3.RendererBase).EndFrame();
    }
}
