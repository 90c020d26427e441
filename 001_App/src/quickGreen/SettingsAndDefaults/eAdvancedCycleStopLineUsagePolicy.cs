/*
 * Defines whether the worst-case or the front stop line is used, each member labelled by a
 * DescriptionAttribute for display.
 */
using System.ComponentModel;

namespace quickGreen.SettingsAndDefaults
{
    public enum eAdvancedCycleStopLineUsagePolicy
    {
        [Description("Use the worst-case stop line of each ASL")]
        UseWorstCaseStopLine,
        [Description("Ignore ASLs (always use front stop line)")]
        UseFrontStopLine
    }
}
