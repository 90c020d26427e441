/*
 * Indexes turn paths to TurnInfo objects, built eagerly in the constructor; PedConflictFinder
 * iterates GetTurns as the outer loop of its search.
 */
using System.Collections.Generic;
using Traffic.Turns;
using TurnPaths;

namespace Traffic.TurnLookup
{
    /// <summary>
    /// Looks up the turn information of turn paths.
    /// </summary>
    public class TurnLookup2
    {
        private Dictionary<TurnPath, TurnInfo> turns;

        public TurnLookup2(IEnumerable<TurnPath> turnPaths)
        {
            turns = new Dictionary<TurnPath, TurnInfo>();
            foreach (var turnPath in turnPaths)
            {
                var info = new TurnInfo(turnPath);
                // A turn path listed twice makes Dictionary.Add throw, so each path must appear
                // once in the input.
                turns.Add(turnPath, info);
            }
        }

        public int TurnCount
        {
            get { return turns.Count; }
        }

        public TurnInfo FindTurn(TurnPath turnPath)
        {
            TurnInfo info;
            // Returns null for an unknown turn path instead of throwing.
            if (turns.TryGetValue(turnPath, out info))
                return info;
            return null;
        }

        public IEnumerable<TurnPath> GetTurnPaths()
        {
            return turns.Keys;
        }

        public IEnumerable<TurnInfo> GetTurns()
        {
            return turns.Values;
        }
    }
}
