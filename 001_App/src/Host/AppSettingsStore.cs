/*
 * Holds the application's process-wide state in static fields: the current ConflictAnalyzer data
 * root, the UndoManager, loaded and dirty flags, a label, and four settings objects. The static
 * constructor fills all four settings objects from the registry before the type is first used.
 * Each settings group has a Load method, which builds a new object and fills it from the registry
 * under a resource-string key, and a Save method, which writes the same object back under that
 * key. The file methods save the undo history and diagram as XML. Loading shows a dialog where the
 * user picks a snapshot, then rebuilds the data root from it and raises a full update.
 */
using System.Windows.Forms;
using System.Xml.Linq;
using App.Editor2;
using App.Events2;
using App.Printing;
using App.Snapshots;
using App.Undo;
using Configuration;
using FormSettings;
using Junction.Drawing;
using JunctionDefaults;
using RegistrySettings;
using Resources3;
using SessionPicker;
using TrafficSignals.Conflicts;
using UndoCheckpoints;

namespace Host
{
    /// <summary>
    /// Abstract with only static members, so it is always used through the type name.
    /// </summary>
    public abstract class AppSettingsStore
    {
        #region Private data
        /// <summary>
        /// 当前数据根对象
        /// </summary>
        private static ConflictAnalyzer _dataRoot;

        /// <summary>
        /// 撤销历史管理器
        /// </summary>
        private static UndoManager _viewSettings;

        /// <summary>
        /// Starts as true in the static constructor and changes only through SetIsLoaded.
        /// </summary>
        private static bool _isLoaded;

        /// <summary>
        /// Changes only through SetIsDirty; the file methods here leave it unchanged.
        /// </summary>
        private static bool _isDirty;

        private static AppSettings _programSettings;

        private static JunctionDrawSettings _graphicalSettings;

        private static NewFileDefaults _junctionSettings;

        private static PrintLayoutSettings _printSettings;

        /// <summary>
        /// Created once in the static constructor, so GetJunctionInformation always returns the
        /// same instance.
        /// </summary>
        private static readonly FormSettingsStore _junctionInformation;

        /// <summary>
        /// Stored as object but read back as string by GetCurrentLabel.
        /// </summary>
        private static object _currentLabel;
        #endregion

        /// <summary>
        /// Runs once, before the first use of any member. The data root starts as null, so DataRoot
        /// stays null until CreateDataRoot or LoadDataRootFromFile runs. An exception from a
        /// registry load here surfaces as a TypeInitializationException and leaves the type
        /// unusable.
        /// </summary>
        static AppSettingsStore()
        {
            _dataRoot = null;
            _viewSettings = new UndoManager();
            _junctionInformation = new FormSettingsStore();
            _isDirty = false;
            _isLoaded = true;
            LoadProgramSettingsFromRegistry();
            LoadGraphicalSettingsFromRegistry();
            LoadDefaultSettingsAndDefaultJunctionInformationForNewFilesFromRegistry();
            LoadPrintSettingsFromRegistry();
        }

        #region Data root
        public static string GetCurrentLabel()
        {
            // Throws InvalidCastException if SetCurrentLabel was given anything other than a
            // string or null.
            return (string)_currentLabel;
        }

        public static void SetCurrentLabel(object value)
        {
            _currentLabel = value;
        }

        public static ConflictAnalyzer DataRoot => _dataRoot;

        public static void ClearDataRoot()
        {
            if (_dataRoot != null)
            {
                // The old root is disposed before its reference is dropped, so any caller still
                // holding it has a disposed object.
                _dataRoot.Dispose();
            }
            _dataRoot = null;
        }

        public static void CreateDataRoot()
        {
            if (_dataRoot != null)
            {
                _dataRoot.Dispose();
            }
            // Replaces any existing root and disposes it first; callers that cached the previous
            // DataRoot are left with the disposed instance.
            _dataRoot = new ConflictAnalyzer();
        }

        public static void CreateViewSettings()
        {
            // Replaces the undo manager without disposing the old one; its history is no longer
            // reachable from this class.
            _viewSettings = new UndoManager();
        }

        public static UndoManager GetViewSettings()
        {
            return _viewSettings;
        }

        public static bool GetIsLoaded()
        {
            return _isLoaded;
        }

        public static void SetIsLoaded(bool value)
        {
            _isLoaded = value;
        }

        public static bool GetIsDirty()
        {
            return _isDirty;
        }

        public static void SetIsDirty(bool value)
        {
            _isDirty = value;
        }
        #endregion

        #region Settings accessors
        public static FormSettingsStore GetJunctionInformation()
        {
            return _junctionInformation;
        }

        public static AppSettings GetProgramSettings()
        {
            return _programSettings;
        }

        public static JunctionDrawSettings GetGraphicalSettings()
        {
            return _graphicalSettings;
        }

        public static NewFileDefaults GetJunctionSettings()
        {
            return _junctionSettings;
        }

        public static PrintLayoutSettings GetPrintSettings()
        {
            return _printSettings;
        }
        #endregion

