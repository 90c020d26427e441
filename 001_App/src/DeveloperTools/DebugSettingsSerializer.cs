/*
 * Turns a DebugSettings.DeveloperSettings object into an XML element with one child element per
 * developer debug flag. Each element name comes from the resource string table by numeric key, and
 * each child's content is the flag value read from the settings object. The static constructor
 * runs the resource table setup, and the instance constructor runs the shared initialization
 * guard, so both have run before ToXml can be called on an instance.
 */
using System.Xml.Linq;

namespace DeveloperTools
{
    public class DebugSettingsSerializer
    {
        /// <summary>
        /// Children are appended in the order of the calls below, so this sequence fixes the
        /// element order in the output. Flags are read either through the Read helpers or directly
        /// from the settings object, with the same result. A null argument makes the first helper
        /// read throw NullReferenceException.
        /// </summary>
        public XElement ToXml(DebugSettings.DeveloperSettings a)
        {
            XElement b = new XElement((string)LookupString(146534));
            AddChild(b, new XElement((XName)ToXName(LookupString(145776)), ReadOverrideEnableDebugGraphics(a)));
            AddChild(b, new XElement((string)LookupString(145834), ReadDrawBlockConstructionPolys(a)));
            AddChild(b, new XElement((XName)ToXName(LookupString(145890)), ReadDrawAdjacencyLines(a)));
            AddChild(b, new XElement((XName)ToXName(LookupString(145930)), ReadDrawBlockRouteSections(a)));
            AddChild(b, new XElement((XName)ToXName(Resources3.ResourceStrings.xhw(145978)), a.DrawSimulationRoutes));
            AddChild(b, new XElement((XName)ToXName(LookupString(146022)), ReadDrawLaneFacingArrows(a)));
            AddChild(b, new XElement((XName)ToXName(Resources3.ResourceStrings.xhw(146066)), a.DrawOverlappingTurnConnectorDebugLines));
            AddChild(b, new XElement((XName)ToXName(Resources3.ResourceStrings.xhw(146146)), ReadDrawOverlapVehicleSegmentsAndDecisionZones(a)));
            AddChild(b, new XElement((XName)Resources3.ResourceStrings.xhw(146234), ReadDrawVehicleResultEventHistory(a)));
            AddChild(b, new XElement((XName)ToXName(LookupString(146296)), a.ShowDrawingTimes));
            AddChild(b, new XElement((XName)ToXName(LookupString(146332)), a.ShowItemIDs));
            // Calling Add directly has the same effect as AddChild, which casts to XContainer and
            // calls Add.
            b.Add(new XElement((XName)ToXName(LookupString(146358)), a.DrawSimLayers));
            AddChild(b, new XElement((string)LookupString(146388), ReadDrawMesoLinks(a)));
            AddChild(b, new XElement((XName)ToXName(Resources3.ResourceStrings.xhw(146418)), ReadBackgroundTileDebugging(a)));
            b.Add(new XElement((XName)ToXName(LookupString(146468)), a.DisableExampleExtraWindowLayout));
            return b;
        }

        static object instance;

        static DebugSettingsSerializer()
        {
            Resources3.ResourceStrings.xhr();
        }

        public DebugSettingsSerializer()
        {
            InitializeLogging();
        }

        /// <summary>
        /// Returns the resource string for a numeric key as object, so callers cast it to string or
        /// pass it through ToXName.
        /// </summary>
        internal static object LookupString(int a) =>
            Resources3.ResourceStrings.xhw(a);

        /// <summary>
        /// A non-string argument becomes null through the as cast, and the XElement constructor
        /// then rejects the null name with ArgumentNullException.
        /// </summary>
        internal static object ToXName(object a) =>
            (System.Xml.Linq.XName)(a as string);

        /// <summary>
        /// Each Read helper casts with as, so any argument other than a DeveloperSettings instance
        /// gives a null reference and the property access throws NullReferenceException.
        /// </summary>
        internal static bool ReadOverrideEnableDebugGraphics(object a) =>
            (a as DebugSettings.DeveloperSettings).OverrideEnableDebugGraphics;

        internal static void AddChild(object a, object b) =>
            (a as System.Xml.Linq.XContainer).Add(b);

        internal static bool ReadDrawBlockConstructionPolys(object a) =>
            (a as DebugSettings.DeveloperSettings).DrawBlockConstructionPolys;

        internal static bool ReadDrawAdjacencyLines(object a) =>
            (a as DebugSettings.DeveloperSettings).DrawAdjacencyLines;

        internal static bool ReadDrawBlockRouteSections(object a) =>
            (a as DebugSettings.DeveloperSettings).DrawBlockRouteSections;

        internal static bool ReadDrawLaneFacingArrows(object a) =>
            (a as DebugSettings.DeveloperSettings).DrawLaneFacingArrows;

        internal static bool ReadDrawOverlapVehicleSegmentsAndDecisionZones(object a) =>
            (a as DebugSettings.DeveloperSettings).DrawOverlapVehicleSegmentsAndDecisionZones;

        internal static bool ReadDrawVehicleResultEventHistory(object a) =>
            (a as DebugSettings.DeveloperSettings).DrawVehicleResultEventHistory;

        internal static bool ReadDrawMesoLinks(object a) =>
            (a as DebugSettings.DeveloperSettings).DrawMesoLinks;

        internal static bool ReadBackgroundTileDebugging(object a) =>
            (a as DebugSettings.DeveloperSettings).BackgroundTileDebugging;

        /// <summary>
        /// Returns true when the static instance field is null.
        /// </summary>
        internal static bool HasInstance() =>
            instance is null;

        internal static DebugSettingsSerializer GetInstance() =>
            instance as DebugSettingsSerializer;

        internal static void InitializeLogging() =>
            Bootstrap.InitGuard.EnsureInitialized();
    }
}
