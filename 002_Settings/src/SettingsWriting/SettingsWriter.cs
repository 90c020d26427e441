/*
 * Builds an XML tree from a DebugGraphicsOptions object: a UserCustomOptions root with one child
 * per option, named with nameof the property and holding its bool value. SettingsReader looks up
 * these same names, so renaming a property changes the stored name, and files written before the
 * rename then read that option as false.
 */
using DebugGraphics;
using System.Xml.Linq;

namespace SettingsWriting
{
    public class SettingsWriter
    {
        public XElement ToXml(DebugGraphicsOptions dcOptionsClassInstance)
        {
            // This root name is only written here; the reader never checks it.
            XElement root = new XElement("UserCustomOptions");

            // XElement turns bool content into lowercase true or false text, which
            // Convert.ToBoolean in the reader accepts. For example, ShowItemIDs switched on
            // becomes a ShowItemIDs element whose text is true.
            root.Add(new XElement(nameof(DebugGraphicsOptions.OverrideEnableDebugGraphics), dcOptionsClassInstance.OverrideEnableDebugGraphics));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawBlockConstructionPolys), dcOptionsClassInstance.DrawBlockConstructionPolys));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawAdjacencyLines), dcOptionsClassInstance.DrawAdjacencyLines));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawBlockRouteSections), dcOptionsClassInstance.DrawBlockRouteSections));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawSimulationRoutes), dcOptionsClassInstance.DrawSimulationRoutes));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawLaneFacingArrows), dcOptionsClassInstance.DrawLaneFacingArrows));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawOverlappingTurnConnectorDebugLines), dcOptionsClassInstance.DrawOverlappingTurnConnectorDebugLines));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawOverlapVehicleSegmentsAndDecisionZones)    , dcOptionsClassInstance.DrawOverlapVehicleSegmentsAndDecisionZones));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawVehicleResultEventHistory), dcOptionsClassInstance.DrawVehicleResultEventHistory));
            root.Add(new XElement(nameof(DebugGraphicsOptions.ShowDrawingTimes), dcOptionsClassInstance.ShowDrawingTimes));
            root.Add(new XElement(nameof(DebugGraphicsOptions.ShowItemIDs), dcOptionsClassInstance.ShowItemIDs));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawSimLayers), dcOptionsClassInstance.DrawSimLayers));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DrawMesoLinks), dcOptionsClassInstance.DrawMesoLinks));
            root.Add(new XElement(nameof(DebugGraphicsOptions.BackgroundTileDebugging), dcOptionsClassInstance.BackgroundTileDebugging));
            root.Add(new XElement(nameof(DebugGraphicsOptions.DisableExampleExtraWindowLayout), dcOptionsClassInstance.DisableExampleExtraWindowLayout));

            // Nothing is written to disk here; saving is a separate step, such as
            // SettingsFile.Save2.
            return root;
        }
    }
}
