/*
 * Copies developer settings from an XML element onto a DeveloperSettings object, reading one child
 * element per property and matching it by the property's own name. Every flag is overwritten, so
 * afterwards the object reflects only the XML, not its earlier state.
 */
using System;
using System.Xml.Linq;
using DebugSettings;

namespace SettingsImport
{
    public class SettingsXmlReader
    {
        /// <summary>
        /// A null root throws at the first lookup. Element matches the local name exactly, case
        /// included, and only in no namespace, so elements under a default namespace count as
        /// missing.
        /// </summary>
        public void ReadAndConvertXML(XElement rootDeveloperSettingsXMLElement, DeveloperSettings developerSettings)
        {
            // A missing element yields null, and Convert.ToBoolean(null) returns false, so an
            // absent setting turns off. A present value is parsed like bool.Parse: "true" or "
            // False " work, but "1" or "yes" throw FormatException, and by then the properties
            // assigned before it have already changed.
            developerSettings.OverrideEnableDebugGraphics = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("OverrideEnableDebugGraphics")?.Value);
            developerSettings.DrawBlockConstructionPolys = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawBlockConstructionPolys")?.Value);
            developerSettings.DrawAdjacencyLines = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawAdjacencyLines")?.Value);
            developerSettings.DrawBlockRouteSections = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawBlockRouteSections")?.Value);
            developerSettings.DrawSimulationRoutes = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawSimulationRoutes")?.Value);
            developerSettings.DrawLaneFacingArrows = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawLaneFacingArrows")?.Value);
            developerSettings.DrawOverlappingTurnConnectorDebugLines = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawOverlappingTurnConnectorDebugLines")?.Value);
            developerSettings.DrawOverlapVehicleSegmentsAndDecisionZones = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawOverlapVehicleSegmentsAndDecisionZones")?.Value);
            developerSettings.DrawVehicleResultEventHistory = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawVehicleResultEventHistory")?.Value);
            developerSettings.ShowDrawingTimes = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("ShowDrawingTimes")?.Value);
            developerSettings.ShowItemIDs = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("ShowItemIDs")?.Value);
            developerSettings.DrawSimLayers = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawSimLayers")?.Value);
            developerSettings.DrawMesoLinks = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DrawMesoLinks")?.Value);
            developerSettings.BackgroundTileDebugging = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("BackgroundTileDebugging")?.Value);
            developerSettings.DisableExampleExtraWindowLayout = Convert.ToBoolean(rootDeveloperSettingsXMLElement.Element("DisableExampleExtraWindowLayout")?.Value);
        }
    }
}
