/*
 * Gathers diagnostic text about the machine, the running application and its stored settings,
 * writes it to files in one folder, and can pack those files into a single zip archive.
 * WriteReportFiles builds three text reports through the private builders and saves them under
 * names that share the prefix of folder path plus error name; for error reports it also saves a
 * snapshot of the loaded data. BundleReports then zips those paths together with any extra files,
 * and deletes only the files it was given as the first argument. All file names come from plain
 * string concatenation with the folder path, so the two public methods must be called on an
 * instance built with the same folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Text;
using System.Windows.Forms;
using App.Dpi;
using App.Monitors;
using App.Monitors.Models;
using Host;
using pj;
using RegistryStorage;
using Reporting2;

namespace Reporting.Export
{
    /// <summary>
    /// Produces the diagnostics files and the archive for one output folder; the instance holds no
    /// other state, so calls can be repeated.
    /// </summary>
    public class ReportExporter
    {
        /// <summary>
        /// Used as a raw prefix rather than passed to Path.Combine, so it must already end with a
        /// directory separator, e.g. "C:\diag\" plus "E1" gives "C:\diag\E1.Systeminfo.txt", while
        /// "C:\diag" would give "C:\diagE1.Systeminfo.txt" in the parent folder.
        /// </summary>
        private readonly String _folderPath;

        #region Constructor

        public ReportExporter(String folderPath)
        {
            _folderPath = folderPath;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the full paths in the order system info, application info, settings, then the
        /// snapshot if requested; File.WriteAllText replaces any file already at a path, so calling
        /// again with the same name overwrites earlier output.
        /// </summary>
        public List<String> WriteReportFiles(String dataErrorName, Boolean isErrorReport)
        {
            List<String> result = new List<string>();

            String systeminfodUid = _folderPath + dataErrorName + ".Systeminfo.txt";
            String processListdUid = _folderPath + dataErrorName + ".ProcessList.txt";
            String directoryInfodUid = _folderPath + dataErrorName + ".DirectoryInfo.txt";

            // Each report is built and written before the next one starts, so if a builder or
            // write throws, the files written so far stay on disk and no list is returned to say
            // which they are.
            File.WriteAllText(systeminfodUid, BuildSystemInfoReport());
            // The application report goes into the file named ProcessList, and the settings report
            // into the one named DirectoryInfo; the names do not match their content.
            File.WriteAllText(processListdUid, BuildApplicationInfo());
            File.WriteAllText(directoryInfodUid, BuildSettingsReport());

            result.Add(systeminfodUid);
            result.Add(processListdUid);
            result.Add(directoryInfodUid);


            // The snapshot path is built from the same prefix and gets its own suffix inside
            // SerializeErrorSnapShot.
            if (isErrorReport)
            {
                String fileUid=SerializeErrorSnapShot(_folderPath + dataErrorName);
                result.Add(fileUid);
            }

            return result;
        }

        /// <summary>
        /// The first sequence is enumerated once into a list because it is used twice, once for the
        /// archive and once for deletion; the add-on sequence is only archived and is left on disk.
        /// </summary>
        public String BundleReports(IEnumerable<String> filesToArchive, IEnumerable<string>dynamicGeneratedFilesAddOns)
        {
            List<string> collectedFiles = filesToArchive.ToList();

            List<String> combinedFileToProcess = new List<string>();
            combinedFileToProcess.AddRange(collectedFiles);
            combinedFileToProcess.AddRange(dynamicGeneratedFilesAddOns);


            // The archive name is fixed, so every call replaces the archive from the previous call
            // in the same folder.
            String zipFileUId = _folderPath + "QuickGreenSystemDiagnosticsReport.zip";

            // ZipArchiveMode.Create opens the path with FileMode.CreateNew and throws if the file
            // exists, so the old archive has to be removed first.
            if (File.Exists(zipFileUId))
            {
                File.Delete(zipFileUId);
            }

            // If any listed file is missing or locked, CreateZip throws and the deletion loop
            // below does not run, so the source files survive a failed bundle.
            CreateZip(zipFileUId, combinedFileToProcess);

            // Deletion happens only after the archive has been closed inside CreateZip, so the zip
            // is complete before its sources go.
            foreach (var file in collectedFiles)
            {
                File.Delete(file);
            }
            return zipFileUId;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Each entry is named with the file name alone, dropping its folder, so the archive is
        /// flat; disposing the archive at the end of the using block writes the central directory
        /// that makes the zip readable.
        /// </summary>
        private void CreateZip(string zipPath, IEnumerable<string> filePaths)
        {
            using (var archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                foreach (var file in filePaths)
                {
                    archive.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.Optimal);
                }
            }
        }

        /// <summary>
        /// Always returns the log path, whether the real snapshot was saved or only the fallback
        /// text, so the caller adds it to the report list in both cases.
        /// </summary>
        private String SerializeErrorSnapShot(String dataFolder)
        {
            // dataFolder here is already folder path plus error name, e.g. "C:\diag\E1" gives
            // "C:\diag\E1.ErrorSnapshot.log".
            String utilUid = dataFolder + ".ErrorSnapshot.log";

            try
            {
                // Any exception from the save is caught so a failing snapshot does not stop the
                // other reports from being returned.
                AppSettingsStore.SaveDataRootToFile(utilUid);
            }
            catch (Exception ex)
            {
                // FileMode.Create truncates whatever the failed save may have left at this path,
                // so the file holds only the three fallback lines; if this write also fails, its
                // exception reaches the caller.
                using (FileStream fs = new FileStream(utilUid, FileMode.Create))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine("BUILDING ORIGINAL DIAGNOISTICS FAILED");
                        sw.WriteLine("BUILDING SUPPLEMENTAL DIAGNOSTICS");
                        sw.WriteLine(ex.Message);
                    }
                }
            }
            return utilUid;
        }

        /// <summary>
        /// Reads process and environment values from Application and Environment; there is no try
        /// block, so an exception here leaves WriteReportFiles after only the system info file is
        /// written.
        /// </summary>
        private String BuildApplicationInfo()
        {
            StringBuilder infoBuilder = new StringBuilder();
            infoBuilder.AppendLine("**********************INFORMATION ABOUT THIS APPLICATION**********************");

            infoBuilder.AppendLine($"quickGreen meta data: {Application.ProductName}");
            infoBuilder.AppendLine($"Product version: {Application.ProductVersion}");
            infoBuilder.AppendLine($"Local settings common config path: {Application.CommonAppDataPath}");
            infoBuilder.AppendLine($"Current UI culture: {Application.CurrentCulture.DisplayName}");
            infoBuilder.AppendLine($"Current Input Language: {Application.CurrentInputLanguage.LayoutName}");
            infoBuilder.AppendLine($"Executable path: {Application.ExecutablePath}");
            infoBuilder.AppendLine($"Execution folder path: {Application.StartupPath}");
            infoBuilder.AppendLine($"Local settings user config path: {Application.UserAppDataPath}");
            // The null-conditional operator leaves an empty value on this line when there is no
            // registry key, instead of throwing.
            infoBuilder.AppendLine($"Local Application Data Registry: {Application.UserAppDataRegistry?.Name}");
            infoBuilder.AppendLine($"Local Application Data Path: {Application.LocalUserAppDataPath}");
            infoBuilder.AppendLine($"Operating System:  {Environment.OSVersion.VersionString}");
            infoBuilder.AppendLine($"Command line    :  {Environment.CommandLine}");
            // The awareness reported is the one of the current process at the time the report is
            // built.
            infoBuilder.AppendLine($"DPI awareness   :  {DpiAwarenessHelper.AwarenessName(DpiAwarenessHelper.CurrentProcessAwareness())}");

            return infoBuilder.ToString();
        }

        /// <summary>
        /// The outer try keeps whatever text was appended before a failure and adds the exception
        /// message at the end, so this method returns a partial report rather than throwing.
        /// </summary>
        private String BuildSystemInfoReport()
        {
            StringBuilder infoBuilder = new StringBuilder();

            try
            {
                infoBuilder.AppendLine("**********************SYSTEM INFORMATION SUMMARY**********************");

                #region operating system section
                infoBuilder.AppendLine(String.Format("Operating System:  {0}", Environment.OSVersion));
                infoBuilder.AppendLine(Environment.Is64BitOperatingSystem ? "Is 64  bit      :  Yes" : "Is 64  bit      :  No");
                infoBuilder.AppendLine($"Machine  Name   :  {Environment.MachineName}");
                infoBuilder.AppendLine($"User     Name   :  {Environment.UserName}");
                #endregion operating system section

                #region monitor section
                infoBuilder.AppendLine("Monitors:");

                // A second enumeration runs on a thread set to per-monitor-aware V2, so its bounds
                // and DPI can be set beside the values seen under the process's own awareness.
                List<MonitorRecord> perMonitorAwareMonitors = MonitorQuery.EnumerateMonitorsOnThread(DefaultsSet.PerMonitorAwareV2, true);

                foreach (MonitorRecord monitor in MonitorQuery.EnumerateMonitors(true))
                {
                    // Monitors are paired by handle; if the second list has no entry with the same
                    // handle, First throws and the outer catch ends the report here, skipping the
                    // environment and WMI sections.
                    MonitorRecord perMonitorAwareMonitor = perMonitorAwareMonitors.First(m => m.GetHandle() == monitor.GetHandle());

                    infoBuilder.AppendLine(String.Format("Monitor bounds                         : {0}", monitor.GetInfo().Monitor.ToRectangle()));
                    infoBuilder.AppendLine(String.Format("Monitor work area                      : {0}", monitor.GetInfo().WorkArea.ToRectangle()));
                    // Any nonzero flag value is printed as True for primary.
                    infoBuilder.AppendLine(String.Format("Primary monitor                        : {0}", monitor.GetInfo().Flags != 0u));
                    // Each GetSettings call is made three times per line; the three DPI figures
                    // are printed in the order effective, angular, raw.
                    infoBuilder.AppendLine(String.Format("Effective, angular and raw DPI         : {0} {1} {2}", monitor.GetSettings().EffectiveDpi, monitor.GetSettings().AngularDpi, monitor.GetSettings().RawDpi));
                    infoBuilder.AppendLine(String.Format("Per monitor aware bounds               : {0}", perMonitorAwareMonitor.GetInfo().Monitor.ToRectangle()));
                    infoBuilder.AppendLine(String.Format("Per monitor aware work area            : {0}", perMonitorAwareMonitor.GetInfo().WorkArea.ToRectangle()));
                    infoBuilder.AppendLine(String.Format("Per monitor aware effective, angular and raw DPI : {0} {1} {2}", perMonitorAwareMonitor.GetSettings().EffectiveDpi, perMonitorAwareMonitor.GetSettings().AngularDpi, perMonitorAwareMonitor.GetSettings().RawDpi));
                    infoBuilder.AppendLine();
                }
                #endregion monitor section

                #region environment variable section
                infoBuilder.AppendLine("Environment variables:");

                // This inner try lets the WMI sections still run when reading environment
                // variables fails.
                try
                {
                    foreach (DictionaryEntry de in Environment.GetEnvironmentVariables())
                    {
                        infoBuilder.AppendLine($"{de.Key}:{de.Value}");
                    }
                }
                catch (Exception)
                {
                    infoBuilder.AppendLine("Environment variables could not be read");
                }
                #endregion environment variable section

                #region wmi section
                // Each WMI class report is separated by blank lines; an exception in one class
                // goes to the outer catch, so the classes after it are not reported.
                infoBuilder.AppendLine();
                infoBuilder.AppendLine(BuildWmiClassReport("Win32_ComputerSystem"));
                infoBuilder.AppendLine();
                infoBuilder.AppendLine(BuildWmiClassReport("Win32_OperatingSystem"));
                infoBuilder.AppendLine();
                infoBuilder.AppendLine(BuildWmiClassReport("Win32_Processor"));
                infoBuilder.AppendLine();
                infoBuilder.AppendLine(BuildWmiClassReport("Win32_VideoController"));
                infoBuilder.AppendLine();
                // Win32_Process has an instance per running process, so this section is usually
                // the largest part of the file.
                infoBuilder.AppendLine(BuildWmiClassReport("Win32_Process"));
                infoBuilder.AppendLine();
                #endregion wmi section
            }
            catch (Exception ex)
            {
                infoBuilder.AppendLine($"Process List likely incomplete due to {ex.Message}");
                infoBuilder.AppendLine();
            }

            return infoBuilder.ToString();
        }

        /// <summary>
        /// Property names come from the class definition and are read from every instance, so the
        /// section holds instances times properties lines, e.g. two video controllers with 60
        /// properties give 120 lines with no separator between instances.
        /// </summary>
        private String BuildWmiClassReport(String className)
        {
            StringBuilder procBuilder = new StringBuilder();
            procBuilder.AppendLine("**********************DETAILED INFO for WMI class " + className + "**********************");

            ManagementClass managementClass = new ManagementClass(className);
            // GetInstances runs the WMI query; the collection is enumerated once in the loop
            // below.
            ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
            PropertyDataCollection propertyDataCollection = managementClass.Properties;

            foreach (ManagementBaseObject managementBaseObject in managementObjectCollection)
            {
                foreach (PropertyData property in propertyDataCollection)
                {
                    // A null property value is written as an empty text after the colon.
                    procBuilder.AppendLine($"{property.Name}: {managementBaseObject.Properties[property.Name].Value}");
                }
            }

            procBuilder.AppendLine();
            return procBuilder.ToString();
        }

        /// <summary>
        /// Reads the stored program, new-file, display, print and report section settings, plus
        /// values from the loaded data root when one exists; sections are appended in a fixed order
        /// with banner lines between them.
        /// </summary>
        private String BuildSettingsReport()
        {
            StringBuilder utilBuilder = new StringBuilder();
            utilBuilder.AppendLine("**********************SETTINGS INFORMATION**********************");
            utilBuilder.AppendLine();

            #region program settings
            utilBuilder.AppendLine("Autosave and Session Settings");

            // Unlike DataRoot below, the result of this getter, and of the other settings getters,
            // is used without a null check.
            var programSettings = AppSettingsStore.GetProgramSettings();
            utilBuilder.AppendLine("Autosave Directory                         : " + programSettings.AutosaveDirectory);
            utilBuilder.AppendLine(String.Format("AutosaveEnabled                            : {0}", programSettings.AutosaveEnabled));
            utilBuilder.AppendLine(String.Format("AutosaveInterval                           : {0}", programSettings.AutosaveInterval));
            utilBuilder.AppendLine(String.Format("Current Graphics Drawing Method         : {0}", programSettings.CurrentGraphicsDrawingMethod));
            utilBuilder.AppendLine();
            #endregion program settings

            #region fresh install data
            utilBuilder.AppendLine("Fresh install default settings report");

            // These are the defaults applied to newly created files, shown apart from the values
            // stored in the loaded data further down.
            var newFileDefaults = AppSettingsStore.GetJunctionSettings();
            utilBuilder.AppendLine("Fresh install Default  Designer Name                         : " + newFileDefaults.DefaultDesignerNameForNewFiles);
            utilBuilder.AppendLine("Fresh install Default  Company Name                          : " + newFileDefaults.DefaultCompanyNameForNewFiles);
            utilBuilder.AppendLine("Fresh install Default  Designer Address                      : " + newFileDefaults.DefaultCompanyAddressForNewFiles);
            utilBuilder.AppendLine(String.Format("Fresh install advanced cycle stop lines usage setting                      : {0}", newFileDefaults.AdvancedCycleStopLineUsagePolicyForNewFiles));
            utilBuilder.AppendLine(String.Format("Fresh install Maximum check time for boundary intergreens for New Files                      : {0}", newFileDefaults.MaximumDistanceForBoundaryIntergreenCheckingForNewFiles));
            utilBuilder.AppendLine(String.Format("Fresh install Turning Movement Intergreen Adjustment Threshold  for New Files               : {0}", newFileDefaults.TurningMovementIntergreenAdjustmentThresholdForNewFiles));
            utilBuilder.AppendLine(String.Format("Fresh install Turning Movement Intergreen Adjustment Policy for New Files                  : {0}", newFileDefaults.DefaultTurningMovementIntergreenAdjustmentPolicyForNewFiles));
            utilBuilder.AppendLine(String.Format("Fresh install Default lane widths for lanes in new files                                    : {0}", newFileDefaults.DefaultLaneWidthForNewFiles));
            utilBuilder.AppendLine(String.Format("Fresh install Walking speeds for new pedestrian crossings                                   : {0}", newFileDefaults.DefaultPedCrossingWalkSpeedForNewFiles));
            utilBuilder.AppendLine(String.Format("Fresh install Additional pedestrian clearance times for new pedestrian crossings            : {0}", newFileDefaults.DefaultPedToTrafficAdditionalPedClearanceTimeForNewFiles));
            utilBuilder.AppendLine(String.Format("Fresh install Conflict analysis measurement type for new pedestrian crossings               : {0}", newFileDefaults.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewFiles));
            utilBuilder.AppendLine();
            #endregion fresh install data

            #region junction settings
            utilBuilder.AppendLine("**********************SIMULATION ENGINE SETTINGS INFORMATION **********************");

            // A null data root means no file is loaded; that case writes one line instead of the
            // settings.
            var dataRoot = AppSettingsStore.DataRoot;
            if (dataRoot == null)
            {
                utilBuilder.AppendLine("JunctionSettings is null. JunctionFile not loaded");
            }
            else
            {
                // JunctionSettings itself is read without a null check once the data root exists.
                var junctionSettings = dataRoot.JunctionSettings;
                utilBuilder.AppendLine(String.Format("Advanced Cycle Stop Lines usage setting    : {0}", junctionSettings.AdvancedCycleStopLineUsagePolicy));
                utilBuilder.AppendLine(String.Format("Maximum check time for boundary intergreens for New Files                    : {0}", junctionSettings.MaximumDistanceForBoundaryIntergreenChecking));
                utilBuilder.AppendLine(String.Format("Turning Movement Intergreen Adjustment Threshold                             : {0}", junctionSettings.TurningMovementThreshold));
                utilBuilder.AppendLine(String.Format("Turning Movement Intergreen Adjustment Policy for New Files                  : {0}", junctionSettings.DefaultTurningMovementIntergreenAdjustmentPolicyForNewTurnPaths));
                utilBuilder.AppendLine(String.Format("Default lane widths for lanes in new files                                   : {0}", junctionSettings.DefaultLaneWidthForNewLanes));
                utilBuilder.AppendLine(String.Format("Walking speeds for new pedestrian crossings                                  : {0}", junctionSettings.DefaultPedCrossingWalkSpeedForNewPedCrossings));
                utilBuilder.AppendLine(String.Format("Additional pedestrian clearance times for new pedestrian crossings           : {0}", junctionSettings.DefaultPedToTrafficAdditionalPedClearanceTimeForNewPedCrossings));
                utilBuilder.AppendLine(String.Format("Conflict analysis measurement type for new pedestrian crossings              : {0}", junctionSettings.DefaultTrafficToPedConflictDistanceMeasurementMethodForNewPedCrossings));
            }

            utilBuilder.AppendLine();
            #endregion junction settings

            #region active project data section
            utilBuilder.AppendLine("**********************ACTIVE PROJECT INFORMATION**********************");

            // DataRoot is read again here rather than reusing the earlier value, so the two
            // sections each test it on their own.
            var activeDataRoot = AppSettingsStore.DataRoot;
            if (activeDataRoot == null)
            {
                utilBuilder.AppendLine("No junction file loaded");
            }
            else
            {
                // The signal plan is used without a null check; only Notes is guarded, so missing
                // notes give an empty line instead of a null.
                var project = activeDataRoot.GetSignalPlan();
                utilBuilder.AppendLine("Phase Diagram Designer                   : " + project.ProjectName);
                utilBuilder.AppendLine("Phase Diagram Designer Title              : " + project.ProjectTitle);
                utilBuilder.AppendLine("Phase Diagram Location                   : " + project.Location);
                utilBuilder.AppendLine("User Name                                : " + project.UserName);
                utilBuilder.AppendLine("Organisation Name                        for designer  A        : " + project.OrganisationName);
                utilBuilder.AppendLine("Organisation Address                    for designer  B     : " + project.Address);
                utilBuilder.AppendLine("Notes                                      :");
                utilBuilder.AppendLine(project.Notes ?? "");
            }

            utilBuilder.AppendLine();
            #endregion active project data section

            #region display settings
            utilBuilder.AppendLine("**********************DISPLAY SETTINGS**********************");

            var drawSettings = AppSettingsStore.GetGraphicalSettings();
            // Colour values are written with their default string form through String.Format.
            utilBuilder.AppendLine(String.Format("Lane and turn colors                    : {0}", drawSettings.LaneAndTurnBackgroundColour));
            utilBuilder.AppendLine(String.Format("Losing Right of way highlight colors    : {0}", drawSettings.LosingRightOfWayHighlightColour));
            utilBuilder.AppendLine(String.Format("Gaining Right of way highlight colors   : {0}", drawSettings.GainingRightOfWayHighlightColour));
            utilBuilder.AppendLine(String.Format("Conflict Marker Colour                  : {0}", drawSettings.ConflictMarkerColour));
            utilBuilder.AppendLine(String.Format("Selection Colour                        : {0}", drawSettings.SelectionColour));
            utilBuilder.AppendLine(String.Format("Anti Lock Colour                        : {0}", drawSettings.LaneHandleAndTurnControlPointColour));
            utilBuilder.AppendLine(String.Format("Calibrator Colour                       : {0}", drawSettings.CalibratorColour));
            utilBuilder.AppendLine(String.Format("Advanced cycle stop lines colour in use : {0}", drawSettings.AdvancedCycleStopLineInUseColour));
            utilBuilder.AppendLine(String.Format("Advanced cycle stop lines colour not in use : {0}", drawSettings.AdvancedCycleStopLineNotInUseColour));
            utilBuilder.AppendLine();
            utilBuilder.AppendLine(String.Format("Graphical Line Width                    : {0}", drawSettings.GraphicalLineWidth));
            utilBuilder.AppendLine();
            utilBuilder.AppendLine(String.Format("JunctionGeometryViewGrid size used      : {0}", drawSettings.JunctionGeometryViewGridSize));
            utilBuilder.AppendLine(String.Format("JunctionGeometryViewGrid usage Flag     : {0}", drawSettings.ShowJunctionGeometryViewGrid));
            utilBuilder.AppendLine(String.Format("JunctionGeometryViewGrid color          : {0}", drawSettings.JunctionGeometryViewGridColour));
            utilBuilder.AppendLine(String.Format("Background Layout Calibration line usage flag                         : {0}", drawSettings.ShowBackgroundLayoutImageCalibrationLine));
            utilBuilder.AppendLine();
            #endregion display settings

            #region print settings
            utilBuilder.AppendLine("**********************PRINT SETTINGS**********************");

            var printSettings = AppSettingsStore.GetPrintSettings();
            utilBuilder.AppendLine(String.Format("Paper size for printing layout          : {0}", printSettings.PaperKind));
            utilBuilder.AppendLine(String.Format("Auto centre layout within page printing : {0}", printSettings.AutoCentreJunctionLayout));
            utilBuilder.AppendLine(String.Format("XPrint Offset                           : {0}", printSettings.XPrintOffset));
            utilBuilder.AppendLine(String.Format("YPrint Offset                           : {0}", printSettings.YPrintOffset));
            utilBuilder.AppendLine(String.Format("Use Landscape orientation when printing : {0}", printSettings.PaperOrientationIsLandscape));
            utilBuilder.AppendLine(String.Format("Left Margin width                       : {0}", printSettings.MarginWidth));
            utilBuilder.AppendLine(String.Format("Title width                             : {0}", printSettings.TitleBlockWidth));
            utilBuilder.AppendLine(String.Format("PrintScaleDenominator                   : {0}", printSettings.PrintScaleDenominator));
            utilBuilder.AppendLine();
            #endregion print settings

            #region stored report states
            utilBuilder.AppendLine("**********************REPORT SECTION STATES**********************");

            // Writes one line per stored report section state as kind and flag, e.g. a kind with
            // true gives "Kind: True"; with no stored states, the section has only its banner.
            foreach (KeyValuePair<ReportSectionKind, bool> state in RegistryStateStore.LoadStates())
            {
                utilBuilder.AppendLine(String.Format("{0}: {1}", state.Key, state.Value));
            }
            #endregion stored report states

            // The text goes into the file named DirectoryInfo by WriteReportFiles.
            return utilBuilder.ToString();
        }
        #endregion

    }
}
