// Stand-in for a hidden string table: the program's own texts for phase conflicts are not part
// of this source. Each member answers its own name, the same on every call; no text of the
// program is held here. Callers: Conflicts/Manager/PhaseConflictManager.cs and
// Conflicts/OverrideModel/PhaseConflictOverride.cs.

namespace Conflicts
{
    internal static class Messages
    {
        public static string NoConflictModel => nameof(NoConflictModel);

        public static string NoRoute => nameof(NoRoute);

        public static string CustomIntergreen => nameof(CustomIntergreen);

        public static string CustomIntergreenPrefix => nameof(CustomIntergreenPrefix);

        public static string CustomIntergreenSuffix => nameof(CustomIntergreenSuffix);

        public static string AdvancedIntergreenAdjustment => nameof(AdvancedIntergreenAdjustment);

        public static string IntergreenClampedToZero => nameof(IntergreenClampedToZero);

        public static string OpposeNotConflict => nameof(OpposeNotConflict);

        public static string ForceNoConflict => nameof(ForceNoConflict);

        public static string IntergreenUnknown => nameof(IntergreenUnknown);

        public static string AdvancedIntergreen => nameof(AdvancedIntergreen);
    }
}
