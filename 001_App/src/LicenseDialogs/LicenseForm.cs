/*
 * Builds a fixed-size dialog that shows licence fields read from a licence manager. The user can
 * copy those fields to the clipboard, pass them to Process.Start inside a composed string, or
 * close the dialog. The constructor runs InitializeComponent, stores the manager and fills the
 * read-only text box from BuildLicenceDetails. Both button handlers call BuildLicenceDetails
 * again, so each one reads the licence at the moment of the click. Almost every control or library
 * call goes through a static helper that takes object arguments and casts them, so a wrong
 * argument type shows up only at runtime as an InvalidCastException.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using LogicNP.CryptoLicensing;

namespace LicenseDialogs
{
    internal class LicenseForm : Form
    {
        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so
        /// ResourceStrings is ready before InitializeComponent looks up any text by id.
        /// </summary>
        static LicenseForm()
        {
            Resources3.ResourceStrings.Initialize();
        }

        /// <summary>
        /// Shows the licence details that CopyButton and EmailButton send on. The note is shown
        /// only when the deactivation was recorded on this machine.
        /// </summary>
        internal LicenseForm(Licensing5.LicenseManager manager, bool recorded)
        {
            // Must run first: it creates detailsTextBox and noteLabel, which stay null until then
            // and are used by the next lines.
            this.InitializeComponent();
            // Stored before BuildLicenceDetails, which reads the licence through this field; a
            // null manager makes the next line throw NullReferenceException.
            this.licenseManager = manager;
            // Passing null makes BuildLicenceDetails start a new builder, and this separator is
            // the one the copy handler also uses.
            LicenseForm.SetText(this.detailsTextBox, this.BuildLicenceDetails(null, (string)LicenseForm.GetResourceString(53070)).ToString());
            ((Control)this.noteLabel).Visible = recorded;
        }

        /// <summary>
        /// Static, so callers can trigger the InitGuard check without creating a form.
        /// </summary>
        internal static void InitializeLicensing()
        {
            Bootstrap.InitGuard.EnsureInitialized();
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not from a finalizer, and
            // only if it exists; base.Dispose then releases the form and its child controls.
            if (disposing && this.components != null)
            {
                LicenseForm.DisposeObject(this.components);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the text instead of reading detailsTextBox, using the same separator as the
        /// constructor, so the clipboard receives the same layout; a message box then confirms the
        /// copy.
        /// </summary>
        private void CopyButton_Click(object sender, EventArgs e)
        {
            LicenseForm.CopyToClipboard(this.BuildLicenceDetails(null, (string)LicenseForm.GetResourceString(53070)).ToString());
            MessageBox.Show((string)LicenseForm.GetResourceString(156312));
        }

        /// <summary>
        /// Prefixes resource texts to the licence details, which use a different separator than the
        /// on-screen text, and hands the whole string to Process.Start.
        /// </summary>
        private void EmailButton_Click(object sender, EventArgs e)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                LicenseForm.AppendText(stringBuilder, Resources3.ResourceStrings.GetString(116134));
                LicenseForm.AppendText(stringBuilder, Resources3.ResourceStrings.GetString(156392));
                LicenseForm.AppendText(stringBuilder, LicenseForm.GetResourceString(156458));
                LicenseForm.AppendText(stringBuilder, Resources3.ResourceStrings.GetString(156464));
                stringBuilder.Append((string)LicenseForm.GetResourceString(156484));
                LicenseForm.AppendText(stringBuilder, LicenseForm.GetResourceString(40));
                LicenseForm.AppendText(stringBuilder, (string)LicenseForm.GetResourceString(156522));
                LicenseForm.StartProcess(this.BuildLicenceDetails(stringBuilder, Resources3.ResourceStrings.GetString(156536)).ToString());
            }
            catch (Win32Exception)
            {
                MessageBox.Show((string)LicenseForm.GetResourceString(156552), (string)LicenseForm.GetProductCode(this.licenseManager), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Appends labelled fields to builder, or to a new builder when it is null, and returns the
        /// same instance so callers can chain ToString. Each entry is a resource label concatenated
        /// with a value. Because string.Concat treats null as empty, a missing value leaves only
        /// the label.
        /// </summary>
        private StringBuilder BuildLicenceDetails(StringBuilder builder, string separator)
        {
            bool flag = builder != null;
            StringBuilder stringBuilder;
            if (flag)
            {
                stringBuilder = builder;
            }
            else
            {
                stringBuilder = new StringBuilder();
            }
            // LicenseDetails is built once from the manager's licence, and this cast requires that
            // licence to be a CryptoLicense.
            Licensing3.LicenseDetails licenseDetails = new Licensing3.LicenseDetails((CryptoLicense)LicenseForm.GetLicence(this.licenseManager));
            LicenseForm.AppendText(stringBuilder, LicenseForm.ConcatStrings(LicenseForm.GetResourceString(156882), LicenseForm.GetOrganisationName(licenseDetails)));
            stringBuilder.Append(separator);
            LicenseForm.AppendText(stringBuilder, LicenseForm.ConcatStrings(LicenseForm.GetResourceString(156914), LicenseForm.GetLicenceNumber(licenseDetails)));
            stringBuilder.Append(separator);
            LicenseForm.AppendText(stringBuilder, LicenseForm.ConcatStrings(Resources3.ResourceStrings.GetString(156942), LicenseForm.GetLicenceExpiry(licenseDetails)));
            LicenseForm.AppendText(stringBuilder, separator);
            LicenseForm.AppendText(stringBuilder, LicenseForm.ConcatStrings(Resources3.ResourceStrings.GetString(156980), LicenseForm.GetProductName(LicenseForm.GetLicence(this.licenseManager))));
            LicenseForm.AppendText(stringBuilder, separator);
            stringBuilder.Append((string)LicenseForm.ConcatStrings(LicenseForm.GetResourceString(157024), LicenseForm.GetLicenceType(((Licensing5.LicenseManager)this.licenseManager).Licence)));
            LicenseForm.AppendText(stringBuilder, separator);
            stringBuilder.Append((string)LicenseForm.ConcatStrings(LicenseForm.GetResourceString(156942), LicenseForm.GetOfficeLocation(LicenseForm.GetLicence(this.licenseManager))));
            LicenseForm.AppendText(stringBuilder, separator);
            // The licence is fetched again for each field rather than cached, and this cast
            // requires an ActivationLicense.
            LicenseForm.AppendText(stringBuilder, LicenseForm.ConcatStrings(LicenseForm.GetResourceString(157060), ((Licensing4.ActivationLicense)LicenseForm.GetLicence(this.licenseManager)).ContactEmail));
            LicenseForm.AppendText(stringBuilder, separator);
            // Two separators in a row leave an empty entry before the next section heading.
            stringBuilder.Append(separator);
            stringBuilder.Append((string)LicenseForm.GetResourceString(157094));
            LicenseForm.AppendText(stringBuilder, separator);
            LicenseForm.AppendText(stringBuilder, LicenseForm.GetSupportNotes(((Licensing5.LicenseManager)this.licenseManager).Licence));
            LicenseForm.AppendText(stringBuilder, separator);
            stringBuilder.Append(separator);
            LicenseForm.AppendText(stringBuilder, Resources3.ResourceStrings.GetString(157134));
            LicenseForm.AppendText(stringBuilder, separator);
            LicenseForm.AppendText(stringBuilder, LicenseForm.GetResourceString(157302));
            return stringBuilder;
        }

        /// <summary>
        /// Creates the seven controls, sets their bounds, text and anchors, wires the three click
        /// handlers and adds everything to the form. All of this happens between SuspendLayout and
        /// ResumeLayout(false), followed by PerformLayout, so layout runs once after every property
        /// is set. The positions assume the 453x333 client size. The anchors keep the text box
        /// stretching and the buttons pinned to the bottom edge when the form scales.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(Type.GetTypeFromHandle(LicenseForm.GetTypeHandle(33554912)));
            this.introLabel = new Label();
            this.detailsTextBox = new TextBox();
            this.detailsLabel = new Label();
            this.copyButton = new Button();
            this.emailButton = new Button();
            this.closeButton = new Button();
            this.noteLabel = new Label();
            LicenseForm.SuspendControlLayout(this);
            LicenseForm.SetAnchor(this.introLabel, AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
            LicenseForm.SetLocation(this.introLabel, new Point(9, 13));
            LicenseForm.SetControlName(this.introLabel, LicenseForm.GetResourceString(7778));
            LicenseForm.SetSize(this.introLabel, new Size(428, 72));
            LicenseForm.SetTabIndex(this.introLabel, 0);
            LicenseForm.SetText(this.introLabel, LicenseForm.GetResourceText(componentResourceManager, LicenseForm.GetResourceString(112572)));
            LicenseForm.SetAnchor(this.detailsTextBox, AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);
            LicenseForm.SetLocation(this.detailsTextBox, new Point(12, 147));
            ((TextBox)this.detailsTextBox).Multiline = true;
            LicenseForm.SetControlName(this.detailsTextBox, Resources3.ResourceStrings.GetString(157326));
            LicenseForm.SetSize(this.detailsTextBox, new Size(425, 145));
            LicenseForm.SetTabIndex(this.detailsTextBox, 1);
            LicenseForm.SetReadOnly(this.detailsTextBox, true);
            LicenseForm.SetScrollBars(this.detailsTextBox, ScrollBars.Vertical);
            LicenseForm.SetAutoSize(this.detailsLabel, true);
            LicenseForm.SetLocation(this.detailsLabel, new Point(9, 131));
            LicenseForm.SetControlName(this.detailsLabel, LicenseForm.GetResourceString(7690));
            LicenseForm.SetSize(this.detailsLabel, new Size(98, 13));
            LicenseForm.SetTabIndex(this.detailsLabel, 2);
            LicenseForm.SetText(this.detailsLabel, LicenseForm.GetResourceString(157094));
            LicenseForm.SetAnchor(this.copyButton, AnchorStyles.Left | AnchorStyles.Bottom);
            LicenseForm.SetLocation(this.copyButton, new Point(12, 298));
            LicenseForm.SetControlName(this.copyButton, LicenseForm.GetResourceString(157370));
            LicenseForm.SetSize(this.copyButton, new Size(113, 23));
            LicenseForm.SetTabIndex(this.copyButton, 3);
            LicenseForm.SetText(this.copyButton, Resources3.ResourceStrings.GetString(58254));
            LicenseForm.SetUseVisualStyleBackColor(this.copyButton, true);
            LicenseForm.AddClickHandler(this.copyButton, new EventHandler(this.CopyButton_Click));
            LicenseForm.SetAnchor(this.emailButton, AnchorStyles.Left | AnchorStyles.Bottom);
            LicenseForm.SetLocation(this.emailButton, new Point(131, 298));
            LicenseForm.SetControlName(this.emailButton, LicenseForm.GetResourceString(157390));
            LicenseForm.SetSize(this.emailButton, new Size(87, 23));
            LicenseForm.SetTabIndex(this.emailButton, 4);
            LicenseForm.SetText(this.emailButton, Resources3.ResourceStrings.GetString(157412));
            LicenseForm.SetUseVisualStyleBackColor(this.emailButton, true);
            LicenseForm.AddClickHandler(this.emailButton, new EventHandler(this.EmailButton_Click));
            LicenseForm.SetAnchor(this.closeButton, AnchorStyles.Right | AnchorStyles.Bottom);
            LicenseForm.SetLocation(this.closeButton, new Point(343, 298));
            LicenseForm.SetControlName(this.closeButton, LicenseForm.GetResourceString(157440));
            LicenseForm.SetSize(this.closeButton, new Size(94, 23));
            LicenseForm.SetTabIndex(this.closeButton, 5);
            LicenseForm.SetText(this.closeButton, LicenseForm.GetResourceString(157462));
            LicenseForm.SetUseVisualStyleBackColor(this.closeButton, true);
            LicenseForm.AddClickHandler(this.closeButton, new EventHandler(this.CloseButton_Click));
            LicenseForm.SetAnchor(this.noteLabel, AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
            LicenseForm.SetLocation(this.noteLabel, new Point(13, 89));
            LicenseForm.SetControlName(this.noteLabel, LicenseForm.GetResourceString(157502));
            LicenseForm.SetSize(this.noteLabel, new Size(424, 42));
            LicenseForm.SetTabIndex(this.noteLabel, 6);
            LicenseForm.SetText(this.noteLabel, LicenseForm.GetResourceString(157566));
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            LicenseForm.SetAutoScaleMode(this, AutoScaleMode.Font);
            LicenseForm.SetClientSize(this, new Size(453, 333));
            LicenseForm.AddControl(LicenseForm.GetControls(this), this.noteLabel);
            LicenseForm.AddControl(LicenseForm.GetControls(this), this.closeButton);
            LicenseForm.AddControl(LicenseForm.GetControls(this), this.emailButton);
            LicenseForm.AddControl(LicenseForm.GetControls(this), this.copyButton);
            LicenseForm.AddControl(LicenseForm.GetControls(this), this.detailsLabel);
            LicenseForm.AddControl(LicenseForm.GetControls(this), this.detailsTextBox);
            LicenseForm.AddControl(LicenseForm.GetControls(this), this.introLabel);
            LicenseForm.SetBorderStyle(this, FormBorderStyle.FixedDialog);
            this.Name = Resources3.ResourceStrings.GetString(157744);
            LicenseForm.SetShowInTaskbar(this, false);
            base.StartPosition = FormStartPosition.CenterParent;
            LicenseForm.SetText(this, LicenseForm.GetResourceString(156484));
            LicenseForm.ResumeControlLayout(this, false);
            LicenseForm.PerformControlLayout(this);
        }

        /// <summary>
        /// Returns object, so callers cast the result to string.
        /// </summary>
        internal static object GetResourceString(int id)
        {
            return Resources3.ResourceStrings.GetString(id);
        }

        /// <summary>
        /// Clipboard.SetText throws ThreadStateException unless the calling thread is STA, and
        /// throws ArgumentNullException on null or empty text.
        /// </summary>
        internal static void CopyToClipboard(object text)
        {
            Clipboard.SetText((string)text);
        }

        /// <summary>
        /// Returns the same builder that Append returns; callers ignore it.
        /// </summary>
        internal static object AppendText(object builder, object text)
        {
            return ((StringBuilder)builder).Append((string)text);
        }

        /// <summary>
        /// The returned Process may be null when no new process is started; callers ignore the
        /// result.
        /// </summary>
        internal static object StartProcess(object fileName)
        {
            return Process.Start((string)fileName);
        }

        /// <summary>
        /// Supplies only the caption of the error box in EmailButton_Click.
        /// </summary>
        internal static object GetProductCode(object manager)
        {
            return ((Licensing5.LicenseManager)manager).GetProductName();
        }

        /// <summary>
        /// Each call rereads manager.Licence.
        /// </summary>
        internal static object GetLicence(object manager)
        {
            return ((Licensing5.LicenseManager)manager).Licence;
        }

        /// <summary>
        /// Like the getters below, this casts its argument to the expected type and reads one
        /// member, whose result BuildLicenceDetails concatenates after a label.
        /// </summary>
        internal static object GetOrganisationName(object details)
        {
            return ((Licensing3.LicenseDetails)details).OrganisationName;
        }

        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static object GetLicenceNumber(object details)
        {
            return ((Licensing3.LicenseDetails)details).GetModules();
        }

        internal static object GetLicenceExpiry(object details)
        {
            return ((Licensing3.LicenseDetails)details).GetProductName();
        }

        internal static object GetProductName(object licence)
        {
            return ((Licensing4.ActivationLicense)licence).GetMachineName();
        }

        internal static object GetLicenceType(object licence)
        {
            return ((Licensing4.ActivationLicense)licence).GetOfficeLocationValue();
        }

        internal static object GetOfficeLocation(object licence)
        {
            return ((Licensing4.ActivationLicense)licence).OfficeLocation;
        }

        internal static object GetSupportNotes(object licence)
        {
            return ((Licensing4.ActivationLicense)licence).GetContactPhone();
        }

        /// <summary>
        /// Throws InvalidCastException if value does not implement IDisposable.
        /// </summary>
        internal static void DisposeObject(object value)
        {
            ((IDisposable)value).Dispose();
        }

        /// <summary>
        /// Resolves a metadata token through ModuleContext; InitializeComponent uses the result to
        /// tell ComponentResourceManager which type's resources to read.
        /// </summary>
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return Metadata.ModuleContext.GetRuntimeTypeHandle(token);
        }

        internal static void SuspendControlLayout(object control)
        {
            ((Control)control).SuspendLayout();
        }

        internal static void SetAnchor(object control, AnchorStyles anchor)
        {
            ((Control)control).Anchor = anchor;
        }

        internal static void SetLocation(object control, Point location)
        {
            ((Control)control).Location = location;
        }

        internal static void SetControlName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        internal static void SetSize(object control, Size size)
        {
            ((Control)control).Size = size;
        }

        internal static void SetTabIndex(object control, int tabIndex)
        {
            ((Control)control).TabIndex = tabIndex;
        }

        /// <summary>
        /// ResourceManager.GetString returns null when the name is absent, and SetText then leaves
        /// the label empty.
        /// </summary>
        internal static object GetResourceText(object resourceManager, object name)
        {
            return ((ResourceManager)resourceManager).GetString((string)name);
        }

        internal static void SetText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        internal static void SetReadOnly(object textBox, bool readOnly)
        {
            ((TextBoxBase)textBox).ReadOnly = readOnly;
        }

        internal static void SetScrollBars(object textBox, ScrollBars scrollBars)
        {
            ((TextBox)textBox).ScrollBars = scrollBars;
        }

        internal static void SetAutoSize(object control, bool autoSize)
        {
            ((Control)control).AutoSize = autoSize;
        }

        /// <summary>
        /// Each call adds one more subscription, so calling it twice for the same control makes the
        /// handler run twice per click.
        /// </summary>
        internal static void AddClickHandler(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        internal static void SetUseVisualStyleBackColor(object button, bool value)
        {
            ((ButtonBase)button).UseVisualStyleBackColor = value;
        }

        /// <summary>
        /// With AutoScaleMode.Font and AutoScaleDimensions of 6x13, the whole layout scales when
        /// the runtime font differs from that base size.
        /// </summary>
        internal static void SetAutoScaleMode(object control, AutoScaleMode mode)
        {
            ((ContainerControl)control).AutoScaleMode = mode;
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
            ((Control.ControlCollection)controls).Add((Control)control);
        }

        internal static void SetBorderStyle(object form, FormBorderStyle style)
        {
            ((Form)form).FormBorderStyle = style;
        }

        internal static void SetShowInTaskbar(object form, bool value)
        {
            ((Form)form).ShowInTaskbar = value;
        }

        /// <summary>
        /// Passing false skips the pending layout, so the PerformLayout call that follows runs it
        /// exactly once.
        /// </summary>
        internal static void ResumeControlLayout(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        internal static void PerformControlLayout(object control)
        {
            ((Control)control).PerformLayout();
        }

        /// <summary>
        /// Typed as object, so every use casts it to Licensing5.LicenseManager.
        /// </summary>
        private object licenseManager;

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private object components;

        /// <summary>
        /// Each control field is typed as object and is cast to its control type at every use.
        /// </summary>
        private object introLabel;

        private object detailsTextBox;

        private object detailsLabel;

        private object copyButton;

        private object emailButton;

        private object closeButton;

        /// <summary>
        /// Visible only when the constructor's recorded flag is true.
        /// </summary>
        private object noteLabel;
    }
}
