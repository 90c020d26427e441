/*
 * Reads and writes one XML settings file at a path fixed at construction. SaveDocument replaces
 * the file with an unindented copy of the given element. LoadDocument returns the file's root
 * element, or null when no file exists.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

namespace SettingsStorage
{
    public class SettingsFile
    {
        /// <summary>
        /// Each file operation uses this path as given. A relative name resolves against the
        /// current working directory, and DefaultFilePath is not prepended here.
        /// </summary>
        private readonly String CONFIGURATION_FILE_NAME;
        /// <summary>
        /// Builds the application data folder plus EvvotixSimTk and Configuration, ending in a
        /// separator, so a file name can be appended directly. The same separator fills both slots
        /// {1} and {2}.
        /// </summary>
        public static readonly String DefaultFilePath = String.Format(@"{0}{1}EvvotixSimTk{1}Configuration{1}{2}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);

        public SettingsFile(string fileName)
        {
            CONFIGURATION_FILE_NAME = fileName;
        }

        public void SaveDocument(XElement rootDeveloperSettingsXMLElement)
        {
            // The file is deleted and then recreated, so between the two steps no settings file
            // exists. File.Create throws if the folder is missing, since nothing here creates it.
            if (this.FileExists())
            {
                this.DeleteFile();
            }
            using (FileStream fileStream = (FileStream) this.CreateFile())
            {
                // DisableFormatting writes the XML without indentation or line breaks.
                rootDeveloperSettingsXMLElement.Save(fileStream, SaveOptions.DisableFormatting);
            }
        }

        public XElement LoadDocument()
        {
            if (!this.FileExists())
            {
                // Null signals that no settings were saved, so callers have to check for it before
                // reading.
                return null;
            }
            XElement result;
            using (FileStream fileStream = (FileStream)this.OpenFileForReading())
            {
                // Malformed XML makes Load throw, and the using block still closes the file.
                result = XElement.Load(fileStream);
            }
            return result;
        }

        private bool FileExists()
        {
            return File.Exists(CONFIGURATION_FILE_NAME);
        }

        private void DeleteFile()
        {
            File.Delete(CONFIGURATION_FILE_NAME);
        }

        /// <summary>
        /// Returns object although File.Create gives a FileStream, which is why the callers cast
        /// the result back.
        /// </summary>
        private object CreateFile()
        {
            return File.Create(CONFIGURATION_FILE_NAME);
        }

        private object OpenFileForReading()
        {
            return File.OpenRead(CONFIGURATION_FILE_NAME);
        }
    }
}
