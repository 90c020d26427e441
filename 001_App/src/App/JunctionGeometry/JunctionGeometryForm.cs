/*
 * Paints a road junction onto a double-buffered canvas and handles picking and mouse-up on its
 * items. Drawing goes through one renderer. The background picture and grid are drawn first, then
 * the junction is drawn into an off-screen image slot that is laid over the window at the geometry
 * opacity. ScaleValue and LayoutSettings build a transform that is cached in overlay until
 * ClearOverlay drops it. canvasDpi holds the slot handle, which the constructor creates and
 * DrawJunction remakes when the canvas size changes. Results-changed events from the analyzer
 * repaint the canvas, and a mouse-up on a single selected item opens the editor window that
 * matches its type.
 */
namespace App.JunctionGeometry
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using App.Drawing2;
    using App.Editor.SelectionTools;
    using App.Editor2;
    using App.Events;
    using App.Events2;
    using App.Input.Composite;
    using App.Input.Pointer;
    using App.Input.Selection;
    using App.Input.Turns;
    using App.Logging.Core;
    using App.Logging.Engine;
    using App.Registry;
    using CrossingCollections;
    using global::Drawing.Transforms;
    using global::Geometry.Sizes;
    using Collections;
    using Geometry11;
    using Geometry5;
    using Graph;
    using Hovering;
    using Junction.Drawing;
    using JunctionLanes;
    using kv;
    using LaneGroupIndexes;
    using LaneGroups;
    using MdiPinning;
    using global::Panels;
    using PathSegments;
    using PedestrianCrossings;
    using Pens2;
    using Rendering3;
    using Routing3;
    using SegmentEditing;
    using Selection;
    using Spatial;
    using ToolStripHosts;
    using TrafficSignals;
    using TrafficSignals.Conflicts;
    using TurnPaths;

    public partial class JunctionGeometryForm : PinnableMdiForm
    {
        private double ScaleValue;
        private bool isDirty;
        private PointD LayoutSettings;
        private PointD panOffset;
        /// <summary>
        /// Cached TransformStack built by GetOverlay; null means it is built again on the next
        /// paint.
        /// </summary>
        private object overlay;
        /// <summary>
        /// End point of the rubber-band line that DrawSelectionHighlight draws from the lane while
        /// a turn is being drawn.
        /// </summary>
        private PointD anchorPoint;
        /// <summary>
        /// When this holds a MouseInteractionController, each paint draws the turn in progress.
        /// </summary>
        private object activeOperation;
        private object hoverItem;
        private object lastTarget;
        private readonly bool allowBackgroundSelection;
        private PointD? cachedPoint;
        private readonly RendererBase drawDevice;
        /// <summary>
        /// Holds the handle returned by AddImage. GetImageSize, ClearImage, DrawImage and
        /// ReleaseImage all take it, so it must be replaced whenever the slot is remade.
        /// </summary>
        private int canvasDpi;
        private Container ResourceHandle;
        private ContextMenuStrip gridState;
        private ToolStripMenuItem SelectionCountItem;
        private ContextMenuStrip rulerState;
        private ToolStripMenuItem FirstTypeItem;
        private ToolStripMenuItem IfSelectedItem;
        private ContextMenuStrip layerState;
        private ToolStripMenuItem anchorState;
        private ContextMenuStrip handleState;
        private ToolStripMenuItem edgeState;
        private DoubleBufferedPanel canvasControl;
        private ToolStripContainer markerState;
        private StatusStrip pathState;
        private ToolStripStatusLabel shapeState;
        private ToolStripStatusLabel labelTarget;
        private ToolStrip imageState;
        private ToolStripButton brushState;
        private ToolStripButton hasNoPointsItem;
        private ToolStripButton fontState;
        private ToolStripButton colorState;
        private ToolStripButton lineState;
        private ToolStripButton arcState;
        private OpenFileDialog polyState;
        private ToolStripSeparator rectState;
        private ToolStripLabel ellipseState;
        private TrackBarHost opacitySlider;
        private ToolStripButton gridVisibleItem;
        private ToolStripLabel opacityTextBox;
        private ToolStripSeparator mirrorState;
        private ToolStripButton alignState;
        private ToolStripButton allowSelectionItem;
        private TrackBarHost scaleBar;
        private ToolStripDropDownButton gridBar;
        private ToolStripMenuItem snapBar;
        private ToolStripMenuItem rulerBar;
        private ToolStripMenuItem labelBar;
        private ToolStripMenuItem frameBar;
        private ToolStripMenuItem layerBar;
        private ContextMenuStrip anchorBar;
        private ToolStripMenuItem handleBar;
        private ToolStripMenuItem edgeBar;
        private ToolTip markerBar;
        private ToolStripMenuItem pathBar;
        private ToolStripMenuItem shapeBar;
        private ToolStripMenuItem startLaneItems;
        private ToolStripMenuItem endLaneItems;
        private ToolStripButton brushBar;
        private ContextMenuStrip crossingMenu;
        private ToolStripMenuItem fontBar;
        private ToolStripMenuItem colorBar;
        private ToolStripMenuItem lineBar;
        private ToolStripLabel arcBar;
        private TrackBarHost geometryOpacitySlider;
        private ToolStripLabel geometryOpacityTextBox;
        private ToolStripSeparator redoStack;
        private ToolStripSeparator clipboardState;
        private ContextMenuStrip defaultMenu;
        private ToolStripMenuItem cursorBar;
        private ToolStripMenuItem backgroundSelectMenuItem;
        private ToolStripMenuItem sceneBar;
        private ToolStripMenuItem backgroundLayoutImage;
        private ToolStrip viewBar;
        private ToolStripButton deleteMenuItem;
        private ToolStripButton copyMenuItem;
        private ToolStripButton duplicateMenuItem;
        private ToolStripSeparator statusBar;
        private ToolStripButton lockMenuItem;
        private ToolStripButton rotateMenuItem;
        private ToolStripButton menuState;
        private ToolStripSeparator menuBar;
        private ToolStripButton alignMenuItem;
        private ToolStripButton distributeMenuItem;
        private ToolStripButton infoState;
        internal static object SharedInstance;

        public JunctionGeometryForm()
        {
            // Both initialisers run first so canvasControl exists before its client area is read
            // and its handlers are attached.
            InitializeCore();
            InitializeComponent();

            drawDevice = GraphicsSystem.GetRenderer();

            // The renderer's image slot is sized from the canvas client area at construction time;
            // the paint makes it anew when the canvas size changes.
            DoubleSize canvasSize = (DoubleSize)GetClientRectangle(canvasControl).Size;
            canvasDpi = drawDevice.AddImage(in canvasSize);

            ((Control)canvasControl).MouseWheel += new MouseEventHandler(OnCanvasMouseMove);
            // Analyzer result changes come in through UpdateData, and idle time is used to refresh
            // control states.
            ConflictAnalyzer.AddResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
            AddIdleHandler(new EventHandler(UpdateControlStates));

            // A scale of 1.0 and a layout at the origin give an untransformed view. overlay stays
            // null, so the first paint builds the transform from these values.
            ScaleValue = 1.0;

            LayoutSettings = new PointD(0, 0);
            panOffset = new PointD(0, 0);
            overlay = null;

            allowBackgroundSelection = false;
        }

        private void ApplyToolbarLayout(object sender, EventArgs e)
        {
            // The form starts unpinned. Both opacity sliders below run from 0 to 10000, so a small
            // step of 100 is one hundredth of the range and a tick every 1000 gives ten divisions.
            // The scale bar range comes from ConvertToInt of 5000 and 25000, with ticks every
            // 2500.
            SetPinned(false);

            ((TrackBarHost)opacitySlider).TrackBar.Maximum = 10000;
            ((TrackBarHost)opacitySlider).TrackBar.Minimum = 0;
            ((TrackBarHost)opacitySlider).TrackBar.TickFrequency = 1000;
            ((TrackBarHost)opacitySlider).TrackBar.SmallChange = 100;
            ((TrackBarHost)opacitySlider).TrackBar.LargeChange = 1000;
            ((TrackBarHost)opacitySlider).TrackBar.BackColor = ProfessionalColors.ToolStripGradientBegin;
            ((ToolStripItem)opacitySlider).BackColor = ProfessionalColors.ToolStripGradientBegin;

            ((TrackBarHost)geometryOpacitySlider).TrackBar.Maximum = 10000;
            ((TrackBarHost)geometryOpacitySlider).TrackBar.Minimum = 0;
            ((TrackBarHost)geometryOpacitySlider).TrackBar.TickFrequency = 1000;
            ((TrackBarHost)geometryOpacitySlider).TrackBar.SmallChange = 100;
            ((TrackBarHost)geometryOpacitySlider).TrackBar.LargeChange = 1000;
            ((TrackBarHost)geometryOpacitySlider).TrackBar.BackColor = ProfessionalColors.ToolStripGradientBegin;
            ((ToolStripItem)geometryOpacitySlider).BackColor = ProfessionalColors.ToolStripGradientBegin;

            ((TrackBarHost)scaleBar).TrackBar.Minimum = ConvertToInt(5000d);
            ((TrackBarHost)scaleBar).TrackBar.Maximum = ConvertToInt(25000d);
            ((TrackBarHost)scaleBar).TrackBar.TickFrequency = 2500;
            ((TrackBarHost)scaleBar).TrackBar.SmallChange = 1000;
            ((TrackBarHost)scaleBar).TrackBar.LargeChange = 2500;
            ((TrackBarHost)scaleBar).TrackBar.BackColor = ProfessionalColors.ToolStripGradientBegin;
            ((ToolStripItem)scaleBar).BackColor = ProfessionalColors.ToolStripGradientBegin;

            // The current scale is passed through ConvertDouble and pushed onto the scale track
            // bar. The opacity controls are then read back from the data so the toolbar matches
            // the model.
            ScaleValue = ConvertDouble(ScaleValue);
            ApplyZoomToTrackBar(ScaleValue);
            RefreshOpacityControls();

            EditorForm editor = MdiParent as EditorForm;
            // Editor content and selection events are subscribed only when the MDI parent is an
            // EditorForm. Under any other parent the form runs without them.
            if (editor != null)
            {
                editor.AddContentChanged(new EventHandler<global::Events.FlagEventArgs>(ShiftKeyChanged));
                editor.AddSelectionChanged(new EventHandler<StateEventArgs>(HandleNoOpEvent));
            }
        }

        #region Update Data

        /// <summary>
        /// Each access calls GetDataRoot8 again and casts the result, so a root that is not a
        /// ConflictAnalyzer throws InvalidCastException at the point of use.
        /// </summary>
        public ConflictAnalyzer DataRoot => (ConflictAnalyzer)GetDataRoot8();

        public override string FormName => Resources3.ResourceStrings.xhw(49694);

        #endregion

        //--------------------------------------//
        #region UpdateData Method
        public void UpdateData(object sender, FlagEventArgs e)
        {
            // Any one of the four flags is enough to re-read the opacity controls and repaint the
            // canvas.
            if (IsFirstFlagSet(e) || IsSelectable(e) || IsLocked(e) || IsVisibleFlag(e))
            {
                RefreshOpacityControls();
                ((Control)canvasControl).Invalidate();
            }

            // The rest of the method, two log entries with a repaint between them, runs only when
            // IsReadOnly(e) is true.
            if (!IsReadOnly(e))
            {
                return;
            }

            // With no verbose dispatch available, HasValue is false and nothing is written, but
            // the repaint below still happens.
            LogDispatch? log = Logger.CreateDispatch(GetActiveProject(), Logger.LogLevel.Verbose);
            if (log.HasValue)
            {
                log.Value.Write(
                    (string)FormatText(GetItemById(84910), GetRoadState(e), IsSelectionEmpty(DataRoot)),
                    (string)GetItemById(85092),
                    (string)GetItemById(55800),
                    142);
            }

            InvalidateControl5(canvasControl);

            // The dispatch is fetched again rather than reused. The second entry records whether
            // analyzer results are available after the repaint was requested.
            log = Logger.CreateDispatch(GetActiveProject(), Logger.LogLevel.Verbose);
            if (log.HasValue)
            {
                log.Value.Write(
                    (string)FormatText(GetItemById(85316), GetRoadState(e), DataRoot.ResultsAvailable()),
                    (string)GetItemById(85092),
                    (string)GetItemById(55800),
                    144);
            }
        }
        #endregion

        //--------------------------------------//
        #region ShiftKey
        public bool IsControlDown()
        {
            // The mask tests only the Control bit, so this still returns true when Shift or Alt
            // are held as well. IsShiftDown2 works the same way for Shift.
            return (GetModifierKeys2() & Keys.Control) == Keys.Control;
        }

        public bool IsShiftDown2()
        {
            return (GetModifierKeys2() & Keys.Shift) == Keys.Shift;
        }
        #endregion
        //--------------------------------------//
        #region DrawingTools
        private TransformStack GetOverlay()
        {
            // The transform is built lazily from the scale and layout values current at that
            // moment. It stays in use until ClearOverlay sets overlay back to null.
            if (overlay == null)
            {
                overlay = (TransformStack)CreatePoint(ScaleValue, LayoutSettings);
            }
            return (TransformStack)overlay;
        }

        private void ClearOverlay()
        {
            // Call this after changing ScaleValue or LayoutSettings. Otherwise paints keep using
            // the stale cached transform.
            overlay = null;
        }
        #endregion

        //--------------------------------------//
        #region Paint Method
        private void OnCanvasPaint(object sender, PaintEventArgs e)
        {
            // The device is begun on the client rectangle with a white fill, and the transform is
            // applied before drawing. ResetItemState closes the pairing after DrawJunction
            // returns.
            TransformStack o = GetOverlay();
            var woPort = GetClientRectangle(canvasControl);
            var fillColor = GetWhiteColor();
            drawDevice.BeginDrawDevice((Graphics)GetPaintGraphics(e), woPort, fillColor);
            ApplyItemUpdate(drawDevice, o);
            DrawJunction(o, woPort);
            ResetItemState(drawDevice);
        }

        /// <summary>
        /// Draws the background picture and the grid on the window, then the junction on the
        /// geometry layer, which goes onto the window with the geometry opacity. The selection is
        /// drawn over the junction in the selection colour.
        /// </summary>
        private void DrawJunction(TransformStack o, Rectangle woPort)
        {
            // The geometry layer follows the canvas size, so after a resize it is made anew.
            DoubleSize canvasSize = (DoubleSize)woPort.Size;
            // The layer is compared with the canvas on every paint. For example, an 800 by 600
            // canvas against a 640 by 480 layer releases the old slot and stores the new handle in
            // canvasDpi.
            DoubleSize layerSize = drawDevice.GetImageSize(canvasDpi).Value.GetImageSize();
            if (layerSize.Width != canvasSize.Width || layerSize.Height != canvasSize.Height)
            {
                drawDevice.ReleaseImage(canvasDpi);
                canvasDpi = drawDevice.AddImage(in canvasSize);
            }

            // Settings, selection and background picture are fetched once and shared by every
            // drawing step below.
            JunctionDrawSettings settings = (JunctionDrawSettings)GetCurrentDocument();
            SelectionSet selection = (SelectionSet)GetSelectedItems(DataRoot);
            ImageElement diagram = (ImageElement)GetSelectionSnapshot(DataRoot);
            if (diagram != null && diagram.HasContent())
            {
                // The picture is drawn at its own opacity before the layer is cleared, so the
                // geometry opacity does not dim it.
                PaintWithWidth(drawDevice, diagram, (float)diagram.Opacity);
                // SelectionTool is the type HitTest returns for the picture, so this outlines the
                // picture when it is the thing selected.
                if (selection.ContainsType<SelectionTool>())
                {
                    AddOverlayItem(diagram, drawDevice, settings.SelectionColour);
                }
            }

            if (GetShowJunctionGrid(settings))
            {
                DrawTurnOutline(drawDevice, GetCanvasBounds(), GetJunctionGridSize(settings), GetLightGrayColor());
            }

            // The layer is cleared to transparent so that, when composited, the picture and grid
            // show through wherever no junction item is drawn.
            drawDevice.ClearImage(canvasDpi, GetTransparentColor2());
            ApplyItemUpdate(drawDevice, o);

            Color background = GetLaneAndTurnBackgroundColour(settings);
            // Turn paths are drawn first, then lanes, then crossings, so later items paint over
            // earlier ones. Line width is the setting divided by ten, so a width of 5 draws at
            // 0.5.
            foreach (TurnPath path in (ConnectionRegistry)GetPedCrossingList(GetJunctionGeometry(DataRoot)))
            {
                DrawDirectionalArrow(GetNodeList(path), drawDevice, background, GetGraphicalLineWidth(settings) / 10d);
            }

            foreach (SignalLane lane in (LaneCollection)GetLanes(GetJunctionGeometry(DataRoot)))
            {
                DrawRightOfWayMarking(GetLaneConnections(lane), drawDevice, background, background, GetYellowColor());
            }

            foreach (PedCrossing crossing in (PedCrossingCollection)GetPedCrossings(GetJunctionGeometry(DataRoot)))
            {
                DrawConflictLine(GetCrossingData(crossing), drawDevice, GetLightGrayColor(), background);
            }

            // The lane conflict picked in the lane conflicts window: its longest pair of turns, the
            // stopping turn in the losing and the starting turn in the gaining colour, and a marker
            // on the point where they meet.
            LaneGroupIndex laneGroups = GetConflictGroups(DataRoot) != null ? (LaneGroupIndex)GetRoadMarkingsList(GetConflictGroups(DataRoot)) : null;
            // All three steps must succeed: a highlighted definition, a lane group found for its
            // stopping and starting lanes, and a PathSegment from that group. If any step fails,
            // nothing is highlighted.
            if (laneGroups != null && DataRoot.HighlightedLaneConflictDefinition.HasValue
                && ResolveConflictPoint(laneGroups, DataRoot.HighlightedLaneConflictDefinition.Value.StoppingLane, DataRoot.HighlightedLaneConflictDefinition.Value.StartingLane) is LaneGroup conflicts
                && GetLaneConnectionList(conflicts) is PathSegment conflict)
            {
                DrawDirectionalArrow(GetNodeList(GetEndItem(conflict)), drawDevice, GetLosingRightOfWayHighlightColour(settings), GetGraphicalLineWidth(settings) / 10d);
                DrawDirectionalArrow(GetNodeList(conflict.ToTurn()), drawDevice, GetGainingRightOfWayHighlightColour(settings), GetGraphicalLineWidth(settings) / 10d);
                // A width of 1.5 gives a filled circle of radius 0.75 at the segment's end
                // position.
                DrawMarker(drawDevice, GetEndPosition(conflict), 1.5, GetConflictMarkerColour(settings));
            }

            // The selection is drawn after the junction so it sits on top. Lanes get a label plus
            // a highlight when they carry an offset value. Crossings get a highlight line. Turns
            // get an arrow and arrowhead, plus a count when they have a marking list.
            foreach (INodeContainer<IGraphNode> item in selection)
            {
                if (item is SelectionGesture lane)
                {
                    DrawLabel(lane.CurrentNode(), drawDevice, settings.SelectionColour);
                    if (lane.GetOffsetValue() != null)
                    {
                        DrawHighlight(lane.CurrentNode(), drawDevice, settings.SelectionColour);
                    }
                }
                else if (item is CompositeGesture crossing)
                {
                    DrawHighlightLine(crossing.CurrentNode(), drawDevice, settings.SelectionColour);
                }
                else if (item is TurnGesture turn)
                {
                    DrawDirectionalArrow(turn.CurrentNode(), drawDevice, settings.SelectionColour, GetGraphicalLineWidth(settings) / 10d);
                    DrawArrowHead(turn.CurrentNode(), drawDevice, GetXonColour(settings));
                    if (GetMarkingList(turn) != null)
                    {
                        DrawArrowWithCount(turn.CurrentNode(), drawDevice, settings.SelectionColour, GetMarkingCount(GetMarkingList(turn)));
                    }
                }
            }

            // While a turn is being drawn from a lane end, a line follows the mouse and the lane
            // under it is outlined green when the turn is allowed, red when not.
            if (activeOperation is MouseInteractionController link)
            {
                // With no hovered lane, hover is null, no lane is outlined and the candidate flag
                // is false.
                HoverState hover = (HoverState)GetSecondEntry(link);
                DrawSelectionHighlight(drawDevice, (SignalLane)GetFirstEntry(link), hover?.Lane, hover != null && hover.IsCandidate, link.Mode);
            }

            // Calibration handles are drawn only when a picture with content exists and the
            // setting is on. They use the picture's own overlay items, set between
            // ClearItemSelection and RefreshItem.
            if (diagram != null && diagram.HasContent() && GetShowBackgroundCalibrationLine(settings))
            {
                ClearItemSelection(drawDevice);
                ApplyItemUpdateFor(drawDevice, GetOverlayItems(diagram));
                ((SegmentEditor)GetOverlayRegion(diagram)).DrawHandles(drawDevice, settings.CalibratorColour, selection.ContainsType<PointerGesture>());
                RefreshItem(drawDevice);
            }

            // The selection bounds are outlined only while a project is loaded.
            if (IsProjectLoaded())
            {
                DrawOutline(drawDevice, GetSelectionBounds(DataRoot));
            }

            // The finished layer is committed and then drawn over the whole client rectangle at
            // the analyzer's geometry opacity.
            CommitItem(drawDevice);
            RevertItem(drawDevice);
            DoubleRectangle frame = new DoubleRectangle(woPort);
            drawDevice.DrawImage(canvasDpi, in frame, GetGeometryOpacity(DataRoot));
        }
        #endregion

        //--------------------------------------//
        private void DrawSelectionHighlight(
            RendererBase rb,
            SignalLane geometryData,
            SignalLane boundData,
            bool calibrationData,
            MouseInteractionController.InteractionMode type)
        {
            // With a non-None mode the line starts from the lane geometry; with None it starts
            // from the lane's end point.
            PointD start;
            if (type != MouseInteractionController.InteractionMode.None)
            {
                start = GetLaneGeometry(geometryData);
            }
            else
            {
                start = geometryData.GetEnd();
            }

            // Green marks a lane under the mouse that can take the turn, red one that cannot. The
            // rubber-band line itself is always solid red, one pixel wide.
            Color color = calibrationData ? Color.Green : Color.Red;

            if (boundData != null)
            {
                DrawLabel(boundData.GetApproach(), rb, color);
            }

            rb.DrawLine3(in start, in anchorPoint, rb.ToPen(Color.Red, 1f, PenBase.DashStyle2.Solid));
        }

        //--------------------------------------//
        private void DrawMarker(
            RendererBase rb,
            PointD geometricCenter,
            double width,
            Color connectedColor)
        {
            // The width is a diameter and is halved into the radius, so 1.5 gives 0.75.
            rb.FillCircleColour(in geometricCenter, width / 2, in connectedColor);
        }

        //--------------------------------------//
        private void OnLayoutChanged(object sender, EventArgs e)
        {
            // Only the canvas is repainted here. The cached transform is kept.
            InvalidateControl5(canvasControl);
        }

        //--------------------------------------//
        #region Mouse POint
        private ISpatialItem HitTest(in PointD mousePoint, SelectionSet a)
        {
            // Hits are tried in a fixed priority and the first non-null result wins: crossings,
            // lanes, parts of the single selected turn, all turns, the calibration line, then the
            // picture. A crossing lying over a lane is therefore picked first.
            CompositeGesture crossing = ((PedCrossingCollection)GetPedCrossings(GetJunctionGeometry(DataRoot))).HitTest(in mousePoint);
            if (crossing != null)
            {
                return crossing;
            }

            SelectionGesture lane = ((LaneCollection)GetLanes(DataRoot.JunctionGeometry)).HitTest(in mousePoint);
            if (lane != null)
            {
                return lane;
            }

            TurnGesture turn = null;
            // The selected turn's own parts are tested only when exactly one turn is selected.
            if (((SelectionSet)GetSelectedItems(DataRoot)).TryGetSingle<TurnGesture>(out TurnGesture selectedTurn))
            {
                turn = selectedTurn.CurrentNode().HitTest(in mousePoint);
            }
            if (turn != null)
            {
                return turn;
            }

            turn = ((ConnectionRegistry)GetPedCrossingList(GetJunctionGeometry(DataRoot))).HitTest(in mousePoint);
            if (turn != null)
            {
                return turn;
            }

            // The calibration line can be picked only while it is shown, which keeps picking in
            // step with what DrawJunction paints.
            if (((JunctionDrawSettings)GetCurrentDocument()).ShowBackgroundLayoutImageCalibrationLine)
            {
                ImageElement diagram = DataRoot.GetDiagram();
                SegmentEditor calibrator = diagram?.GetCalibrator();
                PointerGesture calibrationLine = calibrator?.HitTest(in mousePoint);
                if (calibrationLine != null)
                {
                    return calibrationLine;
                }
            }

            // Returns null when there is no picture or the point misses it.
            object backgroundImage = GetSelectionSnapshot(DataRoot);
            SelectionTool imageResult = backgroundImage != null
                ? ((ImageElement)backgroundImage).HitTest(in mousePoint)
                : null;
            return imageResult;
        }
        #endregion
        //--------------------------------------//
        private void OnCanvasMouseUp(object sender, MouseEventArgs e)
        {
            // Nothing happens unless the selection holds exactly one item.
            if (!((SelectionSet)GetSelectedItems(DataRoot)).HasSingle())
            {
                return;
            }

            SelectionSet selection = DataRoot.SelectedItems;

            // A single crossing attaches the tool window and sends flag two. The return stops the
            // checks below from running.
            if (selection.TryGetSingle<CompositeGesture>(out CompositeGesture _))
            {
                (MdiParent as EditorForm)?.AttachToolWindow();
                DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
                return;
            }

            // A single lane or turn opens the list view and sends the default road state.
            if (selection.TryGetSingle<SelectionGesture>(out SelectionGesture _)
                || selection.TryGetSingle<TurnGesture>(out TurnGesture _))
            {
                (MdiParent as EditorForm)?.CreateListView();
                DataRoot.UpdateData(this, new FlagEventArgs(GetDefaultRoadState()));
                return;
            }

            // A single calibration line or picture first applies the editor's pending changes,
            // when the parent is an EditorForm. The selection data is updated in either case.
            if (selection.TryGetSingle<PointerGesture>(out PointerGesture _)
                || selection.TryGetSingle<SelectionTool>(out SelectionTool _))
            {
                if (MdiParent is EditorForm editor)
                    ApplyPendingChanges(editor);
                UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadState()));
            }
        }
    }
}
