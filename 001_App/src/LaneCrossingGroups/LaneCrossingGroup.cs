/*
 * Collects the conflict results that share one LaneCrossingKey and picks the result with the
 * greatest ConflictDistance. CrossingIndex creates one group per key and adds results one at a
 * time, and SelectBest then compares the best result of several groups. The group can be
 * enumerated, cleared or refilled, while its key stays fixed.
 */
using System.Collections;
using System.Collections.Generic;
using LaneCrossings;
using PedestrianCrossings;
using Traffic.ConflictResults;
using TrafficSignals;

namespace LaneCrossingGroups
{
    public class LaneCrossingGroup : IEnumerable<ConflictResult>, IEnumerable
    {
        private readonly LaneCrossingKey key;
        
        private readonly List<ConflictResult> results;
        
        public LaneCrossingGroup(LaneCrossingKey a)
        {
            this.results = new List<ConflictResult>();
            this.key = a;
        }

        /// <summary>
        /// Behaves like the key constructor, but builds the key from a lane and a crossing.
        /// </summary>
        public LaneCrossingGroup(SignalLane a, PedCrossing b)
        {
            this.results = new List<ConflictResult>();
            this.key = new LaneCrossingKey(a, b);
        }

        public SignalLane StoppingLane
        {
            get
            {
                return this.key.StoppingLane;
            }
        }

        public PedCrossing StartingPedCrossing
        {
            get
            {
                return this.key.StartingPedCrossing;
            }
        }

        public int GetCount()
        {
            return this.results.Count;
        }

        public void Add(ConflictResult a)
        {
            this.results.Add(a);
        }

        public void AddRange(IEnumerable<ConflictResult> a)
        {
            this.results.AddRange(a);
        }

        /// <summary>
        /// Only the results are removed and the key stays, so an emptied group's GetBestCandidate
        /// returns null.
        /// </summary>
        public void Clear()
        {
            this.results.Clear();
        }

        public ConflictResult GetBestCandidate()
        {
            ConflictResult best = null;
            // A linear scan keeps the largest ConflictDistance. The strict comparison keeps the
            // earlier result on ties, so distances 4, 7, 7 select the first 7, and an empty list
            // returns null.
            using (List<ConflictResult>.Enumerator enumerator = this.results.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ConflictResult candidate = enumerator.Current;
                    if (best == null || best.ConflictDistance() < candidate.ConflictDistance())
                    {
                        best = candidate;
                    }
                }
            }
            return best;
        }

        /// <summary>
        /// Applies the same maximum rule across groups, comparing only each group's own best
        /// result.
        /// </summary>
        public static ConflictResult SelectBest(IEnumerable<LaneCrossingGroup> a)
        {
            ConflictResult best = null;
            foreach (LaneCrossingGroup group in a)
            {
                ConflictResult candidate = group.GetBestCandidate();
                // A group with no results gives a null candidate, which is skipped. Groups built by
                // CrossingIndex are never empty. The first group's best wins ties, and an empty
                // sequence returns null.
                if (candidate != null && (best == null || candidate.ConflictDistance() > best.ConflictDistance()))
                {
                    best = candidate;
                }
            }
            return best;
        }

        public IEnumerator<ConflictResult> GetEnumerator()
        {
            // Hands out the underlying list's enumerator, so adding to or clearing the group
            // during enumeration makes that enumerator throw.
            return this.results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
