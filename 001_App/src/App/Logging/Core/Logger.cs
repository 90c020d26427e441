/*
 * Routes log messages to one log file and to the console, filtering each message by the target's
 * output modes and level thresholds. Engine.Logger keeps all its state in static fields.
 * Initialize must run first to store the settings and create the write lock. The two Allow
 * properties must then be turned on, and ReportFailure builds the file path and writes the header
 * before the first file entry. A message goes through Log directly, or through CreateDispatch,
 * which stores the filter decision in a LogDispatch whose Write or Dispatch later calls
 * WriteEntry; the appender classes each create one category instance and its named targets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Logging.Core;
using App.Logging.Targets;
using Resources3;

namespace App.Logging.Core
{
    /// <summary>
    /// Holds a filter decision already made by CreateDispatch: which outputs to use, the target and
    /// the level. A caller can write several messages without evaluating the modes and thresholds
    /// again. The flags are copied when the value is created, so later changes to
    /// AllowLoggingToFile or AllowLoggingToConsole do not reach an existing dispatch.
    /// </summary>
    public readonly struct LogDispatch
    {
        public LogDispatch(bool allowLogToConsole, bool allowLogToFile, LogTarget loggingScopeInfo, App.Logging.Engine.Logger.LogLevel loggingLevel)
        {
            this._allowLogToConsole = allowLogToConsole;
            _allowLogToFile = allowLogToFile;
            _loggingScopeInfo = loggingScopeInfo;
            this._loggingLevel = loggingLevel;
        }

        /// <summary>
        /// False only when both outputs are off. CreateDispatch never builds such a value, but
        /// default(LogDispatch) has both flags false, so WriteEntry returns at once for it.
        /// </summary>
        public bool IsActive()
        {
            return this._allowLogToConsole || this._allowLogToFile;
        }

        public bool GetConsoleEnabled()
        {
            return this._allowLogToConsole;
        }

        public bool GetFileEnabled()
        {
            return this._allowLogToFile;
        }

        public LogTarget GetSettings()
        {
            return this._loggingScopeInfo;
        }

        public App.Logging.Engine.Logger.LogLevel GetLevel()
        {
            return this._loggingLevel;
        }

        /// <summary>
        /// The caller attributes are filled at the call site of Write, not inside it, and are
        /// passed on so the entry names the code that called Write.
        /// </summary>
        public void Write(string message, [CallerFilePath] string strCallingFilePath = "", [CallerMemberName] string strCallingMemberName = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            App.Logging.Engine.Logger.WriteEntry(message, this, strCallingFilePath, strCallingMemberName, callerLineNumber);
        }

        private readonly bool _allowLogToConsole;

        private readonly bool _allowLogToFile;

        private readonly LogTarget _loggingScopeInfo;

        private readonly App.Logging.Engine.Logger.LogLevel _loggingLevel;
    }
}

namespace App.Logging.Engine
{
    /// <summary>
    /// All members are static, and the class, being abstract, is never instantiated itself; every
    /// output decision and write in the program's logging runs through these shared fields.
    /// </summary>
    public abstract class Logger
    {
        private static bool _allowLoggingToConsole;

        private static bool _allowLoggingToFile;

        /// <summary>
        /// Thirteen categories fixed once by the static constructor; Initialize later copies them
        /// into _appenders, which GetAppenders exposes.
        /// </summary>
        private static readonly App.Logging.Logger _appender1;
        private static readonly App.Logging.Logger _appender2;
        private static readonly App.Logging.Logger _appender3;
        private static readonly App.Logging.Logger _appender4;
        private static readonly App.Logging.Logger _appender5;
        private static readonly App.Logging.Logger _appender6;
        private static readonly App.Logging.Logger _appender7;
        private static readonly App.Logging.Logger _appender8;
        private static readonly App.Logging.Logger _appender9;
        private static readonly App.Logging.Logger _appender10;
        private static readonly App.Logging.Logger _appender11;
        private static readonly App.Logging.Logger _appender12;
        private static readonly App.Logging.Logger _appender13;

        /// <summary>
        /// Null until Initialize runs, so GetAppenders returns null before that.
        /// </summary>
        private static List<App.Logging.Logger> _appenders;

        private static string _logFilePath;

        /// <summary>
        /// Created in Initialize and taken in write mode for every file append; WriteToFile calls
        /// EnterWriteLock outside its try block, so a call before Initialize throws
        /// NullReferenceException.
        /// </summary>
        private static ReaderWriterLockSlim _writeLock;

        private static DateTime _startTime;

        /// <summary>
        /// _lastFileWrite and _lastConsoleWrite both start at _startTime. The first entry of each
        /// output therefore reports the seconds since Initialize, and each later entry the seconds
        /// since the previous entry to that same output.
        /// </summary>
        private static DateTime _lastFileWrite;

        private static DateTime _lastConsoleWrite;

        /// <summary>
        /// Set only by ReportFailure after the header is written; Initialize resets it to false.
        /// </summary>
        private static bool _isInitialized;

        private static object _folder;

        private static object _applicationName;

        private static int _minimumLevel;

        /// <summary>
        /// _isConfigured lets Initialize take effect once, and _isStarted lets ReportFailure take
        /// effect once.
        /// </summary>
        private static bool _isConfigured;

        private static bool _isStarted;

        /// <summary>
        /// Each appender is the category of the targets its class hands out.
        /// </summary>
        static Logger()
        {
            // Each line reads a target from another class and takes its category through
            // GetLogger. For the appender classes below, calling the getter first runs that
            // class's static constructor, so the target already exists when it is read.
            _appender1 = jk.ConsoleAppender.GetConsoleSettings().GetLogger();
            _appender2 = jl.FileAppender.GetPrimarySettings().GetLogger();
            _appender3 = jm.DebugAppender.GetDebugSettings().GetLogger();
            _appender4 = jn.TraceAppender.GetTraceSettings().GetLogger();
            _appender5 = jp.NetworkAppender.GetPrimarySettings().GetLogger();
            _appender6 = jq.DatabaseAppender.GetPrimarySettings().GetLogger();
            _appender7 = jr.CategoryAppender.GetErrorSettings().GetLogger();
            _appender8 = App.Skins.SkinOptions.GetAccentPalette().GetLogger();
            _appender9 = App.Layouts.LayoutOptions.GetGridLayout().GetLogger();
            _appender10 = App.Toolbars.ToolbarOptions.GetSmallIcons().GetLogger();
            _appender11 = App.Exporting.ExportOptions.GetPdfStyle().GetLogger();
            _appender12 = App.Rendering.RenderingOptions.General.GetLogger();
            _appender13 = App.Cursors2.CursorOptions.General.GetLogger();
        }

        /// <summary>
        /// Returns null before Initialize, and afterwards the list built there, in its listed
        /// order.
        /// </summary>
        public static IEnumerable<App.Logging.Logger> GetAppenders()
        {
            return _appenders;
        }

        /// <summary>
        /// Master switch checked before any target's own console mode. Initialize sets it false, so
        /// no console output appears until a caller sets it true.
        /// </summary>
        public static bool AllowLoggingToConsole
        {
            get
            {
                return _allowLoggingToConsole;
            }
            set
            {
                _allowLoggingToConsole = value;
            }
        }

        /// <summary>
        /// Master switch for file output. Initialize sets it false, and WriteToFile sets it false
        /// again after any failed append.
        /// </summary>
        public static bool AllowLoggingToFile
        {
            get
            {
                return _allowLoggingToFile;
            }
            set
            {
                _allowLoggingToFile = value;
            }
        }

        public static bool IsInitialized()
        {
            return _isInitialized;
        }

        public static string GetLogFilePath()
        {
            return _logFilePath;
        }

        public static int GetMinimumLevel()
        {
            return _minimumLevel;
        }

        /// <summary>
        /// Only the first call takes effect. Later calls return at once and keep the first folder,
        /// name and level.
        /// </summary>
        public static void Initialize(object folder, object applicationName, int minimumLevel)
        {
            if (_isConfigured)
            {
                return;
            }

            _minimumLevel = minimumLevel;
            _folder = folder;
            _applicationName = applicationName;
            // Both outputs start off and the engine is not started. Nothing is written until the
            // Allow properties are set and, for the file, ReportFailure has built the path.
            _isInitialized = false;
            _isStarted = false;
            _writeLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            _allowLoggingToFile = false;
            _allowLoggingToConsole = false;
            // Each of the thirteen categories appears once in this list.
            _appenders = new List<App.Logging.Logger>
            {
                _appender1,
                _appender2,
                _appender3,
                _appender4,
                _appender5,
                _appender6,
                _appender8,
                _appender7,
                _appender9,
                _appender10,
                _appender12,
                _appender11,
                _appender13
            };
            // One start time serves as the file header time and as the starting point for both
            // elapsed clocks.
            _startTime = DateTime.Now;
            _lastFileWrite = _startTime;
            _lastConsoleWrite = _startTime;
            _isConfigured = true;
        }

        /// <summary>
        /// Takes effect once: builds the log file path from the stored folder, application name,
        /// start time and minimum level, makes sure its directory exists, then writes the header
        /// and marks the engine started. It must follow Initialize, because it uses _startTime,
        /// _writeLock and the stored values.
        /// </summary>
        public static void ReportFailure()
        {
            if (_isStarted)
            {
                return;
            }

            string timestamp = string.Format(LookupString(136196), _startTime);
            // The folder is cast to string and joined to the formatted name with no separator
            // added here. A non-string folder throws InvalidCastException, and Concat treats a
            // null folder as empty.
            _logFilePath = string.Concat((string)_folder, string.Format(LookupString(136254), _applicationName, timestamp, _minimumLevel));
            string directory = Path.GetDirectoryName(_logFilePath);
            // When the directory is missing, a message box names it. Because Show blocks, the
            // directory is created only after the user closes the box.
            if (!Directory.Exists(directory))
            {
                MessageBox.Show(string.Concat(new string[]
                {
                    LookupString(136302),
                    Environment.NewLine,
                    LookupString(136336),
                    directory,
                    LookupString(136336),
                    Environment.NewLine,
                    LookupString(136342),
                    Environment.NewLine,
                    LookupString(136376)
                }), LookupString(136410), MessageBoxButtons.OK);
                Directory.CreateDirectory(directory);
            }

            // The header goes through WriteToFile, so a failure here turns file logging off and
            // shows the error box. The engine is still marked started afterwards.
            WriteToFile(string.Format(LookupString(136436), _startTime, _minimumLevel, Environment.NewLine));
            _isInitialized = true;
            _isStarted = true;
        }

        /// <summary>
        /// Decides for each call whether the message reaches each output, then formats and writes
        /// it. In Default mode the level must not exceed the target's threshold: with a threshold
        /// of Information (4), Warning (3) passes and Verbose (6) is dropped. Always ignores the
        /// level, and any other mode blocks that output.
        /// </summary>
        public static void Log(object message, object target, LogLevel level, [CallerFilePath] string strCallingFilePath = "", [CallerMemberName] string strCallingMemberName = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            if (!_allowLoggingToConsole && !_allowLoggingToFile)
            {
                return;
            }

            // The target must be a LogTarget; any other type throws InvalidCastException here.
            LogTarget logTarget = (LogTarget)target;
            App.Logging.Logger.OutputMode consoleMode = logTarget.GetLogger().AllowWriteToConsole;
            App.Logging.Logger.OutputMode fileMode = logTarget.GetLogger().AllowWriteToFile;

            // Console and file use separate thresholds from the same target: the console compares
            // against GetFallbackFormatter and the file against GetFormatter.
            bool writeToConsole = _allowLoggingToConsole
                && (consoleMode == App.Logging.Logger.OutputMode.Always
                    || (consoleMode == App.Logging.Logger.OutputMode.Default && level <= logTarget.GetFallbackFormatter()));
            bool writeToFile = _allowLoggingToFile
                && (fileMode == App.Logging.Logger.OutputMode.Always
                    || (fileMode == App.Logging.Logger.OutputMode.Default && level <= logTarget.GetFormatter()));

            if (!writeToFile && !writeToConsole)
            {
                return;
            }

            string callerFileName = Path.GetFileName(strCallingFilePath);
            DateTime now = DateTime.Now;
            int threadId = Thread.CurrentThread.ManagedThreadId;
            int? currentTaskId = Task.CurrentId;
            // -1 marks a call made outside any task, because Task.CurrentId is null there.
            int taskId = currentTaskId.HasValue ? currentTaskId.GetValueOrDefault() : -1;

            if (writeToFile)
            {
                // The time is read once, so the file and console entries of one call carry the
                // same time. Each output keeps its own last-write time, so if the last file entry
                // was 1.5 s ago and the last console entry 0.2 s ago, the two entries show 1.5 and
                // 0.2.
                TimeSpan sinceLastFileWrite = now - _lastFileWrite;
                _lastFileWrite = now;
                WriteToFile(BuildEntry(now, sinceLastFileWrite, threadId, taskId, message, target, level, callerFileName, strCallingMemberName, callerLineNumber));
            }

            if (writeToConsole)
            {
                TimeSpan sinceLastConsoleWrite = now - _lastConsoleWrite;
                _lastConsoleWrite = now;
                Console.WriteLine(BuildShortEntry(now, sinceLastConsoleWrite, threadId, taskId, message, target, level, callerFileName, strCallingMemberName, callerLineNumber));
            }
        }

        /// <summary>
        /// Works like LogDispatch.Write but takes the message as object. The caller attributes here
        /// capture the code that called Dispatch.
        /// </summary>
        public static void Dispatch(object message, LogDispatch dispatch, [CallerFilePath] string strCallingFilePath = "", [CallerMemberName] string strCallingMemberName = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            WriteEntry(message, dispatch, strCallingFilePath, strCallingMemberName, callerLineNumber);
        }

        /// <summary>
        /// Writes using only the flags stored in the dispatch; the global switches and the target's
        /// modes are not read again here.
        /// </summary>
        public static void WriteEntry(object message, LogDispatch dispatch, string callingFilePath = "", string callingMemberName = "", int callerLineNumber = 0)
        {
            if (!dispatch.IsActive())
            {
                return;
            }

            string callerFileName = Path.GetFileName(callingFilePath);
            DateTime now = DateTime.Now;
            int threadId = Thread.CurrentThread.ManagedThreadId;
            int? currentTaskId = Task.CurrentId;
            int taskId = currentTaskId.HasValue ? currentTaskId.GetValueOrDefault() : -1;

            if (dispatch.GetFileEnabled())
            {
                TimeSpan sinceLastFileWrite = now - _lastFileWrite;
                _lastFileWrite = now;
                WriteToFile(BuildEntry(now, sinceLastFileWrite, threadId, taskId, message, dispatch.GetSettings(), dispatch.GetLevel(), callerFileName, callingMemberName, callerLineNumber));
            }

            if (dispatch.GetConsoleEnabled())
            {
                TimeSpan sinceLastConsoleWrite = now - _lastConsoleWrite;
                _lastConsoleWrite = now;
                Console.WriteLine(BuildShortEntry(now, sinceLastConsoleWrite, threadId, taskId, message, dispatch.GetSettings(), dispatch.GetLevel(), callerFileName, callingMemberName, callerLineNumber));
            }
        }

        /// <summary>
        /// Runs the same filter as Log but returns the result instead of writing. Null means
        /// neither output would take this target and level, so a caller can skip building the
        /// message. The test !(level &gt; threshold) is the same as level &lt;= threshold in Log.
        /// </summary>
        public static LogDispatch? CreateDispatch(object target, LogLevel level)
        {
            LogTarget logTarget = (LogTarget)target;

            App.Logging.Logger.OutputMode consoleMode = logTarget.GetLogger().AllowWriteToConsole;
            bool writeToConsole = _allowLoggingToConsole
                && (consoleMode == App.Logging.Logger.OutputMode.Always
                    || (consoleMode == App.Logging.Logger.OutputMode.Default && !(level > logTarget.GetFallbackFormatter())));

            App.Logging.Logger.OutputMode fileMode = logTarget.GetLogger().AllowWriteToFile;
            bool writeToFile = _allowLoggingToFile
                && (fileMode == App.Logging.Logger.OutputMode.Always
                    || (fileMode == App.Logging.Logger.OutputMode.Default && !(level > logTarget.GetFormatter())));

            if (!writeToConsole && !writeToFile)
            {
                return null;
            }

            return new LogDispatch(writeToConsole, writeToFile, logTarget, level);
        }

        /// <summary>
        /// Appends under the write lock so concurrent writers do not interleave text in the file.
        /// Before ReportFailure sets the path, _logFilePath is null and the append throws, which
        /// takes the failure path. Any exception turns file logging off for later Log and
        /// CreateDispatch calls.
        /// </summary>
        private static void WriteToFile(string text)
        {
            Exception failure = null;
            _writeLock.EnterWriteLock();
            try
            {
                File.AppendAllText(_logFilePath, text);
            }
            catch (Exception ex)
            {
                _allowLoggingToFile = false;
                failure = ex;
            }
            finally
            {
                _writeLock.ExitWriteLock();
            }

            // The modal box is shown only after the lock is released, so other writers are not
            // held while it waits for the user.
            if (failure != null)
            {
                MessageBox.Show(string.Concat(new string[]
                {
                    LookupString(136566),
                    failure.GetType().ToString(),
                    LookupString(136652),
                    failure.Message,
                    LookupString(20284),
                    Environment.NewLine,
                    LookupString(136662)
                }), LookupString(137050), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// The looked-up format string receives twelve values by position, from the level at index
        /// 0 to the newline at index 11. Its placeholders must stay within that range, or
        /// string.Format throws FormatException.
        /// </summary>
        private static string BuildEntry(DateTime time, TimeSpan elapsed, int threadId, int taskId, object message, object target, LogLevel level, object callerFileName, object callerMemberName, int callerLineNumber)
        {
            LogTarget logTarget = (LogTarget)target;
            return string.Format(LookupString(137090), new object[]
            {
                level,
                time,
                elapsed.TotalSeconds,
                threadId,
                taskId,
                logTarget.GetLogger().GetName(),
                logTarget.GetTitle(),
                callerFileName,
                callerMemberName,
                callerLineNumber,
                message,
                Environment.NewLine
            });
        }

        /// <summary>
        /// Shorter console form with eight values. It leaves out the time, the caller file name,
        /// the line number and the trailing newline, since Console.WriteLine supplies the line
        /// break.
        /// </summary>
        private static string BuildShortEntry(DateTime time, TimeSpan elapsed, int threadId, int taskId, object message, object target, LogLevel level, object callerFileName, object callerMemberName, int callerLineNumber)
        {
            LogTarget logTarget = (LogTarget)target;
            return string.Format(LookupString(137300), new object[]
            {
                level,
                elapsed.TotalSeconds,
                threadId,
                taskId,
                logTarget.GetLogger().GetName(),
                logTarget.GetTitle(),
                callerMemberName,
                message
            });
        }

        /// <summary>
        /// Every message box text and format string in the engine comes from the resource table by
        /// numeric id.
        /// </summary>
        internal static string LookupString(int id)
        {
            return ResourceStrings.xhw(id);
        }

        /// <summary>
        /// Numeric order is the filter order: lower values are more severe, and a target threshold
        /// admits every level at or below it. None (0) therefore passes any threshold of zero or
        /// more.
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
            DebugVerbose = 9,
        }
    }
}

namespace App.Logging.Paths
{
    /// <summary>
    /// Holds one directory path in a static field, set through SetDirectory and read through
    /// GetDirectory.
    /// </summary>
    public abstract class LogDirectory
    {
        /// <summary>
        /// Only the parent of the given path is created, and the path is stored whether or not the
        /// path itself exists. For a root path or a bare file name, GetDirectoryName returns null
        /// or an empty string and nothing is created.
        /// </summary>
        public static void SetDirectory(object directory)
        {
            // A non-string argument throws InvalidCastException.
            string path = (string)directory;
            string logFolder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(logFolder) && !Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }

            LogDirectory._directory = path;
        }

        public static string GetDirectory()
        {
            return LogDirectory._directory;
        }

        /// <summary>
        /// Null until SetDirectory runs.
        /// </summary>
        private static string _directory;
    }
}

namespace jk
{
    /// <summary>
    /// A category with a single target. Its static constructor runs on the first call to
    /// GetConsoleSettings, before the engine reads the target.
    /// </summary>
    public class ConsoleAppender : App.Logging.Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static ConsoleAppender()
        {
            ConsoleAppender category = new ConsoleAppender();
            _consoleSettings = category.CreateTarget("ConsoleSettings");
        }

        public static LogTarget GetConsoleSettings()
        {
            return ConsoleAppender._consoleSettings;
        }

        private static LogTarget _consoleSettings;
    }
}

namespace jl
{
    /// <summary>
    /// Two targets share one category instance; the engine reaches the category through the primary
    /// target.
    /// </summary>
    public class FileAppender : App.Logging.Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static FileAppender()
        {
            FileAppender category = new FileAppender();
            _primarySettings = category.CreateTarget("PrimarySettings");
            _secondarySettings = category.CreateTarget("SecondarySettings");
        }

        public static LogTarget GetPrimarySettings()
        {
            return FileAppender._primarySettings;
        }

        public static LogTarget GetSecondarySettings()
        {
            return FileAppender._secondarySettings;
        }

        private static LogTarget _primarySettings;

        private static LogTarget _secondarySettings;
    }
}

namespace jm
{
    /// <summary>
    /// A category with a single target, created on the first call to GetDebugSettings.
    /// </summary>
    public class DebugAppender : App.Logging.Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static DebugAppender()
        {
            DebugAppender category = new DebugAppender();
            _debugSettings = category.CreateTarget("DebugSettings");
        }

        public static LogTarget GetDebugSettings()
        {
            return DebugAppender._debugSettings;
        }

        private static LogTarget _debugSettings;
    }
}

namespace jn
{
    /// <summary>
    /// A category with a single target, created on the first call to GetTraceSettings.
    /// </summary>
    public class TraceAppender : App.Logging.Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static TraceAppender()
        {
            TraceAppender category = new TraceAppender();
            _traceSettings = category.CreateTarget("TraceSettings");
        }

        public static LogTarget GetTraceSettings()
        {
            return TraceAppender._traceSettings;
        }

        private static LogTarget _traceSettings;
    }
}

namespace jo
{
    public class GeneralAppender : App.Logging.Logger
    {
        public static LogTarget General
        {
            get
            {
                return GeneralAppender._general;
            }
        }

        private static LogTarget _general;
    }
}

namespace jp
{
    /// <summary>
    /// Two targets share one category instance; the engine reaches the category through the primary
    /// target.
    /// </summary>
    public class NetworkAppender : App.Logging.Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static NetworkAppender()
        {
            NetworkAppender category = new NetworkAppender();
            _primarySettings = category.CreateTarget("PrimarySettings");
            _secondarySettings = category.CreateTarget("SecondarySettings");
        }

        public static LogTarget GetPrimarySettings()
        {
            return NetworkAppender._primarySettings;
        }

        public static LogTarget GetSecondarySettings()
        {
            return NetworkAppender._secondarySettings;
        }

        private static LogTarget _primarySettings;

        private static LogTarget _secondarySettings;
    }
}

namespace jq
{
    /// <summary>
    /// Two targets share one category instance; the engine reaches the category through the primary
    /// target.
    /// </summary>
    public class DatabaseAppender : App.Logging.Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static DatabaseAppender()
        {
            DatabaseAppender category = new DatabaseAppender();
            _primarySettings = category.CreateTarget("PrimarySettings");
            _secondarySettings = category.CreateTarget("SecondarySettings");
        }

        public static LogTarget GetPrimarySettings()
        {
            return DatabaseAppender._primarySettings;
        }

        public static LogTarget GetSecondarySettings()
        {
            return DatabaseAppender._secondarySettings;
        }

        private static LogTarget _primarySettings;

        private static LogTarget _secondarySettings;
    }
}

namespace jr
{
    /// <summary>
    /// Eight named targets share one category instance, all created together on first use of any
    /// getter. The engine reaches the category through the error target.
    /// </summary>
    public class CategoryAppender : App.Logging.Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static CategoryAppender()
        {
            CategoryAppender category = new CategoryAppender();
            _errorSettings = category.CreateTarget("ErrorSettings");
            _warningSettings = category.CreateTarget("WarningSettings");
            _infoSettings = category.CreateTarget("InfoSettings");
            _debugSettings = category.CreateTarget("DebugSettings");
            _traceSettings = category.CreateTarget("TraceSettings");
            _timingSettings = category.CreateTarget("TimingSettings");
            _auditSettings = category.CreateTarget("AuditSettings");
            _securitySettings = category.CreateTarget("SecuritySettings");
        }

        public static LogTarget GetErrorSettings()
        {
            return CategoryAppender._errorSettings;
        }

        public static LogTarget GetWarningSettings()
        {
            return CategoryAppender._warningSettings;
        }

        public static LogTarget GetInfoSettings()
        {
            return CategoryAppender._infoSettings;
        }

        public static LogTarget GetDebugSettings()
        {
            return CategoryAppender._debugSettings;
        }

        public static LogTarget GetTraceSettings()
        {
            return CategoryAppender._traceSettings;
        }

        public static LogTarget GetTimingSettings()
        {
            return CategoryAppender._timingSettings;
        }

        public static LogTarget GetAuditSettings()
        {
            return CategoryAppender._auditSettings;
        }

        public static LogTarget GetSecuritySettings()
        {
            return CategoryAppender._securitySettings;
        }

        private static LogTarget _errorSettings;

        private static LogTarget _warningSettings;

        private static LogTarget _infoSettings;

        private static LogTarget _debugSettings;

        private static LogTarget _traceSettings;

        private static LogTarget _timingSettings;

        private static LogTarget _auditSettings;

        private static LogTarget _securitySettings;
    }
}
