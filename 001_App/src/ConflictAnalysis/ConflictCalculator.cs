/*
 * Finds, for every ordered pair of distinct turns, the longest conflict segment between their
 * geometries and keeps it in a list that callers read after the run. CalculateConflicts resets
 * that list and the counters, intersects each pair's geometry once, and hands the point ranges to
 * CreatePathSegments, which builds candidates with or without advanced stop-line lengths according
 * to the settings policy. ConflictPercentage reads the shared pair counters, so it is meaningful
 * only during or after a run.
 */
using AdvancedStopLine;
using Geometry2;
using IntersectionFinding;
using PathSegments;
using System.Collections.Generic;
using System.Threading;
using Traffic.ConflictSettings;
using Traffic.TurnLookup;
using Traffic.Turns;
using TurnPaths;

namespace ConflictAnalysis
{
    /// <summary>
    /// Class calculating the conflict segments between every pair of turns
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class ConflictCalculator
    {
        private readonly ConflictSettings2      maSettings;            ///< Conflict settings
        private readonly TurnLookup2            maTurnLookup;          ///< Turns to compare
        /// <summary>
        /// Holds at most one segment per pair of turns, the longest one found for that pair.
        /// </summary>
        private readonly List<PathSegment>      maPathSegments;        ///< Longest segment found per pair of turns
        private int                             mNumOfProcessedPairs;  ///< Number of pairs processed so far
        private int                             mNumOfPairs;           ///< Number of pairs in total

        public ConflictCalculator(ConflictSettings2 pSettings, TurnLookup2 pTurnLookup)
        {
            maSettings          = pSettings;
            maTurnLookup        = pTurnLookup;
            maPathSegments      = new List<PathSegment>();
            mNumOfProcessedPairs = 0;
            mNumOfPairs         = 0;
        }

        /// <summary>
        /// Gets the progress of the calculation in percent
        /// </summary>
        public double ConflictPercentage()
        {
            // Before any run, or with no turns, this is 0/0 in double arithmetic and yields NaN
            // rather than throwing.
            return 100d * mNumOfProcessedPairs / mNumOfPairs;
        }

        /// <summary>
        /// Calculates the longest conflict segment for each pair of turns
        /// </summary>
        /// <param name="pCancellationToken">Token used to stop the calculation</param>
        public void CalculateConflicts(CancellationToken pCancellationToken)
        {
            // Clearing first means a second run replaces earlier results instead of appending to
            // them.
            maPathSegments.Clear();
            mNumOfProcessedPairs = 0;

            int lNumOfTurns = maTurnLookup.TurnCount;
            // Counts ordered pairs, including each turn with itself and both (A,B) and (B,A); with
            // 4 turns this is 16.
            mNumOfPairs = lNumOfTurns * lNumOfTurns;

            foreach (TurnInfo lFirstTurn in maTurnLookup.GetTurns())
            {
                foreach (TurnInfo lSecondTurn in maTurnLookup.GetTurns())
                {
                    // Cancelling returns at once and keeps the segments already found for earlier
                    // pairs.
                    if (pCancellationToken.IsCancellationRequested)
                        return;

                    // A pair that shares a path, or whose details compare equal, yields no segment
                    // and does not advance the processed count.
                    if (lFirstTurn.TurnPath == lSecondTurn.TurnPath)
                        continue;

                    if (lFirstTurn.GetTurnDetails() == lSecondTurn.GetTurnDetails())
                        continue;

                    List<PathSegment> lCandidates          = new List<PathSegment>();
                    double?           lFirstAdvancedLength = lFirstTurn.GetAdvancedLength();
                    double?           lSecondAdvancedLength = lSecondTurn.GetAdvancedLength();

                    // The intersections are computed once per pair and reused by every variant
                    // below, which only shift the offsets.
                    IntersectionFinder lFinder = new IntersectionFinder(lFirstTurn.GetTurnGeometry(), lSecondTurn.GetTurnGeometry());
                    lFinder.FindIntersectionsSubDiv();
                    IReadOnlyList<PointRange> lIntersections = lFinder.GetIntersections();

                    // Worst case tries up to four variants: no advanced lengths, first only,
                    // second only, and both, each only when those lengths exist.
                    if (maSettings.AdvancedCycleStopLineUsagePolicy == quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine)
                    {
                        lCandidates.AddRange(CreatePathSegments(lFirstTurn.TurnPath, lSecondTurn.TurnPath, null, null, lIntersections));

                        if (lFirstAdvancedLength.HasValue)
                            lCandidates.AddRange(CreatePathSegments(lFirstTurn.TurnPath, lSecondTurn.TurnPath, lFirstAdvancedLength, null, lIntersections));

                        if (lSecondAdvancedLength.HasValue)
                            lCandidates.AddRange(CreatePathSegments(lFirstTurn.TurnPath, lSecondTurn.TurnPath, null, lSecondAdvancedLength, lIntersections));

                        if (lFirstAdvancedLength.HasValue && lSecondAdvancedLength.HasValue)
                            lCandidates.AddRange(CreatePathSegments(lFirstTurn.TurnPath, lSecondTurn.TurnPath, lFirstAdvancedLength, lSecondAdvancedLength, lIntersections));
                    }
                    else if (maSettings.AdvancedCycleStopLineUsagePolicy == quickGreen.SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseFrontStopLine)
                    {
                        // Any advanced lengths are ignored here, so only the unshifted segments
                        // compete.
                        lCandidates.AddRange(CreatePathSegments(lFirstTurn.TurnPath, lSecondTurn.TurnPath, null, null, lIntersections));
                    }

                    PathSegment lLongest = null;
                    foreach (PathSegment lCandidate in lCandidates)
                    {
                        // Negative infinity lets the first candidate win whatever its length, even
                        // a negative one.
                        double lLongestLength = lLongest == null ? double.NegativeInfinity : lLongest.Length();

                        if (lCandidate.Length() > lLongestLength)
                            lLongest = lCandidate;
                    }

                    // With no intersections, or a policy that matches neither branch, there are no
                    // candidates and nothing is added.
                    if (lLongest != null)
                        maPathSegments.Add(lLongest);

                    mNumOfProcessedPairs++;
                }
            }
        }

        /// <summary>
        /// Creates a path segment for each intersection range, shifted by the optional advanced lengths
        /// </summary>
        private IEnumerable<PathSegment> CreatePathSegments(TurnPath pFromTurn, TurnPath pToTurn, double? pFromAdvancedLength, double? pToAdvancedLength, IEnumerable<PointRange> pIntersections)
        {
            // A missing advanced length adds 0 through GetValueOrDefault, and the matching flag on
            // the segment is false.
            List<PathSegment> lResult = new List<PathSegment>();

            foreach (PointRange lIntersection in pIntersections)
            {
                // The range start becomes the segment's end offset and the range end its start
                // offset, both plus the same half offset, so Length is start minus end plus the
                // first length minus the second; e.g. start 10, end 4, first length 3, no second
                // gives 10+3-4 = 9.
                lResult.Add(new PathSegment(pFromTurn,
                                            pToTurn,
                                            pFromAdvancedLength.HasValue,
                                            pToAdvancedLength.HasValue,
                                            lIntersection.GetAnchor(),
                                            lIntersection.GetStart() + AdvancedStopLineLayer.GetHalfOffset() + pFromAdvancedLength.GetValueOrDefault(),
                                            lIntersection.GetEnd() + AdvancedStopLineLayer.GetHalfOffset() + pToAdvancedLength.GetValueOrDefault()));
            }

            return lResult;
        }

        /// <summary>
        /// Gets the calculated path segments
        /// </summary>
        public IEnumerable<PathSegment> TurnPaths()
        {
            // Returns the internal list itself, so a later run changes what an earlier caller
            // enumerates.
            return maPathSegments;
        }

        /// <summary>
        /// Gets the number of calculated path segments
        /// </summary>
        public int Count()
        {
            return maPathSegments.Count;
        }

        #region Member functions
        private string GetDebuggerDisplay()
        {
            return string.Format("{0}: {1}", maTurnLookup.TurnCount, maPathSegments.Count);
        }
        #endregion
    }
}
