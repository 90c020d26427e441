/*
 * Handles mouse presses on the junction canvas and picks the cursor for whatever lies under the
 * pointer. HandleMouseDown first finishes any pending rotation held in hoverItem. It then skips
 * everything while activeOperation is set; otherwise it updates the selection in DataRoot and, for
 * a left press, stores the drag tool that follows. HitTest(in PointD, bool) checks crossings, stop
 * lines, turn paths and background calibration handles in a fixed order and returns the first hit
 * as a CursorInfo. ApplyTarget turns that result into the control cursor and the status label
 * text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AdvancedStopLine;
using App.Cursors;
using App.Drawing2;
using App.Editor.CrossingTools;
using App.Editor.IntersectionTools;
using App.Editor.LaneTools;
using App.Editor.SelectionTools;
using App.Events2;
using App.Input.Composite;
using App.Input.Modes;
using App.Input.Offsets;
using App.Input.Pointer;
using App.Input.Selection;
using App.Input.Turns;
using App.Input.TurnTargets;
using App.Logging.Engine;
using App.Moving;
using App.Registry;
using App.Rotation;
using App.Signals2;
using CrossingCollections;
using Dragging;
using Editing;
using Geometry.Vectors;
using Geometry5;
using Geometry9;
using Jobs;
using Loaders;
using MdiPinning;
using PedestrianCrossings;
using PositionedGraph;
using Positioning;
using Resources3;
using Routing3;
using SegmentEditing;
using Selection;
using Services;
using Spacing;
using Spatial;
using Splines;
using TrafficSignals;
using TurningMovements;
using TurnPaths;

namespace App.JunctionGeometry {
    public partial class JunctionGeometryForm : PinnableMdiForm {
        /// <summary>
        /// A press first commits any rotation in progress, then either clears the selection on
        /// empty space or selects the hit item and may start a drag tool. It ends by pushing
        /// selection data and repainting in every case except the early return while an operation
        /// is already active.
        /// </summary>
        private void HandleMouseDown(object sender, MouseEventArgs e) {
            // The press point is stored in calibration space so that the drag tools created below
            // start from the same coordinates the hit test uses.
            this.anchorPoint = PointToCalibrationSpace(e.Location);
            // A non-null hoverItem is a rotation that was still open, so it is completed and its
            // data is published before the new press is handled.
            if (this.hoverItem != null) {
                ((RotateOperation)this.hoverItem).Complete();
                if (GetItemAt(this.hoverItem) != null) {
                    DataRoot.UpdateData(this, (FlagEventArgs)GetItemAt(this.hoverItem));
                }

                this.hoverItem = null;
            }

            // An operation already in progress owns the mouse, so no new hit test or selection
            // change takes place until it is cleared.
            if (this.activeOperation != null) {
                return;
            }

            ISpatialItem item = HitTest(in this.anchorPoint, (SelectionSet)GetSelectedItems(DataRoot));
            // When background layout image selection is turned off, a hit on the background tool
            // counts as a click on empty space.
            if (item is SelectionTool && !DataRoot.AllowBackgroundLayoutImageSelection) {
                item = null;
            }

            if (item == null) {
                // The selection is cleared before the right-click menu is built, so the menu on
                // empty space is built from an empty selection.
                ClearSelectedItems(GetSelectedItems(DataRoot));
                if (GetMouseButton(e) == MouseButtons.Right) {
                    ContextMenuStrip menu = BuildContextMenu(DataRoot.SelectedItems);
                    if (menu != null) {
                        ShowDropDownAt(menu, this.canvasControl, GetMouseLocation(e));
                    }

                    InvalidateControl5(this.canvasControl);
                } else if (GetMouseButton(e) == MouseButtons.Left) {
                    // A left press on empty space starts panning, and panOffset keeps the raw
                    // control location rather than the calibrated anchorPoint.
                    this.isDirty = true;
                    this.panOffset = (PointD)e.Location;
                }
            } else {
                this.isDirty = false;
                bool isSelected = DataRoot.SelectedItems.ContainsItem(item, 0u);
                // Only left and right presses change the selection, so any other button leaves it
                // as it was but still reaches the updates below.
                if (e.Button == MouseButtons.Left || GetMouseButton(e) == MouseButtons.Right) {
                    // With Ctrl held the hit item is toggled in or out of the current selection,
                    // and the rest of the selection is kept.
                    if (IsControlDown()) {
                        if (isSelected) {
                            ((SelectionSet)GetSelectedItems(DataRoot)).RemoveItem(item, 0u);
                            isSelected = false;
                        } else {
                            AddSelectedItem(GetSelectedItems(DataRoot), item);
                            isSelected = true;
                        }
                    } else if (isSelected) {
                        ((SelectionSet)GetSelectedItems(DataRoot)).RemoveItem(item, 0u);
                        AddSelectedItem(GetSelectedItems(DataRoot), item);
                    } else {
                        SetSelectedItems(DataRoot, new SelectionSet(item));
                        isSelected = true;
                    }
                }

                UpdateSelectionData(DataRoot, this, new FlagEventArgs(FlagEventArgs.GetFlagTwo()));
                if (GetMouseButton(e) == MouseButtons.Left) {
                    // A drag of the whole group starts only when several items are selected and
                    // the pressed item is still one of them, so a Ctrl-click that deselects it
                    // starts no move.
                    if (((SelectionSet)GetSelectedItems(DataRoot)).HasMultiple() & isSelected) {
                        IEnumerable<IPositionedNode> nodes = ((SelectionSet)GetSelectedItems(DataRoot)).EnumerateKeys();
                        this.activeOperation = new MoveTool(nodes, in this.anchorPoint);
                    } else if (isSelected && ((SelectionSet)GetSelectedItems(DataRoot)).HasSingle()) {
                        SelectionSet selection = (SelectionSet)GetSelectedItems(DataRoot);
                        SelectionGesture gesture;
                        if (selection.TryGetSingle<CompositeGesture>(out CompositeGesture crossing)) {
                            this.activeOperation = new CrossingDragTool(crossing);
                        } else if (selection.TryGetSingle<SelectionGesture>(out gesture)
                                && gesture?.GetModeSetting() != null
                                && IsShiftDown2()) {
                            // The new controller gets the opposite of the gesture's current mode
                            // source: Alternate maps to Primary, and any other source maps to
                            // Alternate.
                            MouseInteractionController.InteractionMode mode =
                                ((ModeBinding)GetGroupItems(gesture)).GetModeSource() == ModeBinding.DataAccessor.Alternate
                                    ? MouseInteractionController.InteractionMode.Primary
                                    : MouseInteractionController.InteractionMode.Alternate;
                            this.activeOperation = new MouseInteractionController(mode, (SignalLane)GetLabelPositions(gesture.CurrentNode()));
                        } else if (selection.TryGetSingle<SelectionGesture>(out gesture)
                                && gesture?.GetOffsetValue() != null) {
                            this.activeOperation = new CycleStoplineController((OffsetSpan)GetGroupContents(gesture));
                        } else if (selection.TryGetSingle<SelectionGesture>(out gesture)) {
                            this.activeOperation = new LaneDragTool(gesture);
                        } else if (selection.TryGetSingle<TurnGesture>(out TurnGesture turn)) {
                            TurnTarget target = turn.GetTurnTarget();
                            // A missing turn target gives -1, which fails the check below.
                            int index = target != null ? target.GetTargetIndex() : -1;
                            // Only interior spline points can be dragged, so for a last index of 3
                            // the indices 1 and 2 start an IntersectionTool, while 0, 3 and -1
                            // start nothing.
                            if (index > 0
                                    && index < ((BezierSpline)GetNodeItems(turn.CurrentNode().GetTurningMovement())).GetLastIndex()) {
                                this.activeOperation = new IntersectionTool(turn);
                            }
                        } else if (selection.TryGetSingle<PointerGesture>(out PointerGesture pointer)
                                && pointer.GetGesture() != null) {
                            this.activeOperation = new SelectionTracker(pointer.CurrentNode(), (LoaderService)GetPanelContent(pointer));
                        } else if (selection.TryGetSingle<SelectionTool>(out SelectionTool tool)
                                && GetToolbarItems(tool) != null) {
                            ImageElement image = tool.CurrentNode();
                            Vector2D offset = ((DescriptorService)GetToolbarItems(tool)).Descriptor();
                            this.activeOperation = new BackgroundDragController(image, in offset);
                        }
                    }
                } else if (e.Button == MouseButtons.Right) {
                    // Unlike the empty-space case, the menu here is placed at e.Location and built
                    // from the selection that was just updated.
                    ContextMenuStrip menu = BuildContextMenu(DataRoot.SelectedItems);
                    if (menu != null) {
                        ShowDropDownAt(menu, this.canvasControl, e.Location);
                    }

                    // ApplyTarget(null) runs while lastTarget still holds the old target, so the
                    // reference check inside it repaints when a target was shown; lastTarget is
                    // cleared only afterwards.
                    ApplyTarget(null);
                    this.lastTarget = null;
                    InvalidateControl5(this.canvasControl);
                }
            }

            UpdateSelectionData(DataRoot, this, new FlagEventArgs(GetDefaultRoadState()));
            InvalidateControl5(this.canvasControl);
        }

        /// <summary>
        /// Handles the end of a rotation: if one is still pending in hoverItem, it logs the event,
        /// publishes the item's data, clears hoverItem and then calls OpenImportDialog with
        /// resource-based arguments.
        /// </summary>
        private void ActiveRotateOperationOnOnEndRotateOperation(object sender, System.EventArgs e) {
            // Without a pending rotation there is nothing to publish, and neither the log call nor
            // the dialog call runs.
            if (this.hoverItem == null) {
                return;
            }

            Logger.Log(
                GetItemById(85498),
                GetDefaultSettings(),
                Logger.LogLevel.Detail,
                (string)GetItemById(85092),
                ResourceStrings.GetString(85568),
                761);

            if (null != GetItemAt(this.hoverItem)) {
                UpdateSelectionData(DataRoot, this, GetItemAt(this.hoverItem));
            }

            this.hoverItem = null;

            OpenImportDialog(
                GetItemById(85658),
                GetDefaultSettings(),
                Logger.LogLevel.Detail,
                ResourceStrings.GetString(85092),
                GetItemById(85568),
                764);
        }

        /// <summary>
        /// Shows the given target, or the default state when it is null, in the cursor and the
        /// status label; lastTarget is compared here but left for the caller to update.
        /// </summary>
        private void ApplyTarget(CursorInfo target) {
            if (target != null) {
                // The cursor is set only when it differs from the current one, which avoids
                // setting the same cursor again on every call.
                if (AreCursorsDifferent(GetControlCursor(this), GetCursorIcon(target))) {
                    SetControlCursor(this, target.GetCursor());
                }

                SetToolStripItemText(this.labelTarget, GetCursorFallback(target));
            } else {
                if (AreCursorsDifferent(GetControlCursor(this), GetDefaultCursor())) {
                    SetControlCursor(this, GetDefaultCursor());
                }

                SetToolStripItemText(this.labelTarget, "");
            }

            // The canvas is repainted only when the target object changes by reference, so passing
            // the same target again causes no repaint.
            if (!ReferenceEquals(target, this.lastTarget)) {
                InvalidateControl5(this.canvasControl);
            }
        }

        /// <summary>
        /// Returns the first thing under the pointer, checked in order: pedestrian crossings,
        /// advanced stop lines per lane, the selected turn's own path, all turn paths, then the
        /// background calibration handles. It returns null when nothing is hit or when the
        /// calibration line is hidden.
        /// </summary>
        private CursorInfo HitTest(in PointD mousePoint, bool highlight) {
            // cachedPoint is reset on every call, so a value set by an earlier hover cannot
            // outlast a call that hits no turn path.
            this.cachedPoint = null;

            foreach (PedCrossing crossing in (PedCrossingCollection)GetPedCrossings(DataRoot.JunctionGeometry)) {
                CompositeGesture hit = ((SignalPainter)GetCrossingData(crossing)).HitTest(in mousePoint);
                // sameOwner is true when the selected crossing gesture's owner is the same object
                // as the conflict cursor of the hit crossing; it then changes the cursor and
                // tooltip chosen below.
                bool sameOwner = hit != null
                    && ((SelectionSet)GetSelectedItems(DataRoot)).TryGetSingle<CompositeGesture>(out CompositeGesture selected)
                    && ReferenceEquals(GetConflictCursor(hit.CurrentNode()), selected.CurrentNode().GetOwner());
                if (hit != null) {
                    JobRunner runner = GetConflictGroups(DataRoot) != null ? (JobRunner)GetConflictGroups(DataRoot) : null;
                    return new CursorInfo(
                        (ISpatialItem)hit,
                        (string)null,
                        (Cursor)GetHoverCursor(hit, highlight, sameOwner),
                        (string)GetCursorForOperation(hit, runner, highlight, sameOwner));
                }
            }

            foreach (SignalLane lane in ((SignalController)GetJunctionGeometry(DataRoot)).Lanes) {
                SelectionGesture hit = ((AdvancedStopLineLayer)GetLaneConnections(lane)).HitTest(in mousePoint);
                if (hit != null) {
                    // sameLane is true when the single selected stop-line gesture belongs to the
                    // same lane object as the hit, which changes the cursor and tooltip that
                    // CursorResolver picks.
                    bool sameLane = ((SelectionSet)GetSelectedItems(DataRoot)).TryGetSingle<SelectionGesture>(out SelectionGesture selected)
                        && ReferenceEquals(GetLabelPositions(hit.CurrentNode()), selected.CurrentNode().GetLane());
                    return new CursorInfo(
                        (ISpatialItem)hit,
                        (string)null,
                        CursorResolver.GetCursorForMouseHover(hit, sameLane, highlight, false),
                        CursorResolver.GetTooltipText(hit, sameLane, highlight, false));
                }
            }

            // The selected turn's own path is tested before all other paths, so its handles win
            // where paths overlap.
            bool hasTurn = ((SelectionSet)GetSelectedItems(DataRoot)).TryGetSingle<TurnGesture>(out TurnGesture selectedTurn);
            if (hasTurn) {
                TurnGesture turnHit = ((TurningMovementItem)GetNodeList(GetArrowData(selectedTurn.CurrentNode()))).HitTest(in mousePoint);
                if (turnHit != null) {
                    return new CursorInfo(
                        (ISpatialItem)turnHit,
                        (string)null,
                        CursorResolver.GetCursorForTurnPath(turnHit, true, false, false),
                        (string)GetCursorForSelection(turnHit));
                }
            }

            foreach (TurnPath path in (ConnectionRegistry)GetPedCrossingList(GetJunctionGeometry(DataRoot))) {
                // A path counts as selected when no turn is selected at all, or when it is the
                // path of the selected turn.
                bool isSelectedPath = !hasTurn || ReferenceEquals(path, GetArrowData(selectedTurn.CurrentNode()));
                TurnGesture hit = ((TurningMovementItem)GetNodeList(path)).HitTest(in mousePoint);
                // With background selection allowed, cachedPoint is overwritten for each path
                // tested, so a miss on the last path leaves it null and a hit leaves the hit
                // turn's anchor point.
                if (this.allowBackgroundSelection) {
                    this.cachedPoint = hit?.GetTurnValue()?.GetAnchorPoint();
                }

                if (hit != null) {
                    return new CursorInfo(
                        (ISpatialItem)hit,
                        (string)null,
                        CursorResolver.GetCursorForTurnPath(hit, isSelectedPath, false, false),
                        (string)GetCursorForSelection(hit));
                }
            }

            // The background calibration handles are only hit-tested while the document shows the
            // calibration line.
            if (!GetShowBackgroundCalibrationLine(GetCurrentDocument())) {
                return null;
            }

            ImageElement background = DataRoot.GetDiagram();
            // A missing diagram or calibrator gives a null handle through the null-conditional
            // chain, and the method then returns null.
            SegmentEditor calibrator = background?.GetCalibrator();
            PointerGesture handle = calibrator?.HitTest(in mousePoint);
            if (handle != null) {
                return new CursorInfo(
                    (ISpatialItem)handle,
                    (string)null,
                    CursorResolver.GetCursorForImageResize(handle, false, false),
                    (string)GetCursorForDrag(handle));
            }

            return null;
        }
    }
}
