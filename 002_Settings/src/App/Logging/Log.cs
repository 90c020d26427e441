/*
 * Static logger that writes formatted entries to a log file and to the console. Each entry is
 * filtered by a global on/off flag per destination and by the write mode and level threshold of
 * the LogEvent being logged. The static constructor builds the option and sink objects. Initialize
 * stores the directory, name and level, and must run before PrepareLogFile, because PrepareLogFile
 * uses the lock that Initialize creates; PrepareLogFile then builds the file path and writes a
 * header. Callers either log directly with LogEntry, or first get a LogRoute from CreateRoute and
 * write through it so the filtering is done once. File appends go through AppendToLogFile under a
 * write lock; console writes take no lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Routing;
using App.Sinks.Detail;
using App.Sinks.Error;
using App.Sinks.General;
using App.Sinks.Info;
using App.Sinks.Trace;
using App.Sinks.Verbose;
using App.Sinks.Warning;
using ay;
using az;
using LogEvents;
using Logging;
using Metadata;
using Settings.Color;
using Settings.Editor;
using Settings.Export;
using Settings.Font;
using Settings.General;
using Settings.Graphics;
using Settings.Keyboard;
using Settings.Layout;
using Settings.Logging;
using Settings.Network;
using Settings.Plugin;
using Settings.Print;
using Settings.Processing;
using Settings.Render;
using Settings.Search;
using Settings.Security;
using Settings.Spelling;
using Settings.Startup;
using Settings.Theme;
using Settings.Toolbar;
using Settings.Update;

namespace App.Logging
{ 
	public abstract class Log
	{
		private static readonly object updateOptions;

		private static readonly object printOptions;

		private static readonly object generalOptions;

		private static readonly object layoutOptions;

		private static readonly object keyboardOptions;

		private static readonly object loggingOptions;

		private static readonly object networkOptions;

		private static readonly object securityOptions;

		private static readonly object spellingOptions;

		private static readonly object themeOptions;

		private static readonly object colorOptions;

		private static readonly object exportOptions;

		private static readonly object fontOptions;

		private static readonly object processingOptions;

		private static readonly object searchOptions;

		private static readonly object pluginOptions;

		private static readonly object editorOptions;

		private static readonly object renderOptions;

		private static readonly object detailSink;

		private static readonly object toolbarOptions;

		private static readonly object viewOptions;

		private static readonly object verboseSink;

		private static readonly object graphicsOptions;

		private static readonly object startupOptions;

		private static readonly object errorSink;

		private static readonly object infoSink;

		private static readonly object warningSink;

		private static readonly object generalSink;

		private static readonly object traceSink;

		/// <summary>
		/// Filled by Initialize with thirteen of the objects built in the static constructor, each
		/// cast to LogTarget; null until Initialize runs.
		/// </summary>
		private static List<LogTarget> s_allLogSources;

		private static object logFilePath;

		/// <summary>
		/// Created by Initialize with NoRecursion, so a thread that already holds it cannot enter
		/// it again; it guards every append to the log file.
		/// </summary>
		private static ReaderWriterLockSlim fileLock;

		private static DateTime startTime;

		/// <summary>
		/// Time of the previous file entry (the next field does the same for the console), used for
		/// the elapsed-seconds value. Both start at startTime, so the first entry shows the time
		/// since initialization.
		/// </summary>
		private static DateTime lastFileEntryTime;

		private static DateTime lastConsoleEntryTime;

		private static bool isLogDirectoryReady;

		private static object logDirectory;

		private static object applicationName;

		/// <summary>
		/// Level passed to Initialize; it goes into the file name and the header, but the filtering
		/// never reads it and uses each LogEvent's own thresholds instead.
		/// </summary>
		private static int logLevel;

		private static bool isInitialized;

		private static bool isLogFilePrepared;

		/// <summary>
		/// Returns the list itself rather than a copy, so a caller's changes affect it; null before
		/// Initialize.
		/// </summary>
		public static IEnumerable<LogTarget> GetActiveSinks() {
			return s_allLogSources;
		}

		public static bool AllowLoggingToConsole { get; set; }

		public static bool AllowLoggingToFile { get; set; }

		public static bool IsLogDirectoryReady() {
			return isLogDirectoryReady;
		}

		public static string GetLogFilePath() {
			// Null until PrepareLogFile has run.
			return (string)logFilePath;
		}

		public static int GetLogLevel() {
			return logLevel;
		}

		/// <summary>
		/// Only the first call has effect; later calls return at once, even with other arguments.
		/// Both output flags are reset to false here, so callers must set AllowLoggingToConsole or
		/// AllowLoggingToFile afterwards before anything is written.
		/// </summary>
		public static void Initialize(object directory, object name, int level) {
			if (isInitialized) {
				return;
			}

			logLevel = level;
			logDirectory = directory;
			applicationName = name;
			isLogDirectoryReady = false;
			isLogFilePrepared = false;
			fileLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
			AllowLoggingToFile = false;
			AllowLoggingToConsole = false;
			s_allLogSources = new List<LogTarget> { (LogTarget)editorOptions, (LogTarget)renderOptions, (LogTarget)detailSink, (LogTarget)toolbarOptions, (LogTarget)viewOptions, (LogTarget)verboseSink, (LogTarget)startupOptions, (LogTarget)graphicsOptions, (LogTarget)errorSink, (LogTarget)infoSink, (LogTarget)generalSink, (LogTarget)warningSink, (LogTarget)traceSink };
			startTime = DateTime.Now;
			lastFileEntryTime = startTime;
			lastConsoleEntryTime = startTime;
			isInitialized = true;
		}

		/// <summary>
		/// Runs once. The path is logDirectory joined by plain concatenation with a name formatted
		/// from applicationName, the start timestamp and logLevel, so logDirectory must end with a
		/// separator for the file to land inside it. If the parent folder is missing, a message box
		/// is shown and the folder is then created. The header is appended even when
		/// AllowLoggingToFile is false.
		/// </summary>
		public static void PrepareLogFile() {
			if (isLogFilePrepared) {
				return;
			}

			string timestamp = string.Format(ResourceStrings.GetString(4328), (object)startTime);
			logFilePath = string.Concat((string)logDirectory, string.Format(ResourceStrings.GetString(4386), applicationName, timestamp, (object)logLevel));
			string directory = System.IO.Path.GetDirectoryName((string)logFilePath);
			if (!System.IO.Directory.Exists(directory)) {
				MessageBox.Show(
					string.Concat(new string[] { ResourceStrings.GetString(4434), Environment.NewLine, ResourceStrings.GetString(4468), directory, ResourceStrings.GetString(4468), Environment.NewLine, ResourceStrings.GetString(4474),
						Environment.NewLine, ResourceStrings.GetString(4508) }), ResourceStrings.GetString(4542), MessageBoxButtons.OK);
				System.IO.Directory.CreateDirectory(directory);
			}

			AppendToLogFile(string.Format(ResourceStrings.GetString(4568), (object)startTime, (object)logLevel, Environment.NewLine));
			isLogDirectoryReady = true;
			isLogFilePrepared = true;
		}

		public static void LogEntry(object message, object logEvent, LogLevel level, [CallerFilePath] string strCallingFilePath = "",
			[CallerMemberName] string strCallingMemberName = "", [CallerLineNumber] int callerLineNumber = 0) {
			// Early exit before the event is cast or its target is read.
			if (!AllowLoggingToConsole && !AllowLoggingToFile) {
				return;
			}

			LogEvent source = (LogEvent)logEvent;
			LogTarget.WriteMode consoleMode = source.GetTarget().AllowWriteToConsole;
			LogTarget.WriteMode fileMode = source.GetTarget().AllowWriteToFile;
			// A destination is used when its global flag is on and the target's mode is Always, or
			// Default with the message level at or below the event's threshold. For example, a
			// Warning (3) threshold lets Error (2) through and stops Information (4). Any other
			// mode blocks that destination.
			bool writeToConsole = AllowLoggingToConsole
				&& (consoleMode == LogTarget.WriteMode.Always || consoleMode == LogTarget.WriteMode.Default && level <= source.GetConsoleLevel());
			bool writeToFile = AllowLoggingToFile
				&& (fileMode == LogTarget.WriteMode.Always || fileMode == LogTarget.WriteMode.Default && level <= source.GetFileLevel());
			if (!writeToFile && !writeToConsole) {
				return;
			}

			// Caller details, the time and the thread and task ids are taken once and shared by
			// both outputs; taskId is -1 outside a task.
			string fileName = System.IO.Path.GetFileName(strCallingFilePath);
			DateTime now = DateTime.Now;
			int managedThreadId = Thread.CurrentThread.ManagedThreadId;
			int? currentTaskId = Task.CurrentId;
			int taskId = currentTaskId.HasValue ? currentTaskId.GetValueOrDefault() : -1;
			if (writeToFile) {
				// Each destination keeps its own previous-entry time, so the elapsed value counts
				// from the last entry written to that same destination. For example, a file entry
				// written 2.5 seconds after the previous file entry records 2.5.
				TimeSpan sinceLastFileEntry = now - lastFileEntryTime;
				lastFileEntryTime = now;
				AppendToLogFile(FormatFileEntry(now, sinceLastFileEntry, managedThreadId, taskId, message, logEvent, level, fileName, strCallingMemberName, callerLineNumber));
			}

			if (writeToConsole) {
				TimeSpan sinceLastConsoleEntry = now - lastConsoleEntryTime;
				lastConsoleEntryTime = now;
				Console.WriteLine(FormatConsoleEntry(now, sinceLastConsoleEntry, managedThreadId, taskId, message, logEvent, level, fileName, strCallingMemberName, callerLineNumber));
			}
		}

		/// <summary>
		/// The caller attributes fill in the file, member and line here; WriteRouted has no such
		/// attributes, so the values are passed on explicitly.
		/// </summary>
		public static void LogRouted(object message, LogRoute route, [CallerFilePath] string strCallingFilePath = "",
			[CallerMemberName] string strCallingMemberName = "", [CallerLineNumber] int callerLineNumber = 0) {
			WriteRouted(message, route, strCallingFilePath, strCallingMemberName, callerLineNumber);
		}

		public static void WriteRouted(object message, LogRoute route, string strCallingFilePath = "", string strCallingMemberName = "",
			int callerLineNumber = 0) {
			// Only the route's own flags are checked, not AllowLoggingToConsole or
			// AllowLoggingToFile. A route therefore keeps the decision made when CreateRoute built
			// it, even if those flags change later.
			if (!route.IsWriteEnabled()) {
				return;
			}

			string fileName = System.IO.Path.GetFileName(strCallingFilePath);
			DateTime now = DateTime.Now;
			int managedThreadId = Thread.CurrentThread.ManagedThreadId;
			int? currentTaskId = Task.CurrentId;
			int taskId = currentTaskId.HasValue ? currentTaskId.GetValueOrDefault() : -1;
			if (route.IsFileEnabled()) {
				TimeSpan sinceLastFileEntry = now - lastFileEntryTime;
				lastFileEntryTime = now;
				AppendToLogFile(FormatFileEntry(now, sinceLastFileEntry, managedThreadId, taskId, message, route.GetSource(),
					route.GetLevel(), fileName, strCallingMemberName, callerLineNumber));
			}

			if (route.IsConsoleEnabled()) {
				TimeSpan sinceLastConsoleEntry = now - lastConsoleEntryTime;
				lastConsoleEntryTime = now;
				Console.WriteLine(FormatConsoleEntry(now, sinceLastConsoleEntry, managedThreadId, taskId, message, route.GetSource(),
					route.GetLevel(), fileName, strCallingMemberName, callerLineNumber));
			}
		}

		/// <summary>
		/// Applies the same filter as LogEntry once and stores the result. It returns null when
		/// neither destination would write, so callers can test for null and skip building the
		/// message.
		/// </summary>
		public static LogRoute? CreateRoute(object logEvent, LogLevel level) {
			LogEvent source = (LogEvent)logEvent;
			LogTarget.WriteMode consoleMode = source.GetTarget().AllowWriteToConsole;
			bool writeToConsole = AllowLoggingToConsole
				&& (consoleMode == LogTarget.WriteMode.Always || consoleMode == LogTarget.WriteMode.Default && level <= source.GetConsoleLevel());
			LogTarget.WriteMode fileMode = source.GetTarget().AllowWriteToFile;
			bool writeToFile = AllowLoggingToFile
				&& (fileMode == LogTarget.WriteMode.Always || fileMode == LogTarget.WriteMode.Default && level <= source.GetFileLevel());
			if (!writeToConsole && !writeToFile) {
				return null;
			}

			return new LogRoute(writeToConsole, writeToFile, source, level);
		}

		/// <summary>
		/// Serialises appends with the write lock. If the append throws, file logging is switched
		/// off for the rest of the run, and the exception's type and message are shown in a message
		/// box. The box appears after the lock is released, so the modal box does not keep other
		/// writers waiting.
		/// </summary>
		private static void AppendToLogFile(object text) {
			Exception failure = null;
			fileLock.EnterWriteLock();
			try {
				System.IO.File.AppendAllText((string)logFilePath, (string)text);
			} catch (Exception ex) {
				AllowLoggingToFile = false;
				failure = ex;
			} finally {
				fileLock.ExitWriteLock();
			}
			if (failure != null) {
				MessageBox.Show(string.Concat(new string[] { ResourceStrings.GetString(4698), failure.GetType().ToString(), ResourceStrings.GetString(4784), failure.Message, ResourceStrings.GetString(4794), Environment.NewLine, ResourceStrings.GetString(4802) }),
					ResourceStrings.GetString(5190), MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Fills the resource format with, in order: level, timestamp, elapsed seconds, thread id,
		/// task id, the target's format value, the event's source, file name, member, line, message
		/// and a newline. The newline is needed because AppendAllText adds none.
		/// </summary>
		private static string FormatFileEntry(DateTime dateTime, TimeSpan timeSpan, int managedThreadId, int taskId, object message, object logEvent,
			LogLevel level, object fileName, object memberName, int callerLineNumber) {
			LogEvent source = (LogEvent)logEvent;
			return string.Format(ResourceStrings.GetString(5230), new object[] { level, dateTime, timeSpan.TotalSeconds, managedThreadId, taskId,
				source.GetTarget().GetFormat(), source.GetSource(), fileName, memberName, callerLineNumber, message, Environment.NewLine });
		}

		/// <summary>
		/// Console variant with fewer fields: no timestamp, file name, line number or newline,
		/// since Console.WriteLine ends the line.
		/// </summary>
		private static string FormatConsoleEntry(DateTime dateTime, TimeSpan timeSpan, int managedThreadId, int taskId, object message, object logEvent,
			LogLevel level, object fileName, object memberName, int callerLineNumber) {
			LogEvent source = (LogEvent)logEvent;
			return string.Format(ResourceStrings.GetString(5440), new object[] { level, timeSpan.TotalSeconds, managedThreadId, taskId,
				source.GetTarget().GetFormat(), source.GetSource(), memberName, message });
		}

		/// <summary>
		/// Runs before any static member of Log is used: ResourceStrings.Initialize and
		/// Bootstrapper.Run come first, then each option and sink object is created once.
		/// </summary>
		static Log() {
			ResourceStrings.Initialize();
			Bootstrapper.Run();
			updateOptions = new UpdateOptions();
			printOptions = new PrintOptions();
			generalOptions = new GeneralOptions();
			layoutOptions = new LayoutOptions();
			keyboardOptions = new KeyboardOptions();
			loggingOptions = new LoggingOptions();
			networkOptions = new NetworkOptions();
			securityOptions = new SecurityOptions();
			spellingOptions = new SpellingOptions();
			themeOptions = new ThemeOptions();
			colorOptions = new ColorOptions();
			exportOptions = new ExportOptions();
			fontOptions = new FontOptions();
			processingOptions = new ProcessingOptions();
			searchOptions = new SearchOptions();
			pluginOptions = new PluginOptions();
			editorOptions = new EditorOptions();
			renderOptions = new RenderOptions();
			detailSink = new DetailSink();
			toolbarOptions = new ToolbarOptions();
			viewOptions = new ViewOptions();
			verboseSink = new VerboseSink();
			graphicsOptions = new GraphicsOptions();
			startupOptions = new StartupOptions();
			errorSink = new ErrorSink();
			infoSink = new InfoSink();
			warningSink = new WarningSink();
			generalSink = new GeneralSink();
			traceSink = new TraceSink();
		}

		/// <summary>
		/// Lower values are more severe; the filters pass a message whose level is numerically at
		/// or below the threshold.
		/// </summary>
		public enum LogLevel
		{
			None = 0,
			FatalError = 1,
			Error = 2,
			Warning = 3,
			Information = 4,
			Detail = 5,
			Verbose = 6,
			DebugInformation = 7,
			DebugDetail = 8,
			DebugVerbose = 9
		}
	}
}
