using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using App.Dpi;
using App.Logging.Engine;
using App.Logging.Paths;
using App.Monitors;
using App.Storage;
using Host;

namespace DiagnosticTools
{
    partial class DiagnosticForm {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public DiagnosticForm() {
            InitializeComponent();
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosticForm));
            this.loadSettingsButton = new System.Windows.Forms.Button();
            this.toggleFileLoggingButton = new System.Windows.Forms.Button();
            this.resetLoggingButton = new System.Windows.Forms.Button();
            this.includeUndoStackCheckBox = new System.Windows.Forms.CheckBox();
            this.collectDataButton = new System.Windows.Forms.Button();
            this.informationLabel = new System.Windows.Forms.Label();
            this.informationGroupBox = new System.Windows.Forms.GroupBox();
            this.resolveGroupBox = new System.Windows.Forms.GroupBox();
            this.openLogFolderButton = new System.Windows.Forms.Button();
            this.copyToClipboardButton = new System.Windows.Forms.Button();
            this.informationGroupBox.SuspendLayout();
            this.resolveGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // loadSettingsButton
            // 
            this.loadSettingsButton.Location = new System.Drawing.Point(6, 19);
            this.loadSettingsButton.Name = "loadSettingsButton";
            this.loadSettingsButton.Size = new System.Drawing.Size(147, 46);
            this.loadSettingsButton.TabIndex = 3;
            this.loadSettingsButton.Text = "Restore Default Settings";
            this.loadSettingsButton.UseVisualStyleBackColor = true;
            this.loadSettingsButton.Click += new System.EventHandler(this.loadSettingsButton_Click);
            // 
            // toggleFileLoggingButton
            // 
            this.toggleFileLoggingButton.Location = new System.Drawing.Point(6, 71);
            this.toggleFileLoggingButton.Name = "toggleFileLoggingButton";
            this.toggleFileLoggingButton.Size = new System.Drawing.Size(147, 23);
            this.toggleFileLoggingButton.TabIndex = 4;
            this.toggleFileLoggingButton.Text = "Collect Diagnostic Data";
            this.toggleFileLoggingButton.UseVisualStyleBackColor = true;
            this.toggleFileLoggingButton.Click += new System.EventHandler(this.toggleFileLoggingButton_Click);
            // 
            // resetLoggingButton
            // 
            this.resetLoggingButton.Location = new System.Drawing.Point(6, 100);
            this.resetLoggingButton.Name = "resetLoggingButton";
            this.resetLoggingButton.Size = new System.Drawing.Size(147, 23);
            this.resetLoggingButton.TabIndex = 5;
            this.resetLoggingButton.Text = "Send Feedback";
            this.resetLoggingButton.UseVisualStyleBackColor = true;
            this.resetLoggingButton.Click += new System.EventHandler(this.resetLoggingButton_Click);
            // 
            // includeUndoStackCheckBox
            // 
            this.includeUndoStackCheckBox.AutoSize = true;
            this.includeUndoStackCheckBox.Location = new System.Drawing.Point(213, 133);
            this.includeUndoStackCheckBox.Name = "includeUndoStackCheckBox";
            this.includeUndoStackCheckBox.Size = new System.Drawing.Size(262, 17);
            this.includeUndoStackCheckBox.TabIndex = 1;
            this.includeUndoStackCheckBox.Text = "Include Full Undo Stack";
            this.includeUndoStackCheckBox.UseVisualStyleBackColor = true;
            // 
            // collectDataButton
            // 
            this.collectDataButton.Location = new System.Drawing.Point(11, 129);
            this.collectDataButton.Name = "collectDataButton";
            this.collectDataButton.Size = new System.Drawing.Size(198, 23);
            this.collectDataButton.TabIndex = 0;
            this.collectDataButton.Text = "Troubleshooting:";
            this.collectDataButton.UseVisualStyleBackColor = true;
            this.collectDataButton.Click += new System.EventHandler(this.collectDataButton_Click);
            // 
            // informationLabel
            // 
            this.informationLabel.Location = new System.Drawing.Point(8, 16);
            this.informationLabel.Name = "informationLabel";
            this.informationLabel.Size = new System.Drawing.Size(467, 107);
            this.informationLabel.TabIndex = 2;
            this.informationLabel.Text = GetResourceString(6148);
            // 
            // informationGroupBox
            // 
            this.informationGroupBox.Controls.Add(this.copyToClipboardButton);
            this.informationGroupBox.Controls.Add(this.informationLabel);
            this.informationGroupBox.Controls.Add(this.collectDataButton);
            this.informationGroupBox.Controls.Add(this.includeUndoStackCheckBox);
            this.informationGroupBox.Location = new System.Drawing.Point(12, 12);
            this.informationGroupBox.Name = "informationGroupBox";
            this.informationGroupBox.Size = new System.Drawing.Size(481, 160);
            this.informationGroupBox.TabIndex = 6;
            this.informationGroupBox.TabStop = false;
            this.informationGroupBox.Text = "Error Information";
            // 
            // resolveGroupBox
            // 
            this.resolveGroupBox.Controls.Add(this.openLogFolderButton);
            this.resolveGroupBox.Controls.Add(this.loadSettingsButton);
            this.resolveGroupBox.Controls.Add(this.toggleFileLoggingButton);
            this.resolveGroupBox.Controls.Add(this.resetLoggingButton);
            this.resolveGroupBox.Location = new System.Drawing.Point(499, 12);
            this.resolveGroupBox.Name = "resolveGroupBox";
            this.resolveGroupBox.Size = new System.Drawing.Size(158, 160);
            this.resolveGroupBox.TabIndex = 7;
            this.resolveGroupBox.TabStop = false;
            this.resolveGroupBox.Text = "Resolve Error";
            // 
            // openLogFolderButton
            // 
            this.openLogFolderButton.Location = new System.Drawing.Point(6, 129);
            this.openLogFolderButton.Name = "openLogFolderButton";
            this.openLogFolderButton.Size = new System.Drawing.Size(147, 23);
            this.openLogFolderButton.TabIndex = 6;
            this.openLogFolderButton.Text = "Delete Colour Profile";
            this.openLogFolderButton.UseVisualStyleBackColor = true;
            this.openLogFolderButton.Click += new System.EventHandler(this.openLogFolderButton_Click);
            // 
            // copyToClipboardButton
            // 
            this.copyToClipboardButton.Location = new System.Drawing.Point(328, 12);
            this.copyToClipboardButton.Name = "copyToClipboardButton";
            this.copyToClipboardButton.Size = new System.Drawing.Size(147, 46);
            this.copyToClipboardButton.TabIndex = 4;
            this.copyToClipboardButton.Text = "Copy to Clipboard";
            this.copyToClipboardButton.UseVisualStyleBackColor = true;
            this.copyToClipboardButton.Click += new System.EventHandler(this.copyToClipboardButton_Click);
            // 
            // ExceptionFormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(663, 178);
            this.Controls.Add(this.resolveGroupBox);
            this.Controls.Add(this.informationGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionFormBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Fatal Error!";
            this.Load += new System.EventHandler(this.DiagnosticForm_Load);
            this.informationGroupBox.ResumeLayout(false);
            this.informationGroupBox.PerformLayout();
            this.resolveGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void DiagnosticForm_Load(object sender, System.EventArgs e) {
            StringBuilder sb = new StringBuilder();
            var environment = Environment.OSVersion;
            bool isWindows = environment.Platform != PlatformID.MacOSX
                && environment.Platform != PlatformID.Unix
                && environment.Platform != PlatformID.Xbox;

            sb.AppendLine(string.Format(GetResourceString(4156),
                isWindows ? GetResourceString(4254) : GetResourceString(4230),
                environment.Version,
                environment.ServicePack,
                Environment.Is64BitOperatingSystem ? GetResourceString(4288) : GetResourceString(4272)));
            sb.AppendLine(System.Runtime.InteropServices.RuntimeInformation.OSDescription);
            sb.AppendLine(GetResourceString(4304) + System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription);

            if (AppSettingsStore.GetProgramSettings().CurrentGraphicsDrawingMethod == kv.GraphicsSystem.eVALTENOGraphicsDrawingMethod.SharpDX) {
                sb.AppendLine("Graphics Device Interface (GDI): Direct2D (SharpDX)");
            } else {
                sb.AppendLine("Graphics Device Interface (GDI): Default (.NET Framework System.Drawing)");
            }

            sb.AppendLine(GetResourceString(4460) + DpiAwarenessHelper.AwarenessName(DpiAwarenessHelper.CurrentProcessAwareness()));

            sb.Append(GetResourceString(4528));
            StringBuilder monitors = new StringBuilder();
            foreach (var monitor in MonitorQuery.EnumerateMonitors(true)) {
                if (monitor.GetSettings().EffectiveDpi.Item1 == monitor.GetSettings().EffectiveDpi.Item2) {
                    monitors.Append(string.Format(GetResourceString(4578), monitor.GetSettings().EffectiveDpi.Item1));
                } else {
                    monitors.Append(string.Format(GetResourceString(4592), monitor.GetSettings().EffectiveDpi.Item1, monitor.GetSettings().EffectiveDpi.Item2));
                }
            }
            sb.AppendLine(monitors.ToString().TrimEnd(',', ' '));

            sb.Append(GetResourceString(4618));
            StringBuilder threadMonitors = new StringBuilder();
            foreach (var monitor in MonitorQuery.EnumerateMonitorsOnThread(pj.DefaultsSet.PerMonitorAwareV2, true)) {
                if (monitor.GetSettings().EffectiveDpi.Item1 != monitor.GetSettings().EffectiveDpi.Item2) {
                    threadMonitors.Append(string.Format(GetResourceString(4592), monitor.GetSettings().EffectiveDpi.Item1, monitor.GetSettings().EffectiveDpi.Item2));
                } else {
                    threadMonitors.Append(string.Format(GetResourceString(4578), monitor.GetSettings().EffectiveDpi.Item1));
                }
            }
            sb.AppendLine(threadMonitors.ToString().TrimEnd(',', ' '));

            string SeriesNumber = null;
            try {
                SeriesNumber = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
                if (SeriesNumber == null) {
                    SeriesNumber = "Unknown";
                }
                sb.AppendLine("Processor Series: " + SeriesNumber);
            } catch (Exception) {
            }

            informationLabel.Text = sb.ToString();
            UpdateButtonStates();
        }

        private void collectDataButton_Click(object sender, System.EventArgs e) {
            CollectDiagnosticDataFiles(includeUndoStackCheckBox.Checked);
        }

        private void loadSettingsButton_Click(object sender, System.EventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = GetResourceString(5426);
            if (dialog.ShowDialog() == DialogResult.OK) {
                string fileName = dialog.FileName;
                XmlSettingsFile settings = new XmlSettingsFile(fileName);
                if (settings.TryLoad()) { //Check to see if the settings are ok first
                    new ko.DebugSettingsLoader().readDebuggingPreferences(settings.Load());
                    if (Logger.AllowLoggingToFile) {
                        Logger.ReportFailure();
                    }
                    System.IO.File.Copy(fileName,
                        LogDirectory.GetDirectory(), true);
                } else {
                    System.Windows.Forms.MessageBox.Show(fileName + GetResourceString(5506), "quickPick", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            UpdateButtonStates();
        }

        private void toggleFileLoggingButton_Click(object sender, System.EventArgs e) {
            Logger.AllowLoggingToConsole = !Logger.AllowLoggingToFile;
            Logger.AllowLoggingToFile = !Logger.AllowLoggingToFile;
            if (Logger.AllowLoggingToFile) {
                Logger.ReportFailure();
            }
            new XmlSettingsFile(LogDirectory.GetDirectory()).Save2(new kp.DebugSettingsWriter().BuildSettingsXml());
            UpdateButtonStates();
        }

        private void resetLoggingButton_Click(object sender, System.EventArgs e) {
            Logger.AllowLoggingToConsole = false;
            Logger.AllowLoggingToFile = false;
            System.IO.File.Delete(LogDirectory.GetDirectory());
            UpdateButtonStates();
        }

        private void openLogFolderButton_Click(object sender, System.EventArgs e) {
            string path = System.IO.Path.GetDirectoryName(Logger.GetLogFilePath());
            try {
                if (!System.IO.Directory.Exists(path)) {
                    MessageBox.Show("Directory not found!");
                    return;
                }
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("explorer.exe", "\"" + path + "\""));
            } catch (Exception) {
                MessageBox.Show("Unable to start!");
            }
        }

        private void copyToClipboardButton_Click(object sender, System.EventArgs e) {
            Clipboard.SetText(informationLabel.Text);
        }

        private System.Windows.Forms.Button loadSettingsButton;
        private System.Windows.Forms.Button toggleFileLoggingButton;
        private System.Windows.Forms.Button resetLoggingButton;
        private System.Windows.Forms.CheckBox includeUndoStackCheckBox;
        private System.Windows.Forms.Button collectDataButton;
        private System.Windows.Forms.Label informationLabel;
        private System.Windows.Forms.GroupBox informationGroupBox;
        private System.Windows.Forms.GroupBox resolveGroupBox;
        private System.Windows.Forms.Button openLogFolderButton;
        private System.Windows.Forms.Button copyToClipboardButton;
    }
}
