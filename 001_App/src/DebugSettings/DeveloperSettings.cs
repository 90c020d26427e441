/*
 * Holds one process-wide set of fifteen developer toggles, each a plain bool that starts off:
 * fourteen in the Graphics category and one in Misc. The single instance is created when the type
 * is initialized and handed out by GetInstance, so every caller reads and writes the same object.
 * The constructor runs ResetDefaults, which assigns false to each property through its setter. The
 * ComponentModel attributes give an editor such as a property grid its label, group, help text and
 * default for each property. SettingsXmlReader fills the same properties from XML by property
 * name.
 */
using System.Drawing.Design;
using System.ComponentModel;

namespace DebugSettings
{
    /// <summary>
    /// The setters have no validation and raise no notification, so any holder of the instance can
    /// change a flag at any time and readers see the change only when they next read the property.
    /// </summary>
    public class DeveloperSettings
    {
        /// <summary>
        /// This is assigned during type initialization, before any GetInstance call returns. Being
        /// readonly, the reference never changes, though the flags inside it do.
        /// </summary>
        private static readonly DeveloperSettings _Instance = new DeveloperSettings();

        #region Properties

        /// <summary>
        /// None of the graphics setters below read this flag, so the dependency in the description
        /// is not enforced here. A graphics option can be true while this one is false.
        /// ReadOnly(false) only keeps the property editable in a designer and does not affect
        /// direct assignment.
        /// </summary>
        [Description("Must be on to enable below graphics options.")]
        [DefaultValue(false)]
        [Category("Graphics"), DisplayName("Enable Debug Graphics")]
        [ReadOnly(false)]
        public bool OverrideEnableDebugGraphics
        {
            get
            {
                return overrideEnableDebugGraphics;
            }
            set
            {
                overrideEnableDebugGraphics = value;
            }
        }

        /// <summary>
        /// DefaultValue(false) only tells designers what the default is. The actual starting value
        /// comes from the field's default and ResetDefaults, so both have to change together if a
        /// default ever changes.
        /// </summary>
        [DefaultValue(false)]
        [Category("Graphics")]
        [Description("Renders extra detail on blocks.")]
        [DisplayName("Draw Block Construction Polys")]
        [ReadOnly(false)]
        public bool DrawBlockConstructionPolys
        {
            get
            {
                return drawBlockConstructionPolys;
            }
            set
            {
                drawBlockConstructionPolys = value;
            }
        }

        [DefaultValue(false)]
        [DisplayName("Draw Adjacency Lines")]
        [Description("Renders Adjacency Lines.")]
        [Category("Graphics")]
        [ReadOnly(false)]
        public bool DrawAdjacencyLines
        {
            get
            {
                return drawAdjacencyLines;
            }
            set
            {
                drawAdjacencyLines = value;
            }
        }

        /// <summary>
        /// The expression-bodied accessors behave like the block-bodied ones elsewhere: a direct
        /// read and write of the backing field with no side effects.
        /// </summary>
        [DefaultValue(false)]
        [DisplayName("Draw Block Route Sections")]
        [Description("Draw Block Route Sections.")]
        [Category("Graphics")]
        [ReadOnly(false)]
        public bool DrawBlockRouteSections
        {
            get => drawBlockRouteSections;

            set => drawBlockRouteSections = value;
        }

        /// <summary>
        /// The description mentions model building, but the setter only stores the value and
        /// nothing here reacts to a build.
        /// </summary>
        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw Simulation Routes")]
        [Description("When model is built, renders simulation routes.")]
        [ReadOnly(false)]
        public bool DrawSimulationRoutes
        {
            get
            {
                return drawSimulationRoutes;
            }
            set
            {
                drawSimulationRoutes = value;
            }
        }

