using System;
using System.Linq;
using System.Xml.Linq;
using App.Logging;
using App.Logging.Targets;
using jk;
using static App.Logging.Engine.Logger;

namespace ko
{
    public class DebugSettingsLoader
    {
        //Loads the contents of the xml file and starts the setting of all preferences
        public void readDebuggingPreferences(XElement root)
        {
            var allowedConsoleElement = root.Element("allowedLoggingToConsole")?.Value;
            // Convert.ToBoolean returns false for a missing element (null), so an absent switch
            // turns console logging off; text other than "true"/"false" throws FormatException.
            var allowedConsole = Convert.ToBoolean(allowedConsoleElement);
            AllowLoggingToConsole = allowedConsole;

            var allowedFileElement = root.Element("allowedLoggingToFile")?.Value;
            // Same rule as the console switch: a missing element disables file logging, and
            // unparseable text throws.
            var allowedFileBool = Convert.ToBoolean(allowedFileElement);
            AllowLoggingToFile = allowedFileBool;

            //Read the debug category settings
            foreach (XElement catElement in root.Elements("DebugCategory"))
            {
                ReadCategory(catElement);
            }
        }

        //Reads each category element in the xml file
        private void ReadCategory(XElement debugCategoryXMLElement)
        {
            //Get name attribute of the category
            var catName = debugCategoryXMLElement.Attribute("name")?.Value;

            //Find category by name
            var cat = GetAppenders().FirstOrDefault(category => category.GetName().Equals(catName));

            //Check if the requested category was found
            if(cat == null)
            {
                // An unknown or missing name is only warned about and skipped, so that category
                // keeps its current settings.
                Log($"Could not find debug category: {catName}. Using default values.", ConsoleAppender.GetConsoleSettings(), LogLevel.Warning);
                return;
            }

            //Read the output modes of this category
            var allowedWriteToConsoleElement = debugCategoryXMLElement.Element("writeToConsole")?.Value;
            var allowedWriteToFileElement = debugCategoryXMLElement.Element("writeToFile")?.Value;

            // TryParse is case-sensitive (ignoreCase false) and fails on null, so a missing or
            // misspelled mode leaves the existing value untouched. It also accepts numeric strings
            // that are not defined members.
            if (Enum.TryParse(allowedWriteToConsoleElement, false, out Logger.OutputMode allowedWriteToConsoleLevel))
            {
                cat.AllowWriteToConsole = allowedWriteToConsoleLevel;
            }

            if (Enum.TryParse(allowedWriteToFileElement, false, out Logger.OutputMode allowedWriteToFileLevel))
            {
                cat.AllowWriteToFile = allowedWriteToFileLevel;
            }

            //Read all subcategories
            foreach (XElement subCatElement in debugCategoryXMLElement.Element("subCategories")?.Elements("DebugSubCategory") ?? Enumerable.Empty<XElement>())
            {
                ReadSubCategory(subCatElement, cat);
            }
        }
        
        //Reads each subcategory element in the xml file
        private void ReadSubCategory(XElement subCategoryXMLElement, Logger parentCategory)
        {
            //Get name attribute of the subcategory
            var subCatName = subCategoryXMLElement.Attribute("name")?.Value;
            
            //Find subcategory by name
            var subCat = parentCategory.GetTargets().FirstOrDefault(target => target.GetTitle() == subCatName);
            
            //Check if the requested subcategory was found
            if(subCat == null){
                // An unmatched subcategory is skipped after a warning and does not stop the other
                // subcategories.
                Log($"Could not find debug subcategory: {subCatName}. Using default values.", ConsoleAppender.GetConsoleSettings(), LogLevel.Warning);
                return;
            }
            
            //Read the confings in the debug level element
            var allowedWriteToFileElement = subCategoryXMLElement.Element("writeToFile")?.Value;
            var allowedWriteToConsoleElement = subCategoryXMLElement.Element("writeToConsole")?.Value;

            //Check the validity of the values and set the subcategory debug levels
            if(Enum.TryParse(allowedWriteToFileElement, false, out LogLevel allowedWriteToFileLevel)){
                // The "writeToFile" level is applied through the fallback formatter, matching how
                // the writer serialises it.
                subCat.SetFallbackFormatter(allowedWriteToFileLevel);
            }
            
            if(Enum.TryParse(allowedWriteToConsoleElement, false, out LogLevel allowedWriteToConsoleLevel)){
                subCat.SetFormatter(allowedWriteToConsoleLevel);
            }
        }
    }
}
