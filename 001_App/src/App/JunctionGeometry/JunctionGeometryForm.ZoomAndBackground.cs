/*
 * Provides the view controls of the junction geometry editor: zooming, fitting to bounds, showing
 * and selecting the background image, opacity sliders, and small handlers that pass canvas and MDI
 * events to the parent EditorForm. Every zoom path goes through ZoomAt or FitRectangle, which set
 * ScaleValue and then the anchor through SetSelectionAnchor. ApplyZoomToTrackBar then syncs the
 * scale slider and its text, and the canvas is invalidated. Sliders hold integers scaled by 10000,
 * so 7500 means 0.75. Many handlers record an undo checkpoint with a formatted resource string and
 * then call UpdateSelectionData with change flags so other views refresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Cursors;
using App.Drawing2;
using App.Editor.SelectionTools;
using App.Editor2;
using App.Events;
using App.Events2;
using App.Geometry.Extensions;
using App.Input.Pointer;
using App.Input.Selection;
using App.Logging.Engine;
using Drawing.Transforms;
using global::Drawing.Transforms.Scaling;
using global::Drawing.Transforms.Translation;
using Geometry.Vectors;
using Geometry11;
using Geometry5;
using Geometry9;
using Host;
using Junction.Drawing;
using MdiPinning;
using Resources3;
using Selection;
using SegmentEditing;
using SettingsEditor;
using ToolStripHosts;
using TrafficSignals;
using UndoCheckpoints;

namespace App.JunctionGeometry
{
	public partial class JunctionGeometryForm : PinnableMdiForm
	{
		/// <summary>
		/// Toggles the calibration line of the background image. When it is turned on and the image
		/// has content, the selection is replaced by the overlay region's children. In every other
		/// case, pointer gestures are dropped from the selection.
		/// </summary>
		public void ShowBackgroundLayoutImageCalibrationLine(bool showBackgroundLayoutImageCalibrationLine = true)
		{
			// Comparing with the stored graphical setting makes a repeated call with the same
			// value do nothing, including no repaint.
			if (showBackgroundLayoutImageCalibrationLine == GetShowBackgroundCalibrationLine(AppSettingsStore.GetGraphicalSettings()))
			{
				return;
			}

			SetShowBackgroundCalibrationLine(AppSettingsStore.GetGraphicalSettings(), showBackgroundLayoutImageCalibrationLine);

			// When hiding, image is null, so the else branch always runs.
			object image = showBackgroundLayoutImageCalibrationLine ? GetSelectionSnapshot(DataRoot) : null;
			if (image != null && ((ImageElement)image).HasContent())
			{
				ClearSelectedItems(GetSelectedItems(DataRoot));
				((SelectionSet)GetSelectedItems(DataRoot)).AddItem(((SegmentEditor)GetOverlayRegion(DataRoot.GetDiagram())).GetChildren());
			}
			else
			{
				((SelectionSet)GetSelectedItems(DataRoot)).RemoveOfType<PointerGesture>();
			}

			((Control)canvasControl).Invalidate();
		}

		/// <summary>
		/// Same pattern as the calibration line toggle, but keyed on
		/// DataRoot.AllowBackgroundLayoutImageSelection. When selection is turned off, it removes
		/// SelectionTool items rather than pointer gestures, and it reports the change through
		/// UpdateSelectionData instead of only invalidating.
		/// </summary>
		private void UpdateImageSelection(bool allowSelection = true)
		{
			if (allowSelection == DataRoot.AllowBackgroundLayoutImageSelection)
			{
				return;
			}

			SetAllowBackgroundSelection(DataRoot, allowSelection);

			ImageElement image = allowSelection ? DataRoot.GetDiagram() : null;
			if (image != null && image.HasContent())
			{
				ClearSelectedItems(GetSelectedItems(DataRoot));
				((SelectionSet)GetSelectedItems(DataRoot)).AddItem(((ImageElement)GetSelectionSnapshot(DataRoot)).GetChildren());
			}
			else
			{
				((SelectionSet)GetSelectedItems(DataRoot)).RemoveOfType<SelectionTool>();
			}

			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadState()));
		}

		/// <summary>
		/// Turns on the advanced cycle stopline for the lane under the single selected gesture,
		/// with length 4. An undo checkpoint is named with that lane's number.
		/// </summary>
		private void OnImageItemSelected(object sender, EventArgs e)
		{
			SelectionGesture gesture = DataRoot.SelectedItems.GetSingle<SelectionGesture>();
			SignalLane lane = (SignalLane)(gesture != null ? GetLabelPositions(gesture.CurrentNode()) : null);
			// No single gesture, or no lane under it, leaves the model and undo history untouched.
			if (lane == null)
			{
				return;
			}

			SetHasAdvancedCycleStopline(lane, true);
			SetAdvancedCycleStoplineLength(lane, 4d);
			((UndoManager)GetRootSettings()).CreateUndoCheckpoint((string)FormatWithArg(GetItemById(86542), GetLaneNumber(lane)));
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadSetting()));
		}

		/// <summary>
		/// Reverses the selected handler: the stopline flag is cleared and its length reset to 0,
		/// so a later enable starts from the fixed length again.
		/// </summary>
		private void OnImageItemDeselected(object sender, EventArgs e)
		{
			SelectionGesture gesture = DataRoot.SelectedItems.GetSingle<SelectionGesture>();
			SignalLane lane = gesture != null ? gesture.CurrentNode().GetLane() : null;
			if (lane == null)
			{
				return;
			}

			SetHasAdvancedCycleStopline(lane, false);
			SetAdvancedCycleStoplineLength(lane, 0d);
			CreateUndoPoint(GetRootSettings(), FormatWithArg(GetItemById(86624), GetLaneNumber(lane)));
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadSetting()));
		}

		/// <summary>
		/// The canvas and MDI handlers below quietly do nothing when the parent form is not an
		/// EditorForm, for example when the form is hosted elsewhere.
		/// </summary>
		private void OnCanvasActivated(object sender, EventArgs e)
		{
			EditorForm editor = GetMdiParent3(this) as EditorForm;
			if (editor == null)
			{
				return;
			}

			editor.LoadBackgroundImage();
		}

		private void OnCanvasDeactivated(object sender, EventArgs e)
		{
			EditorForm editor = GetMdiParent3(this) as EditorForm;
			if (editor == null)
			{
				return;
			}

			editor.CalibrateBackgroundImage();
		}

		private void OnMdiChildCanvasReset(object sender, EventArgs e)
		{
			EditorForm editor = MdiParent as EditorForm;
			if (editor == null)
			{
				return;
			}

			editor.ShowBackgroundPicker();
		}

		private void OnBackgroundLayoutShown(object sender, EventArgs e)
		{
			UpdateLaneLabels(true);
		}

		private void OnBackgroundLayoutHidden(object sender, EventArgs e)
		{
			UpdateLaneLabels(false);
		}

		/// <summary>
		/// Shared by the shown and hidden handlers. It sets the visibility of the lane under the
		/// single selected gesture within the controller's lane list. Then it records an undo point
		/// whose description depends on the direction.
		/// </summary>
		private void UpdateLaneLabels(bool visible)
		{
			SelectionGesture gesture;
			// TryGetSingle fails when there is no single gesture, and then no visibility change or
			// undo point is made.
			if (!((SelectionSet)GetSelectedItems(DataRoot)).TryGetSingle<SelectionGesture>(out gesture))
			{
				return;
			}

			SignalLane lane = (SignalLane)GetLabelPositions(gesture.CurrentNode());
			SetLaneVisibility(((SignalController)GetJunctionGeometry(DataRoot)).Lanes, lane, visible);

			string description;
			if (visible)
			{
				description = string.Format((string)GetItemById(86798), GetLaneNumber(lane));
			}
			else
			{
				description = (string)FormatWithArg(GetItemById(86716), GetLaneNumber(lane));
			}

			CreateUndoPoint(AppSettingsStore.GetViewSettings(), description);
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		private void OnFitLayerToWindowClicked(object sender, EventArgs e)
		{
			FitLayerToWindow();
		}

		private void OnFitLayerToScreenClicked(object sender, EventArgs e)
		{
			FitLayerToScreen();
		}

		private void OnMdiChildActivated(object sender, EventArgs e)
		{
			EditorForm editor = MdiParent as EditorForm;
			if (editor == null)
			{
				return;
			}

			editor.LoadBackgroundImage();
		}

		private void OnCanvasRefreshed(object sender, EventArgs e)
		{
			EditorForm editor = GetMdiParent3(this) as EditorForm;
			if (editor == null)
			{
				return;
			}

			editor.CalibrateBackgroundImage();
		}

		private void OnMdiChildReset(object sender, EventArgs e)
		{
			EditorForm editor = GetMdiParent3(this) as EditorForm;
			if (editor == null)
			{
				return;
			}

			editor.ShowBackgroundPicker();
		}

		/// <summary>
		/// Removes the background diagram only if an image with content exists and the user
		/// confirms with OK. Cancel leaves everything unchanged.
		/// </summary>
		private void ConfirmAndDelete(object sender, EventArgs e)
		{
			object image = GetSelectionSnapshot(DataRoot);
			if (image == null || !((ImageElement)image).HasContent())
			{
				return;
			}

			if (ShowMessageBoxWithButtons(GetItemById(13370), ResourceStrings.GetString(1488), MessageBoxButtons.OKCancel) != DialogResult.OK)
			{
				return;
			}

			DataRoot.ClearDiagram();
			AppSettingsStore.CreateViewSettings();
			// The combined flags, including Background, let listeners refresh both road state and
			// the background after the image is gone.
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetRoadStateDefaults() | GetDefaultRoadState() | FlagEventArgs.ChangeFlags.Background));
		}

		private void OnCloseDocumentRequested(object sender, EventArgs e)
		{
			ImageElement image = DataRoot.GetDiagram();
			// Without diagram content, a message is shown and no preview opens.
			if (image == null || !image.HasContent())
			{
				ShowMessageBox(GetItemById(21224), GetItemById(15942));
				return;
			}

			((EditorForm)GetProjectContext()).ShowPreview();
		}

		private void OnShowLayerPropertiesRequested(object sender, EventArgs e)
		{
			ShowFormDialog(new SettingsForm((JunctionDrawSettings)GetCurrentDocument()), this);
			// Runs after the settings dialog call returns, whatever the user chose in it.
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetRoadSettingsDefault()));
		}

		private void OnOpacitySliderChanged(object sender, EventArgs e)
		{
			if (GetSelectionSnapshot(DataRoot) == null)
			{
				return;
			}

			// The slider integer is divided by 10000, so a value of 7500 gives opacity 0.75. The
			// text box then shows the value read back from the image.
			SetOverlayOpacity(GetSelectionSnapshot(DataRoot), GetAagCounter(opacitySlider) / 10000d);
			SetToolStripItemText(opacityTextBox, ((ImageElement)GetSelectionSnapshot(DataRoot)).Opacity.ToString((string)GetItemById(59334)));
			((Control)canvasControl).Invalidate();
		}

		private void OnGeometryOpacityChanged(object sender, EventArgs e)
		{
			// Unlike image opacity, geometry opacity has no null guard because it is stored on
			// DataRoot itself.
			SetGeometryOpacity(DataRoot, GetAagCounter(geometryOpacitySlider) / 10000d);
			SetToolStripItemText(geometryOpacityTextBox, GetGeometryOpacity(DataRoot).ToString((string)GetItemById(59334)));
			InvalidateControl5(canvasControl);
		}

		private void ExportShapeName(object sender, EventArgs e)
		{
			// Only records an undo checkpoint whose description contains the current image
			// opacity. The value itself is set by the slider handler.
			CreateUndoPoint(AppSettingsStore.GetViewSettings(), FormatWithArg(GetItemById(86878), GetOverlayOpacity(GetSelectionSnapshot(DataRoot))));
		}

		private void ExportGeometryOpacity(object sender, EventArgs e)
		{
			CreateUndoPoint(AppSettingsStore.GetViewSettings(), FormatWithArg(GetItemById(86966), DataRoot.GeometryOpacity));
		}

		private void OnZoomSliderChanged(object sender, EventArgs e)
		{
			// A slider value of 25000 gives zoom 2.5. The zoom is anchored at the client centre,
			// so the drawing point in the middle of the canvas stays in place.
			double zoom = GetTrackBarValue(ReadAagState(scaleBar)) / 10000d;
			PointD center = (PointD)GetRectangleCenter(GetClientRectangle(canvasControl));
			ZoomAt(center, zoom);
			ApplyZoomToTrackBar(zoom);
			InvalidateControl5(canvasControl);
		}

		private void OnResetZoomClicked(object sender, EventArgs e)
		{
			PointD center = ConvertPointToAck(RectangleExtensions.CenterOf(GetClientRectangle(canvasControl)));
			// Resets to zoom 1 while keeping the centre point fixed, rather than resetting the
			// pan.
			ZoomAt(center, 1d);
			ApplyZoomToTrackBar(1d);
			InvalidateControl5(canvasControl);
		}

		private void OnFitLayerToWindowRequested(object sender, EventArgs e)
		{
			FitLayerToWindow();
		}

		private void OnFitLayerToScreenRequested(object sender, EventArgs e)
		{
			FitLayerToScreen();
		}

		public void ZoomIn()
		{
			PointD center = ConvertPointToAck(RectangleExtensions.CenterOf(GetClientRectangle(canvasControl)));
			// Each step multiplies the zoom by 1.1. The track bar is then synced from the stored
			// ScaleValue, not from the requested value.
			ZoomAt(center, ConvertDouble(ScaleValue * 1.1));
			ApplyZoomToTrackBar(ScaleValue);
			InvalidateControl5(canvasControl);
		}

		public void ZoomOut()
		{
			PointD center = ConvertPointToAck(GetRectangleCenter(GetClientRectangle(canvasControl)));
			// Dividing by 1.1 is clamped at 0.1. For example, 0.105 / 1.1 ≈ 0.0955 becomes 0.1.
			ZoomAt(center, ClampZoomFactor(ScaleValue / 1.1));
			ApplyZoomToTrackBar(ScaleValue);
			((Control)canvasControl).Invalidate();
		}

		/// <summary>
		/// Sets the zoom and moves the view so that the drawing point under the given window point
		/// stays there.
		/// </summary>
		private void ZoomAt(PointD point, double zoom)
		{
			// The inverse must be taken with the old transform, before ScaleValue changes.
			// Example: window point (400,300) maps back to drawing (20,10); with zoom 2 the anchor
			// becomes (400−20·20, 300−20·10) = (0,100), and (20,10) lands on (400,300) again.
			PointD fixedPoint = GetOverlay().TransformPointInverse(in point);
			ScaleValue = zoom;
			SetSelectionAnchor(new PointD(point.X - 10d * zoom * fixedPoint.X, point.Y - 10d * zoom * fixedPoint.Y));
		}

		/// <summary>
		/// Zooms so that the bounds fill the window rectangle along the tighter axis, and centres
		/// them in it.
		/// </summary>
		private void FitRectangle(DoubleRectangle client, DoubleRectangle bounds)
		{
			// Example: client 800×600 and bounds 200×100 give min(4, 6) = 4, which divided by 10
			// is scale 0.4, or 4 pixels per unit. If the clamp to 0.1–10 takes effect, the bounds
			// no longer exactly fill the window, though they stay centred.
			ScaleValue = ClampZoomFactor(Math.Min(client.Width / bounds.Width, client.Height / bounds.Height) / 10d);
			PointD clientCenter = client.GetCenter();
			PointD boundsCenter = bounds.GetCenter();
			SetSelectionAnchor(new PointD(clientCenter.X - 10d * ScaleValue * boundsCenter.X, clientCenter.Y - 10d * ScaleValue * boundsCenter.Y));
		}

		public void FitLayerToWindow()
		{
			DoubleRectangle bounds = GetSelectionBounds(DataRoot);
			// Empty bounds leave zoom and pan unchanged.
			if (bounds.IsEmpty())
			{
				return;
			}

			Rectangle client = GetClientRectangle(canvasControl);
			FitRectangle(new DoubleRectangle(client), bounds);
			ApplyZoomToTrackBar(ScaleValue);
			InvalidateControl5(canvasControl);
		}

		public void FitLayerToScreen()
		{
			// Fits to the bounds returned by the signal controller's CreateSignalPlan rather than
			// the selection bounds.
			DoubleRectangle bounds = ((SignalController)GetJunctionGeometry(DataRoot)).CreateSignalPlan();
			if (bounds.IsEmpty())
			{
				return;
			}

			Rectangle client = GetClientRectangle(canvasControl);
			FitRectangle(new DoubleRectangle(client), bounds);
			ApplyZoomToTrackBar(ScaleValue);
			((Control)canvasControl).Invalidate();
		}

		/// <summary>
		/// Finishes any active operation by applying its rotation, then cancels a rotation on the
		/// hover item. Each clears its field so a second call does nothing.
		/// </summary>
		public void ClearPendingState()
		{
			if (activeOperation != null)
			{
				ApplyRotation(activeOperation);
				activeOperation = null;
				((Control)canvasControl).Invalidate();
			}

			if (hoverItem == null)
			{
				return;
			}

			CancelRotateOperation(hoverItem);
			hoverItem = null;
			InvalidateControl5(canvasControl);
		}

		private void ApplyZoomToTrackBar(double zoom)
		{
			// Example: zoom 12 gives 120000, which is clamped to the track bar maximum. The text
			// still shows the unclamped ScaleValue.
			int value = (int)(zoom * 10000d);
			if (value > ((TrackBar)ReadAagState(scaleBar)).Maximum)
			{
				value = GetTrackBarMaximum(ReadAagState(scaleBar));
			}
			if (value < GetTrackBarMinimum(((TrackBarHost)scaleBar).TrackBar))
			{
				value = ((TrackBar)ReadAagState(scaleBar)).Minimum;
			}

			SetAagCounter(scaleBar, value);
			SetToolStripItemText(gridBar, ScaleValue.ToString((string)GetItemById(87054)));
		}

		private void RefreshOpacityControls()
		{
			double imageOpacity;
			object image = GetSelectionSnapshot(DataRoot);
			// With no image content, the image slider and text show 0.
			if (image != null && ((ImageElement)image).HasContent())
			{
				imageOpacity = ((ImageElement)GetSelectionSnapshot(DataRoot)).Opacity;
			}
			else
			{
				imageOpacity = 0d;
			}

			SetAagCounter(opacitySlider, (int)(10000d * imageOpacity));
			SetToolStripItemText(opacityTextBox, imageOpacity.ToString(ResourceStrings.GetString(59334)));
			SetAagCounter(geometryOpacitySlider, (int)(10000d * DataRoot.GeometryOpacity));
			SetToolStripItemText(geometryOpacityTextBox, GetGeometryOpacity(DataRoot).ToString(ResourceStrings.GetString(59334)));
		}

		private void SetSelectionAnchor(PointD anchor)
		{
			// ZoomAt and FitRectangle set ScaleValue before calling this, so the overlay is
			// cleared only after both scale and anchor are current.
			LayoutSettings = anchor;
			ClearOverlay();
		}

		/// <summary>
		/// Builds a transform that scales by 10 × scale and then translates by the offset. This is
		/// the same mapping that ZoomAt and FitRectangle solve for the anchor. Example: scale 0.5
		/// and offset (100,50) take drawing point (10,4) to (50,20) and then to (150,70).
		/// </summary>
		private static TransformStack BuildCalibrationOverlay(double scale, PointD offset)
		{
			TransformStack transform = new TransformStack();
			Vector2D vector = new Vector2D(10d * scale, 10d * scale);
			ApplyRule(transform, new ScaleOperation(vector));
			vector = new Vector2D(offset.X, offset.Y);
			ApplyRule(transform, new TranslationOperation(vector));
			return transform;
		}

		private PointD PointToCalibrationSpace(Point point)
		{
			TransformStack transform = GetOverlay();
			PointD converted = (PointD)point;
			// Uses the inverse of the current overlay, turning a window pixel into drawing
			// coordinates.
			return transform.TransformPointInverse(converted);
		}

		public DoubleRectangle GetCanvasBounds()
		{
			TransformStack transform = GetOverlay();
			Rectangle client = GetClientRectangle(canvasControl);
			DoubleRectangle bounds = (DoubleRectangle)client;
			// Returns the part of the drawing currently visible, in drawing coordinates.
			return transform.TransformRectangleInverse(bounds);
		}

		/// <summary>
		/// Keeps zoom within 0.1 to 10. In-range values pass through unchanged.
		/// </summary>
		private static double ClampZoomFactor(double zoom)
		{
			if (zoom > 10d)
			{
				zoom = 10d;
			}
			if (zoom < 0.1)
			{
				zoom = 0.1;
			}
			return zoom;
		}

		private void ShiftKeyChanged(object sender, global::Events.FlagEventArgs e)
		{
			// When idle, the target under anchorPoint is tested again with the current Shift
			// state, so the cursor updates without mouse movement. During an active operation, the
			// cursor comes from that operation instead. While the hover item is rotating, neither
			// branch runs.
			if (activeOperation == null && !(hoverItem != null && IsRotateOperationActive(hoverItem)))
			{
				CursorInfo target = HitTest(in anchorPoint, IsShiftDown2());
				ApplyTarget(target);
				lastTarget = target;
			}
			else if (activeOperation != null)
			{
				CursorInfo target = (CursorInfo)GetRotateValue(activeOperation);
				ApplyTarget(target);
				lastTarget = target;
				InvalidateControl5(canvasControl);
			}

			// In every case, it ends by calling OpenImportDialog with a formatted message and
			// Logger.LogLevel.Verbose.
			OpenImportDialog(string.Format((string)GetItemById(87062), IsCommandAvailable(e)), GetActiveWorkspace(), Logger.LogLevel.Verbose, GetItemById(85092), GetItemById(87098), 1768);
		}

		private void HandleNoOpEvent(object sender, StateEventArgs e)
		{
		}
	}
}
