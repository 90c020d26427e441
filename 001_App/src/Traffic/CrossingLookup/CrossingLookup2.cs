/*
 * Indexes pedestrian crossings to their precomputed crossing information, building every
 * PedCrossingInfo, and so its splines, once in the constructor rather than on lookup.
 */
using System.Collections.Generic;
using PedestrianCrossings;
using Traffic.Crossings;

namespace Traffic.CrossingLookup
{
    /// <summary>
    /// Looks up the crossing information of pedestrian crossings.
    /// </summary>
    public class CrossingLookup2
    {
        private readonly Dictionary<PedCrossing, PedCrossingInfo> crossings;

        public CrossingLookup2(IEnumerable<PedCrossing> pedCrossings)
        {
            crossings = new Dictionary<PedCrossing, PedCrossingInfo>();
            foreach (var pedCrossing in pedCrossings)
            {
                var info = new PedCrossingInfo(pedCrossing);
                // Dictionary.Add throws if the same crossing appears twice in the input, so the
                // sequence must hold each crossing once.
                crossings.Add(pedCrossing, info);
            }
        }

        public int CrossingCount
        {
            get { return crossings.Count; }
        }

        public PedCrossingInfo FindCrossing(PedCrossing pedCrossing)
        {
            PedCrossingInfo info;
            // Returns null instead of throwing for a crossing that was not passed to the
            // constructor.
            if (crossings.TryGetValue(pedCrossing, out info))
                return info;
            return null;
        }

        public IEnumerable<PedCrossing> GetPedCrossings()
        {
            return crossings.Keys;
        }

        public IEnumerable<PedCrossingInfo> GetCrossingInfos()
        {
            return crossings.Values;
        }
    }
}
