/*
 * Holds one log record made of a level and a text, built either from explicit values or by parsing
 * a serialized string. The parsed form is two hex digits for the level, then one field of four hex
 * digits giving its length followed by that many characters, so "020005hello" gives level Online
 * with text "hello". GetShortText and GetFullText format the level as a byte together with the
 * text, and the full form also adds the text length.
 */
using System;

using Resources3;

namespace Catalog
{
    internal class LogEntry
    {
        internal enum LogLevel
        {
            Valid = 0,
            Trial = 1,
            Online = 2,
            Locked = 3,
            Transferable = 4,
            Unchanged = 5,
            Blacklisted = 6,
            Expired = 7,
            Error = 8,
            Unknown = 99
        }

        private LogLevel level;
        private object text;

        //*******************************************************************74
        static LogEntry()
        {
            // Runs ResourceStrings.xhr once, before any LogEntry member is used, ahead of the xhw
            // lookups in the formatting methods.
            ResourceStrings.xhr();
        }

        //*******************************************************************74
        internal LogLevel Level
        {
            get { return level; }
        }

        //*******************************************************************74
        internal string Text
        {
            get { return (string)text; }
        }

        //*******************************************************************74
        internal string GetShortText()
        {
            // Level is cast to byte for formatting; every named level, including Unknown at 99,
            // fits in a byte.
            return string.Format(ResourceStrings.xhw(233662), (byte)Level, Text);
        }

        //*******************************************************************74
        internal string GetFullText()
        {
            return string.Format(ResourceStrings.xhw(233684), (byte)Level, Text.Length, Text);
        }

        //*******************************************************************74
        internal LogEntry(LogLevel entryLevel, string entryText)
        {
            level = entryLevel;
            text = entryText;
        }

        //*******************************************************************74
        internal LogEntry(string serialized)
        {
            // These defaults remain when the input is null or shorter than two characters, giving
            // an Unknown entry with empty text.
            level = LogLevel.Unknown;
            text = "";

            if (serialized == null || serialized.Length < 2)
                return;

            int position = 0;
            string code = serialized.Substring(position, 2);
            position += 2;

            // The first two characters are read as hex, so "07" gives Expired; a code with no
            // named member such as "0A" still becomes the enum value 10, and non-hex characters
            // make Convert.ToInt32 throw FormatException, which this constructor does not catch.
            level = (LogLevel)Convert.ToInt32(code, 16);
            text = ReadField(serialized, ref position);
        }

        //*******************************************************************75
        private string ReadField(string serialized, ref int position)
        {
            // Reads one length-prefixed field starting at position and advances position past it;
            // the loop body runs at most once, so each failed check can break out to the shared
            // failure path below.
            while (true)
            {
                // A position of -1 marks an earlier failed read, so any later read returns empty
                // at once.
                if (position == -1)
                    break;

                if (serialized.Length < position + 4)
                    break;

                int length = Convert.ToInt32(serialized.Substring(position, 4), 16);
                position = position + 4;

                // If fewer characters remain than the declared length, such as prefix "0010" with
                // only 5 characters left, the field is rejected rather than cut short.
                if (serialized.Length < position + length)
                    break;

                object field = serialized.Substring(position, length);

                position = position + length;
                return (string)field;
            }

            // On any failure position becomes -1 and an empty string is returned; the constructor
            // then keeps the level it already parsed, with empty text.
            position = -1;

            return "";
        }

    }
}
