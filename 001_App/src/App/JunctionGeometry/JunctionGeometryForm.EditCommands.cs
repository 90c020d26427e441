/*
 * Implements the junction geometry editor's context menus, mouse handling and edit commands for
 * lanes, pedestrian crossings and turn paths. Context menus are chosen from the current selection.
 * Mouse moves either feed the active tool, pan the view or hit-test for a hover cursor. Wheel
 * input either rotates a crossing or lane or zooms the view. Each edit command changes the
 * collections under DataRoot, resets the selection, records a named undo point and then calls
 * UpdateSelectionData or UpdateData with flags, so changes reach the rest of the editor in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Resources3;
using App.Editor2;
using App.Events2;
using App.Signals2;
using PedestrianCrossings;
using CrossingCollections;
using TurningMovements;
using AdvancedStopLine;
using TrafficSignals;
using JunctionLanes;
using TurnPaths;
using App.Tools;
using App.Rotation;
using Graph;
using Collections;
using Selection;
using App.Editor.LaneRotation;
using App.Editor.CrossingRotation;
using App.Editor.SelectionTools;
using App.Input.Selection;
using App.Input.Composite;
using App.Input.Turns;
using Splines;
using MdiPinning;
using Geometry5;
using Host;
using App.Cursors;
using Geometry10;

namespace App.JunctionGeometry
{

	public partial class JunctionGeometryForm : PinnableMdiForm
	{
		/// <summary>
		/// Picks the menu for a right-click. If HasSelectedItems is true, the default menu wins.
		/// Otherwise the first selected object's gesture type decides, checked as crossing, lane,
		/// turn, then junction tool. With none of those, gridState is used when the diagram has
		/// content, else crossingMenu. The type helpers can return null when their lookup fails.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip BuildContextMenu(SelectionSet objects)
		{
			if (HasSelectedItems(objects))
			{
				return (System.Windows.Forms.ContextMenuStrip)defaultMenu;
			}
			INodeContainer<IGraphNode> obj = ((IEnumerable<INodeContainer<IGraphNode>>)objects).FirstOrDefault();
			CompositeGesture crossingGesture;
			if ((crossingGesture = (obj as CompositeGesture)) != null)
			{
				return CreateCrossingMenu(crossingGesture);
			}
			SelectionGesture laneGesture;
			if ((laneGesture = (obj as SelectionGesture)) != null)
			{
				return CreateLaneMenu(laneGesture);
			}
			TurnGesture turnGesture;
			if ((turnGesture = (obj as TurnGesture)) != null)
			{
				return CreateSegmentMenu(turnGesture);
			}
			SelectionTool selectionTool;
			if ((selectionTool = (obj as SelectionTool)) != null)
			{
				return CreateJunctionMenu(selectionTool);
			}
			if (DataRoot?.GetDiagram()?.HasContent() ?? false)
			{
				return (System.Windows.Forms.ContextMenuStrip)gridState;
			}
			return (System.Windows.Forms.ContextMenuStrip)crossingMenu;
		}

		private System.Windows.Forms.ContextMenuStrip CreateCrossingMenu(CompositeGesture crossingGesture)
		{
			// A crossing gesture only gets anchorBar when it resolves to a panel layout.
			if (GetPanelLayout(crossingGesture) != null)
			{
				return (System.Windows.Forms.ContextMenuStrip)anchorBar;
			}
			return null;
		}

		private System.Windows.Forms.ContextMenuStrip CreateLaneMenu(SelectionGesture laneGesture)
		{
			if (GetGroupSummary(laneGesture) == null)
			{
				return null;
			}
			// rulerState is one shared strip, so it is rebuilt here each time. Lanes with an
			// advanced cycle stop line show endLaneItems, the rest show startLaneItems. The
			// Contains checks stop an item from being added twice or removed when absent.
			if (GetHasAdvancedCycleStopline(GetLabelPositions(laneGesture.CurrentNode())))
			{
				if (ToolStripContainsItem(GetToolStripItems(rulerState), startLaneItems))
				{
					RemoveToolStripItem(GetToolStripItems(rulerState), startLaneItems);
				}
				if (!ToolStripContainsItem(GetToolStripItems(rulerState), endLaneItems))
				{
					AddToolStripItem(((System.Windows.Forms.ToolStrip)rulerState).Items, endLaneItems);
				}
			}
			else
			{
				if (ToolStripContainsItem(GetToolStripItems(rulerState), endLaneItems))
				{
					RemoveToolStripItem(GetToolStripItems(rulerState), endLaneItems);
				}
				if (!ToolStripContainsItem(GetToolStripItems(rulerState), startLaneItems))
				{
					AddToolStripItem(GetToolStripItems(rulerState), startLaneItems);
				}
			}
			return (System.Windows.Forms.ContextMenuStrip)rulerState;
		}

		private System.Windows.Forms.ContextMenuStrip CreateSegmentMenu(TurnGesture segmentGesture)
		{
			// A turn gesture with a turn target gets handleState before the marking collection is
			// even looked at.
			if (segmentGesture.GetTurnTarget() != null)
			{
				return (System.Windows.Forms.ContextMenuStrip)handleState;
			}
			if (GetMarkingCollection(segmentGesture) == null)
			{
				return null;
			}
			return (System.Windows.Forms.ContextMenuStrip)layerState;
		}

		private System.Windows.Forms.ContextMenuStrip CreateJunctionMenu(SelectionTool selectionTool)
		{
			if (GetToolbarItems(selectionTool) != null)
			{
				return (System.Windows.Forms.ContextMenuStrip)gridState;
			}
			return null;
		}

		protected void OnCanvasMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clears isDirty, so a press does not continue an earlier pan.
			isDirty = false;
			PointD point = PointToCalibrationSpace(e.Location);
			// A pending tool gets the press in calibration space and then is dropped. A rotate
			// operation also pushes its final target to the data before activeOperation is set to
			// null.
			if (activeOperation != null)
			{
				((MouseTool)activeOperation).OnMouseDown(in point);
				if (GetRotateState(activeOperation) != null)
				{
					UpdateSelectionData(DataRoot, this, ((MouseTool)activeOperation).Target());
				}
				activeOperation = null;
			}
			InvalidateControl5(canvasControl);
		}

		/// <summary>
		/// Mouse move over the canvas: a running tool takes the move and gives the cursor, a left
		/// drag on empty space pans the view, and otherwise the item under the mouse sets the
		/// cursor and the status text.
		/// </summary>
		private void HandleMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// anchorPoint is kept as the last mouse position in calibration space. The add lane
			// and add crossing requests place new items there.
			anchorPoint = PointToCalibrationSpace(e.Location);
			if (activeOperation != null)
			{
				((MouseTool)activeOperation).OnMouseMove(in anchorPoint);
				if (((MouseTool)activeOperation).Target() != null)
				{
					UpdateSelectionData(DataRoot, this, ((MouseTool)activeOperation).Target());
				}
				// The cursor comes from the running operation and is stored in lastTarget, as the
				// hover cursor is below.
				CursorInfo target = (CursorInfo)GetRotateValue(activeOperation);
				ApplyTarget(target);
				lastTarget = target;
				InvalidateControl5(canvasControl);
				return;
			}
			// Panning needs isDirty set and the left button held. It is skipped while a tool is
			// active, because that branch returns first.
			if (isDirty && GetMouseButton(e) == MouseButtons.Left)
			{
				// The view moves by the pixels the mouse moved since the last step.
				SetSelectionAnchor(new PointD(LayoutSettings.X + e.X - panOffset.X, LayoutSettings.Y + e.Y - panOffset.Y));
				panOffset = (PointD)e.Location;
				InvalidateControl5(canvasControl);
				return;
			}
			// The hit test gets the Shift state, so the hover cursor can differ while Shift is
			// held.
			CursorInfo hover = HitTest(in anchorPoint, IsShiftDown2());
			ApplyTarget(hover);
			lastTarget = hover;
		}

		/// <summary>
		/// Reads the wheel delta and location from the event. With Shift held and no rotation yet,
		/// it builds a rotate tool for the crossing or lane under the mouse, but only when that
		/// same item is the single selected one. A lane hit is checked after the crossing hit and
		/// replaces it.
		/// </summary>
		private void OnCanvasMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (hoverItem == null && IsShiftDown2())
			{
				PointD location = PointToCalibrationSpace(e.Location);
				CompositeGesture crossingHit = ((PedCrossingCollection)GetPedCrossings(GetJunctionGeometry(DataRoot))).HitTest(in location);
				CompositeGesture selectedCrossing;
				if (crossingHit != null && ((SelectionSet)GetSelectedItems(DataRoot)).TryGetSingle<CompositeGesture>(out selectedCrossing) && GetConflictCursor(crossingHit.CurrentNode()) == GetConflictCursor(selectedCrossing.CurrentNode()))
				{
					// The tool starts with no fixed angle. The ended handler is attached so the
					// form learns when the rotation finishes.
					hoverItem = new CrossingRotateTool((PedCrossing)GetConflictCursor(crossingHit.CurrentNode()), (double?)null);
					((RotateOperation)hoverItem).AddEndedHandler(new EventHandler<EventArgs>(ActiveRotateOperationOnOnEndRotateOperation));
				}
				SelectionGesture laneHit = ((LaneCollection)GetLanes(GetJunctionGeometry(DataRoot))).HitTest(in location);
				SelectionGesture selectedLane;
				if (laneHit != null && DataRoot.SelectedItems.TryGetSingle<SelectionGesture>(out selectedLane) && GetLabelPositions(laneHit.CurrentNode()) == GetLabelPositions(selectedLane.CurrentNode()))
				{
					hoverItem = new LaneRotateTool((SignalLane)GetLabelPositions(laneHit.CurrentNode()), (double?)null);
					((RotateOperation)hoverItem).AddEndedHandler(new EventHandler<EventArgs>(ActiveRotateOperationOnOnEndRotateOperation));
				}
			}
			// Rotation needs both a hover tool and Shift. Releasing Shift sends the wheel to zoom
			// even while a rotate tool exists.
			if (hoverItem != null && IsShiftDown2())
			{
				PointD pb = PointToCalibrationSpace(GetMouseLocation(e));
				// One wheel notch of 120 gives -(120 / 12) = -10 degrees, or about -0.1745
				// radians. Scrolling up therefore turns the item by negative angles.
				double num = -(GetMouseWheelDelta(e) / 12.0) * (Math.PI / 180.0);
				((RotateOperation)hoverItem).RotateTo(in pb, num);
			}
			else
			{
				ApplyZoom(e);
			}
			((System.Windows.Forms.Control)canvasControl).Invalidate();
		}

		/// <summary>
		/// Scales by 1.05 per notch in, and by 0.95238..., which is 1/1.05, per notch out. One step
		/// in and one step out return to the same scale before any limits apply. The track bar is
		/// updated before ZoomAt, so both show the new value.
		/// </summary>
		private void ApplyZoom(System.Windows.Forms.MouseEventArgs e)
		{
			double num = default(double);
			if (GetMouseWheelDelta(e) > 0)
			{
				num = ScaleValue * 1.05;
				// Zoom in limits the factor with ClampZoomFactor and converts the mouse point with
				// ConvertPointToAck. Zoom out uses ConvertDouble and the raw event location.
				num = ClampZoomFactor(num);
				ApplyZoomToTrackBar(num);
				ZoomAt(ConvertPointToAck(GetMouseLocation(e)), num);
			}
			else
			{
				double num2 = ScaleValue * 0.9523809523809523;
				num2 = ConvertDouble(num2);
				ApplyZoomToTrackBar(num2);
				ZoomAt((PointD)e.Location, num2);
			}
		}

		/// <summary>
		/// A new lane starts at the point and runs along the x axis, with the next lane number and
		/// the default lane width; it becomes the selection.
		/// </summary>
		public void AddLaneAt(PointD point)
		{
			LaneCollection lanes = (LaneCollection)GetLanes(GetJunctionGeometry(DataRoot));
			// The new lane's number comes from the lane collection through GetTimingValue.
			int laneNumber = GetTimingValue(lanes);
			double width = GetDefaultLaneWidth(GetJunctionSettings(DataRoot));
			// Example: point (5, 5) gives a lane from (5, 5) to (25, 5), since NewItemLength is
			// 20.
			SignalLane lane = (SignalLane)CreateLane(lanes, laneNumber, point, new PointD(point.X + NewItemLength, point.Y), width);
			// The lane's child nodes replace the whole selection, so the new lane is the only
			// selected item.
			SetSelectedItems(DataRoot, new SelectionSet(((AdvancedStopLineLayer)GetLaneConnections(lane)).GetChildren()));
			CreateUndoPoint(GetRootSettings(), GetItemById(87288));
			// The undo point is taken after the change and the selection update, so undoing
			// removes the lane as one step.
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadSetting() | FlagEventArgs.GetFlagTwo()));
		}

		/// <summary>
		/// A new crossing is a rectangle with its first corner at the point, with the next crossing
		/// number and the default walk speed, clearance time and conflict distance method; it
		/// becomes the selection.
		/// </summary>
		public void AddCrossingAt(PointD point)
		{
			PedCrossingCollection crossings = (PedCrossingCollection)GetPedCrossings(GetJunctionGeometry(DataRoot));
			object settings = GetJunctionSettings(DataRoot);
			int crossingNumber = GetCrossingCount(crossings);
			// Example: point (0, 0) gives sides (0, 0) to (4, 0) and (0, 10) to (4, 10). That
			// makes a crossing 4 units wide along x and 10 units apart along y.
			PointD farPoint = new PointD(point.X, point.Y + NewItemLength / 2d);
			LineSegment firstSide = new LineSegment(point, new PointD(point.X + NewItemLength / 5d, point.Y));
			LineSegment secondSide = new LineSegment(farPoint, new PointD(farPoint.X + NewItemLength / 5d, farPoint.Y));
			// Walk speed, clearance time and conflict method come from the junction settings at
			// creation time.
			PedCrossing crossing = (PedCrossing)CreatePedCrossing(crossings, crossingNumber, firstSide, secondSide, GetDefaultPedWalkSpeed(settings), GetDefaultPedClearanceTime(settings), GetDefaultConflictMethod(settings));
			SetSelectedItems(DataRoot, new SelectionSet(((SignalPainter)GetCrossingData(crossing)).GetChildren()));
			CreateUndoPoint(GetRootSettings(), GetItemById(87314));
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadSetting() | FlagEventArgs.GetFlagTwo()));
		}

		/// <summary>
		/// Length of a new lane, and twice the width of a new crossing, in drawing units.
		/// </summary>
		private const double NewItemLength = 20d;

		private void OnNewLaneClicked(object sender, System.EventArgs e)
		{
			// Menu-created lanes are centred on the visible canvas. OnAddLaneRequested uses the
			// last mouse position instead.
			AddLaneAt(GetCanvasBounds().GetCenter());
		}

		private void OnNewPedClicked(object sender, System.EventArgs e)
		{
			AddCrossingAt(GetCanvasBounds().GetCenter());
		}

		private void HandleNoOp(object sender, System.EventArgs e)
		{
		}

		private void RefreshEditorState()
		{
			// The MDI parent is cast with as, so a parent that is not an EditorForm is passed as
			// null.
			SaveCurrentState(GetMdiParent3(this) as EditorForm);
		}

		/// <summary>
		/// Adds the lane to the junction's lanes and adds its connections to the current selection
		/// without clearing it. The undo text includes the lane number.
		/// </summary>
		private void UpdateLaneGeometry(SignalLane lane)
		{
			AddLaneToNetwork(GetLanes(DataRoot.JunctionGeometry), lane);
			AddSelectionItem(GetSelectedItems(DataRoot), GetLaneConnections(lane));
			CreateUndoPoint(GetRootSettings(), FormatWithArg(GetItemById(16040), lane.LaneNum));
			DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		private void CommitEdit()
		{
			(GetMdiParent3(this) as EditorForm).AttachToolWindow();
		}

		/// <summary>
		/// Removes the given crossing from the junction and empties the selection. The undo text
		/// carries the crossing number. The undo point here comes from AppSettingsStore view
		/// settings, not GetRootSettings.
		/// </summary>
		private void AddPedCrossing(PedCrossing objectCrossing)
		{
			((PedCrossingCollection)GetPedCrossings(GetJunctionGeometry(DataRoot))).Remove(objectCrossing);
			((SelectionSet)GetSelectedItems(DataRoot)).Clear();
			CreateUndoPoint(AppSettingsStore.GetViewSettings(), string.Format((string)GetItemById(16380), objectCrossing.PedCrossingNum));
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadSetting() | GetDefaultRoadState()));
		}

		private void RefreshSelectionState()
		{
			SaveCurrentState(GetMdiParent3(this) as EditorForm);
		}

		/// <summary>
		/// A null turn path does nothing. Otherwise it connects the path's from-lane nodes to its
		/// to-lane. The undo text names both lane numbers.
		/// </summary>
		private void AddLane(TurnPath junctionConnection)
		{
			if (junctionConnection == null)
			{
				return;
			}
			ConnectLanes(DataRoot.JunctionGeometry.Lanes, GetNodeCollection(junctionConnection), junctionConnection.GetToLane());
			ClearSelectedItems(DataRoot.SelectedItems);
			CreateUndoPoint(GetRootSettings(), FormatText(GetItemById(86120), GetLaneNumber(GetNodeCollection(junctionConnection)), GetLaneNumber(junctionConnection.GetToLane())));
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		private void OnLayoutChanged2(object sender, System.EventArgs e)
		{
			// Deletes everything currently selected in one batch.
			RemoveSelectedItems(((SelectionSet)GetSelectedItems(DataRoot)).EnumerateItems());
		}

		private void OnAddLaneRequested(object sender, System.EventArgs e)
		{
			AddLaneAt(anchorPoint);
		}

		private void OnViewRefreshed(object sender, System.EventArgs e)
		{
			RefreshEditorState();
		}

		private void OnViewResized(object sender, System.EventArgs e)
		{
			RefreshEditorState();
		}

		private void OnLaneSelectionChanged(object sender, System.EventArgs e)
		{
			// Both lane handlers expect exactly one selected lane gesture and pass its lane to
			// UpdateLaneGeometry.
			SelectionGesture laneGesture = ((SelectionSet)GetSelectedItems(DataRoot)).GetSingle<SelectionGesture>();
			UpdateLaneGeometry((SignalLane)GetLabelPositions(laneGesture.CurrentNode()));
		}

		private void OnLaneSelectionRefreshed(object sender, System.EventArgs e)
		{
			SelectionGesture laneGesture = ((SelectionSet)GetSelectedItems(DataRoot)).GetSingle<SelectionGesture>();
			UpdateLaneGeometry((SignalLane)GetLabelPositions(laneGesture.CurrentNode()));
		}

		private void OnAddCrossingRequested(object sender, System.EventArgs e)
		{
			AddCrossingAt(anchorPoint);
		}

		private void OnLayoutSaved(object sender, System.EventArgs e)
		{
			CommitEdit();
		}

		private void OnLayoutLoaded(object sender, System.EventArgs e)
		{
			CommitEdit();
		}

		private void OnPedCrossingSelected(object sender, System.EventArgs e)
		{
			CompositeGesture objectSelectedItem = ((SelectionSet)GetSelectedItems(DataRoot)).GetSingle<CompositeGesture>();
			// The null-conditional chain skips the call when no single crossing gesture is
			// selected or it has no owner. The cleared handler below does the same.
			PedCrossing crossing = objectSelectedItem?.CurrentNode()?.GetOwner();
			if (crossing != null)
			{
				AddPedCrossing(crossing);
			}
		}

		private void OnPedCrossingCleared(object sender, System.EventArgs e)
		{
			CompositeGesture objectSelectedItem = ((SelectionSet)GetSelectedItems(DataRoot)).GetSingle<CompositeGesture>();
			PedCrossing crossing = objectSelectedItem?.CurrentNode()?.GetOwner();
			if (crossing != null)
			{
				AddPedCrossing(crossing);
			}
		}

		private void OnSelectionUpdated(object sender, System.EventArgs e)
		{
			RefreshSelectionState();
		}

		private void OnSelectionRedrawn(object sender, System.EventArgs e)
		{
			RefreshSelectionState();
		}

		private void OnSegmentSelected(object sender, System.EventArgs e)
		{
			TurnGesture gesture = DataRoot.SelectedItems.GetSingle<TurnGesture>();
			// Both segment handlers act only when the single selected turn gesture resolves to a
			// turning movement.
			TurnPath turnPath = gesture?.CurrentNode()?.GetTurningMovement();
			if (turnPath != null)
			{
				AddLane(turnPath);
			}
		}

		private void OnSegmentDeselected(object sender, System.EventArgs e)
		{
			TurnGesture gesture = DataRoot.SelectedItems.GetSingle<TurnGesture>();
			TurnPath turnPath = gesture?.CurrentNode()?.GetTurningMovement();
			if (turnPath != null)
			{
				AddLane(turnPath);
			}
		}

		private void OnSegmentDeleted(object sender, System.EventArgs e)
		{
			TurnGesture gesture = DataRoot.SelectedItems.GetSingle<TurnGesture>();
			// Without a marking collection on the gesture there is nothing to insert, so it
			// returns before anything changes.
			if (GetMarkingCollection(gesture) == null)
			{
				return;
			}
			TurnPath turnPath = (TurnPath)GetArrowData(gesture.CurrentNode());
			// Inserts the marking's lane item into the turn path's node items. The index comes
			// from GetLaneCount of the gesture's turn value.
			InsertItemAt(GetNodeItems(turnPath), GetLaneCount(gesture.GetTurnValue()), GetLaneItem(GetMarkingCollection(gesture)));
			ClearSelectedItems(GetSelectedItems(DataRoot));
			((SelectionSet)GetSelectedItems(DataRoot)).AddItem(((TurningMovementItem)GetNodeList(turnPath)).GetChildren());
			CreateUndoPoint(AppSettingsStore.GetViewSettings(), FormatText(GetItemById(86222), GetLaneNumber(GetNodeCollection(turnPath)), GetLaneNumber(GetNodeGroup(turnPath))));
			UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadSetting()));
		}

		private void OnSegmentRemoveRequested(object sender, System.EventArgs e)
		{
			TurnGesture gesture = DataRoot.SelectedItems.GetSingle<TurnGesture>();
			if (GetMarkingList(gesture) == null)
			{
				return;
			}
			TurnPath turnPath = (TurnPath)GetArrowData(gesture.CurrentNode());
			((BezierSpline)GetNodeItems(turnPath)).RemoveAt2(GetMarkingCount(GetMarkingList(gesture)));
			ClearSelectedItems(GetSelectedItems(DataRoot));
			DataRoot.SelectedItems.AddItem(((TurningMovementItem)GetNodeList(turnPath)).GetChildren());
			CreateUndoPoint(AppSettingsStore.GetViewSettings(), string.Format(ResourceStrings.GetString(86360), GetLaneNumber(GetNodeCollection(turnPath)), GetLaneNumber(GetNodeGroup(turnPath))));
			DataRoot.UpdateData(this, new FlagEventArgs(GetDefaultRoadSetting()));
		}

		/// <summary>
		/// Each node is tested against all three types, lane, crossing and turn path, and removed
		/// from the matching collection. After the loop the selection is cleared, and a single undo
		/// checkpoint covers the whole batch.
		/// </summary>
		private void RemoveSelectedItems(IEnumerable<IGraphNode> objects)
		{
			foreach (IGraphNode obj in objects)
			{
				AdvancedStopLineLayer objectLane = obj as AdvancedStopLineLayer;
				if (objectLane != null)
				{
					DataRoot.JunctionGeometry.Lanes.RemoveLane(objectLane.GetLane());
				}
				SignalPainter objectPedCrossing = obj as SignalPainter;
				if (objectPedCrossing != null)
				{
					DataRoot.JunctionGeometry.PedCrossings.Remove(objectPedCrossing.GetOwner());
				}
				TurningMovementItem objectJunctionConnection = obj as TurningMovementItem;
				if (objectJunctionConnection != null)
				{
					DataRoot.JunctionGeometry.Lanes.RemoveTurnPath(objectJunctionConnection.GetTurningMovement());
				}
			}
			DataRoot.SelectedItems.Clear();
			AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(ResourceStrings.GetString(86496));
			DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.GetFlagFour()));
		}

		private void OnShowCalibrationLine(object sender, System.EventArgs e)
		{
			// The menu item and alignState both toggle the calibration line from their checked
			// state. The two UpdateImageSelection handlers below pair the same way.
			ShowBackgroundLayoutImageCalibrationLine(IsMenuItemChecked(backgroundLayoutImage));
		}

		private void OnCalibrationToggled(object sender, System.EventArgs e)
		{
			UpdateImageSelection(((System.Windows.Forms.ToolStripMenuItem)backgroundSelectMenuItem).Checked);
		}

		private void OnCalibrationSourceA(object sender, System.EventArgs e)
		{
			ShowBackgroundLayoutImageCalibrationLine(IsButtonChecked(alignState));
		}

		private void OnCalibrationSourceB(object sender, System.EventArgs e)
		{
			UpdateImageSelection(IsButtonChecked(allowSelectionItem));
		}
	}
}
