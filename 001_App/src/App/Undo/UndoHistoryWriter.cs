/*
 * Packs the undo manager's exported checkpoints into one history element, adding the image XML
 * when an image is given.
 */
using System.Xml.Linq;
using ImageWriting;
using Resources3;
using UndoCheckpoints;

namespace App.Undo
{
    public abstract class UndoHistoryWriter
    {
        public static XElement BuildUndoHistory(object undoManager, object image)
        {
            XElement historyElement = new XElement(ResourceStrings.GetString(51584));
            historyElement.Add(((UndoManager)undoManager).ExportCheckpoints());
            if (image != null)
            {
                // With a null image, the element holds only the checkpoints.
                historyElement.Add((XElement)ImageWriter.WriteImageXml(image, true));
            }
            return historyElement;
        }
    }
}