        /// <summary>
        /// The display name differs from the property name. SettingsXmlReader matches XML elements
        /// by the property name, so renaming the display text does not affect saved files.
        /// </summary>
        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw Lane Facing")]
        [Description("Renders Triangle Showing Lane Facing.")]
        [ReadOnly(false)]
        public bool DrawLaneFacingArrows
        {
            get
            {
                return drawLaneFacingArrows;
            }
            set
            {
                drawLaneFacingArrows = value;
            }
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw Overlapping TurnConnector Debug Lines")]
        [Description("Draw Overlapping TurnConnector Debug Lines.")]
        [ReadOnly(false)]
        public bool DrawOverlappingTurnConnectorDebugLines
        {
            get
            {
                return drawOverlappingTurnConnectorDebugLines;
            }
            set
            {
                drawOverlappingTurnConnectorDebugLines = value;
            }
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw Overlap Vehicle Segments and Decision Zones")]
        [Description("Draw Overlap Vehicle Segments and Decision Zones.")]
        [ReadOnly(false)]
        public bool DrawOverlapVehicleSegmentsAndDecisionZones
        {
            get
            {
                return drawOverlapVehicleSegmentsAndDecisionZones;
            }
            set
            {
                drawOverlapVehicleSegmentsAndDecisionZones = value;
            }
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw Vehicle ResultEvent History")]
        [Description("Draw Vehicle ResultEvent History.")]
        [ReadOnly(false)]
        public bool DrawVehicleResultEventHistory
        {
            get
            {
                return drawVehicleResultEventHistory;
            }
            set
            {
                drawVehicleResultEventHistory = value;
            }
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Show Drawing Times")]
        [Description("Show Drawing Times.")]
        [ReadOnly(false)]
        public bool ShowDrawingTimes
        {
            get
            {
                return showDrawingTimes;
            }
            set
            {
                showDrawingTimes = value;
            }
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Show Item IDs")]
        [Description("Show Item IDs.")]
        [ReadOnly(false)]
        public bool ShowItemIDs
        {
            get
            {
                return showItemIDs;
            }
            set
            {
                showItemIDs = value;
            }
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw SimLayers")]
        [Description("Draw SimLayers.")]
        [ReadOnly(false)]
        public bool DrawSimLayers
        {
            get
            {
                return drawSimLayers;
            }
            set
            {
                drawSimLayers = value;
            }
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Draw MesoLinks")]
        [Description("Draw MesoLinks.")]
        [ReadOnly(false)]
        public bool DrawMesoLinks
        {
            get => drawMesoLinks;

            set => drawMesoLinks = value;
        }

        [DefaultValue(false)]
        [Category("Graphics")]
        [DisplayName("Enable Background Tile Debugging")]
        [Description("Enable Background Tile Debugging.")]
        [ReadOnly(false)]
        public bool BackgroundTileDebugging
        {
            get => backgroundTileDebugging;

            set => backgroundTileDebugging = value;
        }

        /// <summary>
        /// This is the only Misc property. Its display text speaks of testing layouts while the
        /// property and XML element use the DisableExampleExtraWindowLayout name. Renaming the
        /// property needs a matching change to the element name string in SettingsXmlReader.
        /// </summary>
        [DefaultValue(false)]
        [Category("Misc")]
        [DisplayName("Disable Testing Window Layouts")]
        [Description("Loads only the Network Editor instead of the custom window sets.")]
        [ReadOnly(false)]
        public bool DisableExampleExtraWindowLayout
        {
            get
            {
                return disableExampleExtraWindowLayout;
            }
            set
            {
                disableExampleExtraWindowLayout = value;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The CLR already sets these to false before the constructor runs. ResetDefaults then
        /// assigns false again through the properties.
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

        #endregion

        /// <summary>
        /// The constructor is protected, so only this class and its subclasses can create
        /// instances. Outside code obtains the shared instance through GetInstance.
        /// </summary>
        protected DeveloperSettings()
        {
            ResetDefaults();
        }

        /// <summary>
        /// Turns every developer option off.
        /// </summary>
        public void ResetDefaults()
        {
            // Assigning through the properties rather than the fields means any logic added to a
            // setter also runs on reset and during construction. Calling this at runtime clears
            // the flags for every holder of the shared instance.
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
            DisableExampleExtraWindowLayout = false;
        }

        /// <summary>
        /// provides the singleton instance of DeveloperSettings
        /// </summary>
        public static DeveloperSettings GetInstance()
        {
            // Returns the same reference on each call, so a change made through one caller is seen
            // by all.
            return _Instance;
        }
    }
}