        #region 通用设置
        /// <summary>
        /// 从注册表加载新文件的默认路口信息
        /// </summary>
        public static void LoadDefaultSettingsAndDefaultJunctionInformationForNewFilesFromRegistry()
        {
            // Each Load builds a new object, so references taken earlier from GetJunctionSettings
            // still point to the old settings.
            _junctionSettings = new NewFileDefaults();
            RegistryPersistence.LoadDefaultSettingsAndDefaultJunctionInformationForNewFilesFromRegistry(_junctionSettings, ResourceStrings.GetString(2718));
        }

        /// <summary>
        /// 保存新文件的默认路口信息到注册表
        /// </summary>
        public static void SaveDefaultSettingsAndDefaultJunctionInformationForNewFilesToRegistry()
        {
            // Passes the same resource string as the matching Load method, so both methods address
            // the same registry entry.
            RegistryPersistence.SaveDefaultSettingsAndDefaultJunctionInformationForNewFilesToRegistry(_junctionSettings, ResourceStrings.GetString(2718));
        }
        #endregion

        #region 程序设置
        /// <summary>
        /// 从注册表加载程序设置
        /// </summary>
        public static void LoadProgramSettingsFromRegistry()
        {
            _programSettings = new AppSettings();
            // The program settings use resource key 2940; the other groups use 2718, 3096 and
            // 3256.
            RegistryPersistence.LoadProgramSettingsFromRegistry(_programSettings, ResourceStrings.GetString(2940));
        }

        /// <summary>
        /// 保存程序设置到注册表
        /// </summary>
        public static void SaveProgramSettingsToRegistry()
        {
            RegistryPersistence.SaveProgramSettingsToRegistry(_programSettings, ResourceStrings.GetString(2940));
        }
        #endregion

        #region 图形用户界面设置
        /// <summary>
        /// 从注册表加载图形用户界面设置
        /// </summary>
        public static void LoadGraphicalSettingsFromRegistry()
        {
            _graphicalSettings = new JunctionDrawSettings();
            RegistryPersistence.LoadGraphicalUserSettingsFromRegistry(_graphicalSettings, ResourceStrings.GetString(3096));
        }

        /// <summary>
        /// 保存图形用户界面设置到注册表
        /// </summary>
        public static void SaveGraphicalUserSettingsToRegistry()
        {
            RegistryPersistence.SaveGraphicalUserSettingsToRegistry(_graphicalSettings, ResourceStrings.GetString(3096));
        }
        #endregion

        #region 打印用户设置
        /// <summary>
        /// 从注册表加载打印用户设置
        /// </summary>
        public static void LoadPrintSettingsFromRegistry()
        {
            _printSettings = new PrintLayoutSettings();
            RegistryPersistence.LoadPrintUserSettingsFromRegistry(_printSettings, ResourceStrings.GetString(3256));
        }

        /// <summary>
        /// 将打印用户设置保存到注册表
        /// </summary>
        public static void SavePrintSettingsToRegistry()
        {
            RegistryPersistence.SavePrintUserSettingsToRegistry(_printSettings, ResourceStrings.GetString(3256));
        }
        #endregion

        #region 文件
        /// <summary>
        /// 以XML格式保存当前数据及撤销历史
        /// </summary>
        /// <param name="fileName">文件名</param>
        public static void SaveDataRootToFile(object fileName)
        {
            ((XElement)UndoHistoryWriter.BuildUndoHistory(GetViewSettings(), DataRoot?.GetDiagram())).Save((string)fileName, SaveOptions.None);
        }

        /// <summary>
        /// 从XML文件加载数据，由用户选择要恢复的状态
        /// </summary>
        /// <param name="fileName">文件名</param>
        public static void LoadDataRootFromFile(object fileName)
        {
            var snapshots_xml_document = XElement.Load((string)fileName);
            var session_picker = new SessionPickerForm(SnapshotStore.LoadSnapshots(snapshots_xml_document));
            // Any result other than OK, including closing the dialog, returns before the existing
            // data root or label is changed.
            if (session_picker.ShowDialog(EditorForm.GetInstance5()) != DialogResult.OK) return;
            // The new root is created, and the old one disposed, before either restore path runs.
            CreateDataRoot();
            // When the confirm option is checked, RestoreSnapshot receives only the chosen value
            // and the document, not the new root; otherwise RevertToSnapshot writes into
            // _dataRoot.
            if (session_picker.IsConfirmChecked())
            {
                SnapshotStore.RestoreSnapshot(session_picker.GetSelectedValue(), snapshots_xml_document);
            }
            else
            {
                SnapshotStore.RevertToSnapshot(_dataRoot, session_picker.GetSelectedValue(), snapshots_xml_document);
            }
            SetCurrentLabel(ResourceStrings.GetString(2082));
            // ChangeFlags.All marks every kind of change, so listeners refresh everything after
            // the load.
            DataRoot.UpdateData(ResourceStrings.GetString(3416), new FlagEventArgs(FlagEventArgs.ChangeFlags.All));
        }
        #endregion

        public static bool HasRegistryFlag()
        {
            // Checks a registry flag whose key comes from resource string 3540.
            return RegistryPersistence.IsRegistryFlagSet(ResourceStrings.GetString(3540));
        }
    }
}
