/*
 * Serializes the analyzer's highlighted conflict pairs into one element, adding a child for each
 * of the four nullable definitions that currently has a value. The element and attribute resource
 * ids mirror those ConflictSettingsLoader reads, so a written element loads back into the same
 * pairs, and the two files must change together. When nothing is highlighted, the returned element
 * has no children.
 */
using System.Xml.Linq;
using CrossingLanes;
using LaneCrossings;
using LaneKeys;
using PhasePairs;
using Resources3;
using TrafficSignals.Conflicts;

namespace App.Conflicts.Writing
{
    internal abstract class ConflictSettingsWriter
    {
        public static XElement BuildConflictElement(object analyzer)
        {
            ConflictAnalyzer conflictAnalyzer = (ConflictAnalyzer)analyzer;
            XElement conflictElement = new XElement(ResourceStrings.GetString(51302));

            PhasePair? phaseConflict = conflictAnalyzer.HighlightedPhaseConflictDefinition;
            if (phaseConflict.HasValue)
            {
                XElement phaseElement = new XElement(ResourceStrings.GetString(50828));
                // SetAttributeValue stores the int as its string form, which Convert.ToInt32
                // parses on load. For example, starting phase 2 and stopping phase 5 are written
                // as "2" and "5" under the starting and stopping attributes.
                phaseElement.SetAttributeValue(ResourceStrings.GetString(50554), phaseConflict.Value.StartingPhase.GetNumber());
                phaseElement.SetAttributeValue(ResourceStrings.GetString(50506), phaseConflict.Value.StoppingPhase.GetNumber());
                conflictElement.Add(phaseElement);
            }

            LaneKey? laneConflict = conflictAnalyzer.HighlightedLaneConflictDefinition;
            if (laneConflict.HasValue)
            {
                XElement laneElement = new XElement(ResourceStrings.GetString(50900));
                laneElement.SetAttributeValue(ResourceStrings.GetString(50970), laneConflict.Value.StartingLane.LaneNum);
                laneElement.SetAttributeValue(ResourceStrings.GetString(50998), laneConflict.Value.StoppingLane.LaneNum);
                conflictElement.Add(laneElement);
            }

            LaneCrossingKey? laneToPedCrossingConflict = conflictAnalyzer.HighlightedLaneToPedCrossingConflictDefinition;
            if (laneToPedCrossingConflict.HasValue)
            {
                XElement laneToPedCrossingElement = new XElement(ResourceStrings.GetString(51026));
                // Id 50998 names the stopping lane here, as it does in the lane pair, and the
                // loader reads it under that same id for this child.
                laneToPedCrossingElement.SetAttributeValue(ResourceStrings.GetString(51122), laneToPedCrossingConflict.Value.StartingPedCrossing.PedCrossingNum);
                laneToPedCrossingElement.SetAttributeValue(ResourceStrings.GetString(50998), laneToPedCrossingConflict.Value.StoppingLane.LaneNum);
                conflictElement.Add(laneToPedCrossingElement);
            }

            PedCrossingLaneKey? pedCrossingToLaneConflict = conflictAnalyzer.HighlightedPedCrossingToLaneConflictDefinition;
            if (pedCrossingToLaneConflict.HasValue)
            {
                XElement pedCrossingToLaneElement = new XElement(ResourceStrings.GetString(51164));
                // Here the lane is the starting side and the crossing is the stopping side, the
                // reverse of the previous child, so the lane attribute reuses the starting-lane id
                // 50970.
                pedCrossingToLaneElement.SetAttributeValue(ResourceStrings.GetString(50970), pedCrossingToLaneConflict.Value.StartingLane.LaneNum);
                pedCrossingToLaneElement.SetAttributeValue(ResourceStrings.GetString(51260), pedCrossingToLaneConflict.Value.StoppingPedCrossing.PedCrossingNum);
                conflictElement.Add(pedCrossingToLaneElement);
            }

            return conflictElement;
        }
    }
}
