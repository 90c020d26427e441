/*
 * Collects internal helpers for the editor form. Each one takes its inputs as object, casts them
 * to the real Windows Forms, System.IO, System.Xml.Linq, DotNetZip, diagnostics or application
 * type, and performs a single call, member access or operator, returning any result unchanged. The
 * helpers keep no state of their own; the only code that runs implicitly is the static
 * constructor. Because every input is cast, a wrong type fails with InvalidCastException inside
 * the helper, and a null target fails with NullReferenceException at the member access, while null
 * strings pass through the casts. TRACE is defined so that the Trace call in WriteTraceLine is
 * compiled into this file, since Trace methods are conditional on that symbol. Order matters only
 * where the wrapped API requires it, as with Idle subscriptions, process start-up, or Load, Shown
 * and FormClosing handlers.
 */
#define TRACE

namespace App.Editor2
{
    using AdvancedStopLine;
    using App.Dpi;
    using App.Drawing2;
    using App.Events2;
    using App.Input.Composite;
    using App.Input.Frames;
    using App.Input.Modes;
    using App.Input.Stages;
    using App.Input.Turns;
    using App.Input.TurnTargets;
    using App.JunctionGeometry;
    using App.JunctionLayout;
    using App.Layouts;
    using App.Logging.Engine;
    using App.Registry;
    using App.Signals2;
    using App.Startup;
    using App.Tools;
    using Bootstrap;
    using Configuration;
    using CrossingCollections;
    using d;
    using FormSettings;
    using FormSettings2;
    using global::Geometry.Vectors;
    using Geometry11;
    using Geometry5;
    using Geometry9;
    using GeometryXml;
    using Graph;
    using Host;
    using Ionic.Zip;
    using jl;
    using jq;
    using Junction.Drawing;
    using JunctionLanes;
    using Licensing;
    using Metadata;
    using PedestrianCrossings;
    using pj;
    using RegistrySupport;
    using Resources3;
    using Selection;
    using Services;
    using Splines;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Traffic.Settings2;
    using TrafficSignals;
    using TrafficSignals.Conflicts;
    using TurningMovements;
    using TurnPaths;
    using UndoCheckpoints;
    using Utilities;

    public partial class EditorForm : SettingsForm
    {
        /// <summary>
        /// The runtime runs a static constructor once, before the first static member is used or
        /// the first instance is created, so resource strings are initialized before
        /// GetResourceById or any other helper can read them.
        /// </summary>
        static EditorForm()
        {
            ResourceStrings.Initialize();
        }

        /// <summary>
        /// The settings must be an AppSettings instance; any other type throws
        /// InvalidCastException, and null throws NullReferenceException when the property is read.
        /// </summary>
        internal object GetAutosaveDirectory(object settings)
        {
            return ((AppSettings)settings).AutosaveDirectory;
        }

        /// <summary>
        /// Intended to be checked before GetInstance2, because that method casts without testing: a
        /// null SharedState comes back as a null form rather than an exception.
        /// </summary>
        internal static bool IsInstanceNull()
        {
            return SharedState == null;
        }

        internal static EditorForm GetInstance2()
        {
            // A null value casts to null here, but a non-null value of another type throws
            // InvalidCastException.
            return (EditorForm)SharedState;
        }

        internal static void InitializeStartup()
        {
            InitGuard.EnsureInitialized();
        }

        /// <summary>
        /// The value is local time, so a difference taken with GetTimeDifference across a
        /// daylight-saving change includes the clock shift.
        /// </summary>
        internal DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal object GetResourceById(int id)
        {
            return ResourceStrings.GetString(id);
        }

        /// <summary>
        /// Formats with exactly one argument, so only the {0} placeholder can be filled. For
        /// example, "Saved {0}" with "plan.xml" gives "Saved plan.xml". A {1} in the format throws
        /// FormatException, and a null format throws ArgumentNullException.
        /// </summary>
        internal object FormatText(object format, object argument)
        {
            return string.Format((string)format, argument);
        }

        /// <summary>
        /// string.Concat treats a null part as empty, so ("a", null) gives "a" rather than
        /// throwing.
        /// </summary>
        internal object ConcatTwoStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal object GetDefaultDataRoot()
        {
            return AppSettingsStore.GetProgramSettings();
        }

        internal int GetAutosaveInterval(object settings)
        {
            return ((AppSettings)settings).AutosaveInterval;
        }

        /// <summary>
        /// The value is in milliseconds, and a Windows Forms Timer rejects values below one with
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal void SetTimerInterval(object timer, int interval)
        {
            ((System.Windows.Forms.Timer)timer).Interval = interval;
        }

        /// <summary>
        /// A Windows Forms Timer raises Tick on the UI thread's message loop, so ticks do not
        /// arrive while that thread is busy.
        /// </summary>
        internal static void SetTimerEnabled(object timer, bool enabled)
        {
            ((System.Windows.Forms.Timer)timer).Enabled = enabled;
        }

        /// <summary>
        /// Each call adds another subscription, so registering the same handler twice makes it run
        /// twice per tick.
        /// </summary>
        internal static void AddTimerTick(object timer, object handler)
        {
            ((System.Windows.Forms.Timer)timer).Tick += (EventHandler)handler;
        }

        internal static void RefreshDocumentView(object view)
        {
            ((DocumentView)view).RefreshView();
        }

        /// <summary>
        /// Application.Idle is a static event, so the handler and its target stay referenced until
        /// RemoveApplicationIdle takes the same delegate off again.
        /// </summary>
        internal static void AddApplicationIdle(object handler)
        {
            System.Windows.Forms.Application.Idle += (EventHandler)handler;
        }

        internal object GetDataRoot4()
        {
            return AppSettingsStore.DataRoot;
        }

        internal static object GetSessionManager()
        {
            return LayoutOptions.GetGridLayout();
        }

        /// <summary>
        /// The caller supplies the member name, file path and line number itself; the name and path
        /// are cast to string before being handed to Logger.Log.
        /// </summary>
        internal void SaveProjectRecord(object source, object message, Logger.LogLevel level, object memberName, object filePath, int lineNumber)
        {
            Logger.Log(source, message, level, (string)memberName, (string)filePath, lineNumber);
        }

        /// <summary>
        /// File.Exists returns false instead of throwing for null, malformed or inaccessible paths,
        /// so false does not prove the file is absent.
        /// </summary>
        internal bool FileExists(object path)
        {
            return System.IO.File.Exists((string)path);
        }

