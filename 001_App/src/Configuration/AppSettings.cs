/*
 * Holds the user's autosave and graphics settings and exposes them to a property grid through the
 * category, description and editor attributes. The static constructor builds the default autosave
 * folder once from the temp path, and both instance constructors then either reset to defaults or
 * copy another instance. Each ShouldSerialize method reports whether its value differs from what
 * ResetToDefaults assigns. Designers and serializers that follow the ShouldSerialize convention
 * use this to decide which values to persist or show as changed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using kv;
using Bootstrap;
using Resources3;
using Utilities;
using System.IO;

namespace Configuration
{
    /// <summary>
    /// Application settings
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Set only in the static constructor, so every instance shares the same default folder.
        /// ResetToDefaults and ShouldSerializeAutosaveDirectory both depend on it.
        /// </summary>
        private static readonly object mdTempDefaultPath;
        private bool mAutosaveEnabled;
        private int mAutosaveInterval;
        private object mAutosaveDirectory;
        private GraphicsSystem.eVALTENOGraphicsDrawingMethod mGraphicsDrawingMethod;

        /// <summary>
        /// Default values only.
        /// </summary>
        public AppSettings()
        {
            // Runs before ResetToDefaults so InitGuard is satisfied before any settings are
            // assigned.
            InitializeDependencies();
            ResetToDefaults();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="rhs">Object to copy</param>
        public AppSettings(AppSettings rhs)
        {
            InitializeDependencies();
            CopyFrom(rhs);
        }

        #region Auto Saving

        /// <summary>
        /// Whether or not autosaving is enabled.
        /// </summary>
        [Category("Auto-Save Settings")]
        [ReadOnly(false)]
        [Description("Should quickGreen periodically automatically save the file?")]
        [DisplayName("Auto-Save Enabled")]
        public bool AutosaveEnabled
        {
            get { return mAutosaveEnabled; }
            set
            {
                mAutosaveEnabled = value;
            }
        }
        /// <summary>
        /// Because the default is true, this returns true only when autosave has been turned off.
        /// </summary>
        private bool ShouldSerializeAutosaveEnabled() { return !mAutosaveEnabled; }

        /// <summary>
        /// Time between autosaves, in seconds
        /// </summary>
        [Category("Auto-Save Settings")]
        [Description("Interval between automatic file saves (s)")]
        [DisplayName("Auto-Save Interval (s)")]
        [ReadOnly(false)]
        public int AutosaveInterval
        {
            get { return mAutosaveInterval; }
            set
            {
                // An out-of-range value, for example 20000, is not stored. The previous interval
                // stays and the user gets a message box instead of an exception.
                if (Utility.IsInRange<int>(value, 0, 14400))
                {
                    mAutosaveInterval = value;
                }
                else
                {
                    ShowMessageBox(LookupText(37838), ResourceStrings.xhw(1488), MessageBoxButtons.OK);
                }
            }
        }
        /// <summary>
        /// The literal 120 must match the default assigned in ResetToDefaults, or the interval
        /// would be reported as changed right after a reset.
        /// </summary>
        private bool ShouldSerializeAutosaveInterval() { return mAutosaveInterval != 120; }

        /// <summary>
        /// Directory to store autosaves
        /// </summary>
        [ReadOnly(false)]
        [DisplayName("Auto-Save Folder")]
        [Description("The folder automatic file saves will be stored in.")]
        [Editor(typeof(FolderNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Auto-Save Settings")]
        public string AutosaveDirectory
        {
            get { return (string)mAutosaveDirectory; }
            set
            {
                mAutosaveDirectory = value;
            }
        }
        /// <summary>
        /// Both operands are cast to string, so the comparison is by value rather than by
        /// reference.
        /// </summary>
        private bool ShouldSerializeAutosaveDirectory() { return (string)mAutosaveDirectory != (string)mdTempDefaultPath; }

        #endregion

        #region Graphics Settings

        /// <summary>
        /// Graphics Drawing Method
        /// </summary>
        [Category("Graphics System Settings")]
        [Description("The system quickGreen uses to draw graphics. quickGreen must be restarted to apply this change.")]
        [DisplayName("Graphics Drawing Method")]
        [ReadOnly(false)]
        public GraphicsSystem.eVALTENOGraphicsDrawingMethod CurrentGraphicsDrawingMethod
        {
            get { return mGraphicsDrawingMethod; }
            set
            {
                mGraphicsDrawingMethod = value;
            }
        }
        /// <summary>
        /// SharpDX is the default here, matching ResetToDefaults. The setter does not apply the
        /// change at run time.
        /// </summary>
        private bool ShouldSerializeCurrentGraphicsDrawingMethod() { return mGraphicsDrawingMethod != GraphicsSystem.eVALTENOGraphicsDrawingMethod.SharpDX; }

        #endregion

        /// <summary>
        /// Revert to defaults
        /// </summary>
        public void ResetToDefaults()
        {
            // Every field is assigned here, so a new instance never starts with the CLR zero
            // values, such as an interval of 0.
            mAutosaveEnabled = true;
            mAutosaveInterval = 120;
            mAutosaveDirectory = mdTempDefaultPath;
            mGraphicsDrawingMethod = GraphicsSystem.eVALTENOGraphicsDrawingMethod.SharpDX;
        }

        /// <summary>
        /// Copy a settings object
        /// </summary>
        /// <param name="rhs">Object to copy</param>
        public void CopyFrom(AppSettings rhs)
        {
            // The values are read through rhs's getters but written straight to the fields. This
            // skips the interval range check and its message box. A null rhs throws before any
            // field changes.
            mAutosaveEnabled = rhs.AutosaveEnabled;
            mAutosaveInterval = rhs.AutosaveInterval;
            mAutosaveDirectory = rhs.AutosaveDirectory;
            mGraphicsDrawingMethod = rhs.CurrentGraphicsDrawingMethod;
        }

        #region Static

        static AppSettings()
        {
            // Resources are loaded first because the format string on the next line is looked up
            // through ResourceStrings.
            LoadResources();
            InitializeDependencies();
            // The format receives the temp path followed by three directory separator characters,
            // so the result uses the separator of the current platform.
            mdTempDefaultPath = FormatString(ResourceStrings.xhw(37934), new object[] { Path.GetTempPath(), Path.DirectorySeparatorChar, Path.DirectorySeparatorChar, Path.DirectorySeparatorChar });
        }

        internal static void InitializeDependencies()
        {
            InitGuard.EnsureInitialized();
        }

        internal static object LookupText(int id)
        {
            return ResourceStrings.xhw(id);
        }

        internal static DialogResult ShowMessageBox(object message, object title, System.Windows.Forms.MessageBoxButtons btn)
        {
            return System.Windows.Forms.MessageBox.Show((string)message, (string)title, btn);
        }

        /// <summary>
        /// Compares as strings, so two nulls count as unchanged and a null against any string
        /// counts as changed.
        /// </summary>
        internal static bool IsPathChanged(object lhs, object rhs)
        {
            return (string)lhs != (string)rhs;
        }

        /// <summary>
        /// Each of these getters casts its argument, so passing anything other than an AppSettings
        /// throws InvalidCastException.
        /// </summary>
        internal static bool GetAutosaveEnabled(object rhs)
        {
            return ((AppSettings)rhs).AutosaveEnabled;
        }

        internal static int GetAutosaveInterval(object rhs)
        {
            return ((AppSettings)rhs).AutosaveInterval;
        }

        internal static object GetAutosaveDirectory(object rhs)
        {
            return ((AppSettings)rhs).AutosaveDirectory;
        }

        internal static void LoadResources()
        {
            ResourceStrings.xhr();
        }

        internal static object FormatString(object format, object arguments)
        {
            // The object parameters are cast back to a string and an object array before
            // string.Format is called.
            return string.Format((string)format, (object[])arguments);
        }
        #endregion

    }
}
