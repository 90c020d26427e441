/*
 * Serializes the current logging configuration to XML by writing the two global flags, then one
 * category element per appender, each holding its target entries. The element and attribute names
 * match those DebugSettingsLoader reads, so the result can be passed back to
 * readDebuggingPreferences.
 */
using System.Xml.Linq;
using App.Logging;
using App.Logging.Targets;

namespace kp
{
    //Prepares and writes the debug settings to an xml file
    public class DebugSettingsWriter
    {
        //Start writing the contents of the debug settings
        public XElement BuildSettingsXml()
        {
            XElement preferences = new XElement("debuggingPreferences");

            /*Write general settings*/
            preferences.Add(new XElement("allowedLoggingToConsole", App.Logging.Engine.Logger.AllowLoggingToConsole));
            preferences.Add(new XElement("allowedLoggingToFile", App.Logging.Engine.Logger.AllowLoggingToFile));


            // Appenders are written in the order GetAppenders yields them; the loader matches by
            // the name attribute, so order does not matter on reading.
            foreach (var category in App.Logging.Engine.Logger.GetAppenders())
            {
                preferences.Add(writeCategory(category));
            }
            

            return preferences;
        }

        private XElement writeCategory(Logger category){
                XElement xmlCategory = new XElement("DebugCategory");
                xmlCategory.Add(new XAttribute("name", category.GetName()));

                //Write the debug levels of this category
                XElement writeToConsole = new XElement("writeToConsole", category.AllowWriteToConsole);
                XElement writeToFile = new XElement("writeToFile", category.AllowWriteToFile);
                xmlCategory.Add(writeToConsole);
                xmlCategory.Add(writeToFile);

                // Added even when the category has no targets, giving an empty subCategories
                // element that the loader iterates zero times.
                XElement subCategories = new XElement("subCategories");
                
                
                //Write the individual subcategories of this category
                foreach(var subCategory in category.GetTargets())
                {
                    var subEl = writeSubCategory(subCategory);
                    subCategories.Add(subEl);
                }
                
                //Assemble the 'Category' element
                xmlCategory.Add(subCategories);

                return xmlCategory;
        }

        private XElement writeSubCategory(LogTarget subCategory){

            XElement xmlSubCategory = new XElement("DebugSubCategory");
            xmlSubCategory.Add(new XAttribute("name", subCategory.GetTitle()));
            // Fallback formatter goes under writeToFile and formatter under writeToConsole, the
            // same pairing ReadSubCategory applies when reading.
            xmlSubCategory.Add(new XElement("writeToFile", subCategory.GetFallbackFormatter()));
            xmlSubCategory.Add(new XElement("writeToConsole", subCategory.GetFormatter()));

            return xmlSubCategory;
        }
    }
}
