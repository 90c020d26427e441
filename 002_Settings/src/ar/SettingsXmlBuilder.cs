using System.Xml.Linq;
using App.Logging;
using LogEvents;
using Logging;

namespace ar
{
    //Builds the logging settings document that aq.ConfigReader reads back
    public class SettingsXmlBuilder
    {
        /// <summary>
        /// Builds a new element tree on every call. With no active sinks, the tree holds only the
        /// two console and file flags.
        /// </summary>
        public XElement ajf()
        {
            XElement preferences = new XElement("debuggingPreferences");

            // LinQ to XML writes bool content as "true" or "false", so the reader has to parse
            // those two spellings.
            preferences.Add(new XElement("allowedLoggingToConsole", Log.AllowLoggingToConsole));
            preferences.Add(new XElement("allowedLoggingToFile", Log.AllowLoggingToFile));

            // One element per active category; the reader matches them by name.
            foreach (LogTarget category in Log.GetActiveSinks())
            {
                preferences.Add(writeCategory(category));
            }

            return preferences;
        }

        private XElement writeCategory(LogTarget category)
        {
            XElement xmlCategory = new XElement("DebugCategory");
            // The category's format string is the name the reader matches on. Two sinks with the
            // same format would give two elements with that name.
            xmlCategory.Add(new XAttribute("name", category.GetFormat()));
            xmlCategory.Add(new XElement("writeToConsole", category.AllowWriteToConsole));
            xmlCategory.Add(new XElement("writeToFile", category.AllowWriteToFile));

            // Written even when empty, because the reader goes into it without a null check.
            XElement subCategories = new XElement("subCategories");
            foreach (LogEvent subCategory in category.GetEntries())
            {
                subCategories.Add(writeSubCategory(subCategory));
            }
            xmlCategory.Add(subCategories);

            return xmlCategory;
        }

        private XElement writeSubCategory(LogEvent subCategory)
        {
            XElement xmlSubCategory = new XElement("DebugSubCategory");
            xmlSubCategory.Add(new XAttribute("name", subCategory.GetSource()));
            // Sub-categories write writeToFile before writeToConsole, the opposite order to their
            // category. A reader that looks elements up by name is not affected.
            xmlSubCategory.Add(new XElement("writeToFile", subCategory.GetFileLevel()));
            xmlSubCategory.Add(new XElement("writeToConsole", subCategory.GetConsoleLevel()));

            return xmlSubCategory;
        }
    }
}
