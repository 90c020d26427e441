using System;
using System.Linq;
using Conflicts.OverrideStore;
using PhasePairs;
using Signals3;

namespace Conflicts.OverrideModel
{
    /// <summary>An object of this class is used for overriding phase
    /// conflicts.</summary>
    /// <seealso cref="PhasePair"/>
    public class PhaseConflictOverride
    {
        /// <summary>Hold collection of overrides.</summary>
        /// <seealso cref="PhaseConflictOverrideStore"/>
        private readonly PhaseConflictOverrideStore overrides;

        /// <summary>Phases involved in override.</summary>
        private readonly PhasePair phasePair;

        /// <summary>Status for override.</summary>
        private OverrideStatus phaseConflictOverrideStatus;

        /// <summary>Custom intergreen.</summary>
        private int customIntergreen;

        /// <summary>Intergreen adjustment.</summary>
        private int intergreenAdjustment;

        /**********************************************************************/
        /// <summary>Constructs a phase conflict override.</summary>
        /// <param name="overrides">The phase conflict overrides collection
        /// this override applies to.</param>
        /// <param name="phasePair">The phases involved in this
        /// phase conflict override.</param>
        /// <param name="phaseConflictOverrideStatus">The status for this
        /// phase conflict override.</param>
        /// <seealso cref="OverrideStatus"/>
        /// <seealso cref="PhaseConflictOverrideStore"/>
        /// <seealso cref="PhasePair"/>
        /**********************************************************************/
        public PhaseConflictOverride(PhaseConflictOverrideStore overrides,
          PhasePair phasePair, OverrideStatus
          phaseConflictOverrideStatus)
        {
            // The owning store is kept so that setting the status to AutoCalculated can remove
            // this override from it.
            this.overrides = overrides;
            this.phasePair = phasePair;
            this.phaseConflictOverrideStatus = phaseConflictOverrideStatus;
            // The custom intergreen starts at 5; it is only returned after the status becomes
            // CustomIntergreen, for example through GetOrAddOverride.
            customIntergreen = 5;
            intergreenAdjustment = 0;
        }

        /**********************************************************************/
        /// <summary>Gets the phase pair.</summary>
        /// <returns>The phase pair of the override.</returns>
        /// <seealso cref="PhasePair"/>
        /**********************************************************************/
        public PhasePair GetKey()
        {
            return phasePair;
        }

        /**********************************************************************/
        /// <summary>Gets the stopping phase of the phase pair.</summary>
        /**********************************************************************/
        public SignalPhase StoppingPhase
        {
            get
            {
                return phasePair.StoppingPhase;
            }
        }

        /**********************************************************************/
        /// <summary>Gets the starting phase of the phase pair.</summary>
        /**********************************************************************/
        public SignalPhase StartingPhase
        {
            get
            {
                return phasePair.StartingPhase;
            }
        }

        /**********************************************************************/
        /// <summary>Gets or sets the status of the override.</summary>
        /// <value>The status of the override. Setting
        /// <c>OverrideStatus.AutoCalculated</c> removes the override from its
        /// collection.</value>
        /// <seealso cref="OverrideStatus"/>
        /**********************************************************************/
        public OverrideStatus PhaseConflictOverrideStatus
        {
            get
            {
                return phaseConflictOverrideStatus;
            }
            set
            {
                // AutoCalculated is never stored: it removes the override from its store and
                // leaves the status field unchanged, so the caller must stop using this object.
                if(value == OverrideStatus.AutoCalculated)
                {
                    overrides.RemoveOverride(this);
                    return;
                }

                phaseConflictOverrideStatus = value;
            }
        }

