/*
 * Handles the editor window's menu and button commands. Most of them call one helper, open a modal
 * dialog, or change the active junction geometry view, then push change flags to the data root
 * through UpdateData or UpdateViewData so the views refresh. A background layout image can be set
 * in three ways: from a file picked in openFileDialog, from a bitmap on the clipboard, or by
 * hiding the window, running an external process for a chosen screen and importing from the
 * clipboard once that process exits. Each way first asks for OK/Cancel when an existing image has
 * content. It then applies the bitmap, turns on the calibration line, fits the layer when a
 * document is active and records an undo checkpoint. Checkpoint stepping and background selection
 * both work on state reached through DataRoot and the window layout.
 */
namespace App.Editor2
{
    using System;
    using System.Drawing;
    using System.Diagnostics;
    using System.Windows.Forms;
    
    public partial class EditorForm : FormSettings2.SettingsForm
    {
        
        /// <summary>
        /// Resets the editor to an empty state. It clears the root's selection only when a data
        /// root exists, then closes open forms, disposes the current view, sets the stored label to
        /// an empty string, resets defaults and flags, clears the app flag and refreshes the
        /// caption last.
        /// </summary>
        private void SyncSelectedItems()
        {
            TrafficSignals.Conflicts.ConflictAnalyzer root = this.DataRoot;
            if ((root != null))
            {
                this.ClearContent(root.SelectedItems);
            }
            this.CloseAllForms();
            this.DisposeView(this.GetCurrentState());
            Host.AppSettingsStore.SetCurrentLabel("");
            this.ResetAppDefaults();
            this.ResetAppFlags();
            this.SetAppFlag(false);
            this.RefreshCaption();
        }
        
        /// <summary>
        /// Shows the print layout form for the current data root; the using block disposes the form
        /// once ShowFormDialog returns.
        /// </summary>
        private void RunEditTransaction(object sender, System.EventArgs e)
        {
            using (PrintLayout.PrintLayoutForm form = new PrintLayout.PrintLayoutForm(this.DataRoot))
            {
                this.ShowFormDialog(form, this);
            }
        }
        
        private void OnZoomChanged(object sender, System.EventArgs e)
        {
            this.ShowHelp();
        }
        
        private void OnViewChanged(object sender, System.EventArgs e)
        {
            this.ShowHelp();
        }
        
        private void OnDataUpdated(object sender, System.EventArgs e)
        {
            // The root refresh runs only after the dialog call returns and uses every change flag.
            // When there is no data root, only the dialog is shown.
            this.ShowFormDialog(new aw.DataUpdateArgs(Host.AppSettingsStore.GetJunctionSettings()), this);
            TrafficSignals.Conflicts.ConflictAnalyzer root = this.DataRoot;
            if ((root != null))
            {
                root.UpdateData(this, new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetAllFlags()));
            }
        }
        
        private void OnAutoSaveTick(object sender, System.EventArgs e)
        {
            this.ShowFormDialog(new OptionsEditor.OptionsForm(Host.AppSettingsStore.GetProgramSettings()), this);
            // Reapplies the autosave interval after the options dialog, multiplied by 1000, so a
            // stored value of 60 becomes 60000.
            this.SetTimerInterval(this.AutoSaveTimer, (this.GetAutosaveInterval(this.GetDefaultDataRoot()) * 1000));
        }
        
        private void OnDataLoaded(object sender, System.EventArgs e)
        {
            // The current layout is cast to JunctionDrawSettings for the editor. A different
            // runtime type throws InvalidCastException before any dialog opens.
            this.ShowFormDialog(new SettingsEditor.SettingsForm(((Junction.Drawing.JunctionDrawSettings)(this.GetCurrentLayout()))), this);
            TrafficSignals.Conflicts.ConflictAnalyzer root = this.DataRoot;
            if ((root != null))
            {
                root.UpdateData(this, new App.Events2.FlagEventArgs(this.CreateStoredSetting()));
            }
        }
        