        internal object GetPathLocator()
        {
            return FileAppender.GetPrimarySettings();
        }

        /// <summary>
        /// File.Delete does not treat a missing file as an error, so no existence check is needed
        /// before calling this.
        /// </summary>
        internal void DeleteFile(object path)
        {
            System.IO.File.Delete((string)path);
        }

        /// <summary>
        /// As with the two-part form, a null part counts as empty.
        /// </summary>
        internal object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        internal static object GetApplicationInfo()
        {
            return AppLauncher.BuildStoragePath();
        }

        internal static bool IsAppStateFlagSet()
        {
            return AppSettingsStore.HasRegistryFlag();
        }

        internal static DefaultsSet GetDefaultsSet()
        {
            return DpiAwarenessHelper.CurrentProcessAwareness();
        }

        /// <summary>
        /// ShowDialog blocks until the form closes. A modally shown form is hidden rather than
        /// disposed when it closes, so the caller still owns it and must dispose it.
        /// </summary>
        internal DialogResult ShowFormDialog(object form, object owner)
        {
            return ((Form)form).ShowDialog((IWin32Window)owner);
        }

        internal void ApplyAppSettings(object label)
        {
            AppSettingsStore.SetCurrentLabel(label);
        }

        internal void ResetAppState()
        {
            AppSettingsStore.CreateDataRoot();
        }

        internal void CreateUndoCheckpoint3(object undoManager, object description)
        {
            ((UndoManager)undoManager).CreateUndoCheckpoint((string)description);
        }

        internal void SetAppFlag(bool value)
        {
            AppSettingsStore.SetIsDirty(value);
        }

        internal static void SetDialogFileName(object dialog, object fileName)
        {
            ((FileDialog)dialog).FileName = (string)fileName;
        }

        /// <summary>
        /// Blocks like ShowFormDialog. OK or Cancel in the result tells whether the user confirmed
        /// the dialog.
        /// </summary>
        internal DialogResult ShowCommonDialog(object dialog, object owner)
        {
            return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner);
        }

        internal void UpdateViewData(object analyzer, object data, object flags)
        {
            ((ConflictAnalyzer)analyzer).UpdateData(data, (FlagEventArgs)flags);
        }

        internal static object GetDialogFileName(object dialog)
        {
            return ((FileDialog)dialog).FileName;
        }

        /// <summary>
        /// Shown without an owner window, so the box is not tied to a particular form.
        /// </summary>
        internal DialogResult ShowMessageWithButtons(object text, object caption, MessageBoxButtons buttons)
        {
            return System.Windows.Forms.MessageBox.Show((string)text, (string)caption, buttons);
        }

        internal static void SetViewMode(object view, int mode)
        {
            ((DocumentView)view).SetMode(mode);
        }

        internal void SetDisplayFlag(bool value)
        {
            AppSettingsStore.SetIsLoaded(value);
        }

        internal static void SetViewOption(object view, int option)
        {
            ((DocumentView)view).SetOption(option);
        }

        internal static bool GetDisplayFlag()
        {
            return AppSettingsStore.GetIsLoaded();
        }

        internal object GetStateRecord()
        {
            return AppSettingsStore.GetCurrentLabel();
        }

        /// <summary>
        /// Strips the directory. For example, "C:\plans\a.xml" gives "a.xml", a path ending in a
        /// separator gives "", and null gives null.
        /// </summary>
        internal static object GetFileNameOnly(object path)
        {
            return System.IO.Path.GetFileName((string)path);
        }

        /// <summary>
        /// For example, "C:\plans\a.xml" gives "C:\plans", while a root such as "C:\" gives null.
        /// </summary>
        internal object GetDirectoryOnly(object path)
        {
            return System.IO.Path.GetDirectoryName((string)path);
        }

        /// <summary>
        /// Returns true for null, "" and strings made only of white space such as "  ".
        /// </summary>
        internal static bool IsBlankText(object text)
        {
            return string.IsNullOrWhiteSpace((string)text);
        }

        internal static object GetCurrentDirectory()
        {
            return System.IO.Directory.GetCurrentDirectory();
        }

        internal static void SetInitialDirectory(object dialog, object directory)
        {
            ((FileDialog)dialog).InitialDirectory = (string)directory;
        }

        /// <summary>
        /// Casting both sides to string makes != compare contents ordinally and case-sensitively,
        /// so "A" and "a" differ. On the uncast objects the operator would compare references.
        /// </summary>
        internal static bool AreStringsDifferent(object first, object second)
        {
            return (string)first != (string)second;
        }

        /// <summary>
        /// Focus returns false when the control cannot take focus, for example when it is hidden or
        /// disabled.
        /// </summary>
        internal static bool FocusControl(object control)
        {
            return ((Control)control).Focus();
        }

        /// <summary>
        /// Shown without a caption or owner, with only an OK button.
        /// </summary>
        internal static DialogResult ShowMessage(object text)
        {
            return System.Windows.Forms.MessageBox.Show((string)text);
        }

        /// <summary>
        /// Checks the file's content through DotNetZip rather than its extension.
        /// </summary>
        internal static bool IsZipArchive(object path)
        {
            return ZipFile.IsZipFile((string)path);
        }

        internal object GetWindowLayout()
        {
            return AppSettingsStore.GetViewSettings();
        }

        internal static object GetApplicationVersion()
        {
            return AppLauncher.ApplicationVersion;
        }

        /// <summary>
        /// Passing an owner keeps the message box in front of that window.
        /// </summary>
        internal static DialogResult ShowMessageWithOwner(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show((System.Windows.Forms.IWin32Window)owner, (string)text, (string)caption, buttons, icon);
        }

        internal DialogResult ShowMessageWithIcon(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return System.Windows.Forms.MessageBox.Show((string)text, (string)caption, buttons, icon);
        }

        /// <summary>
        /// Together with ResolveTypeHandle and GetExceptionType, this lets a caller compare an
        /// exception's runtime type with a type resolved from a token.
        /// </summary>
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        /// <summary>
        /// Type equality is exact, so an exception of a derived type does not match its base type
        /// through this check.
        /// </summary>
        internal static bool AreTypesEqual(Type first, Type second)
        {
            return first == second;
        }

