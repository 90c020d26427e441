/*
 * Collects a caption and notes for one entry, plus a read-only timestamp, and hands them back
 * through the Caption, Notes and Timestamp properties once the form closes. The constructor flag
 * picks the mode: a new entry starts blank and stamps the current local time, while an edit shows
 * values the caller put into the properties before the form loads. Each text box rejects empty
 * text when it loses focus, using the error provider, and copies its text into the backing field
 * only after that check passes. The OK button re-runs every check before it sets the OK result and
 * closes. Most control work goes through small static helpers that cast an object-typed field to
 * its control type and make one framework call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs
{
    public class InputDialog : Form
    {
        /// <summary>
        /// Read only in the Load handler. False resets the fields and creates a timestamp; true
        /// copies the existing property values into the controls.
        /// </summary>
        private readonly bool editMode;

        /// <summary>
        /// Typed as object, but every write in this class stores a string, and the Caption getter
        /// casts it back to string.
        /// </summary>
        private object caption;

        private object notes;

        private object timestamp;

        /// <summary>
        /// Owns the error provider, which is created with this container, so disposing it in
        /// Dispose also releases the provider.
        /// </summary>
        private object components;

        private object groupBox;

        private object notesLabel;

        private object captionTextBox;

        private object captionLabel;

        private object notesTextBox;

        private object timestampValueLabel;

        private object timestampLabel;

        private object cancelButton;

        private object okButton;

        private object errorProvider;

        /// <summary>
        /// PrepareRuntime runs before anything else. editMode is readonly, so it must be set here,
        /// before the Load handler that reads it is wired up.
        /// </summary>
        public InputDialog(bool editMode)
        {
            PrepareRuntime();
            this.editMode = editMode;
            InitializeComponent();
        }

        /// <summary>
        /// In edit mode the caller sets these before the form loads. After that, Caption and Notes
        /// change only when text passes validation, so a cancelled dialog keeps the last valid
        /// values.
        /// </summary>
        public string Caption
        {
            get { return (string)caption; }
            set { caption = value; }
        }

        public string Notes
        {
            get { return (string)notes; }
            set { notes = value; }
        }

        public string Timestamp
        {
            get { return (string)timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// EnableAllowFocusChange lets focus leave a box even when its Validating handler cancels.
        /// An empty field shows its error icon without trapping the user, and the OK button catches
        /// it later.
        /// </summary>
        private void InputDialog_Load(object sender, EventArgs e)
        {
            SetAutoValidate(this, AutoValidate.EnableAllowFocusChange);
            if (!editMode)
            {
                // Starting with empty strings means the properties return "" rather than null when
                // the user cancels before any field validates.
                caption = "";
                notes = "";
                // The timestamp is taken when the form loads, not when OK is pressed. It is
                // formatted with a format string looked up from resources.
                DateTime now = GetNow();
                timestamp = now.ToString((string)LookupString(7244));
                SetText(timestampValueLabel, timestamp);
            }
            else
            {
                // Edit mode shows whatever the caller set. An unset property leaves its field
                // null, and that null is passed on as the control's text.
                SetText(captionTextBox, caption);
                SetText(notesTextBox, notes);
                SetText(timestampValueLabel, timestamp);
            }
        }

        private void captionTextBox_Enter(object sender, EventArgs e)
        {
            ((TextBoxBase)captionTextBox).SelectAll();
        }

        /// <summary>
        /// Return moves focus to the next tab-stop control, wrapping at the end. Leaving the
        /// caption box this way fires its Validating handler.
        /// </summary>
        private void captionTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                MoveFocusForward(this, captionTextBox, true, true, true, true);
            }
        }

        /// <summary>
        /// Only zero-length text fails, so a caption made of spaces passes. Cancelling the event
        /// stops Validated from running, so the caption field keeps its previous value.
        /// </summary>
        private void captionTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (GetLength(((Control)captionTextBox).Text) == 0)
            {
                ShowError(errorProvider, captionTextBox, LookupString(7290));
                SetCancelFlag(e, true);
            }
            else
            {
                // An empty message clears the error icon left by an earlier failed check.
                ShowError(errorProvider, captionTextBox, "");
            }
        }

        /// <summary>
        /// Reached only when Validating did not cancel, so this never stores empty text.
        /// </summary>
        private void captionTextBox_Validated(object sender, EventArgs e)
        {
            caption = ((Control)captionTextBox).Text;
        }

        private void notesTextBox_Enter(object sender, EventArgs e)
        {
            SelectAllText(notesTextBox);
        }

        /// <summary>
        /// Applies the same rule as the caption, with its own message, and sets Cancel directly
        /// instead of through SetCancelFlag.
        /// </summary>
        private void notesTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (GetLength(ReadText(notesTextBox)) == 0)
            {
                ShowError(errorProvider, notesTextBox, LookupString(7360));
                e.Cancel = true;
            }
            else
            {
                ShowError(errorProvider, notesTextBox, "");
            }
        }

        private void notesTextBox_Validated(object sender, EventArgs e)
        {
            notes = ReadText(notesTextBox);
        }

        /// <summary>
        /// ValidateAll runs Validating on every child, including boxes the user never entered. This
        /// catches a blank new entry. On failure the message box appears and the form stays open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (ValidateAll(this))
            {
                SetResult(this, DialogResult.OK);
                CloseForm(this);
            }
            else
            {
                ShowMessage(LookupString(7444), LookupString(1488));
            }
        }

        /// <summary>
        /// The button's DialogResult is already Cancel, so the form reports Cancel. The properties
        /// keep their last validated values.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            CloseForm(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                DisposeObject(components);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a group box holding the labels and text boxes, with OK and Cancel anchored to the
        /// form's bottom right, and wires the event handlers. Layout on the group box and form is
        /// suspended, and the error provider held in BeginInit, for the whole setup. These are
        /// released at the end in order: group box, provider, form. Within the group box the
        /// caption box has tab index 1 and the notes box 5, so Return in the caption box moves on
        /// to notes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(Type.GetTypeFromHandle(GetTypeHandle(33554453)));
            groupBox = new GroupBox();
            timestampValueLabel = new Label();
            timestampLabel = new Label();
            notesTextBox = new TextBox();
            notesLabel = new Label();
            captionTextBox = new TextBox();
            captionLabel = new Label();
            cancelButton = new Button();
            okButton = new Button();
            errorProvider = new ErrorProvider((IContainer)components);
            BeginPanelLayout(groupBox);
            BeginInitialize(errorProvider);
            SuspendFormLayout(this);

            SetAnchor(groupBox, AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            ((Control)groupBox).Controls.Add((Control)timestampValueLabel);
            AddControl(GetControls(groupBox), timestampLabel);
            AddControl(GetControls(groupBox), notesTextBox);
            AddControl(GetControls(groupBox), notesLabel);
            AddControl(((Control)groupBox).Controls, captionTextBox);
            AddControl(GetControls(groupBox), captionLabel);
            SetLocation(groupBox, new Point(12, 12));
            ((Control)groupBox).Name = (string)LookupString(6486);
            SetSize(groupBox, new Size(436, 294));
            SetTabIndex(groupBox, 0);
            ((GroupBox)groupBox).TabStop = false;

            SetAutoSize(timestampValueLabel, true);
            SetLocation(timestampValueLabel, new Point(87, 65));
            ((Control)timestampValueLabel).Name = (string)LookupString(7548);
            ((Control)timestampValueLabel).Size = new Size(140, 13);
            SetTabIndex(timestampValueLabel, 3);
            ((Control)timestampValueLabel).Text = (string)LookupString(7548);

            SetAutoSize(timestampLabel, true);
            SetLocation(timestampLabel, new Point(48, 65));
            ((Control)timestampLabel).Name = (string)LookupString(7602);
            SetSize(timestampLabel, new Size(30, 13));
            ((Control)timestampLabel).TabIndex = 2;
            SetText(timestampLabel, LookupString(7618));

            ((Control)notesTextBox).Anchor = AnchorStyles.Top
                | AnchorStyles.Bottom
                | AnchorStyles.Left
                | AnchorStyles.Right;
            SetLocation(notesTextBox, new Point(90, 95));
            ((TextBoxBase)notesTextBox).Multiline = true;
            ((Control)notesTextBox).Name = Resources3.ResourceStrings.xhw(7630);
            SetScrollBars(notesTextBox, ScrollBars.Vertical);
            SetSize(notesTextBox, new Size(317, 182));
            SetTabIndex(notesTextBox, 5);
            SetTag(notesTextBox, "");
            AddEnterHandler(notesTextBox, new EventHandler(notesTextBox_Enter));
            AddValidatingHandler(notesTextBox, new CancelEventHandler(notesTextBox_Validating));
            AddValidatedHandler(notesTextBox, new EventHandler(notesTextBox_Validated));

            SetAutoSize(notesLabel, true);
            SetLocation(notesLabel, new Point(18, 95));
            SetName(notesLabel, LookupString(7690));
            ((Control)notesLabel).Size = new Size(60, 13);
            SetTabIndex(notesLabel, 4);
            SetText(notesLabel, LookupString(7706));

            SetAnchor(captionTextBox, AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            SetLocation(captionTextBox, new Point(90, 31));
            SetName(captionTextBox, LookupString(7732));
            SetSize(captionTextBox, new Size(317, 20));
            SetTabIndex(captionTextBox, 1);
            AddEnterHandler(captionTextBox, new EventHandler(captionTextBox_Enter));
            AddKeyDownHandler(captionTextBox, new KeyEventHandler(captionTextBox_KeyDown));
            AddValidatingHandler(captionTextBox, new CancelEventHandler(captionTextBox_Validating));
            AddValidatedHandler(captionTextBox, new EventHandler(captionTextBox_Validated));

            SetAutoSize(captionLabel, true);
            SetLocation(captionLabel, new Point(19, 34));
            SetName(captionLabel, LookupString(7778));
            SetSize(captionLabel, new Size(59, 13));
            ((Control)captionLabel).TabIndex = 0;
            SetText(captionLabel, LookupString(7794));

            SetAnchor(cancelButton, AnchorStyles.Bottom | AnchorStyles.Right);
            SetDialogResultButton(cancelButton, DialogResult.Cancel);
            SetLocation(cancelButton, new Point(372, 315));
            SetName(cancelButton, Resources3.ResourceStrings.xhw(1840));
            SetSize(cancelButton, new Size(75, 23));
            ((Control)cancelButton).TabIndex = 2;
            ((Control)cancelButton).Text = (string)LookupString(1862);
            SetVisualStyleBackColor(cancelButton, true);
            AddClickHandler(cancelButton, new EventHandler(cancelButton_Click));

            ((Control)okButton).Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            SetLocation(okButton, new Point(291, 315));
            SetName(okButton, LookupString(274));
            SetSize(okButton, new Size(75, 23));
            SetTabIndex(okButton, 1);
            SetText(okButton, LookupString(288));
            ((ButtonBase)okButton).UseVisualStyleBackColor = true;
            AddClickHandler(okButton, new EventHandler(okButton_Click));

            SetContainerControl(errorProvider, this);

            SetAcceptButton(this, okButton);
            SetAutoScaleDimensions(this, new SizeF(6f, 13f));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            SetCancelButton(this, cancelButton);
            SetClientSize(this, new Size(460, 348));
            AddControl(GetChildControls(this), okButton);
            ((Control.ControlCollection)GetChildControls(this)).Add((Control)cancelButton);
            AddControl(GetChildControls(this), groupBox);
            Icon = (Icon)GetResourceObject(resources, LookupString(1434));
            SetMaximizeBox(this, false);
            MinimizeBox = false;
            SetControlName(this, LookupString(7818));
            SetSizeGripStyle(this, SizeGripStyle.Show);
            StartPosition = FormStartPosition.CenterParent;
            SetText(this, LookupString(7864));
            AddLoadHandler(this, new EventHandler(InputDialog_Load));
            ResumeLayoutDeferred(groupBox, false);
            ApplyLayout(groupBox);
            EndInitialize(errorProvider);
            ResumeFormLayout(this, false);
        }

        /// <summary>
        /// Runs InitializeResources once, before any instance exists or any LookupString call is
        /// made.
        /// </summary>
        static InputDialog()
        {
            InitializeResources();
        }

        /// <summary>
        /// Called first in the constructor, before any controls are built.
        /// </summary>
        internal static void PrepareRuntime()
        {
            Bootstrap.InitGuard.EnsureInitialized();
        }

        internal static void SetAutoValidate(object target, AutoValidate value)
        {
            ((ContainerControl)target).AutoValidate = value;
        }

        internal static void SetText(object target, object value)
        {
            ((Control)target).Text = (string)value;
        }

        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Returns object, so callers cast the result to string.
        /// </summary>
        internal static object LookupString(int id)
        {
            return Resources3.ResourceStrings.xhw(id);
        }

        /// <summary>
        /// The flags map in order to SelectNextControl's forward, tabStopOnly, nested and wrap
        /// arguments.
        /// </summary>
        internal static bool MoveFocusForward(object target, object start, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return ((Control)target).SelectNextControl((Control)start, forward, tabStopOnly, nested, wrap);
        }

        /// <summary>
        /// Throws on null. Callers pass control Text, which WinForms returns as "" rather than
        /// null.
        /// </summary>
        internal static int GetLength(object value)
        {
            return ((string)value).Length;
        }

        /// <summary>
        /// An empty message clears the error for that control.
        /// </summary>
        internal static void ShowError(object provider, object control, object message)
        {
            ((ErrorProvider)provider).SetError((Control)control, (string)message);
        }

        internal static void SetCancelFlag(object args, bool value)
        {
            ((CancelEventArgs)args).Cancel = value;
        }

        internal static void SelectAllText(object target)
        {
            ((TextBoxBase)target).SelectAll();
        }

        internal static object ReadText(object target)
        {
            return ((Control)target).Text;
        }

        /// <summary>
        /// True only if no child's Validating handler set Cancel.
        /// </summary>
        internal static bool ValidateAll(object target)
        {
            return ((ContainerControl)target).ValidateChildren();
        }

        /// <summary>
        /// The first argument is the body text and the second is the caption.
        /// </summary>
        internal static DialogResult ShowMessage(object text, object title)
        {
            return MessageBox.Show((string)text, (string)title);
        }

        internal static void SetResult(object target, DialogResult value)
        {
            ((Form)target).DialogResult = value;
        }

        internal static void CloseForm(object target)
        {
            ((Form)target).Close();
        }

        internal static void DisposeObject(object target)
        {
            ((IDisposable)target).Dispose();
        }

        /// <summary>
        /// Resolves an integer id to a runtime type handle. InitializeComponent uses it to choose
        /// the type whose resources supply the form icon.
        /// </summary>
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return Metadata.ModuleContext.GetRuntimeTypeHandle(token);
        }

        /// <summary>
        /// Paired with ResumeLayoutDeferred at the end of InitializeComponent.
        /// </summary>
        internal static void BeginPanelLayout(object target)
        {
            ((Control)target).SuspendLayout();
        }

        internal static void BeginInitialize(object target)
        {
            ((ISupportInitialize)target).BeginInit();
        }

        /// <summary>
        /// Paired with ResumeFormLayout, which is the last call in InitializeComponent.
        /// </summary>
        internal static void SuspendFormLayout(object target)
        {
            ((Control)target).SuspendLayout();
        }

        internal static void SetAnchor(object target, AnchorStyles value)
        {
            ((Control)target).Anchor = value;
        }

        /// <summary>
        /// Same result as GetChildControls. Both are used when building the control tree.
        /// </summary>
        internal static object GetControls(object target)
        {
            return ((Control)target).Controls;
        }

        internal static void AddControl(object collection, object control)
        {
            ((Control.ControlCollection)collection).Add((Control)control);
        }

        internal static void SetLocation(object target, Point value)
        {
            ((Control)target).Location = value;
        }

        internal static void SetSize(object target, Size value)
        {
            ((Control)target).Size = value;
        }

        internal static void SetTabIndex(object target, int value)
        {
            ((Control)target).TabIndex = value;
        }

        internal static void SetAutoSize(object target, bool value)
        {
            ((Control)target).AutoSize = value;
        }

        internal static void SetScrollBars(object target, ScrollBars value)
        {
            ((TextBox)target).ScrollBars = value;
        }

        internal static void SetTag(object target, object value)
        {
            ((Control)target).Tag = value;
        }

        internal static void AddEnterHandler(object target, object handler)
        {
            ((Control)target).Enter += (EventHandler)handler;
        }

        internal static void AddValidatingHandler(object target, object handler)
        {
            ((Control)target).Validating += (CancelEventHandler)handler;
        }

        internal static void AddValidatedHandler(object target, object handler)
        {
            ((Control)target).Validated += (EventHandler)handler;
        }

        internal static void SetName(object target, object value)
        {
            ((Control)target).Name = (string)value;
        }

        internal static void AddKeyDownHandler(object target, object handler)
        {
            ((Control)target).KeyDown += (KeyEventHandler)handler;
        }

        internal static void SetDialogResultButton(object target, DialogResult value)
        {
            ((Button)target).DialogResult = value;
        }

        internal static void SetVisualStyleBackColor(object target, bool value)
        {
            ((ButtonBase)target).UseVisualStyleBackColor = value;
        }

        internal static void AddClickHandler(object target, object handler)
        {
            ((Control)target).Click += (EventHandler)handler;
        }

        internal static void SetContainerControl(object provider, object container)
        {
            ((ErrorProvider)provider).ContainerControl = (ContainerControl)container;
        }

        internal static void SetAcceptButton(object target, object button)
        {
            ((Form)target).AcceptButton = (IButtonControl)button;
        }

        internal static void SetAutoScaleDimensions(object target, SizeF value)
        {
            ((ContainerControl)target).AutoScaleDimensions = value;
        }

        internal static void SetAutoScaleMode(object target, AutoScaleMode value)
        {
            ((ContainerControl)target).AutoScaleMode = value;
        }

        internal static void SetCancelButton(object target, object button)
        {
            ((Form)target).CancelButton = (IButtonControl)button;
        }

        internal static void SetClientSize(object target, Size value)
        {
            ((Form)target).ClientSize = value;
        }

        internal static object GetChildControls(object target)
        {
            return ((Control)target).Controls;
        }

        internal static object GetResourceObject(object manager, object name)
        {
            return ((System.Resources.ResourceManager)manager).GetObject((string)name);
        }

        internal static void SetMaximizeBox(object target, bool value)
        {
            ((Form)target).MaximizeBox = value;
        }

        internal static void SetControlName(object target, object value)
        {
            ((Control)target).Name = (string)value;
        }

        internal static void SetSizeGripStyle(object target, SizeGripStyle value)
        {
            ((Form)target).SizeGripStyle = value;
        }

        internal static void AddLoadHandler(object target, object handler)
        {
            ((Form)target).Load += (EventHandler)handler;
        }

        /// <summary>
        /// Called with false, so no layout runs here. ApplyLayout then lays out the group box
        /// explicitly.
        /// </summary>
        internal static void ResumeLayoutDeferred(object target, bool performLayout)
        {
            ((Control)target).ResumeLayout(performLayout);
        }

        internal static void ApplyLayout(object target)
        {
            ((Control)target).PerformLayout();
        }

        internal static void EndInitialize(object target)
        {
            ((ISupportInitialize)target).EndInit();
        }

        internal static void ResumeFormLayout(object target, bool performLayout)
        {
            ((Control)target).ResumeLayout(performLayout);
        }

        /// <summary>
        /// Prepares the resource strings that LookupString reads.
        /// </summary>
        internal static void InitializeResources()
        {
            Resources3.ResourceStrings.xhr();
        }
    }
}
