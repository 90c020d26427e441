/*
 * Reads, checks and writes an XML settings document kept at the one path given to the constructor.
 * TryLoad reports whether that file exists, parses, has the expected root name and has two
 * required child elements. Load returns the parsed root, or null. Save2 moves any existing file to
 * a backup path before writing the new element, and the element names and the backup suffix come
 * from ResourceStrings lookups.
 */
using Resources3;
using System;
using System.IO;
using System.Xml.Linq;

namespace App.Storage
{
    public class XmlSettingsFile
    {
        private readonly string path;

        /// <summary>
        /// Runs once before the first instance is created, so ResourceStrings is initialized before
        /// any lookup in the methods below.
        /// </summary>
        static XmlSettingsFile()
        {
            ResourceStrings.Initialize();
        }

        public XmlSettingsFile(string path)
        {
            this.path = path;
        }

        public bool TryLoad()
        {
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                XElement root;
                using (FileStream stream = File.OpenRead(path))
                {
                    root = XElement.Load(stream);
                }

                if (root.Name != (XName)(string)ResourceStrings.GetString(144862))
                {
                    return false;
                }

                if (root.Element((XName)(string)ResourceStrings.GetString(144888)) == null)
                {
                    return false;
                }

                // True only when both children are present; a missing file, a different root,
                // either child missing, or any exception while opening or parsing all give false.
                return root.Element((XName)(string)ResourceStrings.GetString(144934)) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Save2(XElement element)
        {
            if (File.Exists(path))
            {
                // Any older backup is deleted first because File.Move throws when the destination
                // already exists, so only one previous version is kept.
                string backupPath = path + (string)ResourceStrings.GetString(144974);
                if (File.Exists(backupPath))
                {
                    File.Delete(backupPath);
                }

                File.Move(path, backupPath);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }

            using (FileStream stream = File.Create(path))
            {
                // DisableFormatting writes the element without added indentation or line breaks.
                element.Save(stream, SaveOptions.DisableFormatting);
            }
        }

        public XElement Load()
        {
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return XElement.Load(stream);
                }
            }
            catch (Exception)
            {
                // Any failure, such as malformed XML or an unreadable file, returns null just like
                // a missing file, so callers cannot tell these cases apart.
                return null;
            }
        }
    }
}
