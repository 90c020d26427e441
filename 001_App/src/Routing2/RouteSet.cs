using System.Collections;
using System.Collections.Generic;
using App.Signals;
using ConflictAnalysis;
using Intergreen;
using PathSegments;
using PhasePairs;
using Signals3;
using Traffic.ConflictResults;
using Traffic.ConflictSettings;
using Traffic.PedestrianConflicts;

namespace Routing2
{
    /// <summary>
    /// Holds one phase sequence for each ordered phase pair that has at least one conflict. Pairs
    /// with no conflict have no entry, and lookups return null for them.
    /// </summary>
    public class RouteSet : IEnumerable<PhaseSequence>
    {
        private readonly ConflictSettings2 _settings;

        /// <summary>
        /// Always use methods on this class instead!
        /// </summary>
        private readonly Dictionary<PhasePair, PhaseSequence> _phaseSequences;

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteSet"/> class.
        /// </summary>
        /// <param name="settings">The conflict settings.</param>
        /// <param name="conflictCalculator">The traffic conflict calculator.</param>
        /// <param name="pedConflictFinder">The pedestrian conflict finder.</param>
        public RouteSet(ConflictSettings2 settings, ConflictCalculator conflictCalculator, PedConflictFinder pedConflictFinder)
        {
            _settings = settings;
            _phaseSequences = new Dictionary<PhasePair, PhaseSequence>();
            // Sequences are built only here, so the set is fixed once constructed; later conflict
            // changes need a new instance.
            CreateMissing(conflictCalculator, pedConflictFinder);
        }

        /// <summary>
        /// Creates the missing phase sequences.
        /// </summary>
        /// <param name="conflictCalculator">The traffic conflict calculator.</param>
        /// <param name="pedConflictFinder">The pedestrian conflict finder.</param>
        private void CreateMissing(ConflictCalculator conflictCalculator, PedConflictFinder pedConflictFinder)
        {
            // Turn-path conflicts are handled first, then pedestrian ones; both feed the same
            // sequences through GetOrCreate.
            foreach (PathSegment segment in conflictCalculator.TurnPaths())
            {
                var fromFullGreen = segment.FromTurn().GetFullGreenPhase();
                var toFullGreen = segment.ToTurn().GetFullGreenPhase();
                var fromArrow = segment.FromTurn().GetArrowPhase();
                var toArrow = segment.ToTurn().GetArrowPhase();

                // A segment whose two turns share a full-green phase, including both null, never
                // needs an intergreen between them.
                if (fromFullGreen == toFullGreen)
                    continue;
                // If the target's full green is the source's own arrow phase, both turns come from
                // the same signal group, so no pair is added.
                if (fromFullGreen != null && toFullGreen == fromArrow)
                    continue;

                // Every non-null combination of full-green and arrow phase on each side gets its
                // own link; one segment can add up to four links.
                if (fromFullGreen != null && toFullGreen != null)
                    AddTrafficConflict(fromFullGreen, toFullGreen, segment);
                if (fromFullGreen != null && toArrow != null)
                    AddTrafficConflict(fromFullGreen, toArrow, segment);
                if (fromArrow != null && toFullGreen != null)
                    AddTrafficConflict(fromArrow, toFullGreen, segment);
                if (fromArrow != null && toArrow != null)
                    AddTrafficConflict(fromArrow, toArrow, segment);
            }

            // Pedestrian conflicts are added in both directions, because an intergreen is needed
            // whether the traffic phase or the crossing phase ends first.
            foreach (ConflictResult conflict in pedConflictFinder.Conflicts)
            {
                var turnFullGreen = conflict.GetTurnPath().GetFullGreenPhase();
                var turnArrow = conflict.GetTurnPath().GetArrowPhase();
                var pedestrianPhase = conflict.StartingPedCrossing.ControllingPhase;

                // With no controlling phase on the crossing, the conflict adds nothing.
                if (turnFullGreen != null && pedestrianPhase != null)
                {
                    AddTrafficToPedestrianConflict(turnFullGreen, pedestrianPhase, conflict);
                    AddPedestrianToTrafficConflict(pedestrianPhase, turnFullGreen, conflict);
                }

                if (turnArrow != null && pedestrianPhase != null)
                {
                    AddTrafficToPedestrianConflict(turnArrow, pedestrianPhase, conflict);
                    AddPedestrianToTrafficConflict(pedestrianPhase, turnArrow, conflict);
                }
            }
        }

        /// <summary>
        /// Lookup and insert share one key, so each ordered (from, to) pair owns exactly one
        /// sequence; A→B and B→A are separate entries.
        /// </summary>
        private PhaseSequence GetOrCreate(SignalPhase from, SignalPhase to)
        {
            var key = new PhasePair(from, to);
            if (!_phaseSequences.TryGetValue(key, out var phaseSequence))
            {
                phaseSequence = new PhaseSequence(from, to);
                _phaseSequences.Add(key, phaseSequence);
            }
            return phaseSequence;
        }

        private void AddTrafficConflict(SignalPhase from, SignalPhase to, PathSegment segment)
        {
            var phaseSequence = GetOrCreate(from, to);
            // Each segment adds a new link even when the pair already exists, so repeated segments
            // build up in one sequence.
            phaseSequence.AddLink(new IntergreenReport(from, to, segment.FromTurn(), segment.ToTurn(),
                segment.HasStartOffset(), segment.HasEndOffset(), segment.ControlType(), segment.Length(), _settings));
        }

        private void AddTrafficToPedestrianConflict(SignalPhase from, SignalPhase to, ConflictResult conflict)
        {
            var phaseSequence = GetOrCreate(from, to);
            phaseSequence.AddLink(new IntergreenReport(from, to, conflict.GetTurnPath(), conflict.StartingPedCrossing,
                conflict.HasAdvancedLength(), conflict.IntersectionPoint(), conflict.ConflictDistance(), _settings));
        }

        private void AddPedestrianToTrafficConflict(SignalPhase from, SignalPhase to, ConflictResult conflict)
        {
            var phaseSequence = GetOrCreate(from, to);
            phaseSequence.AddLink(new IntergreenReport(from, to, conflict.StartingPedCrossing, conflict.GetTurnPath(), _settings));
        }

        /// <summary>
        /// Gets the phase sequence for the specified phase pair.
        /// </summary>
        /// <param name="key">The phase pair.</param>
        /// <returns>The phase sequence, or null if there is none.</returns>
        public PhaseSequence FindRoute(PhasePair key)
        {
            if (_phaseSequences.TryGetValue(key, out var phaseSequence))
                return phaseSequence;
            return null;
        }

        /// <summary>
        /// Gets the phase sequence between the specified phases.
        /// </summary>
        /// <param name="source">The source phase.</param>
        /// <param name="target">The target phase.</param>
        /// <returns>The phase sequence, or null if there is none.</returns>
        public PhaseSequence GetRoute(SignalPhase source, SignalPhase target)
        {
            var key = new PhasePair(source, target);

            // Same lookup as FindRoute, with the key built from the two phases.
            return !_phaseSequences.TryGetValue(key, out var phaseSequence) ? null : phaseSequence;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<PhaseSequence> GetEnumerator() => _phaseSequences.Values.GetEnumerator();

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