        internal static Type GetExceptionType(object exception)
        {
            return ((Exception)exception).GetType();
        }

        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            return ModuleContext.GetRuntimeTypeHandle(token);
        }

        internal object GetExceptionMessage(object exception)
        {
            return ((Exception)exception).Message;
        }

        /// <summary>
        /// StackTrace is null for an exception object that was created but never thrown.
        /// </summary>
        internal static object GetExceptionStackTrace(object exception)
        {
            return ((Exception)exception).StackTrace;
        }

        internal object GetErrorLog()
        {
            return DatabaseAppender.GetPrimarySettings();
        }

        /// <summary>
        /// "C:\x" and "\x" count as rooted, "x\y" does not; a rooted path may still lack a drive.
        /// </summary>
        internal static bool IsPathRooted(object path)
        {
            return System.IO.Path.IsPathRooted((string)path);
        }

        internal static void SetDocumentName(object view, object name)
        {
            ((DocumentView)view).SetName((string)name);
        }

        internal void ClearContent(object selection)
        {
            ((SelectionSet)selection).Clear();
        }

        internal object GetCurrentState()
        {
            return AppSettingsStore.GetJunctionInformation();
        }

        internal void DisposeView(object store)
        {
            ((FormSettingsStore)store).ClearFormSettings();
        }

        internal void ResetAppDefaults()
        {
            AppSettingsStore.ClearDataRoot();
        }

        internal void ResetAppFlags()
        {
            AppSettingsStore.CreateViewSettings();
        }

        /// <summary>
        /// The cast requires an IDisposable, so this works for any disposable such as the ZipFile
        /// from ReadZipFile.
        /// </summary>
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal object GetCurrentLayout()
        {
            return AppSettingsStore.GetGraphicalSettings();
        }

        internal FlagEventArgs.ChangeFlags CreateStoredSetting()
        {
            return FlagEventArgs.GetAllFlags();
        }

        /// <summary>
        /// Close disposes a form shown modelessly but only hides one shown with ShowDialog.
        /// </summary>
        internal void CloseForm(object form)
        {
            ((Form)form).Close();
        }

        internal int GetCheckpointCount(object undoManager)
        {
            return ((UndoManager)undoManager).GetCurrentCheckpointNumber();
        }

        internal void UndoToCheckpoint2(object undoManager, int checkpointNum)
        {
            ((UndoManager)undoManager).UndoToCheckpoint(checkpointNum);
        }

        internal int GetCurrentCheckpoint(object undoManager)
        {
            return ((UndoManager)undoManager).GetCheckpointCount();
        }

        internal object GetLayoutSettings(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).GetSignalPlan();
        }

        internal object GetJunctionSettings(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).JunctionSettings;
        }

        internal object GetJunctionOptions(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).GetDiagram();
        }

        internal void RefreshJunction(object analyzer)
        {
            ((ConflictAnalyzer)analyzer).ClearDiagram();
        }

        internal FlagEventArgs.ChangeFlags CreateDefaultSetting()
        {
            return FlagEventArgs.GetFlagTwo();
        }

        internal bool IsValidationPassed(object image)
        {
            return ((ImageElement)image).HasContent();
        }

        internal bool IsMenuItemChecked(object menuItem)
        {
            return ((ToolStripMenuItem)menuItem).Checked;
        }

        internal bool GetAllowBackgroundSelection(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).AllowBackgroundLayoutImageSelection;
        }

        internal void SetAllowBackgroundSelection(object analyzer, bool allow)
        {
            ((ConflictAnalyzer)analyzer).AllowBackgroundLayoutImageSelection = allow;
        }

        internal object GetSelectedItems(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).SelectedItems;
        }

        internal FlagEventArgs.ChangeFlags CreateSelectionSetting()
        {
            return FlagEventArgs.GetFlagOne();
        }

        internal object ApplyBackgroundBitmap(object analyzer, object bitmap)
        {
            return ((ConflictAnalyzer)analyzer).CreateDiagram((System.Drawing.Bitmap)bitmap);
        }

        internal void SetShowCalibrationLine(object settings, bool show)
        {
            ((JunctionDrawSettings)settings).ShowBackgroundLayoutImageCalibrationLine = show;
        }

        internal object GetSafeFileName(object dialog)
        {
            return ((OpenFileDialog)dialog).SafeFileName;
        }

        /// <summary>
        /// The value is the current platform's line terminator, "\r\n" on Windows.
        /// </summary>
        internal object GetNewLine()
        {
            return Environment.NewLine;
        }

        /// <summary>
        /// Clipboard access needs a single-threaded-apartment thread and throws
        /// ThreadStateException otherwise.
        /// </summary>
        internal object GetClipboardData()
        {
            return Clipboard.GetDataObject();
        }

        /// <summary>
        /// IDataObject.GetData returns null when the clipboard or drag data holds nothing in the
        /// requested format.
        /// </summary>
        internal object GetDataFromObject(object dataObject, object format)
        {
            return ((IDataObject)dataObject).GetData((string)format);
        }

        internal FlagEventArgs.ChangeFlags CreateDataSetting()
        {
            return FlagEventArgs.GetFlagEight();
        }

        internal DialogResult ShowMessageWithOwnerButtons(object owner, object text, object caption, MessageBoxButtons buttons)
        {
            return System.Windows.Forms.MessageBox.Show((IWin32Window)owner, (string)text, (string)caption, buttons);
        }

        internal void SetVisible(object control, bool visible)
        {
            ((Control)control).Visible = visible;
        }

        /// <summary>
        /// Arguments are one command-line string, so values containing spaces must be quoted by the
        /// caller.
        /// </summary>
        internal void SetProcessArguments(object startInfo, object arguments)
        {
            ((ProcessStartInfo)startInfo).Arguments = (string)arguments;
        }

        /// <summary>
        /// StartInfo is read when Start runs, so it must be assigned first.
        /// </summary>
        internal void SetProcessStartInfo(object process, object startInfo)
        {
            ((Process)process).StartInfo = (ProcessStartInfo)startInfo;
        }

        /// <summary>
        /// With a synchronizing object set, the process's Exited event is raised on that object's
        /// thread, such as a form's UI thread.
        /// </summary>
        internal void SetProcessSynchronizer(object process, object synchronizer)
        {
            ((Process)process).SynchronizingObject = (System.ComponentModel.ISynchronizeInvoke)synchronizer;
        }

        /// <summary>
        /// Process.Start returns false when no new process resource was started, for example when
        /// an existing process was reused.
        /// </summary>
        internal bool StartProcess(object process)
        {
            return ((Process)process).Start();
        }

        /// <summary>
        /// WaitForExit blocks the calling thread with no timeout, so on the UI thread the window
        /// stops repainting until the process ends.
        /// </summary>
        internal void WaitForProcessExit(object process)
        {
            ((Process)process).WaitForExit();
        }

        internal object ConcatFourStrings(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }

        internal static DialogResult ShowMessageWithTitle(object text, object caption)
        {
            return System.Windows.Forms.MessageBox.Show((string)text, (string)caption);
        }

        internal static object GetJunctionGeometry(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).JunctionGeometry;
        }

        internal static int GetCollectionCount(object lanes)
        {
            return ((LaneCollection)lanes).GetNextLaneNumber();
        }

        /// <summary>
        /// The angle is in radians: Math.PI / 2 gives 1, and Math.PI gives about 1.2e-16 rather
        /// than exactly 0.
        /// </summary>
        internal static double GetSine(double angle)
        {
            return Math.Sin(angle);
        }

        internal static object GetLanes(object controller)
        {
            return ((SignalController)controller).Lanes;
        }

        /// <summary>
        /// Also in radians: 0 gives 1 and Math.PI gives -1.
        /// </summary>
        internal static double GetCosine(double angle)
        {
            return Math.Cos(angle);
        }

        internal static double GetDefaultLaneWidth(object settings)
        {
            return ((IntergreenSettings)settings).DefaultLaneWidthForNewLanes;
        }

        /// <summary>
        /// The start point, end point and width pass through unchanged as PointD and double values.
        /// </summary>
        internal static object AddLaneItem(object lanes, int laneNumber, PointD start, PointD end, double width)
        {
            return ((LaneCollection)lanes).InsertLane(laneNumber, start, end, width);
        }

        internal static int GetLaneNumber(object lane)
        {
            return ((SignalLane)lane).LaneNum;
        }

        internal static FlagEventArgs.ChangeFlags CreateBaseSetting()
        {
            return FlagEventArgs.GetFlagFour();
        }

        internal static object GetItemInfo(object layer)
        {
            return ((AdvancedStopLineLayer)layer).GetLane();
        }

        internal static void RemoveContentItem(object selection, object node)
        {
            ((SelectionSet)selection).RemoveObject((IGraphNode)node);
        }

        internal static DoubleRectangle GetJunctionBounds(object form)
        {
            return ((JunctionGeometryForm)form).GetCanvasBounds();
        }

        internal static int GetPhaseCount(object crossings)
        {
            return ((PedCrossingCollection)crossings).GetNextIndex();
        }

        internal static object GetPedCrossings(object controller)
        {
            return ((SignalController)controller).PedCrossings;
        }

        internal static double GetDefaultPedWalkSpeed(object settings)
        {
            return ((IntergreenSettings)settings).DefaultPedCrossingWalkSpeedForNewPedCrossings;
        }

        internal static int GetDefaultPedClearance(object settings)
        {
            return ((IntergreenSettings)settings).DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings;
        }

        internal static PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod GetDefaultConflictMethod(object settings)
        {
            return ((IntergreenSettings)settings).DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings;
        }

        internal static int GetPedCrossingNumber(object crossing)
        {
            return ((PedCrossing)crossing).PedCrossingNum;
        }

        internal static void AddPhaseItem(object crossings, object crossing)
        {
            ((PedCrossingCollection)crossings).Remove((PedCrossing)crossing);
        }

        internal static bool IsAutosaveDue()
        {
            return AppLauncher.IsInfoFlagClear();
        }

        internal static object GetExecutablePath()
        {
            return System.Windows.Forms.Application.ExecutablePath;
        }

        /// <summary>
        /// Process.Start with a file name uses shell execution on .NET Framework, so a document
        /// path opens in its associated program. The result can be null when no new process is
        /// started.
        /// </summary>
        internal static object StartProcessFile(object fileName)
        {
            return System.Diagnostics.Process.Start((string)fileName);
        }

        /// <summary>
        /// The filter is a pipe-separated list of description and pattern pairs, such as
        /// "XML|*.xml|All|*.*"; an odd number of parts throws ArgumentException.
        /// </summary>
        internal static void SetFileFilter(object dialog, object filter)
        {
            ((FileDialog)dialog).Filter = (string)filter;
        }

        /// <summary>
        /// With restore set, the dialog puts the process's current directory back after closing, so
        /// browsing does not change where relative paths resolve.
        /// </summary>
        internal static void SetRestoreDirectory(object dialog, bool restore)
        {
            ((FileDialog)dialog).RestoreDirectory = restore;
        }

        internal void ReloadAppInfo()
        {
            AppLauncher.RaiseStopped();
        }

        /// <summary>
        /// Works with DefaultExt: typing "plan" with DefaultExt "xml" and AddExtension true returns
        /// "plan.xml".
        /// </summary>
        internal static void SetAddExtension(object dialog, bool addExtension)
        {
            ((FileDialog)dialog).AddExtension = addExtension;
        }

        /// <summary>
        /// Only the last extension is removed: "C:\a\b.tar.gz" gives "b.tar".
        /// </summary>
        internal static object GetFileNameNoExtension(object path)
        {
            return System.IO.Path.GetFileNameWithoutExtension((string)path);
        }

        internal static void SetDefaultExtension(object dialog, object extension)
        {
            ((FileDialog)dialog).DefaultExt = (string)extension;
        }

        internal static void ApplyLayoutState(object path)
        {
            AppSettingsStore.SaveDataRootToFile(path);
        }

        internal static void RestoreLayoutState(object path)
        {
            AppSettingsStore.LoadDataRootFromFile(path);
        }

        internal void ShowControl(object control)
        {
            ((Control)control).Show();
        }

        /// <summary>
        /// The extension may be given with or without a dot. For example, "a.txt" with ".xml" gives
        /// "a.xml", and a null extension removes it, giving "a".
        /// </summary>
        internal static object ChangeFileExtension(object path, object extension)
        {
            return System.IO.Path.ChangeExtension((string)path, (string)extension);
        }

        /// <summary>
        /// The returned ZipFile keeps the archive open until it is disposed, for example through
        /// DisposeObject.
        /// </summary>
        internal static object ReadZipFile(object path)
        {
            return ZipFile.Read((string)path);
        }

        /// <summary>
        /// The name is as stored inside the archive and can include a folder path.
        /// </summary>
        internal static object GetZipEntryName(object entry)
        {
            return ((ZipEntry)entry).FileName;
        }

        /// <summary>
        /// Same ordinal, case-sensitive comparison as AreStringsDifferent, and two nulls count as
        /// equal.
        /// </summary>
        internal static bool AreStringsEqual(object first, object second)
        {
            return (string)first == (string)second;
        }

        /// <summary>
        /// Reads from the stream's current position and leaves the stream open, so the caller still
        /// disposes it.
        /// </summary>
        internal static object LoadXElement(object stream)
        {
            return XElement.Load((Stream)stream);
        }

        /// <summary>
        /// SaveOptions.DisableFormatting writes the XML without indentation, and SaveOptions.None
        /// indents it.
        /// </summary>
        internal static void SaveXElement(object element, object fileName, SaveOptions options)
        {
            ((XElement)element).Save((string)fileName, options);
        }

        /// <summary>
        /// MoveNext must return true before Current is valid, and it returns false once the items
        /// are used up.
        /// </summary>
        internal static bool MoveNextEnumerator(object enumerator)
        {
            return ((System.Collections.IEnumerator)enumerator).MoveNext();
        }

        internal static object GetLevelValue(object gesture)
        {
            return ((TurnGesture)gesture).GetTurnTarget();
        }

        internal static object GetIterationValue(object item)
        {
            return ((TurningMovementItem)item).GetTurningMovement();
        }

        internal static int GetLayoutQuantity(object target)
        {
            return ((TurnTarget)target).GetTargetIndex();
        }

        internal static PointD GetIndexedPoint(object spline, int index)
        {
            return ((BezierSpline)spline).GetPoint(index);
        }

        internal static ModeBinding.DataAccessor GetDataAccessor(object binding)
        {
            return ((ModeBinding)binding).GetModeSource();
        }

        internal static PointD GetObjectPosition(object layer)
        {
            return ((AdvancedStopLineLayer)layer).Position;
        }

        internal static object GetHzqValue(object painter)
        {
            return ((SignalPainter)painter).GetOwner();
        }

        internal static object GetLdtValue(object gesture)
        {
            return ((CompositeGesture)gesture).GetStage();
        }

        internal static int GetLeeValue(object holder)
        {
            return ((StageHolder)holder).GetStageIndex();
        }

        internal static PointD GetPointAt(object crossing, int index)
        {
            return ((PedCrossing)crossing).GetStudLine(index);
        }

        internal static object GetLdsValue(object gesture)
        {
            return ((CompositeGesture)gesture).GetViewport();
        }

        internal static int GetLelValue(object holder)
        {
            return ((ViewportHolder)holder).GetFrameIndex();
        }

        internal static object GetItemAt(object crossing, int index)
        {
            return ((PedCrossing)crossing).GetStudSpanAt(index);
        }

        internal static PointD GetPointPosition(object painter)
        {
            return ((SignalPainter)painter).Position;
        }

        internal static object GetNamedValue(object gesture)
        {
            return ((CompositeGesture)gesture).GetPointerMarker();
        }

        internal static Vector2D GetAdeValue(object service)
        {
            return ((DescriptorService)service).Descriptor();
        }

        internal static object GetHvzValue(object controller)
        {
            return ((SignalController)controller).GetApproaches();
        }

        internal static int GetIpiValue(object registry)
        {
            return ((ConnectionRegistry)registry).ConnectionCount();
        }

        /// <summary>
        /// The upper bound is exclusive: Next(1, 7) yields 1 to 6, Next(5, 5) returns 5, and a
        /// minimum above the maximum throws ArgumentOutOfRangeException.
        /// </summary>
        internal static int GetRandomNext(object random, int minValue, int maxValue)
        {
            return ((Random)random).Next(minValue, maxValue);
        }

        internal static object GetInxValue(object turnPath)
        {
            return ((TurnPath)turnPath).GetTurnGeometry();
        }

        internal static object GetInuValue(object turnPath)
        {
            return ((TurnPath)turnPath).GetLaneDisplay();
        }

        /// <summary>
        /// Start resumes timing without resetting, so elapsed time adds up across repeated starts
        /// and stops.
        /// </summary>
        internal static void StartStopwatch(object stopwatch)
        {
            ((Stopwatch)stopwatch).Start();
        }

        /// <summary>
        /// Values lie in the range 0.0 inclusive to 1.0 exclusive.
        /// </summary>
        internal static double GetRandomDouble(object random)
        {
            return ((Random)random).NextDouble();
        }

        internal static object GetHiddenValue(object tool)
        {
            return ((MouseTool)tool).Target();
        }

        /// <summary>
        /// DoEvents processes all pending window messages, so other event handlers, including ones
        /// that reach this form, can run before it returns.
        /// </summary>
        internal static void ProcessWindowsEvents()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        internal void StopStopwatch(object stopwatch)
        {
            ((Stopwatch)stopwatch).Stop();
        }

        /// <summary>
        /// Whole milliseconds, truncated: 1.9 ms reads as 1.
        /// </summary>
        internal static long GetElapsedMilliseconds(object stopwatch)
        {
            return ((Stopwatch)stopwatch).ElapsedMilliseconds;
        }

        internal static void ApplyGdOperation(object target)
        {
            JunctionLayoutBuilder.BuildJunction(target);
        }

        internal static void ApplyJunctionChange(object form)
        {
            ((JunctionGeometryForm)form).FitLayerToWindow();
        }

        internal static void ApplyGeOperation(object target)
        {
            global::JunctionImport3.JunctionImporter.ApplyJunctionModel(target);
        }

        internal static void ApplyFtOperation(object target)
        {
            global::JunctionImport.JunctionImporter.BuildJunction(target);
        }

        internal static void ApplyFuOperation(object target)
        {
            global::JunctionSetup3.JunctionBuilder.ConfigureJunction(target);
        }

        internal static void ApplyFvOperation(object target)
        {
            global::JunctionEditor.JunctionSetup3.ConfigureJunction(target);
        }

        internal static void ApplyFwOperation(object target)
        {
            global::JunctionSetup.JunctionBuilder.BuildJunctionLayout(target);
        }

        internal static void ApplyFxOperation(object target)
        {
            global::JunctionSetup2.JunctionImporter.BuildJunction(target);
        }

        internal static void ApplyFyOperation(object target)
        {
            global::Junctions.JunctionBuilder.PopulateJunction(target);
        }

        internal static void ApplyGaOperation(object target)
        {
            global::JunctionTemplates.TemplateBuilder.BuildJunctionTemplate(target);
        }

        internal static void ApplyGbOperation(object target)
        {
            global::JunctionImport2.ProjectBuilder.PopulateJunction(target);
        }

        internal static void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        /// <summary>
        /// Append returns the same builder instance, so the result can be chained or ignored.
        /// </summary>
        internal static object AppendToStringBuilder(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        /// <summary>
        /// Unlike IsBlankText, a string of spaces counts as non-empty here.
        /// </summary>
        internal static bool IsStringNullOrEmpty(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// Trimming removes leading and trailing white space, so "  a b " gives "a b"; a null
        /// string throws NullReferenceException.
        /// </summary>
        internal static object TrimString(object text)
        {
            return ((string)text).Trim();
        }

        internal static bool HasSavedLayout()
        {
            return AppSettingsStore.GetIsDirty();
        }

        /// <summary>
        /// Behaves the same as TrimString.
        /// </summary>
        internal static object TrimTextValue(object text)
        {
            return ((string)text).Trim();
        }

        /// <summary>
        /// Click subscriptions add up, so a second registration runs the handler twice per click.
        /// </summary>
        internal static void AddClickHandler(object item, object handler)
        {
            ((ToolStripItem)item).Click += (EventHandler)handler;
        }

        internal static object GetDropDownItems(object item)
        {
            return ((ToolStripDropDownItem)item).DropDownItems;
        }

        internal static void AddRangeToItems(object items, object range)
        {
            ((ToolStripItemCollection)items).AddRange((ToolStripItem[])range);
        }

        internal static object GetToolStripItems(object toolStrip)
        {
            return ((ToolStrip)toolStrip).Items;
        }

        /// <summary>
        /// Returns the index at which the item was added.
        /// </summary>
        internal static int AddToolStripItem(object items, object item)
        {
            return ((ToolStripItemCollection)items).Add((ToolStripItem)item);
        }

        internal static bool HasMarker(object key)
        {
            return RegistryHelper.RegistryKeyExists(key);
        }

        internal static void SetMarker(object key, object settings)
        {
            RegistryHelper.LoadRegistrySettings(key, settings);
        }

        internal static void ClearMarker(object key)
        {
            RegistryHelper.MarkRegistryMigrated(key);
        }

        internal static void ResetLayoutDefaults()
        {
            AppSettingsStore.LoadGraphicalSettingsFromRegistry();
        }

        internal static void LoadDefaultsFromRegistry()
        {
            AppSettingsStore.LoadDefaultSettingsAndDefaultJunctionInformationForNewFilesFromRegistry();
        }

        internal static void SetItemEnabled(object item, bool enabled)
        {
            ((ToolStripItem)item).Enabled = enabled;
        }

        internal static DoubleRectangle GetLaneGeometry(object controller)
        {
            return ((SignalController)controller).CreateSignalPlan();
        }

        internal static object GetUndoHistory(object undoManager)
        {
            return ((UndoManager)undoManager).GetUndoText();
        }

        internal static void SetItemText(object item, object text)
        {
            ((ToolStripItem)item).Text = (string)text;
        }

        /// <summary>
        /// The text includes any ampersand mnemonic markers exactly as they were set.
        /// </summary>
        internal static object GetItemText(object item)
        {
            return ((ToolStripItem)item).Text;
        }

        internal static object GetRedoHistory(object undoManager)
        {
            return ((UndoManager)undoManager).GetRedoText();
        }

        internal static DoubleRectangle GetGeometryLink(object analyzer)
        {
            return ((ConflictAnalyzer)analyzer).GetGeometry();
        }

        internal static bool GetShowCalibrationLine(object settings)
        {
            return ((JunctionDrawSettings)settings).ShowBackgroundLayoutImageCalibrationLine;
        }

        internal static void SetMenuItemChecked(object menuItem, bool isChecked)
        {
            ((ToolStripMenuItem)menuItem).Checked = isChecked;
        }

        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        /// <summary>
        /// Counts UTF-16 code units, so a character outside the Basic Multilingual Plane counts as
        /// two.
        /// </summary>
        internal int GetStringLength(object text)
        {
            return ((string)text).Length;
        }

        /// <summary>
        /// For example, ("Junction", 0, 4) gives "Junc". A start plus length past the end throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static object GetSubstring(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }

        internal static bool IsValueValid(object path)
        {
            return Utility.IsNonEmptyFile(path);
        }

        internal object GetDefaultPath()
        {
            return FileAppender.GetSecondarySettings();
        }

        /// <summary>
        /// The result is positive when the first value is later: 10:05 minus 10:00 is five minutes.
        /// </summary>
        internal TimeSpan GetTimeDifference(DateTime first, DateTime second)
        {
            return first - second;
        }

        /// <summary>
        /// The returned Stopwatch is already running, so StartStopwatch is not needed before
        /// reading it.
        /// </summary>
        internal object StartNewStopwatch()
        {
            return System.Diagnostics.Stopwatch.StartNew();
        }

        internal bool IsExecutionAllowed(object value)
        {
            return CanOpen(value);
        }

        /// <summary>
        /// The argument must really be a string[]; an object[] holding strings throws
        /// InvalidCastException.
        /// </summary>
        internal object ConcatStringArray(object parts)
        {
            return string.Concat((string[])parts);
        }

        internal void SaveProgramSettings()
        {
            AppSettingsStore.SaveProgramSettingsToRegistry();
        }

        /// <summary>
        /// Unlike GetElapsedMilliseconds, this keeps the sub-millisecond part as a TimeSpan.
        /// </summary>
        internal TimeSpan GetStopwatchElapsed(object stopwatch)
        {
            return ((Stopwatch)stopwatch).Elapsed;
        }

        internal bool DirectoryExists(object path)
        {
            return System.IO.Directory.Exists((string)path);
        }

        /// <summary>
        /// CreateDirectory also creates any missing parent folders and does not fail if the folder
        /// already exists.
        /// </summary>
        internal object CreateDirectory(object path)
        {
            return System.IO.Directory.CreateDirectory((string)path);
        }

        internal bool IsShiftPressed(object keyEventArgs)
        {
            // True whenever Shift was held as the key event fired, whatever the main key.
            return ((KeyEventArgs)keyEventArgs).Shift;
        }

        internal Keys GetKeyCode(object keyEventArgs)
        {
            // KeyCode excludes modifiers: for Ctrl+S it is Keys.S, while GetKeyData gives Keys.S |
            // Keys.Control.
            return ((KeyEventArgs)keyEventArgs).KeyCode;
        }

        internal bool IsControlPressed(object keyEventArgs)
        {
            return ((KeyEventArgs)keyEventArgs).Control;
        }

        internal void ApplyJunctionReset(object form)
        {
            ((JunctionGeometryForm)form).ZoomOut();
        }

        /// <summary>
        /// Use this to match a full combination such as Keys.Control | Keys.Z exactly, since Keys.Z
        /// alone would not equal it.
        /// </summary>
        internal Keys GetKeyData(object keyEventArgs)
        {
            return ((KeyEventArgs)keyEventArgs).KeyData;
        }

        /// <summary>
        /// The data object offers formats such as file drops, which GetDataFromObject can read by
        /// format name.
        /// </summary>
        internal object GetDragData(object dragEventArgs)
        {
            return ((DragEventArgs)dragEventArgs).Data;
        }

        /// <summary>
        /// Reads a one-dimensional array through the untyped Array API; an index outside the bounds
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal object GetArrayValue(object array, int index)
        {
            return ((Array)array).GetValue(index);
        }

        internal void WriteTraceLine(object message)
        {
            // Output goes to every listener in Trace.Listeners, such as an attached debugger.
            Trace.WriteLine((string)message);
        }

        /// <summary>
        /// Setting DragDropEffects.None during drag enter or drag over refuses the drop and shows
        /// the no-drop cursor.
        /// </summary>
        internal void SetDragEffect(object dragEventArgs, DragDropEffects effect)
        {
            ((DragEventArgs)dragEventArgs).Effect = effect;
        }

        internal void ShowAhiDialog(object licenseManager, object owner)
        {
            ((LicenseManager)licenseManager).ShowRegistrationForm((System.Windows.Forms.IWin32Window)owner);
        }

        internal object GetAppCommandLine()
        {
            return AppLauncher.GetAppInfo();
        }

        internal bool IsAutosaveEnabled(object settings)
        {
            return ((AppSettings)settings).AutosaveEnabled;
        }

        internal int GetTextLengthValue(object text)
        {
            return ((string)text).Length;
        }

        internal Rectangle GetSuggestedRectangle(object dpiChangedEventArgs)
        {
            // Windows supplies this rectangle when the window's DPI changes; applying it through
            // SetBounds keeps the window's physical size in step with the new scale.
            return ((DpiChangedEventArgs)dpiChangedEventArgs).SuggestedRectangle;
        }

        internal void SetBounds(object control, Rectangle bounds)
        {
            ((Control)control).Bounds = bounds;
        }

        internal void RefreshDocumentLayout(object view)
        {
            ((DocumentView)view).RefreshLayout();
        }

        internal void SaveDefaultsToRegistry()
        {
            AppSettingsStore.SaveDefaultSettingsAndDefaultJunctionInformationForNewFilesToRegistry();
        }

        internal void SaveGraphicalSettingsToRegistry()
        {
            AppSettingsStore.SaveGraphicalUserSettingsToRegistry();
        }

        internal void ResetGraphicalSettings()
        {
            AppSettingsStore.SavePrintSettingsToRegistry();
        }

        internal void ShowAhiPanel(object licenseManager)
        {
            ((LicenseManager)licenseManager).Deactivate();
        }

        internal void RemoveApplicationIdle(object handler)
        {
            // Must receive the same delegate that AddApplicationIdle subscribed; removing a
            // different delegate does nothing.
            System.Windows.Forms.Application.Idle -= (EventHandler)handler;
        }

        internal void SetCancel(object cancelEventArgs, bool cancel)
        {
            ((System.ComponentModel.CancelEventArgs)cancelEventArgs).Cancel = cancel;
        }

        internal void AddDisposedHandler(object component, object handler)
        {
            ((System.ComponentModel.Component)component).Disposed += (EventHandler)handler;
        }

        internal void SetMdiParent(object form, object parent)
        {
            ((Form)form).MdiParent = (System.Windows.Forms.Form)parent;
        }

        internal void BringControlToFront(object control)
        {
            ((Control)control).BringToFront();
        }

        internal static Rectangle GetClientRectangle(object control)
        {
            return ((Control)control).ClientRectangle;
        }

        internal static int GetControlWidth(object control)
        {
            return ((Control)control).Width;
        }

        internal static void SetFormLocation(object form, Point location)
        {
            ((Form)form).Location = location;
        }

        internal static object GetFormName(object form)
        {
            return ((SettingsForm)form).FormName;
        }

        internal static object ToXName3(object name)
        {
            // Uses the implicit string-to-XName conversion, so "{ns}name" becomes a namespaced
            // name and null stays null.
            return (XName)(string)name;
        }

        internal static Size GetFormSize(object form)
        {
            return ((Form)form).Size;
        }

        internal static void AddXmlChild(object container, object content)
        {
            ((XContainer)container).Add(content);
        }

        internal static object GetXmlElement(object container, object name)
        {
            // Returns the first child element with that name, or null if there is none.
            return ((XContainer)container).Element((XName)name);
        }

        internal static Size GetSizeFromSource(object element)
        {
            return GeometryXmlSerializer.ReadSize(element);
        }

        internal static void SetFormSize(object form, Size size)
        {
            ((Form)form).Size = size;
        }

        /// <summary>
        /// A static helper cannot call base.Dispose on another instance, so it goes through the
        /// private DisposeBase, which makes the base call on that form.
        /// </summary>
        internal static void DisposeForm(object form, bool disposing)
        {
            ((EditorForm)form).DisposeBase(disposing);
        }

        private void DisposeBase(bool disposing)
        {
            // Calls the SettingsForm dispose logic; passing false skips managed cleanup.
            base.Dispose(disposing);
        }

        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void SuspendLayoutForControl(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void SetControlLocation(object control, Point location)
        {
            ((Control)control).Location = location;
        }

        internal static void SetControlName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        internal static void SetControlSize(object control, Size size)
        {
            ((Control)control).Size = size;
        }

        internal static void SetControlTabIndex(object control, int tabIndex)
        {
            ((Control)control).TabIndex = tabIndex;
        }

        internal static void SetToolStripItemName(object item, object name)
        {
            ((ToolStripItem)item).Name = (string)name;
        }

        internal static void SetToolStripItemSize(object item, Size size)
        {
            ((ToolStripItem)item).Size = size;
        }

        internal object GetNewIcon()
        {
            return quickGreen.Properties.Resources.New;
        }

        internal static void SetShortcutKeys(object menuItem, Keys keys)
        {
            ((ToolStripMenuItem)menuItem).ShortcutKeys = keys;
        }

        internal static void SetToolTipText(object item, object text)
        {
            ((ToolStripItem)item).ToolTipText = (string)text;
        }

        internal object GetOpenIcon()
        {
            return quickGreen.Properties.Resources.Open;
        }

        internal object GetSaveIcon()
        {
            return quickGreen.Properties.Resources.Save;
        }

        internal object GetReportViewIcon()
        {
            return quickGreen.Properties.Resources.reportView;
        }

        internal static void SetItemImage(object item, object image)
        {
            ((ToolStripItem)item).Image = (System.Drawing.Image)image;
        }

        internal object GetUndoIcon()
        {
            return quickGreen.Properties.Resources.Undo;
        }

        internal object GetRedoIcon()
        {
            return quickGreen.Properties.Resources.Redo;
        }

        internal object GetUndoHistoryIcon()
        {
            return quickGreen.Properties.Resources.UndoHistory;
        }

        internal object GetSetBackgroundFromScreenIcon()
        {
            return quickGreen.Properties.Resources.setBGFromScreen;
        }

        internal object GetSetBackgroundFromClipboardIcon()
        {
            return quickGreen.Properties.Resources.setBGFromClipboard;
        }

        internal static void SetCheckOnClick(object menuItem, bool checkOnClick)
        {
            ((ToolStripMenuItem)menuItem).CheckOnClick = checkOnClick;
        }

        internal static void SetCheckState(object menuItem, CheckState checkState)
        {
            ((ToolStripMenuItem)menuItem).CheckState = checkState;
        }

        internal object GetJunctionGeometryIcon()
        {
            return quickGreen.Properties.Resources.junctionGeometryView;
        }

        internal static void SetShortcutKeyDisplay(object menuItem, object text)
        {
            ((ToolStripMenuItem)menuItem).ShortcutKeyDisplayString = (string)text;
        }

        internal object GetZoomFitIcon()
        {
            return quickGreen.Properties.Resources.zoomFitBG;
        }

        internal object GetLaneConflictIcon()
        {
            return quickGreen.Properties.Resources.laneConflictView;
        }

        internal object GetPedCrossingsIcon()
        {
            return quickGreen.Properties.Resources.pedCrossingsView;
        }

        internal object GetTrafficPedConflictIcon()
        {
            return quickGreen.Properties.Resources.trafficPedConflictDistancesView;
        }

        internal object GetPhasesIcon()
        {
            return quickGreen.Properties.Resources.phasesView;
        }

        internal static void SetAutoSize(object item, bool autoSize)
        {
            ((ToolStripItem)item).AutoSize = autoSize;
        }

        internal static void SetDisplayStyle(object item, ToolStripItemDisplayStyle style)
        {
            ((ToolStripItem)item).DisplayStyle = style;
        }

        internal static void SetSpring(object label, bool spring)
        {
            ((ToolStripStatusLabel)label).Spring = spring;
        }

        internal static void SetTextAlign(object item, ContentAlignment alignment)
        {
            ((ToolStripItem)item).TextAlign = alignment;
        }

        internal static void SetShowReadOnly(object dialog, bool showReadOnly)
        {
            ((OpenFileDialog)dialog).ShowReadOnly = showReadOnly;
        }

        internal static void SetDialogTitle(object dialog, object title)
        {
            ((FileDialog)dialog).Title = (string)title;
        }

        internal Color GetMagentaColor()
        {
            return System.Drawing.Color.Magenta;
        }

        internal static void SetImageTransparentColor(object item, Color color)
        {
            ((ToolStripItem)item).ImageTransparentColor = color;
        }

        internal object GetAuditLogIcon()
        {
            return quickGreen.Properties.Resources.auditLogView;
        }

        internal object GetIntergreenIcon()
        {
            return quickGreen.Properties.Resources.intergreenMatrixView;
        }

        internal Color GetControlLightColor()
        {
            return System.Drawing.SystemColors.ControlLightLight;
        }

        internal static void SetFlatStyle(object button, FlatStyle style)
        {
            ((ButtonBase)button).FlatStyle = style;
        }

        internal static void SetTabStop(object control, bool tabStop)
        {
            ((Control)control).TabStop = tabStop;
        }

        internal static void SetAllowDrop(object control, bool allowDrop)
        {
            ((Control)control).AllowDrop = allowDrop;
        }

        internal static void SetAutoScaleDimensions(object container, SizeF dimensions)
        {
            ((ContainerControl)container).AutoScaleDimensions = dimensions;
        }

        internal static void SetAutoScaleMode(object container, AutoScaleMode mode)
        {
            ((ContainerControl)container).AutoScaleMode = mode;
        }

        internal static void SetClientSize(object form, Size size)
        {
            ((Form)form).ClientSize = size;
        }

        internal static object GetControls(object control)
        {
            return ((Control)control).Controls;
        }

        internal static void AddControl(object controls, object control)
        {
            ((Control.ControlCollection)controls).Add((System.Windows.Forms.Control)control);
        }

        internal static object GetResourceObject(object resourceManager, object name)
        {
            // ResourceManager.GetObject returns null when no resource has that name.
            return ((System.Resources.ResourceManager)resourceManager).GetObject((string)name);
        }

        internal static void SetIcon(object form, object icon)
        {
            ((Form)form).Icon = (System.Drawing.Icon)icon;
        }

        internal static void SetIsMdiContainer(object form, bool isMdiContainer)
        {
            ((Form)form).IsMdiContainer = isMdiContainer;
        }

        internal static void SetKeyPreview(object form, bool keyPreview)
        {
            ((Form)form).KeyPreview = keyPreview;
        }

        internal static void SetFormName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        internal static void AddFormClosingHandler(object form, object handler)
        {
            ((Form)form).FormClosing += (FormClosingEventHandler)handler;
        }

        internal static void AddLoadHandler(object form, object handler)
        {
            ((Form)form).Load += (EventHandler)handler;
        }

        internal static void AddShownHandler(object form, object handler)
        {
            ((Form)form).Shown += (EventHandler)handler;
        }
    }
}
