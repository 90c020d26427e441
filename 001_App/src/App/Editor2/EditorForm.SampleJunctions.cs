/*
 * Menu handlers that rebuild the editor's data, run one builder operation on it and bring the
 * window up to date, plus helpers that close every child form and build the caption and
 * description text. Most handlers keep the same order: ask ConfirmClose and stop on Cancel, reset
 * state (ResetAppState or AppSettingsStore.CreateDataRoot), set the current label, show the
 * primary view, apply one operation to the data root, record an undo checkpoint, clear a flag,
 * adjust the active document, then RefreshCaption and broadcast a FlagEventArgs with
 * ChangeFlags.All. The handlers differ mainly in which operation runs and in small substitutions
 * at some of these steps. The caption reads the label kept in AppSettingsStore, so it is rebuilt
 * only after that label is set.
 */
namespace App.Editor2;

using System.Text;

using App.Events2;
using App.JunctionGeometry;
using App.Startup;

using Host;

using Resources3;

public partial class EditorForm : FormSettings2.SettingsForm {
    /// <summary>
    /// The using declaration disposes the form when this method exits, after ShowFormDialog
    /// returns, so each call creates and releases its own form.
    /// </summary>
    private void RunWithDisposal(object sender, System.EventArgs e) {
        using Jobs2.MainForm form = new Jobs2.MainForm();

        ShowFormDialog(form, this);
    }

    /// <summary>
    /// Forwards straight to ShowSearch; sender and event args are ignored.
    /// </summary>
    private void RefreshAll(object sender, System.EventArgs e) {
        ShowSearch();
    }

