/*
 * Keeps an autosave copy of the edited document, offers to recover it at startup and handles the
 * main form's keyboard, drag-and-drop, load, DPI and closing events. The autosave routine moves
 * the previous autosave file to a second path, writes the new file, then keeps it or restores the
 * old one, depending on whether CanOpen accepts the result. Form load runs licensing and registry
 * checks before choosing between a recovered autosave, the last opened file and a fresh project. A
 * set of small handlers clears service fields to null, so DetachDocumentManager can tell when its
 * child window is gone and build a new one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using App.Events;
using App.JunctionGeometry;
using App.Logging.Core;
using App.Logging.Engine;
using App.Startup;
using Configuration;
using FileScan;
using FormSettings2;
using Host;
using Licensing;
using Persistence;
using RegistrySupport;
using Resources3;
using TrafficSignals.Conflicts;
using UndoCheckpoints;

namespace App.Editor2
{
	public partial class EditorForm : SettingsForm
	{
		/// <summary>
		/// Writes the autosave file and logs how long it has been since the last one. For example,
		/// if LastSavedAt is 90 seconds before GetNow, the first log message is formatted with 90.
		/// LastSavedAt is reset at the end even when the write throws, so failed attempts are
		/// counted as saves.
		/// </summary>
		private void ProcessSavingAutoSaveFile()
		{
			LogDispatch? dispatch = Logger.CreateDispatch(this.GetDefaultPath(), Logger.LogLevel.Information);
			if (dispatch.HasValue)
			{
				object message = this.GetResourceById(19610);
				TimeSpan sinceLastSave = this.GetTimeDifference(this.GetNow(), this.LastSavedAt);
				dispatch.Value.Write((string)this.FormatText(message, sinceLastSave.TotalSeconds), (string)this.GetResourceById(10514), ResourceStrings.GetString(19718), 1804);
			}
			Stopwatch stopwatch = (Stopwatch)this.StartNewStopwatch();
			try
			{
				// Clears any stale file at the suffix path so the following File.Move does not
				// fail because its target already exists.
				if (this.IsExecutionAllowed(this.BuildPathKey()) && File.Exists(this.BuildSuffixKey()))
				{
					File.Delete(this.BuildSuffixKey());
				}
				// The current autosave file is kept at the suffix path as a fallback until the new
				// write has been checked.
				if (this.IsExecutionAllowed(this.BuildPathKey()))
				{
					File.Move(this.BuildPathKey(), this.BuildSuffixKey());
				}
				if (this.FileExists(this.BuildPathKey()))
				{
					this.DeleteFile(this.BuildPathKey());
				}
				// GetDataRoot4 is cast to ConflictAnalyzer, so WriteDocument fails with an
				// exception if the root is of another type, and the catch block handles it.
				this.WriteDocument(this.BuildPathKey(), (ConflictAnalyzer)this.GetDataRoot4());
				// CanOpen acts as the check of the freshly written file: only when it passes is
				// the fallback copy discarded.
				if (this.CanOpen(this.BuildPathKey()))
				{
					if (File.Exists(this.BuildSuffixKey()))
					{
						this.DeleteFile(this.BuildSuffixKey());
					}
					this.SaveProjectRecord(string.Concat((string)this.GetResourceById(19772), this.BuildSuffixKey(), (string)this.GetResourceById(10780)), this.GetPathLocator(), Logger.LogLevel.Information, this.GetResourceById(10514), this.GetResourceById(19718), 1820);
				}
				else
				{
					// The new file did not pass, so the partial output is removed and the previous
					// autosave is moved back into place, leaving the earlier state recoverable.
					if (File.Exists(this.BuildPathKey()))
					{
						this.DeleteFile(this.BuildPathKey());
					}
					if (this.IsExecutionAllowed(this.BuildSuffixKey()))
					{
						File.Move(this.BuildSuffixKey(), this.BuildPathKey());
					}
					this.SaveProjectRecord(this.ConcatThreeStrings(this.GetResourceById(19888), this.BuildSuffixKey(), this.GetResourceById(10780)), this.GetPathLocator(), Logger.LogLevel.Information, ResourceStrings.GetString(10514), this.GetResourceById(19718), 1827);
				}
			}
			catch (Exception ex)
			{
				this.SaveProjectRecord(this.ConcatStringArray(new string[]
				{
					ResourceStrings.GetString(20060),
					(string)this.GetExceptionMessage(ex),
					(string)this.GetResourceById(20134),
					ex.Source,
					(string)this.GetResourceById(20168)
				}), this.GetPathLocator(), Logger.LogLevel.Error, ResourceStrings.GetString(10514), ResourceStrings.GetString(19718), 1833);
				// The message includes the autosave directory from program settings, then autosave
				// is switched off and saved, so the failure is not repeated on every later timer
				// tick.
				this.ShowMessageWithButtons(this.ConcatStringArray(new string[]
				{
					(string)this.GetResourceById(20174),
					(string)this.GetAutosaveDirectory(AppSettingsStore.GetProgramSettings()),
					(string)this.GetResourceById(20284),
					(string)this.GetNewLine(),
					(string)this.GetResourceById(20292),
					(string)this.GetNewLine(),
					(string)this.GetResourceById(20496),
					(string)this.GetNewLine(),
					(string)this.GetNewLine(),
					ResourceStrings.GetString(20742)
				}), this.GetResourceById(1488), MessageBoxButtons.OK);
				((AppSettings)this.GetDefaultDataRoot()).AutosaveEnabled = false;
				this.SaveProgramSettings();
			}
			this.StopStopwatch(stopwatch);
			dispatch = Logger.CreateDispatch(this.GetDefaultPath(), Logger.LogLevel.Information);
			if (dispatch.HasValue)
			{
				object message = this.GetResourceById(20884);
				TimeSpan timeSpan = this.GetStopwatchElapsed(stopwatch);
				dispatch.Value.Write((string)this.FormatText(message, timeSpan.TotalMilliseconds), (string)this.GetResourceById(10514), (string)this.GetResourceById(19718), 1845);
			}
			this.LastSavedAt = this.GetNow();
		}

		/// <summary>
		/// Creates the target directory when it is missing, since the zip writer is given a full
		/// path and the folder may not exist yet.
		/// </summary>
		private void WriteDocument(string path, ConflictAnalyzer analyzer)
		{
			string directory = (string)this.GetDirectoryOnly(path);
			if (!this.DirectoryExists(directory))
			{
				this.CreateDirectory(directory);
			}
			ProjectFile.WriteZipXMLFile(path, analyzer, this, false);
		}

		/// <summary>
		/// Returns true only when the user accepts and the file opens. If the user declines, the
		/// autosave file is deleted, so the prompt does not return next time. If opening fails, the
		/// file is left on disk and an error is shown.
		/// </summary>
		private bool PromptRecoverAutosave()
		{
			string path = FileFinder.ReadDirectoryFile(((AppSettings)this.GetDefaultDataRoot()).AutosaveDirectory);
			if (path == null)
			{
				return false;
			}
			if (this.ShowMessageWithIcon(this.GetResourceById(20940), this.GetResourceById(1488), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				if (this.FileExists(path))
				{
					this.DeleteFile(path);
				}
				return false;
			}
			if (this.OpenFile(path) == CheckState2.Failed)
			{
				this.ShowMessageWithButtons(string.Concat((string)this.GetResourceById(11074), path), this.GetResourceById(1488), MessageBoxButtons.OK);
				return false;
			}
			if (this.FileExists(path))
			{
				this.DeleteFile(path);
			}
			// After recovery the project is marked dirty and the display flag cleared, so the
			// recovered content counts as unsaved and has to be saved explicitly.
			this.ApplyAppSettings(ResourceStrings.GetString(21072));
			this.SetDisplayFlag(false);
			AppSettingsStore.SetIsDirty(true);
			return true;
		}

		public void HandleNewRequest(object sender, EventArgs e)
		{
			this.RefreshCaption();
		}

		/// <summary>
		/// Shift raises ContentChanged(true) on its own. Every other shortcut requires Ctrl, and
		/// any Ctrl press raises SelectionChanged(true) before the key is examined, even when no
		/// case below matches.
		/// </summary>
		private void HandleKeyDown(object sender, KeyEventArgs e)
		{
			if (this.IsShiftPressed(e))
			{
				this.ContentChanged?.Invoke(this, new global::Events.FlagEventArgs(true));
			}
			if (!this.IsControlPressed(e))
			{
				return;
			}
			this.SelectionChanged?.Invoke(this, new StateEventArgs(true));
			switch (this.GetKeyCode(e))
			{
			// The fit and zoom cases cast ActiveDocument to JunctionGeometryForm, so they assume
			// the active child is a geometry view whenever one is present.
			case Keys.F:
				if (this.ActiveDocument != null)
				{
					((JunctionGeometryForm)this.ActiveDocument).FitLayerToWindow();
				}
				break;
			case Keys.G:
				if (this.ActiveDocument != null)
				{
					((JunctionGeometryForm)this.ActiveDocument).FitLayerToScreen();
				}
				break;
			case Keys.H:
				this.DetachDocumentManager();
				break;
			case Keys.Y:
				this.OnRevertRequested(this, EventArgs.Empty);
				break;
			case Keys.Z:
				this.OnStepBackRequested(this, EventArgs.Empty);
				break;
			case Keys.Add:
			case Keys.Oemplus:
				if (this.ActiveDocument != null)
				{
					((JunctionGeometryForm)this.ActiveDocument).ZoomIn();
				}
				break;
			case Keys.Subtract:
			// Unlike the other view cases, this one passes ActiveDocument without a null check and
			// leaves null handling to ApplyJunctionReset.
			case Keys.OemMinus:
				this.ApplyJunctionReset(this.ActiveDocument);
				break;
			}
		}

		/// <summary>
		/// Raises the false counterparts of the events from HandleKeyDown, but only when Shift or
		/// Ctrl itself is released, so listeners see a matching on/off pair.
		/// </summary>
		private void HandleKeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.ShiftKey && !this.IsShiftPressed(e))
			{
				this.ContentChanged?.Invoke(this, new global::Events.FlagEventArgs(false));
			}
			if (this.GetKeyData(e) == Keys.ControlKey && !e.Control)
			{
				this.SelectionChanged?.Invoke(this, new StateEventArgs(false));
			}
		}

		/// <summary>
		/// Only the first dropped file is opened, and any others are ignored. Results other than
		/// Success or Failed change nothing. Exceptions are only written to the trace output, so a
		/// bad drop never shows an error dialog.
		/// </summary>
		private void HandleFileDrop(object sender, DragEventArgs e)
		{
			try
			{
				Array files = (Array)this.GetDataFromObject(this.GetDragData(e), DataFormats.FileDrop);
				if (files == null)
				{
					return;
				}
				string path = this.GetArrayValue(files, 0).ToString();
				if (this.GetStringLength(path) > 0)
				{
					CheckState2 result = this.OpenFile(path);
					if (result == CheckState2.Success)
					{
						this.SetDisplayFlag(true);
						this.RefreshCaption();
						this.UpdateViewData(this.DataRoot, this, new App.Events2.FlagEventArgs(App.Events2.FlagEventArgs.ChangeFlags.All));
					}
					else if (result == CheckState2.Failed)
					{
						this.ShowMessageWithButtons(string.Concat((string)this.GetResourceById(11074), path), ResourceStrings.GetString(1488), MessageBoxButtons.OK);
						this.SyncSelectedItems();
					}
				}
				this.Activate();
			}
			catch (Exception ex)
			{
				this.WriteTraceLine(this.ConcatTwoStrings(this.GetResourceById(21092), this.GetExceptionMessage(ex)));
			}
		}

		/// <summary>
		/// The Copy effect is offered only for file-list data, so drags of other data are refused
		/// before HandleFileDrop can run.
		/// </summary>
		private void HandleDragEnter(object sender, DragEventArgs e)
		{
			this.SetDragEffect(e, ((IDataObject)this.GetDragData(e)).GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None);
		}

		/// <summary>
		/// Startup order matters: licensing and the registry-migration check run before any
		/// document is loaded. Autosave recovery is tried first, and the last opened file is used
		/// only when recovery did not happen.
		/// </summary>
		private void HandleFormLoad(object sender, EventArgs e)
		{
			this.ShowAhiDialog(AppLauncher.GetAppInfo(), this);
			bool activated;
			((LicenseManager)this.GetAppCommandLine()).ShowOnlineActivation(this, out activated);
			this.ReloadAppInfo();
			if (!RegistryHelper.HavePreviousVersionRegistrySettingsBeenMigratedToThisVersion(this.GetResourceById(3416)))
			{
				this.PromptForReset();
			}
			bool recovered = false;
			if (this.IsAutosaveEnabled(this.GetDefaultDataRoot()))
			{
				recovered = this.PromptRecoverAutosave();
			}
			if (!recovered)
			{
				object lastFile = this.GetStateRecord();
				// A null or empty last-file record counts as length 0 and leads to the
				// fresh-project branch below.
				int length = (lastFile != null) ? this.GetTextLengthValue(lastFile) : 0;
				if (length > 0)
				{
					if (this.OpenFile((string)this.GetStateRecord()) != CheckState2.Success)
					{
						MessageBox.Show((string)this.ConcatThreeStrings(this.GetResourceById(21152), this.GetStateRecord(), ResourceStrings.GetString(21176)), (string)this.GetResourceById(1488), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					else
					{
						this.SetDisplayFlag(true);
					}
				}
				else
				{
					// Sets up an empty project and records an initial undo checkpoint, so the
					// first user edit has a state to step back to.
					this.ApplyAppSettings(ResourceStrings.GetString(10976));
					this.ResetAppState();
					this.CreateUndoCheckpoint3(this.GetWindowLayout(), this.GetResourceById(11026));
					this.SetAppFlag(false);
					this.ShowPrimaryView();
				}
			}
			this.RefreshCaption();
			// Whichever branch ran, the data root is asked to update with the stored setting once
			// the caption has been refreshed.
			ConflictAnalyzer dataRoot = this.DataRoot;
			if (dataRoot != null)
			{
				dataRoot.UpdateData(this, new App.Events2.FlagEventArgs(this.CreateStoredSetting()));
			}
		}

		private void HandleDpiChanged(object sender, DpiChangedEventArgs e)
		{
			this.SetBounds(this, this.GetSuggestedRectangle(e));
		}

		/// <summary>
		/// A nonzero result from ConfirmClose cancels the close and skips all saving. Otherwise
		/// settings are written to the registry and program settings before the handlers hooked at
		/// startup are removed.
		/// </summary>
		private void HandleFormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.ConfirmClose() != 0)
			{
				this.SetCancel(e, true);
				return;
			}
			this.RefreshDocumentLayout(this.RecentFilesMenu);
			this.SaveDefaultsToRegistry();
			this.SaveProgramSettings();
			this.SaveGraphicalSettingsToRegistry();
			this.ResetGraphicalSettings();
			this.ShowAhiPanel(this.GetAppCommandLine());
			AppLauncher.RemoveStopped(new EventHandler<EventArgs>(this.HandleNewRequest));
			this.RemoveApplicationIdle(new EventHandler(this.UpdateMenuState));
			this.SetCancel(e, false);
		}

		private void ResetDocumentManager(object sender, EventArgs e)
		{
			// Attached to ProjectService's Disposed event in DetachDocumentManager, so closing
			// that window makes the next call build a new one.
			this.ProjectService = null;
		}

		/// <summary>
		/// Each handler from here on has the same event-handler shape as ResetDocumentManager and
		/// sets one service or source field back to null.
		/// </summary>
		private void ResetActiveView(object sender, EventArgs e)
		{
			this.ActiveDocument = null;
		}

		private void ResetSavedState(object sender, EventArgs e)
		{
			this.ToolService = null;
		}

		private void ResetLastFile(object sender, EventArgs e)
		{
			this.MenuService = null;
		}

		private void ResetLastDocument(object sender, EventArgs e)
		{
			this.StatusService = null;
		}

		private void ResetPendingTimer(object sender, EventArgs e)
		{
			this.LayoutService = null;
		}

		private void ResetCachedSettings(object sender, EventArgs e)
		{
			this.LaneConflictSource = null;
		}

		private void ResetTempFolder(object sender, EventArgs e)
		{
			this.EditorService = null;
		}

		private void ResetUndoStack(object sender, EventArgs e)
		{
			this.PhaseConflictSource = null;
		}

		private void ResetRedoStack(object sender, EventArgs e)
		{
			this.ImportService = null;
		}

		private void ResetPendingRequest(object sender, EventArgs e)
		{
			this.SyncService = null;
		}

		private void ResetSelection(object sender, EventArgs e)
		{
			this.IndexService = null;
		}

		private void ResetHighlight(object sender, EventArgs e)
		{
			this.ExportService = null;
		}

		/// <summary>
		/// Bound to Ctrl+H. At most one child editor is kept: an existing one is brought to front,
		/// and a new one is created only after ResetDocumentManager has cleared the field. The
		/// window layout is cast to UndoManager for its constructor.
		/// </summary>
		public void DetachDocumentManager()
		{
			if (this.ProjectService != null)
			{
				this.BringControlToFront(this.ProjectService);
				return;
			}
			this.ProjectService = new App.Editor.EditorForm((UndoManager)this.GetWindowLayout());
			this.AddDisposedHandler(this.ProjectService, new EventHandler(this.ResetDocumentManager));
			this.SetMdiParent(this.ProjectService, this);
			this.ShowControl(this.ProjectService);
		}
	}
}
