/*
 * Reads snapshot entries from a project document and rebuilds application state from them.
 * LoadSnapshots lists each snapshot child as a numbered LogEntry. RestoreSnapshot replays every
 * snapshot in document order, turning each one into an undo checkpoint, and then moves back to the
 * requested checkpoint. RevertToSnapshot applies a single snapshot chosen by the same 1-based
 * number. The document-level image element, when present, is loaded alongside each snapshot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using App.ProjectImport;
using Host;
using ImageReading;
using JunctionXmlLoading;
using Records;
using Resources3;
using UndoCheckpoints;

namespace App.Snapshots
{
    public abstract class SnapshotStore
    {
        public static List<LogEntry> LoadSnapshots(object document)
        {
            List<LogEntry> entries = new List<LogEntry>();
            // Numbers start at 1 and follow document order; RevertToSnapshot converts them back
            // with snapshotNum - 1.
            int number = 1;
            foreach (XElement snapshot in ((XContainer)document).Element(ResourceStrings.GetString(51354)).Elements(ResourceStrings.GetString(51388)))
            {
                // DateTime.Parse with the invariant culture throws on a malformed timestamp,
                // unlike the TryParse used in RestoreSnapshot.
                entries.Add(new LogEntry(number, snapshot.Attribute(ResourceStrings.GetString(51420)).Value, DateTime.Parse(snapshot.Attribute(ResourceStrings.GetString(51472)).Value, CultureInfo.InvariantCulture)));
                number++;
            }
            return entries;
        }

        public static void RestoreSnapshot(int checkpointNum, object document)
        {
            XContainer container = (XContainer)document;
            XElement imageElement = container.Element(ResourceStrings.GetString(47528));
            List<XElement> snapshots = container.Element(ResourceStrings.GetString(51354)).Elements(ResourceStrings.GetString(51388)).ToList();
            DateTime creationTime;
            // Every checkpoint is created inside this loop; only after the loop does the undo
            // manager move back to checkpointNum.
            foreach (XElement snapshot in snapshots)
            {
                // The data root is recreated before each snapshot's header, image and junctions
                // are loaded into AppSettingsStore.DataRoot.
                AppSettingsStore.CreateDataRoot();
                string description = snapshot.Attribute(ResourceStrings.GetString(51420)).Value;
                // When the text does not parse, TryParse sets creationTime to DateTime.MinValue,
                // so a bad timestamp still yields a checkpoint.
                DateTime.TryParse(snapshot.Attribute(ResourceStrings.GetString(51472)).Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out creationTime);
                ProjectReader.ReadProjectHeader(AppSettingsStore.DataRoot, snapshot.Element(ResourceStrings.GetString(51534)));
                if (imageElement != null)
                {
                    ImageLoader.LoadImage(AppSettingsStore.DataRoot, imageElement);
                }
                JunctionXmlLoader.LoadJunctions(AppSettingsStore.DataRoot, snapshot.Element(ResourceStrings.GetString(51554)));
                ((UndoManager)AppSettingsStore.GetViewSettings()).CreateUndoCheckpoint(description, creationTime);
            }
            ((UndoManager)AppSettingsStore.GetViewSettings()).UndoToCheckpoint(checkpointNum);
        }

        public static void RevertToSnapshot(object dataRoot, int snapshotNum, object document)
        {
            XContainer container = (XContainer)document;
            // The 1-based number maps to a list index, so snapshot 1 is element 0. A value of 0,
            // or one past the count, makes the List indexer throw ArgumentOutOfRangeException.
            XElement snapshot = container.Element(ResourceStrings.GetString(51354)).Elements(ResourceStrings.GetString(51388)).ToList()[snapshotNum - 1];
            XElement imageElement = container.Element(ResourceStrings.GetString(47528));
            ApplySnapshotChanges(dataRoot, snapshot, imageElement);
        }

        private static void ApplySnapshotChanges(object dataRoot, object snapshot, object imageElement)
        {
            XContainer snapshotElement = (XContainer)snapshot;
            ProjectReader.ReadProjectHeader(dataRoot, snapshotElement.Element(ResourceStrings.GetString(51534)));
            if (imageElement != null)
            {
                ImageLoader.LoadImage(dataRoot, imageElement);
            }
            JunctionXmlLoader.LoadJunctions(AppSettingsStore.DataRoot, snapshotElement.Element(ResourceStrings.GetString(51554)));
        }
    }
}
