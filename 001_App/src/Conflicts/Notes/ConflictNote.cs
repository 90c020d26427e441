using System;
using System.Linq;
using Conflicts.NoteStore;
using PhasePairs;

namespace Conflicts.Notes
{
    /// <summary>An object of this class contains a note about a phase
    /// conflict.</summary>
    public class ConflictNote
    {
        /// <summary>The notes this note belongs to.</summary>
        /// <seealso cref="PhaseConflictNoteStore"/>
        private readonly PhaseConflictNoteStore notes;

        /// <summary>Phase pair this note is about.</summary>
        private readonly PhasePair phasePair;

        /// <summary>The note.</summary>
        private string note;

        /**********************************************************************/
        /// <summary>Constructs a note for a phase conflict.</summary>
        /// <param name="notes">The notes collection the note should be
        /// enumerated in.</param>
        /// <param name="phasePair">The phases involved in the conflict.</param>
        /// <param name="note">The note for the phase pair.</param>
        /// <seealso cref="PhaseConflictNoteStore"/>
        /// <seealso cref="PhasePair"/>
        /**********************************************************************/
        public ConflictNote(PhaseConflictNoteStore notes, PhasePair phasePair,
          string note)
        {
            // The owning store is kept so that a blank text in SetText can remove this note from
            // it.
            this.notes = notes;
            this.phasePair = phasePair;
            this.note = note;
        }

        /**********************************************************************/
        /// <summary>Gets the phase pair this note belongs to.</summary>
        /// <returns>The phase pair the note belongs to.</returns>
        /// <seealso cref="PhasePair"/>
        /**********************************************************************/
        public PhasePair GetKey()
        {
            return phasePair;
        }

        /**********************************************************************/
        /// <summary>Gets the note.</summary>
        /// <returns>The note for the phase pair.</returns>
        /**********************************************************************/
        public string GetText()
        {
            return note;
        }

        /**********************************************************************/
        /// <summary>Sets the note.</summary>
        /// <param name="value">The note for the phase pair; if it is blank,
        /// the note is removed from its collection instead.</param>
        /**********************************************************************/
        public void SetText(string value)
        {
            // A blank value removes this note from its store and leaves the old text in place, so
            // a caller keeping this object still sees the old text; a null value throws.
            if(value.Trim().Length == 0)
            {
                notes.RemoveNote(this);
                return;
            }

            // Only non-blank text is ever stored through this method.
            note = value;
        }
    }
}
