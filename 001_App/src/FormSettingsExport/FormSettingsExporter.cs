/*
 * Builds one XML element from a resource-string name and adds the saved settings of each given
 * form that is a SettingsForm, skipping every other form.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using FormSettings2;

namespace FormSettingsExport {
	public static class FormSettingsExporter {
		public static XElement ExportFormSettings(IEnumerable<Form> inForms) {

			var retValue = new XElement((XName) qe.ResourceStrings.xhw(54642));

			foreach (var currForm in inForms) {

				var tempForm = currForm as SettingsForm;

				if (tempForm != null) {
					var tempElement = tempForm.GetFormSettingsAsXML();
					retValue.Add(tempElement);
				}
			}

			return retValue;
		}
	}
}
