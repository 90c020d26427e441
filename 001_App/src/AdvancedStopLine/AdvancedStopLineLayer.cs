namespace AdvancedStopLine
{
    using System;
    using System.Drawing;
    using App.Input.Modes;
    using App.Input.Offsets;
    using App.Input.Selection;
    using App.Registry;
    using Collections;
    using Geometry.Vectors;
    using Geometry10;
    using Geometry4;
    using Geometry5;
    using Graph;
    using Host;
    using Junction.Drawing;
    using Pens2;
    using PositionedGraph;
    using quickGreen.SettingsAndDefaults;
    using Rendering3;
    using Resources3;
    using Signals3;
    using TrafficSignals;
    using TurnPaths;
    using Typography;

    /// <summary>
    /// Draws and hit-tests the advanced cycle stop line of a signal lane.
    /// </summary>
    public class AdvancedStopLineLayer : IPositionedNode, IGraphNode
    {
        /// <summary>
        /// The lane whose stop line is shown.
        /// </summary>
        private readonly SignalLane lane;

        /// <summary>
        /// Offset of the stop line from the end of the lane.
        /// </summary>
        public static double GetHalfOffset()
        {
            // Note that despite the summary, this offset is used from the end of the segment,
            // where it sets the main stop line back 0.5 units from the lane end.
            return 0.5;
        }

        /// <summary>
        /// Offset of the lane area from the start of the lane.
        /// </summary>
        public static double GetLineOffset()
        {
            // This offset is used from the start of the segment, so the lane area begins 1.5 units
            // in from the lane start and not at the start handle.
            return 1.5;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedStopLineLayer"/> class.
        /// </summary>
        /// <param name="lane">the lane to show</param>
        public AdvancedStopLineLayer(SignalLane lane)
        {
            this.lane = lane;
        }

        /// <summary>
        /// Gets the lane this layer shows.
        /// </summary>
        public SignalLane GetLane()
        {
            return lane;
        }

        /// <summary>
        /// The centre line of the lane.
        /// </summary>
        private LineSegment Segment
        {
            get { return lane.GetGeometry(); }
        }

        /// <summary>
        /// Gets the child nodes used for selection.
        /// </summary>
        public INodeContainer<IGraphNode> GetChildren()
        {
            return new SelectionGesture(this);
        }

        /// <summary>
        /// Gets or sets the start of the lane.
        /// </summary>
        public PointD Position
        {
            get { return lane.GetStart(); }
            set { lane.SetPathStart(value); }
        }

        /// <summary>
        /// Draws the lane, its advanced cycle stop line, handles, arrows and labels.
        /// </summary>
        /// <param name="renderer">the renderer</param>
        /// <param name="lineColour">colour of the lane centre line</param>
        /// <param name="areaColour">colour of the lane area</param>
        /// <param name="labelColour">colour of the phase labels</param>
        public void DrawAdvancedStopLine(RendererBase renderer, Color lineColour, Color areaColour, Color labelColour)
        {
            // The cast assumes the graphical settings object is a JunctionDrawSettings; any other
            // type throws here.
            var settings = (JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings();
            // The line width setting is scaled down by ten to get the pen width in drawing units.
            PenBase pen = renderer.ToPen(in lineColour, (float)(settings.GraphicalLineWidth / 10d), PenBase.DashStyle2.Solid);
            renderer.DrawSegment(lane.GetGeometry(), pen);

            // The corners run along one side and back along the other, so the polygon does not
            // cross itself. With a lane width of 3 the sides are offset by +1.5 and -1.5 from the
            // centre line.
            var lanePoints = new PointD[4];
            lanePoints[0] = Segment.PointAtOffsetFromStart(GetLineOffset(), 0.5 * lane.LaneWidth);
            lanePoints[1] = Segment.PointAtOffsetFromEnd(GetHalfOffset(), 0.5 * lane.LaneWidth);
            lanePoints[2] = Segment.PointAtOffsetFromEnd(GetHalfOffset(), -0.5 * lane.LaneWidth);
            lanePoints[3] = Segment.PointAtOffsetFromStart(GetLineOffset(), -0.5 * lane.LaneWidth);
            renderer.FillPointsColour(lanePoints, in areaColour);

            if (lane.HasAdvancedCycleStopline)
            {
                // The in-use colour is the default, and it is swapped only when the policy says
                // the front stop line is used instead.
                Color stopLineColour = settings.AdvancedCycleStopLineInUseColour;
                if (AppSettingsStore.DataRoot.JunctionSettings.AdvancedCycleStopLineUsagePolicy
                    == eAdvancedCycleStopLineUsagePolicy.UseFrontStopLine)
                {
                    stopLineColour = settings.AdvancedCycleStopLineNotInUseColour;
                }

                // The box reaches from the main stop line back by the advanced stop line length.
                // For example, a length of 5 gives a depth of 5.5 from the lane end.
                double boxDepth = GetHalfOffset() + lane.AdvancedCycleStoplineLength;
                var boxPoints = new PointD[4];
                boxPoints[0] = Segment.PointAtOffsetFromEnd(boxDepth, 0.5 * lane.LaneWidth);
                boxPoints[1] = Segment.PointAtOffsetFromEnd(GetHalfOffset(), 0.5 * lane.LaneWidth);
                boxPoints[2] = Segment.PointAtOffsetFromEnd(GetHalfOffset(), -0.5 * lane.LaneWidth);
                boxPoints[3] = Segment.PointAtOffsetFromEnd(boxDepth, -0.5 * lane.LaneWidth);
                renderer.FillPointsColour(boxPoints, in stopLineColour);
            }

            // The start gets a plain handle and the end gets a ringed one, so the two ends can be
            // told apart.
            DrawHandle(renderer, Segment.Start, 1.5, settings.LaneHandleAndTurnControlPointColour);
            DrawRingedHandle(renderer, Segment.End, 1.5, settings.LaneHandleAndTurnControlPointColour);
            DrawPhaseArrows(renderer);
            DrawPhaseLabels(renderer, labelColour);
        }

        /// <summary>
        /// Draws the outline of the lane with its handles.
        /// </summary>
        /// <param name="renderer">the renderer</param>
        /// <param name="colour">outline colour</param>
        public void DrawStopLineOutline(RendererBase renderer, Color colour)
        {
            PenBase pen = renderer.ToPen(in colour, (float)(AppSettingsStore.GetGraphicalSettings().GraphicalLineWidth / 10d), PenBase.DashStyle2.Solid);
            var outline = new PointD[4];
            outline[0] = Segment.PointAtOffsetFromStart(GetLineOffset(), 0.5 * lane.LaneWidth);
            outline[1] = Segment.PointAtOffsetFromEnd(GetHalfOffset(), 0.5 * lane.LaneWidth);
            outline[2] = Segment.PointAtOffsetFromEnd(GetHalfOffset(), -0.5 * lane.LaneWidth);
            outline[3] = Segment.PointAtOffsetFromStart(GetLineOffset(), -0.5 * lane.LaneWidth);
            renderer.DrawPolygon(outline, pen);
            DrawHandle(renderer, Segment.Start, 1.5, colour);
            DrawRingedHandle(renderer, Segment.End, 1.5, colour);
        }

        /// <summary>
        /// Draws the turn arrows at the end of the lane.
        /// </summary>
        /// <param name="renderer">the renderer</param>
        public void DrawPhaseArrows(RendererBase renderer)
        {
            // The arrow shaft runs from 7 units to 3 units before the lane end, which keeps it
            // clear of the stop line area.
            PointD arrowStart = Segment.PointAtDistanceFromEnd(7d);
            PointD arrowEnd = Segment.PointAtDistanceFromEnd(3d);
            PenBase pen = renderer.ToPen(Color.White, 0.4f, PenBase.DashStyle2.Solid);
            renderer.DrawLine3(in arrowStart, in arrowEnd, pen);

            // The cast assumes the sensors object is a ConnectionRegistry; any other type throws
            // here.
            var connections = (ConnectionRegistry)lane.GetSensors();
            // A lane with no connections still gets one arrow, drawn using the lane's own width
            // value.
            if (connections.ConnectionCount() == 0)
            {
                var arrow = new LineSegment(arrowEnd, 1.05f, lane.GetGeometryWidth());
                renderer.DrawSegment(arrow, pen);
                renderer.FillBar(arrow, 0.9f, renderer.ToBrush(Color.White), RendererBase.BarDirection.Forward, RendererBase.BarLabelMode.Solid);
                return;
            }

            foreach (TurnPath path in connections)
            {
                // Each arrow is built from the target lane's width value, so the arrow count
                // follows the connections.
                var arrow = new LineSegment(arrowEnd, 1.05f, ((SignalLane)path.GetToLane()).GetGeometryWidth());
                renderer.DrawSegment(arrow, pen);
                renderer.FillBar(arrow, 0.9f, renderer.ToBrush(Color.White), RendererBase.BarDirection.Forward, RendererBase.BarLabelMode.Solid);
            }
        }

        /// <summary>
        /// Draws the lane number and the controlling phase letters.
        /// </summary>
        /// <param name="renderer">the renderer</param>
        /// <param name="colour">text colour</param>
        public void DrawPhaseLabels(RendererBase renderer, Color colour)
        {
            // The frame is opened before any text is drawn and closed only after the one label, so
            // the two calls must stay paired.
            renderer.BeginFrame();

            var fullGreenPhase = lane.FullGreenControllingPhase;
            string fullGreenLetter = fullGreenPhase == null
                ? ResourceStrings.GetString(58902)
                : ((SignalPhase)fullGreenPhase).PhaseLetter;

            var arrowPhase = lane.ArrowControllingPhase;
            string arrowLetter = arrowPhase != null
                ? ((SignalPhase)arrowPhase).PhaseLetter
                : ResourceStrings.GetString(58902);

            string label = string.Format(ResourceStrings.GetString(72098), lane.LaneNum, fullGreenLetter, arrowLetter);
            double angle = Segment.AngleDegrees();
            var font = renderer.ToFont(ResourceStrings.GetString(65538), 2f, FontFormat.TextFlags.Bold);
            PointD anchor = Segment.Start;

            // Outside the range -90 to 90 degrees the text would read upside down. It is turned by
            // 180 degrees and right-aligned, so it still sits behind the lane start.
            if (angle > 90d || angle < -90d)
            {
                renderer.DrawTextRotated(label, font, in anchor, renderer.ToBrush(in colour), AngleMath.DegreesToRadians(angle - 180d),
                    System.Windows.Forms.HorizontalAlignment.Right, System.Windows.Forms.VisualStyles.VerticalAlignment.Center,
                    new Vector2D(-2d, 0d));
            }
            else
            {
                renderer.DrawTextRotated(label, font, in anchor, renderer.ToBrush(in colour), AngleMath.DegreesToRadians(angle),
                    System.Windows.Forms.HorizontalAlignment.Left, System.Windows.Forms.VisualStyles.VerticalAlignment.Center,
                    new Vector2D(2d, 0d));
            }

            // Every path through this method reaches this line, so the frame is always closed.
            renderer.EndFrame();
        }

        /// <summary>
        /// Draws the front border of the advanced cycle stop line.
        /// </summary>
        /// <param name="renderer">the renderer</param>
        /// <param name="colour">border colour</param>
        public void DrawStopLineBorder(RendererBase renderer, Color colour)
        {
            var settings = (JunctionDrawSettings)AppSettingsStore.GetGraphicalSettings();
            // This pen is divided by five instead of ten, so the border is twice the width of the
            // lane outline.
            PenBase pen = renderer.ToPen(in colour, (float)(settings.GraphicalLineWidth / 5d), PenBase.DashStyle2.Solid);
            // The border is drawn at the back edge of the box that DrawAdvancedStopLine fills,
            // using the same depth.
            double depth = GetHalfOffset() + lane.AdvancedCycleStoplineLength;
            PointD lineStart = Segment.PointAtOffsetFromEnd(depth, 0.5 * lane.LaneWidth);
            PointD lineEnd = Segment.PointAtOffsetFromEnd(depth, -0.5 * lane.LaneWidth);
            renderer.DrawLine3(in lineStart, in lineEnd, pen);
        }

        /// <summary>
        /// Draws a handle with a white centre.
        /// </summary>
        private void DrawRingedHandle(RendererBase renderer, PointD centre, double size, Color colour)
        {
            renderer.FillCircleColour(in centre, size / 2d, in colour);
            renderer.FillCircleColour(in centre, size / 4d, Color.White);
        }

        /// <summary>
        /// Draws a plain handle.
        /// </summary>
        private void DrawHandle(RendererBase renderer, PointD centre, double size, Color colour)
        {
            renderer.FillCircleColour(in centre, size / 2d, in colour);
        }

        /// <summary>
        /// Finds what part of the lane, if any, is under the mouse.
        /// </summary>
        /// <param name="mousePoint">mouse position</param>
        /// <returns>the selection, or null if nothing was hit</returns>
        public SelectionGesture HitTest(in PointD mousePoint)
        {
            // Item1 is taken as the fraction along the segment and Item2 as the sideways distance.
            // The start test below accepts fractions from -0.05 and the end test up to 1.05, which
            // is slightly past the ends.
            var projection = Segment.ProjectOntoSegment(in mousePoint);
            bool inside = projection.Item1 > 0d
                          && projection.Item1 < 1d
                          && Math.Abs(projection.Item2) < 0.5 * lane.LaneWidth;

            OffsetSpan span = null;
            if (lane.HasAdvancedCycleStopline)
            {
                double distance = GetDistanceFromStopLine(in mousePoint);
                // A span is produced only within 0.5 of the back edge of the box, so that edge can
                // be dragged.
                if (Math.Abs(distance - lane.AdvancedCycleStoplineLength) < 0.5)
                {
                    span = new OffsetSpan(lane, distance, lane.AdvancedCycleStoplineLength);
                }
            }

            // End hits are checked before the body, so a click inside the lane near either end
            // selects the end instead. The start is checked before the end; on a very short
            // segment the start wins.
            if (projection.Item1 > -0.05 && projection.Item1 < 0.05 && Math.Abs(projection.Item2) < 1d)
            {
                return new SelectionGesture(this, in mousePoint, inside, ModeBinding.DataAccessor.Start, span);
            }

            if (projection.Item1 > 0.95 && projection.Item1 < 1.05 && Math.Abs(projection.Item2) < 1d)
            {
                return new SelectionGesture(this, in mousePoint, inside, ModeBinding.DataAccessor.End, span);
            }

            if (inside)
            {
                return new SelectionGesture(this, in mousePoint, true, ModeBinding.DataAccessor.Body, span);
            }

            // A null result means nothing was hit; callers must handle it.
            return null;
        }

        /// <summary>
        /// Distance of a point back from the stop line along the lane.
        /// </summary>
        /// <param name="point">the point</param>
        /// <returns>the distance</returns>
        public double GetDistanceFromStopLine(in PointD point)
        {
            // The projection is measured from the lane end, and the stop line offset is
            // subtracted, so a point on the main stop line gives 0.
            double along = lane.GetGeometry().ProjectPointFromEnd(in point).Item1;
            return along - GetHalfOffset();
        }
    }
}
