/*
 * Starts the application and decides which window to open. Main caches the process id, sets the
 * log folder and the logger from formatted resource strings, and loads the settings file. It then
 * enables logging to file if that is allowed. A numeric first argument decides the window: a
 * non-negative number opens CaptureOverlayForm directly for that screen index. Otherwise the
 * MainForm screen picker runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Logging;
using App.Paths;
using aq;
using ay;
using Configuration;
using Forms;
using Metadata;
using ScreenPicker;

namespace Launcher
{
	internal abstract class Program
	{
		/// <summary>
		/// Set once by Main before anything else runs; GetProcessId returns this cached value,
		/// which stays 0 until then.
		/// </summary>
		private static int processId;

		public static int GetProcessId()
		{
			return processId;
		}

		[STAThread]
		private static void Main(string[] args)
		{
			bool flag;
			int num;
			int InputScreenFromCommandLine;

			// Captured first because Log.Initialize below receives it.
			processId = Process.GetCurrentProcess().Id;

			LogPaths.Initialize(
				string.Format(ResourceStrings.aqv(2780),
					Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar));

			Log.Initialize(
				string.Format(ResourceStrings.aqv(2902),
					Path.GetTempPath(), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar),
				ResourceStrings.aqv(3008),
				processId);

			// Must follow LogPaths.Initialize, since the settings file path comes from
			// LogPaths.GetFilePath.
			LoadConfigurationSettings();

			if (Log.AllowLoggingToFile)
			{
				Log.PrepareLogFile();
			}

			Log.LogEntry(
				ResourceStrings.aqv(3072),
				ViewOptions.GetLayout(),
				Log.LogLevel.Information,
				ResourceStrings.aqv(3108),
				ResourceStrings.aqv(3236),
				43);

			// -1 means no valid screen; flag true means show the picker.
			InputScreenFromCommandLine = -1;
			flag = true;

			// Example with three screens: "2" opens the overlay on screen 2. "7" sets the index to
			// -1 but still clears flag, so the overlay receives -1. "-1" or non-numeric text keeps
			// the picker.
			if (args.Length != 0 && int.TryParse(args[0], out num))
			{
				if (num >= 0 && num < Screen.AllScreens.Length)
				{
					InputScreenFromCommandLine = num;
				}
				else
				{
					InputScreenFromCommandLine = -1;
				}

				if (num >= 0)
				{
					flag = false;
				}
			}

			// Both calls must precede creation of the first form.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			if (flag)
			{
				Application.Run(new MainForm());
				return;
			}

			Application.Run(new CaptureOverlayForm(InputScreenFromCommandLine));
		}

		/// <summary>
		/// Returns quietly when LoadDocument yields null. The reader runs only when TryValidate
		/// succeeds, so nothing from an invalid file is applied.
		/// </summary>
		private static void LoadConfigurationSettings()
		{
			SettingsFile settingsFile = new SettingsFile((string)LogPaths.GetFilePath());
			XElement globalConfigurationSettings = settingsFile.LoadDocument();
			if (globalConfigurationSettings == null)
			{
				return;
			}
			else
			{
				if (settingsFile.TryValidate())
				{
					new ConfigReader().ahv(globalConfigurationSettings);
				}
			}
		}
	}
}
