/*
 * Turns one ordered phase pair, its intergreen values and an optional conflict override into
 * display strings. All text is worked out in the constructor and held in read-only fields. The
 * getters only return those stored strings.
 */
using Bootstrap;
using Conflicts.OverrideModel;
using Resources3;
using Signals3;
using System;

namespace PhaseConflicts
{
    public class PhaseConflictNotes
    {
        private readonly string phasePair;
        private readonly string conflictText;
        private readonly string intergreenValue;
        private readonly string intergreenText;
        private readonly string phaseConflictNote;

        public PhaseConflictNotes(SignalPhase fromPhase, SignalPhase toPhase, int intergreen, int adjustedIntergreen, PhaseConflictOverride conflictOverride, string note)
        {
            InitGuard.EnsureInitialized();
            // The pair is the two phase letters joined by separator text from resource 66382, with
            // the from-phase first.
            phasePair = string.Concat(fromPhase.PhaseLetter, ResourceStrings.xhw(66382), toPhase.PhaseLetter);
            intergreenValue = intergreen.ToString();
            // An intergreen of -1 is shown as resource text 58902 instead of "-1". Any other
            // value, for example 5, becomes "5".
            if (intergreen == -1)
            {
                intergreenValue = ResourceStrings.xhw(58902);
            }
            // Without an override, both the conflict text and the intergreen text stay empty.
            conflictText = "";
            intergreenText = "";
            if (conflictOverride != null)
            {
                // The status decides where the intergreen text comes from. AutoCalculated uses
                // fixed resource text, CustomIntergreen uses the override's own value, and
                // AdjustedIntergreen uses the adjustedIntergreen argument. OpposeNotConflict and
                // ForceNoConflict use resource text 58902.
                switch (conflictOverride.PhaseConflictOverrideStatus)
                {
                    case PhaseConflictOverride.OverrideStatus.AutoCalculated:
                        conflictText = ResourceStrings.xhw(66394);
                        intergreenText = ResourceStrings.xhw(66428);
                        break;
                    case PhaseConflictOverride.OverrideStatus.CustomIntergreen:
                        conflictText = ResourceStrings.xhw(66438);
                        intergreenText = conflictOverride.CustomIntergreen.ToString();
                        break;
                    case PhaseConflictOverride.OverrideStatus.AdjustedIntergreen:
                        conflictText = ResourceStrings.xhw(66460);
                        intergreenText = adjustedIntergreen.ToString();
                        break;
                    case PhaseConflictOverride.OverrideStatus.OpposeNotConflict:
                        conflictText = ResourceStrings.xhw(66480);
                        intergreenText = ResourceStrings.xhw(58902);
                        break;
                    case PhaseConflictOverride.OverrideStatus.ForceNoConflict:
                        conflictText = ResourceStrings.xhw(66510);
                        intergreenText = ResourceStrings.xhw(58902);
                        break;
                    // Any status not listed above makes the constructor throw, so no object is
                    // built.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // The note is stored as given, including null.
            phaseConflictNote = note;
        }

        public string GetPhasePair()
        {
            return phasePair;
        }

        public string GetConflictText()
        {
            return conflictText;
        }

        public string GetIntergreenText()
        {
            return intergreenText;
        }

        public string GetIntergreenValue()
        {
            return intergreenValue;
        }

        public string PhaseConflictNote { get { return phaseConflictNote; } }

        static PhaseConflictNotes()
        {
            ResourceStrings.xhr();
        }
    }
}
