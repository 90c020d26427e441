using System;
using System.IO;
using System.Linq;
using App.Layouts;
using App.Storage;
using jr;
using ko;
using kp;
using Xunit;
using ResourceText = Resources3.ResourceStrings;
using Engine = App.Logging.Engine.Logger;
using OutputMode = App.Logging.Logger.OutputMode;

namespace Tests.Infrastructure
{
	public class LoggingTests
	{
		[Fact]
		public void FileLoggingWritesTheLogInTheFolderGivenAtStart()
		{
			// The log folder as AppLauncher.Main gives it; it is made first, as the program asks
			// the user before making it.
			string folder = string.Format(ResourceText.GetString(32220), Path.GetTempPath(), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar);
			Directory.CreateDirectory(folder);
			Engine.Initialize(folder, ResourceText.GetString(32326), 1);
			Engine.AllowLoggingToFile = true;
			// The file's length after this is the baseline that a filtered-out entry must not
			// change.
			Engine.ReportFailure();
			string logFile = Engine.GetLogFilePath();
			// The folder string ends in a separator and GetDirectoryName drops it, so one is added
			// back before comparing.
			Assert.Equal(folder, Path.GetDirectoryName(logFile) + Path.DirectorySeparatorChar);
			long headerLength = new FileInfo(logFile).Length;

			LayoutOptions.GetGridLayout().GetLogger().AllowWriteToFile = OutputMode.Default;
			Engine.Log("entry", LayoutOptions.GetGridLayout(), Engine.LogLevel.Verbose);
			// A Verbose entry in Default mode writes nothing to the file.
			Assert.Equal(headerLength, new FileInfo(logFile).Length);
			// A unique message, so Single finds exactly one line even if the log file already held
			// entries.
			string message = "entry " + Guid.NewGuid().ToString("N");
			Engine.Log(message, LayoutOptions.GetGridLayout(), Engine.LogLevel.Error);

			// The entry is a line of its own that carries its level and the message.
			string line = File.ReadAllLines(logFile).Single(l => l.Contains(message));
			Assert.Contains(Engine.LogLevel.Error.ToString(), line);
			Engine.AllowLoggingToFile = false;
		}

		[Fact]
		public void DebugSettingsSavedToTheSettingsFileLoadBack()
		{
			string path = Path.Combine(Path.GetTempPath(), "debug-" + Guid.NewGuid().ToString("N") + ".xml");
			var category = CategoryAppender.GetAuditSettings().GetLogger();
			category.AllowWriteToConsole = OutputMode.Always;
			CategoryAppender.GetAuditSettings().SetFormatter(Engine.LogLevel.DebugDetail);
			Engine.AllowLoggingToConsole = true;
			new XmlSettingsFile(path).Save2(new DebugSettingsWriter().BuildSettingsXml());

			// Every setting is turned the other way after saving, so the assertions can only pass
			// if the load brings the saved values back.
			category.AllowWriteToConsole = OutputMode.Never;
			CategoryAppender.GetAuditSettings().SetFormatter(Engine.LogLevel.Error);
			Engine.AllowLoggingToConsole = false;
			// As the start and the diagnostics window's load button do: applied once TryLoad accepts it.
			XmlSettingsFile file = new XmlSettingsFile(path);
			Assert.True(file.TryLoad());
			new DebugSettingsLoader().readDebuggingPreferences(file.Load());

			Assert.True(Engine.AllowLoggingToConsole);
			Assert.Equal(OutputMode.Always, category.AllowWriteToConsole);
			Assert.Equal(Engine.LogLevel.DebugDetail, CategoryAppender.GetAuditSettings().GetFormatter());
			// Static state is reset so later tests do not log to the console.
			Engine.AllowLoggingToConsole = false;
		}
	}
}
