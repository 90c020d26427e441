using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Conflicts.Notes;
using PhasePairs;
using Signals3;

namespace Conflicts.NoteStore
{
    /// <summary>An object of this class collects notes about phase conflicts from the model.</summary>
    public class PhaseConflictNoteStore :
        IEnumerable<ConflictNote>
    {
        ///<summary>Keeps track of notes from pairs of phases.</summary>
        ///<remarks>Only one note is kept for a pair of phases.</remarks>
        /// <seealso cref="ConflictNote"/>
        private readonly Dictionary<PhasePair, ConflictNote> notes;

        /**********************************************************************/
        /// <summary>Constructs an empty collection of notes.</summary>
        /**********************************************************************/
        public PhaseConflictNoteStore()
        {
            notes = new Dictionary<PhasePair, ConflictNote>();
        }

        /**********************************************************************/
        /// <summary>Gets the number of notes in the collection.</summary>
        /// <returns>The number of notes in the collection.</returns>
        /// <seealso cref="ConflictNote"/>
        /**********************************************************************/
        public int Count
        {
            get
            {
                return notes.Count;
            }
        }

        /**********************************************************************/
        /// <summary>Sets the note for a phase pair.</summary>
        /// <param name="phases">The phase pair to set the note for.</param>
        /// <param name="note">The note; an existing note is removed if this
        /// text is blank.</param>
        /**********************************************************************/
        public void SetNote(PhasePair phases, string note)
        {
            ConflictNote pcn;

            // A pair holds at most one note, so an existing note is edited in place rather than
            // replaced.
            if(notes.TryGetValue(phases, out pcn))
            {
                // A blank text removes the note, so the store never keeps a note with only
                // whitespace; a null text throws here.
                if(note.Trim().Length > 0)
                    pcn.SetText(note);
                else
                    notes.Remove(phases);
                // Returning here keeps the Add below from running for a key that is already
                // present, where Dictionary.Add would throw.
                return;
            }

            // A new note is added even when its text is blank, so only a later edit removes a
            // blank note.
            pcn = new ConflictNote(this, phases, note);
            notes.Add(phases, pcn);
        }

        /**********************************************************************/
        /// <summary>Retrieves a note for a phase pair, or null if not available.</summary>
        /// <param name="phases">The phase pair to retrieve the note for.</param>
        /// <returns>The note that corresponds to the phase pair, or null if no
        /// such note exists.</returns>
        /// <seealso cref="ConflictNote"/>
        /// <seealso cref="PhasePair"/>
        /**********************************************************************/
        public string GetNoteText(PhasePair phases)
        {
            ConflictNote pcn;

            // A missing pair gives null instead of an empty string, so callers can tell "no note"
            // from a note.
            if(!notes.TryGetValue(phases, out pcn))
                return null;

            return pcn.GetText();
        }

        /**********************************************************************/
        /// <summary>Removes a note from the collection.</summary>
        /// <param name="note">The note to remove.</param>
        /// <seealso cref="ConflictNote"/>
        /**********************************************************************/
        public void RemoveNote(ConflictNote note)
        {
            // The note is looked up by its own pair, so this works whether the call comes from the
            // store or from ConflictNote.SetText.
            notes.Remove(note.GetKey());
        }

        /**********************************************************************/
        /// <summary>Removes notes involving a phase.</summary>
        /// <param name="phase">The phase for which to remove notes.</param>
        /// <remarks>This method removes all notes from phase pairs that involve
        /// the phase specified.</remarks>
        /// <seealso cref="PhasePair"/>
        /// <seealso cref="SignalPhase"/>
        /**********************************************************************/
        public void RemoveNotesAtPhase(SignalPhase phase)
        {
            // A pair matches when the phase is either its starting or its stopping phase, so both
            // directions of a conflict are removed.
            var removes =
            from pcn in notes.Values
            where pcn.GetKey().StartingPhase == phase || pcn.GetKey().StoppingPhase == phase
            select pcn;

            // ToList copies the matches first, because removing from the dictionary while the
            // query still enumerates its values would throw.
            foreach(ConflictNote pcn in removes.ToList())
            {
                RemoveNote(pcn);
            }
        }

        /**********************************************************************/
        /// <summary>Gets an enumerator to enumerate the notes in the
        /// collection.</summary>
        /// <returns>An enumerator that can be used to enumerate the notes in the
        /// collection.</returns>
        /// <seealso cref="ConflictNote"/>
        /**********************************************************************/
        public IEnumerator<ConflictNote> GetEnumerator()
        {
            // Notes come out in dictionary order, which is not sorted by phase.
            return notes.Values.GetEnumerator();
        }

        /**********************************************************************/
        /// <summary>Gets an enumerator to enumerate the notes in the
        /// collection.</summary>
        /// <returns>An enumerator that can be used to enumerate the notes in the
        /// collection.</returns>
        /// <seealso cref="ConflictNote"/>
        /**********************************************************************/
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