        private void OnRefreshOverlay(object sender, System.EventArgs e)
        {
            this.ConfirmClose();
        }
        
        private void OnCloseRequested(object sender, System.EventArgs e)
        {
            this.CloseForm(this);
        }
        
        private void OnStepBackRequested(object sender, System.EventArgs e)
        {
            // Steps back one checkpoint only when more than one exists. For example, a count of 3
            // undoes to checkpoint 2, while a count of 1 does nothing. Highlights are cleared
            // before the view refresh so none remain from the undone state.
            int count = this.GetCheckpointCount(this.GetWindowLayout());
            if ((count > 1))
            {
                this.UndoToCheckpoint2(Host.AppSettingsStore.GetViewSettings(), (count - 1));
                this.ClearHighlights();
                this.UpdateViewData(this.DataRoot, this, new App.Events2.FlagEventArgs(this.CreateStoredSetting()));
            }
        }
        
        private void OnRevertRequested(object sender, System.EventArgs e)
        {
            int count = this.GetCheckpointCount(this.GetWindowLayout());
            // Moves forward only while the checkpoint count is below the current checkpoint. For
            // example, count 2 and current 4 undo to checkpoint 3. When they are equal, nothing
            // changes.
            if ((count < this.GetCurrentCheckpoint(this.GetWindowLayout())))
            {
                ((UndoCheckpoints.UndoManager)(this.GetWindowLayout())).UndoToCheckpoint((count + 1));
                this.ClearHighlights();
                this.DataRoot.UpdateData(this, new App.Events2.FlagEventArgs(this.CreateStoredSetting()));
            }
        }
        
        private void OnLayerSelectionChanged(object sender, System.EventArgs e)
        {
            this.DetachDocumentManager();
        }
        
        private void OnSelectionCommitted(object sender, System.EventArgs e)
        {
            this.DetachDocumentManager();
        }
        
        private void OnEditStarted(object sender, System.EventArgs e)
        {
            this.ShowPrimaryView();
        }
        
        private void OnEditFinished(object sender, System.EventArgs e)
        {
            this.ShowPrimaryView();
        }
        
        private void OnHighlightRequested(object sender, System.EventArgs e)
        {
            // Every view command below casts ActiveDocument to JunctionGeometryForm. The null
            // check skips the call when no document is open, but a form of another type would
            // throw on the cast.
            if ((this.ActiveDocument != null))
            {
                ((App.JunctionGeometry.JunctionGeometryForm)(this.ActiveDocument)).ZoomIn();
            }
        }
        
        private void OnHighlightCleared(object sender, System.EventArgs e)
        {
            if ((this.ActiveDocument != null))
            {
                ((App.JunctionGeometry.JunctionGeometryForm)(this.ActiveDocument)).ZoomOut();
            }
        }
        
        private void OnPreviewRequested(object sender, System.EventArgs e)
        {
            if ((this.ActiveDocument != null))
            {
                ((App.JunctionGeometry.JunctionGeometryForm)(this.ActiveDocument)).FitLayerToScreen();
            }
        }
        
        private void OnOverlayToggled(object sender, System.EventArgs e)
        {
            if ((this.ActiveDocument != null))
            {
                ((App.JunctionGeometry.JunctionGeometryForm)(this.ActiveDocument)).FitLayerToWindow();
            }
        }
        
        private void OnShowPreview(object sender, System.EventArgs e)
        {
            // The layout settings of the data root are cast to ProjectSettings for the edit form.
            // The view refresh runs after the dialog call returns.
            this.ShowFormDialog(new ProjectEditing.ProjectEditForm(((ProjectInfo.ProjectSettings)(this.GetLayoutSettings(this.DataRoot)))), this);
            this.UpdateViewData(this.DataRoot, this, new App.Events2.FlagEventArgs(this.CreateStoredSetting()));
        }
        
