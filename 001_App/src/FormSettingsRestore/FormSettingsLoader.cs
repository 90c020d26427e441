/*
 * Restores saved window settings from an XML element, one child per window. Each child's name
 * picks a tool window, which is first created or shown on the editor form and then given that
 * child's settings. Pinnable windows are also stored in an array at their z-order index. After all
 * children are applied, the view window is ensured and the import window may be closed. The stored
 * windows are then activated in index order.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Editor2;
using App.JunctionGeometry;
using App.Startup;
using FormSettings2;
using MdiPinning;
using Resources3;

namespace FormSettingsRestore {
	internal abstract class FormSettingsLoader {

		public static void RestoreFormSettings(object inForm, object extendedTo) {

			var holderForm = (EditorForm) inForm;
			var settings = (XElement) extendedTo;
			// Sized to the child count, so each ZOrderIndex must be below that count. Slots left
			// without a pinnable window stay null.
			var tempForms = new Form[settings.Elements().Count()];

			foreach (var currElement in settings.Elements()) {
				
				// Unknown names resolve to null, which matches neither pattern below, so such
				// elements are skipped.
				var tempForm = ResolveForm(holderForm, currElement.Name.ToString());

				if (tempForm is PinnableMdiForm tempPinnable) {
					((SettingsForm) tempPinnable).SetFormSettingsFromXML(currElement);
					// Stored at its saved z-order slot so the activation loop at the end can
					// replay the stacking order.
					tempForms[tempPinnable.ZOrderIndex()] = tempPinnable;
				} else if (tempForm is SettingsForm tempForm2) {
					tempForm2.SetFormSettingsFromXML(currElement);
				}
			}

			// If no element opened the view service window, it is shown anyway and, if it now
			// exists, fitted to its layer.
			if (holderForm.GetViewService() == null) {
				holderForm.ShowPrimaryView();

				var tempView = holderForm.GetViewService();
				if (tempView != null) {
					((JunctionGeometryForm) tempView).FitLayerToWindow();
				}
			}

			// The import window is closed only when it exists and AppLauncher reports the info
			// flag clear.
			if (holderForm.GetImportService() != null && AppLauncher.IsInfoFlagClear()) {
				holderForm.GetImportService().Close();
			}

			// The null-conditional call skips slots that no pinnable window filled.
			foreach (var currForm in tempForms) {
				currForm?.Activate();
			}
		}

		/// <summary>
		/// Maps a saved element name to a window: the matching branch first makes the editor form
		/// create or show it, then returns the corresponding service. Names are compared for
		/// equality, so at most one branch applies, and an unmatched name returns null.
		/// </summary>
		private static Form ResolveForm(EditorForm holderForm, string windowName) {

			if (windowName == ResourceStrings.xhw(49892)) {
				holderForm.CreateStatusBar();
				return holderForm.GetLayoutService();
			}

			if (windowName == ResourceStrings.xhw(54524)) {
				holderForm.CreateListView();
				return holderForm.GetToolService();
			}

			if (windowName == ResourceStrings.xhw(6934)) {
				holderForm.DetachDocumentManager();
				return holderForm.GetProjectService();
			}

			if (windowName == ResourceStrings.xhw(49968)) {
				holderForm.ShowDetailView();
				return holderForm.GetMenuService();
			}

			if (windowName == ResourceStrings.xhw(7910)) {
				holderForm.ShowHelp();
				return holderForm.GetExportService();
			}

			if (windowName == ResourceStrings.xhw(54552)) {
				holderForm.AttachToolWindow();
				return holderForm.GetStatusService();
			}

			if (windowName == ResourceStrings.xhw(50062)) {
				holderForm.ShowToolbar();
				return holderForm.GetImportService();
			}

			if (windowName == ResourceStrings.xhw(50164)) {
				holderForm.ShowEditor();
				return holderForm.GetSearchService();
			}

			if (windowName == ResourceStrings.xhw(49694)) {
				holderForm.ShowPrimaryView();
				return holderForm.GetViewService();
			}

			if (windowName == ResourceStrings.xhw(49798)) {
				holderForm.ShowPreview();
				return holderForm.GetIndexService();
			}

			if (windowName == ResourceStrings.xhw(50262)) {
				holderForm.AttachChildForm();
				return holderForm.GetThemeService();
			}

			if (windowName == ResourceStrings.xhw(50408)) {
				holderForm.CreateOptionsPanel();
				return holderForm.GetEditorService();
			}

			return null;
		}
	}
}
