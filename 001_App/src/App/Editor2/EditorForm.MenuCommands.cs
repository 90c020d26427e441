/*
 * Menu and toolbar handlers for the editor form: a clipboard bitmap becomes the background,
 * selected lanes are removed, lanes and crossings are added at the window centre, window layout is
 * saved and restored, an XML entry is pulled out of a password-protected zip, the project is
 * saved, and drags are stress-tested. Editing handlers share one order: read the selected gesture
 * from DataRoot, change the junction geometry, adjust the selection, record an undo checkpoint
 * with a resource-formatted message, then refresh views through UpdateViewData with flags.
 * OnSimulateDragClick picks a tool and start point, and SimulateDragOperation drives it with
 * random mouse moves.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using App.Editor.CrossingTools;
using App.Editor.IntersectionTools;
using App.Editor.LaneTools;
using App.Events2;
using App.Input.Composite;
using App.Input.Modes;
using App.Input.Selection;
using App.Input.Turns;
using App.Logging.Engine;
using App.Startup;
using App.Tools;
using DiagnosticTools;
using DialogDemo;
using FormSettings2;
using Geometry.Vectors;
using Geometry10;
using Geometry5;
using Geometry9;
using JunctionLanes;
using PedestrianCrossings;
using Resources3;
using Selection;
using Splines;
using TrafficSignals;
using TurningMovements;
using TurnPaths;
//using UserInterface;

namespace App.Editor2
{
    /// <inheritdoc />
    public partial class EditorForm : SettingsForm
    {
        #region -------------- Implementation ------------------------------------------

        #region -------------- File I/O operations -------------------------------------

        /// <summary>
        /// Pastes a bitmap from the clipboard as the background image.
        /// </summary>
        public void ImportBitmapFromClipboard()
        {
            // GetDataObject may return nothing and non-bitmap content fails the as-cast, so both
            // cases leave bmp null and the method returns without touching the view or data.
            System.Drawing.Bitmap bmp = System.Windows.Forms.Clipboard.GetDataObject()?.GetData(
                System.Windows.Forms.DataFormats.Bitmap) as System.Drawing.Bitmap;
            if (bmp == null)
                return;
            // The primary view is shown and the flag set before the bitmap is applied, and the
            // view refresh runs last so it sees the new background.
            ShowPrimaryView();
            SetAppFlag(true);
            ApplyBackgroundBitmap(DataRoot, bmp);
            UpdateViewData(DataRoot, this, new FlagEventArgs(CreateDataSetting() | CreateSelectionSetting() | FlagEventArgs.GetFlagTwo()));
        }

        private void OnRefreshRequested(object a, System.EventArgs b)
        {
            CreateListView();
        }

        private void OnDeleteLaneClick(object a, System.EventArgs b)
        {
            // Assumes the selection holds a SelectionGesture whose current node resolves to a
            // SignalLane; the explicit casts throw InvalidCastException if the objects are of
            // another type.
            SignalLane bl = (SignalLane)GetItemInfo(((SelectionSet)GetSelectedItems(DataRoot)).GetSingle<SelectionGesture>().CurrentNode());
            ((LaneCollection)GetLanes(GetJunctionGeometry(DataRoot))).RemoveLane(bl);
            // The removed lane's gesture node, its approach, is taken out of the selection, so
            // nothing stays selected.
            RemoveContentItem(GetSelectedItems(DataRoot), bl.GetApproach());
            // The checkpoint is taken after both the removal and the selection change, so one undo
            // step covers them; the message is filled with the removed lane's number.
            CreateUndoCheckpoint3(GetWindowLayout(), string.Format((string)GetResourceById(16040), (object)bl.LaneNum));
            UpdateViewData(DataRoot, this, new FlagEventArgs(FlagEventArgs.GetFlagFour() | CreateDefaultSetting()));
        }

        /// <summary>
        /// Lanes menu: a new lane in the middle of the geometry window.
        /// </summary>
        private void OnPasteClick(object a, System.EventArgs b)
        {
            ((App.JunctionGeometry.JunctionGeometryForm)ActiveDocument).AddLaneAt(GetJunctionBounds(ActiveDocument).GetCenter());
        }

        /// <summary>
        /// Crossings menu: a new pedestrian crossing in the middle of the geometry window.
        /// </summary>
        private void OnPropertiesClick(object a, System.EventArgs b)
        {
            // Unlike the lane command, this one switches to the primary view before adding, so the
            // crossing is created with that view showing.
            ShowPrimaryView();
            ((App.JunctionGeometry.JunctionGeometryForm)ActiveDocument).AddCrossingAt(GetJunctionBounds(ActiveDocument).GetCenter());
        }

        private void OnResetLayoutClick(object a, System.EventArgs b)
        {
            // The toolbar and menu variants below come in pairs that call the same method, so a
            // change in behaviour must be made in both handlers of a pair.
            AttachChildForm();
        }

        private void OnClearSelectionClick(object a, System.EventArgs b)
        {
            ShowDetailView();
        }

        private void OnResetLayoutMenuClick(object a, System.EventArgs b)
        {
            AttachChildForm();
        }

        private void OnClearSelectionMenuClick(object a, System.EventArgs b)
        {
            ShowDetailView();
        }

        private void OnSaveLayoutClick(object a, System.EventArgs b)
        {
            AttachToolWindow();
        }

        private void OnSelectJunctionClick(object a, System.EventArgs b)
        {
            // Each step of the null-conditional chain yields null when nothing matches, and then
            // the handler returns without changing geometry, selection or undo history.
            PedCrossing geof = ((SelectionSet)GetSelectedItems(DataRoot)).GetSingle<CompositeGesture>()?.CurrentNode()?.GetOwner();
            if (geof == null)
                return;
            AddPhaseItem(GetPedCrossings(DataRoot.JunctionGeometry), geof);
            // The selection is cleared before the checkpoint, so the recorded state has no
            // selected crossing.
            ClearContent(GetSelectedItems(DataRoot));
            // The undo message is formatted with the number of the affected crossing.
            CreateUndoCheckpoint3(GetWindowLayout(), string.Format((string)GetResourceById(16380), (object)GetPedCrossingNumber(geof)));
            UpdateViewData(DataRoot, this, new FlagEventArgs(CreateBaseSetting() | FlagEventArgs.GetFlagTwo()));
        }

        private void OnStartPanelClick(object a, System.EventArgs b)
        {
            CreateOptionsPanel();
        }

        private void OnStartPanelMenuClick(object a, System.EventArgs b)
        {
            CreateOptionsPanel();
        }

        private void OnStopPanelClick(object a, System.EventArgs b)
        {
            CreateStatusBar();
        }

        private void OnStopPanelMenuClick(object a, System.EventArgs b)
        {
            CreateStatusBar();
        }

        private void OnToggleViewClick(object a, System.EventArgs b)
        {
            ShowEditor();
        }

        private void OnToggleViewMenuClick(object a, System.EventArgs b)
        {
            ShowEditor();
        }

        private void OnCheckCompletedClick(object a, System.EventArgs b)
        {
            // When IsAutosaveDue returns true the user only gets a message and the toolbar is not
            // shown.
            if (IsAutosaveDue())
                ShowMessageWithTitle(GetResourceById(16444), GetResourceById(16554));
            else
                ShowToolbar();
        }

        private void OnCheckCompletedMenuClick(object a, System.EventArgs b)
        {
            if (IsAutosaveDue())
                ShowMessageWithTitle(GetResourceById(16444), GetResourceById(16554));
            else
                ShowToolbar();
        }

        private void OnOpenFileClick(object a, System.EventArgs b)
        {
            // Despite its name, Desktop holds the directory of the running executable.
            string Desktop = System.IO.Path.GetDirectoryName((string)GetExecutablePath());
            // The two parts are joined by plain concatenation, with no path separator inserted
            // here.
            string DefaultFullFilePath = (string)ConcatTwoStrings(Desktop, GetResourceById(16594));
            try
            {
                // Any exception while starting the default file falls through to the prompt and
                // file picker below.
                StartProcessFile(DefaultFullFilePath);
            }
            catch (System.Exception)
            {
                // The prompt text includes the executable's directory; any result other than OK
                // ends the handler.
                if (ShowMessageWithButtons(string.Concat((string)ConcatTwoStrings(GetResourceById(16654), Desktop), (string)GetResourceById(16734)),
                        GetResourceById(1488), System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK)
                    return;

                var saver = new System.Windows.Forms.OpenFileDialog();

                try
                {
                    SetInitialDirectory(saver, Desktop);
                    SetFileFilter(saver, ResourceStrings.GetString(16826));
                    // FilterIndex is one-based, so the second entry of the filter string is
                    // preselected.
                    saver.FilterIndex = 2;
                    SetRestoreDirectory(saver, true);
                    if (ShowCommonDialog(saver, this) == System.Windows.Forms.DialogResult.OK)
                    {
                        string SaveFilePath = saver.FileName;
                        try
                        {
                            // A failure to start the chosen file is reported with the exception's
                            // message instead of propagating.
                            StartProcessFile(SaveFilePath);
                        }
                        catch (System.Exception ex)
                        {
                            ShowMessageWithTitle(GetExceptionMessage(ex), GetResourceById(1488));
                        }
                    }
                }
                finally
                {
                    // The dialog is disposed in finally, so it is released whether the user
                    // confirmed, cancelled or the start failed.
                    saver?.Dispose();
                }
            }
        }

        private void OnCloseFileClick(object a, System.EventArgs b)
        {
            using (var fd = new AboutDialog())
                ShowFormDialog(fd, this);
        }

        private void OnUpdateDataClick(object a, System.EventArgs b)
        {
            // The out flag is received but not examined; app info is reloaded and data refreshed
            // either way.
            AppLauncher.GetAppInfo().ActivateLicence(false, this, out bool failed);
            ReloadAppInfo();
            // The null-conditional call skips the refresh when no document data exists.
            DataRoot?.UpdateData(this, new FlagEventArgs(CreateStoredSetting()));
        }

        private void OnShowAboutClick(object a, System.EventArgs b)
        {
            new DiagnosticForm().ShowDialog(this);
        }

        private void OnSaveFileClick(object a, System.EventArgs b)
        {
            var saver = new System.Windows.Forms.SaveFileDialog();
            SetAddExtension(saver, true);
            // The suggested name is the current record's file name without extension plus a
            // resource-defined suffix; AddExtension lets the dialog append the default extension
            // if the user omits it.
            saver.FileName = (string)ConcatTwoStrings(GetFileNameNoExtension(GetStateRecord()), GetResourceById(16916));
            SetDefaultExtension(saver, GetResourceById(16940));
            if (ShowCommonDialog(saver, this) != System.Windows.Forms.DialogResult.OK)
                return;
            ApplyLayoutState(GetDialogFileName(saver));
        }

        private void OnOpenFileMenuClick(object a, System.EventArgs b)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            SetDefaultExtension(openFileDialog, GetResourceById(16940));

            if (ShowCommonDialog(openFileDialog, this) != System.Windows.Forms.DialogResult.OK)
                return;

            // Selected items are synchronised before the layout file replaces the current layout.
            SyncSelectedItems();
            RestoreLayoutState(GetDialogFileName(openFileDialog));
        }

        private void OnShowSettingsClick(object a, System.EventArgs b)
        {
            ShowControl(new MainForm());
        }

        private void OnImportZipClick(object a, System.EventArgs b)
        {
            var openDialog = new System.Windows.Forms.OpenFileDialog();
            openDialog.DefaultExt = (string)GetResourceById(16962);
            if (ShowCommonDialog(openDialog, this) == System.Windows.Forms.DialogResult.OK)
            {
                var obj = GetDialogFileName(openDialog);
                // The output goes next to the chosen archive under the same name with a different
                // extension.
                string zipPath = (string)ChangeFileExtension(obj, GetResourceById(16972));
                // The archive is read before the try block, so if reading throws there is no
                // object for the finally block to dispose.
                Ionic.Zip.ZipFile ZipFile = (Ionic.Zip.ZipFile)ReadZipFile(obj);
                try
                {
                    // The password is set before enumeration so that entries can be extracted.
                    ZipFile.Password = ResourceStrings.GetString(16982);
                    using (var enumerator = ZipFile.GetEnumerator())
                    {
                        Ionic.Zip.ZipEntry entry;
                        while (enumerator.MoveNext())
                        {
                            entry = enumerator.Current;
                            // Every entry whose name matches is written to the same output path,
                            // so with several matches the last one wins.
                            if (AreStringsEqual(GetZipEntryName(entry), GetResourceById(17020)))
                            {
                                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                                {
                                    entry.Extract(ms);
                                    // Extract leaves the stream positioned at its end; rewinding
                                    // to zero is needed or the XML load would read nothing.
                                    ms.Position = 0;
                                    SaveXElement(LoadXElement(ms), zipPath, SaveOptions.None);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (ZipFile != null)
                        DisposeObject(ZipFile);
                }
            }
        }
        #endregion ----------- End of File I/O operations ------------------------------


        #region -------------- File save/load (etc.) commands --------------------------
        private void OnBrowseFolderClick(object a, System.EventArgs b)
        {
            // The current record supplies the full path, the suggested file name and the starting
            // directory.
            string spath = (string)GetStateRecord();
            string default_save_name = System.IO.Path.GetFileName((string)GetStateRecord());
            string def_path = (string)GetDirectoryOnly(GetStateRecord());

            ( (System.Windows.Forms.FileDialog)SaveDialog ).FileName = default_save_name;
            // A blank directory, as for a record never saved, falls back to the process's current
            // directory.
            SetInitialDirectory(SaveDialog, IsBlankText(def_path) ? GetCurrentDirectory() : def_path);

            if (( (System.Windows.Forms.CommonDialog)SaveDialog ).ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // After this step spath always equals the dialog's chosen name.
                if (spath != (string)GetDialogFileName(SaveDialog))
                    spath = (string)GetDialogFileName(SaveDialog);
                // Save/ rewrite a file.
                SaveFile(spath, true, true);
            }

            // The caption is refreshed even when the dialog is cancelled.
            RefreshCaption();
        }

        private void OnSimulateDragClick(object a, System.EventArgs b)
        {
            var r = new System.Random();
            PointD driven_point = new PointD( 0d, 0d );
            MouseTool dragOperation = null;
            // The first matching kind wins: a turn gesture with a level value, then a lane
            // gesture, then a crossing gesture, and only with none of these a random turn path.
            if ( ((SelectionSet)GetSelectedItems( DataRoot )).TryGetSingle<TurnGesture>(out TurnGesture no_ui) && GetLevelValue( no_ui ) != null )
            {
                dragOperation = new IntersectionTool( no_ui );
                // The drag starts at the turn spline point whose index comes from the gesture's
                // turn target.
                driven_point = GetIndexedPoint( ((TurnPath)GetIterationValue( no_ui.CurrentNode() )).GetTurnGeometry(), GetLayoutQuantity( no_ui.GetTurnTarget() ) );
            }
            else if ( ((SelectionSet)GetSelectedItems( DataRoot )).TryGetSingle<SelectionGesture>(out SelectionGesture fd_ui) )
            {
                dragOperation = new LaneDragTool( fd_ui );
                // No mode setting starts the drag at the node's position; otherwise an accessor
                // other than End uses the lane's start point and End uses its end point.
                if ( fd_ui.GetModeSetting() == null )
                    driven_point = GetObjectPosition( fd_ui.CurrentNode() );
                else if ( GetDataAccessor( fd_ui.GetModeSetting() ) != ModeBinding.DataAccessor.End )
                    driven_point = ((SignalLane)GetItemInfo( fd_ui.CurrentNode() )).GetStart();
                else
                    driven_point = ((SignalLane)GetItemInfo( fd_ui.CurrentNode() )).GetEnd();
            }
            else if ( DataRoot.SelectedItems.TryGetSingle<CompositeGesture>(out CompositeGesture sel_obj) )
            {
                dragOperation = new CrossingDragTool( sel_obj );
                // Crossing start point, first match wins: the stage point, then a segment
                // midpoint, then the node position shifted by a named offset, else the node
                // position itself.
                if ( sel_obj.GetStage() != null )
                    driven_point = GetPointAt( GetHzqValue( sel_obj.CurrentNode() ), GetLeeValue( GetLdtValue( sel_obj ) ) );
                else if ( GetLdsValue( sel_obj ) != null )
                    driven_point = ((LineSegment)GetItemAt( GetHzqValue( sel_obj.CurrentNode() ), GetLelValue( GetLdsValue( sel_obj ) ) )).Midpoint();
                else if ( sel_obj.GetPointerMarker() != null )
                    driven_point = new PointD( GetPointPosition( sel_obj.CurrentNode() ).X + GetAdeValue( GetNamedValue( sel_obj ) ).GetX(),
                                               GetPointPosition( sel_obj.CurrentNode() ).Y + GetAdeValue( GetNamedValue( sel_obj ) ).GetY() );
                else
                    driven_point = sel_obj.CurrentNode().Position;
            }
            else
            {
                // With nothing usable selected, a turn path is drawn at random from the junction
                // geometry's collection.
                var target_node = System.Linq.Enumerable.ElementAt<TurnPath>( (IEnumerable<TurnPath>)GetHvzValue( GetJunctionGeometry( DataRoot ) ),
                    r.Next( 0, GetIpiValue( GetHvzValue( GetJunctionGeometry( DataRoot ) ) ) - 1 ) );

                // Paths whose spline last index is 1 are redrawn, so the chosen path has an
                // interior point for the index pick below.
                while ( ((BezierSpline)GetInxValue( target_node )).GetLastIndex() == 1 )
                {
                    target_node = System.Linq.Enumerable.ElementAt<TurnPath>( (IEnumerable<TurnPath>)GetHvzValue( GetJunctionGeometry( DataRoot ) ),
                        GetRandomNext( r, 0, GetIpiValue( ((SignalController)GetJunctionGeometry( DataRoot )).GetApproaches() ) - 1 ) );
                }

                BezierSpline geo_nodes = target_node.GetTurnGeometry();
                int idx = GetRandomNext( r, 1, geo_nodes.GetLastIndex() );
                PointD target_node_pos = GetIndexedPoint( geo_nodes, idx );
                driven_point = target_node_pos;
                // The tool is built from a hit test at the chosen spline point, so it grabs
                // whatever item lies there.
                dragOperation = new IntersectionTool( ((TurningMovementItem)GetInuValue( target_node )).HitTest( in target_node_pos ) );
            }

            // 1000 nudges are simulated, and the same Random instance is passed on so the whole
            // run uses one sequence.
            SimulateDragOperation( dragOperation, driven_point, 1000, r );
        }


        private void SimulateDragOperation(MouseTool dragOperationToSimulate, PointD startingPoint, int numOfNudges, System.Random randomGen = null)
        {
            // Callers may omit the generator; a fresh unseeded one is made then.
            if ( randomGen == null )
                randomGen = new System.Random();

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            for ( int i = 0; i < numOfNudges; i++ )
            {
                // NextDouble lies in [0, 1), so each offset lies in [-0.5, 0.5); e.g. values 0.8
                // and 0.1 move (10, 20) to (10.3, 19.6).
                double deltaX = (randomGen.NextDouble() - 0.5);
                double deltaY = (randomGen.NextDouble() - 0.5);

                // Offsets apply to the previous point, not the original one, so the path is a
                // random walk and drift builds up over the steps.
                PointD interPoint = new PointD( startingPoint.X + deltaX, startingPoint.Y + deltaY );

                dragOperationToSimulate.OnMouseMove( in interPoint );
                // The view is refreshed only while the tool reports a target, using the flags the
                // tool exposes.
                if ( dragOperationToSimulate.Target() != null )
                    UpdateViewData( DataRoot, this, GetHiddenValue( dragOperationToSimulate ) );
                // Pending window messages are processed each step so repaints happen during the
                // run instead of after it.
                ProcessWindowsEvents();
                startingPoint = interPoint;
            }
            // The run ends with a mouse-down at the last point reached, and the timer stops after
            // it.
            dragOperationToSimulate.OnMouseDown( in startingPoint );
            sw.Stop();

            // The elapsed milliseconds are formatted into a resource message and logged at
            // Information level.
            SaveProjectRecord( FormatText( GetResourceById( 17052 ), (object)GetElapsedMilliseconds( sw ) ), GetSessionManager(), Logger.LogLevel.Information, GetResourceById( 10514 ), GetResourceById( 17120 ), 1276 );
        }

        #endregion -------------- End of File save/load (etc.) commands -------------------

        #endregion -------------- End of Implementation -----------------------------------
    }
}
