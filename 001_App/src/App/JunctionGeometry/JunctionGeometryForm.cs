namespace App.JunctionGeometry
{
    using System;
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
    using Drawing.Transforms;
    using Geometry.Sizes;
    using Geometry5;
    using Junction.Drawing;
    using JunctionLanes;
    using kv;
    using MdiPinning;
    using Pens2;
    using Rendering3;
    using Routing3;
    using SegmentEditing;
    using Selection;
    using Spatial;
    using ToolStripHosts;
    using TrafficSignals;
    using TrafficSignals.Conflicts;

    public partial class JunctionGeometryForm : PinnableMdiForm
    {
        private double ScaleValue;
        private bool isDirty;
        private PointD LayoutSettings;
        private PointD panOffset;
        private object overlay;
        private PointD anchorPoint;
        private object activeOperation;
        private object hoverItem;
        private object lastTarget;
        private readonly bool allowBackgroundSelection;
        private PointD? cachedPoint;
        private readonly RendererBase drawDevice;
        private int canvasDpi;
        private object ResourceHandle;
        private object gridState;
        private object SelectionCountItem;
        private object rulerState;
        private object FirstTypeItem;
        private object IfSelectedItem;
        private object layerState;
        private object anchorState;
        private object handleState;
        private object edgeState;
        private object canvasControl;
        private object markerState;
        private object pathState;
        private object shapeState;
        private object labelTarget;
        private object imageState;
        private object brushState;
        private object hasNoPointsItem;
        private object fontState;
        private object colorState;
        private object lineState;
        private object arcState;
        private object polyState;
        private object rectState;
        private object ellipseState;
        private object opacitySlider;
        private object gridVisibleItem;
        private object opacityTextBox;
        private object mirrorState;
        private object alignState;
        private object allowSelectionItem;
        private object scaleBar;
        private object gridBar;
        private object snapBar;
        private object rulerBar;
        private object labelBar;
        private object frameBar;
        private object layerBar;
        private object anchorBar;
        private object handleBar;
        private object edgeBar;
        private object markerBar;
        private object pathBar;
        private object shapeBar;
        private object startLaneItems;
        private object endLaneItems;
        private object brushBar;
        private object crossingMenu;
        private object fontBar;
        private object colorBar;
        private object lineBar;
        private object arcBar;
        private object geometryOpacitySlider;
        private object geometryOpacityTextBox;
        private object redoStack;
        private object clipboardState;
        private object defaultMenu;
        private object cursorBar;
        private object backgroundSelectMenuItem;
        private object sceneBar;
        private object backgroundLayoutImage;
        private object viewBar;
        private object deleteMenuItem;
        private object copyMenuItem;
        private object duplicateMenuItem;
        private object statusBar;
        private object lockMenuItem;
        private object rotateMenuItem;
        private object menuState;
        private object menuBar;
        private object alignMenuItem;
        private object distributeMenuItem;
        private object infoState;
        internal static object SharedInstance;

        public JunctionGeometryForm()
        {
            InitializeCore();
            InitializeComponent();

            drawDevice = GraphicsSystem.GetRenderer();

            // The renderer's image slot is sized from the canvas client area at construction time
            // and is not re-sized in this code.
            DoubleSize canvasSize = (DoubleSize)GetClientRectangle(canvasControl).Size;
            canvasDpi = drawDevice.AddImage(in canvasSize);

            ((Control)canvasControl).MouseWheel += new MouseEventHandler(OnCanvasMouseMove);
            ConflictAnalyzer.AddResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
            AddIdleHandler(new EventHandler(UpdateControlStates));

            // The constructor starts at 1.0 zoom with no pan and no cached overlay, so the first
            // paint builds the transform from these defaults.
            ScaleValue = 1.0;

            LayoutSettings = new PointD(0, 0);
            panOffset = new PointD(0, 0);
            overlay = null;

            allowBackgroundSelection = false;
        }

        private void ApplyToolbarLayout(object sender, EventArgs e)
        {
            // The two opacity sliders run from 0 to 10000. The scale slider runs between the
            // converted values of 5000 and 25000, with ticks every 2500.
            SetPinned(false);

            ((TrackBarHost)opacitySlider).TrackBar().Maximum = 10000;
            ((TrackBarHost)opacitySlider).TrackBar().Minimum = 0;
            ((TrackBarHost)opacitySlider).TrackBar().TickFrequency = 1000;
            ((TrackBarHost)opacitySlider).TrackBar().SmallChange = 100;
            ((TrackBarHost)opacitySlider).TrackBar().LargeChange = 1000;
            ((TrackBarHost)opacitySlider).TrackBar().BackColor = ProfessionalColors.ToolStripGradientBegin;
            ((ToolStripItem)opacitySlider).BackColor = ProfessionalColors.ToolStripGradientBegin;

            ((TrackBarHost)geometryOpacitySlider).TrackBar().Maximum = 10000;
            ((TrackBarHost)geometryOpacitySlider).TrackBar().Minimum = 0;
            ((TrackBarHost)geometryOpacitySlider).TrackBar().TickFrequency = 1000;
            ((TrackBarHost)geometryOpacitySlider).TrackBar().SmallChange = 100;
            ((TrackBarHost)geometryOpacitySlider).TrackBar().LargeChange = 1000;
            ((TrackBarHost)geometryOpacitySlider).TrackBar().BackColor = ProfessionalColors.ToolStripGradientBegin;
            ((ToolStripItem)geometryOpacitySlider).BackColor = ProfessionalColors.ToolStripGradientBegin;

            ((TrackBarHost)scaleBar).TrackBar().Minimum = ConvertToInt(5000d);
            ((TrackBarHost)scaleBar).TrackBar().Maximum = ConvertToInt(25000d);
            ((TrackBarHost)scaleBar).TrackBar().TickFrequency = 2500;
            ((TrackBarHost)scaleBar).TrackBar().SmallChange = 1000;
            ((TrackBarHost)scaleBar).TrackBar().LargeChange = 2500;
            ((TrackBarHost)scaleBar).TrackBar().BackColor = ProfessionalColors.ToolStripGradientBegin;
            ((ToolStripItem)scaleBar).BackColor = ProfessionalColors.ToolStripGradientBegin;

            // The stored scale is converted before it is pushed to the zoom slider, so the slider
            // position and ScaleValue stay in the same units.
            ScaleValue = ConvertDouble(ScaleValue);
            ApplyZoomToTrackBar(ScaleValue);
            RefreshOpacityControls();

            // Editor events are only subscribed when the form is hosted in an EditorForm. Under
            // any other parent, content and selection changes are not received.
            EditorForm editor = MdiParent as EditorForm;
            if (editor != null)
            {
                editor.AddContentChanged(new EventHandler<global::Events.FlagEventArgs>(ShiftKeyChanged));
                editor.AddSelectionChanged(new EventHandler<StateEventArgs>(HandleNoOpEvent));
            }
        }

        #region Update Data

        public ConflictAnalyzer DataRoot => (ConflictAnalyzer)GetDataRoot8();

        public override string FormName => "quickGreen";

        #endregion

        //--------------------------------------//
        #region UpdateData Method
        public void UpdateData(object sender, FlagEventArgs e)
        {
            // A change to any of these four flags alters what is drawn or how opaque it is. The
            // opacity controls are refreshed before the canvas is invalidated so that the repaint
            // uses the new values.
            if (IsFirstFlagSet(e) || IsSelectable(e) || IsLocked(e) || IsVisibleFlag(e))
            {
                RefreshOpacityControls();
                ((Control)canvasControl).Invalidate();
            }

            // Only events carrying this flag go on to the logged invalidation below. All other
            // events stop after the optional redraw above.
            if (!IsReadOnly(e))
            {
                return;
            }

            // The dispatch is created separately before and after the invalidation, so each log
            // line reflects the state at that moment. When verbose logging is off, no dispatch is
            // returned and nothing is formatted.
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

            log = Logger.CreateDispatch(GetActiveProject(), Logger.LogLevel.Verbose);
            if (log.HasValue)
            {
                log.Value.Write(
                    (string)FormatText(GetItemById(85316), GetRoadState(e), DataRoot.IsCalculating()),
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
            // The transform is built lazily from the current scale and layout. Anything that
            // changes ScaleValue or LayoutSettings must call ClearOverlay, or painting keeps using
            // the old transform.
            if (overlay == null)
            {
                overlay = (TransformStack)CreatePoint(ScaleValue, LayoutSettings);
            }
            return (TransformStack)overlay;
        }

        private void ClearOverlay()
        {
            overlay = null;
        }
        #endregion

        //--------------------------------------//
        #region Paint Method
        private void OnCanvasPaint(object sender, PaintEventArgs e)
        {
            // The overlay must be fetched before drawing begins, because it is passed to the item
            // update between the begin and reset calls on the shared renderer.
            TransformStack o = GetOverlay();
            var woPort = GetClientRectangle(canvasControl);
            var fillColor = GetWhiteColor();
            drawDevice.BeginDrawDevice((Graphics)GetPaintGraphics(e), woPort, fillColor);
            ApplyItemUpdate(drawDevice, o);
            ResetItemState(drawDevice);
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
            PointD start;
            // While an interaction mode is active, the line starts from the lane geometry. With no
            // mode active, it starts from the lane end instead. In both cases it runs to
            // anchorPoint.
            if (type != MouseInteractionController.InteractionMode.None)
            {
                start = GetLaneGeometry(geometryData);
            }
            else
            {
                start = geometryData.GetEnd();
            }

            // Green marks calibration data and red marks everything else. Only the label takes
            // this colour; the connecting line is always red.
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
            // The circle is drawn with a radius of half the width. For example, a width of 8 gives
            // a radius of 4.
            rb.FillCircleColour(in geometricCenter, width / 2, in connectedColor);
        }

        //--------------------------------------//
        private void OnLayoutChanged(object sender, EventArgs e)
        {
            InvalidateControl5(canvasControl);
        }

        //--------------------------------------//
        #region Mouse POint
        private ISpatialItem HitTest(in PointD mousePoint, SelectionSet a)
        {
            // Hit-test priority is fixed: pedestrian crossings first, then lanes, then turns, then
            // the calibration line, then the background image. An item drawn over another only
            // wins if it comes earlier in this chain, so reordering changes what a click on
            // overlapping geometry selects.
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
            // Turn hit-testing only starts from the current node of a turn that is already the
            // single selection. With nothing selected, or more than one item selected, this step
            // is skipped and the search falls through to the connection registry.
            if (((SelectionSet)GetSelectedItems(DataRoot)).TryGetSingle<TurnGesture>(out TurnGesture selectedTurn))
            {
                turn = selectedTurn.CurrentNode().ifa(in mousePoint);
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

            // The calibration line can only be hit while the draw settings show it, so a hidden
            // line never steals clicks from the background image. A missing diagram or calibrator
            // gives null and falls through.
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

            // This is the last resort. If no background snapshot exists the method returns null,
            // meaning nothing is under the pointer.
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
            // The matching editor is only opened for exactly one selected item. An empty selection
            // or a multi-selection ends here without raising any update.
            if (!((SelectionSet)GetSelectedItems(DataRoot)).HasSingle())
            {
                return;
            }

            SelectionSet selection = DataRoot.SelectedItems;

            // Branches are checked in the same type order as the hit test. Each one opens its
            // editor and then raises an update so the other views redraw for the new selection;
            // each returns so that only one editor opens per click.
            if (selection.TryGetSingle<CompositeGesture>(out CompositeGesture _))
            {
                (MdiParent as EditorForm).AttachToolWindow();
                DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
                return;
            }

            if (selection.TryGetSingle<SelectionGesture>(out SelectionGesture _)
                || selection.TryGetSingle<TurnGesture>(out TurnGesture _))
            {
                (MdiParent as EditorForm).CreateListView();
                DataRoot.UpdateData(this, new FlagEventArgs(GetDefaultRoadState()));
                return;
            }

            // Calibration lines and background images share one path. Pending changes are applied
            // before the selection update is raised, so the update sees the applied values.
            if (selection.TryGetSingle<PointerGesture>(out PointerGesture _)
                || selection.TryGetSingle<SelectionTool>(out SelectionTool _))
            {
                ApplyPendingChanges(MdiParent as EditorForm);
                UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadState()));
            }
        }
    }
}
