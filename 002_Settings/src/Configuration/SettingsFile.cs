/*
 * Reads, checks and writes one XML settings file whose path is fixed at construction. TryValidate
 * and LoadDocument each parse the whole file, returning false or null for a missing file or any
 * load failure. SaveDocument keeps the prior file as a backup and lets its I/O errors reach the
 * caller. LoadDocument does not check the root's shape; TryValidate does.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace Configuration {

    public class SettingsFile {

        private readonly string FilePath;

        public SettingsFile(string file) {
            FilePath = file;
        }

        public bool TryValidate() {
            if (!File.Exists(FilePath)) {
                return false;
            }

            try {
                using (FileStream reader = File.OpenRead(FilePath)) {
                    XElement setting_element = XElement.Load(reader);
                    // A string compared with XName is in no namespace, so a namespaced root fails
                    // here, and Element finds only direct children.
                    if (setting_element.Name != "debuggingPreferences" ||
                        null == setting_element.Element("allowedLoggingToConsole") ||
                        null == setting_element.Element("allowedLoggingToFile")
                        ) {
                        return false;
                    }
                }
                return true;
            } catch (Exception) {
                return false;
            }
        }

        public void SaveDocument(XElement setting_element) {
            if (File.Exists(FilePath)) {
                // For example, settings.xml becomes settings.xml.bak; the older backup goes first
                // because File.Move throws when its target exists.
                string bak_name = FilePath + ".bak";
                if (File.Exists(bak_name)) {
                    File.Delete(bak_name);
                }

                File.Move(FilePath, bak_name);

                if (File.Exists(FilePath)) {
                    File.Delete(FilePath);
                }
            }

            using (FileStream reader = File.Create(FilePath)) {
                setting_element.Save(reader, SaveOptions.DisableFormatting);
            }
        }

        public XElement LoadDocument() {
            if (!File.Exists(FilePath)) return null;

            try {
                using (FileStream reader = File.OpenRead(FilePath)) {
                    return XElement.Load(reader);
                }
            } catch (Exception) {
                return null;
            }

        }
    }
}
