/*
 * Keeps the form's buttons in step with the logging state and builds a diagnostic bundle for the
 * user to save. UpdateButtonStates reads the path from LogDirectory.GetDirectory() on each call.
 * It uses that path as a file for the toggle and reset buttons, and its parent as a folder for the
 * folder button. CollectDiagnosticDataFiles writes report files into a temp folder, adds the
 * current log file when present, and copies the exporter's bundle to a location the user picks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using App.Logging.Engine;
using App.Logging.Paths;
using Reporting.Export;
using Resources3;

namespace DiagnosticTools
{
    public partial class DiagnosticForm : Form
    {
        private void UpdateButtonStates() {
            // Existence is checked again on every call because the load, toggle and reset handlers
            // can create or delete this file just before calling here.
            bool settingsFileExists = File.Exists(LogDirectory.GetDirectory());
            bool settingsFolderExists = Directory.Exists(Path.GetDirectoryName(LogDirectory.GetDirectory()));
            toggleFileLoggingButton.Text = Logger.AllowLoggingToFile ? GetResourceString(4816) : "Collect Diagnostic Data";
            toggleFileLoggingButton.Enabled = settingsFileExists;
            resetLoggingButton.Enabled = settingsFileExists;
            openLogFolderButton.Enabled = settingsFolderExists;
        }

        private void CollectDiagnosticDataFiles(bool includeUndoStack) {
            string reportFolder = string.Format(GetResourceString(4850), Path.GetTempPath(), Path.DirectorySeparatorChar);
            string reportName = string.Format(GetResourceString(4944), DateTime.Now.ToUniversalTime());
            if (!Directory.Exists(reportFolder)) {
                Directory.CreateDirectory(reportFolder);
            }
            Logger.Log(GetResourceString(5040), jn.TraceAppender.GetTraceSettings(), Logger.LogLevel.Information, GetResourceString(5108), GetResourceString(5244), 115);

            ReportExporter exporter = new ReportExporter(reportFolder);
            List<string> reportFiles = exporter.WriteReportFiles(reportName, includeUndoStack);
            List<string> logFiles = new List<string>();
            // The log file is added only if it exists, so a missing log leaves an empty list.
            if (File.Exists(Logger.GetLogFilePath())) {
                logFiles.Add(Logger.GetLogFilePath());
            }

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = GetResourceString(5300);
            dialog.Filter = GetResourceString(5360);
            if (dialog.ShowDialog() == DialogResult.OK) {
                // The copy overwrites any file already at the chosen name. A cancelled dialog
                // copies nothing.
                File.Copy(exporter.BundleReports(reportFiles, logFiles), dialog.FileName, true);
            }
        }

        private static string GetResourceString(int id) {
            return ResourceStrings.GetString(id);
        }
    }
}
