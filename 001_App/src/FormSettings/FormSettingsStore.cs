using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using FormSettings2;

namespace FormSettings
{
    /// <summary>
    /// Manages save and restore of application UI state.
    /// </summary>
    public class FormSettingsStore
    {
        /// <summary>
        /// Keyed by form name, so forms sharing a name share one saved layout. Held in memory only
        /// and lost when the program exits.
        /// </summary>
        private readonly Dictionary<string, XElement> settingsByForm;

        public FormSettingsStore()
        {
            settingsByForm = new Dictionary<string, XElement>();
        }

        /// <summary>
        /// Saves the form settings.
        /// </summary>
        /// <param name="form">The form.</param>
        public void SaveFormSettings(SettingsForm form)
        {
            // Overwrites any earlier layout saved under the same form name, so only the latest
            // save is kept.
            settingsByForm[form.FormName] = form.GetFormSettingsAsXML();
        }

        /// <summary>
        /// Restores a form from saved settings.
        /// </summary>
        /// <param name="form">The form.</param>
        public void RestoreFormSettings(SettingsForm form)
        {
            // A form never saved before keeps its current layout unchanged.
            if (!settingsByForm.TryGetValue(form.FormName, out XElement settings))
            {
                return;
            }

            form.SetFormSettingsFromXML(settings);
        }

        /// <summary>
        /// Clears all saved form settings.
        /// </summary>
        public void ClearFormSettings()
        {
            settingsByForm.Clear();
        }
    }
}