        private void OnShowSettingsDialog(object sender, System.EventArgs e)
        {
            // Opens the property dialog modally on the junction settings cast to
            // IntergreenSettings, then refreshes the view with every change flag so all dependent
            // views redraw.
            App.Settings2.PropertyDialog dialog = new App.Settings2.PropertyDialog(((Traffic.Settings2.IntergreenSettings)(this.GetJunctionSettings(this.DataRoot))));
            dialog.ShowDialog(this);
            this.UpdateViewData(this.DataRoot, this, new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.GetAllFlags()));
        }
        
        private void OnLoadBackgroundClicked(object sender, System.EventArgs e)
        {
            this.LoadBackgroundImage();
        }
        
        private void OnCalibrateClicked(object sender, System.EventArgs e)
        {
            this.CalibrateBackgroundImage();
        }
        
        private void OnBrowseClicked(object sender, System.EventArgs e)
        {
            this.ShowBackgroundPicker();
        }
        
        private void OnRemoveBackgroundClicked(object sender, System.EventArgs e)
        {
            // Asks for confirmation only when a background image exists and has content; Cancel
            // returns before anything changes. Without an image, the removal steps run at once.
            // They end with UpdateData carrying flag eight, the default setting and Layout.
            object image = this.GetJunctionOptions(this.DataRoot);
            bool hasContent = ((image != null) && ((App.Drawing2.ImageElement)(image)).HasContent());
            if (hasContent)
            {
                if ((System.Windows.Forms.MessageBox.Show(((string)(this.GetResourceById(13370))), ((string)(this.GetResourceById(1488))), System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK))
                {
                    return;
                }
            }
            this.ShowPrimaryView();
            this.RefreshJunction(this.DataRoot);
            this.ResetAppFlags();
            this.DataRoot.UpdateData(this, new App.Events2.FlagEventArgs((App.Events2.FlagEventArgs.GetFlagEight()
                            | (this.CreateDefaultSetting() | App.Events2.FlagEventArgs.ChangeFlags.Layout))));
        }
        
        private void OnBackgroundHidden(object sender, System.EventArgs e)
        {
            this.ShowPreview();
        }
        
        private void OnCalibrationLineChanged(object sender, System.EventArgs e)
        {
            // Does nothing without an active document. The calibration line is shown only when a
            // data root exists and its diagram passes validation, and the snap menu item's checked
            // state is passed along.
            if ((this.ActiveDocument == null))
            {
                return;
            }
            TrafficSignals.Conflicts.ConflictAnalyzer root = this.DataRoot;
            bool valid = ((root != null) && this.IsValidationPassed(root.GetDiagram()));
            if (valid)
            {
                ((App.JunctionGeometry.JunctionGeometryForm)(this.ActiveDocument)).ShowBackgroundLayoutImageCalibrationLine(this.IsMenuItemChecked(this.EnableSnapItem));
                this.UpdateViewData(this.DataRoot, this, new App.Events2.FlagEventArgs((App.Events2.FlagEventArgs.GetFlagOne() | App.Events2.FlagEventArgs.ChangeFlags.View)));
            }
        }
        
        private void OnLayerVisibilityChanged(object sender, System.EventArgs e)
        {
            // Returns early when there is no data root, or when the overlay item's checked state
            // already equals the stored background-selection setting, so repeated events cause no
            // work.
            if ((this.DataRoot == null))
            {
                return;
            }
            bool allow = this.IsMenuItemChecked(this.ShowOverlayItem);
            if ((allow == this.GetAllowBackgroundSelection(this.DataRoot)))
            {
                return;
            }
            this.SetAllowBackgroundSelection(this.DataRoot, allow);
            bool hasContent = false;
            // Content is checked only when selection is being allowed. Otherwise hasContent stays
            // false and the else branch runs.
            if (allow)
            {
                object image = this.GetJunctionOptions(this.DataRoot);
                hasContent = ((image != null) && ((App.Drawing2.ImageElement)(image)).HasContent());
            }
            if (hasContent)
            {
                // With an image present, the current selection is cleared and replaced by the
                // image element's children. In every other case, including allowing selection with
                // an empty image, entries of type SelectionTool are removed from the selection
                // set.
                this.ClearContent(this.DataRoot.SelectedItems);
                ((Selection.SelectionSet)(this.GetSelectedItems(this.DataRoot))).AddItem(((App.Drawing2.ImageElement)(this.GetJunctionOptions(this.DataRoot))).GetChildren());
            }
            else
            {
                ((Selection.SelectionSet)(this.GetSelectedItems(this.DataRoot))).RemoveOfType<App.Editor.SelectionTools.SelectionTool>();
            }
            // The refresh carries the selection setting plus View, so selection-dependent views
            // redraw after either branch.
            this.UpdateViewData(this.DataRoot, this, new App.Events2.FlagEventArgs((this.CreateSelectionSetting() | App.Events2.FlagEventArgs.ChangeFlags.View)));
        }
        
        public void LoadBackgroundImage()
        {
            this.LoadNewBackgroundLayoutImage();
        }
        
        public void CalibrateBackgroundImage()
        {
            this.ApplyBackgroundLayout();
        }
        
        public void ShowBackgroundPicker()
        {
            // The external viewer is started only when the screen picker closes with OK, using the
            // picked screen's CurrentIndex.
            ScreenPicker.ScreenSelectionForm picker = new ScreenPicker.ScreenSelectionForm();
            if ((picker.ShowDialog(this) == System.Windows.Forms.DialogResult.OK))
            {
                this.LaunchExternalViewer(picker.CurrentIndex);
            }
        }
        
        /// <summary>
        /// Loads a background image from a file. Declining the overwrite prompt returns before the
        /// final refresh. Cancelling the file dialog skips loading but still reaches the refresh
        /// below.
        /// </summary>
        private void LoadNewBackgroundLayoutImage()
        {
            object image = this.GetJunctionOptions(this.DataRoot);
            bool hasContent = ((image != null) && ((App.Drawing2.ImageElement)(image)).HasContent());
            if (hasContent)
            {
                if ((this.ShowMessageWithButtons(this.GetResourceById(13568), this.GetResourceById(1488), System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK))
                {
                    return;
                }
            }
            if ((this.ShowCommonDialog(this.openFileDialog, this) == System.Windows.Forms.DialogResult.OK))
            {
                try
                {
                    // The app flag is set before loading and ResetAppFlags runs only after a
                    // successful load. If the Bitmap constructor or any later step throws, the
                    // flags are left as set.
                    this.SetAppFlag(true);
                    this.ShowPrimaryView();
                    // The Bitmap constructor reads the file at the chosen path and throws for a
                    // missing or unreadable file, which the catch below handles.
                    System.Drawing.Bitmap img = new System.Drawing.Bitmap(((System.Windows.Forms.FileDialog)(this.openFileDialog)).FileName);
                    this.ApplyBackgroundBitmap(this.DataRoot, img);
                    this.ShowMessageWithButtons(this.GetResourceById(13880), this.GetResourceById(1488), System.Windows.Forms.MessageBoxButtons.OK);
                    this.SetShowCalibrationLine(this.GetCurrentLayout(), true);
                    this.ResetAppFlags();
                    if ((this.ActiveDocument != null))
                    {
                        ((App.JunctionGeometry.JunctionGeometryForm)(this.ActiveDocument)).FitLayerToWindow();
                    }
                    // The checkpoint label joins a resource string with the file name taken from
                    // the dialog, so the undo history names the loaded file.
                    this.CreateUndoCheckpoint3(Host.AppSettingsStore.GetViewSettings(), this.ConcatTwoStrings(this.GetResourceById(14116), this.GetSafeFileName(this.openFileDialog)));
                }
                catch (System.Exception ex)
                {
                    // A failed load is logged at error level with its exception message, then
                    // reported to the user. No checkpoint is recorded for it.
                    App.Logging.Engine.Logger.Log(this.ConcatTwoStrings(this.GetResourceById(14204), ex.Message), this.GetErrorLog(), App.Logging.Engine.Logger.LogLevel.Error, ((string)(this.GetResourceById(10514))), ((string)(this.GetResourceById(14258))), 737);
                    this.ShowMessageWithButtons(this.ConcatThreeStrings(this.GetResourceById(14318), this.GetNewLine(), this.GetResourceById(14630)), this.GetResourceById(1488), System.Windows.Forms.MessageBoxButtons.OK);
                }
            }
            // Runs after every load attempt that got past the prompt, whether it succeeded, failed
            // or the dialog was cancelled.
            this.UpdateViewData(this.DataRoot, this, new App.Events2.FlagEventArgs((App.Events2.FlagEventArgs.GetFlagEight()
                            | (this.CreateSelectionSetting() | App.Events2.FlagEventArgs.ChangeFlags.View))));
        }
        
        /// <summary>
        /// Sets the background from the clipboard. It asks for confirmation first when an image
        /// with content exists.
        /// </summary>
        private void ApplyBackgroundLayout()
        {
            object image = this.GetJunctionOptions(this.DataRoot);
            bool hasContent = ((image != null) && ((App.Drawing2.ImageElement)(image)).HasContent());
            if (hasContent)
            {
                if ((this.ShowMessageWithButtons(this.GetResourceById(13568), this.GetResourceById(1488), System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK))
                {
                    return;
                }
            }
            object data = this.GetClipboardData();
            object content = null;
            if ((data != null))
            {
                // Reads clipboard data in DataFormats.Bitmap. The "as" cast below yields null when
                // the data is missing or is not a Bitmap.
                content = this.GetDataFromObject(data, System.Windows.Forms.DataFormats.Bitmap);
            }
            System.Drawing.Bitmap img = content as System.Drawing.Bitmap;
            if ((img == null))
            {
                // With no bitmap, a warning is shown and the method returns before the app flag,
                // view or undo history change.
                System.Windows.Forms.MessageBox.Show(((string)(this.GetResourceById(14882))), ((string)(this.GetResourceById(14946))), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            this.SetAppFlag(true);
            this.ShowPrimaryView();
            this.ApplyBackgroundBitmap(this.DataRoot, img);
            this.ShowMessageWithButtons(this.GetResourceById(13880), this.GetResourceById(1488), System.Windows.Forms.MessageBoxButtons.OK);
            this.SetShowCalibrationLine(this.GetCurrentLayout(), true);
            // Creates new view settings before the layer is fitted and the checkpoint is recorded
            // against the window layout.
            Host.AppSettingsStore.CreateViewSettings();
            if ((this.ActiveDocument != null))
            {
                ((App.JunctionGeometry.JunctionGeometryForm)(this.ActiveDocument)).FitLayerToWindow();
            }
            this.CreateUndoCheckpoint3(this.GetWindowLayout(), this.GetResourceById(14996));
            // The refresh combines the data setting, the selection setting and View, because both
            // the image data and the selection may have changed.
            this.UpdateViewData(this.DataRoot, this, new App.Events2.FlagEventArgs((this.CreateDataSetting()
                            | (this.CreateSelectionSetting() | App.Events2.FlagEventArgs.ChangeFlags.View))));
        }
        
        private void LaunchExternalViewer(int index)
        {
            // Checks the data root's diagram rather than the junction options used elsewhere. When
            // it has content, Cancel on the prompt returns before the window is hidden.
            App.Drawing2.ImageElement diagram = this.DataRoot.GetDiagram();
            bool hasContent = ((diagram != null) && diagram.HasContent());
            if (hasContent)
            {
                string message = ((string)(this.GetResourceById(13568)));
                if ((this.ShowMessageWithOwnerButtons(this, message, this.GetResourceById(1488), System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK))
                {
                    return;
                }
            }
            // The editor window is hidden while the external process runs and made visible again
            // on every path out of this block.
            this.SetVisible(this, false);
            using (System.Diagnostics.Process process = new System.Diagnostics.Process())
            {
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(((string)(this.GetResourceById(15096))));
                // UseShellExecute is false so that the environment entry added on the next line is
                // passed to the child process.
                startInfo.UseShellExecute = false;
                startInfo.Environment.Add(((string)(this.GetResourceById(4704))), ((string)(this.GetResourceById(15142))));
                // The arguments are formatted from a resource pattern and the chosen screen index.
                this.SetProcessArguments(startInfo, this.FormatText(this.GetResourceById(15170), index));
                this.SetProcessStartInfo(process, startInfo);
                this.SetProcessSynchronizer(process, this);
                try
                {
                    // If the process fails to start, the window is shown again before the
                    // exception is rethrown, so it is never left hidden.
                    this.StartProcess(process);
                }
                catch
                {
                    this.SetVisible(this, true);
                    throw;
                }
                // Blocks the calling thread until the process exits. Only then does ShowAndReport
                // import the clipboard result.
                this.WaitForProcessExit(process);
                this.ShowAndReport();
                this.SetVisible(this, true);
            }
        }
        
        private void OnEnableCalibrationLine(object sender, System.EventArgs e)
        {
            // Shows the window and imports from the clipboard. Only when the resulting image has
            // content does it show the result message and set
            // ShowBackgroundLayoutImageCalibrationLine directly on the graphical settings.
            this.SetVisible(this, true);
            this.ImportBitmapFromClipboard();
            object image = this.GetJunctionOptions(this.DataRoot);
            bool hasContent = ((image != null) && ((App.Drawing2.ImageElement)(image)).HasContent());
            if (hasContent)
            {
                string message = ((string)(this.ConcatFourStrings(this.GetResourceById(13880), this.GetNewLine(), this.GetNewLine(), this.GetResourceById(15180))));
                this.ShowMessageWithOwnerButtons(this, message, this.GetResourceById(1488), System.Windows.Forms.MessageBoxButtons.OK);
                Host.AppSettingsStore.GetGraphicalSettings().ShowBackgroundLayoutImageCalibrationLine = true;
            }
        }
        
        /// <summary>
        /// Runs after the external process exits. It imports from the clipboard and continues only
        /// when the resulting image has content. In that case it reports, turns on the calibration
        /// line, resets flags, fits the layer when a document is active and records an undo
        /// checkpoint.
        /// </summary>
        private void ShowAndReport()
        {
            this.Visible = true;
            this.ImportBitmapFromClipboard();
            object image = this.GetJunctionOptions(this.DataRoot);
            bool hasContent = ((image != null) && ((App.Drawing2.ImageElement)(image)).HasContent());
            if (hasContent)
            {
                string message = string.Concat(((string)(this.GetResourceById(13880))), ((string)(this.GetNewLine())), ((string)(this.GetNewLine())), ((string)(this.GetResourceById(15180))));
                System.Windows.Forms.MessageBox.Show(this, message, ((string)(this.GetResourceById(1488))), System.Windows.Forms.MessageBoxButtons.OK);
                this.SetShowCalibrationLine(this.GetCurrentLayout(), true);
                this.ResetAppFlags();
                if ((this.ActiveDocument != null))
                {
                    ((App.JunctionGeometry.JunctionGeometryForm)(this.ActiveDocument)).FitLayerToWindow();
                }
                // The checkpoint is created only in this content branch, so an empty import leaves
                // the undo history unchanged.
                this.CreateUndoCheckpoint3(this.GetWindowLayout(), this.GetResourceById(15598));
            }
        }
    }
}
