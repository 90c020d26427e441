/*
 * Immutable value key that pairs a pedestrian crossing with a signal lane, used to find the
 * LaneSequence for a crossing and a turn's from-lane. Equality and hashing both use the two
 * members, so the key is fit for dictionary lookup.
 */
using System;
using System.Diagnostics;
using PedestrianCrossings;
using TrafficSignals;

namespace CrossingLanes
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct PedCrossingLaneKey : IEquatable<PedCrossingLaneKey>
    {
        private readonly PedCrossing stoppingPedCrossing;

        private readonly SignalLane startingLane;

        public PedCrossing StoppingPedCrossing
        {
            get
            {
                return this.stoppingPedCrossing;
            }
        }

        public SignalLane StartingLane
        {
            get
            {
                return this.startingLane;
            }
        }

        public PedCrossingLaneKey(PedCrossing a, SignalLane b)
        {
            this.stoppingPedCrossing = a;
            this.startingLane = b;
        }

        public bool Equals(PedCrossingLaneKey a)
        {
            // Tolerates null: two keys holding null in the same slot compare equal.
            return !object.Equals(this.stoppingPedCrossing, a.stoppingPedCrossing) ? false : object.Equals(this.startingLane, a.startingLane);
        }

        public override bool Equals(object a)
        {
            return a is PedCrossingLaneKey && this.Equals((PedCrossingLaneKey)a);
        }

        public override int GetHashCode()
        {
            // Null members hash as 0, and scaling the first hash by 397 makes member order matter;
            // for example, hashes 5 and 3 give 1985 ^ 3 = 1986, while 3 and 5 give 1191 ^ 5 =
            // 1186.
            return ((this.stoppingPedCrossing != null) ? this.stoppingPedCrossing.GetHashCode() : 0) * 397 ^ ((this.startingLane != null) ? this.startingLane.GetHashCode() : 0);
        }

        private string GetDebuggerDisplay()
        {
            // Debugger text joins two looked-up pieces with each member's Label().
            return LookupText(118592) + this.stoppingPedCrossing.Label() + LookupText(118604) + this.startingLane.Label();
        }

        private static string LookupText(int a)
        {
            return (string)qe.ResourceStrings.xhw(a);
        }
    }
}
