/*
 * Starts the WinForms editor. The static constructor builds one LicenseManager from resource
 * strings. Main then sets up logging, debug settings, temp folders, error reporting and the
 * graphics drawing method, and runs EditorForm until it closes. Other code reads the stored
 * process id, the licence queries and the version through static getters. It can also subscribe to
 * Stopped, which RaiseStopped fires.
 */
namespace App.Startup {
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Xml.Linq;
	using App.Editor2;
	using App.Layouts;
	using App.Logging.Engine;
	using App.Logging.Paths;
	using App.Storage;
	using Bootstrap;
	using go;
	using Host;
	using ko;
	using kv;
	using Licensing;
	using RegistrySettings;
	using global::Resources2;
	using Resources3;

	internal abstract class AppLauncher {
		/// <summary>
		/// Static, so handlers stay attached until RemoveStopped is called; RaiseStopped fires it
		/// with a null sender.
		/// </summary>
		private static event EventHandler<EventArgs> Stopped = null;
		private static readonly String licenseData1;
		private static readonly String licenseData2;
		private static readonly String licenseData3;
		private static readonly LicenseManager licenseManager;
		private static int processId;

		public static void AddStopped(EventHandler<EventArgs> handler) {
			AppLauncher.Stopped += handler;
		}

		public static void RemoveStopped(EventHandler<EventArgs> handler) {
			AppLauncher.Stopped -= handler;
		}

		public static LicenseManager GetAppInfo() {
			return AppLauncher.licenseManager;
		}

		/// <summary>
		/// Returns true when the licence manager reports no valid licence.
		/// </summary>
		public static bool IsInfoFlagClear() {
			return !AppLauncher.licenseManager.HasValidLicence();
		}

		public static String GetInfoValue() {
			return AppLauncher.licenseManager.GetLicenseeDetails();
		}

		private static String GetProductName() {
			return ResourceStrings.GetString(1488);
		}

		public static String BuildStoragePath() {
			// Fills the resource format with the product name, the assembly version and the
			// current licence status, each read at call time.
			return String.Format(ResourceStrings.GetString(32070), AppLauncher.GetProductName(), AppLauncher.ApplicationVersion, AppLauncher.licenseManager.GetLicenseStatus());
		}

		public static Version ApplicationVersion {
			get {
				return Assembly.GetExecutingAssembly().GetName().Version;
			}
		}

		public static int GetProcessId() {
			return AppLauncher.processId;
		}

		/// <summary>
		/// Runs before the first use of any AppLauncher member, including Main. It initializes the
		/// string table and the resolver before the resource strings below are read and passed to
		/// LicenseManager.
		/// </summary>
		static AppLauncher() {
			ResourceStrings.Initialize();
			EmbeddedResourceResolver.EnsureRegistered();
			AppLauncher.licenseData1 = ResourceStrings.GetString(32526);
			AppLauncher.licenseData2 = ResourceStrings.GetString(32628);
			AppLauncher.licenseData3 = ResourceStrings.GetString(32778);
			AppLauncher.licenseManager = new LicenseManager(ResourceStrings.GetString(32914), AppLauncher.licenseData1, ResourceStrings.GetString(18512), ResourceStrings.GetString(33286), Assembly.GetExecutingAssembly().GetName().Version, AppLauncher.licenseData2, AppLauncher.licenseData3, false);
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(String[] args) {
			EmbeddedResourceResolver.EnsureRegistered();
			Application.EnableVisualStyles();
			// WinForms accepts this call only before the first window is created.
			Application.SetCompatibleTextRenderingDefault(false);
			Process currentProcess = Process.GetCurrentProcess();

			// Stored before Logger.Initialize, which receives it.
			AppLauncher.processId = currentProcess.Id;

			LogDirectory.SetDirectory(String.Format(ResourceStrings.GetString(32098), Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar));
			Logger.Initialize(String.Format(ResourceStrings.GetString(32220), Path.GetTempPath(), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar), ResourceStrings.GetString(32326), AppLauncher.processId);

			// Reads from LogDirectory.GetDirectory, so it must follow SetDirectory; it also runs
			// before the AllowLoggingToFile check below.
			AppLauncher.LoadDebugSettings();

			if (Logger.AllowLoggingToFile) {
				Logger.ReportFailure();
			}

			Logger.Log(ResourceStrings.GetString(32364), LayoutOptions.GetGridLayout(), Logger.LogLevel.Information, ResourceStrings.GetString(32400), ResourceStrings.GetString(32514), 92);

			AppLauncher.CreateTempDirectory();

			ErrorReporter.Attach(currentProcess);

			Application.ThreadException += (sender, e) => ErrorReporter.Go(e.Exception);
			// CatchException sends UI-thread exceptions to the ThreadException handler above.
			// WinForms allows this mode to be set only before any control is created, so it comes
			// before new EditorForm.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			InitGuard.EnsureInitialized();
			AppDomain.CurrentDomain.UnhandledException += (sender, e) => ErrorReporter.Go(e.ExceptionObject as Exception);

			GraphicsSystem.ResetGraphicsSystem(RegistryPersistence.ReadGraphicsDrawingMethodFromRegistry(ResourceStrings.GetString(2940)));

			// Create an instance of our application form and run it.
			EditorForm mainForm = new EditorForm();

			// Only the first argument is used; any further arguments are ignored.
			if (args.Length != 0) {
				AppSettingsStore.SetCurrentLabel(args[0]);
			}

			Application.Run(mainForm);

			// Reached once Application.Run returns, after the main form has closed.
			mainForm.ApplicationExitedNormally();
		}

		public static void RaiseStopped() {
			// Copied to a local first, so a handler removed on another thread between the null
			// check and the call cannot leave a null delegate to invoke.
			EventHandler<EventArgs> handler = AppLauncher.Stopped;
			if (handler != null) {
				handler.Invoke(null, EventArgs.Empty);
			}
		}

		private static void LoadDebugSettings() {
			XmlSettingsFile settingsFile = new XmlSettingsFile(LogDirectory.GetDirectory());
			XElement settingsElement = settingsFile.Load();
			if (settingsElement != null) {
				// The debugging preferences are read only when Load returns an element and TryLoad
				// also succeeds; otherwise nothing is read.
				if (settingsFile.TryLoad()) {
					new DebugSettingsLoader().readDebuggingPreferences(settingsElement);
				}
			}
		}

		private static void CreateTempDirectory() {
			// Both folders are built from the system temp path and created in this order, each
			// only when it does not yet exist.
			String appTempPath = String.Format(ResourceStrings.GetString(33310), Path.GetTempPath(), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
			if (!Directory.Exists(appTempPath)) {
				Directory.CreateDirectory(appTempPath);
			}

			String tempPath = String.Format(ResourceStrings.GetString(33382), Path.GetTempPath(), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
			if (!Directory.Exists(tempPath)) {
				Directory.CreateDirectory(tempPath);
			}
		}
	}
}
