/*
 * Loads a fixed set of custom cursors from embedded byte arrays once, when the cache is
 * constructed, and keeps them in a map keyed by cursor kind. Callers fetch a shared instance
 * through GetCursor. It returns null for any kind not registered in the constructor, so callers
 * must fall back to a default cursor.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Cursors
{
    public class CursorCache
    {
        private readonly Dictionary<gy.CursorKind, Cursor> cursors;

        public CursorCache()
        {
            // Every cursor is built eagerly here, so resource data the Cursor constructor rejects
            // makes this constructor throw, not a later lookup.
            cursors = new Dictionary<gy.CursorKind, Cursor>
            {
                { gy.CursorKind.SelectMoreItems_Extend, CreateCursor(quickGreen.Properties.Resources.Rotate) },
                { gy.CursorKind.SelectMoreItems, CreateCursor(quickGreen.Properties.Resources.LaneEndShiftDrag) },
                { gy.CursorKind.ClickToSelect, CreateCursor(quickGreen.Properties.Resources.ResizePedCrossingEdge) },
                { gy.CursorKind.ChangeMarkerPosition, CreateCursor(quickGreen.Properties.Resources.ResizePedCrossingCorner) },
                { gy.CursorKind.IndividualMoveObject, CreateCursor(quickGreen.Properties.Resources.LaneEndMove) },
                { gy.CursorKind.ModifyTurningCircle, CreateCursor(quickGreen.Properties.Resources.TurnPathControlPointMove) }
            };
        }

        public Cursor GetCursor(gy.CursorKind kind)
        {
            Cursor result;
            if (this.cursors.TryGetValue(kind, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Wraps the bytes in a stream for the Cursor constructor; the using block disposes the
        /// stream once the cursor has been created.
        /// </summary>
        private Cursor CreateCursor(byte[] data)
        {
            Cursor result;
            using (MemoryStream memoryStream = new MemoryStream(data))
            {
                Cursor cursor = new Cursor(memoryStream);
                memoryStream.Close();
                result = cursor;
            }
            return result;
        }
    }
}
