using System;
using System.Linq;
using System.Xml.Linq;
using App.Logging;
using LogEvents;
using Logging;
using Metadata;

namespace aq
{
    //Applies the logging settings read from the settings file (written by ar.SettingsXmlBuilder)
    public class ConfigReader
    {
        //Sets both logging switches and every category named in the file
        public void ahv(XElement root)
        {
            // A missing element gives false; text other than "true"/"false" throws FormatException.
            Log.AllowLoggingToConsole = Convert.ToBoolean(root.Element("allowedLoggingToConsole")?.Value);
            Log.AllowLoggingToFile = Convert.ToBoolean(root.Element("allowedLoggingToFile")?.Value);

            foreach (XElement catElement in root.Elements("DebugCategory"))
            {
                ReadCategory(catElement);
            }
        }

        //Reads one category: its output modes and its events
        private void ReadCategory(XElement debugCategoryXMLElement)
        {
            var catName = debugCategoryXMLElement.Attribute("name")?.Value;

            var cat = Log.GetActiveSinks().FirstOrDefault(category => category.GetFormat() == catName);

            // An unknown or missing name is only warned about, so that category keeps its settings.
            if (cat == null)
            {
                Log.LogEntry($"Could not find debug category: {catName}. Using default values.", ViewOptions.GetLayout(), Log.LogLevel.Warning);
                return;
            }

            // A missing or misspelled mode leaves the current one.
            if (Enum.TryParse(debugCategoryXMLElement.Element("writeToConsole")?.Value, false, out LogTarget.WriteMode consoleMode))
            {
                cat.AllowWriteToConsole = consoleMode;
            }

            if (Enum.TryParse(debugCategoryXMLElement.Element("writeToFile")?.Value, false, out LogTarget.WriteMode fileMode))
            {
                cat.AllowWriteToFile = fileMode;
            }

            foreach (XElement subCatElement in debugCategoryXMLElement.Element("subCategories")?.Elements("DebugSubCategory") ?? Enumerable.Empty<XElement>())
            {
                ReadSubCategory(subCatElement, cat);
            }
        }

        //Reads the console and file levels of one event of the category
        private void ReadSubCategory(XElement subCategoryXMLElement, LogTarget parentCategory)
        {
            var subCatName = subCategoryXMLElement.Attribute("name")?.Value;

            LogEvent subCat = parentCategory.GetEntries().FirstOrDefault(entry => entry.GetSource() == subCatName);

            if (subCat == null)
            {
                Log.LogEntry($"Could not find debug subcategory: {subCatName}. Using default values.", ViewOptions.GetLayout(), Log.LogLevel.Warning);
                return;
            }

            if (Enum.TryParse(subCategoryXMLElement.Element("writeToFile")?.Value, false, out Log.LogLevel fileLevel))
            {
                subCat.SetFileLevel(fileLevel);
            }

            if (Enum.TryParse(subCategoryXMLElement.Element("writeToConsole")?.Value, false, out Log.LogLevel consoleLevel))
            {
                subCat.SetConsoleLevel(consoleLevel);
            }
        }
    }
}
