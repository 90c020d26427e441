using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PhasePairs;
using Conflicts.OverrideModel;
using Signals3;

namespace Conflicts.OverrideStore
{
    /// <summary>An object of this class collects phase conflict
    /// overrides.</summary>
    /// <seealso cref="PhasePair"/>
    /// <seealso cref="PhaseConflictOverride"/>
    public class PhaseConflictOverrideStore :
        IEnumerable<PhaseConflictOverride>
    {
        /// <summary>Maps a phase pair into a phase conflict override.</summary>
        /// <remarks>
        /// Only one phase conflict override exists for a given phase pair.
        /// </remarks>
        /// <seealso cref="PhasePair"/>
        /// <seealso cref="PhaseConflictOverride"/>
        private readonly Dictionary<PhasePair, PhaseConflictOverride> overrides;

        /**********************************************************************/
        /// <summary>Constructs a collection of overrides.</summary>
        /**********************************************************************/
        public PhaseConflictOverrideStore()
        {
            // The store keeps at most one override per phase pair, and never one with status
            // AutoCalculated.
            overrides = new Dictionary<PhasePair, PhaseConflictOverride>();
        }

        /**********************************************************************/
        /// <summary>Gets the number of overrides in the collection.</summary>
        /// <returns>The number of overrides in the collection.</returns>
        /// <seealso cref="PhaseConflictOverride"/>
        /**********************************************************************/
        public int GetCount() { return overrides.Count; }

        /**********************************************************************/
        /// <summary>Gets or adds a phase conflict override in the
        /// collection.</summary>
        /// <param name="pair">The phase pair to get the phase conflict
        /// override for.</param>
        /// <param name="pcos">The phase conflict override status to set
        /// for the phase pair.</param>
        /// <returns>The phase conflict override for the phase pair, or null
        /// if the status is <c>OverrideStatus.AutoCalculated</c>, in which case
        /// any override for the phase pair is removed.</returns>
        /// <seealso cref="PhasePair"/>
        /// <seealso cref="PhaseConflictOverride.OverrideStatus"/>
        /// <seealso cref="PhaseConflictOverride"/>
        /**********************************************************************/
        public PhaseConflictOverride GetOrAddOverride
            (PhasePair pair,
             PhaseConflictOverride.OverrideStatus pcos)
        {
            PhaseConflictOverride po;

            // AutoCalculated means "no override", so it never creates an entry and returns null.
            if(!overrides.TryGetValue(pair, out po))
            {
                if(pcos == PhaseConflictOverride.OverrideStatus.AutoCalculated)
                    return null;

                // The status comes from the caller; the custom intergreen starts at 5 and the
                // adjustment at 0.
                po = new PhaseConflictOverride(this, pair, pcos);
                overrides.Add(pair, po);
                return po;
            }

            // Asking for AutoCalculated on an existing pair removes the override; a caller still
            // holding it keeps a detached object.
            if(pcos == PhaseConflictOverride.OverrideStatus.AutoCalculated)
            {
                overrides.Remove(pair);
                return null;
            }

            // The status goes through the property, which keeps any stored custom intergreen or
            // adjustment.
            po.PhaseConflictOverrideStatus = pcos;
            return po;
        }

        /**********************************************************************/
        /// <summary>Gets a phase conflict override from the
        /// collection.</summary>
        /// <param name="pair">The phase pair to get the phase conflict
        /// override for.</param>
        /// <returns>The phase conflict override for the phase pair, or null
        /// if not available.</returns>
        /// <seealso cref="PhasePair"/>
        /// <seealso cref="PhaseConflictOverride"/>
        /**********************************************************************/
        public PhaseConflictOverride FindOverride(PhasePair pair)
        {
            PhaseConflictOverride pco;

            if(!overrides.TryGetValue(pair, out pco))
                return null;

            return pco;
        }

        /**********************************************************************/
        /// <summary>Removes an override from the collection.</summary>
        /// <param name="pco">The override to remove.</param>
        /// <seealso cref="PhaseConflictOverride"/>
        /**********************************************************************/
        public void RemoveOverride(PhaseConflictOverride pco)
        {
            // Removal is by the override's own pair, so this is also the path used when its status
            // is set to AutoCalculated.
            overrides.Remove(pco.GetKey());
        }

        /**********************************************************************/
        /// <summary>Removes overrides involving a phase.</summary>
        /// <param name="phase">The phase for which to remove overrides
        /// for.</param>
        /// <remarks>This method removes all overrides involving the phase
        /// specified.</remarks>
        /// <seealso cref="PhasePair"/>
        /// <seealso cref="PhaseConflictOverride"/>
        /// <seealso cref="SignalPhase"/>
        /**********************************************************************/
        public void RemoveOverridesAtPhase(SignalPhase phase)
        {
            // A pair matches when the phase is either its starting or its stopping phase.
            var removes =
            from pair in overrides.Values
            where pair.GetKey().StartingPhase == phase ||
              pair.GetKey().StoppingPhase == phase
            select pair;

            // ToList copies the matches first, because removing from the dictionary during
            // enumeration would throw.
            foreach(PhaseConflictOverride pco in removes.ToList())
            {
                overrides.Remove(pco.GetKey());
            }
        }

        /********************* IEnumerable<PhaseConflictOverride> implementation
         * **************/
        /**********************************************************************/
        /// <summary>Gets a enumerator to enumerate all of the overrides in the
        /// collection.</summary>
        /// <returns>A enumerator to enumerate all of the override in
        /// collection.</returns>
        /**********************************************************************/
        public IEnumerator<PhaseConflictOverride> GetEnumerator()
        {
            return overrides.Values.GetEnumerator();
        }

        /**********************************************************************/
        /// <summary>Gets an enumerator to enumerate all of the overrides in the
        /// collection.</summary>
        /// <returns>An enumerator to enumerate all of the overrides in the
        /// collection.</returns>
        /// <seealso cref="PhaseConflictOverride"/>
        /**********************************************************************/
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
