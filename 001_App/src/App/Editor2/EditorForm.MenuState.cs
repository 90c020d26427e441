/*
 * Builds a command menu on the form's menu bar, keeps the enabled, checked and caption state of
 * many menu items in step with the loaded data and active document, offers a layout reset behind a
 * yes/no prompt, and gates autosave. InitializeMenus builds a tree of items, each wired to a
 * handler, with eleven items in a nested submenu and ten items under one root item appended to
 * MenuBar. UpdateMenuState is an event handler that recomputes item state from DataRoot,
 * ActiveDocument and AppSettingsStore each time it runs, keeping nothing between calls.
 * OnAutosaveTick asks IsAutosaveNeeded before it calls the autosave routine.
 */
using System;
using System.Windows.Forms;
using App.Input.Composite;
using App.Input.Selection;
using Configuration;
using FormSettings2;
using Host;
using Resources3;
using UndoCheckpoints;

namespace App.Editor2
{
    public partial class EditorForm : SettingsForm
    {
        /// <summary>
        /// Captions come from resource lookups by numeric id, a few through ResourceStrings.xhw
        /// instead of GetResourceById. Most items register their handler through AddClickHandler,
        /// while saveData, openFile, closeAndStore and reload subscribe to Click directly.
        /// </summary>
        private void InitializeMenus()
        {
            ToolStripMenuItem rootItem = new ToolStripMenuItem((string)GetResourceById(17274));

            ToolStripMenuItem disposeItem = new ToolStripMenuItem((string)GetResourceById(17296));
            AddClickHandler(disposeItem, new EventHandler(RunWithDisposal));

            ToolStripMenuItem refreshAllItem = new ToolStripMenuItem((string)GetResourceById(17348));
            AddClickHandler(refreshAllItem, new EventHandler(RefreshAll));

            ToolStripMenuItem saveDataItem = new ToolStripMenuItem((string)GetResourceById(17378));
            saveDataItem.Click += new EventHandler(SaveData);

            ToolStripMenuItem saveFileItem = new ToolStripMenuItem((string)GetResourceById(17416));
            AddClickHandler(saveFileItem, new EventHandler(OnSaveFileClick));

            ToolStripMenuItem openFileItem = new ToolStripMenuItem((string)GetResourceById(17450));
            openFileItem.Click += new EventHandler(OnOpenFileMenuClick);

            ToolStripMenuItem settingsItem = new ToolStripMenuItem(ResourceStrings.xhw(17484));
            AddClickHandler(settingsItem, new EventHandler(OnShowSettingsClick));

            ToolStripMenuItem simulateDragItem = new ToolStripMenuItem((string)GetResourceById(17516));
            AddClickHandler(simulateDragItem, new EventHandler(OnSimulateDragClick));

            ToolStripMenuItem browseFolderItem = new ToolStripMenuItem((string)GetResourceById(17580));
            AddClickHandler(browseFolderItem, new EventHandler(OnBrowseFolderClick));

            ToolStripMenuItem importZipItem = new ToolStripMenuItem(ResourceStrings.xhw(17682));
            AddClickHandler(importZipItem, new EventHandler(OnImportZipClick));

            ToolStripMenuItem dataSubmenuItem = new ToolStripMenuItem((string)GetResourceById(17782));

            ToolStripMenuItem applyChangesItem = new ToolStripMenuItem(ResourceStrings.xhw(17802));
            AddClickHandler(applyChangesItem, new EventHandler(ApplyChanges));

            ToolStripMenuItem closeAndStoreItem = new ToolStripMenuItem((string)GetResourceById(17860));
            closeAndStoreItem.Click += new EventHandler(CloseAndStore);

            ToolStripMenuItem reloadItem = new ToolStripMenuItem((string)GetResourceById(17912));
            reloadItem.Click += new EventHandler(ReloadData);

            ToolStripMenuItem validateItem = new ToolStripMenuItem(ResourceStrings.xhw(17972));
            AddClickHandler(validateItem, new EventHandler(ValidateInputs));

            ToolStripMenuItem exportItem = new ToolStripMenuItem((string)GetResourceById(18030));
            AddClickHandler(exportItem, new EventHandler(ExportData));

            ToolStripMenuItem importItem = new ToolStripMenuItem((string)GetResourceById(18102));
            AddClickHandler(importItem, new EventHandler(ImportData));

            ToolStripMenuItem resetViewItem = new ToolStripMenuItem(ResourceStrings.xhw(18184));
            AddClickHandler(resetViewItem, new EventHandler(ResetView));

            ToolStripMenuItem dispatchItem = new ToolStripMenuItem(ResourceStrings.xhw(18244));
            AddClickHandler(dispatchItem, new EventHandler(DispatchMessage));

            ToolStripMenuItem showMessageItem = new ToolStripMenuItem((string)GetResourceById(18292));
            AddClickHandler(showMessageItem, new EventHandler(ShowMessage));

            ToolStripMenuItem undoItem = new ToolStripMenuItem((string)GetResourceById(18350));
            AddClickHandler(undoItem, new EventHandler(UndoLastChange));

            ToolStripMenuItem archiveItem = new ToolStripMenuItem((string)GetResourceById(18430));
            AddClickHandler(archiveItem, new EventHandler(ArchiveData));

            // The submenu is filled before it is added to the root item, and the root is attached
            // to MenuBar last, so the tree is complete when it is attached.
            AddRangeToItems(GetDropDownItems(dataSubmenuItem), new ToolStripItem[]
            {
                applyChangesItem, closeAndStoreItem, reloadItem, validateItem, exportItem, importItem,
                resetViewItem, dispatchItem, showMessageItem, undoItem, archiveItem
            });
            AddRangeToItems(GetDropDownItems(rootItem), new ToolStripItem[]
            {
                disposeItem, refreshAllItem, saveDataItem, saveFileItem, openFileItem, settingsItem,
                simulateDragItem, browseFolderItem, importZipItem, dataSubmenuItem
            });
            AddToolStripItem(GetToolStripItems(MenuBar), rootItem);
        }

