using System;
using System.Linq;
using App.Signals;
using Conflicts.NoteStore;
using Conflicts.OverrideModel;
using Conflicts.OverrideStore;
using Intergreen;
using PhasePairs;
using Routing2;
using Signals3;

namespace Conflicts.Manager
{
    /// <summary>An object of this class evaluates phase conflicts and keeps
    /// the notes and overrides that apply to them.</summary>
    public class PhaseConflictManager
    {
        /// <summary>The route model used to evaluate conflicts.</summary>
        private RouteSet model;

        /// <summary>The conflict notes.</summary>
        private readonly PhaseConflictNoteStore notes;

        /// <summary>The conflict overrides.</summary>
        private readonly PhaseConflictOverrideStore overrides;

        /**********************************************************************/
        /// <summary>Constructs a phase conflict manager.</summary>
        /**********************************************************************/
        public PhaseConflictManager()
        {
            notes = new PhaseConflictNoteStore();
            overrides = new PhaseConflictOverrideStore();
        }

        /**********************************************************************/
        /// <summary>Determines if there are any notes or overrides.</summary>
        /// <returns>True if there is at least one override in the phase
        /// conflict overrides, or at least one note in the phase conflict
        /// notes, false if not.</returns>
        /**********************************************************************/
        public bool HasAnyConflicts()
        {
            // Overrides are checked first; either store being non-empty is enough to answer true.
            if(overrides.GetCount() > 0)
                return true;

            return notes.Count > 0;
        }

        /**********************************************************************/
        /// <summary>Gets the model used to evaluate conflicts.</summary>
        /// <returns>The model used to evaluate conflicts.</returns>
        /// <seealso cref="RouteSet"/>
        /**********************************************************************/
        public RouteSet GetConflictModel()
        {
            return model;
        }

        /**********************************************************************/
        /// <summary>Gets the phase conflict notes.</summary>
        /**********************************************************************/
        public PhaseConflictNoteStore PhaseConflictNotes
        {
            get
            {
                return notes;
            }
        }

        /**********************************************************************/
        /// <summary>Gets the phase conflict overrides.</summary>
        /**********************************************************************/
        public PhaseConflictOverrideStore PhaseConflictOverrides
        {
            get
            {
                return overrides;
            }
        }

        /**********************************************************************/
        /// <summary>Sets the model used to evaluate conflicts.</summary>
        /// <param name="value">The model used to evaluate conflicts.</param>
        /// <seealso cref="RouteSet"/>
        /**********************************************************************/
        public void SetConflictModel(RouteSet value)
        {
            model = value;
        }

        /**********************************************************************/
        /// <summary>Clears the model used to evaluate conflicts.</summary>
        /**********************************************************************/
        public void ClearConflictModel()
        {
            model = null;
        }

        /// <summary>
        /// Evaluates the conflict between two phases from the model.
        /// </summary>
        /// <param name="startingPhase">The starting phase.</param>
        /// <param name="stoppingPhase">The stopping phase.</param>
        /// <param name="intergreen">The computed intergreen or -1 if no intergreen</param>
        /// <param name="phaseConflictNote">
        /// A note about the intergreen or the conflict.
        /// </param>
        /// <param name="flagged">
        /// True if the intergreen report carries a warning or is capped,
        /// false if not.
        /// </param>
        /// <returns>
        /// True if an intergreen could be evaluated, false if not.
        /// </returns>
        /**********************************************************************/
        public bool TryEvaluateConflict(
          SignalPhase startingPhase, SignalPhase stoppingPhase,
          out int intergreen, out string phaseConflictNote,
          out bool flagged)
        {
            // Without a model nothing can be evaluated, so every out value gets a neutral result:
            // -1 means no intergreen.
            if(model == null)
            {
                intergreen = -1;
                phaseConflictNote = Messages.NoConflictModel;
                flagged = false;
                return false;
            }

            PhaseSequence route = model.GetRoute(startingPhase, stoppingPhase);
            // A missing route and a route with no links are treated alike as "no route".
            if(route == null || route.LinkCount() <= 0)
            {
                phaseConflictNote = Messages.NoRoute;
                intergreen = -1;
                flagged = false;
                return false;
            }

            // Only the current link of the route supplies the report, intergreen and warning
            // state.
            IntergreenReport report = route.CurrentLink();
            phaseConflictNote = report.Report();
            intergreen = report.Intergreen();
            // A capped intergreen is flagged even when the report carries no warning.
            flagged = report.HasWarning() || report.IsCapped();
            return true;
        }

