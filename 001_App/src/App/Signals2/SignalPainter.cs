/*
 * Draws and hit-tests a pedestrian crossing. The only per-instance state is the PedCrossing passed
 * to the constructor, and every stud line, stud span and the centre line are read from it again on
 * each call rather than cached. Pen widths come from the graphical line width in the application
 * settings. DrawPhaseLabel fills the crossing area and strokes its spans, then between BeginFrame
 * and EndFrame writes a yellow label built from the crossing number and the controlling phase
 * letter, turned to follow the centre line. HitTest checks the four stud points first, then the
 * four stud spans, then the filled area, and describes the hit as a CompositeGesture.
 */
using App.Input.Composite;
using Bootstrap;
using Collections;
using Geometry.Vectors;
using Geometry10;
using Geometry4;
using Geometry5;
using Graph;
using Hits;
using Host;
using Junction.Drawing;
using PedestrianCrossings;
using Pens2;
using Polygons;
using PositionedGraph;
using Rendering3;
using Resources3;
using Signals3;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Typography;

namespace App.Signals2
{
	/// <summary>Represents a pedestrian crossing feature.</summary>
	public class SignalPainter : IPositionedNode, IGraphNode
	{
		/// <summary>
		/// Held as object and cast back to PedCrossing at each use, so every helper below sees the
		/// same crossing.
		/// </summary>
		private readonly object crossing;

		/// <summary>Initializes a new instance of SignalPainter.</summary>
		public SignalPainter(PedCrossing parent)
		{
			EnsureInitialized();
			crossing = parent;
		}

		/// <summary>Returns the parent object.</summary>
		/// <returns>The parent object.</returns>
		[SpecialName]
		public PedCrossing GetOwner()
		{
			return (PedCrossing)crossing;
		}

		/// <summary>
		/// Each call wraps this painter in a new CompositeGesture that serves as the child
		/// container.
		/// </summary>
		public INodeContainer<IGraphNode> GetChildren()
		{
			return new CompositeGesture(this);
		}

		/// <summary>Receives the position of the handle.</summary>
		/// <returns>The position of the handle.</returns>
		public PointD Position
		{
			get
			{
				// Reading the handle gives the crossing's first stud line point.
				return GetPosition(crossing);
			}
			// Assigning does not move an existing point: it hands the value to AddStudLine on the
			// crossing.
			set
			{
				((PedCrossing)crossing).AddStudLine(value);
			}
		}

		/// <summary>Draws the outline of the feature.</summary>
		/// <param name="d">The drawing surface for the feature.</param>
		/// <param name="colour">The colour of the line.</param>
		/// <param name="zebColour">The colour of the zebra markings.</param>
		public void DrawPhaseLabel(RendererBase d, Color colour, Color zebColour)
		{
			// Outline and edge pens share one width, (line width + 2) / 10; with a line width of 8
			// that is 1.0.
			PenBase outlinePen = d.ToPen(in colour, (float)((GetLineWidth(GetDefaultStyle()) + 2.0) / 10.0), PenBase.DashStyle2.DashDot);
			PenBase edgePen = d.ToPen(in colour, (float)((GetLineWidth(GetDefaultStyle()) + 2.0) / 10.0), PenBase.DashStyle2.DashDot);
			// Stud pens are thinner, (line width − 2) / 10; a line width of 8 gives 0.6.
			PenBase studPen = d.ToPen(in colour, (float)((((JunctionDrawSettings)GetDefaultStyle()).GraphicalLineWidth - 2.0) / 10.0), PenBase.DashStyle2.DashDot);
			DrawLanes(d, (Quadrilateral)GetLanes(crossing), zebColour);
			DrawPen(d, GetSignalLanes(crossing), outlinePen);
			d.DrawSegment((LineSegment)GetHeadA(crossing), edgePen);
			DrawPen(d, GetHeadB(crossing), studPen);
			DrawPen(d, GetHeadC(crossing), studPen);
			// BeginFrame is called after the fill and the spans are drawn and before the label, so
			// only the text falls between it and the EndFrame at the end.
			FlushGraphics(d);
			SignalPhase phase = ((PedCrossing)crossing).ControllingPhase;
			object letter = phase != null ? phase.PhaseLetter : null;
			// A resource string stands in for the letter when the crossing has no controlling
			// phase or the phase has no letter.
			if (letter == null)
			{
				letter = ResolveLabel(58902);
			}
			string phaseLetter = (string)letter;
			// The resource format string takes the crossing number as argument 0 and the phase
			// letter as argument 1.
			string text = (string)FormatText(ResolveLabel(71740), GetPedCrossingNum(crossing), phaseLetter);
			// The centre line's direction sets the label's rotation, and its midpoint becomes the
			// label's anchor below.
			Vector2D direction = GetLabelStyle(((PedCrossing)crossing).GetCentreLineSpan());
			double angle = direction.AngleDegrees();
			PointD position;
			Color highlight;
			// A direction pointing left would put the text upside down, so 180 degrees are taken
			// off: an angle of 120 is drawn at −60. Exactly ±90 falls to the else branch
			// unchanged.
			if (angle > 90.0 || angle < -90.0)
			{
				FontFormat font = (FontFormat)AddTextFormat(d, ResolveLabel(65538), 2f, FontFormat.TextFlags.Bold);
				position = GetHeadPoint(GetSignalPhase(crossing));
				highlight = GetHighlightColor();
				// Both branches build the same bold 2-point font from the same resource key; only
				// the rotation passed here differs.
				d.DrawTextRotated(text, font, in position, d.ToBrush(in highlight), RoundAngle(angle - 180.0), HorizontalAlignment.Center, VerticalAlignment.Center, default(Vector2D?));
			}
			else
			{
				FontFormat font = d.ToFont(ResourceStrings.xhw(65538), 2f, FontFormat.TextFlags.Bold);
				position = GetHeadPoint(GetSignalPhase(crossing));
				highlight = GetHighlightColor();
				d.DrawTextRotated(text, font, in position, d.ToBrush(in highlight), RoundAngle(angle), HorizontalAlignment.Center, VerticalAlignment.Center, default(Vector2D?));
			}
			EndDrawing(d);
		}

