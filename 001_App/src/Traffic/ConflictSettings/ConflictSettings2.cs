/*
 * Carries the options that steer pedestrian conflict finding, fixed at construction and exposed
 * read-only.
 */
using SettingsAndDefaults = quickGreen.SettingsAndDefaults;

namespace Traffic.ConflictSettings
{
    /// <summary>
    /// Settings used when finding pedestrian conflicts.
    /// </summary>
    public class ConflictSettings2
    {
        private readonly SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy advancedCycleStopLineUsagePolicy;
        private readonly double maximumDistanceForBoundaryIntergreenChecking;
        private readonly int mode;

        public ConflictSettings2(SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy advancedCycleStopLineUsagePolicy, double maximumDistanceForBoundaryIntergreenChecking, int mode)
        {
            this.advancedCycleStopLineUsagePolicy = advancedCycleStopLineUsagePolicy;
            this.maximumDistanceForBoundaryIntergreenChecking = maximumDistanceForBoundaryIntergreenChecking;
            this.mode = mode;
        }

        /// <summary>
        /// PedConflictFinder reads this policy for every turn and crossing pair:
        /// UseWorstCaseStopLine produces candidates both with and without the advanced stop line
        /// length, UseFrontStopLine only without it, and any other value produces no conflict for
        /// the pair.
        /// </summary>
        public SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy AdvancedCycleStopLineUsagePolicy
        {
            get { return advancedCycleStopLineUsagePolicy; }
        }

        public double MaximumDistanceForBoundaryIntergreenChecking
        {
            get { return maximumDistanceForBoundaryIntergreenChecking; }
        }

        /// <summary>
        /// Returns the integer passed as mode unchanged; no value range is checked.
        /// </summary>
        public int CheckMode()
        {
            return mode;
        }
    }
}
