/*
 * Shows a caller-supplied string in a read-only, multiline text box, with one button that closes
 * the dialog and one that copies the text to the clipboard. The static constructor initializes
 * Resources3.ResourceStrings before any instance exists, because every caption and control name is
 * fetched from it by integer id. Controls are kept in object-typed fields and configured through
 * small static helpers that cast each object back to the WinForms type they set. The constructor
 * has to build the controls before it sets the text, because textBox is null until
 * InitializeComponent runs.
 */
using System;
using System.Windows.Forms;


namespace App.Dialogs2
{
    public class TextViewerDialog : Form
    {
        private object components;
        /// <summary>
        /// Created in InitializeComponent and typed as object, so each helper casts it back;
        /// passing the wrong control type fails with InvalidCastException at that call.
        /// </summary>
        private object textBox;
        private object closeButton;
        private object copyButton;

        /// <summary>
        /// Runs the runtime guard first, then builds the controls, then fills the box; swapping the
        /// last two steps would dereference a null textBox.
        /// </summary>
        public TextViewerDialog(string text)
        {
            InitializeRuntime();
            this.InitializeComponent();
            SetText(this.textBox, text);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // For a form shown with ShowDialog, assigning DialogResult closes it and hands OK back
            // to the caller.
            SetDialogResult(this, DialogResult.OK);
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            // Reads the box's current text, which still holds the constructor's argument because
            // the box is read-only, then shows a message box with a resource string.
            CopyToClipboard(GetText(this.textBox));
            ShowMessage(GetResourceText(152670));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is disposed only when disposing is true and it is non-null; base
                // disposal runs in every case.
                var container = this.components;
                if (container != null)
                {
                    ((IDisposable)container).Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout, sets up all three controls and the form, then resumes without a layout
        /// pass and calls PerformLayout once. The box is anchored on all four sides, so it grows
        /// with the form, and the buttons stay pinned to the bottom corners. With word wrap off and
        /// both scroll bars, long lines scroll sideways. In the 429x229 client area the box spans x
        /// 13 to 417 and y 13 to 185, and both buttons sit at y 194 to 217.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox = new TextBox();
            this.closeButton = new Button();
            this.copyButton = new Button();
            SuspendControlLayout(this);
            SetAnchor(this.textBox, ((((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right) | AnchorStyles.Top)));
            SetLocation(this.textBox, new System.Drawing.Point(13, 13));
            SetMultiline(this.textBox, true);
            SetName(this.textBox, GetResourceText(152740));
            SetReadOnly(this.textBox, true);
            SetScrollBars(this.textBox, ScrollBars.Both);
            SetSize(this.textBox, new System.Drawing.Size(404, 172));
            SetTabIndex(this.textBox, 0);
            SetWordWrap(this.textBox, false);
            SetAnchor(this.closeButton, AnchorStyles.Bottom | AnchorStyles.Right);
            SetUseVisualStyleBackColor(this.closeButton, true);
            SetName(this.closeButton, GetResourceText(64014));
            AddClickHandler(this.closeButton, new EventHandler(this.CloseButton_Click));
            SetLocation(this.closeButton, new System.Drawing.Point(341, 194));
            SetSize(this.closeButton, new System.Drawing.Size(75, 23));
            SetTabIndex(this.closeButton, 1);
            SetText(this.closeButton, GetResourceText(8474));
            ((Control)this.copyButton).Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            ((Control)this.copyButton).Location = new System.Drawing.Point(13, 194);
            ((Control)this.copyButton).Name = (string)GetResourceText(412);
            ((Control)this.copyButton).Size = new System.Drawing.Size(109, 23);
            ((Control)this.copyButton).TabIndex = 2;
            ((Control)this.copyButton).Text = (string)GetResourceText(58254);
            ((ButtonBase)this.copyButton).UseVisualStyleBackColor = true;
            ((Control)this.copyButton).Click += new EventHandler(this.CopyButton_Click);
            SetAutoScaleDimensions(this, new System.Drawing.SizeF(6f, 13f));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            SetClientSize(this, new System.Drawing.Size(429, 229));
            AddControl(GetControlCollection(this), this.copyButton);
            AddControl(GetControlCollection(this), this.closeButton);
            AddControl(GetControlCollection(this), this.textBox);
            SetControlName(this, GetResourceText(152772));
            this.ShowIcon = false;
            SetShowInTaskbar(this, false);
            SetStartPosition(this, FormStartPosition.CenterParent);
            SetText(this, Resources3.ResourceStrings.GetString(152822));
            this.ResumeLayout(false);
            PerformControlLayout(this);
        }

        /// <summary>
        /// Runs once before the first instance is created or any static member is used, so
        /// GetResourceText can always look up ids.
        /// </summary>
        static TextViewerDialog()
        {
            Resources3.ResourceStrings.Initialize();
        }

        internal static void InitializeRuntime()
        {
            Bootstrap.InitGuard.EnsureInitialized();
        }

        internal static void SetText(object target, object value)
        {
            ((Control)target).Text = (string)value;
        }

        internal static void SetDialogResult(object target, DialogResult value)
        {
            ((Form)target).DialogResult = value;
        }

        internal static object GetText(object target)
        {
            return ((Control)target).Text;
        }

        internal static void CopyToClipboard(object text)
        {
            Clipboard.SetText((string)text);
        }

        internal static object GetResourceText(int id)
        {
            return Resources3.ResourceStrings.GetString(id);
        }

        internal static DialogResult ShowMessage(object text)
        {
            return MessageBox.Show((string)text);
        }

        internal static void SuspendControlLayout(object target)
        {
            ((Control)target).SuspendLayout();
        }

        internal static void SetAnchor(object target, AnchorStyles value)
        {
            ((Control)target).Anchor = value;
        }

        internal static void SetLocation(object target, System.Drawing.Point value)
        {
            ((Control)target).Location = value;
        }

        internal static void SetMultiline(object target, bool value)
        {
            ((TextBoxBase)target).Multiline = value;
        }

        internal static void SetName(object target, object value)
        {
            ((Control)target).Name = (string)value;
        }

        internal static void SetReadOnly(object target, bool value)
        {
            ((TextBoxBase)target).ReadOnly = value;
        }

        internal static void SetScrollBars(object target, ScrollBars value)
        {
            ((TextBox)target).ScrollBars = value;
        }

        internal static void SetSize(object target, System.Drawing.Size value)
        {
            ((Control)target).Size = value;
        }

        internal static void SetTabIndex(object target, int value)
        {
            ((Control)target).TabIndex = value;
        }

        internal static void SetWordWrap(object target, bool value)
        {
            ((TextBoxBase)target).WordWrap = value;
        }

        /// <summary>
        /// Adds the handler instead of replacing one, so calling this twice for a button runs the
        /// handler twice per click.
        /// </summary>
        internal static void AddClickHandler(object target, object handler)
        {
            ((Control)target).Click += (EventHandler)handler;
        }

        internal static void SetUseVisualStyleBackColor(object target, bool value)
        {
            ((ButtonBase)target).UseVisualStyleBackColor = value;
        }

        internal static void SetAutoScaleDimensions(object target, System.Drawing.SizeF value)
        {
            ((ContainerControl)target).AutoScaleDimensions = value;
        }

        internal static void SetAutoScaleMode(object target, AutoScaleMode value)
        {
            ((ContainerControl)target).AutoScaleMode = value;
        }

        internal static void SetClientSize(object target, System.Drawing.Size value)
        {
            ((Form)target).ClientSize = value;
        }

        internal static object GetControlCollection(object target)
        {
            return ((Control)target).Controls;
        }

        internal static void AddControl(object collection, object control)
        {
            ((Control.ControlCollection)collection).Add((Control)control);
        }

        internal static void SetControlName(object target, object value)
        {
            ((Control)target).Name = (string)value;
        }

        internal static void SetShowInTaskbar(object target, bool value)
        {
            ((Form)target).ShowInTaskbar = value;
        }

        internal static void SetStartPosition(object target, FormStartPosition value)
        {
            ((Form)target).StartPosition = value;
        }

        internal static void PerformControlLayout(object target)
        {
            ((Control)target).PerformLayout();
        }
    }
}
