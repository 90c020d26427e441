/*
 * Shows the phases of the current controller in a three-column list and lets the user add phases
 * of four kinds, and edit, reorder and remove them. Every change follows one path: change the
 * phase collection reached through the data root's controller, store the affected phase in
 * selectedPhase, record an undo checkpoint on the view settings, then call UpdateData on the data
 * root with flag Sixteen (plus flag Four on removal). The form's own UpdateData rebuilds the list
 * only for notifications carrying flag Sixteen, and the rebuild reselects selectedPhase by
 * reference. An Application.Idle handler enables Edit and Remove from the current selection, and
 * both subscriptions are taken in the constructor and dropped on closing. The static helpers at
 * the end are one-line casts over WinForms and model calls that the rest of the form uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using App.Events2;
using ChangeFlags = App.Events2.FlagEventArgs.ChangeFlags;
using App.Routing;
using Conflicts.Manager;
using Conflicts.NoteStore;
using Conflicts.OverrideStore;
using Controllers;
using Documents;
using Host;
using MdiPinning;
using Metadata;
using Resources3;
using Signals3;
using TrafficSignals.Conflicts;
using TrafficSignals2;
using UndoCheckpoints;

namespace TrafficSignal.Phases
{
    public class PhaseEditorForm : PinnableMdiForm
    {
        /// <summary>
        /// The phase the next edit or removal acts on; set by list selection and by every add, and
        /// null when nothing is selected.
        /// </summary>
        private SignalPhase selectedPhase;
        private System.ComponentModel.IContainer components;
        private Button removePhaseButton;
        private Button addPhaseButton;
        private ListView phaseListView;
        private ColumnHeader letterColumnHeader;
        private ColumnHeader typeColumnHeader;
        private ColumnHeader participantsColumnHeader;
        private Button closeButton;
        private GroupBox phaseGroupBox;
        private Button editPhaseButton;
        private Button pedestrianButton;
        private Button indicativeArrowButton;
        private Button filterArrowButton;

        public PhaseEditorForm()
        {
            InitializeComponent();
            // Both handlers are removed again in FormClosing.
            AddIdleHandler(new EventHandler(OnIdle));
            ConflictAnalyzer.AddResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
        }

        /// <summary>
        /// Casts the static AppSettingsStore.DataRoot on every access rather than caching it, so
        /// each read sees whatever root is current at that moment.
        /// </summary>
        public ConflictAnalyzer DataRoot => (ConflictAnalyzer)GetDataRoot9();

        public override string FormName => (string)GetResourceString5(49892);

        /// <summary>
        /// Handler for the analyzer's results-changed event; notifications without flag Sixteen are
        /// ignored, so other kinds of change leave the list as it is.
        /// </summary>
        public void UpdateData(object obj, FlagEventArgs e)
        {
            if (IsDataValid(e))
            {
                UpdateControlValues();
            }
        }

        /// <summary>
        /// The first fill clears the two sample rows that InitializeComponent puts in the list.
        /// </summary>
        private void PhaseEditorForm_Load(object a, EventArgs b)
        {
            UpdateControlValues();
        }

        /// <summary>
        /// Rebuilds every row from the controller's phase collection: the phase letter, its type
        /// description, and the labels of its participants joined with a resource separator, then
        /// reselects selectedPhase if it is still in the collection.
        /// </summary>
        private void UpdateControlValues()
        {
            SetEnabled(phaseListView, true);
            ClearItems(phaseListView.Items);
            // -1 means the selected phase was not found in this pass; position counts rows from 1.
            int selectedIndex = -1;
            int position = 1;
            foreach (SignalPhase phase in (StopCollection)GetPhases(GetController(GetDataRoot9())))
            {
                ListViewItem listViewItem = new ListViewItem();
                SetTag(listViewItem, phase);
                SetItemText(listViewItem, GetPhaseLetter(phase));
                AddSubItem(GetSubItems(listViewItem), phase.DescribePhaseType());
                IEnumerable<string> participants = Enumerable.Select((IEnumerable<IDocumentPart>)phase.GetParticipants(), part => part.Label());
                string value = string.Join((string)GetResourceString5(95684), participants);
                AddSubItem(GetSubItems(listViewItem), value);
                AddItem(GetItems(phaseListView), listViewItem);
                // The match is by reference, so the phase object must be the one in the
                // collection; for example, if it is the third phase, position is 3 and
                // selectedIndex becomes 2.
                if ((object)phase == selectedPhase)
                {
                    selectedIndex = position - 1;
                }
                position++;
            }
            // Selecting, focusing and scrolling happen only when a match was found, so the rebuilt
            // list keeps the user's place after each refresh.
            if (selectedIndex > -1)
            {
                AddSelectedIndex(GetSelectedIndices(phaseListView), selectedIndex);
                SetFocused(((ListView.ListViewItemCollection)GetItems(phaseListView))[selectedIndex], true);
                FocusControl(phaseListView);
                EnsureItemVisible(phaseListView, selectedIndex);
            }
        }

        /// <summary>
        /// Adds a phase without setting its type, so it keeps whatever type GetOrCreateStop gives
        /// it.
        /// </summary>
        private void addPhaseButton_Click(object a, EventArgs b)
        {
            // GetPhaseCount returns the collection's next index rather than a count, and
            // GetPhaseAt gets or creates the stop at that index.
            int num = GetPhaseCount(((PhaseController)GetController(DataRoot)).Phases);
            SignalPhase phase = (SignalPhase)GetPhaseAt(GetPhases(GetController(DataRoot)), num);
            // Stored before the update so the rebuild that follows selects the new row.
            selectedPhase = phase;
            AddUndoCheckpoint(AppSettingsStore.GetViewSettings(), ConcatStrings(ResourceStrings.GetString(95690), phase.PhaseLetter));
            // Flag Sixteen is the flag UpdateData checks, so this change can refresh this list.
            UpdateDataRoot(DataRoot, this, new FlagEventArgs(ChangeFlags.Sixteen));
        }

        /// <summary>
        /// Same path as the plain add, but the new phase's type is set to FilterArrow before the
        /// checkpoint and the update.
        /// </summary>
        private void filterArrowButton_Click(object a, EventArgs b)
        {
            int num = GetPhaseCount(GetPhases(GetController(DataRoot)));
            SignalPhase phase = (SignalPhase)GetPhaseAt(((PhaseController)GetController(DataRoot)).Phases, num);
            SetPhaseType(phase, SignalPhase.ePhaseType.FilterArrow);
            selectedPhase = phase;
            AppSettingsStore.GetViewSettings().CreateUndoCheckpoint(string.Concat(ResourceStrings.GetString(95740), (string)GetPhaseLetter(phase)));
            UpdateDataRoot(DataRoot, this, new FlagEventArgs(ChangeFlags.Sixteen));
        }

        /// <summary>
        /// Same path as the plain add, with the new phase set to IndicativeArrow before the
        /// checkpoint and the update.
        /// </summary>
        private void indicativeArrowButton_Click(object a, EventArgs b)
        {
            int num = GetPhaseCount(((PhaseController)GetController(DataRoot)).Phases);
            SignalPhase phase = (SignalPhase)GetPhaseAt(((PhaseController)GetController(DataRoot)).Phases, num);
            phase.PhaseType = SignalPhase.ePhaseType.IndicativeArrow;
            selectedPhase = phase;
            AddUndoCheckpoint(AppSettingsStore.GetViewSettings(), string.Concat((string)GetResourceString5(95786), (string)GetPhaseLetter(phase)));
            UpdateDataRoot(DataRoot, this, new FlagEventArgs(ChangeFlags.Sixteen));
        }

        /// <summary>
        /// Same path as the plain add, with the new phase set to Pedestrian before the checkpoint
        /// and the update.
        /// </summary>
        private void pedestrianButton_Click(object a, EventArgs b)
        {
            int num = GetPhaseCount(DataRoot.Controller.Phases);
            SignalPhase phase = (SignalPhase)GetPhaseAt(GetPhases(GetController(DataRoot)), num);
            phase.PhaseType = SignalPhase.ePhaseType.Pedestrian;
            selectedPhase = phase;
            AddUndoCheckpoint(AppSettingsStore.GetViewSettings(), ConcatStrings(GetResourceString5(95852), GetPhaseLetter(phase)));
            UpdateDataRoot(DataRoot, this, new FlagEventArgs(ChangeFlags.Sixteen));
        }

        private void editPhaseButton_Click(object a, EventArgs b)
        {
            if (selectedPhase != null)
            {
                EditSelectedPhase();
            }
        }

        /// <summary>
        /// Opens the phase dialog on selectedPhase and applies only what changed: a new position, a
        /// new type, or both.
        /// </summary>
        private void EditSelectedPhase()
        {
            SignalPhaseForm dialog = new SignalPhaseForm(selectedPhase);
            // Cancel or close leaves the phase untouched and records no undo entry.
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // Pressing OK without changing the index or the type also returns here, so an empty
            // edit adds no undo checkpoint and sends no update.
            if (GetDialogIndex(dialog) == GetPhaseIndex(selectedPhase) && GetDialogPhaseType(dialog) == selectedPhase.PhaseType)
            {
                return;
            }
            // The move runs before the type change; both are followed by a single checkpoint and a
            // single update.
            if (GetDialogIndex(dialog) != GetPhaseIndex(selectedPhase))
            {
                MoveStopTo(dialog);
            }
            if (GetDialogPhaseType(dialog) != selectedPhase.PhaseType)
            {
                SetPhaseType(selectedPhase, dialog.CurrentPhase());
            }
            ((UndoManager)GetUndoManager()).CreateUndoCheckpoint((string)ConcatStrings(GetResourceString5(95906), GetPhaseLetter(selectedPhase)));
            // GetCheckFlags returns flag Sixteen, so this notification passes the filter in
            // UpdateData.
            DataRoot.UpdateData(this, new FlagEventArgs(GetCheckFlags()));
        }

        /// <summary>
        /// Passes selectedPhase and the index chosen in the dialog to the collection's MoveStop.
        /// </summary>
        private void MoveStopTo(SignalPhaseForm dialog)
        {
            InsertPhase(GetPhases(GetController(DataRoot)), selectedPhase, GetDialogIndex(dialog));
        }

        private void removePhaseButton_Click(object a, EventArgs b)
        {
            // Removal clears the phase's conflict overrides and conflict notes in the analyzer's
            // results view while the phase is still in the collection, then removes the phase
            // itself.
            if (selectedPhase != null)
            {
                ((PhaseConflictOverrideStore)GetConflictOverrides(GetCurrentPhaseSet(DataRoot))).RemoveOverridesAtPhase(selectedPhase);
                AddConflictNote(GetConflictNotes(GetCurrentPhaseSet(DataRoot)), selectedPhase);
                // The number is read before removal because it feeds both the choice of the next
                // selection and the undo message.
                int phaseIndex = GetPhaseIndex(selectedPhase);
                ((StopCollection)GetPhases(GetController(DataRoot))).RemoveStop(selectedPhase);
                // Selects the stop now holding the removed phase's number when that number is
                // within the new count, otherwise the last phase; for example, removing number 5
                // of 5 leaves a count of 4, so 5 > 4 picks the last phase. If the collection is
                // now empty, LastOrDefault gives null and the idle handler disables Edit and
                // Remove.
                selectedPhase = ((phaseIndex <= ((StopCollection)GetPhases(GetController(DataRoot))).GetCount()) ? ((StopCollection)GetPhases(GetController(DataRoot))).GetStop(phaseIndex) : Enumerable.LastOrDefault((IEnumerable<SignalPhase>)GetPhases(GetController(DataRoot))));
                AddUndoCheckpoint(GetUndoManager(), string.Format(ResourceStrings.GetString(95962), phaseIndex));
                // Flag Four is sent along with flag Sixteen on removal only.
                DataRoot.UpdateData(this, new FlagEventArgs(GetCheckFlags() | GetDetailFlags()));
            }
        }

        /// <summary>
        /// The phase comes from the row's Tag, set in UpdateControlValues; deselection clears it,
        /// so Edit and Remove turn off on the next idle pass.
        /// </summary>
        private void phaseListView_ItemSelectionChanged(object a, ListViewItemSelectionChangedEventArgs b)
        {
            if (b.IsSelected)
            {
                selectedPhase = (SignalPhase)GetItemPhase(GetSelectedItem(b));
            }
            else
            {
                selectedPhase = null;
            }
        }

        /// <summary>
        /// Double-click is a shortcut for the Edit button and follows the same null check.
        /// </summary>
        private void phaseListView_MouseDoubleClick(object a, MouseEventArgs b)
        {
            if (selectedPhase != null)
            {
                EditSelectedPhase();
            }
        }

        private void closeButton_Click(object a, EventArgs b)
        {
            CloseForm(this);
        }

        /// <summary>
        /// Runs on every Application.Idle, so button state follows selectedPhase without each
        /// handler having to update the buttons.
        /// </summary>
        private void OnIdle(object a, EventArgs b)
        {
            SetEnabled(removePhaseButton, selectedPhase != null);
            SetEnabled(editPhaseButton, selectedPhase != null);
        }

        private void PhaseEditorForm_FormClosing(object a, FormClosingEventArgs b)
        {
            if (!this.Validate())
            {
                b.Cancel = false;
            }
            // Application.Idle is a static event; while this handler stays attached, the closed
            // form stays reachable and keeps receiving idle calls.
            RemoveIdleHandler(new EventHandler(OnIdle));
            ConflictAnalyzer.RemoveResultsChangedHandler(new EventHandler<FlagEventArgs>(UpdateData));
        }

        /// <summary>
        /// Disposes the designer component container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                DisposeObject9(components);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a group box holding the list on the left and a column of top-right
        /// anchored buttons (add, filter arrow, indicative arrow, pedestrian, edit, remove, in tab
        /// order 1 to 6), with Close below it. Layout is suspended on the group box and the form
        /// until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            ListViewItem firstSampleItem = new ListViewItem(new string[3]
            {
                (string)GetResourceString5(96028),
                (string)GetResourceString5(71464),
                ResourceStrings.GetString(96034)
            }, -1);
            ListViewItem secondSampleItem = new ListViewItem(new string[3]
            {
                ResourceStrings.GetString(96044),
                ResourceStrings.GetString(96050),
                (string)GetResourceString5(96068)
            }, -1);
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(GetTypeByHandle(ModuleContext.GetRuntimeTypeHandle(33554651)));
            removePhaseButton = new Button();
            addPhaseButton = new Button();
            phaseListView = new ListView();
            letterColumnHeader = new ColumnHeader();
            typeColumnHeader = new ColumnHeader();
            participantsColumnHeader = new ColumnHeader();
            closeButton = new Button();
            phaseGroupBox = new GroupBox();
            pedestrianButton = new Button();
            indicativeArrowButton = new Button();
            filterArrowButton = new Button();
            editPhaseButton = new Button();
            phaseGroupBox.SuspendLayout();
            SuspendFormLayout(this);
            removePhaseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            SetLocation(removePhaseButton, new System.Drawing.Point(240, 244));
            SetName(removePhaseButton, GetResourceString5(96082));
            removePhaseButton.Size = new System.Drawing.Size(112, 23);
            removePhaseButton.TabIndex = 6;
            SetCaption(removePhaseButton, GetResourceString5(96114));
            SetUseVisualStyle(removePhaseButton, true);
            AddClickHandler(removePhaseButton, new EventHandler(removePhaseButton_Click));
            SetAnchor(addPhaseButton, AnchorStyles.Top | AnchorStyles.Right);
            SetLocation(addPhaseButton, new System.Drawing.Point(240, 22));
            SetName(addPhaseButton, ResourceStrings.GetString(96142));
            SetSize9(addPhaseButton, new System.Drawing.Size(112, 38));
            SetTabIndex(addPhaseButton, 1);
            SetCaption(addPhaseButton, GetResourceString5(96182));
            SetUseVisualStyle(addPhaseButton, true);
            addPhaseButton.Click += new EventHandler(addPhaseButton_Click);
            SetAnchor(phaseListView, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            AddColumns(GetColumns(phaseListView), new ColumnHeader[3]
            {
                letterColumnHeader,
                typeColumnHeader,
                participantsColumnHeader
            });
            SetFullRowSelect(phaseListView, true);
            SetGridLines(phaseListView, true);
            phaseListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            SetHideSelection(phaseListView, false);
            SetStateImageIndex(firstSampleItem, 0);
            SetStateImageIndex(secondSampleItem, 0);
            AddItems(phaseListView.Items, new ListViewItem[2] { firstSampleItem, secondSampleItem });
            SetLocation(phaseListView, new System.Drawing.Point(6, 19));
            SetName(phaseListView, GetResourceString5(96238));
            SetSize9(phaseListView, new System.Drawing.Size(217, 291));
            SetTabIndex(phaseListView, 0);
            SetCompatibleStateImage(phaseListView, false);
            SetView(phaseListView, View.Details);
            AddItemSelectionHandler(phaseListView, new ListViewItemSelectionChangedEventHandler(phaseListView_ItemSelectionChanged));
            AddMouseDoubleClickHandler(phaseListView, new MouseEventHandler(phaseListView_MouseDoubleClick));
            SetHeaderText(letterColumnHeader, GetResourceString5(96260));
            SetHeaderWidth(letterColumnHeader, 30);
            typeColumnHeader.Text = (string)GetResourceString5(65458);
            typeColumnHeader.TextAlign = HorizontalAlignment.Center;
            SetHeaderWidth(typeColumnHeader, 92);
            SetHeaderText(participantsColumnHeader, GetResourceString5(50764));
            SetHeaderAlignment(participantsColumnHeader, HorizontalAlignment.Center);
            SetHeaderWidth(participantsColumnHeader, 50);
            SetAnchor(closeButton, AnchorStyles.Bottom | AnchorStyles.Right);
            SetLocation(closeButton, new System.Drawing.Point(300, 343));
            closeButton.Name = (string)GetResourceString5(60130);
            SetSize9(closeButton, new System.Drawing.Size(75, 23));
            SetTabIndex(closeButton, 1);
            SetCaption(closeButton, GetResourceString5(8474));
            SetUseVisualStyle(closeButton, true);
            AddClickHandler(closeButton, new EventHandler(closeButton_Click));
            SetAnchor(phaseGroupBox, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            AddControl(GetControls9(phaseGroupBox), pedestrianButton);
            AddControl(GetControls9(phaseGroupBox), indicativeArrowButton);
            AddControl(GetControls9(phaseGroupBox), filterArrowButton);
            phaseGroupBox.Controls.Add(phaseListView);
            ((Control.ControlCollection)GetControls9(phaseGroupBox)).Add(editPhaseButton);
            AddControl(phaseGroupBox.Controls, removePhaseButton);
            AddControl(GetControls9(phaseGroupBox), addPhaseButton);
            SetLocation(phaseGroupBox, new System.Drawing.Point(11, 11));
            SetName(phaseGroupBox, GetResourceString5(6706));
            SetSize9(phaseGroupBox, new System.Drawing.Size(364, 326));
            SetTabIndex(phaseGroupBox, 0);
            SetTabStop(phaseGroupBox, false);
            SetAnchor(pedestrianButton, AnchorStyles.Top | AnchorStyles.Right);
            SetLocation(pedestrianButton, new System.Drawing.Point(240, 154));
            SetName(pedestrianButton, ResourceStrings.GetString(96270));
            SetSize9(pedestrianButton, new System.Drawing.Size(112, 38));
            SetTabIndex(pedestrianButton, 4);
            SetCaption(pedestrianButton, ResourceStrings.GetString(96316));
            SetUseVisualStyle(pedestrianButton, true);
            AddClickHandler(pedestrianButton, new EventHandler(pedestrianButton_Click));
            SetAnchor(indicativeArrowButton, AnchorStyles.Top | AnchorStyles.Right);
            indicativeArrowButton.Location = new System.Drawing.Point(240, 110);
            SetName(indicativeArrowButton, GetResourceString5(96360));
            indicativeArrowButton.Size = new System.Drawing.Size(112, 38);
            SetTabIndex(indicativeArrowButton, 3);
            SetCaption(indicativeArrowButton, ResourceStrings.GetString(96416));
            SetUseVisualStyle(indicativeArrowButton, true);
            AddClickHandler(indicativeArrowButton, new EventHandler(indicativeArrowButton_Click));
            filterArrowButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            SetLocation(filterArrowButton, new System.Drawing.Point(240, 66));
            SetName(filterArrowButton, GetResourceString5(96472));
            SetSize9(filterArrowButton, new System.Drawing.Size(112, 38));
            filterArrowButton.TabIndex = 2;
            SetCaption(filterArrowButton, GetResourceString5(96510));
            SetUseVisualStyle(filterArrowButton, true);
            filterArrowButton.Click += new EventHandler(filterArrowButton_Click);
            SetAnchor(editPhaseButton, AnchorStyles.Top | AnchorStyles.Right);
            SetLocation(editPhaseButton, new System.Drawing.Point(240, 215));
            SetName(editPhaseButton, ResourceStrings.GetString(96546));
            SetSize9(editPhaseButton, new System.Drawing.Size(112, 23));
            SetTabIndex(editPhaseButton, 5);
            editPhaseButton.Text = (string)GetResourceString5(95660);
            SetUseVisualStyle(editPhaseButton, true);
            AddClickHandler(editPhaseButton, new EventHandler(editPhaseButton_Click));
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            SetAutoScaleMode(this, AutoScaleMode.Font);
            SetClientSize8(this, new System.Drawing.Size(386, 381));
            AddControl(this.Controls, closeButton);
            AddControl(this.Controls, phaseGroupBox);
            this.DoubleBuffered = true;
            SetIcon(this, (System.Drawing.Icon)GetResourceObject(componentResourceManager, GetResourceString5(1434)));
            SetMaximizeBox(this, false);
            SetMinimizeBox(this, false);
            SetMinimumSize(this, new System.Drawing.Size(378, 356));
            SetFormName(this, ResourceStrings.GetString(96574));
            this.Padding = new Padding(8, 8, 8, 3);
            SetSizeGripStyle(this, SizeGripStyle.Show);
            SetCaption(this, ResourceStrings.GetString(64946));
            AddFormClosingHandler(this, new FormClosingEventHandler(PhaseEditorForm_FormClosing));
            AddLoadHandler5(this, new EventHandler(PhaseEditorForm_Load));
            phaseGroupBox.ResumeLayout(false);
            ResumeFormLayout(this, false);
        }

        /// <summary>
        /// Runs once before the first instance or static member is used, so resource strings are
        /// ready before InitializeComponent reads them.
        /// </summary>
        static PhaseEditorForm()
        {
            InitializeStrings();
        }

        /// <summary>
        /// Takes the handler as an object and casts it to EventHandler; RemoveIdleHandler does the
        /// reverse.
        /// </summary>
        internal static void AddIdleHandler(object a)
        {
            Application.Idle += (EventHandler)a;
        }

        /// <summary>
        /// Reads the static data root; DataRoot casts the result to ConflictAnalyzer.
        /// </summary>
        internal static object GetDataRoot9()
        {
            return AppSettingsStore.DataRoot;
        }

        internal static object GetResourceString5(int a)
        {
            return ResourceStrings.GetString(a);
        }

        /// <summary>
        /// Throws InvalidCastException if the argument is not a FlagEventArgs; the result is true
        /// only when flag Sixteen is set.
        /// </summary>
        internal static bool IsDataValid(object a)
        {
            return ((FlagEventArgs)a).HasFlagSixteen();
        }

        internal static void SetEnabled(object a, bool b)
        {
            ((Control)a).Enabled = b;
        }

        internal static void ClearItems(object a)
        {
            ((ListView.ListViewItemCollection)a).Clear();
        }

        /// <summary>
        /// The controller is reached through the ConflictAnalyzer, and the phases through the
        /// controller.
        /// </summary>
        internal static object GetController(object a)
        {
            return ((ConflictAnalyzer)a).Controller;
        }

        internal static object GetPhases(object a)
        {
            return ((PhaseController)a).Phases;
        }

        internal static void SetTag(object a, object b)
        {
            ((ListViewItem)a).Tag = b;
        }

        internal static object GetPhaseLetter(object a)
        {
            return ((SignalPhase)a).PhaseLetter;
        }

        internal static void SetItemText(object a, object b)
        {
            ((ListViewItem)a).Text = (string)b;
        }

        internal static object GetSubItems(object a)
        {
            return ((ListViewItem)a).SubItems;
        }

        internal static object AddSubItem(object a, object b)
        {
            return ((ListViewItem.ListViewSubItemCollection)a).Add((string)b);
        }

        internal static object GetItems(object a)
        {
            return ((ListView)a).Items;
        }

        internal static object AddItem(object a, object b)
        {
            return ((ListView.ListViewItemCollection)a).Add((ListViewItem)b);
        }

        internal static void DisposeObject9(object a)
        {
            ((IDisposable)a).Dispose();
        }

        internal static object GetSelectedIndices(object a)
        {
            return ((ListView)a).SelectedIndices;
        }

        internal static int AddSelectedIndex(object a, int b)
        {
            return ((ListView.SelectedIndexCollection)a).Add(b);
        }

        internal static void SetFocused(object a, bool b)
        {
            ((ListViewItem)a).Focused = b;
        }

        internal static bool FocusControl(object a)
        {
            return ((Control)a).Focus();
        }

        internal static void EnsureItemVisible(object a, int b)
        {
            ((ListView)a).EnsureVisible(b);
        }

        /// <summary>
        /// Returns GetNextIndex of the StopCollection, which the add handlers use as the position
        /// for a new phase.
        /// </summary>
        internal static int GetPhaseCount(object a)
        {
            return ((StopCollection)a).GetNextIndex();
        }

        /// <summary>
        /// Gets or creates the stop at the given index, so an index past the end still yields a
        /// phase.
        /// </summary>
        internal static object GetPhaseAt(object a, int b)
        {
            return ((StopCollection)a).GetOrCreateStop(b);
        }

        /// <summary>
        /// Concatenates two strings; used to build undo messages from a resource prefix and a phase
        /// letter.
        /// </summary>
        internal static object ConcatStrings(object a, object b)
        {
            return (string)a + (string)b;
        }

        internal static void AddUndoCheckpoint(object a, object b)
        {
            ((UndoManager)a).CreateUndoCheckpoint((string)b);
        }

        internal static void UpdateDataRoot(object a, object b, object c)
        {
            ((ConflictAnalyzer)a).UpdateData(b, (FlagEventArgs)c);
        }

        internal static void SetPhaseType(object a, SignalPhase.ePhaseType b)
        {
            ((SignalPhase)a).PhaseType = b;
        }

        internal static int GetDialogIndex(object a)
        {
            return ((SignalPhaseForm)a).PhaseIndex();
        }

        /// <summary>
        /// The phase's number from GetNumber, compared with the dialog's index and used as the
        /// removal position.
        /// </summary>
        internal static int GetPhaseIndex(object a)
        {
            return ((SignalPhase)a).GetNumber();
        }

        internal static SignalPhase.ePhaseType GetDialogPhaseType(object a)
        {
            return ((SignalPhaseForm)a).CurrentPhase();
        }

        /// <summary>
        /// Moves an existing phase to the new index with MoveStop.
        /// </summary>
        internal static void InsertPhase(object a, object b, int c)
        {
            ((StopCollection)a).MoveStop((SignalPhase)b, c);
        }

        /// <summary>
        /// Returns the view settings; callers cast them to UndoManager to create checkpoints.
        /// </summary>
        internal static object GetUndoManager()
        {
            return AppSettingsStore.GetViewSettings();
        }

        /// <summary>
        /// Flag Sixteen, the flag that UpdateData checks for.
        /// </summary>
        internal static ChangeFlags GetCheckFlags()
        {
            return FlagEventArgs.GetFlagSixteen();
        }

        /// <summary>
        /// The analyzer's results view, which callers cast to PhaseConflictManager to reach its
        /// override and note stores.
        /// </summary>
        internal static object GetCurrentPhaseSet(object a)
        {
            return ((ConflictAnalyzer)a).GetResultsView();
        }

        internal static object GetConflictOverrides(object a)
        {
            return ((PhaseConflictManager)a).PhaseConflictOverrides;
        }

        internal static object GetConflictNotes(object a)
        {
            return ((PhaseConflictManager)a).PhaseConflictNotes;
        }

        /// <summary>
        /// Calls RemoveNotesAtPhase, dropping the conflict notes of the given phase.
        /// </summary>
        internal static void AddConflictNote(object a, object b)
        {
            ((PhaseConflictNoteStore)a).RemoveNotesAtPhase((SignalPhase)b);
        }

        /// <summary>
        /// Flag Four, added to flag Sixteen only when a phase is removed.
        /// </summary>
        internal static ChangeFlags GetDetailFlags()
        {
            return FlagEventArgs.GetFlagFour();
        }

        internal static object GetSelectedItem(object a)
        {
            return ((ListViewItemSelectionChangedEventArgs)a).Item;
        }

        /// <summary>
        /// Reads back the SignalPhase that UpdateControlValues stored in the row's Tag.
        /// </summary>
        internal static object GetItemPhase(object a)
        {
            return ((ListViewItem)a).Tag;
        }

        internal static void CloseForm(object a)
        {
            ((Form)a).Close();
        }

        internal static void RemoveIdleHandler(object a)
        {
            Application.Idle -= (EventHandler)a;
        }

        /// <summary>
        /// Resolves the form's type from a runtime handle so the resource manager can find its
        /// embedded resources, such as the icon.
        /// </summary>
        internal static Type GetTypeByHandle(RuntimeTypeHandle a)
        {
            return Type.GetTypeFromHandle(a);
        }

        internal static void SuspendFormLayout(object a)
        {
            ((Control)a).SuspendLayout();
        }

        internal static void SetLocation(object a, System.Drawing.Point b)
        {
            ((Control)a).Location = b;
        }

        internal static void SetName(object a, object b)
        {
            ((Control)a).Name = (string)b;
        }

        internal static void SetCaption(object a, object b)
        {
            ((Control)a).Text = (string)b;
        }

        internal static void SetUseVisualStyle(object a, bool b)
        {
            ((ButtonBase)a).UseVisualStyleBackColor = b;
        }

        internal static void AddClickHandler(object a, object b)
        {
            ((Control)a).Click += (EventHandler)b;
        }

        internal static void SetAnchor(object a, AnchorStyles b)
        {
            ((Control)a).Anchor = b;
        }

        internal static void SetSize9(object a, System.Drawing.Size b)
        {
            ((Control)a).Size = b;
        }

        internal static void SetTabIndex(object a, int b)
        {
            ((Control)a).TabIndex = b;
        }

        internal static object GetColumns(object a)
        {
            return ((ListView)a).Columns;
        }

        internal static void AddColumns(object a, object b)
        {
            ((ListView.ColumnHeaderCollection)a).AddRange((ColumnHeader[])b);
        }

        internal static void SetFullRowSelect(object a, bool b)
        {
            ((ListView)a).FullRowSelect = b;
        }

        internal static void SetGridLines(object a, bool b)
        {
            ((ListView)a).GridLines = b;
        }

        internal static void SetHideSelection(object a, bool b)
        {
            ((ListView)a).HideSelection = b;
        }

        internal static void SetStateImageIndex(object a, int b)
        {
            ((ListViewItem)a).StateImageIndex = b;
        }

        internal static void AddItems(object a, object b)
        {
            ((ListView.ListViewItemCollection)a).AddRange((ListViewItem[])b);
        }

        internal static void SetCompatibleStateImage(object a, bool b)
        {
            ((ListView)a).UseCompatibleStateImageBehavior = b;
        }

        internal static void SetView(object a, View b)
        {
            ((ListView)a).View = b;
        }

        internal static void AddItemSelectionHandler(object a, object b)
        {
            ((ListView)a).ItemSelectionChanged += (ListViewItemSelectionChangedEventHandler)b;
        }

        internal static void AddMouseDoubleClickHandler(object a, object b)
        {
            ((Control)a).MouseDoubleClick += (MouseEventHandler)b;
        }

        internal static void SetHeaderText(object a, object b)
        {
            ((ColumnHeader)a).Text = (string)b;
        }

        internal static void SetHeaderWidth(object a, int b)
        {
            ((ColumnHeader)a).Width = b;
        }

        internal static void SetHeaderAlignment(object a, HorizontalAlignment b)
        {
            ((ColumnHeader)a).TextAlign = b;
        }

        internal static object GetControls9(object a)
        {
            return ((Control)a).Controls;
        }

        internal static void AddControl(object a, object b)
        {
            ((Control.ControlCollection)a).Add((Control)b);
        }

        internal static void SetTabStop(object a, bool b)
        {
            ((GroupBox)a).TabStop = b;
        }

        internal static void SetAutoScaleMode(object a, AutoScaleMode b)
        {
            ((ContainerControl)a).AutoScaleMode = b;
        }

        internal static void SetClientSize8(object a, System.Drawing.Size b)
        {
            ((Form)a).ClientSize = b;
        }

        /// <summary>
        /// Reads an object resource by name; the result is cast to Icon when setting the form icon.
        /// </summary>
        internal static object GetResourceObject(object a, object b)
        {
            return ((System.Resources.ResourceManager)a).GetObject((string)b);
        }

        internal static void SetIcon(object a, object b)
        {
            ((Form)a).Icon = (System.Drawing.Icon)b;
        }

        internal static void SetMaximizeBox(object a, bool b)
        {
            ((Form)a).MaximizeBox = b;
        }

        internal static void SetMinimizeBox(object a, bool b)
        {
            ((Form)a).MinimizeBox = b;
        }

        internal static void SetMinimumSize(object a, System.Drawing.Size b)
        {
            ((Control)a).MinimumSize = b;
        }

        internal static void SetFormName(object a, object b)
        {
            ((Control)a).Name = (string)b;
        }

        internal static void SetSizeGripStyle(object a, SizeGripStyle b)
        {
            ((Form)a).SizeGripStyle = b;
        }

        internal static void AddFormClosingHandler(object a, object b)
        {
            ((Form)a).FormClosing += (FormClosingEventHandler)b;
        }

        internal static void AddLoadHandler5(object a, object b)
        {
            ((Form)a).Load += (EventHandler)b;
        }

        internal static void ResumeFormLayout(object a, bool b)
        {
            ((Control)a).ResumeLayout(b);
        }

        /// <summary>
        /// Prepares ResourceStrings so that later GetString calls can return text.
        /// </summary>
        internal static void InitializeStrings()
        {
            ResourceStrings.Initialize();
        }
    }
}