		/// <summary>Draws the outline of the feature when it has been selected.</summary>
		/// <param name="d">The drawing surface for the feature.</param>
		/// <param name="colour">The colour of the line.</param>
		public void DrawSignalHeads(RendererBase d, Color colour)
		{
			// First and last pens take (line width + 2) / 10, while the pen for the two remaining
			// spans takes (line width − 2) / 10 with a solid style.
			PenBase firstPen = d.ToPen(in colour, (float)((GetLineWidth(AppSettingsStore.GetGraphicalSettings()) + 2.0) / 10.0), PenBase.DashStyle2.DashDot);
			PenBase lastPen = d.ToPen(in colour, (float)((AppSettingsStore.GetGraphicalSettings().GraphicalLineWidth + 2.0) / 10.0), PenBase.DashStyle2.DashDot);
			PenBase thinPen = d.ToPen(in colour, (float)((GetLineWidth(GetDefaultStyle()) - 2.0) / 10.0), PenBase.DashStyle2.Solid);
			d.DrawSegment(((PedCrossing)crossing).GetStudSpanFirst(), firstPen);
			DrawPen(d, GetHeadA(crossing), lastPen);
			DrawPen(d, GetHeadB(crossing), thinPen);
			DrawPen(d, GetHeadC(crossing), thinPen);
		}

		/// <summary>Fills the area of the feature.</summary>
		/// <param name="d">The drawing surface for the feature.</param>
		/// <param name="area">The area to be filled.</param>
		/// <param name="colour">The fill colour.</param>
		public void DrawLanes(RendererBase d, Quadrilateral area, Color colour)
		{
			// The quadrilateral's corner points are filled as one polygon.
			d.FillPointsColour(area.Points.ToArray(), in colour);
		}

		private bool IsNearPoint(PointD point, PointD target, double diameter)
		{
			double dx = point.X - target.X;
			double dy = point.Y - target.Y;
			// Comparing squared distance with (diameter / 2)² avoids a square root; with diameter
			// 2 an offset of (0.6, 0.7) gives 0.85 < 1, so it counts as near.
			return dx * dx + dy * dy < diameter * diameter / 4.0;
		}