        /// <summary>
        /// When the marker named by the first resource is absent, or the user answers anything but
        /// Yes, the only effect is clearing the other marker. On Yes, both markers are updated
        /// before the layout is reset and defaults are reloaded, and a confirmation follows.
        /// </summary>
        private void PromptForReset()
        {
            if (!HasMarker(GetResourceById(18512)))
            {
                ClearMarker(ResourceStrings.xhw(3416));
                return;
            }
            if (ShowMessageWithOwner(this, GetResourceById(18630), GetResourceById(18878), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                ClearMarker(ResourceStrings.xhw(3416));
                return;
            }
            SetMarker(GetResourceById(18512), GetResourceById(3416));
            ClearMarker(GetResourceById(3416));
            ResetLayoutDefaults();
            LoadDefaultsFromRegistry();
            // The confirmation text is two resource strings joined by Environment.NewLine, so it
            // shows as two lines.
            ShowMessageWithOwner(this, ConcatThreeStrings(GetResourceById(18940), Environment.NewLine, GetResourceById(19066)), GetResourceById(18878), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Most items here need only a loaded DataRoot. The rest add conditions on ActiveDocument,
        /// MenuService, geometry, diagram content or selection type, as the groups below show.
        /// </summary>
        private void UpdateMenuState(object sender, EventArgs e)
        {
            ((ToolStripItem)FileMenuItem2).Enabled = DataRoot != null;
            SetItemEnabled(SaveMenuItem, DataRoot != null);
            SetItemEnabled(ShowLabelsItem, DataRoot != null);
            SetItemEnabled(SaveAsMenuItem, DataRoot != null);
            SetItemEnabled(NewMenuItem, DataRoot != null);
            SetItemEnabled(CloseMenuItem, DataRoot != null);
            // && short-circuits, so DataRoot.JunctionGeometry is read only once DataRoot is known
            // to be non-null.
            SetItemEnabled(CheckRulesItem, DataRoot != null && !GetLaneGeometry(DataRoot.JunctionGeometry).IsEmpty());
            SetItemEnabled(OpenMenuItem, DataRoot != null);

            // Undo and redo items are touched only while a window layout exists. Otherwise they
            // keep the state they already had.
            if (GetWindowLayout() != null)
            {
                // Undo is offered once the current checkpoint number is above 1. For example,
                // checkpoint 3 enables both items and checkpoint 1 disables them. The two items
                // share one caption: the base text plus the undo history, or nothing when undo is
                // off.
                bool canUndo = AppSettingsStore.GetViewSettings().GetCurrentCheckpointNumber() > 1;
                SetItemEnabled(ShowStatusBarItem, canUndo);
                ((ToolStripItem)ShowToolbarItem).Enabled = canUndo;
                SetItemText(ShowStatusBarItem, ConcatTwoStrings(GetResourceById(19578), canUndo ? GetUndoHistory(GetWindowLayout()) : ""));
                SetItemText(ShowToolbarItem, GetItemText(ShowStatusBarItem));

                // Redo is offered when the layout, cast to UndoManager, holds more checkpoints
                // than the view settings report. For example, 5 against 3 enables it, while 3
                // against 3 does not. The cast throws if the layout is not an UndoManager.
                bool canRedo = ((UndoManager)GetWindowLayout()).GetCheckpointCount() > GetCheckpointCount(AppSettingsStore.GetViewSettings());
                ((ToolStripItem)ShowGridItem).Enabled = canRedo;
                SetItemEnabled(ShowLegendItem, canRedo);
                SetItemText(ShowGridItem, ConcatTwoStrings(GetResourceById(19594), canRedo ? GetRedoHistory(GetWindowLayout()) : ""));
                SetItemText(ShowLegendItem, GetItemText(ShowGridItem));

                SetItemEnabled(ShowRulersItem, AppSettingsStore.GetViewSettings() != null && DataRoot != null);
            }

            ((ToolStripItem)ToolsMenuItem2).Enabled = DataRoot != null;
            SetItemEnabled(FitToWindowItem, DataRoot != null);
            SetItemEnabled(GroupMenuItem, DataRoot != null);
            SetItemEnabled(RotateMenuItem, DataRoot != null);
            SetItemEnabled(UngroupMenuItem, DataRoot != null);
            SetItemEnabled(ZoomOutMenuItem, DataRoot != null);
            SetItemEnabled(ZoomFitMenuItem, DataRoot != null);
            SetItemEnabled(ZoomActualMenuItem, DataRoot != null);
            SetItemEnabled(HelpMenuItem, DataRoot != null);
            SetItemEnabled(AboutMenuItem, DataRoot != null);

            // These items need both a data root and an active document. Align and Distribute also
            // need non-empty geometry before they are enabled.
            SetItemEnabled(ExportImageItem, DataRoot != null && ActiveDocument != null);
            SetItemEnabled(PrintPreviewItem, DataRoot != null && ActiveDocument != null);
            SetItemEnabled(AlignMenuItem, DataRoot != null && ActiveDocument != null && !GetLaneGeometry(GetJunctionGeometry(DataRoot)).IsEmpty());
            SetItemEnabled(DistributeMenuItem, DataRoot != null && ActiveDocument != null && !GetGeometryLink(DataRoot).IsEmpty());
            ((ToolStripItem)MirrorMenuItem).Enabled = DataRoot != null && ActiveDocument != null;
            SetItemEnabled(LockMenuItem, DataRoot != null && ActiveDocument != null);
            ((ToolStripItem)UnlockMenuItem).Enabled = DataRoot != null && ActiveDocument != null;

            // The ?. chain ending in == true treats a null DataRoot or a null diagram as "no
            // content" instead of throwing.
            SetItemEnabled(ShowHiddenItem, ActiveDocument != null && DataRoot?.GetDiagram()?.HasContent() == true);
            SetItemEnabled(HighlightMenuItem, ActiveDocument != null && DataRoot?.GetDiagram()?.HasContent() == true);
            SetItemEnabled(EnableSnapItem, ActiveDocument != null && DataRoot?.GetDiagram()?.HasContent() == true);
            // The checked state is computed apart from the enabled state. The item is ticked only
            // when the graphical settings turn the calibration line on, and only while data and a
            // document are present.
            SetMenuItemChecked(EnableSnapItem, DataRoot != null && ActiveDocument != null && GetShowCalibrationLine(AppSettingsStore.GetGraphicalSettings()));
            SetItemEnabled(ShowOverlayItem, ActiveDocument != null && DataRoot?.GetDiagram()?.HasContent() == true);
            SetMenuItemChecked(ShowOverlayItem, ActiveDocument != null && DataRoot != null && DataRoot.AllowBackgroundLayoutImageSelection);
            ((ToolStripItem)PasteMenuItem).Enabled = ActiveDocument != null && DataRoot?.GetDiagram()?.HasContent() == true;

            // The selection must also pass IsOfType<SelectionGesture>, and the DataRoot null check
            // runs first so SelectedItems is never read on null.
            SetItemEnabled(SelectAllMenuItem, ActiveDocument != null && DataRoot != null && DataRoot.SelectedItems.IsOfType<SelectionGesture>());
            SetItemEnabled(ViewMenuItem2, ActiveDocument != null && DataRoot != null && DataRoot.SelectedItems.IsOfType<SelectionGesture>());
            SetItemEnabled(PrintMenuItem, DataRoot != null);
            ((ToolStripItem)CopyMenuItem).Enabled = DataRoot != null;

            ((ToolStripItem)PropertiesMenuItem).Enabled = (ActiveDocument != null || MenuService != null) && DataRoot?.GetDiagram()?.HasContent() == true;
            // Either an active document or MenuService is enough here, unlike the earlier groups
            // that demand ActiveDocument. The selection must contain a CompositeGesture.
            SetItemEnabled(DeleteMenuItem, (ActiveDocument != null || MenuService != null) && DataRoot != null && DataRoot.SelectedItems.ContainsType<CompositeGesture>());
            SetItemEnabled(ValidateMenuItem, (ActiveDocument != null || MenuService != null) && DataRoot != null && DataRoot.SelectedItems.ContainsType<CompositeGesture>());

            SetItemEnabled(UndoMenuItem, DataRoot != null);
            ((ToolStripItem)RedoMenuItem).Enabled = DataRoot != null;
            SetItemEnabled(ZoomInMenuItem, DataRoot != null);
            SetItemEnabled(RefreshMenuItem, DataRoot != null);
            // This caption is rebuilt on every call from BuildDescription, whatever the data
            // state.
            SetItemText(ExportMenuItem, BuildDescription());

            // This takes one character starting at Text length minus one, which is the last
            // character: a caption "Abc" yields "c". When a saved layout exists and that character
            // differs from the resource string, the caption is refreshed.
            if (HasSavedLayout() && AreStringsDifferent(GetSubstring(GetControlText(this), GetStringLength(Text) - 1, 1), ResourceStrings.xhw(17236)))
            {
                RefreshCaption();
            }
        }

        /// <summary>
        /// Each highlight keeps its value only while its matching source or service is non-null,
        /// and is set to null otherwise. DataRoot is dereferenced with no check, so callers must
        /// have data loaded.
        /// </summary>
        public void ClearHighlights()
        {
            DataRoot.HighlightedPhaseConflictDefinition = PhaseConflictSource != null ? DataRoot.HighlightedPhaseConflictDefinition : null;
            DataRoot.HighlightedLaneConflictDefinition = LaneConflictSource != null ? DataRoot.HighlightedLaneConflictDefinition : null;
            DataRoot.HighlightedLaneToPedCrossingConflictDefinition = EditorService != null ? DataRoot.HighlightedLaneToPedCrossingConflictDefinition : null;
        }

        /// <summary>
        /// The checks run in order. Autosave switched off in the default settings returns false,
        /// and IsDirty being set also returns false. Past both, the result is true exactly when a
        /// data root is loaded. The cast to AppSettings throws if the default root is another type.
        /// </summary>
        private bool IsAutosaveNeeded()
        {
            if (!((AppSettings)GetDefaultDataRoot()).AutosaveEnabled)
                return false;
            if (IsDirty)
                return false;
            return DataRoot != null;
        }

        /// <summary>
        /// The result comes entirely from IsValueValid, with no extra checks on value.
        /// </summary>
        private bool CanOpen(object value)
        {
            return IsValueValid(value);
        }

        /// <summary>
        /// Ticks where IsAutosaveNeeded returns false, such as autosave off or no data loaded,
        /// return without any work.
        /// </summary>
        private void OnAutosaveTick(object sender, EventArgs e)
        {
            if (!IsAutosaveNeeded())
                return;
            ProcessSavingAutoSaveFile();
        }
    }
}
