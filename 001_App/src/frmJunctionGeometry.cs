/*
 * Runs an interactive plan view of a junction: presses are hit-tested against pedestrian
 * crossings, lanes, turn paths, the calibration line and the background image,
 * DataRoot.SelectedItems is updated, and left presses become drag operations finished on release,
 * shift-wheel turns become rotate operations and plain wheel turns zoom. Menu and toolbar edits
 * change the model, usually record an undo checkpoint, and broadcast through DataRoot.UpdateData,
 * as finished drag and rotate operations do. Zoom and pan in _canvasScale and _canvasOffset feed a
 * cached ViewTransform that maps panel pixels to plan coordinates, and both are saved in form
 * settings XML. Control states are recomputed on each Application.Idle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

public partial class frmJunctionGeometry : PinnableForm
{
    #region Constructors

    /// <summary>
    /// Builds the controls, creates the renderer, subscribes to DataHub and Application.Idle, and
    /// sets the starting view state. The DataHub subscription is removed in Dispose and the Idle
    /// subscription in frmJunctionGeometry_FormClosing, so any subscription added here needs a
    /// matching removal in one of those two places.
    /// </summary>
    public frmJunctionGeometry()
    {
        InitializeComponent_1();
        // The renderer field is readonly, so it can only be assigned in the constructor;
        // RenderPlanGraphics draws through it on every paint.
        _graphicsRenderer = GraphicsRendererFactory.smethod_2();

        // This must follow InitializeComponent_1, which creates pnlPlanGraphics and gives it its
        // designer size; before that call the field is null and reading ClientRectangle would
        // throw.
        var clientSize = (DeviceSize)pnlPlanGraphics.ClientRectangle.Size;
        _devicePixelWidth = _graphicsRenderer.vmethod_1(in clientSize);

        // MouseWheel is not wired in InitializeComponent_1 alongside the other panel mouse events,
        // so it is attached here by hand; the handler drives both zooming and shift-wheel
        // rotation.
        pnlPlanGraphics.MouseWheel += pnlPlanGraphics_MouseWheel;

        // Registers UpdateData through DataHub.smethod_0; Dispose passes the same method group to
        // DataHub.smethod_1 to remove it.
        DataHub.smethod_0(UpdateData);

        // Application.Idle is a static event, so this handler keeps the form reachable and keeps
        // running until frmJunctionGeometry_FormClosing detaches it.
        Application.Idle += UpdateControlStates;

        // Starts at scale 1.0 with no pan; frmJunctionGeometry_Load clamps the scale again and
        // SetFormSettingsFromXML may replace both values.
        _canvasScale = 1.0;
        _canvasOffset = new WorldPoint(0.0, 0.0);
        _mouseDownPoint = new WorldPoint(0.0, 0.0);
        // Null makes the first GetViewTransform call build the transform from the scale and offset
        // assigned just above.
        _cachedViewTransform = null;
        // The flag is readonly and assigned only here, so its value is fixed for the lifetime of
        // the form; GetHoverInfoAt checks it before recording _hoverControlPointPosition.
        _DEBUGGING_DEBUGGING_DEBUGGING = false;
    }
    #endregion

    #region Fields

    /// <summary>
    /// Zoom factor. ClampZoomScale bounds it to 0.1..10.0 where it is loaded from XML or stepped by
    /// the wheel and zoom buttons; CreateViewTransform multiplies it by 10 and the zoom slider
    /// shows it multiplied by 10000.
    /// </summary>
    private double _canvasScale;
    /// <summary>
    /// Set when a left press lands on empty canvas and cleared on release or when a press hits an
    /// item, so it marks a press that started on empty space.
    /// </summary>
    private bool _mouseDragging;
    /// <summary>
    /// Panel pixel position of that empty-canvas press, cast straight from e.Location without going
    /// through the view transform, unlike _cursorPosition which is in plan coordinates.
    /// </summary>
    private WorldPoint _mouseDownPoint;
    /// <summary>
    /// Pan origin, fed to OriginMarkerLayer by CreateViewTransform; change it through SetPanOrigin
    /// so the cached transform is dropped at the same time.
    /// </summary>
    private WorldPoint _canvasOffset;

    /// <summary>
    /// Lazily built by GetViewTransform and reset to null by InvalidateViewTransform. Any change to
    /// _canvasScale or _canvasOffset that skips the reset leaves coordinate conversion and painting
    /// on the old zoom and pan.
    /// </summary>
    private ViewTransform _cachedViewTransform;
    /// <summary>
    /// Last press position in plan coordinates. The add-lane and add-crossing menu handlers pass it
    /// on, DrawLaneEndpointDragFeedback draws its line to it, and ShiftKeyChanged reruns hover
    /// detection at it.
    /// </summary>
    private WorldPoint _cursorPosition;

    /// <summary>
    /// The left-button drag in progress, created in pnlPlanGraphics_MouseDown and ended in
    /// pnlPlanGraphics_MouseUp or CancelActiveOperations; while it is non-null a new press skips
    /// hit-testing and selection changes entirely.
    /// </summary>
    private DragOperationBase _activeFrmJunctionGeometryGraphicalOperation;
    /// <summary>
    /// Shift-wheel rotation in progress, created in pnlPlanGraphics_MouseWheel. It ends through its
    /// end event or the next mouse press, or is cancelled by Escape, and while it exists further
    /// shift-wheel turns rotate it instead of zooming.
    /// </summary>
    private RotateOperationBase _pointerOverOverlayGraphics;
    /// <summary>
    /// Hover description last applied by UpdateCursorAndStatusTextBasedUponOverlayGraphics; callers
    /// store the new value after calling that method so its change test compares against the
    /// previous description.
    /// </summary>
    private HoverInfo _pointerOverOverlayGraphicsCreation;
    private readonly bool _DEBUGGING_DEBUGGING_DEBUGGING;

    /// <summary>
    /// Marker position written by GetHoverInfoAt, cleared to null at the start of each hover query
    /// and set only while the debug flag is on.
    /// </summary>
    private WorldPoint? _hoverControlPointPosition;

    private readonly GraphicsRenderer _graphicsRenderer;
    /// <summary>
    /// Computed once in the constructor from the panel's client size via vmethod_1.
    /// </summary>
    private int _devicePixelWidth;

    private System.ComponentModel.Container components;

    #endregion
    #region Event Handlers

    /// <summary>
    /// Configures the three LabeledTrackBar ranges before any zoom or opacity value is written to
    /// them, then brings the zoom and opacity controls into line with the stored scale and model,
    /// and finally attaches to the MDI parent's events. Dispose detaches those parent handlers in
    /// the same way.
    /// </summary>
    private void frmJunctionGeometry_Load(object sender, EventArgs e)
    {
        method_14(false);

        // Opacity sliders work in ten-thousandths: 0..10000 maps to opacity 0.00..1.00, a small
        // step of 100 is 0.01 and a large step of 1000 is 0.1. backgroundOpacityChanged and
        // GeometryOpacityChanged divide by 10000.0 to turn the slider value back into an opacity.
        tbrBackgroundOpacity.method_0().Maximum = 10000;
        tbrBackgroundOpacity.method_0().Minimum = 0;
        tbrBackgroundOpacity.method_0().TickFrequency = 1000;
        tbrBackgroundOpacity.method_0().SmallChange = 100;
        tbrBackgroundOpacity.method_0().LargeChange = 1000;
        // Both the hosted control returned by method_0 and the tool strip host are given the same
        // tool strip gradient colour.
        tbrBackgroundOpacity.method_0().BackColor = ProfessionalColors.ToolStripGradientBegin;
        tbrBackgroundOpacity.BackColor = ProfessionalColors.ToolStripGradientBegin;

        tbrGeometryOpacity.method_0().Maximum = 10000;
        tbrGeometryOpacity.method_0().Minimum = 0;
        tbrGeometryOpacity.method_0().TickFrequency = 1000;
        tbrGeometryOpacity.method_0().SmallChange = 100;
        tbrGeometryOpacity.method_0().LargeChange = 1000;
        tbrGeometryOpacity.method_0().BackColor = ProfessionalColors.ToolStripGradientBegin;
        tbrGeometryOpacity.BackColor = ProfessionalColors.ToolStripGradientBegin;

        // The zoom slider also holds scale times 10000, so 5000..25000 covers scale 0.5..2.5 only,
        // while ClampZoomScale allows 0.1..10.0; UpdateZoomControls pins the slider to its ends
        // for scales outside this band.
        stsZoomTrackbar.method_0().Minimum = 5000;
        stsZoomTrackbar.method_0().Maximum = 25000;
        stsZoomTrackbar.method_0().TickFrequency = 2500;
        stsZoomTrackbar.method_0().SmallChange = 1000;
        stsZoomTrackbar.method_0().LargeChange = 2500;
        stsZoomTrackbar.method_0().BackColor = ProfessionalColors.ToolStripGradientBegin;
        stsZoomTrackbar.BackColor = ProfessionalColors.ToolStripGradientBegin;

        // The scale is clamped again before the controls are synced; for the constructor's 1.0
        // this changes nothing. The opacity sliders are then loaded from the model.
        _canvasScale = ClampZoomScale(_canvasScale);
        UpdateZoomControls(_canvasScale);
        InitializeNonPersistantFormControlsAspects();

        // The as cast yields null when the form has no frmMain MDI parent, in which case the
        // shift-key and main-form-state handlers are never attached and ShiftKeyChanged never
        // runs.
        frmMain mainForm = this.MdiParent as frmMain;
        if (mainForm != null)
        {
            mainForm.method_0(ShiftKeyChanged);
            mainForm.method_2(OnMainFormStateChanged);
        }
    }



    /// <summary>
    /// Reads AppState.DataRoot on every access rather than keeping a reference, so each event in
    /// this form works on whatever data root AppState holds at that moment.
    /// </summary>
    public DataHub DataRoot
    {
        get { return AppState.DataRoot; }
    }

    /// <summary>
    /// Constant identifier returned to the PinnableForm base, independent of the window text.
    /// </summary>
    public override string FormName
    {
        get
        {
            return "JunctionGeometryForm";
        }
    }


    /// <summary>
    /// Handles DataHub notifications. When any of the four change kinds tested first is set, the
    /// opacity sliders are reloaded from the model before the panel is invalidated, so the sliders
    /// match the model's current opacities. The method_7 branch only repaints, wrapped in verbose
    /// start and end log entries that include e.method_0() and DataRoot.method_1().
    /// </summary>
    public void UpdateData(object sender, DataUpdateEventArgs e)
    {
        if (e.method_1() ||
            e.method_2() ||
            e.method_4() ||
            e.method_3())
        {
            InitializeNonPersistantFormControlsAspects();
            pnlPlanGraphics.Invalidate();
        }

        if (e.method_7())
        {
            // Logger.smethod_9 returns a nullable writer, and the message string is only formatted
            // when it has a value.
            LogWriter? logWriter = Logger.smethod_9(LogSource.smethod_5(), Logger.LogLevel.Verbose);
            if (logWriter.HasValue)
            {
                logWriter.GetValueOrDefault().method_5(
                string.Format("Start frmJunctionGeometry.UpdateData after ConflictCalculationsFinished - {0} Results:{1}", e.method_0(), DataRoot.method_1()),
                "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\JunctionGeometryForms\\JunctionGeometryView\\frmJunctionGeometry.cs", "UpdateData", 142);
            }
            pnlPlanGraphics.Invalidate();
            logWriter = Logger.smethod_9(LogSource.smethod_5(), Logger.LogLevel.Verbose);
            // The writer is fetched again after the invalidate rather than reused; a null result
            // ends the method and skips the end entry.
            if (!logWriter.HasValue)
            {
                return;
            }
            logWriter.GetValueOrDefault().method_5(
            string.Format("End   frmJunctionGeometry.UpdateData after ConflictCalculationsFinished - {0} Results:{1}", e.method_0(), DataRoot.method_1()),
            "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\JunctionGeometryForms\\JunctionGeometryView\\frmJunctionGeometry.cs", "UpdateData", 144);
        }

    }


    /// <summary>
    /// Reads the live keyboard state through Control.ModifierKeys instead of an event's modifier
    /// flags, so the result reflects the key at the moment of the call.
    /// </summary>
    public bool IsControlDown()
    {
        // Control is currently held down
        return (Control.ModifierKeys & Keys.Control) == Keys.Control;
    }

    /// <summary>
    /// Same live check as IsControlDown, used both when a press chooses an endpoint drag and when
    /// the wheel chooses rotation over zoom.
    /// </summary>
    public bool IsShiftDown()
    {
        // Shift is currently held down
        return (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
    }


    /// <summary>
    /// Returns the cached transform, building it from the current _canvasScale and _canvasOffset
    /// only on the first call after InvalidateViewTransform; painting, coordinate conversion and
    /// GetVisibleWorldRect all go through here.
    /// </summary>
    private ViewTransform GetViewTransform()
    {
        if (_cachedViewTransform == null)
        {
            _cachedViewTransform = CreateViewTransform(_canvasScale, _canvasOffset);
        }
        return _cachedViewTransform;
    }

    /// <summary>
    /// Call after any change to zoom or pan; the next GetViewTransform call then rebuilds the
    /// transform.
    /// </summary>
    private void InvalidateViewTransform()
    {
        _cachedViewTransform = null;
    }

    /// <summary>
    /// Paints the plan: the renderer is bound to the paint event's Graphics and the panel's client
    /// rectangle with a white background, handed the current view transform through vmethod_19, and
    /// then vmethod_0 is called, in that order.
    /// </summary>
    private void RenderPlanGraphics(object sender, PaintEventArgs e)
    {
        var viewTransform = GetViewTransform();
        Rectangle clientRectangle = pnlPlanGraphics.ClientRectangle;
        Color backgroundColour = Color.White;
        _graphicsRenderer.BeginDrawDevice(e.Graphics, in clientRectangle, in backgroundColour);
        _graphicsRenderer.vmethod_19(viewTransform);
        _graphicsRenderer.vmethod_0();
    }

    /// <summary>
    /// Draws feedback while a lane endpoint is dragged. The target lane, if any, is outlined green
    /// when the drop is valid and red otherwise, and a red line of width 1 runs from the dragged
    /// lane's endpoint to _cursorPosition. For EndpointSide.Start the endpoint is
    /// draggedLane.method_13(); any other side uses method_11(). A null targetLane skips the
    /// outline but still draws the line.
    /// </summary>
    private void DrawLaneEndpointDragFeedback(GraphicsRenderer overlayGraphicsRenderer, Lane draggedLane, Lane targetLane, bool isValidTarget, LaneEndpointDragOperation.EndpointSide endpointSide)
    {
        var laneCoord = endpointSide != LaneEndpointDragOperation.EndpointSide.Start ? draggedLane.method_11() : draggedLane.method_13();
        var laneColour = isValidTarget ? Color.Green : Color.Red;
        targetLane?.method_1().method_3(overlayGraphicsRenderer, laneColour);
        Color dragLineColour = Color.Red;
        overlayGraphicsRenderer.vmethod_23(in laneCoord, in _cursorPosition, overlayGraphicsRenderer.method_8(in dragLineColour, 1f, default));
    }

    /// <summary>
    /// Takes a diameter while the renderer call takes a radius, so it is halved: a diameter of 4.0
    /// draws with radius 2.0.
    /// </summary>
    private void DrawCircleMarker(GraphicsRenderer renderer, WorldPoint centre, double diameter, Color colour)
    {
        renderer.method_20(in centre, diameter / 2.0, in colour);
    }



    /// <summary>
    /// The panel is anchored on all four sides and resizes with the form; invalidating repaints the
    /// whole client area at the new size.
    /// </summary>
    private void pnlPlanGraphics_Resize(object sender, EventArgs e)
    {
        pnlPlanGraphics.Invalidate();
    }

    /// <summary>
    /// Hit-tests one plan point in a fixed priority order and returns the first match: pedestrian
    /// crossing, lane, a hit on the currently selected turn path, any turn path, the calibration
    /// line while it is shown, then the background image. Null means nothing is under the point.
    /// Because crossings are tested first, a crossing drawn over a lane is picked ahead of the
    /// lane.
    /// </summary>
    private ISelectableItem FindSelectableAt(in WorldPoint mousePoint, SelectionSet selectedItems)
    {
        var containingCrossingFromMousePosition = DataRoot.JunctionGeometry.PedCrossings.method_12(in mousePoint);
        if (containingCrossingFromMousePosition != null)
        {
            return containingCrossingFromMousePosition;
        }
        else
        {
            var forceLaneInsteadofTurnPath = DataRoot.JunctionGeometry.Lanes.method_19(in mousePoint);
            if (forceLaneInsteadofTurnPath != null)
            {
                return forceLaneInsteadofTurnPath;
            }
            else
            {
                ISelectableItem graphicalSelectionObjectAtGivenMousePosition = null;
                // When a TurnPathGraphic is selected its own hit test runs before the general turn
                // path search, so where paths overlap the selected path wins.
                if (DataRoot.SelectedItems.method_29<TurnPathGraphic>(out TurnPathGraphic selectedTurnPath))
                {
                    var selectedTurnPath_TrueIfHitControlPointIsOfSelectedTurnPath = selectedTurnPath.imethod_2().method_5(in mousePoint);
                    graphicalSelectionObjectAtGivenMousePosition = selectedTurnPath_TrueIfHitControlPointIsOfSelectedTurnPath;
                }
                if (graphicalSelectionObjectAtGivenMousePosition == null)
                {
                    var selectedTurnPath_OrTurnPathAtTheMousePosition = DataRoot.JunctionGeometry.method_0().method_4(in mousePoint);
                    graphicalSelectionObjectAtGivenMousePosition = selectedTurnPath_OrTurnPathAtTheMousePosition;
                }
                if (graphicalSelectionObjectAtGivenMousePosition == null)
                {
                    // The calibration line is hit-testable only while the user setting shows it; a
                    // null from method_5() or method_11() yields no hit through the
                    // null-conditional chain.
                    if (AppState.smethod_12().ShowBackgroundLayoutImageCalibrationLine)
                    {
                        CalibrationLineGraphic foundCalibrationPointInMousePosition = DataRoot.method_5()?.method_11()?.method_12(in mousePoint);
                        if (foundCalibrationPointInMousePosition != null)
                        {
                            return foundCalibrationPointInMousePosition;
                        }
                    }
                    // Background image hits are returned even when background selection is
                    // switched off; pnlPlanGraphics_MouseDown discards them in that case.
                    BackgroundImageGraphic backgroundLayout_AtLocationGivenMousePosition = DataRoot.method_5()?.method_14(in mousePoint);
                    if (backgroundLayout_AtLocationGivenMousePosition != null)
                    {
                        return backgroundLayout_AtLocationGivenMousePosition;
                    }
                    return graphicalSelectionObjectAtGivenMousePosition;
                }
                return graphicalSelectionObjectAtGivenMousePosition;
            }
        }
    }

    /// <summary>
    /// Calls into the MDI parent for a single-type selection: crossings go to method_69, lanes and
    /// turn paths to method_67, the calibration line and background image to method_74, the same
    /// calls the edit and calibrate handlers make. Each path broadcasts the smethod_0 change kind
    /// and returns; any other selection does nothing.
    /// </summary>
    private void pnlPlanGraphics_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        // The press that precedes a double-click has already gone through
        // pnlPlanGraphics_MouseDown, so this reads the selection as that press left it.
        if (DataRoot.SelectedItems.method_7())
        {
            SelectionSet selectedItems = DataRoot.SelectedItems;
            if (selectedItems.method_29<PedCrossingGraphic>(out PedCrossingGraphic foundPedCrossingInDrawingSpace))
            {
                (this.MdiParent as frmMain).method_69();
                DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
                return;
            }
            CalibrationLineGraphic foundBackgroundLayoutCalibrationPointInDrawingSpace_unused;
            LaneGraphic foundLaneInDrawingSpace;
            BackgroundImageGraphic foundBackgroundLayoutInDrawingSpace;
            TurnPathGraphic foundTurnPathInDrawingSpace;
            // Short-circuit evaluation means the TurnPathGraphic test runs only when no
            // LaneGraphic is found.
            if (selectedItems.method_29<LaneGraphic>(out foundLaneInDrawingSpace) || selectedItems.method_29<TurnPathGraphic>(out foundTurnPathInDrawingSpace))
            {
                (this.MdiParent as frmMain).method_67();
                DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
                return;
            }
            if (selectedItems.method_29<CalibrationLineGraphic>(out foundBackgroundLayoutCalibrationPointInDrawingSpace_unused) || selectedItems.method_29<BackgroundImageGraphic>(out foundBackgroundLayoutInDrawingSpace))
            {
                (this.MdiParent as frmMain).method_74();
                DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
                return;
            }
        }
    }

    /// <summary>
    /// Central press handler. It converts the press to plan coordinates and completes any pending
    /// shift-wheel rotation. When no drag is active it hit-tests with FindSelectableAt, updates
    /// DataRoot.SelectedItems by button and Ctrl state, broadcasts the selection, and then either
    /// starts a drag operation for the left button or shows the context menu for the right. A press
    /// on empty canvas clears the selection and, with the left button, starts an empty-space drag.
    /// </summary>
    private void pnlPlanGraphics_MouseDown(object sender, MouseEventArgs e)
    {
        // Stored first so the hit test, the drag start point and later menu commands such as Add
        // Lane all use this press position.
        _cursorPosition = ConvertScreenCoordinatesToGraphicsCanvasCoordinates(e.Location);

        // A pending rotation is completed by the press rather than cancelled: vmethod_3 is called,
        // its update args are broadcast when present, and the reference is dropped so the next
        // shift-wheel turn starts a new operation.
        if (_pointerOverOverlayGraphics != null)
        {
            _pointerOverOverlayGraphics.vmethod_3();
            if (_pointerOverOverlayGraphics.method_2() != null)
            {
                DataRoot.UpdateData(this, _pointerOverOverlayGraphics.method_2());
            }
            _pointerOverOverlayGraphics = null;
        }

        // While a drag is already active the press leaves the selection untouched and starts no
        // second operation; only the rotation step above applies.
        if (_activeFrmJunctionGeometryGraphicalOperation == null)
        {
            var graphicalSelectionObjectAtGivenMousePosition = FindSelectableAt(in _cursorPosition, DataRoot.SelectedItems);
            // Treats a background image hit as empty canvas while background selection is
            // disallowed, so the press clears the selection instead of picking the image.
            if (graphicalSelectionObjectAtGivenMousePosition is BackgroundImageGraphic && !DataRoot.AllowBackgroundLayoutImageSelection)
            {
                graphicalSelectionObjectAtGivenMousePosition = null;
            }

            if (graphicalSelectionObjectAtGivenMousePosition == null)
            {
                // Cleared before the context menu is chosen, so GetContextMenuForSelection sees
                // the emptied selection.
                DataRoot.SelectedItems.Clear();
                if (e.Button == MouseButtons.Right)
                {
                    var contextMenuSetForGraphicalContext = GetContextMenuForSelection(DataRoot.SelectedItems);
                    contextMenuSetForGraphicalContext?.Show(pnlPlanGraphics, e.Location);
                    pnlPlanGraphics.Invalidate();
                }
                else if (e.Button == MouseButtons.Left)
                {
                    // The start point of an empty-space drag is kept in panel pixels, not plan
                    // coordinates.
                    _mouseDragging = true;
                    _mouseDownPoint = (WorldPoint)e.Location;
                }
            }
            else
            {
                // A press on an item never counts as an empty-space drag.
                _mouseDragging = false;

                // Membership is captured before any change and updated by the branches that toggle
                // it; a plain left press that replaces the selection leaves it false, which
                // decides the multi-item drag test below.
                bool isItemSelected = DataRoot.SelectedItems.method_21(graphicalSelectionObjectAtGivenMousePosition, 0u);
                if (e.Button == MouseButtons.Left)
                {
                    // Left press without Ctrl: an item that is already selected is removed and
                    // added again, leaving the rest of the selection in place so a multi-item drag
                    // can follow, while an unselected item replaces the whole selection. With Ctrl
                    // the item's membership is toggled.
                    if (!IsControlDown())
                    {
                        if (isItemSelected)
                        {
                            DataRoot.SelectedItems.method_16(graphicalSelectionObjectAtGivenMousePosition, 0u);
                            DataRoot.SelectedItems.method_13(graphicalSelectionObjectAtGivenMousePosition);
                        }
                        else
                        {
                            DataRoot.SelectedItems = new SelectionSet(graphicalSelectionObjectAtGivenMousePosition);
                        }
                    }
                    else if (!isItemSelected)
                    {
                        DataRoot.SelectedItems.method_13(graphicalSelectionObjectAtGivenMousePosition);
                        isItemSelected = true;
                    }
                    else
                    {
                        DataRoot.SelectedItems.method_16(graphicalSelectionObjectAtGivenMousePosition, 0u);
                        isItemSelected = false;
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // Right press with Ctrl toggles membership as for the left button. Without
                    // Ctrl an unselected item replaces the selection while a selected one is
                    // removed and re-added, so right-clicking inside an existing multi-selection
                    // keeps it.
                    if (IsControlDown())
                    {
                        if (isItemSelected)
                        {
                            DataRoot.SelectedItems.method_16(graphicalSelectionObjectAtGivenMousePosition, 0u);
                            isItemSelected = false;
                        }
                        else
                        {
                            DataRoot.SelectedItems.method_13(graphicalSelectionObjectAtGivenMousePosition);
                            isItemSelected = true;
                        }
                    }
                    else if (!isItemSelected)
                    {
                        DataRoot.SelectedItems = new SelectionSet(graphicalSelectionObjectAtGivenMousePosition);
                    }
                    else
                    {
                        DataRoot.SelectedItems.method_16(graphicalSelectionObjectAtGivenMousePosition, 0u);
                        DataRoot.SelectedItems.method_13(graphicalSelectionObjectAtGivenMousePosition);
                    }
                }

                // The selection change is broadcast before any drag is created or menu is shown,
                // using the same smethod_0 kind this form passes after its other selection-only
                // changes.
                DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));

                if (e.Button == MouseButtons.Left)
                {
                    // Example: with lanes A and B selected, a plain left press on A leaves
                    // isItemSelected true, so if method_6() reports true a MultiItemDragOperation
                    // starts for all draggable items; a plain press on unselected lane C replaces
                    // the selection, leaves isItemSelected false and falls to the single-type
                    // branch.
                    if (DataRoot.SelectedItems.method_6() && isItemSelected)
                    {
                        IEnumerable<IDraggableItem> draggableItems = DataRoot.SelectedItems.method_5();
                        _activeFrmJunctionGeometryGraphicalOperation = new MultiItemDragOperation(draggableItems, in _cursorPosition);
                    }
                    else if (DataRoot.SelectedItems.method_7())
                    {
                        // For a single-type selection the operation follows the selected graphic's
                        // type, tested in the order crossing, lane, turn path, calibration line,
                        // background image.
                        SelectionSet selectedItems = DataRoot.SelectedItems;
                        if (selectedItems.method_29<PedCrossingGraphic>(out PedCrossingGraphic pedCrossingGraphic))
                        {
                            _activeFrmJunctionGeometryGraphicalOperation = new PedCrossingMoveOperation(pedCrossingGraphic);
                        }
                        else if (selectedItems.method_29<LaneGraphic>(out LaneGraphic laneGraphic))
                        {
                            // Shift on a lane with method_1() data starts an endpoint drag on the
                            // Start side for an Outbound lane and on the End side for any other
                            // direction. Without Shift, a lane graphic exposing method_2() starts
                            // a curve drag; otherwise the whole lane is moved.
                            if (laneGraphic?.method_1() != null && IsShiftDown())
                            {
                                var endPointToRotateAbout = laneGraphic.method_1().method_0() == LaneDirectionInfo.LaneDirection.Outbound ? LaneEndpointDragOperation.EndpointSide.Start : LaneEndpointDragOperation.EndpointSide.End;
                                _activeFrmJunctionGeometryGraphicalOperation = new LaneEndpointDragOperation(endPointToRotateAbout, laneGraphic.imethod_2().method_0());
                            }
                            else if (laneGraphic?.method_2() != null)
                            {
                                _activeFrmJunctionGeometryGraphicalOperation = new LaneCurveDragOperation(laneGraphic.method_2());
                            }
                            else
                            {
                                _activeFrmJunctionGeometryGraphicalOperation = new LaneMoveOperation(laneGraphic);
                            }
                        }
                        else
                        {
                            if (!selectedItems.method_29<TurnPathGraphic>(out TurnPathGraphic turnPathGraphic))
                            {
                                // Calibration and background operations are created only when the
                                // graphic's method_0() is non-null; otherwise the press selects
                                // without starting a drag.
                                if (selectedItems.method_29<CalibrationLineGraphic>(out CalibrationLineGraphic calibrationPointGraphic) && calibrationPointGraphic.method_0() != null)
                                {
                                    _activeFrmJunctionGeometryGraphicalOperation = new CalibrationLineDragOperation(calibrationPointGraphic.imethod_2(), calibrationPointGraphic.method_0());
                                }
                                else if (selectedItems.method_29<BackgroundImageGraphic>(out BackgroundImageGraphic selectedBackgroundLayout) && selectedBackgroundLayout.method_0() != null)
                                {
                                    // The vector read through method_0().method_0() seeds
                                    // BackgroundImageMoveOperation.
                                    WorldVector backgroundLayoutOffset = selectedBackgroundLayout.method_0().method_0();
                                    _activeFrmJunctionGeometryGraphicalOperation = new BackgroundImageMoveOperation(selectedBackgroundLayout.imethod_2(), in backgroundLayoutOffset);
                                }
                            }
                            else
                            {
                                TurnPathSegment selectedSegment = turnPathGraphic.method_1();
                                // No hit segment gives -1. Only indices strictly between 0 and the
                                // bound read through imethod_2().method_0().method_3().method_0()
                                // start a drag: with a bound of 4, indices 1, 2 and 3 are
                                // draggable, while 0, 4 and -1 leave the press as a plain
                                // selection.
                                var turnPathControlPointIndex = selectedSegment != null ? selectedSegment.method_1() : -1;
                                if (turnPathControlPointIndex > 0 && turnPathControlPointIndex < turnPathGraphic.imethod_2().method_0().method_3().method_0())
                                {
                                    _activeFrmJunctionGeometryGraphicalOperation = new TurnPathControlPointDragOperation(turnPathGraphic);
                                }
                            }
                        }
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // A right press on an item shows the menu for the updated selection and resets
                    // the cursor and status text; the stored hover is cleared so the next hover
                    // update counts as a change.
                    var rightTclickContextMenu = GetContextMenuForSelection(DataRoot.SelectedItems);
                    rightTclickContextMenu?.Show(pnlPlanGraphics, e.Location);
                    UpdateCursorAndStatusTextBasedUponOverlayGraphics(null);
                    _pointerOverOverlayGraphicsCreation = null;
                    pnlPlanGraphics.Invalidate();

                }
            }
            // This second broadcast runs for every press made without an active drag, including
            // empty-canvas presses that skipped the earlier one.
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
            pnlPlanGraphics.Invalidate();
        }
    }

    /// <summary>
    /// Handler for the rotate operation's end event, attached in pnlPlanGraphics_MouseWheel. It
    /// publishes the operation's update args and drops the reference, so the null check in a later
    /// press or Escape finds nothing left to finish.
    /// </summary>
    private void ActiveRotateOperationOnOnEndRotateOperation(object sender, EventArgs e) // normal button release
    {
        if (_pointerOverOverlayGraphics != null)
        {
            Logger.smethod_6("Form EndRotate Notification Start", ActionLogContext.smethod_6(), Logger.LogLevel.Detail, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\JunctionGeometryForms\\JunctionGeometryView\\frmJunctionGeometry.cs", "ActiveRotateOperationOnOnEndRotateOperation", 761);
            if (_pointerOverOverlayGraphics.method_2() != null)
            {
                DataRoot.UpdateData(this, _pointerOverOverlayGraphics.method_2());
            }
            _pointerOverOverlayGraphics = null;
            Logger.smethod_6("Form EndRotate Notification End", ActionLogContext.smethod_6(), Logger.LogLevel.Detail, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\JunctionGeometryForms\\JunctionGeometryView\\frmJunctionGeometry.cs", "ActiveRotateOperationOnOnEndRotateOperation", 764);
        }
    }

    /// <summary>
    /// Applies a hover description: null restores the default cursor and clears the status label,
    /// otherwise cursor and text come from method_2() and method_3(), and the cursor is assigned
    /// only when it differs. The panel is invalidated when the argument differs by reference from
    /// _pointerOverOverlayGraphicsCreation, so callers must update that field after this call, not
    /// before, or the change goes unnoticed.
    /// </summary>
    private void UpdateCursorAndStatusTextBasedUponOverlayGraphics(HoverInfo overlayGraphicsCreation_UpdateCursorAndStatusTextBasedUponTheseOverlayGraphics)
    {
        if (overlayGraphicsCreation_UpdateCursorAndStatusTextBasedUponTheseOverlayGraphics == null)
        {
            if (Cursor != Cursors.Default)
            {
                Cursor = Cursors.Default;
            }
            stsJunctionGeometryViewMainStatusStripLabel.Text = "";
        }
        else
        {
            if (Cursor != overlayGraphicsCreation_UpdateCursorAndStatusTextBasedUponTheseOverlayGraphics.method_2())
            {
                Cursor = overlayGraphicsCreation_UpdateCursorAndStatusTextBasedUponTheseOverlayGraphics.method_2();
            }
            stsJunctionGeometryViewMainStatusStripLabel.Text = overlayGraphicsCreation_UpdateCursorAndStatusTextBasedUponTheseOverlayGraphics.method_3();
        }
        if (overlayGraphicsCreation_UpdateCursorAndStatusTextBasedUponTheseOverlayGraphics != _pointerOverOverlayGraphicsCreation)
        {
            pnlPlanGraphics.Invalidate();
        }
    }



    /// <summary>
    /// Builds hover feedback for a plan point in a similar order to FindSelectableAt: crossings,
    /// lanes, a hit on the selected turn path, each turning movement, then the calibration line
    /// when shown; the background image is not tested here. The first hit returns a HoverInfo whose
    /// cursor and status text come from HoverCursorHelper, and null means nothing is under the
    /// point.
    /// </summary>
    private HoverInfo GetHoverInfoAt(in WorldPoint mousePoint, bool shiftKeyDown)
    {
        // Info about the current position of the mouse for display in the GUI Status bars

        _hoverControlPointPosition = null;

        foreach (PedCrossing pedCrossing in DataRoot.JunctionGeometry.PedCrossings)
        {
            var containingCrossing = pedCrossing.method_1().method_5(in mousePoint);
            // The selected test compares the objects returned by imethod_2().method_0() on both
            // graphics, not the graphic references themselves.
            var isSelectedCrossing = containingCrossing != null && DataRoot.SelectedItems.method_29<PedCrossingGraphic>(out PedCrossingGraphic selectedCrossing) && containingCrossing.imethod_2().method_0() == selectedCrossing.imethod_2().method_0();
            // Conflict data reaches the crossing status text only when DataRoot.method_1() is
            // true; otherwise null is passed.
            ConflictSet conflicts = DataRoot.method_1() ? DataRoot.method_3() : null;
            if (containingCrossing != null)
            {
                return new HoverInfo(containingCrossing, null, HoverCursorHelper.GetCursorForMouseHover(containingCrossing, shiftKeyDown, isSelectedCrossing), HoverCursorHelper.smethod_0(containingCrossing, conflicts, shiftKeyDown, isSelectedCrossing));
            }
        }

        foreach (Lane lane in DataRoot.JunctionGeometry.Lanes)
        {
            var laneGraphic = lane.method_1().method_9(in mousePoint);
            var isSelectedLane = laneGraphic != null && DataRoot.SelectedItems.method_29<LaneGraphic>(out LaneGraphic selectedLane) && laneGraphic.imethod_2().method_0() == selectedLane.imethod_2().method_0();
            if (laneGraphic != null)
            {
                return new HoverInfo(laneGraphic, null, HoverCursorHelper.GetCursorForMouseHover(laneGraphic, isSelectedLane, shiftKeyDown, false), HoverCursorHelper.smethod_1(laneGraphic, isSelectedLane, shiftKeyDown, false));
            }
        }
        // When a turn path is selected its own hit test runs before the loop, and the loop then
        // marks only the selected movement as current; with no turn path selected every movement
        // counts as current.
        bool innerLoop_needtocheckForControlPoint = DataRoot.SelectedItems.method_29<TurnPathGraphic>(out TurnPathGraphic selectedTurnPath);
        if (innerLoop_needtocheckForControlPoint)
        {
            var controlPointGraphic = selectedTurnPath.imethod_2().method_0().method_0().method_5(in mousePoint);
            if (controlPointGraphic != null)
            {
                return new HoverInfo(controlPointGraphic, null, HoverCursorHelper.GetCursorForMouseHover(controlPointGraphic, true, false, false), HoverCursorHelper.smethod_2(controlPointGraphic));
            }
        }
        foreach (TurningMovement turningMovement in DataRoot.JunctionGeometry.method_0())
        {
            bool isCurrentTurningMovement = (!innerLoop_needtocheckForControlPoint) || turningMovement == selectedTurnPath.imethod_2().method_0();
            var turnPathGraphic = turningMovement.method_0().method_5(in mousePoint);
            // Records the hit's position only when the readonly debug flag is set; the constructor
            // sets it to false.
            if (_DEBUGGING_DEBUGGING_DEBUGGING)
            {
                _hoverControlPointPosition = turnPathGraphic?.method_0()?.method_0();
            }
            if (turnPathGraphic != null)
            {
                return new HoverInfo(turnPathGraphic, null, HoverCursorHelper.GetCursorForMouseHover(turnPathGraphic, isCurrentTurningMovement, false, false), HoverCursorHelper.smethod_2(turnPathGraphic));
            }
        }

        if (AppState.smethod_12().ShowBackgroundLayoutImageCalibrationLine)
        {
            CalibrationLineGraphic foundBackgroundImageCalibrationLineInMousePosition = DataRoot.method_5()?.method_11()?.method_12(in mousePoint);
            if (foundBackgroundImageCalibrationLineInMousePosition != null)
            {
                return new HoverInfo(foundBackgroundImageCalibrationLineInMousePosition, null, HoverCursorHelper.GetCursorForMouseHover(foundBackgroundImageCalibrationLineInMousePosition, false, false), HoverCursorHelper.smethod_3(foundBackgroundImageCalibrationLineInMousePosition));
            }
        }
        return null;
    }

    /// <summary>
    /// Chooses the context menu for a selection. When method_6() reports true the mixed
    /// multi-selection menu is used; otherwise the first item's type picks the matching helper. An
    /// item matching none of the four types falls back to mnuGeneral when the background's
    /// method_1() is true and to mnuBackground otherwise. The helpers may return null, and callers
    /// then show no menu through ?.Show.
    /// </summary>
    private ContextMenuStrip GetContextMenuForSelection(SelectionSet selectedItems)
    {
        if (!selectedItems.method_6())
        {
            IGroupedItem<IDeletableItem> firstItem = selectedItems.FirstOrDefault<IGroupedItem<IDeletableItem>>();
            if (firstItem is PedCrossingGraphic)
            {
                return GetPedCrossingContextMenu(firstItem as PedCrossingGraphic);
            }
            if (firstItem is LaneGraphic)
            {
                return GetLaneContextMenu(firstItem as LaneGraphic);
            }
            if (firstItem is TurnPathGraphic)
            {
                return GetTurnPathContextMenu(firstItem as TurnPathGraphic);
            }
            if (firstItem is BackgroundImageGraphic)
            {
                return GetBackgroundImageContextMenu(firstItem as BackgroundImageGraphic);
            }
            // mnuGeneral carries add lane, add crossing and the two background toggles;
            // mnuBackground carries only the three import commands.
            if (DataRoot?.method_5()?.method_1()==true)
            {
                return mnuGeneral;
            }
            else
            {
                return mnuBackground;
            }
        }
        return mnuMultiSelectionMixedType;
    }

    /// <summary>
    /// Returns no menu for a crossing graphic whose method_0() is null.
    /// </summary>
    private ContextMenuStrip GetPedCrossingContextMenu(PedCrossingGraphic pedCrossingGraphic)
    {
        if (pedCrossingGraphic.method_0() == null)
        {
            return null;
        }
        return mnuPedCrossingEdit;
    }

    /// <summary>
    /// Before returning mnuLaneEdit, makes sure exactly one of the add and remove advanced cycle
    /// stop line items is present, matching the lane's HasAdvancedCycleStopline. Items.Add appends,
    /// so the restored item moves to the bottom of the menu. Returns null when the graphic's
    /// method_0() is null.
    /// </summary>
    private ContextMenuStrip GetLaneContextMenu(LaneGraphic laneGraphic)
    {
        if (laneGraphic.method_0() == null)
        {
            return null;
        }
        if (!laneGraphic.imethod_2().method_0().HasAdvancedCycleStopline)
        {
            if (mnuLaneEdit.Items.Contains(miDeleteAdvancedCycleStopline))
            {
                mnuLaneEdit.Items.Remove(miDeleteAdvancedCycleStopline);
            }
            if (!mnuLaneEdit.Items.Contains(miAddAdvancedCycleStopline))
            {
                mnuLaneEdit.Items.Add(miAddAdvancedCycleStopline);
            }
        }
        else
        {
            if (mnuLaneEdit.Items.Contains(miAddAdvancedCycleStopline))
            {
                mnuLaneEdit.Items.Remove(miAddAdvancedCycleStopline);
            }
            if (!mnuLaneEdit.Items.Contains(miDeleteAdvancedCycleStopline))
            {
                mnuLaneEdit.Items.Add(miDeleteAdvancedCycleStopline);
            }
        }
        return mnuLaneEdit;
    }

    /// <summary>
    /// A graphic carrying a segment from method_1() gets the control point menu, whose delete
    /// command reads that segment; otherwise a non-null method_0() gets the turn path menu, whose
    /// add command reads method_0(); with neither, null means no menu.
    /// </summary>
    private ContextMenuStrip GetTurnPathContextMenu(TurnPathGraphic turnPathGraphic)
    {
        if (turnPathGraphic.method_1() == null)
        {
            if (turnPathGraphic.method_0() == null)
            {
                return null;
            }
            return mnuTurnPath;
        }
        else
        {
            return mnuTurnPathControlPoint;
        }
    }

    /// <summary>
    /// The background image shares mnuGeneral with the empty-canvas case, but only when its
    /// method_0() is non-null.
    /// </summary>
    private ContextMenuStrip GetBackgroundImageContextMenu(BackgroundImageGraphic backgroundImageGraphic)
    {
        if (backgroundImageGraphic.method_0() == null)
        {
            return null;
        }
        return mnuGeneral;
    }

    /// <summary>
    /// Ends any press. With a drag active, the release point in plan coordinates goes to vmethod_2,
    /// the operation's update args are broadcast when present, and the operation is discarded; the
    /// panel repaints in every case.
    /// </summary>
    protected void pnlPlanGraphics_MouseUp(object sender, MouseEventArgs e)
    {
        _mouseDragging = false;
        var normalizedMouseUpPoint = ConvertScreenCoordinatesToGraphicsCanvasCoordinates(e.Location);
        if (_activeFrmJunctionGeometryGraphicalOperation == null)
        {
            _mouseDragging = false;
        }
        else
        {
            _activeFrmJunctionGeometryGraphicalOperation.vmethod_2(in normalizedMouseUpPoint);
            if (_activeFrmJunctionGeometryGraphicalOperation.vmethod_4() != null)
            {
                DataRoot.UpdateData(this, _activeFrmJunctionGeometryGraphicalOperation.vmethod_4());
            }
            _activeFrmJunctionGeometryGraphicalOperation = null;
        }
        pnlPlanGraphics.Invalidate();
    }

    /// <summary>
    /// Shift plus wheel over the crossing or lane that is already selected starts a rotate
    /// operation on it, and while that operation exists each shift-wheel event rotates it; any
    /// other wheel turn zooms. The lane test runs after the crossing test, so when both match, the
    /// lane operation replaces the crossing one.
    /// </summary>
    private void pnlPlanGraphics_MouseWheel(object sender, MouseEventArgs e)
    {
        // A new rotation starts only when none is pending and Shift is held.
        if (_pointerOverOverlayGraphics == null && IsShiftDown())
        {
            var wheelPosition = ConvertScreenCoordinatesToGraphicsCanvasCoordinates(e.Location);
            PedCrossingGraphic pedCrossGraphicSelectedAtDrawingSpacePoint = DataRoot.JunctionGeometry.PedCrossings.method_12(in wheelPosition);
            if (pedCrossGraphicSelectedAtDrawingSpacePoint != null && DataRoot.SelectedItems.method_29<PedCrossingGraphic>(out PedCrossingGraphic pedCrossResizeGraphicAlreadySelectedObject)
                && pedCrossGraphicSelectedAtDrawingSpacePoint.imethod_2().method_0() == pedCrossResizeGraphicAlreadySelectedObject.imethod_2().method_0())
            {
                _pointerOverOverlayGraphics = new PedCrossingRotateOperation(pedCrossGraphicSelectedAtDrawingSpacePoint.imethod_2().method_0(), null);
                _pointerOverOverlayGraphics.method_0(ActiveRotateOperationOnOnEndRotateOperation);
            }
            LaneGraphic laneToRotateAtDataSpaceCoordinates = DataRoot.JunctionGeometry.Lanes.method_19(in wheelPosition);
            if (laneToRotateAtDataSpaceCoordinates != null && DataRoot.SelectedItems.method_29<LaneGraphic>(out LaneGraphic laneAlreadySelected)
                && laneToRotateAtDataSpaceCoordinates.imethod_2().method_0() == laneAlreadySelected.imethod_2().method_0())
            {
                _pointerOverOverlayGraphics = new LaneRotateOperation(laneToRotateAtDataSpaceCoordinates.imethod_2().method_0(), null);
                _pointerOverOverlayGraphics.method_0(ActiveRotateOperationOnOnEndRotateOperation);
            }
        }
        if (_pointerOverOverlayGraphics != null && IsShiftDown())
        {
            var mousePosition = ConvertScreenCoordinatesToGraphicsCanvasCoordinates(e.Location);
            // Converts wheel delta to radians at one degree per 12 delta units, negated: one
            // standard notch of 120 gives -10 degrees, about -0.1745 radians, and a notch the
            // other way gives about +0.1745.
            var rotationInRadians = -(e.Delta / 12.0 * 0.017453292519943295);
            _pointerOverOverlayGraphics.vmethod_2(in mousePosition, rotationInRadians);
        }
        else
        {
            // Without Shift, or when no rotation target was found, the wheel zooms even if a
            // rotation is pending.
            mouseWheel_ChangeCanvasScale(e);
        }
        pnlPlanGraphics.Invalidate();
    }

    /// <summary>
    /// Zooms by a fixed 5% per wheel event whatever the Delta size: a positive Delta multiplies the
    /// scale by 1.05 and any other, including zero, by 1/1.05, each clamped to 0.1..10.0. For
    /// example 1.0 becomes 1.05 or about 0.952, and 10.0 stays 10.0 when zooming in.
    /// UpdateZoomControls runs before method_59 is given the pointer location and the new scale.
    /// </summary>
    private void mouseWheel_ChangeCanvasScale(MouseEventArgs mouseEventArgs)
    {
        if (mouseEventArgs.Delta > 0)
        {
            var newScale = _canvasScale * 1.05;
            newScale = ClampZoomScale(newScale);
            UpdateZoomControls(newScale);
            method_59((WorldPoint)mouseEventArgs.Location, newScale);
        }
        else
        {
            var newScale = _canvasScale * (1/1.05);
            newScale = ClampZoomScale(newScale);
            UpdateZoomControls(newScale);
            method_59((WorldPoint)mouseEventArgs.Location, newScale);
        }
    }

    private void pnlPlanGraphics_MouseEnter(object sender, EventArgs e)
    {
    }


    /// <summary>
    /// Editing happens in the MDI parent through method_67, the same call used for turning
    /// movements.
    /// </summary>
    private void EditSelectedLane()
    {
        (this.MdiParent as frmMain).method_67();
    }

    /// <summary>
    /// Removes the lane from the model, drops its graphic from the selection, records an undo
    /// checkpoint named with the lane number and broadcasts smethod_1; the checkpoint is taken
    /// after the removal and before the broadcast.
    /// </summary>
    private void DeleteLane(Lane lane)
    {
        DataRoot.JunctionGeometry.Lanes.method_10(lane);
        DataRoot.SelectedItems.method_17(lane.method_1());
        AppState.smethod_5().CreateUndoCheckpoint(string.Format("Delete Lane {0}", lane.LaneNum));
        DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
    }



    private void EditSelectedPedCrossing()
    {
        (this.MdiParent as frmMain).method_69();
    }

    /// <summary>
    /// Unlike DeleteLane, the whole selection is cleared, and the broadcast combines smethod_1 with
    /// the selection kind smethod_0.
    /// </summary>
    private void DeletePedCrossing(PedCrossing pedCrossing)
    {
        DataRoot.JunctionGeometry.PedCrossings.method_8(pedCrossing);
        DataRoot.SelectedItems.Clear();
        AppState.smethod_5().CreateUndoCheckpoint(string.Format("Delete Pedestrian Crossing {0}", pedCrossing.PedCrossingNum));
        DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1() | DataUpdateEventArgs.smethod_0()));
    }

    private void EditSelectedTurningMovement()
    {
        (this.MdiParent as frmMain).method_67();
    }

    /// <summary>
    /// A null movement is ignored. The movement is removed through Lanes.method_16 with its two
    /// lanes, method_1() and method_2(), whose lane numbers also make up the undo description.
    /// </summary>
    private void DeleteTurningMovement(TurningMovement turningMovement)
    {
        if (turningMovement != null)
        {
            DataRoot.JunctionGeometry.Lanes.method_16(turningMovement.method_1(), turningMovement.method_2());
            DataRoot.SelectedItems.Clear();
            AppState.smethod_5().CreateUndoCheckpoint(string.Format("Delete Turning Movement from Lane {0} to Lane {1}", turningMovement.method_1().LaneNum, turningMovement.method_2().LaneNum));
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
        }
    }

    /// <summary>
    /// Deletes everything in the mixed selection in one batch under a single undo checkpoint.
    /// </summary>
    private void mniDeleteSelectedItems_Click(object sender, EventArgs e)
    {
        DeleteItems(DataRoot.SelectedItems.method_4());
    }

    /// <summary>
    /// Passes the last press position to method_35; when the command comes from the context menu,
    /// that is the right-click point stored by pnlPlanGraphics_MouseDown.
    /// </summary>
    private void mniAddLane_Click(object sender, EventArgs e)
    {
        method_35(_cursorPosition);
    }

    private void miLaneEdit_Click(object sender, EventArgs e)
    {
        EditSelectedLane();
    }

    private void tbbEditLane_Click(object sender, EventArgs e)
    {
        EditSelectedLane();
    }

    /// <summary>
    /// UpdateControlStates enables this command only while method_27&lt;LaneGraphic&gt;() is true
    /// for the selection.
    /// </summary>
    private void miLaneDelete_Click(object sender, EventArgs e)
    {
        LaneGraphic laneGraphic = DataRoot.SelectedItems.method_28<LaneGraphic>();
        DeleteLane(laneGraphic.imethod_2().method_0());
    }

    private void tbbDeleteLane_Click(object sender, EventArgs e)
    {
        LaneGraphic laneGraphic = DataRoot.SelectedItems.method_28<LaneGraphic>();
        DeleteLane(laneGraphic.imethod_2().method_0());
    }

    private void mniPedCrossingAdd_Click(object sender, EventArgs e)
    {
        // Passes the last press position to method_38, in the same way as the add-lane command.
        method_38(_cursorPosition);
    }

    private void mniPedCrossingEdit_Click(object sender, EventArgs e)
    {
        EditSelectedPedCrossing();
    }

    private void tbbEditPedCrossing_Click(object sender, EventArgs e)
    {
        EditSelectedPedCrossing();
    }

    /// <summary>
    /// The null-conditionals make the command do nothing when no crossing graphic or model object
    /// is found.
    /// </summary>
    private void mniPedCrossingDelete_Click(object sender, EventArgs e)
    {
        PedCrossingGraphic pedCrossingGraphic = DataRoot.SelectedItems.method_28<PedCrossingGraphic>();
        PedCrossing pedCrossing = pedCrossingGraphic?.imethod_2()?.method_0();
        if (pedCrossing != null)
        {
            DeletePedCrossing(pedCrossing);
        }
    }

    private void tbbDeletePedCrossing_Click(object sender, EventArgs e)
    {
        PedCrossingGraphic pedCrossingGraphic = DataRoot.SelectedItems.method_28<PedCrossingGraphic>();
        PedCrossing pedCrossing = pedCrossingGraphic?.imethod_2()?.method_0();
        if (pedCrossing != null)
        {
            DeletePedCrossing(pedCrossing);
        }
    }

    private void mniTurnPathEdit_Click(object sender, EventArgs e)
    {
        EditSelectedTurningMovement();
    }

    private void tbbEditTurnPath_Click(object sender, EventArgs e)
    {
        EditSelectedTurningMovement();
    }

    /// <summary>
    /// The menu and toolbar delete commands share DeleteTurningMovement and do nothing when no turn
    /// path graphic is selected.
    /// </summary>
    private void miDeleteTurn_Click(object sender, EventArgs e)
    {
        var selectedTurnPath = DataRoot.SelectedItems.method_28<TurnPathGraphic>()?.imethod_2()?.method_0();
        if (selectedTurnPath != null)
        {
            DeleteTurningMovement(selectedTurnPath);
        }
    }

    private void tbbDeleteTurnPath_Click(object sender, EventArgs e)
    {
        TurningMovement turningMovement = DataRoot.SelectedItems.method_28<TurnPathGraphic>()?.imethod_2()?.method_0();
        if (turningMovement != null)
        {
            DeleteTurningMovement(turningMovement);
        }
    }

    /// <summary>
    /// Calls method_3().method_5 on the selected movement with the two values carried by the
    /// graphic's method_0(), then replaces the selection with the graphic from the movement's
    /// method_0().imethod_0(), records an undo step naming both lane numbers and broadcasts
    /// smethod_1. GetTurnPathContextMenu offers this command only for graphics whose method_1() is
    /// null and method_0() is not.
    /// </summary>
    private void miControlPointAdd_Click(object sender, EventArgs e)
    {
        var turnPathGraphic = DataRoot.SelectedItems.method_28<TurnPathGraphic>();
        if (turnPathGraphic.method_0() != null)
        {
            TurningMovement turningMovement = turnPathGraphic.imethod_2().method_0();
            turningMovement.method_3().method_5(turnPathGraphic.method_0().method_1(), turnPathGraphic.method_0().method_0());
            DataRoot.SelectedItems.Clear();
            DataRoot.SelectedItems.method_14(turningMovement.method_0().imethod_0());
            AppState.smethod_5().CreateUndoCheckpoint(string.Format("Add new Turn Control Point to Turning Movement Lane {0} to Lane {1}", turningMovement.method_1().LaneNum, turningMovement.method_2().LaneNum));
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
        }
    }

    /// <summary>
    /// Counterpart of miControlPointAdd: passes the hit segment's method_1() value, the same value
    /// pnlPlanGraphics_MouseDown treats as a control point index, to method_3().method_6, then
    /// reselects the movement's graphic, records an undo step and broadcasts.
    /// </summary>
    private void mniControlPointDelete_Click(object sender, EventArgs e)
    {
        TurnPathGraphic turnPathGraphic = DataRoot.SelectedItems.method_28<TurnPathGraphic>();
        if (turnPathGraphic.method_1() != null)
        {
            TurningMovement turningMovement = turnPathGraphic.imethod_2().method_0();
            turningMovement.method_3().method_6(turnPathGraphic.method_1().method_1());
            DataRoot.SelectedItems.Clear();
            DataRoot.SelectedItems.method_14(turningMovement.method_0().imethod_0());
            AppState.smethod_5().CreateUndoCheckpoint(string.Format("Delete Turn Control Point on Turning Movement Lane {0} to Lane {1}", turningMovement.method_1().LaneNum, turningMovement.method_2().LaneNum));
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
        }
    }

    /// <summary>
    /// Deletes each item by its runtime type: LaneSelectable and PedCrossingSelectable through
    /// their collections' removal methods, TurnPathData through Lanes.method_17; items of other
    /// types are skipped. The selection is cleared, and one "Delete Multiple Items" checkpoint and
    /// one broadcast cover the whole batch.
    /// </summary>
    private void DeleteItems(IEnumerable<IDeletableItem> itemsToDelete)
    {
        foreach (IDeletableItem item in itemsToDelete)
        {
            if (item is LaneSelectable)
            {
                DataRoot.JunctionGeometry.Lanes.method_10((item as LaneSelectable).method_0());
            }
            if (item is PedCrossingSelectable)
            {
                DataRoot.JunctionGeometry.PedCrossings.method_8((item as PedCrossingSelectable).method_0());
            }
            if (item is TurnPathData)
            {
                DataRoot.JunctionGeometry.Lanes.method_17((item as TurnPathData).method_0());
            }
        }
        DataRoot.SelectedItems.Clear();
        AppState.smethod_5().CreateUndoCheckpoint("Delete Multiple Items");
        DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
    }

    /// <summary>
    /// The menu item and the toolbar button route to the same setter; UpdateControlStates copies
    /// the setting back into both on idle.
    /// </summary>
    private void mniShowBackgroundImageCalibrationLine_CheckStateChanged(object sender, EventArgs e)
    {
        ShowBackgroundLayoutImageCalibrationLine(mniShowBackgroundImageCalibrationLine.Checked);
    }

    private void mniAllowBackgroundLayoutImageToBeSelected_CheckStateChanged(object sender, EventArgs e)
    {
        SetAllowBackgroundLayoutImageSelection(mniAllowBackgroundLayoutImageToBeSelected.Checked);
    }

    private void tbbShowBackgroundLayoutImageCalibrationLine_Click(object sender, EventArgs e)
    {
        ShowBackgroundLayoutImageCalibrationLine(tbbShowBackgroundLayoutImageCalibrationLine.Checked);
    }

    private void tbbAllowBackgroundLayoutImageToBeSelected_Click(object sender, EventArgs e)
    {
        SetAllowBackgroundLayoutImageSelection(tbbAllowBackgroundLayoutImageToBeSelected.Checked);
    }

    /// <summary>
    /// Changes the calibration line setting and adjusts the selection; an unchanged value does
    /// nothing, which also makes the call harmless when UpdateControlStates later copies the new
    /// value into the menu item and its CheckStateChanged fires. Showing it while the background's
    /// method_1() is true replaces the selection with the calibration line's graphic; otherwise
    /// method_19 removes every CalibrationLineGraphic from the selection. It repaints but does not
    /// broadcast.
    /// </summary>
    public void ShowBackgroundLayoutImageCalibrationLine(bool showBackgroundLayoutImageCalibrationLine = true)
    {
        if (showBackgroundLayoutImageCalibrationLine != AppState.smethod_12().ShowBackgroundLayoutImageCalibrationLine)
        {
            AppState.smethod_12().ShowBackgroundLayoutImageCalibrationLine = showBackgroundLayoutImageCalibrationLine;
            if (showBackgroundLayoutImageCalibrationLine && DataRoot.method_5()?.method_1() == true)
            {
                DataRoot.SelectedItems.Clear();
                DataRoot.SelectedItems.method_14(DataRoot.method_5().method_11().imethod_0());
            }
            else
            {
                DataRoot.SelectedItems.method_19<CalibrationLineGraphic>();
            }
            pnlPlanGraphics.Invalidate();
        }
    }

    /// <summary>
    /// Same pattern for DataRoot.AllowBackgroundLayoutImageSelection, except that the background's
    /// own graphic from method_5().imethod_0() becomes the selection and the change is broadcast
    /// with smethod_0 instead of only repainting.
    /// </summary>
    private void SetAllowBackgroundLayoutImageSelection(bool allowSelection = true)
    {
        if (allowSelection != DataRoot.AllowBackgroundLayoutImageSelection)
        {
            DataRoot.AllowBackgroundLayoutImageSelection = allowSelection;
            if ((allowSelection) && DataRoot.method_5()?.method_1() == true)
            {
                DataRoot.SelectedItems.Clear();
                DataRoot.SelectedItems.method_14(DataRoot.method_5().imethod_0());
            }
            else
            {
                DataRoot.SelectedItems.method_19<BackgroundImageGraphic>();
            }
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_0()));
        }
    }

    /// <summary>
    /// Turns the stop line on with a default length of 4.0; the remove command resets the length to
    /// 0.0. Each records an undo step naming the lane and broadcasts smethod_1.
    /// </summary>
    private void miAddAdvancedCycleStopline_Click(object sender, EventArgs e)
    {
        Lane lane = DataRoot.SelectedItems.method_28<LaneGraphic>()?.imethod_2().method_0();
        if (lane != null)
        {
            lane.HasAdvancedCycleStopline = true;
            lane.AdvancedCycleStoplineLength = 4.0;
            AppState.smethod_5().CreateUndoCheckpoint(string.Format("Add Advance Cycle Stop Line to Lane {0}", lane.LaneNum));
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
        }
    }

    private void miDeleteAdvancedCycleStopline_Click(object sender, EventArgs e)
    {
        LaneGraphic laneGraphic = DataRoot.SelectedItems.method_28<LaneGraphic>();
        Lane lane = laneGraphic?.imethod_2().method_0();
        if (lane != null)
        {
            lane.HasAdvancedCycleStopline = false;
            lane.AdvancedCycleStoplineLength = 0.0;
            AppState.smethod_5().CreateUndoCheckpoint(string.Format("Remove Advance Cycle Stop Line from Lane {0}", lane.LaneNum));
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
        }
    }

    /// <summary>
    /// Import is delegated to the MDI parent; nothing happens when the form is not hosted by
    /// frmMain.
    /// </summary>
    private void mniImportBackgroundLayoutImageFromFile_Click(object sender, EventArgs e)
    {
        frmMain mainForm = this.MdiParent as frmMain;
        if (mainForm != null)
        {
            mainForm.method_25();
            return;
        }
    }

    private void mniImportBackgroundLayoutImageFromClipboard_Click(object sender, EventArgs e)
    {
        (this.MdiParent as frmMain)?.method_26();
    }

    private void mniImportBackgroundLayoutImageFromScreenCapture_Click(object sender, EventArgs e)
    {
        (this.MdiParent as frmMain)?.method_27();
    }


    private void miDupLaneLeft_Click(object sender, EventArgs e)
    {
        DuplicateSelectedLane(true);
    }

    private void miDupLaneRight_Click(object sender, EventArgs e)
    {
        DuplicateSelectedLane(false);
    }

    /// <summary>
    /// Duplicates the selected lane to the chosen side through Lanes.method_18; the undo
    /// description names the side and the source lane number, and nothing happens without a
    /// selected lane.
    /// </summary>
    private void DuplicateSelectedLane(bool toLeft)
    {
        LaneGraphic laneGraphic;
        if (DataRoot.SelectedItems.method_29<LaneGraphic>(out laneGraphic))
        {
            Lane lane = laneGraphic.imethod_2().method_0();
            DataRoot.JunctionGeometry.Lanes.method_18(lane, toLeft);
            string undoDescription = !toLeft ? string.Format("Add Duplicate Lane To Right of Lane {0}", lane.LaneNum) : string.Format("Add Duplicate Lane To Left of Lane {0}", lane.LaneNum);
            AppState.smethod_5().CreateUndoCheckpoint(undoDescription);
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_1()));
        }
    }

    /// <summary>
    /// Toolbar and status strip zoom commands share ZoomToFitAll and ZoomToFitGeometry.
    /// </summary>
    private void tbbZoomToFitAll_Click(object sender, EventArgs e)
    {
        ZoomToFitAll();
    }

    private void tbbZoomToFitJunctionGeometry_Click(object sender, EventArgs e)
    {
        ZoomToFitGeometry();
    }

    private void tbbImportBackgroundLayoutImageFromFile_Click(object sender, EventArgs e)
    {
        frmMain mainForm = this.MdiParent as frmMain;
        if (mainForm != null)
        {
            mainForm.method_25();
            return;
        }
    }

    private void tbbImportBackgroundLayoutImageFromClipboard_Click(object sender, EventArgs e)
    {
        frmMain mainForm = this.MdiParent as frmMain;
        if (mainForm != null)
        {
            mainForm.method_26();
            return;
        }
    }

    private void tbbImportBackgroundLayoutImageFromScreenCapture_Click(object sender, EventArgs e)
    {
        (this.MdiParent as frmMain)?.method_27();
    }

    /// <summary>
    /// Requires the background's method_1() to be true and an OK on the confirmation box. No undo
    /// checkpoint is created, in line with the warning text; DataRoot.method_7() and
    /// AppState.smethod_4() run before a broadcast that combines smethod_2, smethod_0 and
    /// BackgroundLayoutChanged.
    /// </summary>
    private void tbbDeleteBackgroundLayoutImage_Click(object sender, EventArgs e)
    {
        if (DataRoot.method_5()?.method_1() == true && MessageBox.Show("Are you sure you wish to delete the background image ?  You will not be able to Undo this action.", "quickGreen Intergreen Calculator", MessageBoxButtons.OKCancel) == DialogResult.OK)
        {
            DataRoot.method_7();
            AppState.smethod_4();
            DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_2() | DataUpdateEventArgs.smethod_0() | DataUpdateEventArgs.DataChangeKind.BackgroundLayoutChanged));
        }
    }

    /// <summary>
    /// Reaches the main form through frmMain.smethod_3() rather than MdiParent, and shows a message
    /// instead when the background's method_1() check fails.
    /// </summary>
    private void tbbCalibrateBackgroundLayoutImage_Click(object sender, EventArgs e)
    {
        if (DataRoot.method_5()?.method_1() == true)
        {
            frmMain.smethod_3().method_74();
            return;
        }
        MessageBox.Show("A Background Layout must have been loaded before attempting to calibrate the Background Layout.", "Background Layout Calibration");
    }

    /// <summary>
    /// Opens the settings dialog modally on the shared AppState.smethod_12() object and broadcasts
    /// smethod_7 whatever the dialog result.
    /// </summary>
    private void tbbGraphicalUserSettings_Click(object sender, EventArgs e)
    {
        var graphicalUserSettingsForm = new frmGraphicalUserSettings(AppState.smethod_12());
        graphicalUserSettingsForm.ShowDialog(this);
        DataRoot.UpdateData(this, new DataUpdateEventArgs(DataUpdateEventArgs.smethod_7()));
    }


    #region Update Background and Foregroud Transparency
    private void tbrBackgroundOpacity_ValueChanged(object sender, EventArgs e)
    {
        backgroundOpacityChanged();
    }

    /// <summary>
    /// Example: a slider value of 6700 gives opacity 0.67 and the label shows "0.67"; with no
    /// background object the slider moves but nothing is stored.
    /// </summary>
    private void backgroundOpacityChanged()
    {
        // Only change background transparency if a Layout Image is actually imported and loaded
        if (DataRoot.method_5() != null)
        {
            DataRoot.method_5().Opacity = tbrBackgroundOpacity.Int32_0 / 10000.0;
            lblCurrentBackgroundOpacityValue.Text = DataRoot.method_5().Opacity.ToString("0.00");
            pnlPlanGraphics.Invalidate();
        }
    }

    private void tbrGeometryOpacity_ValueChanged(object sender, EventArgs e)
    {
        GeometryOpacityChanged();
    }

    /// <summary>
    /// Geometry opacity lives on DataRoot itself and needs no background: a slider value of 2500
    /// gives 0.25.
    /// </summary>
    private void GeometryOpacityChanged()
    {
        DataRoot.GeometryOpacity = tbrGeometryOpacity.Int32_0 / 10000.0;
        lblCurrentGeometryOpacityValue.Text = DataRoot.GeometryOpacity.ToString("0.00");
        pnlPlanGraphics.Invalidate();
    }

    /// <summary>
    /// Undo checkpoints are taken when the slider is released, not on each value change, so one
    /// drag gives one undo step named with the final opacity to two decimals.
    /// </summary>
    private void tbrBackgroundOpacity_SliderReleased(object sender, EventArgs e)
    {
        string undoDescription = string.Format("Change Background Transparency to {0:0.00}", DataRoot.method_5().Opacity);
        AppState.smethod_5().CreateUndoCheckpoint(undoDescription);
    }

    private void tbrGeometryOpacity_SliderReleased(object sender, EventArgs e)
    {
        string undoDescription = string.Format("Change Foreground Transparency to {0:0.00}", DataRoot.GeometryOpacity);
        AppState.smethod_5().CreateUndoCheckpoint(undoDescription);
    }
    #endregion


    /// <summary>
    /// The slider value divided by 10000 is the new scale, so 15000 gives 1.5; the panel's centre
    /// from GeometryHelper.smethod_0 is passed to method_59 with it.
    /// </summary>
    private void tbrZoom_ValueChanged(object sender, EventArgs e)
    {
        var newScale = stsZoomTrackbar.method_0().Value / 10000.0;
        var viewportCentre = (WorldPoint)GeometryHelper.smethod_0(pnlPlanGraphics.ClientRectangle);
        method_59(viewportCentre, newScale);
        UpdateZoomControls(newScale);
        pnlPlanGraphics.Invalidate();
    }

    /// <summary>
    /// Resets to scale 1.0 about the panel centre; 1.0 lies inside both the slider range and the
    /// ClampZoomScale range, so no clamp is applied.
    /// </summary>
    private void stsZoom100_Click(object sender, EventArgs e)
    {
        var viewportCentre = (WorldPoint)GeometryHelper.smethod_0(pnlPlanGraphics.ClientRectangle);
        method_59(viewportCentre, 1.0);
        UpdateZoomControls(1.0);
        pnlPlanGraphics.Invalidate();
    }

    private void stsZoomToFitAll_Click(object sender, EventArgs e)
    {
        ZoomToFitAll();
    }

    private void stsZoomToFitGeometry_Click(object sender, EventArgs e)
    {
        ZoomToFitGeometry();
    }

    /// <summary>
    /// Steps by 10% rather than the wheel's 5%: 2.0 becomes 2.2 and 9.5 is clamped to 10.0.
    /// UpdateZoomControls reads _canvasScale after method_59 has been called.
    /// </summary>
    public void ZoomIn()
    {
        var viewportCentre = (WorldPoint)GeometryHelper.smethod_0(pnlPlanGraphics.ClientRectangle);
        method_59(viewportCentre, ClampZoomScale(_canvasScale * 1.1));
        UpdateZoomControls(_canvasScale);
        pnlPlanGraphics.Invalidate();
    }

    /// <summary>
    /// Divides by 1.1: 1.0 becomes about 0.909 and 0.105 is clamped up to 0.1.
    /// </summary>
    public void ZoomOut()
    {
        var viewportCentre = (WorldPoint)GeometryHelper.smethod_0(pnlPlanGraphics.ClientRectangle);
        method_59(viewportCentre, ClampZoomScale(_canvasScale / 1.1));
        UpdateZoomControls(_canvasScale);
        pnlPlanGraphics.Invalidate();
    }

    /// <summary>
    /// Fits the view to the extents from DataRoot.method_8(); when method_14() reports true for
    /// them nothing changes. Otherwise method_60 is given the panel's client rectangle and the
    /// extents, and the zoom controls are refreshed from _canvasScale.
    /// </summary>
    public void ZoomToFitAll()
    {
        var jgExtents = DataRoot.method_8();  // reads from the DataRoot Background objects, too
        if (!jgExtents.method_14())
        {
            Rectangle clientRectangleExtents = pnlPlanGraphics.ClientRectangle;
            method_60(new WorldRectangle(in clientRectangleExtents), jgExtents);
            UpdateZoomControls(_canvasScale);
            pnlPlanGraphics.Invalidate();
        }
    }

    /// <summary>
    /// Same as ZoomToFitAll but with JunctionGeometry.method_1() extents; UpdateControlStates
    /// disables the matching toolbar button under the same method_14() test.
    /// </summary>
    public void ZoomToFitGeometry()
    {
        var extentsToConsider = DataRoot.JunctionGeometry.method_1();
        if (!extentsToConsider.method_14())
        {
            Rectangle clientRectangleExtents = pnlPlanGraphics.ClientRectangle;
            method_60(new WorldRectangle(in clientRectangleExtents), extentsToConsider);
            UpdateZoomControls(_canvasScale);
            pnlPlanGraphics.Invalidate();
        }
    }

    /// <summary>
    /// Escape path: a pending drag is cancelled through vmethod_3 without broadcasting its update
    /// args, unlike pnlPlanGraphics_MouseUp, and a pending rotation through
    /// OnCancelRotateOperation; both references are cleared so the next press starts fresh.
    /// </summary>
    public void CancelActiveOperations()
    {
        if (_activeFrmJunctionGeometryGraphicalOperation != null)
        {
            _activeFrmJunctionGeometryGraphicalOperation.vmethod_3();
            _activeFrmJunctionGeometryGraphicalOperation = null;
            pnlPlanGraphics.Invalidate();
        }
        if (_pointerOverOverlayGraphics != null)
        {
            _pointerOverOverlayGraphics.OnCancelRotateOperation();
            _pointerOverOverlayGraphics = null;
            pnlPlanGraphics.Invalidate();
        }
    }

    /// <summary>
    /// Maps a scale to the zoom slider in ten-thousandths, pinned to 5000..25000: scale 0.3 gives
    /// 3000, raised to 5000, and 4.0 gives 40000, lowered to 25000. The button text is formatted
    /// from _canvasScale as a culture-formatted percent with one decimal, not from the scale
    /// argument.
    /// </summary>
    private void UpdateZoomControls(double scale)
    {
        int num = (int)(scale * 10000.0);
        if (num > stsZoomTrackbar.method_0().Maximum)
        {
            num = stsZoomTrackbar.method_0().Maximum;
        }
        if (num < stsZoomTrackbar.method_0().Minimum)
        {
            num = stsZoomTrackbar.method_0().Minimum;
        }
        stsZoomTrackbar.Int32_0 = num;
        stsZoomButton.Text = _canvasScale.ToString("p1");
    }

    /// <summary>
    /// The background slider goes to 0 unless the background's method_1() is true, otherwise to its
    /// stored opacity; the geometry slider follows DataRoot.GeometryOpacity. Example: opacity 0.5
    /// puts a slider at 5000 and its label at "0.50".
    /// </summary>
    private void InitializeNonPersistantFormControlsAspects()
    {
        // initialize the Geometry and Background Transparency trackbars on the table strip based upon the stored values in the DataRoot
        //
        double backgroundOpacity = DataRoot.method_5()?.method_1() == true ? DataRoot.method_5().Opacity : 0.0;
        tbrBackgroundOpacity.Int32_0 = (int)(10000.0 * backgroundOpacity);
        lblCurrentBackgroundOpacityValue.Text = backgroundOpacity.ToString("0.00");
        tbrGeometryOpacity.Int32_0 = (int)(10000.0 * DataRoot.GeometryOpacity);
        lblCurrentGeometryOpacityValue.Text = DataRoot.GeometryOpacity.ToString("0.00");
    }

    /// <summary>
    /// Assigns the pan offset and drops the cached transform in one step, so the next conversion or
    /// paint uses the new origin.
    /// </summary>
    private void SetPanOrigin(WorldPoint panOrigin)
    {
        _canvasOffset = panOrigin;
        InvalidateViewTransform();
    }

    /// <summary>
    /// Builds the transform from two layers added in order through method_3: a ScaleGridLayer with
    /// both axes at 10 times the zoom, so scale 1.0 gives (10, 10) and 2.5 gives (25, 25), then an
    /// OriginMarkerLayer from the pan offset's X and Y. Being static, it depends only on its
    /// arguments.
    /// </summary>
    private static ViewTransform CreateViewTransform(double scale, WorldPoint panOrigin)
    {
        var viewTransform = new ViewTransform();
        var scaleVector = new WorldVector(10.0 * scale, 10.0 * scale);
        viewTransform.method_3(new ScaleGridLayer(in scaleVector));
        var originVector = new WorldVector(panOrigin.X, panOrigin.Y);
        viewTransform.method_3(new OriginMarkerLayer(in originVector));
        return viewTransform;
    }


    /// <summary>
    /// Goes through the cached transform's method_9, so results follow zoom and pan only once the
    /// cache has been invalidated after they change.
    /// </summary>
    private WorldPoint ConvertScreenCoordinatesToGraphicsCanvasCoordinates(Point screenPoint)
    {
        // convert from Form coordinates to Plan Geometry coordinates based upon the current transform scale and origin
        //
        var graphicsToDataTransformMatrix = GetViewTransform();
        var inputCoordinate = (WorldPoint)screenPoint;
        return graphicsToDataTransformMatrix.method_9(in inputCoordinate);
    }

    /// <summary>
    /// Maps the whole panel client rectangle through the same transform's method_14, giving the
    /// plan area currently in view.
    /// </summary>
    public WorldRectangle GetVisibleWorldRect()
    {
        var graphicsToDataTransformMatrix = GetViewTransform();
        var graphicsDeviceBoundingBox = (WorldRectangle)pnlPlanGraphics.ClientRectangle;
        return graphicsToDataTransformMatrix.method_14(in graphicsDeviceBoundingBox);
    }

    /// <summary>
    /// Bounds zoom to 0.1..10.0: 12.0 becomes 10.0, 0.05 becomes 0.1 and in-range values pass
    /// through; NaN also passes through unchanged because both comparisons are false.
    /// </summary>
    private static double ClampZoomScale(double scale)
    {
        if (scale > 10.0) { scale = 10.0; }
        if (scale < 0.1) { scale = 0.1; }
        return scale;
    }

    /// <summary>
    /// Handles the main form's shift notifications. During a drag, or when the pending rotation's
    /// vmethod_1() is true, hover feedback comes from the drag's vmethod_5() if a drag exists, and
    /// nothing is updated for a rotation alone. Otherwise hover detection reruns at the last stored
    /// _cursorPosition with the live Shift state. The hover field is stored after the cursor update
    /// so that method compares against the old value.
    /// </summary>
    private void ShiftKeyChanged(object sender, ShiftKeyEventArgs e)
    {
        if (_activeFrmJunctionGeometryGraphicalOperation != null || _pointerOverOverlayGraphics?.vmethod_1() == true)
        {
            if (_activeFrmJunctionGeometryGraphicalOperation != null)
            {
                HoverInfo hoverInfo = _activeFrmJunctionGeometryGraphicalOperation.vmethod_5();
                UpdateCursorAndStatusTextBasedUponOverlayGraphics(hoverInfo);
                _pointerOverOverlayGraphicsCreation = hoverInfo;
                pnlPlanGraphics.Invalidate();
            }
        }
        else
        {
            var graphics_OnWhichChangeHappened = GetHoverInfoAt(in _cursorPosition, IsShiftDown());
            UpdateCursorAndStatusTextBasedUponOverlayGraphics(graphics_OnWhichChangeHappened);
            _pointerOverOverlayGraphicsCreation = graphics_OnWhichChangeHappened;
        }
        Logger.smethod_6(string.Format("ShiftChanged {0}", e.method_0()), LogSource.smethod_4(), Logger.LogLevel.Verbose, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\JunctionGeometryForms\\JunctionGeometryView\\frmJunctionGeometry.cs", "ShiftKeyChanged", 1768);
    }

    /// <summary>
    /// Attached in frmJunctionGeometry_Load and detached in Dispose; the body is empty.
    /// </summary>
    private void OnMainFormStateChanged(object sender, BoolEventArgs e)
    {
    }

    /// <summary>
    /// Window/document level keyboard interceptor
    /// </summary>
    private void frmJunctionGeometry_KeyDown(object sender, KeyEventArgs e)
    {
        // KeyPreview is set in InitializeComponent_1, so this form-level handler receives keys
        // before the focused child control.
        Logger.smethod_6(string.Format("Keycode: {0}", e.KeyCode), LogSource.smethod_4(), Logger.LogLevel.Verbose, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\JunctionGeometryForms\\JunctionGeometryView\\frmJunctionGeometry.cs", "frmJunctionGeometry_KeyDown", 1775);
        if (e.KeyCode == Keys.Escape)   // pressing ESC to cancel/escape out of any edit operation that is currently running
        {
            CancelActiveOperations();
        }
        if (e.KeyCode == Keys.Delete)
        {
            // The mixed-selection case goes through DeleteItems; each single-type check after it
            // reads the selection as the previous step left it, handling a selected turning
            // movement, crossing and lane in that order.
            if (DataRoot.SelectedItems.method_6())
            {
                DeleteItems(DataRoot.SelectedItems.method_4());
            }
            TurnPathGraphic selectedTurnPath;
            PedCrossingGraphic selectedPedCrossing;
            if (DataRoot.SelectedItems.method_29<TurnPathGraphic>(out selectedTurnPath))
            {
                DeleteTurningMovement(selectedTurnPath.imethod_2().method_0());
            }
            if (DataRoot.SelectedItems.method_29<PedCrossingGraphic>(out selectedPedCrossing))
            {
                DeletePedCrossing(selectedPedCrossing.imethod_2().method_0());
            }
            LaneGraphic selectedLane;
            if (DataRoot.SelectedItems.method_29<LaneGraphic>(out selectedLane))
            {
                DeleteLane(selectedLane.imethod_2().method_0());
            }
        }
    }

    /// <summary>
    /// Runs on each Application.Idle and recomputes enabled and checked states from the selection,
    /// the background's method_1() flag and AppState settings. Edit and delete commands need
    /// method_27&lt;T&gt;() to be true for their type, and every DataRoot access is
    /// null-conditional so the handler copes with an absent data root.
    /// </summary>
    private void UpdateControlStates(object sender, EventArgs e)
    {
        mniDeleteSelectedItems.Enabled = DataRoot?.SelectedItems?.method_6() == true;
        mniAddLane.Enabled = DataRoot != null;
        miLaneEdit.Enabled = DataRoot?.SelectedItems?.method_27<LaneGraphic>() == true;
        miLaneDelete.Enabled = DataRoot?.SelectedItems?.method_27<LaneGraphic>() == true;
        tbbAddLane.Enabled = DataRoot != null;
        tbbEditLane.Enabled = DataRoot?.SelectedItems?.method_27<LaneGraphic>() == true;
        tbbDeleteLane.Enabled = DataRoot?.SelectedItems?.method_27<LaneGraphic>() == true;
        if (DataRoot?.SelectedItems != null)
        {
            DataRoot.SelectedItems.method_28<TurnPathGraphic>();
        }
        mniPedCrossingAdd.Enabled = DataRoot != null;
        mniPedCrossingEdit.Enabled = DataRoot?.SelectedItems?.method_27<PedCrossingGraphic>() == true;
        mniPedCrossingDelete.Enabled = DataRoot?.SelectedItems?.method_27<PedCrossingGraphic>() == true;
        tbbAddPedCrossing.Enabled = DataRoot != null;
        tbbEditPedCrossing.Enabled = DataRoot?.SelectedItems?.method_27<PedCrossingGraphic>() == true;
        tbbDeletePedCrossing.Enabled = DataRoot?.SelectedItems?.method_27<PedCrossingGraphic>() == true;


        tbbEditTurnPath.Enabled = DataRoot?.SelectedItems?.method_27<TurnPathGraphic>() == true;
        tbbDeleteTurnPath.Enabled = DataRoot?.SelectedItems?.method_27<TurnPathGraphic>() == true;
        tbbZoomToFitJunctionGeometry.Enabled = DataRoot != null && !DataRoot.JunctionGeometry.method_1().method_14();
        tbbZoomToFitAll.Enabled = DataRoot != null && !DataRoot.method_8().method_14();
        tbbImportBackgroundLayoutImageFromFile.Enabled = DataRoot != null;
        tbbImportBackgroundLayoutImageFromClipboard.Enabled = DataRoot != null;
        tbbImportBackgroundLayoutImageFromScreenCapture.Enabled = DataRoot != null;
        tbbCalibrateBackgroundLayoutImage.Enabled = DataRoot?.method_5()?.method_1() == true;
        tbbDeleteBackgroundLayoutImage.Enabled = DataRoot?.method_5()?.method_1() == true;
        // CheckStateChanged fires only when the value actually differs, so this write triggers
        // tbbShowHideGrid_CheckStateChanged only after the setting changed elsewhere, which then
        // writes the same value back and repaints.
        tbbShowHideGrid.Checked = AppState.smethod_12().ShowJunctionGeometryViewGrid;
        mniShowBackgroundImageCalibrationLine.Enabled = DataRoot?.method_5()?.method_1() == true;
        mniShowBackgroundImageCalibrationLine.Checked = AppState.smethod_12().ShowBackgroundLayoutImageCalibrationLine;
        tbbShowBackgroundLayoutImageCalibrationLine.Enabled = DataRoot?.method_5()?.method_1() == true;
        tbbShowBackgroundLayoutImageCalibrationLine.Checked = AppState.smethod_12().ShowBackgroundLayoutImageCalibrationLine;
        mniAllowBackgroundLayoutImageToBeSelected.Enabled = DataRoot?.method_5()?.method_1() == true;
        mniAllowBackgroundLayoutImageToBeSelected.Checked = DataRoot?.AllowBackgroundLayoutImageSelection == true;
        tbbAllowBackgroundLayoutImageToBeSelected.Enabled = DataRoot?.method_5()?.method_1() == true;
        tbbAllowBackgroundLayoutImageToBeSelected.Checked = DataRoot != null && DataRoot.AllowBackgroundLayoutImageSelection;

        // The background slider is enabled only while the background's method_1() is true, and
        // only after confirming the hosted control exists.
        if (tbrBackgroundOpacity?.method_0() != null)
        {
            tbrBackgroundOpacity.Enabled = DataRoot?.method_5()?.method_1() == true;
        }
    }

    /// <summary>
    /// Adds the zoom written with the invariant culture, so 1.5 is stored as "1.5" under any
    /// locale, and the pan origin through XmlPointSerializer.smethod_0.
    /// </summary>
    public override XElement GetFormSettingsAsXML()
    {
        XElement xelement = base.GetFormSettingsAsXML();
        xelement.Add(new XElement("Zoom", this._canvasScale.ToString(CultureInfo.InvariantCulture)));
        xelement.Add(XmlPointSerializer.smethod_0(_canvasOffset, "PanOrigin"));
        return xelement;
    }

    public override void SetFormSettingsFromXML(XElement xelement_0)
    {
        base.SetFormSettingsFromXML(xelement_0);
        var zoomElement = xelement_0.Element("Zoom");
        if (zoomElement != null)
        {
            var doubleZoom = Convert.ToDouble(zoomElement.Value, CultureInfo.InvariantCulture);
            this._canvasScale = ClampZoomScale(doubleZoom);
            UpdateZoomControls(_canvasScale);
        }
        var panOriginElement = xelement_0.Element("PanOrigin");
        if (panOriginElement != null)
        {
            SetPanOrigin(XmlPointSerializer.smethod_5(panOriginElement));
        }
        InvalidateViewTransform();
        pnlPlanGraphics.Invalidate();

    }

    /// <summary>
    /// Detaching the static Application.Idle handler here stops UpdateControlStates from running
    /// against a closing form.
    /// </summary>
    private void frmJunctionGeometry_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (!Validate())
        {
            e.Cancel = false;
        }
        Application.Idle -= UpdateControlStates;
    }


    /// <summary>
    /// Writes the grid flag straight into the AppState settings and repaints; no undo step is
    /// recorded.
    /// </summary>
    private void tbbShowHideGrid_CheckStateChanged(object sender, EventArgs e)
    {
        AppState.smethod_12().ShowJunctionGeometryViewGrid = tbbShowHideGrid.Checked;
        pnlPlanGraphics.Invalidate();
    }


    #region Form/Class Specific Member Functions
    /// <summary>
    /// Removes the subscriptions made in the constructor and frmJunctionGeometry_Load before
    /// disposing components; the frmMain handlers are removed only if MdiParent is still a frmMain
    /// at this point.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DataHub.smethod_1(UpdateData);

            frmMain mainForm = this.MdiParent as frmMain;
            if (mainForm != null)
            {
                mainForm.method_1(ShiftKeyChanged);
                mainForm.method_3(OnMainFormStateChanged);
            }
        }
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every menu, tool strip, status strip item and the plan panel, sets their properties
    /// and event handlers, and places them in the tool strip container that fills the form.
    /// </summary>
    private void InitializeComponent_1()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmJunctionGeometry));
        this.mnuGeneral = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mniAddLane = new System.Windows.Forms.ToolStripMenuItem();
        this.mniPedCrossingAdd = new System.Windows.Forms.ToolStripMenuItem();
        this.mniAllowBackgroundLayoutImageToBeSelected = new System.Windows.Forms.ToolStripMenuItem();
        this.mniShowBackgroundImageCalibrationLine = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuLaneEdit = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.miLaneEdit = new System.Windows.Forms.ToolStripMenuItem();
        this.miLaneDelete = new System.Windows.Forms.ToolStripMenuItem();
        this.miDupLaneLeft = new System.Windows.Forms.ToolStripMenuItem();
        this.miDupLaneRight = new System.Windows.Forms.ToolStripMenuItem();
        this.miAddAdvancedCycleStopline = new System.Windows.Forms.ToolStripMenuItem();
        this.miDeleteAdvancedCycleStopline = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuTurnPath = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mniTurnPathEdit = new System.Windows.Forms.ToolStripMenuItem();
        this.miControlPointAdd = new System.Windows.Forms.ToolStripMenuItem();
        this.miDeleteTurn = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuTurnPathControlPoint = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mniControlPointDelete = new System.Windows.Forms.ToolStripMenuItem();
        this.junctionGeometryViewToolStripContainer = new System.Windows.Forms.ToolStripContainer();
        this.stsJunctionGeometryViewStatusStrip = new System.Windows.Forms.StatusStrip();
        this.stlCurCoords = new System.Windows.Forms.ToolStripStatusLabel();
        this.stsJunctionGeometryViewMainStatusStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.stsZoomButton = new System.Windows.Forms.ToolStripDropDownButton();
        this.stsZoomToFitGeometry = new System.Windows.Forms.ToolStripMenuItem();
        this.stsZoomToFitAll = new System.Windows.Forms.ToolStripMenuItem();
        this.stsZoom100 = new System.Windows.Forms.ToolStripMenuItem();
        this.stsZoomTrackbar = new LabeledTrackBar();
        this.pnlPlanGraphics = new PlanGraphicsPanel();
        this.tbrJunctionGeometryViewToolBar = new System.Windows.Forms.ToolStrip();
        this.tbbZoomToFitAll = new System.Windows.Forms.ToolStripButton();
        this.tbbZoomToFitJunctionGeometry = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
        this.tbbImportBackgroundLayoutImageFromFile = new System.Windows.Forms.ToolStripButton();
        this.tbbImportBackgroundLayoutImageFromClipboard = new System.Windows.Forms.ToolStripButton();
        this.tbbImportBackgroundLayoutImageFromScreenCapture = new System.Windows.Forms.ToolStripButton();
        this.tbbDeleteBackgroundLayoutImage = new System.Windows.Forms.ToolStripButton();
        this.tbbCalibrateBackgroundLayoutImage = new System.Windows.Forms.ToolStripButton();
        this.tbbShowBackgroundLayoutImageCalibrationLine = new System.Windows.Forms.ToolStripButton();
        this.tbbAllowBackgroundLayoutImageToBeSelected = new System.Windows.Forms.ToolStripButton();
        this.tbbShowHideGrid = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.tbbGraphicalUserSettings = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.tbbAddLane = new System.Windows.Forms.ToolStripButton();
        this.tbbEditLane = new System.Windows.Forms.ToolStripButton();
        this.tbbDeleteLane = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
        this.tbbAddPedCrossing = new System.Windows.Forms.ToolStripButton();
        this.tbbEditPedCrossing = new System.Windows.Forms.ToolStripButton();
        this.tbbDeletePedCrossing = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
        this.tbbEditTurnPath = new System.Windows.Forms.ToolStripButton();
        this.tbbDeleteTurnPath = new System.Windows.Forms.ToolStripButton();
        this.toolStripOpacityTransparency = new System.Windows.Forms.ToolStrip();
        this.lblBackgroundOpacityLabel = new System.Windows.Forms.ToolStripLabel();
        this.tbrBackgroundOpacity = new LabeledTrackBar();
        this.lblCurrentBackgroundOpacityValue = new System.Windows.Forms.ToolStripLabel();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.lblGeometryOpacityLabel = new System.Windows.Forms.ToolStripLabel();
        this.tbrGeometryOpacity = new LabeledTrackBar();
        this.lblCurrentGeometryOpacityValue = new System.Windows.Forms.ToolStripLabel();
        this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.mnuPedCrossingEdit = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mniPedCrossingEdit = new System.Windows.Forms.ToolStripMenuItem();
        this.mniPedCrossingDelete = new System.Windows.Forms.ToolStripMenuItem();
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.mnuBackground = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mniImportBackgroundLayoutImageFromFile = new System.Windows.Forms.ToolStripMenuItem();
        this.mniImportBackgroundLayoutImageFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
        this.mniImportBackgroundLayoutImageFromScreenCapture = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuMultiSelectionMixedType = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mniDeleteSelectedItems = new System.Windows.Forms.ToolStripMenuItem();
        // Layout is suspended on each container before items are added and resumed with
        // PerformLayout at the end, so sizes are computed once rather than after every addition.
        this.mnuGeneral.SuspendLayout();
        this.mnuLaneEdit.SuspendLayout();
        this.mnuTurnPath.SuspendLayout();
        this.mnuTurnPathControlPoint.SuspendLayout();
        this.junctionGeometryViewToolStripContainer.BottomToolStripPanel.SuspendLayout();
        this.junctionGeometryViewToolStripContainer.ContentPanel.SuspendLayout();
        this.junctionGeometryViewToolStripContainer.TopToolStripPanel.SuspendLayout();
        this.junctionGeometryViewToolStripContainer.SuspendLayout();
        this.stsJunctionGeometryViewStatusStrip.SuspendLayout();
        this.tbrJunctionGeometryViewToolBar.SuspendLayout();
        this.toolStripOpacityTransparency.SuspendLayout();
        this.mnuPedCrossingEdit.SuspendLayout();
        this.mnuBackground.SuspendLayout();
        this.mnuMultiSelectionMixedType.SuspendLayout();
        this.SuspendLayout();
        // 
        // mnuGeneral
        // 
        this.mnuGeneral.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mniAddLane,
        this.mniPedCrossingAdd,
        this.mniAllowBackgroundLayoutImageToBeSelected,
        this.mniShowBackgroundImageCalibrationLine});
        this.mnuGeneral.Name = "mnuGeneral";
        this.mnuGeneral.Size = new System.Drawing.Size(348, 92);
        // 
        // mniAddLane
        // 
        this.mniAddLane.Name = "mniAddLane";
        this.mniAddLane.Size = new System.Drawing.Size(347, 22);
        this.mniAddLane.Text = "Add Lane...";
        this.mniAddLane.Click += new System.EventHandler(this.mniAddLane_Click);
        // 
        // mniPedCrossingAdd
        // 
        this.mniPedCrossingAdd.Name = "mniPedCrossingAdd";
        this.mniPedCrossingAdd.Size = new System.Drawing.Size(347, 22);
        this.mniPedCrossingAdd.Text = "Add Pedestrian Crossing...";
        this.mniPedCrossingAdd.Click += new System.EventHandler(this.mniPedCrossingAdd_Click);
        // 
        // mniAllowBackgroundLayoutImageToBeSelected
        // 
        this.mniAllowBackgroundLayoutImageToBeSelected.Checked = true;
        this.mniAllowBackgroundLayoutImageToBeSelected.CheckOnClick = true;
        this.mniAllowBackgroundLayoutImageToBeSelected.CheckState = System.Windows.Forms.CheckState.Checked;
        this.mniAllowBackgroundLayoutImageToBeSelected.Name = "mniAllowBackgroundLayoutImageToBeSelected";
        this.mniAllowBackgroundLayoutImageToBeSelected.Size = new System.Drawing.Size(347, 22);
        this.mniAllowBackgroundLayoutImageToBeSelected.Text = "Allow Background Image to be Selected and Moved";
        this.mniAllowBackgroundLayoutImageToBeSelected.CheckStateChanged += new System.EventHandler(this.mniAllowBackgroundLayoutImageToBeSelected_CheckStateChanged);
        // 
        // mniShowBackgroundImageCalibrationLine
        // 
        this.mniShowBackgroundImageCalibrationLine.Checked = true;
        this.mniShowBackgroundImageCalibrationLine.CheckOnClick = true;
        this.mniShowBackgroundImageCalibrationLine.CheckState = System.Windows.Forms.CheckState.Checked;
        this.mniShowBackgroundImageCalibrationLine.Name = "mniShowBackgroundImageCalibrationLine";
        this.mniShowBackgroundImageCalibrationLine.Size = new System.Drawing.Size(347, 22);
        this.mniShowBackgroundImageCalibrationLine.Text = "Show Background Layout Image Calibration Line";
        this.mniShowBackgroundImageCalibrationLine.CheckStateChanged += new System.EventHandler(this.mniShowBackgroundImageCalibrationLine_CheckStateChanged);
        // 
        // mnuLaneEdit
        // 
        this.mnuLaneEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.miLaneEdit,
        this.miLaneDelete,
        this.miDupLaneLeft,
        this.miDupLaneRight,
        this.miAddAdvancedCycleStopline,
        this.miDeleteAdvancedCycleStopline});
        // Both stop line items start in the menu; GetLaneContextMenu removes whichever one does
        // not apply to the lane before the menu is returned.
        this.mnuLaneEdit.Name = "mnuLaneEdit";
        this.mnuLaneEdit.Size = new System.Drawing.Size(237, 114);
        // 
        // miLaneEdit
        // 
        this.miLaneEdit.Name = "miLaneEdit";
        this.miLaneEdit.Size = new System.Drawing.Size(236, 22);
        this.miLaneEdit.Text = "Edit Lane";
        this.miLaneEdit.Click += new System.EventHandler(this.miLaneEdit_Click);
        // 
        // miLaneDelete
        // 
        this.miLaneDelete.Name = "miLaneDelete";
        this.miLaneDelete.Size = new System.Drawing.Size(236, 22);
        this.miLaneDelete.Text = "Delete Lane";
        this.miLaneDelete.Click += new System.EventHandler(this.miLaneDelete_Click);
        // 
        // miDupLaneLeft
        // 
        this.miDupLaneLeft.Name = "miDupLaneLeft";
        this.miDupLaneLeft.Size = new System.Drawing.Size(236, 22);
        this.miDupLaneLeft.Text = "Duplicate Lane to Left";
        this.miDupLaneLeft.Click += new System.EventHandler(this.miDupLaneLeft_Click);
        // 
        // miDupLaneRight
        // 
        this.miDupLaneRight.Name = "miDupLaneRight";
        this.miDupLaneRight.Size = new System.Drawing.Size(236, 22);
        this.miDupLaneRight.Text = "Duplicate Lane to Right";
        this.miDupLaneRight.Click += new System.EventHandler(this.miDupLaneRight_Click);
        // 
        // miAddAdvancedCycleStopline
        // 
        this.miAddAdvancedCycleStopline.Name = "miAddAdvancedCycleStopline";
        this.miAddAdvancedCycleStopline.Size = new System.Drawing.Size(236, 22);
        this.miAddAdvancedCycleStopline.Text = "Add Advanced Cycle Stop Line";
        this.miAddAdvancedCycleStopline.Click += new System.EventHandler(this.miAddAdvancedCycleStopline_Click);
        // 
        // miDeleteAdvancedCycleStopline
        // 
        this.miDeleteAdvancedCycleStopline.Name = "miDeleteAdvancedCycleStopline";
        this.miDeleteAdvancedCycleStopline.Size = new System.Drawing.Size(236, 22);
        this.miDeleteAdvancedCycleStopline.Text = "Remove Advanced Cycle Stop Line";
        this.miDeleteAdvancedCycleStopline.Click += new System.EventHandler(this.miDeleteAdvancedCycleStopline_Click);
        // 
        // mnuTurnPath
        // 
        this.mnuTurnPath.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mniTurnPathEdit,
        this.miControlPointAdd,
        this.miDeleteTurn});
        this.mnuTurnPath.Name = "mnuTurnPath";
        this.mnuTurnPath.Size = new System.Drawing.Size(213, 70);
        // 
        // mniTurnPathEdit
        // 
        this.mniTurnPathEdit.Name = "mniTurnPathEdit";
        this.mniTurnPathEdit.Size = new System.Drawing.Size(212, 22);
        this.mniTurnPathEdit.Text = "Edit Turning Movement...";
        this.mniTurnPathEdit.Click += new System.EventHandler(this.mniTurnPathEdit_Click);
        // 
        // miControlPointAdd
        // 
        this.miControlPointAdd.Name = "miControlPointAdd";
        this.miControlPointAdd.Size = new System.Drawing.Size(212, 22);
        this.miControlPointAdd.Text = "Add Control Point";
        this.miControlPointAdd.Click += new System.EventHandler(this.miControlPointAdd_Click);
        // 
        // miDeleteTurn
        // 
        this.miDeleteTurn.Name = "miDeleteTurn";
        this.miDeleteTurn.Size = new System.Drawing.Size(212, 22);
        this.miDeleteTurn.Text = "Delete Turning Movement";
        this.miDeleteTurn.Click += new System.EventHandler(this.miDeleteTurn_Click);
        // 
        // mnuTurnPathControlPoint
        // 
        this.mnuTurnPathControlPoint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mniControlPointDelete});
        this.mnuTurnPathControlPoint.Name = "mnuTurnPathControlPoint";
        this.mnuTurnPathControlPoint.Size = new System.Drawing.Size(182, 26);
        // 
        // mniControlPointDelete
        // 
        this.mniControlPointDelete.Name = "mniControlPointDelete";
        this.mniControlPointDelete.Size = new System.Drawing.Size(181, 22);
        this.mniControlPointDelete.Text = "Delete Control Point";
        this.mniControlPointDelete.Click += new System.EventHandler(this.mniControlPointDelete_Click);
        // 
        // junctionGeometryViewToolStripContainer
        // 
        // 
        // junctionGeometryViewToolStripContainer.BottomToolStripPanel
        // 
        this.junctionGeometryViewToolStripContainer.BottomToolStripPanel.Controls.Add(this.stsJunctionGeometryViewStatusStrip);
        // 
        // junctionGeometryViewToolStripContainer.ContentPanel
        // 
        this.junctionGeometryViewToolStripContainer.ContentPanel.AutoScroll = true;
        this.junctionGeometryViewToolStripContainer.ContentPanel.Controls.Add(this.pnlPlanGraphics);
        this.junctionGeometryViewToolStripContainer.ContentPanel.Size = new System.Drawing.Size(778, 459);
        this.junctionGeometryViewToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        this.junctionGeometryViewToolStripContainer.Location = new System.Drawing.Point(0, 0);
        this.junctionGeometryViewToolStripContainer.Name = "junctionGeometryViewToolStripContainer";
        this.junctionGeometryViewToolStripContainer.Size = new System.Drawing.Size(778, 533);
        this.junctionGeometryViewToolStripContainer.TabIndex = 0;
        this.junctionGeometryViewToolStripContainer.Text = "toolStripContainer1";
        // 
        // junctionGeometryViewToolStripContainer.TopToolStripPanel
        // 
        this.junctionGeometryViewToolStripContainer.TopToolStripPanel.Controls.Add(this.tbrJunctionGeometryViewToolBar);
        this.junctionGeometryViewToolStripContainer.TopToolStripPanel.Controls.Add(this.toolStripOpacityTransparency);
        // 
        // stsJunctionGeometryViewStatusStrip
        // 
        this.stsJunctionGeometryViewStatusStrip.Dock = System.Windows.Forms.DockStyle.None;
        this.stsJunctionGeometryViewStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.stlCurCoords,
        this.stsJunctionGeometryViewMainStatusStripLabel,
        this.stsZoomButton,
        this.stsZoomTrackbar});
        this.stsJunctionGeometryViewStatusStrip.Location = new System.Drawing.Point(0, 0);
        this.stsJunctionGeometryViewStatusStrip.Name = "stsJunctionGeometryViewStatusStrip";
        this.stsJunctionGeometryViewStatusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
        this.stsJunctionGeometryViewStatusStrip.Size = new System.Drawing.Size(778, 24);
        this.stsJunctionGeometryViewStatusStrip.TabIndex = 0;
        this.stsJunctionGeometryViewStatusStrip.Text = "statusStrip1";
        // 
        // stlCurCoords
        // 
        this.stlCurCoords.AutoSize = false;
        this.stlCurCoords.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
        this.stlCurCoords.Image = global::quickGreen.Properties.Resources.XY;
        this.stlCurCoords.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.stlCurCoords.Name = "stlCurCoords";
        this.stlCurCoords.Size = new System.Drawing.Size(90, 19);
        this.stlCurCoords.Text = "123.4,567.8";
        this.stlCurCoords.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // stsJunctionGeometryViewMainStatusStripLabel
        // 
        this.stsJunctionGeometryViewMainStatusStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
        this.stsJunctionGeometryViewMainStatusStripLabel.Name = "stsJunctionGeometryViewMainStatusStripLabel";
        this.stsJunctionGeometryViewMainStatusStripLabel.Size = new System.Drawing.Size(493, 19);
        this.stsJunctionGeometryViewMainStatusStripLabel.Spring = true;
        this.stsJunctionGeometryViewMainStatusStripLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // stsZoomButton
        // 
        this.stsZoomButton.AutoSize = false;
        this.stsZoomButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.stsZoomToFitGeometry,
        this.stsZoomToFitAll,
        this.stsZoom100});
        this.stsZoomButton.Image = global::quickGreen.Properties.Resources.zoomOption;
        this.stsZoomButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.stsZoomButton.Name = "stsZoomButton";
        this.stsZoomButton.Size = new System.Drawing.Size(80, 22);
        this.stsZoomButton.Text = "100%";
        // 
        // stsZoomToFitGeometry
        // 
        this.stsZoomToFitGeometry.Name = "stsZoomToFitGeometry";
        this.stsZoomToFitGeometry.Size = new System.Drawing.Size(191, 22);
        this.stsZoomToFitGeometry.Text = "Zoom to Fit Geometry";
        this.stsZoomToFitGeometry.Click += new System.EventHandler(this.stsZoomToFitGeometry_Click);
        // 
        // stsZoomToFitAll
        // 
        this.stsZoomToFitAll.Name = "stsZoomToFitAll";
        this.stsZoomToFitAll.Size = new System.Drawing.Size(191, 22);
        this.stsZoomToFitAll.Text = "Zoom to Fit All";
        this.stsZoomToFitAll.Click += new System.EventHandler(this.stsZoomToFitAll_Click);
        // 
        // stsZoom100
        // 
        this.stsZoom100.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.stsZoom100.Name = "stsZoom100";
        this.stsZoom100.Size = new System.Drawing.Size(191, 22);
        this.stsZoom100.Text = "Zoom 100%";
        this.stsZoom100.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.stsZoom100.Click += new System.EventHandler(this.stsZoom100_Click);
        // 
        // stsZoomTrackbar
        // 
        this.stsZoomTrackbar.AutoSize = false;
        this.stsZoomTrackbar.Name = "stsZoomTrackbar";
        this.stsZoomTrackbar.Size = new System.Drawing.Size(100, 22);
        this.stsZoomTrackbar.ToolTipText = "Zoom Level";
        // The zoom slider's value handler is registered through method_4; the opacity sliders
        // below also receive a release handler through method_8.
        this.stsZoomTrackbar.method_2(false);
        this.stsZoomTrackbar.method_4(new System.EventHandler(this.tbrZoom_ValueChanged));
        // 
        // pnlPlanGraphics
        // 
        this.pnlPlanGraphics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.pnlPlanGraphics.BackColor = System.Drawing.SystemColors.Window;
        this.pnlPlanGraphics.Location = new System.Drawing.Point(0, 0);
        this.pnlPlanGraphics.Name = "pnlPlanGraphics";
        this.pnlPlanGraphics.Size = new System.Drawing.Size(778, 459);
        this.pnlPlanGraphics.TabIndex = 0;
        this.pnlPlanGraphics.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPlanGraphics_Paint);
        this.pnlPlanGraphics.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlPlanGraphics_MouseDoubleClick);
        this.pnlPlanGraphics.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlPlanGraphics_MouseDown);
        this.pnlPlanGraphics.MouseEnter += new System.EventHandler(this.pnlPlanGraphics_MouseEnter);
        this.pnlPlanGraphics.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlPlanGraphics_MouseMove);
        // MouseDown, MouseUp and MouseDoubleClick here drive selection and drag operations; the
        // wheel handler is attached in the constructor instead.
        this.pnlPlanGraphics.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlPlanGraphics_MouseUp);
        this.pnlPlanGraphics.Resize += new System.EventHandler(this.pnlPlanGraphics_Resize);
        // 
        // tbrJunctionGeometryViewToolBar
        // 
        this.tbrJunctionGeometryViewToolBar.Dock = System.Windows.Forms.DockStyle.None;
        // The toolbar lists the screen-capture import before the file and clipboard imports, an
        // order that differs from the order the buttons are created in.
        this.tbrJunctionGeometryViewToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.tbbZoomToFitAll,
        this.tbbZoomToFitJunctionGeometry,
        this.toolStripSeparator4,
        this.tbbImportBackgroundLayoutImageFromScreenCapture,
        this.tbbImportBackgroundLayoutImageFromFile,
        this.tbbImportBackgroundLayoutImageFromClipboard,
        this.tbbDeleteBackgroundLayoutImage,
        this.tbbCalibrateBackgroundLayoutImage,
        this.tbbShowBackgroundLayoutImageCalibrationLine,
        this.tbbAllowBackgroundLayoutImageToBeSelected,
        this.tbbShowHideGrid,
        this.toolStripSeparator3,
        this.tbbGraphicalUserSettings,
        this.toolStripSeparator1,
        this.tbbAddLane,
        this.tbbEditLane,
        this.tbbDeleteLane,
        this.toolStripSeparator5,
        this.tbbAddPedCrossing,
        this.tbbEditPedCrossing,
        this.tbbDeletePedCrossing,
        this.toolStripSeparator6,
        this.tbbEditTurnPath,
        this.tbbDeleteTurnPath});
        this.tbrJunctionGeometryViewToolBar.Location = new System.Drawing.Point(3, 0);
        this.tbrJunctionGeometryViewToolBar.Name = "tbrJunctionGeometryViewToolBar";
        this.tbrJunctionGeometryViewToolBar.Size = new System.Drawing.Size(510, 25);
        this.tbrJunctionGeometryViewToolBar.TabIndex = 0;
        // 
        // tbbZoomToFitAll
        // 
        this.tbbZoomToFitAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbZoomToFitAll.Image = global::quickGreen.Properties.Resources.zoomFitBG;
        this.tbbZoomToFitAll.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbZoomToFitAll.Name = "tbbZoomToFitAll";
        this.tbbZoomToFitAll.Size = new System.Drawing.Size(23, 22);
        this.tbbZoomToFitAll.Text = "Zoom to Fit All";
        this.tbbZoomToFitAll.ToolTipText = "Zoom to Fit the Junction Geometry and Background Layout Image";
        this.tbbZoomToFitAll.Click += new System.EventHandler(this.tbbZoomToFitAll_Click);
        // 
        // tbbZoomToFitJunctionGeometry
        // 
        this.tbbZoomToFitJunctionGeometry.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbZoomToFitJunctionGeometry.Image = global::quickGreen.Properties.Resources.zoomFitJunctionAlt;
        this.tbbZoomToFitJunctionGeometry.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbZoomToFitJunctionGeometry.Name = "tbbZoomToFitJunctionGeometry";
        this.tbbZoomToFitJunctionGeometry.Size = new System.Drawing.Size(23, 22);
        this.tbbZoomToFitJunctionGeometry.Text = "Zoom to Junction Geometry";
        this.tbbZoomToFitJunctionGeometry.ToolTipText = "Zoom to Fit the Junction Geometry only";
        this.tbbZoomToFitJunctionGeometry.Click += new System.EventHandler(this.tbbZoomToFitJunctionGeometry_Click);
        // 
        // toolStripSeparator4
        // 
        this.toolStripSeparator4.Name = "toolStripSeparator4";
        this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
        // 
        // tbbImportBackgroundLayoutImageFromFile
        // 
        this.tbbImportBackgroundLayoutImageFromFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbImportBackgroundLayoutImageFromFile.Image = global::quickGreen.Properties.Resources.setBGFromFile;
        this.tbbImportBackgroundLayoutImageFromFile.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbImportBackgroundLayoutImageFromFile.Name = "tbbImportBackgroundLayoutImageFromFile";
        this.tbbImportBackgroundLayoutImageFromFile.Size = new System.Drawing.Size(23, 22);
        this.tbbImportBackgroundLayoutImageFromFile.Text = "Import Background Layout Image from File";
        this.tbbImportBackgroundLayoutImageFromFile.ToolTipText = "Import a Background Layout Image from a File (JPEG, PNG, BMP, GIF, TIFF)";
        this.tbbImportBackgroundLayoutImageFromFile.Click += new System.EventHandler(this.tbbImportBackgroundLayoutImageFromFile_Click);
        // 
        // tbbImportBackgroundLayoutImageFromClipboard
        // 
        this.tbbImportBackgroundLayoutImageFromClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbImportBackgroundLayoutImageFromClipboard.Image = global::quickGreen.Properties.Resources.setBGFromClipboard;
        this.tbbImportBackgroundLayoutImageFromClipboard.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbImportBackgroundLayoutImageFromClipboard.Name = "tbbImportBackgroundLayoutImageFromClipboard";
        this.tbbImportBackgroundLayoutImageFromClipboard.Size = new System.Drawing.Size(23, 22);
        this.tbbImportBackgroundLayoutImageFromClipboard.Text = "Paste Background Layout Image from Windows Clipboard";
        this.tbbImportBackgroundLayoutImageFromClipboard.ToolTipText = "Paste a Background Layout Image from the Windows Clipboard";
        this.tbbImportBackgroundLayoutImageFromClipboard.Click += new System.EventHandler(this.tbbImportBackgroundLayoutImageFromClipboard_Click);
        // 
        // tbbImportBackgroundLayoutImageFromScreenCapture
        // 
        this.tbbImportBackgroundLayoutImageFromScreenCapture.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbImportBackgroundLayoutImageFromScreenCapture.Image = global::quickGreen.Properties.Resources.setBGFromScreen;
        this.tbbImportBackgroundLayoutImageFromScreenCapture.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbImportBackgroundLayoutImageFromScreenCapture.Name = "tbbImportBackgroundLayoutImageFromScreenCapture";
        this.tbbImportBackgroundLayoutImageFromScreenCapture.Size = new System.Drawing.Size(23, 22);
        this.tbbImportBackgroundLayoutImageFromScreenCapture.Text = "Import Background Layout Image using Screen Capture";
        this.tbbImportBackgroundLayoutImageFromScreenCapture.ToolTipText = "Import a Background Layout Image using the Screen Capture Tool";
        this.tbbImportBackgroundLayoutImageFromScreenCapture.Click += new System.EventHandler(this.tbbImportBackgroundLayoutImageFromScreenCapture_Click);
        // 
        // tbbDeleteBackgroundLayoutImage
        // 
        this.tbbDeleteBackgroundLayoutImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbDeleteBackgroundLayoutImage.Image = global::quickGreen.Properties.Resources.Bitmap_0;
        this.tbbDeleteBackgroundLayoutImage.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbDeleteBackgroundLayoutImage.Name = "tbbDeleteBackgroundLayoutImage";
        this.tbbDeleteBackgroundLayoutImage.Size = new System.Drawing.Size(23, 22);
        this.tbbDeleteBackgroundLayoutImage.Text = "Delete Background Layout Image";
        this.tbbDeleteBackgroundLayoutImage.ToolTipText = "Delete Background Layout Image";
        this.tbbDeleteBackgroundLayoutImage.Click += new System.EventHandler(this.tbbDeleteBackgroundLayoutImage_Click);
        // 
        // tbbCalibrateBackgroundLayoutImage
        // 
        this.tbbCalibrateBackgroundLayoutImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbCalibrateBackgroundLayoutImage.Image = global::quickGreen.Properties.Resources.calibrateBGNew;
        this.tbbCalibrateBackgroundLayoutImage.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbCalibrateBackgroundLayoutImage.Name = "tbbCalibrateBackgroundLayoutImage";
        this.tbbCalibrateBackgroundLayoutImage.Size = new System.Drawing.Size(23, 22);
        this.tbbCalibrateBackgroundLayoutImage.Text = "Calibrate Background Layout Image";
        this.tbbCalibrateBackgroundLayoutImage.Click += new System.EventHandler(this.tbbCalibrateBackgroundLayoutImage_Click);
        // 
        // tbbShowBackgroundLayoutImageCalibrationLine
        // 
        this.tbbShowBackgroundLayoutImageCalibrationLine.CheckOnClick = true;
        this.tbbShowBackgroundLayoutImageCalibrationLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbShowBackgroundLayoutImageCalibrationLine.Image = ((System.Drawing.Image)(resources.GetObject("tbbShowBackgroundLayoutImageCalibrationLine.Image")));
        this.tbbShowBackgroundLayoutImageCalibrationLine.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbShowBackgroundLayoutImageCalibrationLine.Name = "tbbShowBackgroundLayoutImageCalibrationLine";
        this.tbbShowBackgroundLayoutImageCalibrationLine.Size = new System.Drawing.Size(23, 22);
        this.tbbShowBackgroundLayoutImageCalibrationLine.Text = "Show Background Layout Image Calibration Line";
        this.tbbShowBackgroundLayoutImageCalibrationLine.ToolTipText = "Show Background Layout Image Calibration Line";
        this.tbbShowBackgroundLayoutImageCalibrationLine.Click += new System.EventHandler(this.tbbShowBackgroundLayoutImageCalibrationLine_Click);
        // 
        // tbbAllowBackgroundLayoutImageToBeSelected
        // 
        this.tbbAllowBackgroundLayoutImageToBeSelected.CheckOnClick = true;
        this.tbbAllowBackgroundLayoutImageToBeSelected.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbAllowBackgroundLayoutImageToBeSelected.Image = global::quickGreen.Properties.Resources.allowBGSelectNew;
        this.tbbAllowBackgroundLayoutImageToBeSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbAllowBackgroundLayoutImageToBeSelected.Name = "tbbAllowBackgroundLayoutImageToBeSelected";
        this.tbbAllowBackgroundLayoutImageToBeSelected.Size = new System.Drawing.Size(23, 22);
        this.tbbAllowBackgroundLayoutImageToBeSelected.Text = "Allow Background Layout Image to be Selected and Moved";
        this.tbbAllowBackgroundLayoutImageToBeSelected.ToolTipText = "Allow Background Layout Image to be Selected and Moved";
        this.tbbAllowBackgroundLayoutImageToBeSelected.Click += new System.EventHandler(this.tbbAllowBackgroundLayoutImageToBeSelected_Click);
        // 
        // tbbShowHideGrid
        // 
        this.tbbShowHideGrid.CheckOnClick = true;
        this.tbbShowHideGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbShowHideGrid.Image = global::quickGreen.Properties.Resources.showGrid;
        this.tbbShowHideGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbShowHideGrid.Name = "tbbShowHideGrid";
        this.tbbShowHideGrid.Size = new System.Drawing.Size(23, 22);
        this.tbbShowHideGrid.Text = "Show/Hide Grid";
        this.tbbShowHideGrid.CheckStateChanged += new System.EventHandler(this.tbbShowHideGrid_CheckStateChanged);
        // 
        // toolStripSeparator3
        // 
        this.toolStripSeparator3.Name = "toolStripSeparator3";
        this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
        // 
        // tbbGraphicalUserSettings
        // 
        this.tbbGraphicalUserSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbGraphicalUserSettings.Image = global::quickGreen.Properties.Resources.QuickGreenDefaults;
        this.tbbGraphicalUserSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbGraphicalUserSettings.Name = "tbbGraphicalUserSettings";
        this.tbbGraphicalUserSettings.Size = new System.Drawing.Size(23, 22);
        this.tbbGraphicalUserSettings.Text = "Change Graphical Settings";
        this.tbbGraphicalUserSettings.Click += new System.EventHandler(this.tbbGraphicalUserSettings_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
        // 
        // tbbAddLane
        // 
        this.tbbAddLane.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbAddLane.Image = global::quickGreen.Properties.Resources.newLane;
        this.tbbAddLane.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbAddLane.Name = "tbbAddLane";
        this.tbbAddLane.Size = new System.Drawing.Size(23, 22);
        this.tbbAddLane.Text = "Add Lane";
        this.tbbAddLane.Click += new System.EventHandler(this.tbbAddLane_Click);
        // 
        // tbbEditLane
        // 
        this.tbbEditLane.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbEditLane.Image = global::quickGreen.Properties.Resources.editLane;
        this.tbbEditLane.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbEditLane.Name = "tbbEditLane";
        this.tbbEditLane.Size = new System.Drawing.Size(23, 22);
        this.tbbEditLane.Text = "Edit Lane";
        this.tbbEditLane.Click += new System.EventHandler(this.tbbEditLane_Click);
        // 
        // tbbDeleteLane
        // 
        this.tbbDeleteLane.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbDeleteLane.Image = global::quickGreen.Properties.Resources.delLane;
        this.tbbDeleteLane.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbDeleteLane.Name = "tbbDeleteLane";
        this.tbbDeleteLane.Size = new System.Drawing.Size(23, 22);
        this.tbbDeleteLane.Text = "Delete Lane";
        this.tbbDeleteLane.Click += new System.EventHandler(this.tbbDeleteLane_Click);
        // 
        // toolStripSeparator5
        // 
        this.toolStripSeparator5.Name = "toolStripSeparator5";
        this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
        // 
        // tbbAddPedCrossing
        // 
        this.tbbAddPedCrossing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbAddPedCrossing.Image = global::quickGreen.Properties.Resources.newPed;
        this.tbbAddPedCrossing.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbAddPedCrossing.Name = "tbbAddPedCrossing";
        this.tbbAddPedCrossing.Size = new System.Drawing.Size(23, 22);
        this.tbbAddPedCrossing.Text = "Add Pedestrian Crossing";
        this.tbbAddPedCrossing.Click += new System.EventHandler(this.tbbAddPedCrossing_Click);
        // 
        // tbbEditPedCrossing
        // 
        this.tbbEditPedCrossing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbEditPedCrossing.Image = global::quickGreen.Properties.Resources.editPed;
        this.tbbEditPedCrossing.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbEditPedCrossing.Name = "tbbEditPedCrossing";
        this.tbbEditPedCrossing.Size = new System.Drawing.Size(23, 22);
        this.tbbEditPedCrossing.Text = "Edit Pedestrian Crossing";
        this.tbbEditPedCrossing.Click += new System.EventHandler(this.tbbEditPedCrossing_Click);
        // 
        // tbbDeletePedCrossing
        // 
        this.tbbDeletePedCrossing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbDeletePedCrossing.Image = global::quickGreen.Properties.Resources.delPed;
        this.tbbDeletePedCrossing.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbDeletePedCrossing.Name = "tbbDeletePedCrossing";
        this.tbbDeletePedCrossing.Size = new System.Drawing.Size(23, 22);
        this.tbbDeletePedCrossing.Text = "Delete Pedestrian Crossing";
        this.tbbDeletePedCrossing.Click += new System.EventHandler(this.tbbDeletePedCrossing_Click);
        // 
        // toolStripSeparator6
        // 
        this.toolStripSeparator6.Name = "toolStripSeparator6";
        this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
        // 
        // tbbEditTurnPath
        // 
        this.tbbEditTurnPath.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbEditTurnPath.Image = global::quickGreen.Properties.Resources.editTurn;
        this.tbbEditTurnPath.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbEditTurnPath.Name = "tbbEditTurnPath";
        this.tbbEditTurnPath.Size = new System.Drawing.Size(23, 22);
        this.tbbEditTurnPath.Text = "Edit Turn";
        this.tbbEditTurnPath.Click += new System.EventHandler(this.tbbEditTurnPath_Click);
        // 
        // tbbDeleteTurnPath
        // 
        this.tbbDeleteTurnPath.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tbbDeleteTurnPath.Image = global::quickGreen.Properties.Resources.delTurn;
        this.tbbDeleteTurnPath.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tbbDeleteTurnPath.Name = "tbbDeleteTurnPath";
        this.tbbDeleteTurnPath.Size = new System.Drawing.Size(23, 22);
        this.tbbDeleteTurnPath.Text = "Delete Turn";
        this.tbbDeleteTurnPath.Click += new System.EventHandler(this.tbbDeleteTurnPath_Click);
        // 
        // toolStripOpacityTransparency
        // 
        this.toolStripOpacityTransparency.Dock = System.Windows.Forms.DockStyle.None;
        this.toolStripOpacityTransparency.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.lblBackgroundOpacityLabel,
        this.tbrBackgroundOpacity,
        this.lblCurrentBackgroundOpacityValue,
        this.toolStripSeparator2,
        this.lblGeometryOpacityLabel,
        this.tbrGeometryOpacity,
        this.lblCurrentGeometryOpacityValue});
        this.toolStripOpacityTransparency.Location = new System.Drawing.Point(3, 25);
        this.toolStripOpacityTransparency.Name = "toolStripOpacityTransparency";
        this.toolStripOpacityTransparency.Size = new System.Drawing.Size(560, 25);
        this.toolStripOpacityTransparency.TabIndex = 1;
        // 
        // lblBackgroundOpacityLabel
        // 
        this.lblBackgroundOpacityLabel.BackColor = System.Drawing.SystemColors.Control;
        this.lblBackgroundOpacityLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.lblBackgroundOpacityLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblBackgroundOpacityLabel.Name = "lblBackgroundOpacityLabel";
        this.lblBackgroundOpacityLabel.Size = new System.Drawing.Size(139, 22);
        this.lblBackgroundOpacityLabel.Text = "Background Transparency";
        this.lblBackgroundOpacityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // tbrBackgroundOpacity
        // 
        this.tbrBackgroundOpacity.AutoToolTip = true;
        this.tbrBackgroundOpacity.Name = "tbrBackgroundOpacity";
        this.tbrBackgroundOpacity.Size = new System.Drawing.Size(104, 22);
        this.tbrBackgroundOpacity.ToolTipText = "Background Transparency";
        this.tbrBackgroundOpacity.method_2(false);
        this.tbrBackgroundOpacity.method_4(new System.EventHandler(this.tbrBackgroundOpacity_ValueChanged));
        // The release handler lets each opacity drag produce one undo checkpoint rather than one
        // per value step.
        this.tbrBackgroundOpacity.method_8(new System.EventHandler(this.tbrBackgroundOpacity_SliderReleased));
        // 
        // lblCurrentBackgroundOpacityValue
        // 
        this.lblCurrentBackgroundOpacityValue.AutoToolTip = true;
        this.lblCurrentBackgroundOpacityValue.BackColor = System.Drawing.SystemColors.Control;
        this.lblCurrentBackgroundOpacityValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.lblCurrentBackgroundOpacityValue.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblCurrentBackgroundOpacityValue.Name = "lblCurrentBackgroundOpacityValue";
        this.lblCurrentBackgroundOpacityValue.Size = new System.Drawing.Size(28, 22);
        this.lblCurrentBackgroundOpacityValue.Text = "0.67";
        this.lblCurrentBackgroundOpacityValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.lblCurrentBackgroundOpacityValue.ToolTipText = "Background Transparency";
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
        // 
        // lblGeometryOpacityLabel
        // 
        this.lblGeometryOpacityLabel.BackColor = System.Drawing.SystemColors.Control;
        this.lblGeometryOpacityLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.lblGeometryOpacityLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblGeometryOpacityLabel.Name = "lblGeometryOpacityLabel";
        this.lblGeometryOpacityLabel.Size = new System.Drawing.Size(139, 22);
        this.lblGeometryOpacityLabel.Text = "Foreground Transparency";
        this.lblGeometryOpacityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // tbrGeometryOpacity
        // 
        this.tbrGeometryOpacity.AutoToolTip = true;
        this.tbrGeometryOpacity.Name = "tbrGeometryOpacity";
        this.tbrGeometryOpacity.Size = new System.Drawing.Size(104, 22);
        this.tbrGeometryOpacity.ToolTipText = "Foreground Transparency";
        this.tbrGeometryOpacity.method_2(false);
        this.tbrGeometryOpacity.method_4(new System.EventHandler(this.tbrGeometryOpacity_ValueChanged));
        this.tbrGeometryOpacity.method_8(new System.EventHandler(this.tbrGeometryOpacity_SliderReleased));
        // 
        // lblCurrentGeometryOpacityValue
        // 
        this.lblCurrentGeometryOpacityValue.AutoToolTip = true;
        this.lblCurrentGeometryOpacityValue.BackColor = System.Drawing.SystemColors.Control;
        this.lblCurrentGeometryOpacityValue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        this.lblCurrentGeometryOpacityValue.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.lblCurrentGeometryOpacityValue.Name = "lblCurrentGeometryOpacityValue";
        this.lblCurrentGeometryOpacityValue.Size = new System.Drawing.Size(28, 22);
        this.lblCurrentGeometryOpacityValue.Text = "0.67";
        this.lblCurrentGeometryOpacityValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.lblCurrentGeometryOpacityValue.ToolTipText = "Foreground Transparency";
        // 
        // openFileDialog
        // 
        this.openFileDialog.Filter = "Image Files(*.png;*.bmp;*.jpg;*.tif;*.gif)|*.png;*.bmp;*.jpg;*.tif;*.gif|All files" +
            " (*.*)|*.*";
        this.openFileDialog.ShowReadOnly = true;
        this.openFileDialog.Title = "Load Background Layout File";
        // 
        // mnuPedCrossingEdit
        // 
        this.mnuPedCrossingEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mniPedCrossingEdit,
        this.mniPedCrossingDelete});
        this.mnuPedCrossingEdit.Name = "mnuPedCrossingEdit";
        this.mnuPedCrossingEdit.Size = new System.Drawing.Size(215, 48);
        // 
        // mniPedCrossingEdit
        // 
        this.mniPedCrossingEdit.Name = "mniPedCrossingEdit";
        this.mniPedCrossingEdit.Size = new System.Drawing.Size(214, 22);
        this.mniPedCrossingEdit.Text = "Edit Pedestrian Crossing";
        this.mniPedCrossingEdit.Click += new System.EventHandler(this.mniPedCrossingEdit_Click);
        // 
        // mniPedCrossingDelete
        // 
        this.mniPedCrossingDelete.Name = "mniPedCrossingDelete";
        this.mniPedCrossingDelete.Size = new System.Drawing.Size(214, 22);
        this.mniPedCrossingDelete.Text = "Delete Pedestrian Crossing";
        this.mniPedCrossingDelete.Click += new System.EventHandler(this.mniPedCrossingDelete_Click);
        // 
        // toolTip
        // 
        this.toolTip.AutoPopDelay = 5000;
        this.toolTip.InitialDelay = 2000;
        this.toolTip.ReshowDelay = 100;
        this.toolTip.UseFading = false;
        // 
        // mnuBackground
        // 
        this.mnuBackground.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mniImportBackgroundLayoutImageFromScreenCapture,
        this.mniImportBackgroundLayoutImageFromFile,
        this.mniImportBackgroundLayoutImageFromClipboard});
        this.mnuBackground.Name = "mnuBackground";
        this.mnuBackground.Size = new System.Drawing.Size(365, 70);
        // 
        // mniImportBackgroundLayoutImageFromFile
        // 
        this.mniImportBackgroundLayoutImageFromFile.Name = "mniImportBackgroundLayoutImageFromFile";
        this.mniImportBackgroundLayoutImageFromFile.Size = new System.Drawing.Size(364, 22);
        this.mniImportBackgroundLayoutImageFromFile.Text = "Import Background Layout Image from File";
        this.mniImportBackgroundLayoutImageFromFile.Click += new System.EventHandler(this.mniImportBackgroundLayoutImageFromFile_Click);
        // 
        // mniImportBackgroundLayoutImageFromClipboard
        // 
        this.mniImportBackgroundLayoutImageFromClipboard.Name = "mniImportBackgroundLayoutImageFromClipboard";
        this.mniImportBackgroundLayoutImageFromClipboard.Size = new System.Drawing.Size(364, 22);
        this.mniImportBackgroundLayoutImageFromClipboard.Text = "Paste Background Layout Image from Windows Clipboard";
        this.mniImportBackgroundLayoutImageFromClipboard.Click += new System.EventHandler(this.mniImportBackgroundLayoutImageFromClipboard_Click);
        // 
        // mniImportBackgroundLayoutImageFromScreenCapture
        // 
        this.mniImportBackgroundLayoutImageFromScreenCapture.Name = "mniImportBackgroundLayoutImageFromScreenCapture";
        this.mniImportBackgroundLayoutImageFromScreenCapture.Size = new System.Drawing.Size(364, 22);
        this.mniImportBackgroundLayoutImageFromScreenCapture.Text = "Import Background Layout Image using Screen Capture";
        this.mniImportBackgroundLayoutImageFromScreenCapture.Click += new System.EventHandler(this.mniImportBackgroundLayoutImageFromScreenCapture_Click);
        // 
        // mnuMultiSelectionMixedType
        // 
        this.mnuMultiSelectionMixedType.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mniDeleteSelectedItems});
        this.mnuMultiSelectionMixedType.Name = "mnuMultiSelectionMixedType";
        this.mnuMultiSelectionMixedType.Size = new System.Drawing.Size(187, 26);
        // 
        // mniDeleteSelectedItems
        // 
        this.mniDeleteSelectedItems.Name = "mniDeleteSelectedItems";
        this.mniDeleteSelectedItems.Size = new System.Drawing.Size(186, 22);
        this.mniDeleteSelectedItems.Text = "Delete Selected Items";
        this.mniDeleteSelectedItems.Click += new System.EventHandler(this.mniDeleteSelectedItems_Click);
        // 
        // frmJunctionGeometry
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(778, 533);
        this.Controls.Add(this.junctionGeometryViewToolStripContainer);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        // KeyPreview routes key presses to frmJunctionGeometry_KeyDown even while a child control
        // has focus, which is how Escape and Delete reach it.
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmJunctionGeometry";
        this.Text = "Junction Geometry View";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmJunctionGeometry_FormClosing);
        this.Load += new System.EventHandler(this.frmJunctionGeometry_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmJunctionGeometry_KeyDown);
        this.mnuGeneral.ResumeLayout(false);
        this.mnuLaneEdit.ResumeLayout(false);
        this.mnuTurnPath.ResumeLayout(false);
        this.mnuTurnPathControlPoint.ResumeLayout(false);
        this.junctionGeometryViewToolStripContainer.BottomToolStripPanel.ResumeLayout(false);
        this.junctionGeometryViewToolStripContainer.BottomToolStripPanel.PerformLayout();
        this.junctionGeometryViewToolStripContainer.ContentPanel.ResumeLayout(false);
        this.junctionGeometryViewToolStripContainer.TopToolStripPanel.ResumeLayout(false);
        this.junctionGeometryViewToolStripContainer.TopToolStripPanel.PerformLayout();
        this.junctionGeometryViewToolStripContainer.ResumeLayout(false);
        this.junctionGeometryViewToolStripContainer.PerformLayout();
        this.stsJunctionGeometryViewStatusStrip.ResumeLayout(false);
        this.stsJunctionGeometryViewStatusStrip.PerformLayout();
        this.tbrJunctionGeometryViewToolBar.ResumeLayout(false);
        this.tbrJunctionGeometryViewToolBar.PerformLayout();
        this.toolStripOpacityTransparency.ResumeLayout(false);
        this.toolStripOpacityTransparency.PerformLayout();
        this.mnuPedCrossingEdit.ResumeLayout(false);
        this.mnuBackground.ResumeLayout(false);
        this.mnuMultiSelectionMixedType.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ContextMenuStrip mnuGeneral;
    private System.Windows.Forms.ToolStripMenuItem mniAddLane;
    /// <summary>
    /// Its items change at runtime, as GetLaneContextMenu adds and removes the stop line entries.
    /// </summary>
    private System.Windows.Forms.ContextMenuStrip mnuLaneEdit;
    private System.Windows.Forms.ToolStripMenuItem miLaneEdit;
    private System.Windows.Forms.ToolStripMenuItem miLaneDelete;
    private System.Windows.Forms.ContextMenuStrip mnuTurnPath;
    private System.Windows.Forms.ToolStripMenuItem miControlPointAdd;
    private System.Windows.Forms.ContextMenuStrip mnuTurnPathControlPoint;
    private System.Windows.Forms.ToolStripMenuItem mniControlPointDelete;


    /// <summary>
    /// Drawing and mouse surface; hit testing converts its client coordinates through
    /// GetViewTransform.
    /// </summary>
    private PlanGraphicsPanel pnlPlanGraphics;
    private System.Windows.Forms.ToolStripContainer junctionGeometryViewToolStripContainer;
    private System.Windows.Forms.StatusStrip stsJunctionGeometryViewStatusStrip;
    private System.Windows.Forms.ToolStripStatusLabel stlCurCoords;
    private System.Windows.Forms.ToolStripStatusLabel stsJunctionGeometryViewMainStatusStripLabel;
    private System.Windows.Forms.ToolStrip tbrJunctionGeometryViewToolBar;

    private System.Windows.Forms.ToolStripButton tbbZoomToFitAll;
    private System.Windows.Forms.ToolStripButton tbbZoomToFitJunctionGeometry;
    private System.Windows.Forms.ToolStripButton tbbImportBackgroundLayoutImageFromFile;
    private System.Windows.Forms.ToolStripButton tbbImportBackgroundLayoutImageFromClipboard;
    private System.Windows.Forms.ToolStripButton tbbImportBackgroundLayoutImageFromScreenCapture;
    private System.Windows.Forms.ToolStripButton tbbCalibrateBackgroundLayoutImage;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripLabel lblBackgroundOpacityLabel;
    /// <summary>
    /// Holds values 0..10000 as set up in frmJunctionGeometry_Load, divided by 10000.0 to give the
    /// opacity.
    /// </summary>
    private LabeledTrackBar tbrBackgroundOpacity;
    private System.Windows.Forms.ToolStripButton tbbDeleteBackgroundLayoutImage;
    private System.Windows.Forms.ToolStripLabel lblCurrentBackgroundOpacityValue;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

    private System.Windows.Forms.ToolStripButton tbbShowBackgroundLayoutImageCalibrationLine;
    private System.Windows.Forms.ToolStripButton tbbAllowBackgroundLayoutImageToBeSelected;

    /// <summary>
    /// Holds the scale times 10000 within 5000..25000.
    /// </summary>
    private LabeledTrackBar stsZoomTrackbar;
    private System.Windows.Forms.ToolStripDropDownButton stsZoomButton;
    private System.Windows.Forms.ToolStripMenuItem stsZoomToFitAll;
    private System.Windows.Forms.ToolStripMenuItem stsZoom100;
    private System.Windows.Forms.ToolStripMenuItem stsZoomToFitGeometry;

    private System.Windows.Forms.ToolStripMenuItem miDeleteTurn;
    private System.Windows.Forms.ToolStripMenuItem mniPedCrossingAdd;
    private System.Windows.Forms.ContextMenuStrip mnuPedCrossingEdit;
    private System.Windows.Forms.ToolStripMenuItem mniPedCrossingEdit;
    private System.Windows.Forms.ToolStripMenuItem mniPedCrossingDelete;
    private System.Windows.Forms.ToolTip toolTip;

    private System.Windows.Forms.ToolStripMenuItem miDupLaneLeft;
    private System.Windows.Forms.ToolStripMenuItem miDupLaneRight;

    private System.Windows.Forms.ToolStripMenuItem miAddAdvancedCycleStopline;
    private System.Windows.Forms.ToolStripMenuItem miDeleteAdvancedCycleStopline;

    private System.Windows.Forms.ToolStripButton tbbGraphicalUserSettings;

    private System.Windows.Forms.ContextMenuStrip mnuBackground;
    private System.Windows.Forms.ToolStripMenuItem mniImportBackgroundLayoutImageFromFile;
    private System.Windows.Forms.ToolStripMenuItem mniImportBackgroundLayoutImageFromClipboard;
    private System.Windows.Forms.ToolStripMenuItem mniImportBackgroundLayoutImageFromScreenCapture;
    private System.Windows.Forms.ToolStripLabel lblGeometryOpacityLabel;
    private LabeledTrackBar tbrGeometryOpacity;
    private System.Windows.Forms.ToolStripLabel lblCurrentGeometryOpacityValue;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    /// <summary>
    /// Shown by GetContextMenuForSelection whenever method_6() reports true; its one command
    /// deletes through DeleteItems.
    /// </summary>
    private System.Windows.Forms.ContextMenuStrip mnuMultiSelectionMixedType;
    private System.Windows.Forms.ToolStripMenuItem mniDeleteSelectedItems;
    private System.Windows.Forms.ToolStripMenuItem mniAllowBackgroundLayoutImageToBeSelected;
    private System.Windows.Forms.ToolStripMenuItem mniTurnPathEdit;

    private System.Windows.Forms.ToolStripMenuItem mniShowBackgroundImageCalibrationLine;
    private System.Windows.Forms.ToolStrip toolStripOpacityTransparency;
    private System.Windows.Forms.ToolStripButton tbbAddLane;
    private System.Windows.Forms.ToolStripButton tbbEditLane;
    private System.Windows.Forms.ToolStripButton tbbDeleteLane;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    private System.Windows.Forms.ToolStripButton tbbAddPedCrossing;
    private System.Windows.Forms.ToolStripButton tbbEditPedCrossing;
    private System.Windows.Forms.ToolStripButton tbbDeletePedCrossing;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    private System.Windows.Forms.ToolStripButton tbbEditTurnPath;
    private System.Windows.Forms.ToolStripButton tbbDeleteTurnPath;
    private System.Windows.Forms.ToolStripButton tbbShowHideGrid;

    #endregion
}
