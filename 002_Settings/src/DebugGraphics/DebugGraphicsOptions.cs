/*
 * Holds one process-wide set of on/off debug drawing switches, plus one window-layout switch, and
 * describes each one for a property-grid editor through System.ComponentModel attributes.
 * GetInstance hands out the single shared object created when the type is first initialized. Its
 * constructor runs ResetAllOptions, so every switch starts false. Each property is a plain stored
 * bool with no side effects. SettingsWriter and SettingsReader copy these same fifteen properties
 * to and from XML by property name, so adding a switch means changing the field, the property,
 * ResetAllOptions, the writer and the reader together.
 */
using System.ComponentModel;

namespace DebugGraphics
{
    public class DebugGraphicsOptions
    {
        /// <summary>
        /// Typed as object, so GetInstance casts it back. The cast cannot fail because the field is
        /// readonly and only ever holds this one instance. It is created during type
        /// initialization, which the runtime runs once, so every caller shares the same object and
        /// sees each other's changes.
        /// </summary>
        private static readonly object instance = new DebugGraphicsOptions();

        /// <summary>
        /// Backing fields are already false before the constructor runs; ResetAllOptions then sets
        /// them to false again explicitly.
        /// </summary>
        private bool overrideEnableDebugGraphics;

        private bool drawBlockConstructionPolys;

        private bool drawAdjacencyLines;

        private bool drawBlockRouteSections;

        private bool drawSimulationRoutes;

        private bool drawLaneFacingArrows;

        private bool drawOverlappingTurnConnectorDebugLines;

        private bool drawOverlapVehicleSegmentsAndDecisionZones;

        private bool drawVehicleResultEventHistory;

        private bool showDrawingTimes;

        private bool showItemIDs;

        private bool drawSimLayers;

        private bool drawMesoLinks;

        private bool backgroundTileDebugging;

        private bool disableExampleExtraWindowLayout;

        /// <summary>
        /// Returns the same shared object on every call and never a fresh copy, so resetting or
        /// editing it affects everyone holding it.
        /// </summary>
        public static DebugGraphicsOptions GetInstance() => (DebugGraphicsOptions)instance;

        /// <summary>
        /// Protected rather than private, so a subclass can be constructed, but such an object is
        /// separate from the one GetInstance returns.
        /// </summary>
        protected DebugGraphicsOptions()
        {
            // Goes through the property setters, so every option starts at false, matching each
            // DefaultValue(false) attribute.
            ResetAllOptions();
        }

        /// <summary>
        /// DefaultValue must match the value ResetAllOptions assigns, because a property grid
        /// compares against it to decide whether a value shows as changed and what a reset
        /// restores. ReadOnly(false) keeps the row editable, and Category groups the rows.
        /// </summary>
        [DefaultValue(false)]
        [DisplayName("Enable Debug Graphics")]
        [Description("Must be on to enable below graphics options.")]
        [ReadOnly(false)]
        [Category("Graphics")]
        public bool OverrideEnableDebugGraphics
        {
            // The setter only stores the value. It does not read or check the other switches, so
            // nothing in this class ties the other options to this one.
            set
            {
                overrideEnableDebugGraphics = value;
            }

            get => overrideEnableDebugGraphics;
        }


        [DefaultValue(false)]
        [DisplayName("Draw Block Construction Polys")]
        [Category("Graphics")]
        [Description("Renders extra detail on blocks.")]
        [ReadOnly(false)]
        public bool DrawBlockConstructionPolys
        {
            set
            {
                drawBlockConstructionPolys = value;
            }

            get => drawBlockConstructionPolys;
        }

        [ReadOnly(false)]
        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw Adjacency Lines")]
        [Description("Renders Adjacency Lines.")]
        public bool DrawAdjacencyLines
        {
            set
            {
                drawAdjacencyLines = value;
            }

            get => drawAdjacencyLines;
        }

