/*
 * Restores a saved selection on a conflict analyzer from the element list that LaneXmlWriter
 * builds. Each child element is matched by name to a lane, a pedestrian crossing, a turn between
 * two lanes, or the calibrator. The children of the matching display object are then added to the
 * analyzer's selection, in document order. Elements with any other name are ignored.
 */
using System;
using System.Xml.Linq;

using App.Drawing2;
using SegmentEditing;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace JunctionXmlLoading
{
    internal abstract class JunctionXmlLoader
    {
        public static void LoadJunctions(object dataRoot, object xdoc)
        {
            var analyzer = (ConflictAnalyzer)dataRoot;
            // Only direct children are visited. The existing selection is added to here, never
            // cleared.
            foreach (var lineElement in ((XContainer)xdoc).Elements())
            {
                if (lineElement.Name == qe.ResourceStrings.xhw(55186))
                {
                    // The element text is the lane number. A non-numeric value makes
                    // Convert.ToInt32 throw.
                    var lane = (SignalLane)analyzer.JunctionGeometry.Lanes.GetLaneByNumber(Convert.ToInt32(lineElement.Value));
                    // select
                    analyzer.SelectedItems.AddItem(lane.GetApproach().GetChildren());
                }
                if (lineElement.Name == qe.ResourceStrings.xhw(55214))
                {
                    int crossingNumber = Convert.ToInt32(lineElement.Value);
                    // The stored crossing number is passed straight to GetAt.
                    var crossing = analyzer.JunctionGeometry.PedCrossings.GetAt(crossingNumber);
                    // select
                    analyzer.SelectedItems.AddItem(crossing.GetHitTester().GetChildren());
                }
                if (lineElement.Name == qe.ResourceStrings.xhw(55256))
                {
                    var fromLaneElement = lineElement.Element(qe.ResourceStrings.xhw(55292));
                    // A missing child passes null to Convert.ToInt32, which returns 0, so lane
                    // number 0 is looked up.
                    int fromLaneNumber = Convert.ToInt32(fromLaneElement == null ? null : fromLaneElement.Value);
                    var toLaneElement = lineElement.Element(qe.ResourceStrings.xhw(55326));
                    int toLaneNumber = Convert.ToInt32(toLaneElement == null ? null : toLaneElement.Value);
                    var fromLane = (SignalLane)analyzer.JunctionGeometry.Lanes.GetLaneByNumber(fromLaneNumber);
                    var toLane = (SignalLane)analyzer.JunctionGeometry.Lanes.GetLaneByNumber(toLaneNumber);
                    TurnPath turnPath;
                    // select the turn between both lanes
                    if (analyzer.JunctionGeometry.GetApproaches().TryGetConnection(fromLane, toLane, out turnPath))
                        analyzer.SelectedItems.AddItem(turnPath.GetLaneDisplay().GetChildren());
                }
                if (lineElement.Name == qe.ResourceStrings.xhw(55364))
                {
                    // Only the element's presence matters here. Its value, which the writer sets
                    // to true, is never read.
                    var calibrator = (SegmentEditor)((ImageElement)analyzer.GetDiagram()).GetCalibrator();
                    analyzer.SelectedItems.AddItem(calibrator.GetChildren());
                }
            }
        }
    }
}