    private void SaveData(object sender, System.EventArgs e) {
        // The confirmation runs before anything is reset, so choosing Cancel leaves the current
        // data, label and undo history untouched.
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        // No label is set in this handler, so the caption built later shows whatever label is
        // current after ResetAppState.
        ResetAppState();

        ShowPrimaryView();

        ApplyGdOperation(GetDataRoot4());

        // The checkpoint is taken after the operation has filled the data root, so it holds the
        // built data rather than the empty root.
        CreateUndoCheckpoint3(AppSettingsStore.GetViewSettings(), GetResourceById(17166));

        SetAppFlag(false);

        ApplyJunctionChange(ActiveDocument);

        // RefreshCaption must follow the label step because BuildCaption reads
        // AppSettingsStore.GetCurrentLabel().
        RefreshCaption();
        // The broadcast comes last so receivers see the finished data, label and caption;
        // ChangeFlags.All marks every category as changed.
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void ApplyChanges(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        // Starts from AppSettingsStore.CreateDataRoot instead of ResetAppState, and the operation
        // below works on AppSettingsStore.DataRoot rather than GetDataRoot4().
        AppSettingsStore.CreateDataRoot();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        ApplyGeOperation(AppSettingsStore.DataRoot);

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        SetAppFlag(false);

        ((JunctionGeometryForm)ActiveDocument).FitLayerToWindow();

        // The cast above requires ActiveDocument to be a non-null JunctionGeometryForm at this
        // point: any other type throws InvalidCastException, and null throws
        // NullReferenceException on FitLayerToWindow.
        RefreshCaption();
        // Calls UpdateData on DataRoot itself, where most other handlers pass DataRoot to
        // UpdateViewData.
        DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void CloseAndStore(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        ResetAppState();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        ApplyFtOperation(GetDataRoot4());

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        SetAppFlag(false);

        ApplyJunctionChange(ActiveDocument);

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void ReloadData(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        // Like ApplyChanges, this begins with CreateDataRoot rather than ResetAppState.
        AppSettingsStore.CreateDataRoot();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        ApplyFuOperation(GetDataRoot4());

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        SetAppFlag(false);

        ApplyJunctionChange(ActiveDocument);

        RefreshCaption();
        DataRoot.UpdateData(this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void ValidateInputs(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        ResetAppState();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        ApplyFvOperation(GetDataRoot4());

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        // Clears the dirty state through AppSettingsStore.SetIsDirty where most handlers call
        // SetAppFlag(false), so the newly built data starts out marked as not dirty.
        AppSettingsStore.SetIsDirty(false);

        ApplyJunctionChange(ActiveDocument);

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void ExportData(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        ResetAppState();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        ApplyFwOperation(GetDataRoot4());

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        SetAppFlag(false);

        ApplyJunctionChange(ActiveDocument);

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void ImportData(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        ResetAppState();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        // The operation receives AppSettingsStore.DataRoot directly rather than the value of
        // GetDataRoot4().
        ApplyFxOperation(AppSettingsStore.DataRoot);

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        SetAppFlag(false);

        ((JunctionGeometryForm)ActiveDocument).FitLayerToWindow();

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void ResetView(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        ResetAppState();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        ApplyFyOperation(GetDataRoot4());

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        SetAppFlag(false);

        ((JunctionGeometryForm)ActiveDocument).FitLayerToWindow();

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void DispatchMessage(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        AppSettingsStore.CreateDataRoot();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        // Fully qualified App.Junctions.JunctionBuilder, distinct from the Archive.JunctionBuilder
        // that ArchiveData calls.
        App.Junctions.JunctionBuilder.BuildJunction(GetDataRoot4());

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        SetAppFlag(false);

        ((JunctionGeometryForm)ActiveDocument).FitLayerToWindow();

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void ShowMessage(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        ResetAppState();

        // Sets the label through AppSettingsStore.SetCurrentLabel with the string from
        // ResourceStrings.GetString, bypassing ApplyAppSettings.
        AppSettingsStore.SetCurrentLabel(ResourceStrings.GetString(17198));

        ShowPrimaryView();

        ApplyGaOperation(GetDataRoot4());

        CreateUndoCheckpoint3(AppSettingsStore.GetViewSettings(), GetResourceById(17166));

        SetAppFlag(false);

        ApplyJunctionChange(ActiveDocument);

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void UndoLastChange(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        ResetAppState();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        ApplyGbOperation(GetDataRoot4());

        // Calls CreateUndoCheckpoint on the view settings object itself, casting the resource to
        // string, instead of going through CreateUndoCheckpoint3.
        AppSettingsStore.GetViewSettings().CreateUndoCheckpoint((string)GetResourceById(17166));

        SetAppFlag(false);

        ApplyJunctionChange(ActiveDocument);

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    private void ArchiveData(object sender, System.EventArgs e) {
        if (ConfirmClose() == CheckState2.Cancel) {
            return;
        }

        ResetAppState();

        ApplyAppSettings(GetResourceById(17198));

        ShowPrimaryView();

        Archive.JunctionBuilder.BuildJunction(AppSettingsStore.DataRoot);

        CreateUndoCheckpoint3(GetWindowLayout(), GetResourceById(17166));

        // As in ValidateInputs, the dirty state is cleared through SetIsDirty rather than
        // SetAppFlag.
        AppSettingsStore.SetIsDirty(false);

        ((JunctionGeometryForm)ActiveDocument).FitLayerToWindow();

        RefreshCaption();
        UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
    }

    /// <summary>
    /// Closes each of the thirteen child references that is set, then clears all of them.
    /// MenuService, LayoutService and ProjectService are closed through their own Close method; the
    /// others go through CloseForm.
    /// </summary>
    private void CloseAllForms() {
        if (ActiveDocument != null) {
            CloseForm(ActiveDocument);
        }

        if (IndexService != null) {
            CloseForm(IndexService);
        }

        if (LaneConflictSource != null) {
            CloseForm(LaneConflictSource);
        }

        if (MenuService != null) {
            MenuService.Close();
        }

        if (EditorService != null) {
            CloseForm(EditorService);
        }

        if (PhaseConflictSource != null) {
            CloseForm(PhaseConflictSource);
        }

        if (ToolService != null) {
            CloseForm(ToolService);
        }

        if (StatusService != null) {
            CloseForm(StatusService);
        }

        if (LayoutService != null) {
            LayoutService.Close();
        }

        if (ImportService != null) {
            CloseForm(ImportService);
        }

        if (ExportService != null) {
            CloseForm(ExportService);
        }

        if (SyncService != null) {
            CloseForm(SyncService);
        }

        if (ProjectService != null) {
            ProjectService.Close();
        }

        // Every field is cleared whether or not it was set, so after this method all thirteen
        // references are null and a second call closes nothing.
        ActiveDocument = null;

        IndexService = null;

        LaneConflictSource = null;

        MenuService = null;

        EditorService = null;

        PhaseConflictSource = null;

        ToolService = null;

        StatusService = null;

        LayoutService = null;

        ImportService = null;

        ExportService = null;

        SyncService = null;

        ProjectService = null;
    }

    private void RefreshCaption() {
        // The caption text is rebuilt from scratch on each call, so it always reflects the current
        // label and saved-layout state.
        SetControlText(this, BuildCaption());
    }

    [System.Runtime.CompilerServices.SpecialName]
    private string BuildCaption() {
        // The caption always starts with AppLauncher.BuildStoragePath(). Resource 17226, the label
        // passed through TrimString and GetFileNameOnly, and resource 17236 follow only when a
        // data root exists and the label is non-empty; 17236 also needs HasSavedLayout() to be
        // true. With no data root, the caption is the storage path alone.
        var builder = new StringBuilder();

        AppendToStringBuilder(builder, AppLauncher.BuildStoragePath());

        if (DataRoot != null && !IsStringNullOrEmpty(AppSettingsStore.GetCurrentLabel())) {
            var fileName = (string)GetFileNameOnly(TrimString(AppSettingsStore.GetCurrentLabel()));

            AppendToStringBuilder(builder, GetResourceById(17226));
            AppendToStringBuilder(builder, fileName);

            if (HasSavedLayout()) {
                AppendToStringBuilder(builder, GetResourceById(17236));
            }
        }

        return builder.ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    private string BuildDescription() {
        var record = GetStateRecord();

        if (record != null) {
            TrimTextValue(record);
        }

        var builder = new StringBuilder();

        // The label only selects the branch; the appended text comes from a fresh GetStateRecord
        // call, not from the label.
        if (DataRoot != null && !IsStringNullOrEmpty(AppSettingsStore.GetCurrentLabel())) {
            var text = (string)TrimString(GetStateRecord());

            AppendToStringBuilder(builder, text);

            if (HasSavedLayout()) {
                // Resource 17236 is the same suffix BuildCaption adds, so the caption and the
                // description both carry it when HasSavedLayout() is true.
                AppendToStringBuilder(builder, GetResourceById(17236));
            }
        } else {
            // With no data root or an empty label, the description is resource 17242 alone.
            AppendToStringBuilder(builder, GetResourceById(17242));
        }

        return builder.ToString();
    }
}
