/*
 * Copies saved values from an XML element onto an existing DebugGraphicsOptions object, setting
 * each of its fifteen properties from the child element named after that property. The root
 * element's own name is not checked. Element order does not matter, because each lookup is by
 * name.
 */
using System;
using DebugGraphics;
using System.Xml.Linq;

namespace SettingsReading
{
    public class SettingsReader
    {
        /// <summary>
        /// Changes the options object in place and returns nothing. xmlRoot must not be null, so a
        /// null from SettingsFile.Load has to be handled before this call.
        /// </summary>
        public void ReadOptions(XElement xmlRoot, DebugGraphicsOptions returnReferenceToOptionsClass)
        {
            // A missing child makes ?.Value null, and Convert.ToBoolean(null) returns false, so an
            // absent entry sets that option to false rather than leaving it unchanged. Text such
            // as true or False parses case-insensitively. Other text, such as 1, throws
            // FormatException, and the options assigned earlier in this method keep their new
            // values. With duplicate children, Element takes the first one.
            returnReferenceToOptionsClass.OverrideEnableDebugGraphics = Convert.ToBoolean(xmlRoot.Element((nameof(returnReferenceToOptionsClass.OverrideEnableDebugGraphics)))?.Value);
            returnReferenceToOptionsClass.DrawBlockConstructionPolys = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.DrawBlockConstructionPolys))?.Value);
            returnReferenceToOptionsClass.DrawAdjacencyLines = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.DrawAdjacencyLines))?.Value);
            returnReferenceToOptionsClass.DrawBlockRouteSections = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.DrawBlockRouteSections))?.Value);
            returnReferenceToOptionsClass.DrawSimulationRoutes = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.DrawSimulationRoutes))?.Value);
            returnReferenceToOptionsClass.DrawLaneFacingArrows = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.DrawLaneFacingArrows))?.Value);
            returnReferenceToOptionsClass.DrawOverlappingTurnConnectorDebugLines = Convert.ToBoolean(xmlRoot.Element((nameof(returnReferenceToOptionsClass.DrawOverlappingTurnConnectorDebugLines)))?.Value);
            returnReferenceToOptionsClass.DrawOverlapVehicleSegmentsAndDecisionZones    = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.DrawOverlapVehicleSegmentsAndDecisionZones))?.Value);
            returnReferenceToOptionsClass.DrawVehicleResultEventHistory = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.DrawVehicleResultEventHistory))?.Value);
            returnReferenceToOptionsClass.ShowDrawingTimes = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.ShowDrawingTimes))?.Value);
            returnReferenceToOptionsClass.ShowItemIDs = Convert.ToBoolean(xmlRoot.Element(nameof(returnReferenceToOptionsClass.ShowItemIDs))?.Value);
            returnReferenceToOptionsClass.DrawSimLayers = Convert.ToBoolean(xmlRoot.Element((nameof(returnReferenceToOptionsClass.DrawSimLayers)))?.Value);
            returnReferenceToOptionsClass.DrawMesoLinks = Convert.ToBoolean(xmlRoot.Element((nameof(returnReferenceToOptionsClass.DrawMesoLinks)))?.Value);
            returnReferenceToOptionsClass.BackgroundTileDebugging = Convert.ToBoolean(xmlRoot.Element((nameof(returnReferenceToOptionsClass.BackgroundTileDebugging)))?.Value);
            returnReferenceToOptionsClass.DisableExampleExtraWindowLayout = Convert.ToBoolean(xmlRoot.Element((nameof(returnReferenceToOptionsClass.DisableExampleExtraWindowLayout)))?.Value);
        }
    }
}
