#define xcode

namespace UndoCheckpoints
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Xml.Linq;


    public class UndoManager
    {
        private readonly List<XElement> checkpoints;        // List of whole-document snapshots, one per checkpoint
        private int currentCheckpoint;                      // Current undo-checkpoint # (if 0, no checkpoints exist)

        private bool isRestoring;                           // true while one or more undo-checkpoints are
        // being restored; otherwise, false
        private object pendingOperation;                    // non-null if a cancellable operation is underway

        #if xcode
        
        public UndoManager() {
            EnsureInitialized();
            checkpoints = new List<XElement>();
            currentCheckpoint = 0;
            isRestoring = false;
            pendingOperation = null;
        }

        /// <summary>
        /// This read-only method returns this document's undo-checkpoint number
        /// </summary>
        [SpecialName]
        public int GetCurrentCheckpointNumber() { return currentCheckpoint; }

        /// <summary>
        /// This read-only method returns the # of undo-checkpoints that are currently saved
        /// </summary>
        [SpecialName]
        public int GetCheckpointCount() { return checkpoints.Count; }

        /// <summary>
        /// This read-only method returns whether or not a cancellable operation is underway
        /// </summary>
        [SpecialName]
        public bool HasPendingOperation() { return pendingOperation != null; }

        /// <summary>
        /// This read-only method returns this document's undo-checkpoint action text.
        /// If there is no current undo-checkpoint or it has no action text, the default text is returned.
        /// </summary>
        [SpecialName]
        public string GetUndoText() {
            if (currentCheckpoint < 1) return (string) GetResourceString(7052);

            object attribute = GetAttribute(GetCheckpoint(currentCheckpoint), ToXName(GetResourceString(51420)));
            object text = attribute != null ? GetAttributeValue(attribute) : null;
            return (string) (text ?? GetResourceString(7052));
        }

        /// <summary>
        /// This read-only method returns the undo-checkpoint action text that would be restored if
        /// the user chooses to redo.  If there isn't another undo-checkpoint to restore, or it has
        /// no action text, the default text is returned.
        /// </summary>
        [SpecialName]
        public string GetRedoText() {
            if (currentCheckpoint >= GetListCount(checkpoints)) return (string) GetResourceString(7124);

            object attribute = GetAttribute(GetCheckpoint(currentCheckpoint + 1), ToXName(GetResourceString(51420)));
            string text = attribute != null ? ((XAttribute) attribute).Value : null;
            return text ?? Resources3.ResourceStrings.xhw(7124);
        }

        /// <summary>
        /// This enumeration yields the number, action text and creation time of every saved undo-checkpoint.
        /// </summary>
        [SpecialName]
        public IEnumerable<Records.LogEntry> GetCheckpointSummaries() {
            var number = 1;
            foreach (XElement checkpoint in checkpoints) {
                string text = checkpoint.Attribute(Resources3.ResourceStrings.xhw(51420))?.Value ?? "";

                // Get the undo-checkpoint's date/time
                XAttribute timeAttribute = checkpoint.Attribute((XName) ToXName(GetResourceString(51472)));
                var time = DateTime.Parse(timeAttribute?.Value, CultureInfo.InvariantCulture);
                yield return new Records.LogEntry(number, text, time);
                number++;
            }
        }

        #endif

        /// <summary>
        /// This method is called after the user does something significant.  Each significant
        /// operation performed by the user is saved as a checkpoint.
        /// </summary>
        /// <param name="strUndoCheckpointActionText">The checkpoint description</param>
        public void CreateUndoCheckpoint(string strUndoCheckpointActionText) { CreateUndoCheckpoint(strUndoCheckpointActionText, GetNow()); }

        public void CreateUndoCheckpoint(string strUndoCheckpointActionText, DateTime checkpointCreationTime) {
            LogMessage(string.Format((string) GetResourceString(51698), currentCheckpoint + 1, strUndoCheckpointActionText), GetCurrentUser(),
                App.Logging.Engine.Logger.LogLevel.Information, GetResourceString(51774), Resources3.ResourceStrings.xhw(51928), 93);

            //  also record elapsed time to create/save the undo-checkpoint Xml
            Stopwatch a = Stopwatch.StartNew();

            SetDataDirty(true);

            // A new checkpoint ends any cancellable operation
            pendingOperation = null;

            // If there are any undone checkpoints, remove all Xml snapshots after this
            // checkpoint number.  Since the user decided to do something after undoing
            // some operations, we can no longer let him redo those actions after an Undo.
            RemoveUndoneCheckpoints();

            XElement checkpoint = new XElement((XName) ToXName(Resources3.ResourceStrings.xhw(51388)));
            checkpoint.Add(new XAttribute((XName) ToXName(GetResourceString(51420)), strUndoCheckpointActionText));
            AddChild(checkpoint, new XAttribute((XName) ToXName(GetResourceString(51472)), checkpointCreationTime.ToString(CultureInfo.InvariantCulture)));

            XElement junctionElement = (XElement) ResolveElement(GetDataRoot(), false);
            AddChild(checkpoint, junctionElement);

            XElement laneElement = LaneXmlWriting.LaneXmlWriter.BuildLaneXml(GetDataRoot());
            checkpoint.Add(laneElement);

            XElement conflictElement = (XElement) ExtractElement(GetDataRoot());
            AddChild(checkpoint, conflictElement);

            // Add this checkpoint to our checkpoint collection
            checkpoints.Add(checkpoint);
            currentCheckpoint++;

            // Trace checkpoint to the log
            StopTimer(a);
            LogMessage(FormatMessageWithTime(GetResourceString(51972), currentCheckpoint, strUndoCheckpointActionText, GetElapsed(a).TotalMilliseconds), GetCurrentUser(),
                App.Logging.Engine.Logger.LogLevel.Information, Resources3.ResourceStrings.xhw(51774), GetResourceString(51928), 128);
        }

        /// <summary>
        /// This method takes a snapshot of the current undo-related document data so that
        /// the user can cancel the forthcoming operation.
        /// </summary>
        /// <param name="strUndoCheckpointActionText">The description of the pending operation</param>
        public void StartCancellableOperation(string strUndoCheckpointActionText) {
            object pending = pendingOperation;
            App.Logging.Engine.Logger.Log(FormatString(GetResourceString(52090), pending != null ? GetAttributeByName(pending, ToXName(GetResourceString(51420))) : null), GetCurrentUser(),
                App.Logging.Engine.Logger.LogLevel.Detail, (string) GetResourceString(51774), (string) GetResourceString(52154), 136);

            if (pendingOperation != null) {
                throw new InvalidOperationException((string) ConcatStrings(GetResourceString(52208), GetAttribute(pendingOperation, ToXName(GetResourceString(51420)))?.ToString()));
            }

            XElement a_ = new XElement((XName) ToXName(GetResourceString(51388)));
            AddChild(a_, new XAttribute((XName) ToXName(GetResourceString(51420)), strUndoCheckpointActionText));
            AddChild(a_, new XAttribute((XName) ToXName(GetResourceString(51472)), GetNow().ToString((IFormatProvider) GetInvariantCulture())));

            XElement junctionElement = (XElement) ResolveElement(Host.AppSettingsStore.DataRoot, false);
            a_.Add(junctionElement);

            XElement laneElement = (XElement) CloneElement(GetDataRoot());
            AddChild(a_, laneElement);

            XElement conflictElement = (XElement) ExtractElement(GetDataRoot());
            a_.Add(conflictElement);

            pendingOperation = a_; // Cancellable operation is in progress if pendingOperation != null

            object started = pendingOperation;
            LogMessage(FormatString(Resources3.ResourceStrings.xhw(52386), started != null ? GetAttributeByName(started, ToXName(GetResourceString(51420))) : null), GetCurrentUser(),
                App.Logging.Engine.Logger.LogLevel.Detail, GetResourceString(51774), GetResourceString(52154), 164);
        }

        /// <summary>
        /// This method restores the document from the snapshot taken when the cancellable
        /// operation was started, and ends that operation.
        /// </summary>
        public void CommitPendingOperation() {
            if (pendingOperation == null) throw new InvalidOperationException(Resources3.ResourceStrings.xhw(52446));

            isRestoring = true;

            //  save the shown image source
            object diagram = GetCurrentItem(Host.AppSettingsStore.DataRoot);
            bool hadContent = diagram != null && ((App.Drawing2.ImageElement) diagram).HasContent();
            App.Imaging.ImageBase a = ((App.Drawing2.ImageElement) GetCurrentItem(GetDataRoot()))?.GetSource();

            ClearSelection(((TrafficSignals.Conflicts.ConflictAnalyzer) GetDataRoot()).SelectedItems);

            BeginDataUpdate();
            EndDataUpdate();

            object a_ = pendingOperation;
            XElement b = (XElement) GetChildElement(a_, ToXName(GetResourceString(51534)));
            RestoreElement(GetDataRoot(), b);

            XElement a1 = (XElement) GetChildElement(a_, ToXName(Resources3.ResourceStrings.xhw(51554)));
            JunctionXmlLoading.JunctionXmlLoader.LoadJunctions(GetDataRoot(), a1);

            XElement c = ((XContainer) a_).Element((XName) ToXName(GetResourceString(51302)));
            App.Conflicts.Loading.ConflictSettingsLoader.Load(GetDataRoot(), c);

            // Restore the shown image source
            if (hadContent && ((TrafficSignals.Conflicts.ConflictAnalyzer) GetDataRoot()).GetDiagram() != null) {
                ((App.Drawing2.ImageElement) GetCurrentItem(GetDataRoot())).SetSource(a);
            }

            isRestoring = false;
            pendingOperation = null;
        }

        /// <summary>
        /// This method ends a cancellable operation and discards its snapshot.
        /// </summary>
        public void EndCancellableOperation() {
            // If a cancellable operation is not in progress,
            // the caller has lifetime management bugs.
            if (pendingOperation == null) throw new InvalidOperationException(Resources3.ResourceStrings.xhw(52554));

            pendingOperation = null;
        }

        /// <summary>
        /// This method restores the document to the state saved in the given checkpoint.
        /// </summary>
        public void UndoToCheckpoint(int checkpointNum) {
            LogMessage(FormatString(Resources3.ResourceStrings.xhw(52640), checkpointNum), GetCurrentUser(),
                App.Logging.Engine.Logger.LogLevel.Information, Resources3.ResourceStrings.xhw(51774), GetResourceString(52702), 221);

            CancelRecalculation(GetDataRoot());

            isRestoring = true;

            //  save the shown image source
            object diagram = GetCurrentItem(Host.AppSettingsStore.DataRoot);
            bool hadContent = diagram != null && ((App.Drawing2.ImageElement) diagram).HasContent();
            App.Imaging.ImageBase a = ((App.Drawing2.ImageElement) GetCurrentItem(GetDataRoot()))?.GetSource();

            ClearSelection(Host.AppSettingsStore.DataRoot.SelectedItems);

            BeginDataUpdate();
            EndDataUpdate();

            // Restore the document from Xml
            XElement b = GetCheckpoint(checkpointNum);
            XElement a_ = b.Element((XName) ToXName(GetResourceString(51534)));
            App.ProjectImport.ProjectReader.ReadProjectHeader(Host.AppSettingsStore.DataRoot, a_);

            XElement a1 = (XElement) GetChildElement(b, (XName) (string) GetResourceString(51554));
            ReplaceElement(Host.AppSettingsStore.DataRoot, a1);

            XElement c = (XElement) GetChildElement(b, ToXName(GetResourceString(51302)));
            App.Conflicts.Loading.ConflictSettingsLoader.Load(GetDataRoot(), c);

            // Record the current checkpoint
            currentCheckpoint = checkpointNum;
            SetDataDirty(true);

            // Restore the shown image source
            if (hadContent && GetCurrentItem(GetDataRoot()) != null) {
                ((App.Drawing2.ImageElement) GetCurrentItem(GetDataRoot())).SetSource(a);
            }

            isRestoring = false;

            LogMessage(FormatString(GetResourceString(52738), checkpointNum), GetCurrentUser(),
                App.Logging.Engine.Logger.LogLevel.Information, GetResourceString(51774), GetResourceString(52702), 262);
        }

        //
        //   helper methods
        //

        /// <summary>
        /// Removes all checkpoint snapshots after the current checkpoint number.  The user is
        /// reapplying action after choosing to Undo operations - they may no longer 'Redo'
        /// those actions after the 'Undo'.
        /// </summary>
        private void RemoveUndoneCheckpoints() {
            // Throw away the undone checkpoints
            for (var a = currentCheckpoint; a < checkpoints.Count; a++) {
                checkpoints[a] = null;
            }

            // Actually remove the null references (only keep from 0 to currentCheckpoint - 1)
            RemoveRange2(checkpoints, currentCheckpoint, GetListCount(checkpoints) - currentCheckpoint);
        }

        //
        //  internal Undo/Redo helpers
        //

        /// <summary>
        /// This method returns an Xml representation of the saved undo-checkpoints
        /// </summary>
        public XElement ExportCheckpoints() {
            XElement a_ = new XElement((XName) ToXName(GetResourceString(51354)));
            a_.Add(new XAttribute((XName) ToXName(GetResourceString(52796)), GetListCount(checkpoints)));

            foreach (XElement a_1 in checkpoints) {
                AddChild(a_, a_1);
            }

            return a_;
        }

        private XElement GetCheckpoint(int a) { return checkpoints[a - 1]; }

        #if xcode

        static UndoManager() {
            Resources3.ResourceStrings.xhr();
        }

        internal static void EnsureInitialized() {
            Bootstrap.InitGuard.EnsureInitialized();
        }

        internal static object GetResourceString(int a) {
            return Resources3.ResourceStrings.xhw(a);
        }

        internal static object ToXName(object a) {
            return (XName) (string) a;
        }

        internal static object GetAttribute(object a, object b) {
            return ((XElement) a).Attribute((XName) b);
        }

        internal static object GetAttributeValue(object a) {
            return ((XAttribute) a).Value;
        }

        internal static int GetListCount(object a) {
            return ((List<XElement>) a).Count;
        }

        internal static DateTime GetNow() {
            return DateTime.Now;
        }

        internal static object GetCurrentUser() {
            return jm.DebugAppender.GetDebugSettings();
        }

        internal static void LogMessage(object a, object b, App.Logging.Engine.Logger.LogLevel c, object e, object i, int k) {
            App.Logging.Engine.Logger.Log(a, b, c, (string) e, (string) i, k);
        }

        internal static void SetDataDirty(bool a) {
            Host.AppSettingsStore.SetIsDirty(a);
        }

        internal static void AddChild(object a, object b) {
            ((XContainer) a).Add(b);
        }

        internal static object GetDataRoot() {
            return Host.AppSettingsStore.DataRoot;
        }

        internal static object ResolveElement(object a, bool b) {
            return JunctionXml.JunctionXmlWriter.BuildJunctionElement(a, b);
        }

        internal static object ExtractElement(object a) {
            return App.Conflicts.Writing.ConflictSettingsWriter.BuildConflictElement(a);
        }

        internal static void StopTimer(object a) {
            ((Stopwatch) a).Stop();
        }

        internal static TimeSpan GetElapsed(object a) {
            return ((Stopwatch) a).Elapsed;
        }

        internal static object FormatMessageWithTime(object a, object b, object c, object e) {
            return string.Format((string) a, b, c, e);
        }

        internal static object GetAttributeByName(object a, object b) {
            return ((XElement) a).Attribute((XName) b);
        }

        internal static object FormatString(object a, object b) {
            return string.Format((string) a, b);
        }

        internal static object ConcatStrings(object a, object b) {
            return ((string) a) + (string) b;
        }

        internal static object GetInvariantCulture() {
            return CultureInfo.InvariantCulture;
        }

        internal static object CloneElement(object a) {
            return LaneXmlWriting.LaneXmlWriter.BuildLaneXml(a);
        }

        internal static object GetCurrentItem(object a) {
            return ((TrafficSignals.Conflicts.ConflictAnalyzer) a).GetDiagram();
        }

        internal static void ClearSelection(object a) {
            ((Selection.SelectionSet) a).Clear();
        }

        internal static void BeginDataUpdate() {
            Host.AppSettingsStore.ClearDataRoot();
        }

        internal static void EndDataUpdate() {
            Host.AppSettingsStore.CreateDataRoot();
        }

        internal static object GetChildElement(object a, object b) {
            return ((XContainer) a).Element((XName) b);
        }

        internal static void RestoreElement(object a, object b) {
            App.ProjectImport.ProjectReader.ReadProjectHeader(a, b);
        }

        internal static void CancelRecalculation(object a) {
            ((TrafficSignals.Conflicts.ConflictAnalyzer) a).CancelResultRecalculation();
        }

        internal static void ReplaceElement(object a, object b) {
            JunctionXmlLoading.JunctionXmlLoader.LoadJunctions(a, b);
        }

        internal static void RemoveRange2(object a, int b, int c) {
            ((List<XElement>) a).RemoveRange(b, c);
        }

        #endif
    }
}