        /**********************************************************************/
        /// <summary>Determines if the phase conflict is suppressed.</summary>
        /// <returns>True if the phases involved in the phase pair are marked
        /// as opposing and not conflicting, or as forced to no conflict,
        /// false if not.</returns>
        /// <seealso cref="OverrideStatus"/>
        /**********************************************************************/
        public bool IsConflictSuppressed()
        {
            // Both OpposeNotConflict and ForceNoConflict suppress the conflict.
            if(phaseConflictOverrideStatus ==
              OverrideStatus.ForceNoConflict)
                return true;

            return phaseConflictOverrideStatus ==
              OverrideStatus.OpposeNotConflict;
        }

        /**********************************************************************/
        /// <summary>Gets or sets the custom intergreen.</summary>
        /// <value>The custom intergreen to use, provided this status is
        /// set. Setting it sets the status.</value>
        /// <exception cref="InvalidOperationException">If the status is not
        /// <c>OverrideStatus.CustomIntergreen</c>.</exception>
        /// <seealso cref="OverrideStatus"/>
        /**********************************************************************/
        public int CustomIntergreen
        {
            get
            {
                // Reading the value under any other status throws, so callers must check the
                // status first, as TryEvaluatePhaseConflict does.
                if(phaseConflictOverrideStatus !=
                  OverrideStatus.CustomIntergreen)
                    throw new InvalidOperationException(Messages.IntergreenUnknown);

                return customIntergreen;
            }
            set
            {
                // Setting the value also switches the status, so the earlier status is lost; an
                // adjustment set earlier stays stored but cannot be read.
                phaseConflictOverrideStatus =
                  OverrideStatus.CustomIntergreen;
                customIntergreen = value;
            }
        }

        /**********************************************************************/
        /// <summary>Gets or sets the intergreen adjustment</summary>
        /// <value>The adjustment to perform to the intergreen calculated.
        /// Setting it sets the status.</value>
        /// <exception cref="InvalidOperationException">If the status is not
        /// <c>OverrideStatus.AdjustedIntergreen</c>.</exception>
        /// <seealso cref="OverrideStatus"/>
        /**********************************************************************/
        public int IntergreenAdjustment
        {
            get
            {
                // Reading the adjustment under any other status throws; check the status first.
                if(phaseConflictOverrideStatus !=
                  OverrideStatus.AdjustedIntergreen)
                    throw new InvalidOperationException(Messages.AdvancedIntergreen);

                return intergreenAdjustment;
            }
            set
            {
                // Setting the adjustment also switches the status to AdjustedIntergreen, even for
                // a value of zero.
                phaseConflictOverrideStatus =
                  OverrideStatus.AdjustedIntergreen;
                intergreenAdjustment = value;
            }
        }

        /// <summary>Possible phase conflict override statuses.</summary>
        /// <seealso cref="PhaseConflictOverride"/>
        /// <seealso cref="PhasePair"/>
        /// <seealso cref="PhaseConflictOverrideStore"/>
        public enum OverrideStatus
        {
            /// <summary>Auto calculated phase conflict.</summary>
            /// <remarks>
            /// This is used if there is no phase conflict override for the phase pair.
            /// </remarks>
            /// <seealso cref="PhasePair"/>
            AutoCalculated = 0,

            /// <summary>Custom intergreen used.</summary>
            /// <remarks>
            /// This setting conveys that a specific intergreen is used for the phase
            /// pair.
            /// </remarks>
            /// <seealso cref="PhaseConflictOverride.CustomIntergreen"/>
            /// <seealso cref="PhasePair"/>
            CustomIntergreen = 1,

            /// <summary>Adjusted intergreen used.</summary>
            /// <remarks>
            /// This status adds an adjustment to the intergreen calculated for
            /// this phase pair.
            /// </remarks>
            /// <seealso cref="PhaseConflictOverride.IntergreenAdjustment"/>
            /// <seealso cref="PhasePair"/>
            AdjustedIntergreen = 2,

            /// <summary>Opposing phases are not in conflict.</summary>
            /// <seealso cref="PhasePair"/>
            OpposeNotConflict = 3,

            /// <summary>Force no phase conflict.</summary>
            ForceNoConflict = 4
        }
    }
}