		/// <summary>Determines whether a point is within the bounds of a feature.</summary>
		/// <param name="mousePoint">The point to be compared to the feature.</param>
		/// <returns>An object containing information about the selected item.</returns>
		public CompositeGesture HitTest(in PointD mousePoint)
		{
			// Computed first so that every gesture returned below records whether the point is
			// also inside the crossing area.
			bool mouseOver = ((PedCrossing)crossing).GetStudLines().ContainsPoint(in mousePoint);
			// Stud points take priority over spans, so a click near a corner reports the point
			// index j and span index 0.
			for (int j = 1; j <= 4; j++)
			{
				if (IsNearPoint(mousePoint, ((PedCrossing)crossing).GetStudLine(j), 2.0))
				{
					return new CompositeGesture(this, in mousePoint, mouseOver, j, 0);
				}
			}
			for (int i = 1; i <= 4; i++)
			{
				((LineSegment)GetHeadAt(crossing, i)).HitTestRegion(in mousePoint, 0.5, 0.5);
				// Only a hit on the middle region of a span counts; a hit at the ends is left to
				// the area test.
				if (((LineSegment)GetHeadAt(crossing, i)).HitTestRegion(in mousePoint, 0.5, 0.5) == HitResult.Middle)
				{
					return new CompositeGesture(this, in mousePoint, mouseOver, 0, i);
				}
			}
			// Inside the area but on no point or span yields a gesture with both indices 0.
			if (mouseOver)
			{
				return new CompositeGesture(this, in mousePoint, true, 0, 0);
			}
			// Null means nothing on this crossing was hit.
			return null;
		}

		static SignalPainter()
		{
			InitializeDrawing();
		}

		internal static void EnsureInitialized()
		{
			InitGuard.EnsureInitialized();
		}

		/// <summary>
		/// Position reads through this helper, so the handle follows the crossing's current first
		/// stud line.
		/// </summary>
		internal static PointD GetPosition(object owner)
		{
			return ((PedCrossing)owner).GetFirstStudLine();
		}

		internal static object GetDefaultStyle()
		{
			return AppSettingsStore.GetGraphicalSettings();
		}

		internal static double GetLineWidth(object settings)
		{
			return ((JunctionDrawSettings)settings).GraphicalLineWidth;
		}

		internal static object GetLanes(object owner)
		{
			return ((PedCrossing)owner).GetStudLines();
		}

		internal static object GetSignalLanes(object owner)
		{
			return ((PedCrossing)owner).GetStudSpanFirst();
		}

		internal static void DrawPen(object renderer, object segment, object pen)
		{
			((RendererBase)renderer).DrawSegment((LineSegment)segment, (PenBase)pen);
		}

		internal static object GetHeadA(object owner)
		{
			return ((PedCrossing)owner).GetStudSpanLast();
		}

		internal static object GetHeadB(object owner)
		{
			return ((PedCrossing)owner).GetNearestStudLineSpan();
		}

		internal static object GetHeadC(object owner)
		{
			return ((PedCrossing)owner).GetFurthestStudLineSpan();
		}

		internal static void FlushGraphics(object renderer)
		{
			((RendererBase)renderer).BeginFrame();
		}

		internal static object ResolveLabel(int key)
		{
			return ResourceStrings.xhw(key);
		}

		internal static int GetPedCrossingNum(object owner)
		{
			return ((PedCrossing)owner).PedCrossingNum;
		}

		internal static object FormatText(object format, object arg0, object arg1)
		{
			return string.Format((string)format, arg0, arg1);
		}

		internal static Vector2D GetLabelStyle(object segment)
		{
			return ((LineSegment)segment).GetBounds();
		}

		internal static object AddTextFormat(object renderer, object fontName, float size, FontFormat.TextFlags flags)
		{
			return ((RendererBase)renderer).ToFont((string)fontName, size, flags);
		}

		internal static object GetSignalPhase(object owner)
		{
			return ((PedCrossing)owner).GetCentreLineSpan();
		}

		internal static PointD GetHeadPoint(object segment)
		{
			return ((LineSegment)segment).Midpoint();
		}

		internal static Color GetHighlightColor()
		{
			return Color.Yellow;
		}

		/// <summary>
		/// Despite rounding nothing, this converts degrees to the radians that DrawTextRotated
		/// receives.
		/// </summary>
		internal static double RoundAngle(double degrees)
		{
			return AngleMath.DegreesToRadians(degrees);
		}

		internal static void EndDrawing(object renderer)
		{
			((RendererBase)renderer).EndFrame();
		}

		internal static object GetHeadAt(object owner, int index)
		{
			return ((PedCrossing)owner).GetStudSpanAt(index);
		}

		internal static void InitializeDrawing()
		{
			ResourceStrings.xhr();
		}
	}
}
