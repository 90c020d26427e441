/*
 * Immutable value key that pairs a signal lane with a pedestrian crossing, used by CrossingIndex
 * to group conflict results and by LaneCrossingGroup to expose its lane and crossing. Its members
 * are in the opposite order from PedCrossingLaneKey, and a key of one type never compares equal to
 * a key of the other.
 */
using System;
using System.Diagnostics;
using PedestrianCrossings;
using TrafficSignals;

namespace LaneCrossings
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct LaneCrossingKey : IEquatable<LaneCrossingKey>
    {
        private readonly SignalLane stoppingLane;

        private readonly PedCrossing startingPedCrossing;

        public SignalLane StoppingLane
        {
            get
            {
                return this.stoppingLane;
            }
        }

        public PedCrossing StartingPedCrossing
        {
            get
            {
                return this.startingPedCrossing;
            }
        }

        public LaneCrossingKey(SignalLane a, PedCrossing b)
        {
            this.stoppingLane = a;
            this.startingPedCrossing = b;
        }

        public bool Equals(LaneCrossingKey a)
        {
            // Both members must match by object.Equals, and null matches null.
            return object.Equals(this.stoppingLane, a.stoppingLane) && object.Equals(this.startingPedCrossing, a.startingPedCrossing);
        }

        public override bool Equals(object a)
        {
            return a is LaneCrossingKey && this.Equals((LaneCrossingKey)a);
        }

        public override int GetHashCode()
        {
            // Uses the same scheme as PedCrossingLaneKey: a null member counts as 0 and the lane
            // hash is scaled by 397 before the XOR, so swapped pairs generally hash differently.
            // The multiply wraps on overflow in the default unchecked context.
            return ((this.stoppingLane != null) ? this.stoppingLane.GetHashCode() : 0) * 397 ^ ((this.startingPedCrossing != null) ? this.startingPedCrossing.GetHashCode() : 0);
        }

        private string GetDebuggerDisplay()
        {
            // Debugger text joins two looked-up pieces with each member's Label().
            return LookupText(118622) + this.stoppingLane.Label() + LookupText(118632) + this.startingPedCrossing.Label();
        }

        private static string LookupText(int a)
        {
            return (string)qe.ResourceStrings.xhw(a);
        }
    }
}
