/*
 * Writes the analyzer's current selection as one element per selected item, using the names
 * JunctionXmlLoader reads back. The runtime type of each selected gesture decides what is written:
 * a lane number, a crossing number, a from/to lane pair for a turn, or a flag for the calibrator
 * pointer.
 */
using System.Xml.Linq;

using AdvancedStopLine;
using App.Input.Composite;
using App.Input.Pointer;
using App.Input.Selection;
using App.Input.Turns;
using App.Signals2;
using PedestrianCrossings;
using TrafficSignals;
using TrafficSignals.Conflicts;
using TurnPaths;

namespace LaneXmlWriting
{
    internal abstract class LaneXmlWriter
    {
        public static XElement BuildLaneXml(object dataRoot)
        {
            var xdoc = new XElement(qe.ResourceStrings.xhw(51554));
            foreach (var element in ((ConflictAnalyzer)dataRoot).SelectedItems)
            {
                // Each type is tested separately rather than with else-if. For a matching gesture,
                // the current node must be of the cast type, or the cast throws
                // InvalidCastException.
                var laneGesture = element as SelectionGesture;
                if (laneGesture != null)
                {
                    var lane = (SignalLane)((AdvancedStopLineLayer)laneGesture.CurrentNode()).GetLane();
                    xdoc.Add(new XElement(qe.ResourceStrings.xhw(55186), lane.LaneNum.ToString()));
                }
                var crossingGesture = element as CompositeGesture;
                if (crossingGesture != null)
                {
                    var crossing = (PedCrossing)((SignalPainter)crossingGesture.CurrentNode()).GetOwner();
                    xdoc.Add(new XElement(qe.ResourceStrings.xhw(55214), crossing.PedCrossingNum.ToString()));
                }
                var turnGesture = element as TurnGesture;
                if (turnGesture != null)
                {
                    // The node has no parent yet, so Add attaches this element itself rather than
                    // a copy. The children added to it below therefore still appear in the output.
                    var node = new XElement(qe.ResourceStrings.xhw(55256));
                    xdoc.Add(node);
                    var fromLane = (SignalLane)((TurnPath)turnGesture.CurrentNode().GetTurningMovement()).GetFromLane();
                    // These lane numbers become the from and to children that the loader resolves
                    // with GetLaneByNumber.
                    XElement nodeIDElement = new XElement(qe.ResourceStrings.xhw(55292), fromLane.LaneNum.ToString());
                    var toLane = (SignalLane)((TurnPath)turnGesture.CurrentNode().GetTurningMovement()).GetToLane();
                    XElement lineIDElement = new XElement(qe.ResourceStrings.xhw(55326), toLane.LaneNum.ToString());
                    node.Add(nodeIDElement);
                    node.Add(lineIDElement);
                }
                if (element is PointerGesture)
                    xdoc.Add(new XElement(qe.ResourceStrings.xhw(55364), true));
            }
            return xdoc;
        }
    }
}
