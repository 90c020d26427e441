/*
 * Manages the editor's MDI child tool windows, one at a time per kind, and saves and restores the
 * main form's size as XML. Each Show, Create or Attach method checks the field that holds its
 * window. If the field is set, it brings that window to the front instead of opening a second
 * copy. Otherwise it builds the form, hooks a handler to its Disposed event, makes this form its
 * MDI parent and shows it. The preview method also depends on the junction options and the active
 * document. Disposal releases the print service before the base form cleanup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using App.JunctionGeometry;
using AuditLogUi;
using ClipboardTool;
using ConflictEditor;
using ConflictViewer;
using Export;
using FormSettings2;
using GeometryXml;
using ImageTools;
using Junction.TurnEditor;
using Resources3;
using TrafficEditor;
using TrafficSignal.Phases;
using TrafficUi;

namespace App.Editor2
{
    public partial class EditorForm : SettingsForm
    {
        /// <summary>
        /// A non-null field is taken as an open window, so a second call only raises it. The
        /// handler hooked to Disposed runs when the child goes away.
        /// </summary>
        public void ShowPrimaryView()
        {
            if (ActiveDocument != null)
            {
                ((Control)ActiveDocument).BringToFront();
                return;
            }
            // The Disposed handler and MDI parent are set before Show, so the child opens inside
            // this form with its handler already in place.
            ActiveDocument = new JunctionGeometryForm();
            AddDisposedHandler(ActiveDocument, new EventHandler(ResetActiveView));
            SetMdiParent(ActiveDocument, this);
            ((Control)ActiveDocument).Show();
        }

        public void CreateListView()
        {
            if (ToolService != null)
            {
                BringControlToFront(ToolService);
                return;
            }
            ToolService = new TurnsEditorForm();
            AddDisposedHandler(ToolService, new EventHandler(ResetSavedState));
            SetMdiParent(ToolService, this);
            ShowControl(ToolService);
        }

        public void ShowDetailView()
        {
            if (MenuService != null)
            {
                BringControlToFront(MenuService);
                return;
            }
            MenuService = new PedCrossingForm();
            AddDisposedHandler(MenuService, new EventHandler(ResetLastFile));
            SetMdiParent(MenuService, this);
            ((Control)MenuService).Show();
        }

        /// <summary>
        /// Opens like the other tool windows, but also docks the new window against the right edge
        /// of this form's client area.
        /// </summary>
        public void AttachToolWindow()
        {
            if (StatusService != null)
            {
                BringControlToFront(StatusService);
                return;
            }
            StatusService = new PedestrianCrossingForm();
            ((Component)StatusService).Disposed += new EventHandler(ResetLastDocument);
            ((Form)StatusService).MdiParent = this;
            // The left edge is the client rectangle's right minus the window's width, and the
            // current top is kept. For example, a client right of 1200 and a width of 300 place
            // the window at x = 900.
            SetFormLocation(StatusService, new Point(GetClientRectangle(this).Right - GetControlWidth(StatusService), ((Control)StatusService).Top));
            ShowControl(StatusService);
        }

        public void CreateStatusBar()
        {
            if (LayoutService != null)
            {
                BringControlToFront(LayoutService);
                return;
            }
            LayoutService = new PhaseEditorForm();
            AddDisposedHandler(LayoutService, new EventHandler(ResetPendingTimer));
            SetMdiParent(LayoutService, this);
            ShowControl(LayoutService);
        }

        public void AttachChildForm()
        {
            if (LaneConflictSource != null)
            {
                BringControlToFront(LaneConflictSource);
                return;
            }
            LaneConflictSource = new ConflictForm();
            AddDisposedHandler(LaneConflictSource, new EventHandler(ResetCachedSettings));
            ((Form)LaneConflictSource).MdiParent = this;
            ShowControl(LaneConflictSource);
        }

        public void CreateOptionsPanel()
        {
            if (EditorService != null)
            {
                BringControlToFront(EditorService);
                return;
            }
            EditorService = new cj.EditorHost();
            AddDisposedHandler(EditorService, new EventHandler(ResetTempFolder));
            SetMdiParent(EditorService, this);
            ShowControl(EditorService);
        }

        public void ShowEditor()
        {
            if (PhaseConflictSource != null)
            {
                ((Control)PhaseConflictSource).BringToFront();
                return;
            }
            PhaseConflictSource = new PhaseConflictForm();
            AddDisposedHandler(PhaseConflictSource, new EventHandler(ResetUndoStack));
            ((Form)PhaseConflictSource).MdiParent = this;
            ShowControl(PhaseConflictSource);
        }

        /// <summary>
        /// Three checks run in order before anything opens. The junction-options check comes first,
        /// so its message appears even when the preview window is already open.
        /// </summary>
        public void ShowPreview()
        {
            // With no junction options in DataRoot, the user is told by a message box built from
            // two resource strings, and nothing opens.
            if (GetJunctionOptions(DataRoot) == null)
            {
                MessageBox.Show((string)GetResourceById(21224), (string)GetResourceById(15942));
                return;
            }
            if (IndexService != null)
            {
                ((Control)IndexService).BringToFront();
                return;
            }
            // With no active document, the method returns silently, without a message.
            if (ActiveDocument == null)
            {
                return;
            }
            IndexService = new ImageAdjustmentForm();
            AddDisposedHandler(IndexService, new EventHandler(ResetSelection));
            ((Form)IndexService).MdiParent = this;
            ShowControl(IndexService);
        }

        public void ShowHelp()
        {
            if (ExportService != null)
            {
                BringControlToFront(ExportService);
                return;
            }
            ExportService = new AuditLogForm();
            AddDisposedHandler(ExportService, new EventHandler(ResetHighlight));
            SetMdiParent(ExportService, this);
            ((Control)ExportService).Show();
        }

        public void ShowToolbar()
        {
            if (ImportService != null)
            {
                BringControlToFront(ImportService);
                return;
            }
            ImportService = new ExportForm();
            AddDisposedHandler(ImportService, new EventHandler(ResetRedoStack));
            ((Form)ImportService).MdiParent = this;
            ShowControl(ImportService);
        }

        public void ShowSearch()
        {
            if (SyncService != null)
            {
                BringControlToFront(SyncService);
                return;
            }
            SyncService = new ClipboardTextForm();
            AddDisposedHandler(SyncService, new EventHandler(ResetPendingRequest));
            ((Form)SyncService).MdiParent = this;
            ((Control)SyncService).Show();
        }

        /// <summary>
        /// Writes an element named after this form, holding one size child under a resource-string
        /// key.
        /// </summary>
        public override XElement GetFormSettingsAsXML()
        {
            XElement xElement = new XElement((XName)ToXName3(GetFormName(this)));
            // SetFormSettingsFromXML reads back under the same key, so the two must stay the same.
            AddXmlChild(xElement, GeometryXmlSerializer.WriteSize(GetFormSize(this), ResourceStrings.xhw(2222)));
            return xElement;
        }

        /// <summary>
        /// Reverses GetFormSettingsAsXML by finding the size child under the same resource-string
        /// key.
        /// </summary>
        public override void SetFormSettingsFromXML(XElement savedsettings)
        {
            XElement xElement = (XElement)GetXmlElement(savedsettings, ToXName3(ResourceStrings.xhw(2222)));
            // If the saved settings lack the size element, the form keeps its current size and no
            // error is raised.
            if (xElement != null)
            {
                SetFormSize(this, GetSizeFromSource(xElement));
            }
        }

        /// <summary>
        /// Follows the standard Dispose(bool) pattern: the print service is released only on
        /// explicit disposal, not from finalization, and only if it exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && PrintService != null)
            {
                DisposeObject(PrintService);
            }
            // The base cleanup runs in either case and gets the same flag.
            DisposeForm(this, disposing);
        }
    }
}
