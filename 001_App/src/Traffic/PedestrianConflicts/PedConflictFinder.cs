/*
 * Searches every pairing of a turn and a pedestrian crossing for points where the turn's spline
 * meets the crossing's start edge, end edge or centre line. Each intersection range becomes
 * ConflictResult candidates through CreateConflicts, and only the candidate with the greatest
 * distance is kept for each pair. Crossings that a turn meets on only some of their lines are also
 * recorded. Each FindConflicts call clears and refills both result lists, so Conflicts and
 * HasCrossing describe only the most recent run.
 */
using SettingsAndDefaults = quickGreen.SettingsAndDefaults;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using AdvancedStopLine;
using Geometry2;
using Geometry5;
using IntersectionFinding;
using PedestrianCrossings;
using Traffic.ConflictResults;
using Traffic.ConflictSettings;
using Traffic.CrossingLookup;
using Traffic.TurnLookup;
using TurnPaths;

namespace Traffic.PedestrianConflicts
{
    /// <summary>
    /// Finds the conflicts between turning traffic and pedestrian crossings.
    /// For every turn and crossing only the conflict furthest along the turn is kept.
    /// </summary>
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class PedConflictFinder
    {
        private readonly ConflictSettings2 _settings;
        private readonly TurnLookup2 _turnLookup;
        private readonly CrossingLookup2 _crossingLookup;
        /// <summary>
        /// Holds at most one entry per turn and crossing pair: that pair's furthest conflict.
        /// </summary>
        private readonly List<ConflictResult> conflicts;
        /// <summary>
        /// A crossing is added once per turn that partly crosses it, so the same crossing can
        /// appear several times.
        /// </summary>
        private readonly List<PedCrossing> partlyCrossedPedCrossings;

        /// <summary>
        /// Initializes a new instance of the <see cref="PedConflictFinder"/> class.
        /// </summary>
        /// <param name="settings">The conflict settings.</param>
        /// <param name="turnLookup">The turns to check.</param>
        /// <param name="crossingLookup">The pedestrian crossings to check.</param>
        public PedConflictFinder(ConflictSettings2 settings, TurnLookup2 turnLookup, CrossingLookup2 crossingLookup)
        {
            _settings = settings;
            _turnLookup = turnLookup;
            _crossingLookup = crossingLookup;
            conflicts = new List<ConflictResult>();
            partlyCrossedPedCrossings = new List<PedCrossing>();
        }

        /// <summary>
        /// The conflicts found by the last search.
        /// </summary>
        public IEnumerable<ConflictResult> Conflicts
        {
            // Returns the internal list itself, so a reference held by a caller shows the contents
            // of whichever search ran last.
            get { return conflicts; }
        }

        /// <summary>
        /// Finds the conflicts between every turn and every pedestrian crossing.
        /// </summary>
        /// <param name="ct">The cancellation token.</param>
        public void FindConflicts(CancellationToken ct)
        {
            conflicts.Clear();
            partlyCrossedPedCrossings.Clear();
            foreach (var turn in _turnLookup.GetTurns())
            {
                foreach (var crossing in _crossingLookup.GetCrossingInfos())
                {
                    // Cancellation is checked before each pair; returning here throws nothing and
                    // leaves the results of the pairs already processed in both lists.
                    if (ct.IsCancellationRequested)
                        return;

                    var createdConflicts = new List<ConflictResult>();
                    var advancedLength = turn.GetAdvancedLength();

                    // All three intersection tests run for every pair whatever the measurement
                    // method, because the counts feed the partly crossed test and the stored
                    // intersections feed conflict creation.
                    var startFinder = new IntersectionFinder(turn.GetTurnGeometry(), crossing.GetStartPoint());
                    var startCount = startFinder.FindIntersectionsSubDiv();
                    var endFinder = new IntersectionFinder(turn.GetTurnGeometry(), crossing.GetEndPoint());
                    var endCount = endFinder.FindIntersectionsSubDiv();
                    var centreFinder = new IntersectionFinder(turn.GetTurnGeometry(), crossing.GetMidPoint());
                    var centreCount = centreFinder.FindIntersectionsSubDiv();

                    var method = crossing.TrafficToPedConflictDistanceMeasurementMethod;

                    // With ToCentreLine, startCount 1 and centreCount 0 gives true; with
                    // ToFurthestEdge, startCount 1 and endCount 0 gives true, while startCount 2
                    // and endCount 1 gives false because both edges are met.
                    bool partlyCrossed;
                    if (method == PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine)
                        partlyCrossed = centreCount == 0 && (startCount > 0 || endCount > 0);
                    else if (method == PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge)
                        partlyCrossed = (startCount > 0 && endCount == 0) || (startCount == 0 && endCount > 0);
                    else
                        partlyCrossed = false;

                    if (partlyCrossed)
                        partlyCrossedPedCrossings.Add(crossing.PedCrossing);

                    // The measurement method chooses which lines' intersections become candidates,
                    // and the policy chooses whether the advanced length is added; any other
                    // method or policy leaves createdConflicts empty, so the pair records no
                    // conflict.
                    var policy = _settings.AdvancedCycleStopLineUsagePolicy;
                    if (method == PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToFurthestEdge)
                    {
                        if (policy == SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine)
                        {
                            // Passing null adds no advanced length and marks the results as not
                            // having one.
                            createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, null, startFinder.GetIntersections()));
                            createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, null, endFinder.GetIntersections()));
                            if (advancedLength.HasValue)
                            {
                                // These repeat the same intersections with the lane's advanced
                                // stop line length added to each distance, so when that length is
                                // positive they outrank their counterparts in the furthest
                                // selection.
                                createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, advancedLength, startFinder.GetIntersections()));
                                createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, advancedLength, endFinder.GetIntersections()));
                            }
                        }
                        else if (policy == SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseFrontStopLine)
                        {
                            createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, null, startFinder.GetIntersections()));
                            createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, null, endFinder.GetIntersections()));
                        }
                    }
                    else if (method == PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod.ToCentreLine)
                    {
                        if (policy == SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseWorstCaseStopLine)
                        {
                            createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, null, centreFinder.GetIntersections()));
                            if (advancedLength.HasValue)
                                createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, advancedLength, centreFinder.GetIntersections()));
                        }
                        else if (policy == SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy.UseFrontStopLine)
                        {
                            createdConflicts.AddRange(CreateConflicts(turn.TurnPath, crossing.PedCrossing, null, centreFinder.GetIntersections()));
                        }
                    }

                    // With half offset h, a start edge range at 3, an end edge range at 5 and
                    // advanced length 2 give candidates 3+h, 5+h, 5+h and 7+h, so the last is
                    // kept. Negative infinity lets any finite distance win, the strict comparison
                    // keeps the earliest of equal distances, and a NaN distance is never chosen.
                    ConflictResult furthest = null;
                    foreach (var conflict in createdConflicts)
                    {
                        var furthestDistance = furthest == null ? double.NegativeInfinity : furthest.ConflictDistance();
                        if (conflict.ConflictDistance() > furthestDistance)
                            furthest = conflict;
                    }
                    // No candidates means no entry for this pair in conflicts.
                    if (furthest != null)
                        conflicts.Add(furthest);
                }
            }
        }

        /// <summary>
        /// Checks if a pedestrian crossing was crossed on one edge only by a turn.
        /// </summary>
        /// <param name="pedCrossing">The pedestrian crossing to check.</param>
        /// <returns>True if the pedestrian crossing was recorded by the last search; otherwise, false.</returns>
        public bool HasCrossing(PedCrossing pedCrossing)
        {
            // List.Contains scans linearly using the crossing's equality; before any search the
            // list is empty and this returns false.
            return partlyCrossedPedCrossings.Contains(pedCrossing);
        }

        #region Private Methods

        /// <summary>
        /// Creates a conflict for every intersection range.
        /// </summary>
        /// <param name="turnPath">The turn path of the traffic stream.</param>
        /// <param name="pedCrossing">The pedestrian crossing.</param>
        /// <param name="advancedLength">The advanced stop line length, if any.</param>
        /// <param name="ranges">The intersections found.</param>
        /// <returns>The created conflicts.</returns>
        private IEnumerable<ConflictResult> CreateConflicts(TurnPath turnPath, PedCrossing pedCrossing, double? advancedLength, IEnumerable<PointRange> ranges)
        {
            // Each range becomes one result whose distance is the range start plus
            // AdvancedStopLineLayer.GetHalfOffset() plus the advanced length, or zero when it is
            // null; a start of 12 with length 5 gives 17 plus the half offset.
            var ret = new List<ConflictResult>();
            foreach (var range in ranges)
            {
                // The anchor is copied to a local because an argument passed with the in modifier
                // must be a variable.
                PointD anchor = range.GetAnchor();
                ret.Add(new ConflictResult(turnPath, pedCrossing, advancedLength.HasValue, in anchor,
                    range.GetStart() + AdvancedStopLineLayer.GetHalfOffset() + advancedLength.GetValueOrDefault()));
            }
            return ret;
        }

        private string GetDebuggerDisplay()
        {
            return string.Format("Turns: {0}, Crossings: {1}, Conflicts: {2}", _turnLookup.TurnCount, _crossingLookup.CrossingCount, conflicts.Count);
        }

        #endregion
    }
}
