/*
 * Holds an ordered pair of SignalLane references as an immutable value. Pairs are equal only when
 * both lanes match in the same order, so a pair (A, B) differs from (B, A).
 */
using System;
using System.Diagnostics;
using Resources3;
using TrafficSignals;

namespace TrafficSignals.Pairs
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public readonly struct LanePair
        : IEquatable<LanePair>
    {
        private readonly SignalLane first;
        private readonly SignalLane second;

        static LanePair()
        {
            ResourceStrings.xhr();
        }

        public LanePair(SignalLane ent, SignalLane ext)
        {
            first = ent;
            second = ext;
        }
       
        private string GetDebuggerDisplay()
        {
            return ResourceStrings.xhw(72646) + first.Label() + " >> " + second.Label();
        }

        public SignalLane GetFirst()
        {
            return first;
        }

        public SignalLane GetSecond()
        {
            return second;
        }

        public bool Equals(LanePair other)
        {
            // The static object.Equals allows null lanes. SignalLane does not override Equals, so
            // lanes are compared by reference.
            return Equals(first, other.first) && Equals(second, other.second);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is LanePair)) return false;
            return Equals((LanePair) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying the first hash by 397 makes the order count. A null lane adds 0.
                return ((first != null ? first.GetHashCode() : 0)*397) ^ (second != null ? second.GetHashCode() : 0);
            }
        }
    }
}
