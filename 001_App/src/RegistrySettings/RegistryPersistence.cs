/*
 * Copies four groups of user settings between settings objects and values under HKEY_CURRENT_USER:
 * defaults for new junction files, program settings, drawing settings and print layout settings.
 * It also checks a single string flag. Each group has a Load method and a Save method that pass
 * the same numbers to ResourceStrings.xhw for value names. Load opens an existing subkey and
 * overwrites only the properties whose values are present; Save creates or opens the subkey and
 * writes every value that Load reads. Decimals are stored as invariant-culture text, colours as
 * ARGB integers, the paper kind as its number, and other enums and Booleans as their names. The
 * Save methods and the first Load method catch any exception, including a failed cast of the
 * object parameters, and log it as a warning; the other readers let exceptions reach the caller.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using App.Layouts;
using App.Logging.Core;
using App.Printing;
using Configuration;
using Junction.Drawing;
using JunctionDefaults;
using PedestrianCrossings;
using kv;
using qe;
using quickGreen;
using SettingsAndDefaults = quickGreen.SettingsAndDefaults;
using JunctionModelGeometry = quickGreen.JunctionModelGeometry;

namespace RegistrySettings
{
  /// <summary>
  /// Holds only static members and is abstract, so it is used through the type name and cannot be
  /// created with new.
  /// </summary>
  public abstract class RegistryPersistence
  {
    /// <summary>
    /// Runs once, before the first call to any static method below, so ResourceStrings.xhr() has
    /// been called before any ResourceStrings.xhw lookup made here.
    /// </summary>
    static RegistryPersistence()
    {
      ResourceStrings.xhr();
    }

    /// <summary>
    /// Fills the NewFileDefaults passed in, assigning a property only when its value exists, so a
    /// missing value keeps what the object already held and a missing subkey changes nothing. An
    /// exception, such as an unrecognised enum name or unparsable number, stops reading at that
    /// value; properties already assigned stay assigned, and the error is logged rather than
    /// rethrown.
    /// </summary>
    public static void LoadDefaultSettingsAndDefaultJunctionInformationForNewFilesFromRegistry(object defaultJunctionSettingsAndJunctionInformationForNewFiles, object strDefaultSettingsJunctionInformationRegistryKey)
    {
      // Load in default junction settings and junction information for new files
      try
      {
        // OpenSubKey opens read-only and returns null when the subkey does not exist, for example
        // before the first save.
        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((string)strDefaultSettingsJunctionInformationRegistryKey);
        object objRegKeyValue = default;
        if (key != null)
        {
          NewFileDefaults newFileDefaults = (NewFileDefaults)defaultJunctionSettingsAndJunctionInformationForNewFiles;
          // Designer, company name and company address
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(40390), "");
          // Because GetValue is given an empty-string default for the three text values, a missing
          // one sets its property to an empty string, whereas the settings read later are only
          // assigned when present.
          newFileDefaults.DefaultDesignerNameForNewFiles = objRegKeyValue.ToString();
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(40494), "");
          newFileDefaults.DefaultCompanyNameForNewFiles = objRegKeyValue.ToString();
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(40602), "");
          newFileDefaults.DefaultCompanyAddressForNewFiles = objRegKeyValue.ToString();

          // Enum.Parse matches the name written by the Save method's ToString, case-sensitively,
          // and also accepts a numeric string; an unknown name throws ArgumentException, which
          // lands in the catch below and skips every later value.
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(39606));
          if (objRegKeyValue != null)
          {
            SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy defaultAdvCyclePolicy =
                (SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy)Enum.Parse(
                    typeof(SettingsAndDefaults.eAdvancedCycleStopLineUsagePolicy), objRegKeyValue.ToString());
            newFileDefaults.AdvancedCycleStopLineUsagePolicyForNewFiles = defaultAdvCyclePolicy;
          }

          objRegKeyValue = key.GetValue(ResourceStrings.xhw(39802));
          if (objRegKeyValue != null)
          {
            // The text was written with the invariant culture and is parsed the same way, so "3.5"
            // reads back as 3.5 even where the current culture uses a comma as decimal separator.
            double maximumDistanceForBoundaryIntergreenChecking =
                Convert.ToDouble(objRegKeyValue.ToString(), CultureInfo.InvariantCulture);
            newFileDefaults.MaximumDistanceForBoundaryIntergreenCheckingForNewFiles = maximumDistanceForBoundaryIntergreenChecking;
          }

          objRegKeyValue = key.GetValue(ResourceStrings.xhw(40234));
          if (objRegKeyValue != null)
          {
            // Save writes this integer as text, so Convert.ToInt32 parses a string here with the
            // current culture, e.g. "2" becomes 2; text that is not a whole number throws
            // FormatException.
            int turningMovementIntergreenAdjustmentThreshold = Convert.ToInt32(objRegKeyValue);
            newFileDefaults.TurningMovementIntergreenAdjustmentThresholdForNewFiles = turningMovementIntergreenAdjustmentThreshold;
          }

          objRegKeyValue = key.GetValue(ResourceStrings.xhw(40006));
          if (objRegKeyValue != null)
          {
            JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy defaultTMIntergreenAdjPolicy =
                (JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy)Enum.Parse(
                    typeof(JunctionModelGeometry.TrafficGeometry.eTurningMovementIntergreenAdjustmentPolicy), objRegKeyValue.ToString());
            newFileDefaults.DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles = defaultTMIntergreenAdjPolicy;
          }

          objRegKeyValue = key.GetValue(ResourceStrings.xhw(39382));
          if (objRegKeyValue != null)
          {
            Double defaultLaneWidth = Convert.ToDouble(objRegKeyValue.ToString(), CultureInfo.InvariantCulture);
            newFileDefaults.DefaultLaneWidthForNewFiles = defaultLaneWidth;
          }

          objRegKeyValue = key.GetValue(ResourceStrings.xhw(39080));
          if (objRegKeyValue != null)
          {
            Double defaultPedCrossingWalkSpeed = Convert.ToDouble(objRegKeyValue.ToString(), CultureInfo.InvariantCulture);
            newFileDefaults.DefaultPedCrossingWalkSpeedForNewFiles = defaultPedCrossingWalkSpeed;
          }

          objRegKeyValue = key.GetValue(ResourceStrings.xhw(39230));
          if (objRegKeyValue != null)
          {
            Int32 defaultPedToTrafficAdditionalPedClearanceTime = Convert.ToInt32(objRegKeyValue);
            newFileDefaults.DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles =
                defaultPedToTrafficAdditionalPedClearanceTime;
          }

          objRegKeyValue = key.GetValue(ResourceStrings.xhw(38908));
          if (objRegKeyValue != null)
          {
            PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod trafficToPedConflictDistanceMeasurementMethod =
                (PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod)
                Enum.Parse(typeof(PedCrossing.eTrafficToPedConflictDistanceMeasurementMethod),
                           objRegKeyValue.ToString());
            newFileDefaults.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles =
                trafficToPedConflictDistanceMeasurementMethod;
          }
        }
      }
      catch (Exception exception)
      {
        // CreateDispatch returns a nullable dispatch; when it has no value nothing is written and
        // the exception is dropped, so the method returns normally either way.
        LogDispatch? logDispatch = App.Logging.Engine.Logger.CreateDispatch(LayoutOptions.GetListLayout(), App.Logging.Engine.Logger.LogLevel.Warning);
        if (logDispatch.HasValue)
        {
          // The logged message is a resource-string prefix followed by the exception text; the
          // remaining string and number arguments are passed through as given.
          logDispatch.GetValueOrDefault().Write(ResourceStrings.xhw(44492) + exception.Message, ResourceStrings.xhw(44606), ResourceStrings.xhw(44808), 120);
        }
      }
    }

    /// <summary>
    /// Writes all eleven new-file defaults, creating the subkey when missing, so after a successful
    /// call each value read by the Load method above exists. Values are written one at a time, so
    /// if one write throws, the earlier ones are already stored and the later ones are skipped.
    /// </summary>
    public static void SaveDefaultSettingsAndDefaultJunctionInformationForNewFilesToRegistry(object defaultJunctionSettingsAndJunctionInformationForNewFiles, object strDefaultSettingsJunctionInformationRegistryKey)
    {
      // Save default settings and default junction information for new files to the registry
      try
      {
        // CreateSubKey creates any missing part of the path and opens the key for writing, which
        // OpenSubKey without its writable flag would not.
        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey((string)strDefaultSettingsJunctionInformationRegistryKey);
        // Set default junction settings
        if (key != null)
        {
          NewFileDefaults newFileDefaults = (NewFileDefaults)defaultJunctionSettingsAndJunctionInformationForNewFiles;
          // Strings are stored as REG_SZ text; a null property makes SetValue throw
          // ArgumentNullException, which the catch logs.
          key.SetValue(ResourceStrings.xhw(40390), newFileDefaults.DefaultDesignerNameForNewFiles);
          key.SetValue(ResourceStrings.xhw(40494), newFileDefaults.DefaultCompanyNameForNewFiles);
          key.SetValue(ResourceStrings.xhw(40602), newFileDefaults.DefaultCompanyAddressForNewFiles);
          // Enums are stored by member name so that Enum.Parse in the Load method can read them
          // back; renaming a member makes previously stored values fail to parse.
          key.SetValue(ResourceStrings.xhw(39606),
                                newFileDefaults.AdvancedCycleStopLineUsagePolicyForNewFiles.ToString());
          // The invariant culture fixes the decimal point, so 3.65 is stored as "3.65" on any
          // locale, matching the invariant parse on load.
          key.SetValue(ResourceStrings.xhw(39802),
                                newFileDefaults.MaximumDistanceForBoundaryIntergreenCheckingForNewFiles.ToString(CultureInfo.InvariantCulture));
          // The integer is stored as text rather than as a DWORD; the Load method's
          // Convert.ToInt32 parses it back.
          key.SetValue(ResourceStrings.xhw(40234),
                      newFileDefaults.TurningMovementIntergreenAdjustmentThresholdForNewFiles.ToString());
          key.SetValue(ResourceStrings.xhw(40006),
                      newFileDefaults.DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles.ToString());
          key.SetValue(ResourceStrings.xhw(39382), newFileDefaults.DefaultLaneWidthForNewFiles.ToString(CultureInfo.InvariantCulture));
          key.SetValue(ResourceStrings.xhw(39080), newFileDefaults.DefaultPedCrossingWalkSpeedForNewFiles.ToString(CultureInfo.InvariantCulture));
          key.SetValue(ResourceStrings.xhw(39230),
                      newFileDefaults.DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles.ToString());
          key.SetValue(ResourceStrings.xhw(38908),
                      newFileDefaults.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles.ToString());
        }
      }
      catch (Exception exception)
      {
        LogDispatch? logDispatch = App.Logging.Engine.Logger.CreateDispatch(LayoutOptions.GetListLayout(), App.Logging.Engine.Logger.LogLevel.Warning);
        if (logDispatch.HasValue)
        {
          logDispatch.GetValueOrDefault().Write(ResourceStrings.xhw(44954) + exception.Message, ResourceStrings.xhw(44606), ResourceStrings.xhw(45064), 154);
        }
      }
    }

    /// <summary>
    /// Fills the AppSettings passed in, assigning only values that exist. There is no exception
    /// handling, so a failed cast, unknown enum name or unparsable text reaches the caller with
    /// earlier properties already assigned.
    /// </summary>
    public static void LoadProgramSettingsFromRegistry(object programSettings, object strProgramSettingsRegistryKey)
    {
      Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((string)strProgramSettingsRegistryKey);
      object objRegKeyValue = default;
      if (key != null)
      {
        AppSettings appSettings = (AppSettings)programSettings;
        objRegKeyValue = key.GetValue(ResourceStrings.xhw(45206));
        if (objRegKeyValue != null)
        {
          // Convert.ToBoolean accepts the "True" or "False" text written by the Save method in any
          // letter case; other text throws FormatException.
          appSettings.AutosaveEnabled = Convert.ToBoolean(objRegKeyValue);
        }
        objRegKeyValue = key.GetValue(ResourceStrings.xhw(45240));
        if (objRegKeyValue != null)
        {
          appSettings.AutosaveInterval = Convert.ToInt32(objRegKeyValue);
        }
        objRegKeyValue = key.GetValue(ResourceStrings.xhw(45276));
        if (objRegKeyValue != null)
        {
          // The as-cast keeps the directory only when the stored value is a string; a value of
          // another registry type is ignored rather than converted.
          string autosaveDirectory = objRegKeyValue as String;
          if (autosaveDirectory != null)
          {
            appSettings.AutosaveDirectory = autosaveDirectory;
          }
        }
        // Graphics drawing method
        objRegKeyValue = key.GetValue(ResourceStrings.xhw(45314));
        if (objRegKeyValue != null)
        {
          // ReadGraphicsDrawingMethodFromRegistry reads this same value on its own; that method
          // falls back to a default, while this one leaves the property as it was.
          appSettings.CurrentGraphicsDrawingMethod = (GraphicsSystem.eVALTENOGraphicsDrawingMethod)Enum.Parse(typeof(GraphicsSystem.eVALTENOGraphicsDrawingMethod),
                              objRegKeyValue.ToString());
        }
      }
    }

    /// <summary>
    /// Reads the graphics drawing method from the registry, defaulting to SharpDX.
    /// </summary>
    public static GraphicsSystem.eVALTENOGraphicsDrawingMethod ReadGraphicsDrawingMethodFromRegistry(object strProgramSettingsRegistryKey)
    {
      // Both a missing subkey and a missing value give the SharpDX fallback; only a stored name
      // that Enum.Parse rejects throws, and nothing here catches it.
      Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((string)strProgramSettingsRegistryKey);
      object objRegKeyValue = default;
      if (key != null)
      {
        objRegKeyValue = key.GetValue(ResourceStrings.xhw(45314));

        if (objRegKeyValue == null)
        {
          return GraphicsSystem.eVALTENOGraphicsDrawingMethod.SharpDX;
        }
        else
        {
          GraphicsSystem.eVALTENOGraphicsDrawingMethod drawingMethod = (GraphicsSystem.eVALTENOGraphicsDrawingMethod)Enum.Parse(typeof(GraphicsSystem.eVALTENOGraphicsDrawingMethod),
                              objRegKeyValue.ToString());
          return drawingMethod;
        }
      }
      else
      {
        return GraphicsSystem.eVALTENOGraphicsDrawingMethod.SharpDX;
      }
    }

    /// <summary>
    /// Writes the four program settings, creating the subkey when missing; the Boolean, integer and
    /// enum are all stored as text, which the Load method converts back.
    /// </summary>
    public static void SaveProgramSettingsToRegistry(object programSettings, object strProgramSettingsRegistryKey)
    {
      // Save program settings to the registry
      try
      {
        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey((string)strProgramSettingsRegistryKey);
        if (key != null)
        {
          AppSettings appSettings = (AppSettings)programSettings;
          key.SetValue(ResourceStrings.xhw(45206), (appSettings.AutosaveEnabled.ToString()));
          key.SetValue(ResourceStrings.xhw(45240), (appSettings.AutosaveInterval.ToString()));
          // A null AutosaveDirectory makes SetValue throw; the catch logs it, and the drawing
          // method that follows is not written.
          key.SetValue(ResourceStrings.xhw(45276), (appSettings.AutosaveDirectory));
          // Graphics drawing method
          key.SetValue(ResourceStrings.xhw(45314), (appSettings.CurrentGraphicsDrawingMethod.ToString()));
        }
      }
      catch (Exception exception)
      {
        LogDispatch? logDispatch = App.Logging.Engine.Logger.CreateDispatch(LayoutOptions.GetListLayout(), App.Logging.Engine.Logger.LogLevel.Warning);
        if (logDispatch.HasValue)
        {
          logDispatch.GetValueOrDefault().Write(ResourceStrings.xhw(45374) + exception.Message, ResourceStrings.xhw(44606), ResourceStrings.xhw(45472), 232);
        }
      }
    }

    /// <summary>
    /// Loads the graphical user settings from the registry
    /// </summary>
    /// <param name="strGraphicalUserSettingsRegistryKey"></param>
    public static void LoadGraphicalUserSettingsFromRegistry(object graphicalUserSettings, object strGraphicalUserSettingsRegistryKey)
    {
      //Load graphical user settings from the registry
      //------------------------
      Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((string)strGraphicalUserSettingsRegistryKey);
      // The key is opened before the try so the finally block can dispose it; there is no catch,
      // so conversion errors reach the caller after the key is released.
      try
      {
        object objRegKeyValue = default;
        if (key != null)
        {
          // Only values present in the subkey overwrite JunctionDrawSettings properties; missing
          // ones keep their current values.
          JunctionDrawSettings drawSettings = (JunctionDrawSettings)graphicalUserSettings;
          // Get colours of graphical features
          // Background
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(45534));
          if (objRegKeyValue != null)
          {
            // Colours are stored as the 32-bit integer from Color.ToArgb, so Color.FromArgb
            // rebuilds the same alpha and RGB; opaque red is stored as -65536 (0xFFFF0000) and
            // read back with alpha 255. The rebuilt colour has no known-colour name, so Equals
            // against a named colour is false; compare with ToArgb.
            var laneAndTurnBackgroundColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.LaneAndTurnBackgroundColour = laneAndTurnBackgroundColour;
          }
          // Losing right of way highlight
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(38336));
          if (objRegKeyValue != null)
          {
            var losingRightOfWayHighlightColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.LosingRightOfWayHighlightColour = losingRightOfWayHighlightColour;
          }
          // Gaining right of way highlight
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(38402));
          if (objRegKeyValue != null)
          {
            var gainingRightOfWayHighlightColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.GainingRightOfWayHighlightColour = gainingRightOfWayHighlightColour;
          }
          // Conflict markers
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(38602));
          if (objRegKeyValue != null)
          {
            var conflictMarkerColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.ConflictMarkerColour = conflictMarkerColour;
          }
          // Selection
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(38518));
          if (objRegKeyValue != null)
          {
            var selectionColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.SelectionColour = selectionColour;
          }
          // Lane handles and turn control points
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(38552));
          if (objRegKeyValue != null)
          {
            var laneHandleAndTurnControlPointColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.LaneHandleAndTurnControlPointColour = laneHandleAndTurnControlPointColour;
          }
          // Calibrator
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(38696));
          if (objRegKeyValue != null)
          {
            var calibratorColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.CalibratorColour = calibratorColour;
          }
          // Advanced cycle stop lines in use
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(45592));
          if (objRegKeyValue != null)
          {
            var advCycleStopLineInUseColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.AdvancedCycleStopLineInUseColour = advCycleStopLineInUseColour;
          }
          // Advanced cycle stop lines not in use
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(45660));
          if (objRegKeyValue != null)
          {
            var advCycleStopLineNotInUseColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.AdvancedCycleStopLineNotInUseColour = advCycleStopLineNotInUseColour;
          }
          //------------------------
          // Get graphical line width
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(38768));
          if (objRegKeyValue != null)
          {
            double graphicalLineWidth = Convert.ToDouble(objRegKeyValue, CultureInfo.InvariantCulture);
            drawSettings.GraphicalLineWidth = graphicalLineWidth;
          }
          // ------------------------------
          // Get details on the junction geometry view grid
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(45734));
          if (objRegKeyValue != null)
          {
            double junctionGeometryViewGridSize = Convert.ToDouble(objRegKeyValue, CultureInfo.InvariantCulture);
            drawSettings.JunctionGeometryViewGridSize = junctionGeometryViewGridSize;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(45794));
          if (objRegKeyValue != null)
          {
            // The flag is stored as "True" or "False" text, which Convert.ToBoolean parses
            // regardless of case.
            bool showJunctionGeometryViewGrid = Convert.ToBoolean(objRegKeyValue);
            drawSettings.ShowJunctionGeometryViewGrid = showJunctionGeometryViewGrid;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(45854));
          if (objRegKeyValue != null)
          {
            var junctionGeometryViewGridColour = System.Drawing.Color.FromArgb(Convert.ToInt32(objRegKeyValue));
            drawSettings.JunctionGeometryViewGridColour = junctionGeometryViewGridColour;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(45918));
          if (objRegKeyValue != null)
          {
            bool showBackgroundLayoutImageCalibrationLine = Convert.ToBoolean(objRegKeyValue);
            drawSettings.ShowBackgroundLayoutImageCalibrationLine = showBackgroundLayoutImageCalibrationLine;
          }
          // -------------------------
        }
      }
      finally
      {
        // Releases the registry handle even when a conversion above throws; the null-conditional
        // call covers a subkey that did not exist.
        key?.Dispose();
      }
    }

    /// <summary>
    /// Writes all fourteen drawing settings, creating the subkey when missing. Colours go in as
    /// integers, which SetValue stores as DWORD values; line width and grid size as
    /// invariant-culture text; the two flags as Boolean names. These are the formats
    /// LoadGraphicalUserSettingsFromRegistry expects.
    /// </summary>
    public static void SaveGraphicalUserSettingsToRegistry(object graphicalUserSettings, object strGraphicalUserSettingsRegistryKey)
    {
      //Save graphical user settings to the registry
      try
      {
        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey((string)strGraphicalUserSettingsRegistryKey);
        if (key != null)
        {
          JunctionDrawSettings drawSettings = (JunctionDrawSettings)graphicalUserSettings;
          // Background
          key.SetValue(ResourceStrings.xhw(45534), drawSettings.LaneAndTurnBackgroundColour.ToArgb());
          // Losing right of way highlight
          key.SetValue(ResourceStrings.xhw(38336), drawSettings.LosingRightOfWayHighlightColour.ToArgb());
          // Gaining right of way highlight
          key.SetValue(ResourceStrings.xhw(38402), drawSettings.GainingRightOfWayHighlightColour.ToArgb());
          // Conflict marker
          key.SetValue(ResourceStrings.xhw(38602), drawSettings.ConflictMarkerColour.ToArgb());
          // Selection
          key.SetValue(ResourceStrings.xhw(38518), drawSettings.SelectionColour.ToArgb());
          // Lane handles and turn control points
          key.SetValue(ResourceStrings.xhw(38552), drawSettings.LaneHandleAndTurnControlPointColour.ToArgb());
          // Calibrator
          key.SetValue(ResourceStrings.xhw(38696), drawSettings.CalibratorColour.ToArgb());
          // Advanced cycle stop lines in use
          key.SetValue(ResourceStrings.xhw(45592), drawSettings.AdvancedCycleStopLineInUseColour.ToArgb());
          // Advanced cycle stop lines not in use
          key.SetValue(ResourceStrings.xhw(45660), drawSettings.AdvancedCycleStopLineNotInUseColour.ToArgb());
          // ------------------------
          // Set graphical line width
          key.SetValue(ResourceStrings.xhw(38768), drawSettings.GraphicalLineWidth.ToString(CultureInfo.InvariantCulture));
          // -------------------------
          // Details of junction geometry view grid
          key.SetValue(ResourceStrings.xhw(45734), drawSettings.JunctionGeometryViewGridSize.ToString(CultureInfo.InvariantCulture));
          key.SetValue(ResourceStrings.xhw(45794), drawSettings.ShowJunctionGeometryViewGrid.ToString());
          // The grid colour is stored as an ARGB integer like the feature colours above, not as
          // text, so the Load method can pass it to Color.FromArgb.
          key.SetValue(ResourceStrings.xhw(45854), drawSettings.JunctionGeometryViewGridColour.ToArgb());
          key.SetValue(ResourceStrings.xhw(45918), drawSettings.ShowBackgroundLayoutImageCalibrationLine.ToString());
          // -------------------------
        }
      }
      catch (Exception exception)
      {
        LogDispatch? logDispatch = App.Logging.Engine.Logger.CreateDispatch(LayoutOptions.GetListLayout(), App.Logging.Engine.Logger.LogLevel.Warning);
        if (logDispatch.HasValue)
        {
          logDispatch.GetValueOrDefault().Write(ResourceStrings.xhw(46002) + exception.Message, ResourceStrings.xhw(44606), ResourceStrings.xhw(46104), 346);
        }
      }
    }

    /// <summary>
    /// Fills the PrintLayoutSettings passed in, only for values that exist, and releases the key in
    /// the finally block; exceptions from casts or conversions propagate to the caller.
    /// </summary>
    public static void LoadPrintUserSettingsFromRegistry(object printUserSettings, object strPrintUserSettingsRegistryKey)
    {
      // Load print user settings from the registry
      //------------------------
      Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((string)strPrintUserSettingsRegistryKey);
      try
      {
        object objRegKeyValue = default;
        if (key != null)
        {
          PrintLayoutSettings printSettings = (PrintLayoutSettings)printUserSettings;
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46178));
          if (objRegKeyValue != null)
          {
            // The paper kind is stored as the enum's integer value and cast back directly; an
            // integer with no matching PaperKind member is still accepted by the cast.
            PaperKind paperKindRead = (PaperKind)Convert.ToInt32(objRegKeyValue);
            printSettings.PaperKind = paperKindRead;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46200));
          if (objRegKeyValue != null)
          {
            Boolean autoCentreJunctionLayoutRead = Convert.ToBoolean(objRegKeyValue);
            printSettings.AutoCentreJunctionLayout = autoCentreJunctionLayoutRead;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46252));
          if (objRegKeyValue != null)
          {
            Boolean includeBackgroundInAutoJunctionCentringRead = Convert.ToBoolean(objRegKeyValue);
            printSettings.IncludeBackgroundInAutoJunctionCentring = includeBackgroundInAutoJunctionCentringRead;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46334));
          if (objRegKeyValue != null)
          {
            // Offsets, margin and title block width are stored as invariant-culture text and
            // parsed the same way, so "12.5" gives 12.5 on any locale.
            Double xPrintOffsetRead = Convert.ToDouble(objRegKeyValue, CultureInfo.InvariantCulture);
            printSettings.XPrintOffset = xPrintOffsetRead;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46362));
          if (objRegKeyValue != null)
          {
            Double yPrintOffsetRead = Convert.ToDouble(objRegKeyValue, CultureInfo.InvariantCulture);
            printSettings.YPrintOffset = yPrintOffsetRead;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46390));
          if (objRegKeyValue != null)
          {
            Boolean paperOrientationIsLandscapeRead = Convert.ToBoolean(objRegKeyValue);
            printSettings.PaperOrientationIsLandscape = paperOrientationIsLandscapeRead;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46448));
          if (objRegKeyValue != null)
          {
            Double marginWidthRead = Convert.ToDouble(objRegKeyValue, CultureInfo.InvariantCulture);
            printSettings.MarginWidth = marginWidthRead;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46474));
          if (objRegKeyValue != null)
          {
            Double titleBlockWidthRead = Convert.ToDouble(objRegKeyValue, CultureInfo.InvariantCulture);
            printSettings.TitleBlockWidth = titleBlockWidthRead;
          }
          objRegKeyValue = key.GetValue(ResourceStrings.xhw(46508));
          if (objRegKeyValue != null)
          {
            // The denominator is stored as a DWORD, so Convert.ToInt32 receives a boxed int and
            // returns it unchanged, e.g. 500 stays 500.
            int printScaleDenominatorRead = Convert.ToInt32(objRegKeyValue);
            printSettings.PrintScaleDenominator = printScaleDenominatorRead;
          }
        }
      }
      finally
      {
        key?.Dispose();
      }
      //------------------------
    }

    /// <summary>
    /// Writes all nine print settings, creating the subkey when missing. PaperKind and
    /// PrintScaleDenominator are stored as integers, the rest as text, matching the conversions in
    /// LoadPrintUserSettingsFromRegistry.
    /// </summary>
    public static void SavePrintUserSettingsToRegistry(object printUserSettings, object strPrintUserSettingsRegistryKey)
    {
      // Save print user settings to the registry
      try
      {
        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey((string)strPrintUserSettingsRegistryKey);
        if (key != null)
        {
          PrintLayoutSettings printSettings = (PrintLayoutSettings)printUserSettings;
          // Casting to int stores the paper kind's number, not its name, unlike the enums in the
          // other Save methods.
          key.SetValue(ResourceStrings.xhw(46178), (int)printSettings.PaperKind);
          key.SetValue(ResourceStrings.xhw(46200), printSettings.AutoCentreJunctionLayout.ToString());
          key.SetValue(ResourceStrings.xhw(46252), printSettings.IncludeBackgroundInAutoJunctionCentring.ToString());
          key.SetValue(ResourceStrings.xhw(46334), printSettings.XPrintOffset.ToString(CultureInfo.InvariantCulture));
          key.SetValue(ResourceStrings.xhw(46362), printSettings.YPrintOffset.ToString(CultureInfo.InvariantCulture));
          key.SetValue(ResourceStrings.xhw(46390), printSettings.PaperOrientationIsLandscape.ToString());
          key.SetValue(ResourceStrings.xhw(46448), printSettings.MarginWidth.ToString(CultureInfo.InvariantCulture));
          key.SetValue(ResourceStrings.xhw(46474), printSettings.TitleBlockWidth.ToString(CultureInfo.InvariantCulture));
          key.SetValue(ResourceStrings.xhw(46508), printSettings.PrintScaleDenominator);
        }
      }
      catch (Exception exception)
      {
        LogDispatch? logDispatch = App.Logging.Engine.Logger.CreateDispatch(LayoutOptions.GetListLayout(), App.Logging.Engine.Logger.LogLevel.Warning);
        if (logDispatch.HasValue)
        {
          logDispatch.GetValueOrDefault().Write(ResourceStrings.xhw(46554) + exception.Message, ResourceStrings.xhw(44606), ResourceStrings.xhw(46658), 452);
        }
      }
    }

    /// <summary>
    /// Returns true only when the subkey exists and its value is a string exactly equal to the
    /// expected text. The comparison is ordinal and case-sensitive, so other text, a missing value
    /// or a non-string value gives false.
    /// </summary>
    public static Boolean IsRegistryFlagSet(object strRegistryKey)
    {
      Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((string)strRegistryKey);
      bool result = false;
      // A missing subkey returns false before the try, when there is no key to dispose.
      if (key == null)
      {
        return false;
      }
      try
      {
        // The as-cast turns a value of another registry type, such as a DWORD, into null, which
        // leaves result false.
        string keyVal = key.GetValue(ResourceStrings.xhw(46724)) as string;

        if (keyVal != null)
        {
          if (keyVal == ResourceStrings.xhw(46742))
            result = true;
          else
            result = false;
        }
      }
      finally
      {
        // Runs whether or not the read throws, so the registry handle is released; an exception
        // from GetValue still propagates after disposal.
        key?.Dispose();
      }
      return (result);
    }
  }
}
