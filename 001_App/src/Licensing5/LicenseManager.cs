/*
 * Manages one product's activation licence and its usage reporting. Activate builds a fresh
 * ActivationLicense stored in the registry, runs activation or a status check, and then starts a
 * UsageReport whose on/off state comes from a per-user registry value. Reports are written to
 * .aizaf files under the user's application-data folder when ClearUsageReport runs, and a
 * background thread sends earlier files on the next start. The dialog methods show registration,
 * update, status and deactivation forms, and may replace or reset the held licence.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LogicNP.CryptoLicensing;
using System.IO;
using Microsoft.Win32;
using System.Threading;
using Licensing4;
using LicenseUi;
using LicenseDialogs;
using Licensing.Dialogs;
using Resources3;

namespace Licensing5 {
	internal class LicenseManager {
		/// <summary>
		/// Cached reporting preference that every RecordFeature method checks; StartUsageReporting
		/// loads it from the registry, and the UsageReportingActive setter also persists it.
		/// </summary>
		private bool usageReportingActive;

		private string licenseKey;
		private string companyName;
		private string licensingComponentName;
		private string productName;
		private string registrationUrl;
		private string updateUrl;
		private bool serviceEnabled;
		/// <summary>
		/// Stays null until StartUsageReporting runs; ClearUsageReport sets it back to null only
		/// when reporting is active.
		/// </summary>
		private UsageReport usageReport;
		/// <summary>
		/// Stays null until Activate or a successful registration dialog, so the members that read
		/// Licence directly assume one of these has run.
		/// </summary>
		private ActivationLicense license;
		private bool deactivated;
		private Version productVersion;
		private bool initialized;

		/// <summary>
		/// Relative key under HKEY_CURRENT_USER that holds the "UsageReportinV" value read and
		/// written below.
		/// </summary>
		private string GetRegistryKeyPath() { return licensingComponentName + LookupString(176060); }

		internal ActivationLicense Licence { get { return license; } }

		internal string GetProductName() { return productName; }
		internal bool IsDeactivated() { return deactivated; }
		internal Version GetProductVersion() { return productVersion; }


		internal bool IsServiceEnabled() { return serviceEnabled; }
		internal void SetServiceEnabled(bool enabled) { serviceEnabled = enabled; }
		internal bool IsInitialized() { return initialized; }

		/// <summary>
		/// Runs before any LookupString call, so the string table is ready for both static and
		/// instance use.
		/// </summary>
		static LicenseManager() {
			InitializeStringTable();
		}

		internal LicenseManager(string licenseKey, string companyName, string licensingComponentName, string productName,
			Version productVersion, string registrationUrl, string updateUrl) {
			
			this.licenseKey = licenseKey;
			this.companyName = companyName;
			this.licensingComponentName = licensingComponentName;
			this.productName = productName;
			this.productVersion = productVersion;
			this.registrationUrl = registrationUrl;
			this.updateUrl = updateUrl;
			serviceEnabled = false;
			this.usageReportingActive = false;
			deactivated = false;
			initialized = false;
		}


		/// <summary>
		/// Clears the field after disposing, so a second call does nothing.
		/// </summary>
		internal void Dispose() { if (license != null) { license.Dispose(); license = null; } }

		/// <summary>
		/// Always disposes and rebuilds the licence, so any earlier licence state is replaced. A
		/// dialog-based activation is tried only when no licence code is stored. The status check
		/// runs whenever that activation did not succeed, including when a code already existed.
		/// Afterwards, a usable status applies storage, while an invalid status switches the
		/// storage mode.
		/// </summary>
		internal void Activate(bool showDialogs, IWin32Window owner) {
			if (license != null) { license.Dispose(); }
			license = CreateLicense();
			Licence.ConfigureRegistryStorage();
			bool activated = false;
			if (string.IsNullOrEmpty(Licence.LicenseCode)) {
				activated = Licence.ActivateWithDialog(owner, showDialogs);
			}
			if (!activated) {
				Licence.CheckLicenseStatus(showDialogs, owner, false);
			}
			if (Licence.GetActivationClient().IsUsableStatus()) {
				Licence.TryApplyStorage(showDialogs, owner);
			} else if (Licence.GetActivationClient().IsInvalidLicenceStatus()) {
				Licence.SwitchStorageMode();
			}
			// Has an effect only on the first call, because StartUsageReporting returns early once
			// a report exists.
			StartUsageReporting();
		}

		internal ActivationLicense CreateLicense() {
			ActivationLicense newLicense = new ActivationLicense(this.productName, this.productVersion, LicenseStorageMode.ToRegistry, this.licenseKey, this.licensingComponentName, this.companyName);
			newLicense.RegistryStoragePath = ActivationLicense.registryRootPath + LookupString(100) + this.licensingComponentName + LookupString(176084);
			return newLicense;
		}

		/// <summary>
		/// When the service flag is set, reporting stays off regardless of the stored preference.
		/// The app-level "Exited Application" timer starts here and is ended in ClearUsageReport.
		/// </summary>
		private void StartUsageReporting() {
			if (this.usageReport != null) {
				return;
			}
			this.usageReport = new UsageReport();
			if (IsServiceEnabled()) {
				this.usageReportingActive = false;
			} else {
				this.usageReportingActive = IsUsageReportingAllowed();
			}
			if (usageReportingActive) {
				// Sending older files runs on its own thread, so slow uploads do not hold up
				// activation.
				new Thread(new ThreadStart(this.SendPendingReports)).Start();
			}
			this.usageReport.AppName = this.GetProductName();
			// Packs the version into one float, for example 3.2.15 gives 3 + 0.02 + 0.0015 =
			// 3.0215.
			this.usageReport.AppVersion = this.GetProductVersion().Major + this.GetProductVersion().Minor * 0.01f + this.GetProductVersion().Build * 0.0001f;
			this.RecordFeatureStart2("Exited Application");
		}

		private void SaveUsageReportingSetting(bool enabled) {
			try {
				const string valueName = "UsageReportinV";
				RegistryKey key = Registry.CurrentUser.CreateSubKey(GetRegistryKeyPath());
				try {
					// Stored as the text of bool.ToString, which is the form
					// IsUsageReportingAllowed parses back.
					key.SetValue(valueName, enabled.ToString());
				} finally {
					if (key != null) {
						key.Dispose();
					}
				}
			} catch (Exception ex) {
				if (this.Licence != null) {
					this.Licence.WriteLog("Unable to save usage reporting record!");
					this.Licence.LogException(ex);
				}
			}
		}

		/// <summary>
		/// Only checks whether the value exists, not what it holds, so a stored "False" still
		/// counts as present.
		/// </summary>
		internal bool HasUsageReportingKey() {
			bool found = false;
			try {
				const string valueName = "UsageReportinV";
				RegistryKey key = Registry.CurrentUser.OpenSubKey(GetRegistryKeyPath(), false);
				try {
					if (key != null) {
						if (key.GetValue(valueName) != null) {
							found = true;
						}
					}
				} finally {
					if (key != null) {
						key.Dispose();
					}
				}
			} catch (Exception ex) {
				if (this.Licence != null) {
					this.Licence.WriteLog("Unable to retrieve stored licensing record!");
					this.Licence.LogException(ex);
				}
			}
			return found;
		}

		private bool IsUsageReportingAllowed() {
			bool allowed = false;
			try {
				const string valueName = "UsageReportinV";
				RegistryKey key = Registry.CurrentUser.OpenSubKey(GetRegistryKeyPath(), false);
				try {
					if (key != null) {
						object value = key.GetValue(valueName);
						if (value != null) {
							// A value that is not a string or does not parse throws, the catch
							// below logs it, and reporting stays off.
							allowed = bool.Parse((string) value);
						}
					}
				} finally {
					if (key != null) {
						key.Dispose();
					}
				}
			} catch (Exception ex) {
				if (this.Licence != null) {
					this.Licence.WriteLog("Unable to retrieve stored licensing record!");
					this.Licence.LogException(ex);
				}
			}
			return allowed;
		}

		/// <summary>
		/// A missing folder makes GetFiles throw, which the outer catch logs. If at least one file
		/// is sent, the files that failed are deleted too. For example, with 3 files where 1 is
		/// sent, all 3 are removed. If none are sent, every file is kept for the next start.
		/// </summary>
		private void SendPendingReports() {
			try {
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), this.productName);
				UsageReport report = new UsageReport();
				report.AssociatedLicense = this.Licence;
				string[] files = Directory.GetFiles(folder, "*.aizaf");
				List<string> failedFiles = new List<string>();
				bool anySent = false;
				for (int i = 0; i < files.Length; ++i) {
					string file = files[i];
					try {
						if (report.SendToServiceFromFile(file)) {
							anySent = true;
							File.Delete(file);
						} else {
							failedFiles.Add(file);
						}
					} catch (Exception ex) {
						if (this.Licence != null) {
							this.Licence.WriteLog(LookupString(176682));
							this.Licence.LogException(ex);
						}
						failedFiles.Add(file);
					}
				}

				if (anySent) {
					if (failedFiles.Count > 0) {
						foreach (string failedFile in failedFiles) {
							File.Delete(failedFile);
						}
					}
				}
			} catch (Exception ex) {
				if (this.Licence != null) {
					this.Licence.WriteLog("Error seeding usage report service!");
					this.Licence.LogException(ex);
				}
			}
		}


		/// <summary>
		/// The setter writes to the registry on every assignment, so setting it records the user's
		/// choice immediately.
		/// </summary>
		internal bool UsageReportingActive {
			get { return usageReportingActive; }
			set {
				usageReportingActive = value;
				SaveUsageReportingSetting(value);
			}
		}


		/// <summary>
		/// Ends the app-level timer before saving. When reporting is off the report object is kept,
		/// so a later call only records the end again.
		/// </summary>
		internal void ClearUsageReport() {
			if (usageReport != null) {
				this.RecordFeatureEnd2("Exited Application");
				if (usageReportingActive) {
					usageReport.AssociatedLicense = this.Licence;
					SaveUsageReport(usageReport);
					usageReport = null;
				}
			}
		}

		private void SaveUsageReport(UsageReport report) {
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), this.productName);
			// The timestamp goes down to ten-thousandths of a second, and FileMode.Create would
			// overwrite a file with the same name.
			string fileName = "UsageInfo" + DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".aizaf";
			// Folder creation sits outside the try, so failures here reach the caller.
			if (!Directory.Exists(folder)) {
				Directory.CreateDirectory(folder);
			}
			string filePath = Path.Combine(folder, fileName);
			try {
				using (FileStream stream = new FileStream(filePath, FileMode.Create)) {
					report.Save(stream);
				}
			} catch (Exception ex) {
				if (this.Licence != null) {
					this.Licence.WriteLog("Error saving usage report!");
					this.Licence.LogException(ex);
				}
			}
		}

		/// <summary>
		/// Each Record method reads the property rather than the field; the getter has no side
		/// effects, so only the cached flag decides.
		/// </summary>
		internal void RecordFeature2(string featureName) {
			if (UsageReportingActive) {
				usageReport.RecordFeature(featureName);
			}
		}

		internal void RecordFeatureWithData(string featureName, Dictionary<string, string> data) {
			if (UsageReportingActive) {
				UsageReportFeature feature = usageReport.RecordFeature(featureName);
				foreach (KeyValuePair<string, string> entry in data) {
					feature.CustomData.Add(entry.Key, entry.Value);
				}
			}
		}

		internal void RecordFeatureStart2(string featureName) {
			if (UsageReportingActive) {
				usageReport.RecordFeatureStart(featureName);
			}
		}

		internal void RecordFeatureEnd2(string featureName) {
			if (UsageReportingActive) {
				usageReport.RecordFeatureEnd(featureName);
			}
		}

		internal void CheckForUpdates(bool serverContactRequired, IWin32Window owner) {
			ShowUpdateDialog(serverContactRequired, owner);
		}

		/// <summary>
		/// Returns true whenever the user clicks OK, even if the form's licence is not usable. The
		/// held licence is replaced, and storage applied, only when that licence is usable.
		/// </summary>
		internal bool ShowRegistrationDialog(IWin32Window owner) {
			Licensing2.LicenceForm form = null;
			bool registered = false;
			try {
				form = new Licensing2.LicenceForm(this);
				form.Version = this.productVersion.ToString();
				form.SetWebsiteUrl(registrationUrl);

				if (form.ShowDialog(owner) == DialogResult.OK) {
					if (form.GetModel().GetActivationClient().IsUsableStatus()) {
						if (license != null) {
							license.Dispose();
						}
						license = form.GetModel();
						this.Licence.TryApplyStorage(false, owner);
					}
					registered = true;
				}
			}
			finally {
				if (form != null) { form.Dispose(); }
			}
			return registered;
		}

		internal void ShowUpdateDialog(bool serverContactRequired, IWin32Window owner) {
			var form = new LicenceDialogs.LicenceForm(this, serverContactRequired);
			try {
				form.Version = this.productVersion.ToString();
				form.SetWebsiteUrl(this.updateUrl);
				form.ShowDialog(owner);
			}
			finally {
				if (form != null) { form.Dispose(); }
			}
		}

		/// <summary>
		/// Works only on a currently valid licence. It writes the flag value, shows the phone form
		/// only when a contact phone is set, then resets storage, state, evaluation info and the
		/// code. It finally calls Activate with dialogs so the user can activate again.
		/// </summary>
		internal bool Deactivate(IWin32Window parentWindow) {
			bool isDeactivated = false;
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			if (Licence.IsLicenseValid()) {
				bool flagWritten = false;
				try {
					Licence.WriteFlagValue();
					flagWritten = true;
				}
				catch (Exception ex) {
					if (Licence != null) {
						Licence.WriteLog("Error releasing activation!");
						Licence.LogException(ex);
					}
				}
				if (!string.IsNullOrEmpty(Licence.GetContactPhone())) {
					// flagWritten tells the form whether the flag write above succeeded.
					using (var form = new LicenseForm(this, flagWritten)) {
						form.ShowDialog(parentWindow);
					}
				}
				Licence.SwitchStorageMode();
				Licence.ResetState();
				Licence.ResetEvaluationInfo();
				Licence.LicenseCode = "";
				deactivated = true;
				isDeactivated = true;
				MessageBox.Show(LookupString(177176), LookupString(177176), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				Activate(true, null);
			} else {
				MessageBox.Show(LookupString(177218), LookupString(177362), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			return isDeactivated;
		}

		/// <summary>
		/// Enables reporting only on first use, so a choice already stored in the registry is never
		/// overwritten. initialized is set only on this path.
		/// </summary>
		internal void EnableUsageReporting(IWin32Window owner) {
			if (this.HasUsageReportingKey()) { return; }
			this.UsageReportingActive = true;
			initialized = true;
		}

		internal void ShowAboutDialog(IWin32Window owner) {
			StatusDialog dialog = null;
			try {
				dialog = new StatusDialog(this);
				dialog.ShowDialog(owner);
			}
			finally {
				if (dialog != null) { dialog.Dispose(); }
			}
		}

		internal void ShowLicenseInfoDialog(IWin32Window owner) {
			StatusDialog statusDialog = null;
			try {
				statusDialog = new StatusDialog(this);
				statusDialog.ShowDialog(owner);
			}
			finally {
				if (statusDialog != null) { statusDialog.Dispose(); }
			}
			// When the client says to record status, the update dialog takes over and the
			// activation dialog is skipped.
			if (Licence.GetActivationClient().ShouldRecordStatus()) {
				this.CheckForUpdates(Licence.GetActivationClient().IsServerContactRequired(), owner);
				return;
			}
			// The activation dialog appears only after EnableUsageReporting has set initialized.
			if (!this.IsInitialized()) {
				return;
			}
			ActivationDialog activationDialog = null;
			try {
				activationDialog = new ActivationDialog();
				activationDialog.ShowDialog(owner);
			}
			finally {
				if (activationDialog != null) { activationDialog.Dispose(); }
			}
		}

		/// <summary>
		/// Checks a newly built licence rather than the held one, so the answer comes from what is
		/// stored in the registry.
		/// </summary>
		internal bool IsLicenseValid() { return CreateLicense().IsLicensedInRegistry(); }

		/// <summary>
		/// Every string lookup in this class goes through this call, so ids must match the table
		/// loaded by InitializeStringTable.
		/// </summary>
		internal static string LookupString(int id) {
			return ResourceStrings.xhw(id);
		}

		internal static void InitializeStringTable() {
			ResourceStrings.xhr();
		}
	}
}