        /// <summary>
        /// Evaluates the conflict between two phases and applies the override
        /// for the phase pair.
        /// </summary>
        /// <param name="startingPhase">The starting phase.</param>
        /// <param name="stoppingPhase">The stopping phase.</param>
        /// <param name="intergreen">The intergreen or -1 if no intergreen.</param>
        /// <param name="phaseConflictNote">Note for the phase conflict.</param>
        /// <param name="flagged">
        /// True if the intergreen report carries a warning or is capped,
        /// false if not.
        /// </param>
        /// <returns>
        /// True if there is a phase conflict, false if not.
        /// </returns>
        /// <seealso cref="TryEvaluateConflict"/>
        /**********************************************************************/
        public bool TryEvaluatePhaseConflict(
          SignalPhase startingPhase, SignalPhase stoppingPhase,
          out int intergreen, out string phaseConflictNote,
          out bool flagged)
        {
            int calculated;

            // The override is looked up before evaluating, because it can still supply a result
            // when the model cannot.
            PhaseConflictOverride pco =
              overrides.FindOverride(new PhasePair(startingPhase, stoppingPhase));

            if(!TryEvaluateConflict(startingPhase, stoppingPhase, out calculated,
              out phaseConflictNote, out flagged))
            {
                // When evaluation fails, only a custom intergreen can still produce a conflict; an
                // adjustment has no calculated value to adjust.
                if(pco == null || pco.PhaseConflictOverrideStatus !=
                  PhaseConflictOverride.OverrideStatus.CustomIntergreen)
                {
                    intergreen = -1;
                    return false;
                }

                intergreen = pco.CustomIntergreen;
                // This note uses the prefix and suffix messages, while a successful evaluation
                // uses the formatted message below; the two texts can differ.
                phaseConflictNote = Messages.CustomIntergreenPrefix +
                  pco.CustomIntergreen.ToString() + Messages.CustomIntergreenSuffix;
                // A custom value replaces the calculated one, so the model's warning no longer
                // applies.
                flagged = false;
                return true;
            }

            if(pco == null)
            {
                // With no override the calculated result, note and flag pass through unchanged.
                intergreen = calculated;
                return true;
            }

            switch(pco.PhaseConflictOverrideStatus)
            {
            // Normally unreachable, since the store never keeps an AutoCalculated override, but
            // handled the same as having no override.
            case PhaseConflictOverride.OverrideStatus.AutoCalculated:
                intergreen = calculated;
                return true;
            case PhaseConflictOverride.OverrideStatus.CustomIntergreen:
                intergreen = pco.CustomIntergreen;
                phaseConflictNote = string.Format(Messages.CustomIntergreen,
                  pco.CustomIntergreen);
                flagged = false;
                return true;
            case PhaseConflictOverride.OverrideStatus.AdjustedIntergreen:
                {
                    // Example: a calculated 4 with an adjustment of -6 gives -2, which is raised
                    // to 0 below.
                    intergreen = calculated + pco.IntergreenAdjustment;
                    // A zero adjustment leaves the report note as it is; the clamp is only checked
                    // inside, since a zero adjustment cannot push a valid intergreen below zero.
                    if(pco.IntergreenAdjustment != 0)
                    {
                        phaseConflictNote += Environment.NewLine;
                        phaseConflictNote += string.Format(
                          Messages.AdvancedIntergreenAdjustment,
                          pco.IntergreenAdjustment, intergreen);

                        // A negative intergreen would read as "no intergreen" (-1), so it is
                        // floored at zero and the note says so.
                        if(intergreen < 0)
                        {
                            intergreen = 0;
                            phaseConflictNote += Environment.NewLine;
                            phaseConflictNote += Messages.IntergreenClampedToZero;
                        }
                    }
                }
                return true;
            // Both suppression statuses report no conflict even when the model found one, and
            // clear the flag.
            case PhaseConflictOverride.OverrideStatus.OpposeNotConflict:
                intergreen = -1;
                phaseConflictNote = Messages.OpposeNotConflict;
                flagged = false;
                return false;
            case PhaseConflictOverride.OverrideStatus.ForceNoConflict:
                intergreen = -1;
                phaseConflictNote = Messages.ForceNoConflict;
                flagged = false;
                return false;
            // An unknown status is reported as no conflict but keeps the model's note and flag.
            default:
                intergreen = -1;
                return false;
            }
        }
    }
}
