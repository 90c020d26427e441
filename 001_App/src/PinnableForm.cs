/*
 * Keeps MDI child windows ordered so that pinned forms stay in front of unpinned ones, and draws a
 * clickable pin in the non-client area. A static list shared by all instances holds the pinned
 * forms, with the most recently brought-forward one at index 0.
 * BringToFrontOfZOrderRespectingPinnedStatus rebuilds this form's entry in that list and moves the
 * form within the MdiClient's Controls collection, where index 0 is the front. Load marks the form
 * pinned and Shown builds the PinOverlay from the title-bar button geometry; only after that does
 * WndProc intercept mouse, hit-test and paint messages to drive the overlay. Under an MDI parent,
 * a maximize command is replaced by a toggle between the saved bounds and filling the MDI client,
 * and the pin state and z-index round-trip through XML settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using System.Diagnostics;

public class PinnableForm : FormBase
{
    /// <summary>
    /// Shared by every instance: a form is inserted at index 0 whenever it is pinned and brought
    /// forward. It is removed again on each reorder and on Dispose, so it holds at most one entry
    /// per form.
    /// </summary>
    private static readonly List<PinnableForm> pinnedForms = new List<PinnableForm>();

    /// <summary>
    /// Counts calls across all instances, only for the verbose log line; it is incremented even for
    /// disposed forms.
    /// </summary>
    private static int bringToFrontCount = 0;

    internal static object sharedState;

    private Container components;

    private PinOverlay pinOverlay;

    private bool pinned;

    private bool expanded;

    /// <summary>
    /// Bounds captured just before the maximize toggle fills the MDI client, and restored by the
    /// next toggle.
    /// </summary>
    protected System.Drawing.Rectangle savedBounds;

    private Form parentForm;

    private ImageList pinImages;

    /// <summary>
    /// Set only from the OpenZOrder XML element, and 0 when that element is absent. Nothing in this
    /// class reorders forms from it.
    /// </summary>
    private int openZOrder = 0;

    /// <summary>
    /// Predicate for List.RemoveAll, matching this instance by reference.
    /// </summary>
    private bool IsSelf(PinnableForm form)
    {
        return form == this;
    }

    private bool IsSelfOnDispose(PinnableForm form)
    {
        return form == this;
    }

    /// <summary>
    /// Layout passed to user32 SendMessage with message 831. Element rects 2 to 5 are read in Shown
    /// as title-bar button rectangles, and a zero height marks a button as absent.
    /// </summary>
    internal struct WindowInfo
    {
        public int StructSize;

        public ScreenRect TitleBar;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public int[] Offsets;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public ScreenRect[] ElementRects;
    }
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref WindowInfo info);

    /// <summary>
    /// These read the static Control.ModifierKeys, so they report the keyboard state at call time
    /// and not anything specific to this form.
    /// </summary>
    public bool IsShiftDown()
    {
        return (Control.ModifierKeys & Keys.Shift) != 0;
    }

    public bool IsControlDown()
    {
        return (Control.ModifierKeys & Keys.Control) != 0;
    }

    public bool IsAltDown()
    {
        return (Control.ModifierKeys & Keys.Alt) != 0;
    }

    public bool IsNoModifierDown()
    {
        return Control.ModifierKeys == Keys.None;
    }

    public bool HasMdiParent()
    {
        return MdiParent != null;
    }

    public bool IsPinned()
    {
        return pinned;
    }

    public bool IsExpanded()
    {
        return expanded;
    }

    public void SetExpanded(bool value)
    {
        expanded = value;
    }

    public int GetOpenZOrder()
    {
        return openZOrder;
    }

    protected PinnableForm()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        components = new Container();
        pinImages = new ImageList(components);
        SuspendLayout();
        ClientSize = new Size(292, 270);
        Name = "PinnableForm";
        this.Activated += PinnableForm_Activated;
        this.Deactivate += PinnableForm_Deactivate;
        this.Load += PinnableForm_Load;
        this.Move += PinnableForm_Move;
        this.Resize += PinnableForm_Resize;
        this.Shown += PinnableForm_Shown;
        ResumeLayout(false);
    }

    private void PinnableForm_Load(object sender, EventArgs e)
    {
        // Null when the form is neither parented to a Form nor an MDI child.
        parentForm = this.Parent as Form ?? this.MdiParent;
        pinImages.TransparentColor = Color.Transparent;
        // Image index 0 is the pinned picture and 1 the unpinned one; SetPinned passes these
        // indexes to method_7.
        pinImages.Images.Add(quickGreen.Properties.Resources.pinned16);
        pinImages.Images.Add(quickGreen.Properties.Resources.Bitmap_3);
        pinImages.Images.SetKeyName(0, "pinned.png");
        pinImages.Images.SetKeyName(1, "unpinned.png");
        // pinOverlay is still null here, so this only registers the form in pinnedForms and moves
        // it to the front of the MDI z-order.
        this.SetPinned(true);
    }

    private MdiClient GetMdiClient()
    {
        if (MdiParent == null)
        {
            return null;
        }
        // The MdiClient is found by scanning the parent's controls; the first match wins.
        foreach (Control control in MdiParent.Controls)
        {
            if (control is MdiClient mdiClient)
            {
                return mdiClient;
            }
        }
        return null;
    }

    private Size GetMdiClientSize()
    {
        // Returns Size.Empty without an MDI parent, so the Resize handler compares against an
        // empty size in that case.
        if (!this.HasMdiParent())
        {
            return Size.Empty;
        }
        MdiClient mdiClient = this.GetMdiClient();
        return new Size(mdiClient.ClientSize.Width, mdiClient.ClientSize.Height);
    }

    /// <summary>
    /// By default it will match to the top left corner of the MDI Parent
    /// </summary>
    public void FitToMdiClient()
    {
        // Unlike the maximize toggle in WndProc, this does not record savedBounds or set expanded.
        if (!this.HasMdiParent())
        {
            return;
        }
        Size size = this.GetMdiClientSize();
        Location = new Point(0, 0);
        Size = size;
    }

    protected override void WndProc(ref Message m)
    {
        // The window rect is in screen coordinates; subtracting its int_1 and int_3 from the mouse
        // position below gives a point relative to the window's top-left corner.
        ScreenRect windowRect = default;
        NativeMethods.GetWindowRect(new HandleRef(this, m.HWnd), out windowRect);
        // Until Shown creates the overlay, every message takes the plain base path.
        if (pinOverlay != null)
        {
            switch (m.Msg)
            {
                // Non-client left button down. The low and high 16-bit words of LParam are read as
                // signed shorts so that negative coordinates on multi-monitor setups survive. A
                // press inside the pin rectangle sets method_9(true) and redraws the overlay.
                case 161:
                    base.WndProc(ref m);
                    int num2 = (int)(short)(int)m.LParam;
                    int num3 = (int)(short)((int)m.LParam >> 16);
                    Point point = new Point(num2 - windowRect.int_1, num3 - windowRect.int_3);
                    Rectangle rectangle = pinOverlay.method_17(windowRect.Width);
                    if (rectangle.Contains(point))
                    {
                        pinOverlay.method_9(true);
                        pinOverlay.method_16(m.HWnd, windowRect.Width);
                    }
                    BringToFrontOfZOrderRespectingPinnedStatus();
                    return;
                // Non-client left button up. The pin toggles only if the release is inside the pin
                // rectangle and method_8 reports the earlier press, so dragging off the pin
                // cancels the click.
                case 162:
                    {
                        base.WndProc(ref m);
                        int num4 = (int)(short)(int)m.LParam;
                        int num5 = (int)(short)((int)m.LParam >> 16);
                        Point point2 = new Point(num4 - windowRect.int_1, num5 - windowRect.int_3);
                        Rectangle rectangle2 = pinOverlay.method_17(windowRect.Width);
                        if (rectangle2.Contains(point2) && pinOverlay.method_8())
                        {
                            pinOverlay.method_9(false);
                            SetPinned(!pinned);
                            pinOverlay.method_16(m.HWnd, windowRect.Width);
                        }
                        BringToFrontOfZOrderRespectingPinnedStatus();
                        return;
                    }
                // The non-client double-click is swallowed without calling base, so
                // double-clicking the caption does not trigger the default maximize.
                case 163:
                    m.Result = IntPtr.Zero;
                    return;
                // During the hit test, base computes the default result first. Over the pin
                // rectangle that result is replaced with 18 so that the click is not treated as
                // caption dragging. method_11 tracks hover, and the overlay is redrawn only when
                // the hover state changes.
                case 132:
                    {
                        base.WndProc(ref m);
                        int num6 = (int)(short)(int)m.LParam;
                        int num7 = (int)(short)((int)m.LParam >> 16);
                        Point p = new Point(num6 - windowRect.int_1, num7 - windowRect.int_3);
                        Rectangle rectangle3 = pinOverlay.method_17(windowRect.Width);
                        if (!rectangle3.Contains(p))
                        {
                            if (pinOverlay.method_10())
                            {
                                pinOverlay.method_11(false);
                                pinOverlay.method_16(m.HWnd, windowRect.Width);
                            }
                        }
                        else
                        {
                            m.Result = (IntPtr)18;
                            if (!pinOverlay.method_10())
                            {
                                pinOverlay.method_11(true);
                                pinOverlay.method_16(m.HWnd, windowRect.Width);
                            }
                        }
                        break;
                    }
                case 133:
                    // The overlay is repainted after the default frame paint so that the frame
                    // drawing does not cover it.
                    base.WndProc(ref m);
                    pinOverlay.method_16(m.HWnd, windowRect.Width);
                    m.Result = IntPtr.Zero;
                    break;
                // After create, activate, paint and non-client activate, the overlay is redrawn
                // because the default handling repaints the title bar.
                case 1:
                case 6:
                case 15:
                case 134:
                    {
                        base.WndProc(ref m);
                        PinOverlay overlay = pinOverlay;
                        if (overlay != null)
                        {
                            overlay.method_16(m.HWnd, windowRect.Width);
                        }
                        break;
                    }
                case 274:
                    // SC_MAXIMIZE is handled here instead of by base. With no MDI parent it is
                    // dropped.
                    if ((int)m.WParam == 61488)
                    {
                        if (!this.HasMdiParent())
                        {
                            break;
                        }
                        // Example: a form at (50,40) sized 300x200 in an 800x600 client is first
                        // saved and set to (0,0) 800x600. The next maximize restores (50,40)
                        // 300x200.
                        if (expanded)
                        {
                            Location = savedBounds.Location;
                            Trace.Write($"Moved to new Size from {Size} to {savedBounds.Size}");
                            Size = savedBounds.Size;
                            expanded = false;
                        }
                        else
                        {
                            // The bounds are saved before Location changes, because the Move
                            // handler only clears expanded and does not touch savedBounds.
                            savedBounds = Bounds;
                            Location = new Point(0, 0);
                            Trace.Write($"Moved to new Size from {Size}");
                            Size size = this.GetMdiClientSize();
                            Size = size;
                            expanded = true;
                        }
                        BringToFrontOfZOrderRespectingPinnedStatus();
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        else
        {
            base.WndProc(ref m);
        }
    }

    protected int GetZOrderIndex()
    {
        MdiClient mdiClient = this.GetMdiClient();
        if (mdiClient != null)
        {
            return mdiClient.Controls.IndexOf(this);
        }
        // 9999 marks "no MDI client" in the saved OpenZOrder value.
        return 9999;
    }

    private static PinnableForm GetLastPinnedForm()
    {
        return pinnedForms.LastOrDefault();
    }

    private void BringToFrontOfZOrderRespectingPinnedStatus()
    {
        bringToFrontCount++;
        // The count above is still bumped for disposed forms; the return only skips the
        // reordering.
        if (IsDisposed)
        {
            return;
        }
        if (!this.DesignMode)
        {
            Logger.smethod_6($"Start BringToFrontOfZOrderRespectingPinnedStatus {Name} - {bringToFrontCount}", LogContext.smethod_4(), Logger.LogLevel.Verbose, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\Controls\\PinnableForm.cs", "BringToFrontOfZOrderRespectingPinnedStatus", 338);
            DumpPinnedForms();
            DumpMDIChildControls();
        }
        // The form's old entry is removed first so that re-pinning never creates duplicates.
        pinnedForms.RemoveAll(IsSelf);
        if (pinned)
        {
            // A pinned form goes to the head of the list and to child index 0, the top of the MDI
            // z-order.
            pinnedForms.Insert(0, this);
            MdiClient mdiClient = this.GetMdiClient();
            mdiClient?.Controls.SetChildIndex(this, 0);
        }
        else
        {
            // An unpinned form is placed directly behind the list's last entry. The early return
            // keeps it from then jumping to the front.
            PinnableForm lastPinned = GetLastPinnedForm();
            if (lastPinned != null)
            {
                PlaceBelowPinned(lastPinned);
                return;
            }
            MdiClient mdiClient2 = this.GetMdiClient();
            mdiClient2?.Controls.SetChildIndex(this, 0);
        }
    }

    private void PlaceBelowPinned(PinnableForm pinnedForm)
    {
        MdiClient mdiClient = GetMdiClient();
        // Does nothing if the pinned form is not a child of this form's MdiClient, for example
        // when it belongs to another MDI parent.
        if (mdiClient == null || !mdiClient.Controls.Contains(pinnedForm))
        {
            return;
        }
        int childIndex = GetMdiClient().Controls.GetChildIndex(pinnedForm);
        int childIndex2 = GetMdiClient().Controls.GetChildIndex(this);
        // Index 0 is frontmost. With this form at 0 and the pinned form at 2, moving this form to
        // 2 shifts the pinned form to 1 and leaves this form right behind it. With the pinned form
        // at 1 and this form at 4, this form goes to 2.
        if (childIndex > childIndex2)
        {
            GetMdiClient().Controls.SetChildIndex(this, childIndex);
        }
        else if (childIndex < childIndex2)
        {
            GetMdiClient().Controls.SetChildIndex(this, childIndex + 1);
        }
        UpdateZOrder();
    }

    public void SetPinned(bool value)
    {
        pinned = value;
        if (pinOverlay != null)
        {
            // Keeps the overlay image in step with the flag, using index 1 (unpinned) or 0
            // (pinned) from pinImages.
            if (!pinned)
            {
                pinOverlay.method_15(false);
                pinOverlay.method_7(1);
            }
            else
            {
                pinOverlay.method_15(true);
                pinOverlay.method_7(0);
            }
        }
        // The reorder runs even when the value is unchanged, and even before the overlay exists.
        BringToFrontOfZOrderRespectingPinnedStatus();
        Invalidate();
        Update();
    }

    private void DumpPinnedForms()
    {
        Logger.smethod_6("Pinned Forms", LogContext.smethod_4(), Logger.LogLevel.Detail, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\Controls\\PinnableForm.cs", "DumpPinnedForms", 425);
        foreach (PinnableForm item in pinnedForms)
        {
            Logger.smethod_6(item.Name ?? "", LogContext.smethod_4(), Logger.LogLevel.Detail, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\Controls\\PinnableForm.cs", "DumpPinnedForms", 428);
        }
    }

    private void DumpMDIChildControls()
    {
        Logger.smethod_6("MDIChild Controls", LogContext.smethod_4(), Logger.LogLevel.Detail, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\Controls\\PinnableForm.cs", "DumpMDIChildControls", 434);
        MdiClient mdiClient = GetMdiClient();
        if (mdiClient == null)
        {
            return;
        }
        // Controls that are not PinnableForm instances are logged as "-" so the dump still shows
        // their position.
        foreach (Control control in mdiClient.Controls)
        {
            Logger.smethod_6((control as PinnableForm)?.Name ?? "-", LogContext.smethod_4(), Logger.LogLevel.Detail, "C:\\MercurialSourceCode\\quickGreen\\quickGreen\\Controls\\PinnableForm.cs", "DumpMDIChildControls", 439);
        }
    }

    private void DrawTitleBarOutline()
    {
        ScreenRect windowRect = default;
        NativeMethods.GetWindowRect(new HandleRef(this, this.Handle), out windowRect);
        WindowInfo info = GetWindowInfo(this.Handle);
        IntPtr dC = NativeMethods.GetWindowDC(this.Handle);
        if (dC == IntPtr.Zero)
        {
            return;
        }
        Graphics graphics = Graphics.FromHdc(dC);
        // The title bar is shifted from screen coordinates into window-DC coordinates before the
        // outline is drawn.
        Rectangle rect = new Rectangle(info.TitleBar.int_1 - windowRect.int_1, info.TitleBar.int_3 - windowRect.int_3, info.TitleBar.Width, info.TitleBar.Height);
        Pen pen = new Pen(Color.Red);
        try
        {
            graphics.DrawRectangle(pen, rect);
        }
        finally
        {
            pen.Dispose();
            graphics?.Dispose();
        }
        // The window DC obtained above is released only after the Graphics wrapping it is
        // disposed.
        NativeMethods.ReleaseDC(this.Handle, dC);
    }

    private static WindowInfo GetWindowInfo(IntPtr handle)
    {
        WindowInfo info = new WindowInfo
        {
            StructSize = Marshal.SizeOf(typeof(WindowInfo))
        };
        SendMessage(handle, 831, IntPtr.Zero, ref info);
        return info;
    }

    private void TogglePinned()
    {
        SetPinned(!pinned);
    }

    private void PinnableForm_Shown(object sender, EventArgs e)
    {
        ScreenRect windowdimensions = default;
        NativeMethods.GetWindowRect(new HandleRef(this, Handle), out windowdimensions);
        WindowInfo info = GetWindowInfo(Handle);
        int num = 0;
        // Finds the x of the leftmost visible caption button by checking elements 2, 3, 4 and 5 in
        // that order. The first one with a non-zero height is used; if none has one, num stays 0.
        if (info.ElementRects[2].Height == 0)
        {
            if (info.ElementRects[3].Height == 0)
            {
                if (info.ElementRects[4].Height != 0)
                {
                    num = info.ElementRects[4].int_1;
                }
                else if (info.ElementRects[5].Height != 0)
                {
                    num = info.ElementRects[5].int_1;
                }
            }
            else
            {
                num = info.ElementRects[3].int_1;
            }
        }
        else
        {
            num = info.ElementRects[2].int_1;
        }
        Size size = info.ElementRects[5].Size;
        int num2 = info.ElementRects[5].int_3 - windowdimensions.int_3;
        // Example: a window int_2 of 800, a leftmost button at 700 and a close button 30 wide give
        // 800 - 700 + 4 + 30 = 134. The vertical offset comes from the close button's top relative
        // to the window's top.
        int num3 = windowdimensions.int_2 - num + 4 + size.Width;
        pinOverlay = new PinOverlay(this, size, num3, num2, pinImages);
        // Reapplies the current pin state now that the overlay exists, so it shows the right
        // image.
        SetPinned(pinned);
    }

    private void PinnableForm_Activated(object sender, EventArgs e)
    {
        BringToFrontOfZOrderRespectingPinnedStatus();
    }

    private void PinnableForm_Deactivate(object sender, EventArgs e)
    {
    }

    private void PinnableForm_Resize(object sender, EventArgs e)
    {
        // Any size other than the MDI client's size clears expanded. The toggle sets Location
        // before Size, so this check and the Move check below both see the final values.
        if (Size != GetMdiClientSize())
        {
            expanded = false;
        }
    }

    private void PinnableForm_Move(object sender, EventArgs e)
    {
        if (Location != new Point(0, 0))
        {
            expanded = false;
        }
    }

    public override XElement GetFormSettingsAsXML()
    {
        XElement formSettingsAsXML = base.GetFormSettingsAsXML();
        // Pinned is saved as a bool string, and OpenZOrder as this form's index in the MdiClient's
        // Controls (9999 without one).
        formSettingsAsXML.Add(new XElement("Pinned", pinned));
        formSettingsAsXML.Add(new XElement("OpenZOrder", GetZOrderIndex()));
        return formSettingsAsXML;
    }

    public override void SetFormSettingsFromXML(XElement xelement_0)
    {
        base.SetFormSettingsFromXML(xelement_0);
        XElement xElement = xelement_0.Element("Pinned");
        if (xElement != null)
        {
            // Convert.ToBoolean and Convert.ToInt32 throw FormatException on malformed text, so a
            // bad element aborts the rest of the restore.
            bool flag = Convert.ToBoolean(xElement.Value);
            // Applying the pin state immediately also reorders the form in the MDI z-order.
            SetPinned(flag);
        }
        XElement zOrderElement = xelement_0.Element("OpenZOrder");
        if (zOrderElement != null)
        {
            int num2 = Convert.ToInt32(zOrderElement.Value);
            openZOrder = num2;
        }
        else
        {
            openZOrder = 0;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        // The form is removed from the shared list whatever the value of disposing, so the list
        // never keeps a disposed form.
        pinnedForms.RemoveAll(IsSelfOnDispose);
        base.Dispose(disposing);
    }

    internal static bool IsSharedStateUnset()
    {
        // True while no instance or caller has assigned sharedState.
        return PinnableForm.sharedState == null;
    }

    internal static void ResetSharedState()
    {
    }
}
