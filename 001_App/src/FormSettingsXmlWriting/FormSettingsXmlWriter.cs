/*
 * Builds the XML tree that SettingsXmlLoader later reads. An outer root holds a header with the
 * assembly version and a lathe count, then the junction selection element. When a main form is
 * given, it also holds a section with the form settings and the MDI-child settings. The element
 * name keys match the ones the loader looks up.
 */
using System.Reflection;
using System.Xml.Linq;

using App.Editor2;
using FormSettings2;
using FormSettingsExport;
using JunctionXml;

namespace FormSettingsXmlWriting
{
    public abstract class FormSettingsXmlWriter
    {
        public static XElement BuildFormSettingsXml(object userControlForm, object mainForm)
        {
            var outerRoot = new XElement(qe.ResourceStrings.xhw(55450));

            var upperRoot = new XElement(qe.ResourceStrings.xhw(55484));
            outerRoot.Add(upperRoot);

            // ParseFileVersion searches for name key 55012, so the running assembly's version
            // becomes the file version.
            var versionElement = new XElement(qe.ResourceStrings.xhw(55012), Assembly.GetExecutingAssembly().GetName().Version.ToString());
            upperRoot.Add(versionElement);

            var numberOfLathesElement = new XElement(qe.ResourceStrings.xhw(55070), 2.ToString());
            upperRoot.Add(numberOfLathesElement);

            var ucElement = BuildJunctionXml(userControlForm);
            outerRoot.Add(ucElement);

            // Without a main form, the tree holds only the header and the junction element.
            // ReadAndConvertXML then finds no settings section and logs a warning.
            if (mainForm == null)
                return outerRoot;

            var dataFileRootElement = BuildDataXdom(mainForm);

            outerRoot.Add(dataFileRootElement);
            return outerRoot;
        }

        private static XElement BuildJunctionXml(object userControlForm)
        {
            return (XElement)JunctionXmlWriter.BuildJunctionElement(userControlForm, true);
        }

        private static XElement BuildDataXdom(object mainForm)
        {
            XElement dataRoot = new XElement(qe.ResourceStrings.xhw(49570));
            var formSettingsElement = ((SettingsForm)mainForm).GetFormSettingsAsXML();
            dataRoot.Add(formSettingsElement);
            // The MDI children come from the static EditorForm instance, not from the mainForm
            // argument.
            var mdiChildrenSettings = FormSettingsExporter.ExportFormSettings(EditorForm.GetInstance5().MdiChildren);
            dataRoot.Add(mdiChildrenSettings);
            return dataRoot;
        }
    }
}
