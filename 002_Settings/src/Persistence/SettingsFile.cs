/*
 * Writes an XElement to one file, replacing any existing file, and reads it back, returning null
 * when the file is absent.
 */
using System;
using System.Xml.Linq;
using System.IO;

namespace Persistence
{
    public class SettingsFile
    {
        private readonly string filePath;

        /// <summary>
        /// Builds the ApplicationData folder followed by two subfolder names, each ending in the
        /// directory separator. Only the first two format arguments are referenced; the rest are
        /// ignored.
        /// </summary>
        public static readonly string DefaultPath = string.Format("{0}{1}mivotia{1}screencapturetool{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);

        public SettingsFile(string directoryToSaveFile)
        {
            filePath = directoryToSaveFile;
        }

        public void Save2(XElement xmlToSave)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            // File.Create throws if the containing directory does not exist, and the directory is
            // not created here.
            using (var file = File.Create(filePath))
            {
                // DisableFormatting writes the XML with no indentation or added whitespace.
                xmlToSave.Save(file, SaveOptions.DisableFormatting);
            }
        }

        public XElement Load()
        {
            // A missing file yields null, so the caller must check before passing the result to
            // SettingsReader.
            if (!File.Exists(filePath))
            {
                return null;
            }

            using (var file = File.OpenRead(filePath))
            {
                return XElement.Load(file);
            }
        }
    }
}
