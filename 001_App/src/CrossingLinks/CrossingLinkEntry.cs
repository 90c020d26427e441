/*
 * Pairs a pedestrian crossing with a turn path and derives the PedCrossingLaneKey that
 * CrossingIndex uses to collect entries into LaneSequence objects.
 */
using CrossingLanes;
using PedestrianCrossings;
using TurnPaths;

namespace CrossingLinks
{
    public class CrossingLinkEntry
    {
        private readonly PedCrossing stoppingPedCrossing;

        private readonly TurnPath turnPath;

        public CrossingLinkEntry(PedCrossing a, TurnPath b)
        {
            this.stoppingPedCrossing = a;
            this.turnPath = b;
        }

        public PedCrossing StoppingPedCrossing
        {
            get
            {
                return this.stoppingPedCrossing;
            }
        }

        public TurnPath GetPlan()
        {
            return this.turnPath;
        }

        public PedCrossingLaneKey GetKey()
        {
            // The lane half of the key is the turn path's from-lane, so entries whose paths differ
            // but start on the same lane share a key.
            return new PedCrossingLaneKey(this.stoppingPedCrossing, this.turnPath.GetFromLane());
        }
    }
}
