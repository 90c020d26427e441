/*
 * Pairs a signal lane with the signed difference between two numbers, computed once at
 * construction and read back unchanged.
 */
using Bootstrap;
using Infrastructure;
using Resources3;
using TrafficSignals;

namespace App.Input.Offsets
{
    public class OffsetSpan : SingletonBase
    {
        public OffsetSpan(SignalLane lane, double value, double reference)
        {
            OffsetSpan.PrepareOffsetRuntime();
            this.source = lane;
            // The difference is signed, not absolute: value 12.5 with reference 10 gives 2.5,
            // while value 7 with reference 10 gives -3. The two inputs themselves are not kept.
            this.difference = value - reference;
        }

        public SignalLane GetSource()
        {
            return (SignalLane)this.source;
        }

        public double GetDifference()
        {
            return this.difference;
        }

        static OffsetSpan()
        {
            OffsetSpan.InitializeOffsetStatics();
        }

        internal static void PrepareOffsetRuntime()
        {
            InitGuard.EnsureInitialized();
        }

        internal static bool IsOffsetInstanceMissing()
        {
            return OffsetSpan.sharedInstance == null;
        }

        internal static OffsetSpan GetOffsetInstance()
        {
            return (OffsetSpan)OffsetSpan.sharedInstance;
        }

        internal static void InitializeOffsetStatics()
        {
            ResourceStrings.xhr();
        }

        /// <summary>
        /// Held as object and cast back to SignalLane by GetSource, so a null lane reads back as
        /// null.
        /// </summary>
        private readonly object source;

        private readonly double difference;

        private static object sharedInstance;
    }
}