        [ReadOnly(false)]
        [DisplayName("Draw Block Route Sections")]
        [Category("Graphics")]
        [Description("Draw Block Route Sections.")]
        [DefaultValue(false)]
        public bool DrawBlockRouteSections
        {
            set
            {
                drawBlockRouteSections = value;
            }

            get => drawBlockRouteSections;
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [ReadOnly(false)]
        [DisplayName("Draw Simulation Routes")]
        [Description("When model is built, renders simulation routes.")]
        public bool DrawSimulationRoutes
        {
            set
            {
                drawSimulationRoutes = value;
            }

            get => drawSimulationRoutes;
        }

        [Description("Renders Triangle Showing Lane Facing.")]
        [DefaultValue(false)]
        [ReadOnly(false)]
        [Category("Graphics")]
        [DisplayName("Draw Lane Facing")]
        public bool DrawLaneFacingArrows
        {
            set
            {
                drawLaneFacingArrows = value;
            }

            get => drawLaneFacingArrows;
        }

        [ReadOnly(false)]
        [Category("Graphics")]
        [DisplayName("Draw Overlapping TurnConnector Debug Lines")]
        [Description("Draw Overlapping TurnConnector Debug Lines.")]
        [DefaultValue(false)]
        public bool DrawOverlappingTurnConnectorDebugLines
        {
            set
            {
                drawOverlappingTurnConnectorDebugLines = value;
            }

            get => drawOverlappingTurnConnectorDebugLines;
        }

        [DefaultValue(false)]
        [Description("Draw Overlap Vehicle Segments and Decision Zones.")]
        [Category("Graphics")]
        [DisplayName("Draw Overlap Vehicle Segments and Decision Zones")]
        [ReadOnly(false)]
        public bool DrawOverlapVehicleSegmentsAndDecisionZones
        {
            set
            {
                drawOverlapVehicleSegmentsAndDecisionZones = value;
            }

            get => drawOverlapVehicleSegmentsAndDecisionZones;
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [ReadOnly(false)]
        [DisplayName("Draw Vehicle ResultEvent History")]
        [Description("Draw Vehicle ResultEvent History.")]
        public bool DrawVehicleResultEventHistory
        {
            set
            {
                drawVehicleResultEventHistory = value;
            }

            get => drawVehicleResultEventHistory;
        }

        [ReadOnly(false)]
        [Category("Graphics")]
        [DisplayName("Show Drawing Times")]
        [DefaultValue(false)]
        [Description("Show Drawing Times.")]
        public bool ShowDrawingTimes
        {
            set
            {
                showDrawingTimes = value;
            }

            get => showDrawingTimes;
        }

        [ReadOnly(false)]
        [DefaultValue(false)]
        [Description("Show Item IDs.")]
        [Category("Graphics")]
        [DisplayName("Show Item IDs")]
        public bool ShowItemIDs
        {
            set
            {
                showItemIDs = value;
            }

            get => showItemIDs;
        }

        [ReadOnly(false)]
        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw SimLayers")]
        [Description("Draw SimLayers.")]
        public bool DrawSimLayers
        {
            set
            {
                drawSimLayers = value;
            }

            get => drawSimLayers;
        }

        [DisplayName("Draw MesoLinks")]
        [Category("Graphics")]
        [Description("Draw MesoLinks.")]
        [DefaultValue(false)]
        [ReadOnly(false)]
        public bool DrawMesoLinks
        {
            set
            {
                drawMesoLinks = value;
            }

            get => drawMesoLinks;
        }

        [DefaultValue(false)]
        [DisplayName("Enable Background Tile Debugging")]
        [Description("Enable Background Tile Debugging.")]
        [ReadOnly(false)]
        [Category("Graphics")]
        public bool BackgroundTileDebugging
        {
            set
            {
                backgroundTileDebugging = value;
            }

            get => backgroundTileDebugging;
        }

        /// <summary>
        /// The only option in the Misc category; the other fourteen sit under Graphics.
        /// </summary>
        [DefaultValue(false)]
        [DisplayName("Disable Testing Window Layouts")]
        [Description("Loads only the Network Editor instead of the custom window sets.")]
        [Category("Misc")]
        [ReadOnly(false)]
        public bool DisableExampleExtraWindowLayout
        {
            set
            {
                disableExampleExtraWindowLayout = value;
            }

            get => disableExampleExtraWindowLayout;
        }

        /// <summary>
        /// Sets all fifteen options to false through their setters. The constructor calls it, and
        /// callers can use it to clear the shared instance. It saves nothing, so a stored settings
        /// file keeps its old values until it is written again.
        /// </summary>
        public void ResetAllOptions()
        {
            DisableExampleExtraWindowLayout = false;
            OverrideEnableDebugGraphics = false;
            DrawBlockConstructionPolys = false;
            DrawAdjacencyLines = false;
            DrawBlockRouteSections = false;
            DrawSimulationRoutes = false;
            DrawLaneFacingArrows = false;
            DrawOverlappingTurnConnectorDebugLines = false;
            DrawOverlapVehicleSegmentsAndDecisionZones = false;
            DrawVehicleResultEventHistory = false;
            ShowDrawingTimes = false;
            ShowItemIDs = false;
            DrawSimLayers = false;
            DrawMesoLinks = false;
            BackgroundTileDebugging = false;
        }
    }
}
