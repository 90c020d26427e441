/*
 * Holds the colours, line width and grid options used when junctions are drawn, exposed as
 * attributed properties so a property grid can group them by category and show display names and
 * descriptions. Each value lives in a private field. The parameterless constructor fills the
 * fields through ResetDefaults, and the copy constructor fills them through CopyFrom. Private
 * ShouldSerialize methods compare a field with the default ResetDefaults assigns, so only changed
 * values count as worth saving. Grid size and line width validate their input in their setters,
 * while the other properties store any value.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Junction.Drawing
{
  public class JunctionDrawSettings
  {
    /// <summary>
    /// Default colours shared by ResetDefaults and the ShouldSerialize checks, so changing one here
    /// moves both the reset value and the "unchanged" test together.
    /// </summary>
    private static readonly Color DefaultLaneAndTurnBackgroundColour = Color.Gray;
    private static readonly Color DefaultLosingRightOfWayHighlightColour = Color.Orange;
    private static readonly Color DefaultGainingRightOfWayHighlightColour = Color.Green;
    private static readonly Color DefaultConflictMarkerColour = Color.DodgerBlue;
    private static readonly Color DefaultSelectionColour = Color.Red;
    private static readonly Color DefaultLaneHandleAndTurnControlPointColour = Color.BlueViolet;
    private static readonly Color DefaultCalibratorColour = Color.Orange;
    private static readonly Color DefaultAdvancedCycleStopLineInUseColour = Color.PaleVioletRed;
    private static readonly Color DefaultAdvancedCycleStopLineNotInUseColour = Color.Silver;
    private static readonly Color DefaultJunctionGeometryViewGridColour = Color.LightGray;
    /// <summary>
    /// Backing fields for the public properties; CopyFrom and ResetDefaults each assign every one
    /// of them.
    /// </summary>
    private Color laneAndTurnBackgroundColour;
    private Color losingRightOfWayHighlightColour;
    private Color gainingRightOfWayHighlightColour;
    private Color conflictMarkerColour;
    private Color selectionColour;
    private Color laneHandleAndTurnControlPointColour;
    private Color calibratorColour;
    private Color advancedCycleStopLineInUseColour;
    private Color advancedCycleStopLineNotInUseColour;
    private double graphicalLineWidth;
    private double junctionGeometryViewGridSize;
    private bool showJunctionGeometryViewGrid;
    private Color junctionGeometryViewGridColour;
    private bool showBackgroundLayoutImageCalibrationLine;

    /// <summary>
    /// A new instance starts at the defaults, so every ShouldSerialize method reports false until a
    /// property is changed.
    /// </summary>
    public JunctionDrawSettings()
    {
      this.ResetDefaults();
    }

    /// <summary>
    /// Copies every field from another instance via CopyFrom, without first resetting to defaults,
    /// since CopyFrom overwrites all fields.
    /// </summary>
    public JunctionDrawSettings(JunctionDrawSettings other)
    {
      this.CopyFrom(other);
    }

    [Description("Sets the Background colour for Lanes and Turns")]
    [Category("Colours")]
    [DisplayName("Background Colour for Lanes and Turns")]
    [ReadOnly(false)]
    public Color LaneAndTurnBackgroundColour
    {
      get => this.laneAndTurnBackgroundColour;
      set => this.laneAndTurnBackgroundColour = value;
    }

    /// <summary>
    /// Color is a struct compared with System.Drawing equality, which also compares name and
    /// known-colour state. A colour built from the same ARGB values as Gray therefore still counts
    /// as different from the default.
    /// </summary>
    private bool ShouldSerializeLaneAndTurnBackgroundColour() => this.laneAndTurnBackgroundColour != JunctionDrawSettings.DefaultLaneAndTurnBackgroundColour;

    [Description("Sets the highlight colour for losing the right of way")]
    [DisplayName("Losing Right Of Way Highlight Colour")]
    [Category("Colours")]
    [ReadOnly(false)]
    public Color LosingRightOfWayHighlightColour
    {
      get => this.losingRightOfWayHighlightColour;
      set => this.losingRightOfWayHighlightColour = value;
    }

    /// <summary>
    /// Losing right of way and the calibrator both default to Orange, so each property can only be
    /// told apart from its default by its own field.
    /// </summary>
    private bool ShouldSerializeLosingRightOfWayHighlightColour() => this.losingRightOfWayHighlightColour != JunctionDrawSettings.DefaultLosingRightOfWayHighlightColour;

    [Description("Sets the highlight colour for gaining the right of way")]
    [ReadOnly(false)]
    [DisplayName("Gaining Right Of Way Highlight Colour")]
    [Category("Colours")]
    public Color GainingRightOfWayHighlightColour
    {
      get => this.gainingRightOfWayHighlightColour;
      set => this.gainingRightOfWayHighlightColour = value;
    }

    private bool ShouldSerializeGainingRightOfWayHighlightColour() => this.gainingRightOfWayHighlightColour != JunctionDrawSettings.DefaultGainingRightOfWayHighlightColour;

    [Description("Sets the conflict marker colour")]
    [Category("Colours")]
    [DisplayName("Conflict Marker Colour")]
    [ReadOnly(false)]
    public Color ConflictMarkerColour
    {
      get => this.conflictMarkerColour;
      set => this.conflictMarkerColour = value;
    }

    private bool ShouldSerializeConflictMarkerColour() => this.conflictMarkerColour != JunctionDrawSettings.DefaultConflictMarkerColour;

    [Description("Sets the selection colour")]
    [Category("Colours")]
    [ReadOnly(false)]
    [DisplayName("Selection Colour")]
    public Color SelectionColour
    {
      get => this.selectionColour;
      set => this.selectionColour = value;
    }

    private bool ShouldSerializeSelectionColour() => this.selectionColour != JunctionDrawSettings.DefaultSelectionColour;

    [ReadOnly(false)]
    [Description("Sets the colour of both the lane handles and the Turn Control Points")]
    [DisplayName("Lane Handle and Turn Control Point Colour")]
    [Category("Colours")]
    public Color LaneHandleAndTurnControlPointColour
    {
      get => this.laneHandleAndTurnControlPointColour;
      set => this.laneHandleAndTurnControlPointColour = value;
    }

    private bool ShouldSerializeLaneAndTurnPathHandleColour() => this.laneHandleAndTurnControlPointColour != JunctionDrawSettings.DefaultLaneHandleAndTurnControlPointColour;

    [Description("Sets the calibrator colour")]
    [ReadOnly(false)]
    [DisplayName("Calibrator Colour")]
    [Category("Colours")]
    public Color CalibratorColour
    {
      get => this.calibratorColour;
      set => this.calibratorColour = value;
    }

    private bool ShouldSerializeCalibratorColour() => this.calibratorColour != JunctionDrawSettings.DefaultCalibratorColour;

    [Category("Colours")]
    [Description("Sets the Advanced Cycle Stop Line colour")]
    [DisplayName("Advanced Cycle Stop Line Colour")]
    [ReadOnly(false)]
    public Color AdvancedCycleStopLineInUseColour
    {
      get => this.advancedCycleStopLineInUseColour;
      set => this.advancedCycleStopLineInUseColour = value;
    }

    private bool ShouldSerializeAdvancedCycleStopLineInUseColour() => this.advancedCycleStopLineInUseColour != JunctionDrawSettings.DefaultAdvancedCycleStopLineInUseColour;

    [Description("Sets the Advanced Cycle Stop Line colour when ASLs are being ignored.")]
    [Category("Colours")]
    [DisplayName("Advanced Cycle Stop Line Ignored Colour")]
    [ReadOnly(false)]
    public Color AdvancedCycleStopLineNotInUseColour
    {
      get => this.advancedCycleStopLineNotInUseColour;
      set => this.advancedCycleStopLineNotInUseColour = value;
    }

    private bool ShouldSerializeAdvancedCycleStopLineNotInUseColour() => this.advancedCycleStopLineNotInUseColour != JunctionDrawSettings.DefaultAdvancedCycleStopLineNotInUseColour;

    [Category("Junction Geometry Grid")]
    [DisplayName("Set the grid size in the Junction Geometry View")]
    [Description("Junction Geometry View Grid Size")]
    [ReadOnly(false)]
    public double JunctionGeometryViewGridSize
    {
      get => this.junctionGeometryViewGridSize;
      set
      {
        // Out-of-range values leave the previous grid size in place and only show a message box,
        // so callers get no exception and no return value telling them the assignment was ignored.
        if (Utilities.Utility.IsInRange<double>(value, 1d, 1000d))
        {
          this.junctionGeometryViewGridSize = value;
        }
        else
        {
          MessageBox.Show("JGV Grid Size must be an integer value between 1m and 1000m", "Error", MessageBoxButtons.OK);
        }
      }
    }

    /// <summary>
    /// Compares against the literal 10.0 that ResetDefaults also assigns; changing the default grid
    /// size means changing both places.
    /// </summary>
    private bool ShouldSerializeJunctionGeometryViewGridSize() => this.junctionGeometryViewGridSize != 10.0;

    [Category("Junction Geometry Grid")]
    [ReadOnly(false)]
    [Description("Show Junction Geometry View Grid")]
    [DisplayName("Show the grid in the Junction Geometry View")]
    public bool ShowJunctionGeometryViewGrid
    {
      get => this.showJunctionGeometryViewGrid;
      set => this.showJunctionGeometryViewGrid = value;
    }

    /// <summary>
    /// The default is true, so the value is worth saving only when the grid has been turned off.
    /// </summary>
    private bool ShouldSerializeShowJunctionGeometryViewGrid() => !this.showJunctionGeometryViewGrid;

    [Description("The Colour of the grid in the Junction Geometry View")]
    [Category("Junction Geometry Grid")]
    [DisplayName("Junction Geometry View Grid Color")]
    [ReadOnly(false)]
    public Color JunctionGeometryViewGridColour
    {
      get => this.junctionGeometryViewGridColour;
      set => this.junctionGeometryViewGridColour = value;
    }

    private bool ShouldSerializeJunctionGeometryViewGridColour() => this.junctionGeometryViewGridColour != JunctionDrawSettings.DefaultJunctionGeometryViewGridColour;

    [Description("Sets the width that Geometry Lines are drawn")]
    [Category("Graphical Line Settings")]
    [ReadOnly(false)]
    [DisplayName("Graphical Line Thickness")]
    public double GraphicalLineWidth
    {
      get => this.graphicalLineWidth;
      // Out-of-range widths are clamped rather than rejected. For example, 0.5 is stored as 1.0,
      // 12 as 10.0, and 4.5 stays 4.5.
      set
      {
        if (value < 1.0)
        {
          this.graphicalLineWidth = 1.0;
        }
        else
        {
          if (value > 10.0)
            this.graphicalLineWidth = 10.0;
          else
            this.graphicalLineWidth = value;
        }
      }
    }

    /// <summary>
    /// Compares against the literal 3.0 that ResetDefaults assigns, so the two must stay in step.
    /// </summary>
    private bool ShouldSerializeGraphicalLineWidth() => this.graphicalLineWidth != 3.0;

    /// <summary>
    /// Hidden from the property grid by Browsable(false), but still copied by CopyFrom and reset to
    /// true by ResetDefaults.
    /// </summary>
    [Browsable(false)]
    public bool ShowBackgroundLayoutImageCalibrationLine
    {
      get => this.showBackgroundLayoutImageCalibrationLine;
      set => this.showBackgroundLayoutImageCalibrationLine = value;
    }

    /// <summary>
    /// Assigns the fields directly, so the setters' range checks and clamping do not run on copied
    /// values. Whatever the source holds, including a grid size set outside the setter's range, is
    /// taken as-is. A null argument throws NullReferenceException at the first assignment, before
    /// any field has changed.
    /// </summary>
    public void CopyFrom(JunctionDrawSettings other)
    {
      this.laneAndTurnBackgroundColour = other.laneAndTurnBackgroundColour;
      this.losingRightOfWayHighlightColour = other.losingRightOfWayHighlightColour;
      this.gainingRightOfWayHighlightColour = other.gainingRightOfWayHighlightColour;
      this.conflictMarkerColour = other.conflictMarkerColour;
      this.selectionColour = other.selectionColour;
      this.laneHandleAndTurnControlPointColour = other.laneHandleAndTurnControlPointColour;
      this.calibratorColour = other.calibratorColour;
      this.advancedCycleStopLineInUseColour = other.advancedCycleStopLineInUseColour;
      this.advancedCycleStopLineNotInUseColour = other.advancedCycleStopLineNotInUseColour;
      this.graphicalLineWidth = other.graphicalLineWidth;
      this.junctionGeometryViewGridSize = other.junctionGeometryViewGridSize;
      this.showJunctionGeometryViewGrid = other.showJunctionGeometryViewGrid;
      this.junctionGeometryViewGridColour = other.junctionGeometryViewGridColour;
      // Reads the other instance through its property rather than its field, which returns the
      // same stored value.
      this.showBackgroundLayoutImageCalibrationLine = other.ShowBackgroundLayoutImageCalibrationLine;
    }

    /// <summary>
    /// Restores every field to its default, including the calibration-line flag that the property
    /// grid does not show, and bypasses the setters. The numeric defaults here, 3 for line width
    /// and 10 for grid size, must match the literals in ShouldSerializeGraphicalLineWidth and
    /// ShouldSerializeJunctionGeometryViewGridSize.
    /// </summary>
    public void ResetDefaults()
    {
      this.laneAndTurnBackgroundColour = JunctionDrawSettings.DefaultLaneAndTurnBackgroundColour;
      this.losingRightOfWayHighlightColour = JunctionDrawSettings.DefaultLosingRightOfWayHighlightColour;
      this.gainingRightOfWayHighlightColour = JunctionDrawSettings.DefaultGainingRightOfWayHighlightColour;
      this.conflictMarkerColour = JunctionDrawSettings.DefaultConflictMarkerColour;
      this.selectionColour = JunctionDrawSettings.DefaultSelectionColour;
      this.laneHandleAndTurnControlPointColour = JunctionDrawSettings.DefaultLaneHandleAndTurnControlPointColour;
      this.calibratorColour = JunctionDrawSettings.DefaultCalibratorColour;
      this.advancedCycleStopLineInUseColour = JunctionDrawSettings.DefaultAdvancedCycleStopLineInUseColour;
      this.advancedCycleStopLineNotInUseColour = JunctionDrawSettings.DefaultAdvancedCycleStopLineNotInUseColour;
      this.graphicalLineWidth = 3d;
      this.junctionGeometryViewGridSize = 10d;
      this.showJunctionGeometryViewGrid = true;
      this.junctionGeometryViewGridColour = JunctionDrawSettings.DefaultJunctionGeometryViewGridColour;
      this.showBackgroundLayoutImageCalibrationLine = true;
    }
  }
}
