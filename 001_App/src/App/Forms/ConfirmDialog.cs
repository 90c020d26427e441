/*
 * Builds a fixed dialog with a message label across the top, a details label inside a group box,
 * and an OK button that closes it with DialogResult.OK. The static constructor initializes
 * Resources3.ResourceStrings, and the instance constructor runs the runtime guard before
 * InitializeComponent. Control fields are object-typed and are set through static casting helpers.
 * Most text comes from ResourceStrings by id, but the details text takes two steps: an id yields a
 * key, and that key is then read from the form's own ComponentResourceManager.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace App.Forms
{
    internal class ConfirmDialog : Form
    {
        private object components;
        private object messageLabel;
        private object detailsLabel;
        private object okButton;
        private object detailsGroupBox;

        internal ConfirmDialog()
        {
            InitializeRuntime();
            InitializeComponent();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Closes a dialog shown with ShowDialog and returns OK; this is the only click handler
            // that InitializeComponent wires up.
            SetDialogResult(this, DialogResult.OK);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                var container = this.components;
                if (container != null)
                {
                    // DisposeObject casts to IDisposable, so components must hold a disposable
                    // object whenever it is set.
                    DisposeObject(container);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The group box's layout is suspended before the form's and resumed before it, and neither
        /// resume requests a layout pass. detailsLabel is added to the group box, so its (6,16)
        /// position is relative to the box at (16,99). In the 652x348 client area the OK button
        /// spans x 463 to 640, which matches the message label's right edge at 13+627 and leaves a
        /// 12-pixel margin.
        /// </summary>
        private void InitializeComponent()
        {
            var Resources = new ComponentResourceManager(typeof(ConfirmDialog));
            this.messageLabel = new Label();
            this.detailsLabel = new Label();
            this.okButton = new Button();
            this.detailsGroupBox = new GroupBox();
            ((Control)this.detailsGroupBox).SuspendLayout();
            SuspendControlLayout(this);
            ((Control)this.messageLabel).Anchor = (AnchorStyles.Left | AnchorStyles.Top) | AnchorStyles.Right;
            ((Control)this.messageLabel).Font = new Font((string)GetResourceText(58138), 9f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SetLocation(this.messageLabel, new Point(13, 13));
            SetName(this.messageLabel, GetResourceText(7778));
            SetSize(this.messageLabel, new Size(627, 83));
            SetTabIndex(this.messageLabel, 0);
            ((Control)this.messageLabel).Text = (string)GetResourceText(152116);
            ((Control)this.detailsLabel).Anchor = ((((AnchorStyles.Left | AnchorStyles.Top) | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            ((Control)this.detailsLabel).Font = new Font((string)GetResourceText(58138), 9f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            SetLocation(this.detailsLabel, new Point(6, 16));
            SetName(this.detailsLabel, GetResourceText(7690));
            SetSize(this.detailsLabel, new Size(612, 172));
            ((Control)this.detailsLabel).TabIndex = 1;
            SetText(this.detailsLabel, GetResourceString(Resources, GetResourceText(152498)));
            ((Control)this.okButton).Size = new Size(177, 23);
            SetTabIndex(this.okButton, 2);
            SetUseVisualStyleBackColor(this.okButton, true);
            SetName(this.okButton, GetResourceText(152524));
            SetText(this.okButton, GetResourceText(152554));
            AddClickHandler(this.okButton, new EventHandler(OkButton_Click));
            SetAnchor(this.okButton, (AnchorStyles.Bottom | AnchorStyles.Right));
            SetLocation(this.okButton, new Point(463, 313));
            ((Control.ControlCollection)GetControlCollection(this.detailsGroupBox)).Add((Control)this.detailsLabel);
            SetLocation(this.detailsGroupBox, new Point(16, 99));
            SetName(this.detailsGroupBox, GetResourceText(6486));
            SetSize(this.detailsGroupBox, new Size(624, 191));
            ((Control)this.detailsGroupBox).TabIndex = 3;
            SetTabStop(this.detailsGroupBox, false);
            SetAnchor(this.detailsGroupBox, ((AnchorStyles.Left | AnchorStyles.Top) | AnchorStyles.Right));
            this.ShowInTaskbar = false;
            SetAutoScaleDimensions(this, new SizeF(6f, 13f));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            ClientSize = new Size(652, 348);
            AddControl(GetChildControls(this), this.okButton);
            AddControl(GetChildControls(this), this.messageLabel);
            AddControl(GetChildControls(this), this.detailsGroupBox);
            SetControlName(this, GetResourceText(152600));
            SetShowIcon(this, false);
            SetStartPosition(this, FormStartPosition.CenterParent);
            SetText(this, GetResourceText(152630));
            ResumeControlLayout(this.detailsGroupBox, false);
            ResumeFormLayout(this, false);
        }

        static ConfirmDialog()
        {
            InitializeStatics();
        }

        internal static void InitializeRuntime()
        {
            Bootstrap.InitGuard.EnsureInitialized();
        }

        internal static void SetDialogResult(object target, DialogResult value)
        {
            ((Form)target).DialogResult = value;
        }

        internal static void DisposeObject(object target)
        {
            ((IDisposable)target).Dispose();
        }

        internal static void SuspendControlLayout(object target)
        {
            ((Control)target).SuspendLayout();
        }

        internal static object GetResourceText(int id)
        {
            return Resources3.ResourceStrings.GetString(id);
        }

        internal static void SetLocation(object target, Point value)
        {
            ((Control)target).Location = value;
        }

        internal static void SetName(object target, object value)
        {
            ((Control)target).Name = (string)value;
        }

        internal static void SetSize(object target, Size value)
        {
            ((Control)target).Size = value;
        }

        internal static void SetTabIndex(object target, int value)
        {
            ((Control)target).TabIndex = value;
        }

        internal static void SetAnchor(object target, AnchorStyles value)
        {
            ((Control)target).Anchor = value;
        }

        /// <summary>
        /// Reads a key from the form's own resource manager; ResourceManager.GetString returns null
        /// when the key is not found.
        /// </summary>
        internal static object GetResourceString(object resourceManager, object name)
        {
            return ((System.Resources.ResourceManager)resourceManager).GetString((string)name);
        }

        internal static void SetText(object target, object value)
        {
            ((Control)target).Text = (string)value;
        }

        internal static void SetUseVisualStyleBackColor(object target, bool value)
        {
            ((ButtonBase)target).UseVisualStyleBackColor = value;
        }

        internal static void AddClickHandler(object target, object handler)
        {
            ((Control)target).Click += (EventHandler)handler;
        }

        internal static object GetControlCollection(object target)
        {
            return ((Control)target).Controls;
        }

        internal static void SetTabStop(object target, bool value)
        {
            ((GroupBox)target).TabStop = value;
        }

        internal static void SetAutoScaleDimensions(object target, SizeF value)
        {
            ((ContainerControl)target).AutoScaleDimensions = value;
        }

        internal static void SetAutoScaleMode(object target, AutoScaleMode value)
        {
            ((ContainerControl)target).AutoScaleMode = value;
        }

        internal static object GetChildControls(object target)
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

        internal static void SetShowIcon(object target, bool value)
        {
            ((Form)target).ShowIcon = value;
        }

        internal static void SetStartPosition(object target, FormStartPosition value)
        {
            ((Form)target).StartPosition = value;
        }

        internal static void ResumeControlLayout(object target, bool performLayout)
        {
            ((Control)target).ResumeLayout(performLayout);
        }

        /// <summary>
        /// Makes the same call as ResumeControlLayout, used here for the form itself.
        /// </summary>
        internal static void ResumeFormLayout(object target, bool performLayout)
        {
            ((Control)target).ResumeLayout(performLayout);
        }

        /// <summary>
        /// Called from the static constructor, so the resource table is ready before any
        /// GetResourceText call in this class.
        /// </summary>
        internal static void InitializeStatics()
        {
            Resources3.ResourceStrings.Initialize();
        }
    }
}
