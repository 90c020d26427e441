/*
 * Handles the junction geometry form's own events: key presses, refreshing which tool strip items
 * are enabled, saving and restoring form settings as XML, closing, and disposal. The key handler
 * and the refresh both read DataRoot and its SelectedItems, so what is enabled tracks what Delete
 * will act on. Settings persist ScaleValue and LayoutSettings; restoring runs the base first, then
 * applies each element found, then clears the overlay and repaints canvasControl. Closing and
 * disposal remove the handlers this form registered with the idle loop, the conflict analyzer and
 * the parent editor.
 */
using MdiPinning;
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Editor2;
using App.Events;
using App.Events2;
using App.Input.Composite;
using App.Input.Selection;
using App.Input.Turns;
using App.Logging.Engine;
using Host;
using jr;
using PedestrianCrossings;
using qe;
using Selection;
using ToolStripHosts;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace App.JunctionGeometry
{
    public partial class JunctionGeometryForm : PinnableMdiForm
    {
        /// <summary>
        /// Every key press is logged with its key code first. Escape clears pending state, and only
        /// Delete goes past the early return.
        /// </summary>
        private void frmJunctionGeometry_KeyDown(object sender, KeyEventArgs e)
        {
            OpenImportDialog(FormatWithArg(GetItemById(87132), (object)GetKeyCode(e)), CategoryAppender.GetErrorSettings(), Logger.LogLevel.Verbose, ResourceStrings.xhw(85092), GetItemById(87160), 1775);

            if ((GetKeyCode(e) == Keys.Escape))
            {
                this.ClearPendingState();
            }

            if ((GetKeyCode(e) != Keys.Delete))
            {
                return;
            }

            // Removes the whole selection first. The three checks below each reread the selection
            // afterwards and act only on a single item of one gesture type.
            if (HasSelectedItems(DataRoot.SelectedItems))
            {
                this.RemoveSelectedItems(((SelectionSet)(GetSelectedItems(DataRoot))).EnumerateItems());
            }

            // A single turn gesture maps to its current node's turn path. A composite gesture maps
            // to a pedestrian crossing, and a selection gesture maps to a signal lane.
            if (((SelectionSet)(GetSelectedItems(DataRoot))).TryGetSingle(out TurnGesture refElement))
            {
                this.AddLane((TurnPath)(GetArrowData(refElement.CurrentNode())));
            }

            if (((SelectionSet)(GetSelectedItems(DataRoot))).TryGetSingle(out CompositeGesture junctionElement))
            {
                this.AddPedCrossing((PedCrossing)(GetConflictCursor(junctionElement.CurrentNode())));
            }

            if (DataRoot.SelectedItems.TryGetSingle(out SelectionGesture geometryElement))
            {
                this.UpdateLaneGeometry((SignalLane)(GetLabelPositions(geometryElement.CurrentNode())));
            }
        }

        /// <summary>
        /// Enables or disables the form controls as appropriate for the project or selection.
        /// </summary>
        private void UpdateControlStates(object a, System.EventArgs b)
        {
            // Every entry below uses the same pattern: when DataRoot or its selection is null, the
            // ?? false makes the item disabled rather than throwing.
            SetToolStripItemEnabled(cursorBar, DataRoot?.SelectedItems?.HasMultiple() ?? false);
            SetToolStripItemEnabled(SelectionCountItem, DataRoot != null);
            // Items that need exactly one selected SelectionGesture, such as copy and duplicate,
            // use IsSingleOf, so they are disabled when several items are selected.
            SetToolStripItemEnabled(FirstTypeItem, DataRoot?.SelectedItems?.IsSingleOf<SelectionGesture>() ?? false);
            SetToolStripItemEnabled(IfSelectedItem, DataRoot?.SelectedItems?.IsSingleOf<SelectionGesture>() ?? false);
            ((System.Windows.Forms.ToolStripItem)deleteMenuItem).Enabled = DataRoot != null;
            SetToolStripItemEnabled(copyMenuItem, DataRoot?.SelectedItems?.IsSingleOf<SelectionGesture>() ?? false);
            ((System.Windows.Forms.ToolStripItem)duplicateMenuItem).Enabled = DataRoot?.SelectedItems?.IsSingleOf<SelectionGesture>() ?? false;
            DataRoot?.SelectedItems?.GetSingle<TurnGesture>();
            SetToolStripItemEnabled(layerBar, DataRoot != null);
            SetToolStripItemEnabled(handleBar, DataRoot?.SelectedItems?.IsSingleOf<CompositeGesture>() ?? false);
            SetToolStripItemEnabled(edgeBar, DataRoot?.SelectedItems?.IsSingleOf<CompositeGesture>() ?? false);
            ((System.Windows.Forms.ToolStripItem)lockMenuItem).Enabled = DataRoot != null;
            SetToolStripItemEnabled(rotateMenuItem, DataRoot?.SelectedItems?.IsSingleOf<CompositeGesture>() ?? false);
            SetToolStripItemEnabled(menuState, DataRoot?.SelectedItems?.IsSingleOf<CompositeGesture>() ?? false);
            SetToolStripItemEnabled(alignMenuItem, DataRoot?.SelectedItems?.IsSingleOf<TurnGesture>() ?? false);
            SetToolStripItemEnabled(distributeMenuItem, DataRoot?.SelectedItems?.IsSingleOf<TurnGesture>() ?? false);
            // The bounds are computed only when DataRoot exists; otherwise the item is disabled. A
            // non-empty bounds enables it.
            SetToolStripItemEnabled(hasNoPointsItem, DataRoot != null ? !GetPedCrossingBounds(GetJunctionGeometry(DataRoot)).IsEmpty() : false);
            SetToolStripItemEnabled(brushState, DataRoot != null ? !GetSelectionBounds(DataRoot).IsEmpty() : false);
            ((System.Windows.Forms.ToolStripItem)fontState).Enabled = DataRoot != null;
            SetToolStripItemEnabled(colorState, DataRoot != null);
            SetToolStripItemEnabled(lineState, DataRoot != null);

            // The background and grid items below depend on the diagram having content, and their
            // checked states mirror document and application settings.
            SetToolStripItemEnabled(arcState, DataRoot?.GetDiagram()?.HasContent() ?? false);
            SetToolStripItemEnabled(gridVisibleItem, DataRoot?.GetDiagram()?.HasContent() ?? false);
            SetButtonChecked(infoState, GetShowJunctionGrid(GetCurrentDocument()));
            SetToolStripItemEnabled(backgroundLayoutImage, DataRoot?.GetDiagram()?.HasContent() ?? false);
            SetMenuItemChecked(backgroundLayoutImage, GetShowBackgroundCalibrationLine(GetCurrentDocument()));
            SetToolStripItemEnabled(alignState, DataRoot?.GetDiagram()?.HasContent() ?? false);
            SetButtonChecked(alignState, AppSettingsStore.GetGraphicalSettings().ShowBackgroundLayoutImageCalibrationLine);
            ((System.Windows.Forms.ToolStripItem)backgroundSelectMenuItem).Enabled = DataRoot?.GetDiagram()?.HasContent() ?? false;
            SetMenuItemChecked(backgroundSelectMenuItem, DataRoot?.AllowBackgroundLayoutImageSelection ?? false);
            SetToolStripItemEnabled(allowSelectionItem, DataRoot?.GetDiagram()?.HasContent() ?? false);
            SetButtonChecked(allowSelectionItem, DataRoot?.AllowBackgroundLayoutImageSelection ?? false);

            // Touches the slider only when both the host and its hosted TrackBar exist.
            if (opacitySlider != null && ((TrackBarHost)opacitySlider).TrackBar != null)
            {
                SetToolStripItemEnabled(opacitySlider, DataRoot?.GetDiagram()?.HasContent() ?? false);
            }
        }

        /// <summary>
        /// Extends the base settings with the zoom scale and layout settings.
        /// </summary>
        public override XElement GetFormSettingsAsXML()
        {
            XElement result = base.GetFormSettingsAsXML();
            // Writes the scale with the invariant culture so it reads back the same on any locale.
            // For example, 1.5 is stored as "1.5", not "1,5".
            result.Add(new XElement((XName)ToXName6(ResourceStrings.xhw(50752)), ScaleValue.ToString((IFormatProvider)GetInvariantCulture())));
            AddXmlNode(result, ConvertValue(LayoutSettings, GetItemById(87218)));
            return result;
        }

        public override void SetFormSettingsFromXML(XElement xmel)
        {
            base.SetFormSettingsFromXML(xmel);
            // When the scale element is absent, ScaleValue keeps its current value.
            XElement rn = (System.Xml.Linq.XElement)GetXmlElement2(xmel, ToXName6(ResourceStrings.xhw(50752)));
            if (rn != null)
            {
                // The stored value is clamped to the allowed zoom range before the track bar is
                // moved to match it.
                ScaleValue = ClampZoomFactor(ConvertToDouble(GetXmlElementValue(rn)));
                ApplyZoomToTrackBar(ScaleValue);
            }

            XElement ro = (System.Xml.Linq.XElement)GetXmlElement2(xmel, ToXName6(GetItemById(87218)));
            if (ro != null)
            {
                SetSelectionAnchor(ConvertFromValue(ro));
            }

            // Clears the overlay and repaints after restoring, so the canvas shows the restored
            // scale and anchor.
            this.ClearOverlay();
            InvalidateControl5(canvasControl);
        }

        private void OnFormClosingHandler(
            object a,
            FormClosingEventArgs b)
        {
            if (!ValidateContainer(this))
            {
                SetCancelFlag(b, false);
            }

            // Removes the idle refresh so it no longer runs once the form is closing. A new
            // delegate for the same method matches the one that was added, because delegates
            // compare by target and method.
            RemoveIdleHandler(new System.EventHandler(UpdateControlStates));
        }

        /// <summary>
        /// Copies the grid toggle's checked state into the current document, then repaints so the
        /// grid appears or disappears at once.
        /// </summary>
        private void ApplyScaleOnShown(object a, System.EventArgs b)
        {
            SetShowJunctionGrid(GetCurrentDocument(), IsButtonChecked(infoState));
            InvalidateControl5(canvasControl);
        }

        /// <summary>
        /// Unhooks the conflict results handler and the parent editor's handlers before releasing
        /// the resource handle, so those sources stop calling into a disposed form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ConflictAnalyzer.RemoveResultsChangedHandler(new System.EventHandler<FlagEventArgs>(UpdateData));

                // Removes the editor handlers only when the MDI parent is an EditorForm.
                if (GetMdiParent3(this) is EditorForm applicationHost)
                {
                    applicationHost.RemoveContentChanged(new System.EventHandler<global::Events.FlagEventArgs>(ShiftKeyChanged));
                    applicationHost.RemoveSelectionChanged(new System.EventHandler<StateEventArgs>(HandleNoOpEvent));
                }

                if (ResourceHandle != null)
                {
                    DisposeObject8(ResourceHandle);
                }
            }

            // Base disposal runs last, after this form's own cleanup.
            base.Dispose(disposing);
        }
    }
}
