/*
 * Hosts the main editor window: it tracks the open project file, opens, saves and autosaves it,
 * and drives the recent-files menu. Opening a file and every new or open path first go through
 * ConfirmClose, which may save pending changes or cancel the whole action; its result flows back
 * as a CheckState2. OpenFile and SaveFile return the same codes, with 0 meaning the step went
 * ahead. A WinForms timer fires the autosave handler on the UI thread. ApplicationExitedNormally
 * removes the two per-process autosave files whose paths BuildPathKey and BuildSuffixKey derive.
 * The latest constructed form is kept in a static so other code can reach it.
 */
using Cursors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace App.Editor2 {
    public partial class EditorForm : FormSettings2.SettingsForm {
        /// <summary>
        /// Set to the form in the constructor and read back by GetInstance5, so a second EditorForm
        /// replaces the first as the reachable instance.
        /// </summary>
        private static object Instance2;
        /// <summary>
        /// Backing delegate for the content-changed event; subscribers are added and removed only
        /// through the lock-free AddContentChanged and RemoveContentChanged below.
        /// </summary>
        private EventHandler<global::Events.FlagEventArgs> ContentChanged;
        private EventHandler<App.Events.StateEventArgs> SelectionChanged;
        private App.Editor.EditorForm ProjectService;
        private object ActiveDocument;
        private object ToolService;
        private TrafficEditor.PedCrossingForm MenuService;
        private object StatusService;
        private TrafficSignal.Phases.PhaseEditorForm LayoutService;
        private object LaneConflictSource;
        private object EditorService;
        private object PhaseConflictSource;
        private object IndexService;
        private object ExportService;
        private object ImportService;
        private object SyncService;
        /// <summary>
        /// Created once in the constructor and never replaced. Because it is a WinForms timer,
        /// OnAutosaveTick runs on the UI thread and can touch controls directly.
        /// </summary>
        private readonly System.Windows.Forms.Timer AutoSaveTimer;
        /// <summary>
        /// Stamped with the current time in the constructor.
        /// </summary>
        private DateTime LastSavedAt;
        /// <summary>
        /// Form-local flag toggled by MarkDirty and ClearDirty; ConfirmClose decides whether to
        /// prompt from the settings store's own dirty flag instead, not from this field.
        /// </summary>
        private bool IsDirty;
        /// <summary>
        /// Built from a resource template and the process id, so each running process gets its own
        /// autosave file name; the directory is prepended later by BuildPathKey.
        /// </summary>
        private readonly object PathPrefix;
        private readonly object PathSuffix;
        /// <summary>
        /// Recent-files drop-down list built in the constructor from two menu items and
        /// OnRecentFileSelected as its selection callback.
        /// </summary>
        private readonly object RecentFilesMenu;
        /// <summary>
        /// Static cursor cache created in every constructor call and exposed through
        /// GetSettingsStore.
        /// </summary>
        private static object SettingsStore;
        private object PrintService;
        private System.Windows.Forms.MenuStrip MenuBar;
        private System.Windows.Forms.ToolStripMenuItem FileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ViewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FileMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem SaveMenuItem;
        private System.Windows.Forms.ToolStripSeparator ZoomService;
        private System.Windows.Forms.ToolStripMenuItem RulerService;
        private System.Windows.Forms.OpenFileDialog OpenDialog;
        private System.Windows.Forms.SaveFileDialog SaveDialog;
        private System.Windows.Forms.ToolStripMenuItem ToolsMenuItem;
        private StatusBar.BorderedStatusLabel ExportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SelectAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PrintMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeleteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UndoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RedoMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ZoomInMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ViewMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem PropertiesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ValidateMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolStripMenuItem RefreshMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ShowStatusBarItem;
        private System.Windows.Forms.ToolStripMenuItem ShowGridItem;
        private System.Windows.Forms.ToolStripMenuItem ShowLabelsItem;
        private System.Windows.Forms.ToolStripButton ShowToolbarItem;
        private System.Windows.Forms.ToolStripButton ShowLegendItem;
        private System.Windows.Forms.ToolStripButton ToolsMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem CloseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem NewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OpenMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SaveAsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CheckRulesItem;
        private System.Windows.Forms.ToolStripMenuItem AlignMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DistributeMenuItem;
        private System.Windows.Forms.ToolStripButton GroupMenuItem;
        private System.Windows.Forms.ToolStripButton UngroupMenuItem;
        private System.Windows.Forms.ToolStripButton ZoomOutMenuItem;
        private System.Windows.Forms.ToolStripButton ZoomFitMenuItem;
        private System.Windows.Forms.ToolStripButton ZoomActualMenuItem;
        private System.Windows.Forms.ToolStripButton HelpMenuItem;
        private System.Windows.Forms.ToolStripButton AboutMenuItem;
        private System.Windows.Forms.ToolStripButton RotateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MirrorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem LockMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UnlockMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HighlightMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ShowHiddenItem;
        private System.Windows.Forms.ToolStripMenuItem ShowOverlayItem;
        private System.Windows.Forms.ToolStripMenuItem EnableSnapItem;
        private System.Windows.Forms.ToolStripButton FitToWindowItem;
        private System.Windows.Forms.ToolStripMenuItem ShowRulersItem;
        private System.Windows.Forms.ToolStripMenuItem ExportImageItem;
        private System.Windows.Forms.ToolStripMenuItem PrintPreviewItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator3;
        private System.Windows.Forms.ToolStripMenuItem importDataMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoSaveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadDataMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator4;
        private System.Windows.Forms.ToolStripSeparator fileSeparator5;
        private System.Windows.Forms.ToolStripSeparator fileSeparator2;
        private System.Windows.Forms.ToolStripMenuItem editMenu;
        private System.Windows.Forms.ToolStripMenuItem backgroundMenu;
        private System.Windows.Forms.ToolStripSeparator backgroundSeparator;
        private System.Windows.Forms.ToolStripMenuItem viewMenu;
        private System.Windows.Forms.ToolStripSeparator viewSeparator1;
        private System.Windows.Forms.ToolStripSeparator viewSeparator2;
        private System.Windows.Forms.ToolStripMenuItem lanesMenu;
        private System.Windows.Forms.ToolStripSeparator lanesSeparator;
        private System.Windows.Forms.ToolStripMenuItem crossingsMenu;
        private System.Windows.Forms.ToolStripSeparator crossingsSeparator1;
        private System.Windows.Forms.ToolStripSeparator crossingsSeparator2;
        private System.Windows.Forms.ToolStripMenuItem phasesMenu;
        private System.Windows.Forms.ToolStripSeparator phasesSeparator;
        private System.Windows.Forms.ToolStripMenuItem reportsMenu;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripMenuItem helpContentsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeFileMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator2;
        private System.Windows.Forms.ToolStripMenuItem checkUpdatesMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator3;
        private System.Windows.Forms.ToolStripMenuItem showAboutMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStrip toolStripToolStrip;
        private System.Windows.Forms.ToolStripButton appNewButton;
        private System.Windows.Forms.ToolStripButton appOpenButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.Button focusButton;
        private System.Windows.Forms.ToolStripSeparator helpSeparator1;
        internal static object SharedState;

        /// <summary>
        /// Adds a handler without a lock: it combines the handler into a snapshot of the delegate
        /// and swaps it in only if the field still holds that snapshot. If another thread changed
        /// the field in between, CompareExchange returns the newer value and the loop retries with
        /// it, so no concurrent subscription is lost.
        /// </summary>
        public void AddContentChanged(EventHandler<global::Events.FlagEventArgs> handler) {
            EventHandler<global::Events.FlagEventArgs> current = ContentChanged;
            EventHandler<global::Events.FlagEventArgs> previous;
            do {
                previous = current;
                EventHandler<global::Events.FlagEventArgs> combined = (EventHandler<global::Events.FlagEventArgs>)Delegate.Combine(previous, handler);
                current = System.Threading.Interlocked.CompareExchange(ref ContentChanged, combined, previous);
            } while (current != previous);
        }

        /// <summary>
        /// Mirror of AddContentChanged using Delegate.Remove; removing a handler that was never
        /// added leaves the list unchanged, and the swap simply stores the same value back.
        /// </summary>
        public void RemoveContentChanged(EventHandler<global::Events.FlagEventArgs> handler) {
            EventHandler<global::Events.FlagEventArgs> current = ContentChanged;
            EventHandler<global::Events.FlagEventArgs> previous;
            do {
                previous = current;
                EventHandler<global::Events.FlagEventArgs> remaining = (EventHandler<global::Events.FlagEventArgs>)Delegate.Remove(previous, handler);
                current = System.Threading.Interlocked.CompareExchange(ref ContentChanged, remaining, previous);
            } while (current != previous);
        }

        /// <summary>
        /// Same compare-and-swap retry loop as AddContentChanged, applied to the selection-changed
        /// delegate.
        /// </summary>
        public void AddSelectionChanged(EventHandler<App.Events.StateEventArgs> handler) {
            EventHandler<App.Events.StateEventArgs> current = SelectionChanged;
            EventHandler<App.Events.StateEventArgs> previous;
            do {
                previous = current;
                EventHandler<App.Events.StateEventArgs> combined = (EventHandler<App.Events.StateEventArgs>)Delegate.Combine(previous, handler);
                current = System.Threading.Interlocked.CompareExchange(ref SelectionChanged, combined, previous);
            } while (current != previous);
        }

        /// <summary>
        /// Same retry loop as RemoveContentChanged for the selection-changed delegate.
        /// </summary>
        public void RemoveSelectionChanged(EventHandler<App.Events.StateEventArgs> handler) {
            EventHandler<App.Events.StateEventArgs> current = SelectionChanged;
            EventHandler<App.Events.StateEventArgs> previous;
            do {
                previous = current;
                EventHandler<App.Events.StateEventArgs> remaining = (EventHandler<App.Events.StateEventArgs>)Delegate.Remove(previous, handler);
                current = System.Threading.Interlocked.CompareExchange(ref SelectionChanged, remaining, previous);
            } while (current != previous);
        }

        /// <summary>
        /// Rebuilds the full path on every call from the current program settings, so a change to
        /// the autosave directory is picked up the next time this runs.
        /// </summary>
        private string BuildPathKey() {
            return string.Concat((string)GetAutosaveDirectory(Host.AppSettingsStore.GetProgramSettings()), (string)PathPrefix);
        }

        /// <summary>
        /// Same as BuildPathKey but ends in PathSuffix, which is PathPrefix plus a further resource
        /// string, so the two files share a directory and a per-process stem.
        /// </summary>
        private string BuildSuffixKey() {
            return string.Concat((string)GetAutosaveDirectory(Host.AppSettingsStore.GetProgramSettings()), (string)PathSuffix);
        }

        /// <summary>
        /// Runs startup setup, then wires autosave, the recent-files menu and application-wide
        /// handlers. PathPrefix must be assigned before PathSuffix because the suffix is derived
        /// from it.
        /// </summary>
        public EditorForm() {
            InitializeStartup();
            {
                // Published before InitializeComponent, so code reached during component setup can
                // already find this form through GetInstance5.
                Instance2 = this;
                InitializeComponent();
                LastSavedAt = GetNow();
                PathPrefix = FormatText(GetResourceById(10198), (object)App.Startup.AppLauncher.GetProcessId());
                PathSuffix = ConcatTwoStrings(PathPrefix, GetResourceById(10266));
                AutoSaveTimer = new System.Windows.Forms.Timer();
                // The configured autosave interval is in seconds and the timer expects
                // milliseconds; for example a setting of 300 gives 300000, a tick every five
                // minutes.
                SetTimerInterval(AutoSaveTimer, GetAutosaveInterval(GetDefaultDataRoot()) * 1000);
                SetTimerEnabled(AutoSaveTimer, true);
                // The timer is enabled before the Tick handler is attached; the first tick cannot
                // fire until the constructor returns and the message loop runs, so no tick is
                // missed.
                AddTimerTick(AutoSaveTimer, new EventHandler(OnAutosaveTick));
                IsDirty = false;
                RecentFilesMenu = new RecentMenus.DropDownItemList((ToolStripMenuItem)FileMenuItem, (ToolStripMenuItem)ToolsMenuItem, new d.DocumentView.FileSelectedHandler(OnRecentFileSelected), (string)GetResourceById(10278), 16);
                RefreshDocumentView(RecentFilesMenu);
                // Subscribes to a static launcher event, which keeps a reference to this form for
                // as long as that subscription remains.
                App.Startup.AppLauncher.AddStopped(new EventHandler<EventArgs>(HandleNewRequest));
                // UpdateMenuState runs each time the application message loop goes idle, which
                // keeps menu state current without explicit refresh calls.
                AddApplicationIdle(new EventHandler(UpdateMenuState));
                SettingsStore = new global::Cursors.CursorCache();
            }
        }

        /// <summary>
        /// Returns whichever EditorForm was constructed most recently, or null before any has been.
        /// </summary>
        public static EditorForm GetInstance5() => (EditorForm)Instance2;

        /// <summary>
        /// Casts the shared data root on every read; OnSaveClicked checks it for null before use,
        /// and the open paths pass it straight to UpdateViewData.
        /// </summary>
        public TrafficSignals.Conflicts.ConflictAnalyzer DataRoot => (TrafficSignals.Conflicts.ConflictAnalyzer)GetDataRoot4();

        public override string FormName => qe.ResourceStrings.xhw(10410);

        /// <summary>
        /// The following getters each cast a stored field to its concrete form type; a field that
        /// was never assigned yields null.
        /// </summary>
        public App.JunctionGeometry.JunctionGeometryForm GetViewService() => (App.JunctionGeometry.JunctionGeometryForm)ActiveDocument;
        public Junction.TurnEditor.TurnsEditorForm GetToolService() => (Junction.TurnEditor.TurnsEditorForm)ToolService;
        public TrafficEditor.PedCrossingForm GetMenuService() => (TrafficEditor.PedCrossingForm)MenuService;
        public TrafficUi.PedestrianCrossingForm GetStatusService() => (TrafficUi.PedestrianCrossingForm)StatusService;
        public TrafficSignal.Phases.PhaseEditorForm GetLayoutService() => (TrafficSignal.Phases.PhaseEditorForm)LayoutService;
        public ConflictViewer.ConflictForm GetThemeService() => (ConflictViewer.ConflictForm)LaneConflictSource;
        public cj.EditorHost GetEditorService() => (cj.EditorHost)EditorService;
        public ConflictEditor.PhaseConflictForm GetSearchService() => (ConflictEditor.PhaseConflictForm)PhaseConflictSource;
        public ImageTools.ImageAdjustmentForm GetIndexService() => (ImageTools.ImageAdjustmentForm)IndexService;
        public AuditLogUi.AuditLogForm GetExportService() => (AuditLogUi.AuditLogForm)ExportService;
        public Export.ExportForm GetImportService() => (Export.ExportForm)ImportService;
        public ClipboardTool.ClipboardTextForm GetSyncService() => (ClipboardTool.ClipboardTextForm)SyncService;
        public App.Editor.EditorForm GetProjectService() => (App.Editor.EditorForm)ProjectService;
        public static global::Cursors.CursorCache GetSettingsStore() => (global::Cursors.CursorCache)SettingsStore;

        /// <summary>
        /// Called on a normal exit. It logs the start, deletes each of the two per-process autosave
        /// files that exists, logs each deletion with the path, and logs the end. A file already
        /// gone is skipped, not treated as an error.
        /// </summary>
        public void ApplicationExitedNormally() {
            SaveProjectRecord(GetResourceById(10430), GetSessionManager(), App.Logging.Engine.Logger.LogLevel.Information, GetResourceById(10514), GetResourceById(10628), 152);
            if (FileExists(BuildPathKey())) {
                // The path is rebuilt after the existence check, so this relies on the autosave
                // directory setting not changing between the two calls.
                System.IO.File.Delete(BuildPathKey());
                SaveProjectRecord(string.Concat((string)GetResourceById(10682), BuildPathKey(), (string)GetResourceById(10780)), GetPathLocator(), App.Logging.Engine.Logger.LogLevel.Information, GetResourceById(10514), qe.ResourceStrings.xhw(10628), 157);
            }
            if (FileExists(BuildSuffixKey())) {
                DeleteFile(BuildSuffixKey());
                SaveProjectRecord(ConcatThreeStrings(qe.ResourceStrings.xhw(10786), BuildSuffixKey(), qe.ResourceStrings.xhw(10780)), jl.FileAppender.GetPrimarySettings(), App.Logging.Engine.Logger.LogLevel.Information, GetResourceById(10514), GetResourceById(10628), 163);
            }
            SaveProjectRecord(GetResourceById(10896), GetSessionManager(), App.Logging.Engine.Logger.LogLevel.Information, GetResourceById(10514), GetResourceById(10628), 166);
        }

        public void MarkDirty() {
            IsDirty = true;
        }

        public void ClearDirty() {
            IsDirty = false;
        }

        private void OnFormLoad(object sender, EventArgs e) {
            // The caption is set from application info first; RefreshCaption at the end may then
            // refine it for the current document.
            this.Text = (string)GetApplicationInfo();
            if (IsAppStateFlagSet()) {
                InitializeMenus();
            }
            // Shows the copy-details dialog modally on every load where the defaults state is
            // anything other than 1.
            if (GetDefaultsSet() != (pj.DefaultsSet)1) {
                ShowFormDialog(new Dialogs3.CopyDetailsDialog(), this);
            }
            RefreshCaption();
        }

        /// <summary>
        /// Runs ConfirmClose first; only a result of 0 (nothing to save, saved, or changes
        /// declined) resets the application state, creates an undo checkpoint and shows the primary
        /// view. A cancelled prompt leaves the project as it was, but the caption refresh and data
        /// notification still run.
        /// </summary>
        private void OnSaveClicked(object sender, EventArgs e) {
            if ((int)ConfirmClose() == 0) {
                ApplyAppSettings(GetResourceById(10976));
                ResetAppState();
                CreateUndoCheckpoint3(Host.AppSettingsStore.GetViewSettings(), GetResourceById(11026));
                SetAppFlag(false);
                ShowPrimaryView();
            }
            RefreshCaption();
            TrafficSignals.Conflicts.ConflictAnalyzer dataRoot = DataRoot;
            if (dataRoot == null) {
                return;
            }
            // 65535 sets the low sixteen bits of the change flags, so listeners are told that
            // every flag in that range changed.
            dataRoot.UpdateData(this, new App.Events2.FlagEventArgs((App.Events2.FlagEventArgs.ChangeFlags)65535));
        }

        private void OnOpenClicked(object sender, EventArgs e) {
            // FileDialog.FilterIndex is 1-based, so this preselects the first filter in the
            // dialog's list.
            SetDialogFileName(OpenDialog, GetResourceById(11060));
            ((FileDialog)OpenDialog).FilterIndex = 1;
            if (ShowCommonDialog(OpenDialog, this) != DialogResult.OK) {
                return;
            }
            // Any nonzero result from OpenFile, whether a failed load or a cancel returned by
            // ConfirmClose, shows the cannot-open message with the dialog's file name.
            if ((int)OpenFile(((FileDialog)OpenDialog).FileName) != 0) {
                ShowMessageWithButtons(string.Concat((string)GetResourceById(11074), (string)GetDialogFileName(OpenDialog)), GetResourceById(1488), MessageBoxButtons.OK);
                SyncSelectedItems();
                return;
            }
            // Marks the project as loaded, so a later ConfirmClose can save to the existing path
            // without first asking for one.
            Host.AppSettingsStore.SetIsLoaded(true);
            RefreshCaption();
            UpdateViewData(DataRoot, this, new App.Events2.FlagEventArgs((App.Events2.FlagEventArgs.ChangeFlags)65535));
        }

        /// <summary>
        /// Callback from the recent-files list with the entry's index and path. Result 0 updates
        /// that entry and sets the display flag; result 1 updates it through SetViewOption and
        /// reports the failure. Any other result, such as a cancel from ConfirmClose, does nothing.
        /// </summary>
        private void OnRecentFileSelected(int index, string fileName) {
            CheckState2 result = OpenFile(fileName);
            switch (result) {
                case (CheckState2)0:
                    SetViewMode(RecentFilesMenu, index);
                    SetDisplayFlag(true);
                    RefreshCaption();
                    UpdateViewData(DataRoot, this, new App.Events2.FlagEventArgs((App.Events2.FlagEventArgs.ChangeFlags)65535));
                    break;
                case (CheckState2)1:
                    SetViewOption(RecentFilesMenu, index);
                    RefreshCaption();
                    ShowMessageWithButtons(string.Concat((string)GetResourceById(11074), fileName), GetResourceById(1488), MessageBoxButtons.OK);
                    SyncSelectedItems();
                    break;
            }
        }

        /// <summary>
        /// The display flag is set by a successful SaveFile or recent-file open; when set, the
        /// project is written straight to the current label's path, otherwise the user is asked for
        /// a path through SaveAs.
        /// </summary>
        private void OnSaveAsClicked(object sender, EventArgs e) {
            if (GetDisplayFlag()) {
                SaveFile(Host.AppSettingsStore.GetCurrentLabel(), false, false);
                RefreshCaption();
            } else {
                SaveAs(sender, e);
            }
        }

        /// <summary>
        /// Seeds the save dialog with the current record's file name and folder; a blank folder
        /// falls back to the process's current directory.
        /// </summary>
        private void SaveAs(object sender, EventArgs e) {
            string targetPath = (string)GetStateRecord();
            string fileName = (string)GetFileNameOnly(GetStateRecord());
            string directory = (string)GetDirectoryOnly(GetStateRecord());
            ((FileDialog)SaveDialog).FileName = fileName;
            SetInitialDirectory(SaveDialog, IsBlankText(directory) ? GetCurrentDirectory() : directory);
            if (ShowCommonDialog(SaveDialog, this) == DialogResult.OK) {
                // If the chosen name equals the current record, targetPath keeps the record value,
                // so the project is saved back to its existing file.
                if (AreStringsDifferent(targetPath, ((FileDialog)SaveDialog).FileName)) {
                    targetPath = (string)GetDialogFileName(SaveDialog);
                }
                SaveFile(targetPath, false, false);
            }
            // Runs even when the dialog is cancelled, so the caption always reflects the current
            // state.
            RefreshCaption();
        }

        /// <summary>
        /// Writes the project to the path, zipped or, for the developer menu, as plain XML, and
        /// makes that path the project's own. Returns 0 when written and 1 when writing failed.
        /// </summary>
        private CheckState2 SaveFile(string path, bool plainXml, bool indent) {
            // Any exception from either writer is caught here and shown to the user, so callers
            // receive Failed instead of an exception.
            try {
                if (plainXml) {
                    Persistence.ProjectFile.WriteXMLFile(path, DataRoot, this, indent);
                } else {
                    Persistence.ProjectFile.WriteZipXMLFile(path, DataRoot, this, indent);
                }
                // The project path and flags change only after the write succeeded; a failed write
                // leaves the previous path in place.
                ApplyAppSettings(path);
                SetDisplayFlag(true);
                SetAppFlag(false);
                return CheckState2.Success;
            } catch (Exception ex) {
                ShowMessageWithButtons(GetExceptionMessage(ex), GetResourceById(1488), MessageBoxButtons.OK);
                return CheckState2.Failed;
            }
        }

        /// <summary>
        /// Order matters: ConfirmClose runs before anything is reset, so a cancel (2) or failed
        /// save (1) returns unchanged with the current project intact. A missing file returns 1,
        /// also before any reset.
        /// </summary>
        private CheckState2 OpenFile(string strPathAndFilename) {
            try {
                CheckState2 closeResult = ConfirmClose();
                if ((int)closeResult != 0) {
                    return closeResult;
                }
                if (!FileExists(strPathAndFilename)) {
                    return (CheckState2)1;
                }
                // From here on the old project is discarded and the new path is recorded before
                // loading, so a failed load leaves an empty or partly loaded project under the new
                // path.
                ResetAppState();
                ApplyAppSettings(strPathAndFilename);
                ValueTuple<Persistence.ProjectFile.LoadStatus, Persistence.ProjectFile.LoadFailure, Version> loadResult;
                // Zip archives go through ReadZipXML into GetDataRoot4(); plain files go through
                // LoadXMLFile into the settings store's DataRoot.
                if (IsZipArchive(strPathAndFilename)) {
                    loadResult = Persistence.ProjectFile.ReadZipXML(strPathAndFilename, GetDataRoot4(), this);
                } else {
                    loadResult = Persistence.ProjectFile.LoadXMLFile(strPathAndFilename, Host.AppSettingsStore.DataRoot, this);
                }
                // An undo checkpoint named after the file is created only when the load status is
                // 0; other statuses leave the undo history without one.
                if ((int)loadResult.Item1 == 0) {
                    ((UndoCheckpoints.UndoManager)GetWindowLayout()).CreateUndoCheckpoint((string)ConcatTwoStrings(GetResourceById(11120), GetFileNameOnly(strPathAndFilename)));
                    SetAppFlag(false);
                }
                // The failure kind decides the result: kinds 0 and 2 show a message and return 1;
                // kind 1 returns 0 silently; kinds 3 and 4 show an information message but still
                // return 0; any other value returns 1.
                switch (loadResult.Item2) {
                    case (Persistence.ProjectFile.LoadFailure)0:
                        ShowMessageWithButtons(GetResourceById(12908), qe.ResourceStrings.xhw(13114), MessageBoxButtons.OK);
                        SyncSelectedItems();
                        return (CheckState2)1;
                    case (Persistence.ProjectFile.LoadFailure)1:
                        return (CheckState2)0;
                    case (Persistence.ProjectFile.LoadFailure)2:
                        // Formats the file's version (Item3) and the running application's version
                        // into a single warning.
                        ShowMessageWithIcon(string.Concat(string.Format((string)GetResourceById(12474), (object)loadResult.Item3, GetApplicationVersion()), qe.ResourceStrings.xhw(12692)), GetResourceById(12854), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        SyncSelectedItems();
                        return (CheckState2)1;
                    case (Persistence.ProjectFile.LoadFailure)3:
                        ShowMessageWithOwner(this, ConcatThreeStrings(qe.ResourceStrings.xhw(11146), FormatText(GetResourceById(11292), GetApplicationVersion()), GetResourceById(11654)), GetResourceById(12246), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return (CheckState2)0;
                    case (Persistence.ProjectFile.LoadFailure)4:
                        ShowMessageWithOwner(this, ConcatThreeStrings(FormatText(qe.ResourceStrings.xhw(12316), loadResult.Item3), FormatText(qe.ResourceStrings.xhw(11292), GetApplicationVersion()), GetResourceById(11654)), GetResourceById(12246), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return (CheckState2)0;
                    default:
                        return (CheckState2)1;
                }
            } catch (Exception ex) {
                // Only exceptions whose type matches one of five resolved types are shown to the
                // user; every exception, shown or not, is logged with its message and stack trace,
                // and the open reports failure.
                if (ex.GetType() == GetTypeFromHandle(Metadata.ModuleContext.GetRuntimeTypeHandle(16777268))
                    || AreTypesEqual(ex.GetType(), GetTypeFromHandle(Metadata.ModuleContext.GetRuntimeTypeHandle(16777428)))
                    || AreTypesEqual(GetExceptionType(ex), GetTypeFromHandle(Metadata.ModuleContext.GetRuntimeTypeHandle(16777264)))
                    || ex.GetType() == GetTypeFromHandle(ResolveTypeHandle(16777430))
                    || AreTypesEqual(GetExceptionType(ex), GetTypeFromHandle(ResolveTypeHandle(16777429)))) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                SaveProjectRecord(string.Concat((string)GetResourceById(13158), (string)GetExceptionMessage(ex), qe.ResourceStrings.xhw(13226), (string)GetExceptionStackTrace(ex)), GetErrorLog(), App.Logging.Engine.Logger.LogLevel.Error, GetResourceById(10514), qe.ResourceStrings.xhw(13250), 438);
                SyncSelectedItems();
                return (CheckState2)1;
            }
        }

        /// <summary>
        /// Prompts only when the settings store reports unsaved changes. Yes saves, asking for a
        /// path first through SaveAs if no file is loaded; No discards; Cancel returns 2. A save
        /// result of 1 or 2 is passed back so the caller aborts.
        /// </summary>
        private CheckState2 ConfirmClose() {
            if (Host.AppSettingsStore.GetIsDirty()) {
                DialogResult answer = MessageBox.Show((string)GetResourceById(13270), (string)GetResourceById(13342), MessageBoxButtons.YesNoCancel);
                if (answer == DialogResult.Yes) {
                    if (!Host.AppSettingsStore.GetIsLoaded()) {
                        SaveAs(this, EventArgs.Empty);
                    }
                    CheckState2 saveResult = SaveFile((string)GetStateRecord(), false, false);
                    if (saveResult == (CheckState2)1) {
                        return (CheckState2)1;
                    }
                    if (saveResult == (CheckState2)2) {
                        return (CheckState2)2;
                    }
                } else if (answer == DialogResult.Cancel) {
                    return (CheckState2)2;
                }
            }
            // Whatever the answer, a non-blank, rooted current path is registered with the
            // recent-files list before returning 0.
            if (!string.IsNullOrWhiteSpace((string)GetStateRecord()) && IsPathRooted(GetStateRecord())) {
                SetDocumentName(RecentFilesMenu, GetStateRecord());
            }
            SyncSelectedItems();
            return (CheckState2)0;
        }
    }
}
