/*
 * Turns a settings-aware form into an MDI child with a pin button drawn into its caption, and
 * keeps pinned children above unpinned ones in the MDI client's z-order. MDIChild_Shown measures
 * the caption buttons and creates the ButtonRenderer; until then WndProc hands every message
 * straight to the base class. After that, WndProc redraws the button on paint and activation
 * messages, tracks hits and clicks on it, toggles the pin through SetPinned, and emulates maximize
 * by filling the MDI client. Activation, caption clicks and pin changes all go through
 * BringToFrontOfZOrderRespectingPinnedStatus, which reorders a static list of pinned forms shared
 * by all instances and then the MDI client's child order. Pin state and child index round-trip
 * through the settings XML, and TRACE is defined so the Trace.Write calls are compiled in.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Exporting;
using App.Logging.Engine;
using Bootstrap;
using FormSettings2;
using oq;
using ou;
using Resources3;

namespace MdiPinning
{
    public class PinnableMdiForm : SettingsForm
    {
        #region Member variables

        IContainer components = null;
        ButtonRendering.ButtonRenderer pinButtonForm;
        /// <summary>
        /// Static, so it is shared by every instance, even across different MDI parents; pinned
        /// forms are inserted at index 0, so the front holds the one brought forward most recently
        /// and the end the one brought forward least recently.
        /// </summary>
        static readonly List<PinnableMdiForm> lstPinnedFormsInLRUOrder;
        bool fIsPinned = false;
        bool fIsMaximized = false;
        /// <summary>
        /// Bounds from before the emulated maximize, restored on the next SC_MAXIMIZE while
        /// fIsMaximized is still true.
        /// </summary>
        protected Rectangle savedBounds;
        Form ownerForm;
        ImageList imageList;
        /// <summary>
        /// Loaded from the settings XML; within this class it is only read back through ZOrderIndex
        /// and is not applied to the child order.
        /// </summary>
        int orderIndex = 0;
        /// <summary>
        /// Increments on every BringToFrontOfZOrderRespectingPinnedStatus call, including calls on
        /// a disposed form, and is written to the verbose log so that dumps can be told apart.
        /// </summary>
        static int tDumpCounter;

        const int WM_CREATE = 0x0001;
        const int WM_ACTIVATE = 0x0006;
        const int WM_PAINT = 0x000F;
        const int WM_NCHITTEST = 0x0084;
        const int WM_NCPAINT = 0x0085;
        const int WM_NCACTIVATE = 0x0086;
        const int WM_NCLBUTTONDOWN = 0x00A1;
        const int WM_NCLBUTTONUP = 0x00A2;
        const int WM_NCLBUTTONDBLCLK = 0x00A3;
        const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Fills a TITLEBARINFOEX-shaped structure, here MdiChildMetrics, with the caption bar and
        /// its button rectangles.
        /// </summary>
        const int WM_GETTITLEBARINFOEX = 0x033F;
        const int SC_MAXIMIZE = 0xF030;
        /// <summary>
        /// Reported from hit testing over the pin button, so the default caption handling does not
        /// treat a press there as the start of a drag.
        /// </summary>
        const int HTBORDER = 18;

        #endregion

        static PinnableMdiForm()
        {
            // Both calls run before the shared list is created, once per process, as in any static
            // constructor.
            ResourceStrings.xhr();
            InitGuard.EnsureInitialized();
            lstPinnedFormsInLRUOrder = new List<PinnableMdiForm>();
            tDumpCounter = 0;
        }

        #region MDI Utilities

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref MdiChildMetrics lParam);

        #endregion

        #region Utilities

        public bool IsShiftDown() => (ModifierKeys & Keys.Shift) != 0;
        public bool IsCtrlDown() => (ModifierKeys & Keys.Control) != 0;
        public bool IsAltDown() => (Control.ModifierKeys & Keys.Alt) != 0;
        public bool HasNoModifiers() => ModifierKeys == Keys.None;
        public bool HasMdiParent() => MdiParent != null;
        public bool IsPinned() => fIsPinned;
        /// <summary>
        /// Returns the emulated-maximize flag, not a resize-in-progress state; SetSizing overwrites
        /// the same flag.
        /// </summary>
        public bool IsSizing() => fIsMaximized;
        public void SetSizing(bool value)
        {
            fIsMaximized = value;
        }

        public int ZOrderIndex() => orderIndex;

        #endregion

        #region Initialisation

        protected PinnableMdiForm()
        {
            // Wires the Load, Shown, Activated, Move and Resize handlers that drive pinning and
            // the emulated maximize.
            InitializeComponent();
        }

        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            imageList = new System.Windows.Forms.ImageList(components);

            SuspendLayout();
            // 
            // PinnableMdiForm
            // 
            ClientSize = new System.Drawing.Size(292, 270);
            Name = ResourceStrings.xhw(117300);
            Activated += new System.EventHandler(MDIChild_Activated);
            Deactivate += new System.EventHandler(MDIChild_Deactivate);
            Load += new System.EventHandler(MDIChild_Load);
            Move += new System.EventHandler(Form_OnMove);
            Resize += new System.EventHandler(Form_OnResize);

            Shown += MDIChild_Shown;
            ResumeLayout(false);

        }

        void MDIChild_Load(object sender, EventArgs e)
        {
            // An MDI child normally has the MDI client as Parent, which is not a Form, so the
            // fallback to MdiParent usually applies.
            ownerForm = Parent as Form ?? MdiParent;

            // 
            // imageList
            // 
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            // Index 0 holds the pinned image and index 1 the unpinned one; SetPinned selects
            // images by these indices.
            imageList.Images.Add(quickGreen.Properties.Resources.pinned16);
            imageList.Images.Add(quickGreen.Properties.Resources.unpinned16);
            imageList.Images.SetKeyName(0, ResourceStrings.xhw(117328));
            imageList.Images.SetKeyName(1, ResourceStrings.xhw(117352));

            // New forms start pinned; the renderer does not exist yet, so this only sets the flag
            // and the z-order, and MDIChild_Shown applies the image later.
            SetPinned(true);
        }

        void Form_OnResize(object sender, EventArgs e)
        {
            // Any size other than the full MDI client area ends the emulated maximize, so a manual
            // resize makes the next SC_MAXIMIZE maximize again instead of restoring.
            if (Size != GetMdiClientSize())
                fIsMaximized = false;
        }

        void Form_OnMove(object sender, EventArgs e)
        {
            // Moving away from the client origin likewise ends the emulated maximize.
            if (Location != new Point(0, 0))
                fIsMaximized = false;
        }

        void MDIChild_Shown(object sender, EventArgs e)
        {
            NativeRect windowRect;
            NativeMethods.wrt(new HandleRef(this, Handle), out windowRect);
            MdiChildMetrics metrics = GetMdiChildMetrics(Handle);

            // Left edge of the leftmost caption button that is present
            int leftmostButtonX = 0;
            // In TITLEBARINFOEX, rectangles 2 to 5 are the minimize, maximize, help and close
            // buttons; a height of zero means that button is absent, so the first present one from
            // the left is chosen.
            if (metrics.Rects[2].Height != 0)
                leftmostButtonX = metrics.Rects[2].wtc;
            else if (metrics.Rects[3].Height != 0)
                leftmostButtonX = metrics.Rects[3].wtc;
            else if (metrics.Rects[4].Height != 0)
                leftmostButtonX = metrics.Rects[4].wtc;
            else if (metrics.Rects[5].Height != 0)
                leftmostButtonX = metrics.Rects[5].wtc;

            // The pin button takes the size of the close button, and its top is the close button's
            // top measured from the window's wte.
            Size imageButtonSize = metrics.Rects[5].Size;
            int buttonTop = metrics.Rects[5].wte - windowRect.wte;
            // Example: windowRect.wtd 800, leftmost button at 700 and button width 20 give 800 -
            // 700 + 4 + 20 = 124, clearing the existing buttons plus a 4-pixel gap.
            int pinX = windowRect.wtd - leftmostButtonX + 4 + imageButtonSize.Width;
            pinButtonForm = new ButtonRendering.ButtonRenderer(this, imageButtonSize, pinX, buttonTop, imageList);

            // Reapplies the current pin state so the newly created renderer shows the right image
            // and focus.
            SetPinned(fIsPinned);
        }

        void MDIChild_Activated(object sender, EventArgs e)
        {
            BringToFrontOfZOrderRespectingPinnedStatus();
        }

        void MDIChild_Deactivate(object sender, EventArgs e)
        {
        }

        #endregion

        #region WndProc

        protected override void WndProc(ref Message m)
        {
            NativeRect windowRect;
            // windowRect is refreshed for every message, because button placement depends on the
            // current window width.
            NativeMethods.wrt(new HandleRef(this, m.HWnd), out windowRect);
            // Before MDIChild_Shown creates the renderer there is nothing to draw or hit-test, so
            // all messages get default handling.
            if (pinButtonForm == null)
            {
                base.WndProc(ref m);
                return;
            }

            int lParam;
            Point mousePos;
            Rectangle buttonBounds;
            switch (m.Msg)
            {
                case WM_CREATE:
                case WM_ACTIVATE:
                case WM_PAINT:
                case WM_NCACTIVATE:
                    // The base class paints first and the button is drawn after it, so default
                    // painting does not cover the button.
                    base.WndProc(ref m);
                    if (pinButtonForm != null)
                        pinButtonForm.DrawButton(m.HWnd, windowRect.Width);
                    break;
                case WM_NCHITTEST:
                    base.WndProc(ref m);
                    lParam = unchecked((int)m.LParam.ToInt64());
                    // lParam packs screen coordinates; shifting left then right by 16 sign-extends
                    // the low word to x, and the arithmetic shift gives y, and both are then
                    // offset by windowRect.wtc and wte to match GetButtonRectangle.
                    mousePos = new Point((lParam << 16 >> 16) - windowRect.wtc, (lParam >> 16) - windowRect.wte);
                    buttonBounds = pinButtonForm.GetButtonRectangle(windowRect.Width);
                    if (buttonBounds.Contains(mousePos))
                    {
                        m.Result = (IntPtr)HTBORDER;
                        // Already marked, so the result is returned without a redraw; the mark is
                        // cleared and redrawn once the pointer leaves the button.
                        if (pinButtonForm.IsPressed())
                            return;
                        pinButtonForm.SetPressed(true);
                        pinButtonForm.DrawButton(m.HWnd, windowRect.Width);
                    }
                    else if (pinButtonForm.IsPressed())
                    {
                        pinButtonForm.SetPressed(false);
                        pinButtonForm.DrawButton(m.HWnd, windowRect.Width);
                    }
                    break;
                case WM_NCPAINT:
                    base.WndProc(ref m);
                    pinButtonForm.DrawButton(m.HWnd, windowRect.Width);
                    m.Result = IntPtr.Zero;
                    break;
                case WM_NCLBUTTONDOWN:
                    base.WndProc(ref m);
                    lParam = unchecked((int)m.LParam.ToInt64());
                    mousePos = new Point((lParam << 16 >> 16) - windowRect.wtc, (lParam >> 16) - windowRect.wte);
                    buttonBounds = pinButtonForm.GetButtonRectangle(windowRect.Width);
                    if (buttonBounds.Contains(mousePos))
                    {
                        // Records that the press began on the button; only then does a release
                        // over the button toggle the pin.
                        pinButtonForm.SetHovered(true);
                        pinButtonForm.DrawButton(m.HWnd, windowRect.Width);
                    }
                    BringToFrontOfZOrderRespectingPinnedStatus();
                    break;
                case WM_NCLBUTTONUP:
                    base.WndProc(ref m);
                    lParam = unchecked((int)m.LParam.ToInt64());
                    mousePos = new Point((lParam << 16 >> 16) - windowRect.wtc, (lParam >> 16) - windowRect.wte);
                    buttonBounds = pinButtonForm.GetButtonRectangle(windowRect.Width);
                    // A release toggles the pin only if the press also began over the button, so
                    // dragging onto the button and releasing does nothing.
                    if (buttonBounds.Contains(mousePos) && pinButtonForm.IsHovered())
                    {
                        pinButtonForm.SetHovered(false);
                        SetPinned(!fIsPinned);
                        pinButtonForm.DrawButton(m.HWnd, windowRect.Width);
                    }
                    BringToFrontOfZOrderRespectingPinnedStatus();
                    break;
                case WM_NCLBUTTONDBLCLK:
                    // Swallows caption double-clicks without calling the base class, so they do
                    // not trigger the default maximize or restore.
                    m.Result = IntPtr.Zero;
                    break;
                case WM_SYSCOMMAND:
                    // Every system command other than maximize gets default handling.
                    if ((int)m.WParam != SC_MAXIMIZE)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    // Without an MDI parent the maximize command is swallowed and nothing changes.
                    if (!HasMdiParent())
                        return;
                    // Maximize is emulated by filling the MDI client area, and toggled back to the saved bounds
                    if (!fIsMaximized)
                    {
                        savedBounds = Bounds;
                        // Setting Location and Size raises Move and Resize, which clear
                        // fIsMaximized, so the flag is set only after both assignments.
                        Location = new Point(0, 0);
                        Trace.Write(string.Format(ResourceStrings.xhw(117450), Size));
                        Size = GetMdiClientSize();
                        fIsMaximized = true;
                    }
                    else
                    {
                        Location = savedBounds.Location;
                        Trace.Write(string.Format(ResourceStrings.xhw(117380), Size, savedBounds.Size));
                        Size = savedBounds.Size;
                        fIsMaximized = false;
                    }
                    BringToFrontOfZOrderRespectingPinnedStatus();
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the first MdiClient among the parent's controls, or null when there is no parent
        /// or no client.
        /// </summary>
        MdiClient GetMdiClient()
        {
            if (MdiParent == null)
                return null;
            foreach (Control control in MdiParent.Controls)
            {
                MdiClient mdiClient = control as MdiClient;
                if (mdiClient != null)
                    return mdiClient;
            }
            return null;
        }

        Size GetMdiClientSize()
        {
            if (!HasMdiParent())
                return Size.Empty;
            MdiClient mdiClient = GetMdiClient();
            return new Size(mdiClient.ClientSize.Width, mdiClient.ClientSize.Height);
        }

        public void FitToMdiClient()
        {
            if (!HasMdiParent())
                return;
            Size clientSize = GetMdiClientSize();
            Location = new Point(0, 0);
            Size = clientSize;
        }

        protected int GetChildIndex2()
        {
            MdiClient mdiClient = GetMdiClient();
            if (mdiClient == null)
                return 9999;
            // Example: the third child from the front gives 2; IndexOf gives -1 when this form is
            // not among the client's children, and 9999 above stands for having no client.
            return mdiClient.Controls.IndexOf(this);
        }

        #endregion

        #region Utility methods

        static PinnableMdiForm LastPinnedForm() => lstPinnedFormsInLRUOrder.LastOrDefault();

        void BringToFrontOfZOrderRespectingPinnedStatus()
        {
            tDumpCounter++;

            if (IsDisposed)
                return;

            if (!DesignMode)
            {
                Logger.Log(string.Format(ResourceStrings.xhw(117506), Name, tDumpCounter), ExportOptions.GetPdfStyle(), Logger.LogLevel.Verbose, ResourceStrings.xhw(117626), ResourceStrings.xhw(117768), 338);
                // Logs the shared pinned list and the client's children before they are reordered.
                DumpPinnedForms();
                DumpMDIChildControls();
            }

            // Remove if exists; pinned forms are added again at the front
            lstPinnedFormsInLRUOrder.RemoveAll(f => f == this);

            if (fIsPinned)
            {
                // A pinned form goes to the front of both the shared list and the MDI client,
                // where index 0 is the top of the z-order.
                lstPinnedFormsInLRUOrder.Insert(0, this);
                MdiClient mdiClient = GetMdiClient();
                if (mdiClient != null)
                    mdiClient.Controls.SetChildIndex(this, 0);
                return;
            }

            // LastOrDefault takes the end of the list, the pinned form brought forward least
            // recently.
            PinnableMdiForm topMostPinnedForm = LastPinnedForm();
            if (topMostPinnedForm != null)
            {
                PlaceBelowPinnedForm(topMostPinnedForm);
                return;
            }

            MdiClient client = GetMdiClient();
            if (client == null)
                return;

            // With no pinned forms at all, an unpinned form simply comes to the front.
            client.Controls.SetChildIndex(this, 0);
        }

        void PlaceBelowPinnedForm(PinnableMdiForm otherForm)
        {
            // A form outside an MDI client, or in another one than the pinned form, keeps its place.
            MdiClient client = GetMdiClient();
            if (client == null || !client.Controls.Contains(otherForm))
                return;
            int otherPos = GetMdiClient().Controls.GetChildIndex(otherForm);
            int myPos = GetMdiClient().Controls.GetChildIndex(this);

            // Index 0 is the front. Example: children [A, B, P, C] with this form A at 0 and
            // pinned P at 2: SetChildIndex(A, 2) gives [B, P, A, C]. If this form is behind P,
            // otherPos + 1 puts it right behind P; equal positions change nothing.
            if (otherPos > myPos)
                GetMdiClient().Controls.SetChildIndex(this, otherPos);
            else if (otherPos < myPos)
                GetMdiClient().Controls.SetChildIndex(this, otherPos + 1);

            // Applies the new child order to the native window stacking.
            UpdateZOrder();
        }

        public void SetPinned(bool fPinned)
        {
            fIsPinned = fPinned;
            // Before MDIChild_Shown there is no renderer, so only the flag and the z-order change.
            if (pinButtonForm != null)
            {
                if (fIsPinned)
                {
                    pinButtonForm.SetFocused(true);
                    pinButtonForm.SetImageIndex(0);
                }
                else
                {
                    pinButtonForm.SetFocused(false);
                    pinButtonForm.SetImageIndex(1);
                }
            }

            // Reorders at once so that pinning moves the form forward and unpinning drops it below
            // the pinned forms.
            BringToFrontOfZOrderRespectingPinnedStatus();

            Invalidate();
            Update();
        }

        void DumpPinnedForms()
        {
            Logger.Log(ResourceStrings.xhw(117856), ExportOptions.GetPdfStyle(), Logger.LogLevel.Detail, ResourceStrings.xhw(117626), ResourceStrings.xhw(117884), 425);
            foreach (var form in lstPinnedFormsInLRUOrder)
            {
                Logger.Log(form.Name ?? "", ExportOptions.GetPdfStyle(), Logger.LogLevel.Detail, ResourceStrings.xhw(117626), ResourceStrings.xhw(117884), 428);
            }
        }

        void DumpMDIChildControls()
        {
            Logger.Log(ResourceStrings.xhw(117918), ExportOptions.GetPdfStyle(), Logger.LogLevel.Detail, ResourceStrings.xhw(117626), ResourceStrings.xhw(117956), 434);
            MdiClient mdiClient = GetMdiClient();
            if (mdiClient == null)
                return;
            foreach (Control control in mdiClient.Controls)
            {
                string formName;
                PinnableMdiForm form = control as PinnableMdiForm;
                formName = form != null ? form.Name : null;
                // Children that are not PinnableMdiForm are logged under a fallback name from
                // ResourceStrings, or an empty string if that is null.
                formName = formName ?? ResourceStrings.xhw(58902) ?? "";
                Logger.Log(formName, ExportOptions.GetPdfStyle(), Logger.LogLevel.Detail, ResourceStrings.xhw(117626), ResourceStrings.xhw(117956), 439);
            }
        }

        static MdiChildMetrics GetMdiChildMetrics(IntPtr hWnd)
        {
            MdiChildMetrics metrics = default(MdiChildMetrics);
            // The size field has to be set before sending; Marshal.SizeOf counts both six-element
            // inline arrays.
            metrics.StructSize = Marshal.SizeOf(typeof(MdiChildMetrics));
            SendMessage(hWnd, WM_GETTITLEBARINFOEX, IntPtr.Zero, ref metrics);
            return metrics;
        }

        #endregion

        #region IWindowPinSettings

        public override XElement GetFormSettingsAsXML()
        {
            XElement root = base.GetFormSettingsAsXML();

            // The pin flag is written as a boolean and the child index as an integer;
            // SetFormSettingsFromXML reads them back under the same element names.
            root.Add(new XElement((XName)ResourceStrings.xhw(118000), fIsPinned));
            root.Add(new XElement((XName)ResourceStrings.xhw(118016), GetChildIndex2()));
            return root;
        }

        public override void SetFormSettingsFromXML(XElement root)
        {
            base.SetFormSettingsFromXML(root);
            XElement pinningXML = root.Element((XName)ResourceStrings.xhw(118000));
            bool newFormIsPinned;
            if (pinningXML != null)
            {
                // Convert.ToBoolean parses "true" or "false" in any case and throws
                // FormatException for other text; SetPinned also reorders the z-order at once.
                newFormIsPinned = Convert.ToBoolean(pinningXML.Value);
                SetPinned(newFormIsPinned);
            }

            XElement pinStateXML = root.Element((XName)ResourceStrings.xhw(118016));
            if (pinStateXML != null)
            {
                this.orderIndex = Convert.ToInt32(pinStateXML.Value);
                return;
            }
            // A missing index element resets orderIndex to 0 rather than keeping an earlier value.
            this.orderIndex = 0;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // Runs whether or not disposing is true, so the shared list no longer holds this form
            // afterward.
            lstPinnedFormsInLRUOrder.RemoveAll(f => f == this);
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Mirrors TITLEBARINFOEX: a size field, the caption bar rectangle, six state values and
        /// six button rectangles, with both arrays marshaled inline at a fixed length of 6.
        /// </summary>
        internal struct MdiChildMetrics
        {
            public int StructSize;
            public NativeRect Bounds;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] Offsets;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public NativeRect[] Rects;
        }
    }
}
