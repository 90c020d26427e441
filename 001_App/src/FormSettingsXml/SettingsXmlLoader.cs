/*
 * Reads a saved settings document back into the running app. ReadAndConvertXML loads the project
 * header and then the form layout from an XML tree. ParseFileVersion and ReadDescendantInt read
 * the version and count elements that FormSettingsXmlWriter writes into its header.
 * ClassifyVersion turns a parsed version into a small integer code. The methods share no state:
 * callers pass plain objects, and each method casts them to the XML or form type it expects.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using App.Editor2;
using App.Logging.Engine;
using App.ProjectImport;
using FormSettings2;
using FormSettingsRestore;

namespace FormSettingsXml
{
    public class SettingsXmlLoader
    {
        public static void ReadAndConvertXML(object xmlFileRootElement, object dataRoot, object formSettingsMainForm)
        {
            var rootElement = (XContainer)xmlFileRootElement;
            var dataFileRootElement = rootElement.Element(qe.ResourceStrings.xhw(51534));
            // The project header is read before the settings section is checked, so the header is
            // loaded even when that section is missing.
            ProjectReader.ReadProjectHeader(dataRoot, dataFileRootElement);
            var formSettingFilesElement = rootElement.Element(qe.ResourceStrings.xhw(49570));
            // The section name key 49570 is the same one BuildDataXdom writes. If the section is
            // missing, a warning is logged and control falls through to the editor-view block
            // below.
            if (formSettingFilesElement == null)
            {
                Logger.Log(qe.ResourceStrings.xhw(54680), jq.DatabaseAppender.GetPrimarySettings(), Logger.LogLevel.Warning, qe.ResourceStrings.xhw(54814), qe.ResourceStrings.xhw(54974), 20);
            }
            else if (formSettingsMainForm != null)
            {
                // When the section exists and a form is given, the layout and the main-form
                // settings are restored, and the early return skips the view reset below.
                XElement layoutFileElement = formSettingFilesElement.Element(qe.ResourceStrings.xhw(10410));
                ((SettingsForm)formSettingsMainForm).SetFormSettingsFromXML(layoutFileElement);
                XElement mainFormSettingsElement = formSettingFilesElement.Element(qe.ResourceStrings.xhw(54642));
                FormSettingsLoader.RestoreFormSettings(formSettingsMainForm, mainFormSettingsElement);
                return;
            }
            // This block only does work when the section was missing but a form was passed. In
            // that case the same object is cast to EditorForm instead of SettingsForm.
            if (formSettingsMainForm != null)
            {
                var mainForm = (EditorForm)formSettingsMainForm;
                mainForm.ShowPrimaryView();
                var geometryForm = mainForm.GetViewService();
                if (geometryForm != null)
                    geometryForm.FitLayerToWindow();
            }
        }

        public static Version ParseFileVersion(object xdoc)
        {
            string versionString;
            // Descendants searches the whole tree, so this finds the version element even though
            // the writer nests it one level down inside its header element.
            var versionElement = ((XContainer)xdoc).Descendants(qe.ResourceStrings.xhw(55012)).FirstOrDefault();
            if (versionElement == null)
                versionString = "";
            else
                versionString = versionElement.Value;
            // An absent or empty element falls back to the default version built from resource
            // string 55052.
            if (versionString.Length > 0)
                return new Version(versionString);
            return new Version(qe.ResourceStrings.xhw(55052));
        }

        public static int ReadDescendantInt(object xdoc)
        {
            // This uses name key 55070, the same key as the count the writer stores, which it
            // always writes as 2.
            var usedLathesElement = ((XContainer)xdoc).Descendants(qe.ResourceStrings.xhw(55070)).FirstOrDefault();
            string lathesCountString = null;
            if (usedLathesElement != null)
                lathesCountString = usedLathesElement.Value;
            // A return of -1 marks a missing or empty value. Any other text must parse as an int,
            // or Convert.ToInt32 throws.
            if (String.IsNullOrEmpty(lathesCountString))
                return -1;
            return Convert.ToInt32(lathesCountString);
        }

        public static int ClassifyVersion(object version)
        {
            var oldVersion = (Version)version;
            if (oldVersion.Major == 0)
                return 0;
            if (oldVersion.Major > 1)
                return -1;
            // Major is 1 at this point. Minor 1 returns 1 only for builds 15 and 16, so 1.1.15
            // gives 1 while 1.1.14 falls through to the exception. Minor 0 also reaches the
            // exception.
            if (oldVersion.Minor == 1)
            {
                if (oldVersion.Build >= 15 && oldVersion.Build <= 16)
                    return 1;
            }
            else if (oldVersion.Minor == 2)
            {
                if (oldVersion.Build > 0)
                    return -1;
                if (oldVersion.Build == 0)
                {
                    if (oldVersion.Revision == 0)
                        return 2;
                    if (oldVersion.Revision > 0)
                        return -1;
                }
            }
            else if (oldVersion.Minor >= 3)
            {
                return -1;
            }
            // Reached by every 1.x version not matched above, such as 1.0.5 or 1.1.20.
            throw new InvalidOperationException(qe.ResourceStrings.xhw(55094));
        }
    }
}
