/*
 * Builds two lookup tables from a set of conflict results in one pass. Each result is grouped by
 * its turn key into a LaneCrossingGroup, and is also wrapped in a CrossingLinkEntry that is
 * collected into a LaneSequence keyed by pedestrian crossing and the turn path's from-lane. Both
 * tables are filled only in the constructor, and the query methods only read them.
 */
using System.Collections.Generic;
using CrossingLanes;
using CrossingLinks;
using LaneCrossingGroups;
using LaneCrossings;
using LaneSequences;
using PedestrianCrossings;
using Traffic.ConflictResults;
using Traffic.CrossingLookup;
using TrafficSignals;

namespace CrossingIndexes
{
    public class CrossingIndex
    {
        /// <summary>
        /// Read only by ContainsLane, which needs every pedestrian crossing so it can build the
        /// candidate keys to probe the group table.
        /// </summary>
        private readonly CrossingLookup2 crossingLookup;

        private readonly Dictionary<LaneCrossingKey, LaneCrossingGroup> groups;

        private readonly Dictionary<PedCrossingLaneKey, LaneSequence> links;

        public CrossingIndex(CrossingLookup2 a, IEnumerable<ConflictResult> b)
        {
            this.crossingLookup = a;
            this.groups = new Dictionary<LaneCrossingKey, LaneCrossingGroup>();
            this.links = new Dictionary<PedCrossingLaneKey, LaneSequence>();
            // Each result lands in exactly one group and one sequence; for example, three results
            // where two share a turn key give two groups holding 2 and 1 results.
            foreach (ConflictResult result in b)
            {
                LaneCrossingKey groupKey = result.ToTurnKey();
                LaneCrossingGroup group;
                if (!this.groups.TryGetValue(groupKey, out group))
                {
                    group = new LaneCrossingGroup(groupKey);
                    this.groups.Add(groupKey, group);
                }
                group.Add(result);
                // The entry's crossing is the result's StartingPedCrossing, and its key pairs that
                // crossing with the turn path's from-lane.
                CrossingLinkEntry entry = new CrossingLinkEntry(result.StartingPedCrossing, result.GetTurnPath());
                PedCrossingLaneKey linkKey = entry.GetKey();
                LaneSequence sequence;
                if (!this.links.TryGetValue(linkKey, out sequence))
                {
                    sequence = new LaneSequence(linkKey);
                    this.links.Add(linkKey, sequence);
                }
                sequence.AddItem(entry);
            }
        }

        public bool ContainsLane(SignalLane a)
        {
            // Makes one dictionary probe per pedestrian crossing and returns at the first hit; if
            // the lookup yields no crossings the answer is false.
            foreach (PedCrossing pedCrossing in this.crossingLookup.GetPedCrossings())
            {
                if (this.groups.ContainsKey(new LaneCrossingKey(a, pedCrossing)))
                {
                    return true;
                }
            }
            return false;
        }

        public LaneCrossingGroup GetGroup(SignalLane a, PedCrossing b)
        {
            LaneCrossingGroup result;
            if (this.groups.TryGetValue(new LaneCrossingKey(a, b), out result))
            {
                return result;
            }
            // A missing pair gives null rather than an empty group, so callers must check before
            // use.
            return null;
        }

        public LaneSequence GetLink(PedCrossing a, SignalLane b)
        {
            LaneSequence result;
            if (this.links.TryGetValue(new PedCrossingLaneKey(a, b), out result))
            {
                return result;
            }
            return null;
        }

        public IEnumerable<LaneCrossingGroup> GetGroups()
        {
            // Returns the dictionary's value collection in its enumeration order, which is not
            // guaranteed to be insertion order.
            return this.groups.Values;
        }

        public IEnumerable<LaneSequence> GetLinks()
        {
            return this.links.Values;
        }
    }
}
