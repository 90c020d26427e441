/*
 * Restores the analyzer's four highlighted conflict pairs (phase to phase, lane to lane, lane to
 * pedestrian crossing, pedestrian crossing to lane) from child elements whose names and attributes
 * use the same resource ids that ConflictSettingsWriter emits. Each child is optional and handled
 * on its own. Its two numbers are read and resolved against the analyzer's controller or junction
 * geometry, then packed into a key whose constructor takes the stopping side first. A missing
 * child leaves that highlighted property unchanged, so loading onto an analyzer that already has
 * highlights does not clear them.
 */
using System;
using System.Xml.Linq;
using App.Routing;
using Controllers;
using CrossingCollections;
using CrossingLanes;
using Geometry9;
using JunctionLanes;
using LaneCrossings;
using LaneKeys;
using PedestrianCrossings;
using PhasePairs;
using Resources3;
using Signals3;
using TrafficSignals;
using TrafficSignals.Conflicts;

namespace App.Conflicts.Loading
{
    internal abstract class ConflictSettingsLoader
    {
        public static void Load(object analyzer, object element)
        {
            ConflictAnalyzer conflictAnalyzer = (ConflictAnalyzer)analyzer;
            XContainer container = (XContainer)element;

            XElement phaseElement = container.Element(ResourceStrings.GetString(50828));
            if (phaseElement != null)
            {
                // A missing attribute reaches Convert.ToInt32 as null and becomes 0, and that 0 is
                // then looked up like any other number.
                int startingPhase = Convert.ToInt32(phaseElement.Attribute(ResourceStrings.GetString(50554))?.Value);
                int stoppingPhase = Convert.ToInt32(phaseElement.Attribute(ResourceStrings.GetString(50506))?.Value);
                StopCollection phases = (StopCollection)((PhaseController)conflictAnalyzer.Controller).Phases;
                // The arguments go in stopping, starting order, the reverse of the reads above.
                // For example, a starting attribute of 2 and a stopping attribute of 5 give
                // PhasePair(phase 5, phase 2).
                conflictAnalyzer.HighlightedPhaseConflictDefinition = new PhasePair((SignalPhase)phases.GetStop(stoppingPhase), (SignalPhase)phases.GetStop(startingPhase));
            }

            XElement laneElement = container.Element(ResourceStrings.GetString(50900));
            if (laneElement != null)
            {
                int startingLane = Convert.ToInt32(laneElement.Attribute(ResourceStrings.GetString(50970))?.Value);
                int stoppingLane = Convert.ToInt32(laneElement.Attribute(ResourceStrings.GetString(50998))?.Value);
                LaneCollection lanes = (LaneCollection)((SignalController)conflictAnalyzer.JunctionGeometry).Lanes;
                // Lanes are resolved with GetLaneByNumber, which takes the same LaneNum values the
                // writer stores, and the stopping lane is again passed first.
                conflictAnalyzer.HighlightedLaneConflictDefinition = new LaneKey((SignalLane)lanes.GetLaneByNumber(stoppingLane), (SignalLane)lanes.GetLaneByNumber(startingLane));
            }

            XElement laneToPedCrossingElement = container.Element(ResourceStrings.GetString(51026));
            if (laneToPedCrossingElement != null)
            {
                int startingPedCrossing = Convert.ToInt32(laneToPedCrossingElement.Attribute(ResourceStrings.GetString(51122))?.Value);
                int stoppingLane = Convert.ToInt32(laneToPedCrossingElement.Attribute(ResourceStrings.GetString(50998))?.Value);
                SignalController geometry = (SignalController)conflictAnalyzer.JunctionGeometry;
                // The lane comes first, then the crossing, keeping the stopping-side-first order
                // of the other keys.
                conflictAnalyzer.HighlightedLaneToPedCrossingConflictDefinition = new LaneCrossingKey(
                    (SignalLane)((LaneCollection)geometry.Lanes).GetLaneByNumber(stoppingLane),
                    (PedCrossing)((PedCrossingCollection)geometry.PedCrossings).GetAt(startingPedCrossing));
            }

            XElement pedCrossingToLaneElement = container.Element(ResourceStrings.GetString(51164));
            // This block is the last one, so the early return skips nothing; a block added after
            // it would need the if-wrapped form used above.
            if (pedCrossingToLaneElement == null)
            {
                return;
            }
            int startingLaneNum = Convert.ToInt32(pedCrossingToLaneElement.Attribute(ResourceStrings.GetString(50970))?.Value);
            int stoppingPedCrossing = Convert.ToInt32(pedCrossingToLaneElement.Attribute(ResourceStrings.GetString(51260))?.Value);
            SignalController junctionGeometry = (SignalController)conflictAnalyzer.JunctionGeometry;
            conflictAnalyzer.HighlightedPedCrossingToLaneConflictDefinition = new PedCrossingLaneKey(
                (PedCrossing)((PedCrossingCollection)junctionGeometry.PedCrossings).GetAt(stoppingPedCrossing),
                (SignalLane)((LaneCollection)junctionGeometry.Lanes).GetLaneByNumber(startingLaneNum));
        }
    }
}
