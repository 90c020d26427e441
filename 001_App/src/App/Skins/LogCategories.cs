/*
 * Declares a set of log categories, each a Logger subclass whose LogTarget values sit in private
 * static fields and are read through static Get methods or properties. Categories with a static
 * constructor build one instance of themselves the first time any static member is touched, call
 * CreateTarget on it once per name, and store each result; the accessors then return those stored
 * targets. Categories without a static constructor only declare fields and accessors and create no
 * target themselves. No category reads another's fields.
 */
using App.Logging;
using App.Logging.Targets;

namespace App.Skins
{
    /// <summary>
    /// Holds four palette targets; reading any one of its getters first runs the static
    /// constructor, so all four are created together on that first access.
    /// </summary>
    public class SkinOptions : Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static SkinOptions()
        {
            // The runtime runs this body once, before the first static member is read, so the
            // category instance and its targets are built lazily and only once; the instance stays
            // a local and is not kept in a field here.
            SkinOptions category = new SkinOptions();
            // Each target comes from this category's instance, and the name passed matches the
            // getter that later returns it.
            primaryPalette = category.CreateTarget("PrimaryPalette");
            secondaryPalette = category.CreateTarget("SecondaryPalette");
            accentPalette = category.CreateTarget("AccentPalette");
            highlightPalette = category.CreateTarget("HighlightPalette");
        }

        /// <summary>
        /// These fields sit below the static constructor but have no initializers, so nothing
        /// overwrites the values it assigned.
        /// </summary>
        private static LogTarget primaryPalette;
        private static LogTarget secondaryPalette;
        private static LogTarget accentPalette;
        private static LogTarget highlightPalette;

        /// <summary>
        /// Calling this is enough to trigger the static constructor; since the field is not
        /// reassigned afterwards, every call returns the same target object.
        /// </summary>
        public static LogTarget GetPrimaryPalette()
        {
            return primaryPalette;
        }

        public static LogTarget GetSecondaryPalette()
        {
            return secondaryPalette;
        }

        public static LogTarget GetAccentPalette()
        {
            return accentPalette;
        }

        public static LogTarget GetHighlightPalette()
        {
            return highlightPalette;
        }
    }
}

namespace App.Layouts
{
    /// <summary>
    /// Same pattern as the palette category, with three layout targets created together on first
    /// static access.
    /// </summary>
    public class LayoutOptions : Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static LayoutOptions()
        {
            // One instance, then three CreateTarget calls in the order grid, list, compact, each
            // stored in its own field.
            LayoutOptions category = new LayoutOptions();
            gridLayout = category.CreateTarget("GridLayout");
            listLayout = category.CreateTarget("ListLayout");
            compactLayout = category.CreateTarget("CompactLayout");
        }

        private static LogTarget gridLayout;
        private static LogTarget listLayout;
        private static LogTarget compactLayout;

        /// <summary>
        /// Returns the stored grid target; reading it first starts the one-time construction if it
        /// hasn't run.
        /// </summary>
        public static LogTarget GetGridLayout()
        {
            return gridLayout;
        }

        public static LogTarget GetListLayout()
        {
            return listLayout;
        }

        public static LogTarget GetCompactLayout()
        {
            return compactLayout;
        }
    }
}

namespace App.Toolbars
{
    /// <summary>
    /// Two icon-size targets, created by the static constructor on first use of either getter.
    /// </summary>
    public class ToolbarOptions : Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static ToolbarOptions()
        {
            ToolbarOptions category = new ToolbarOptions();
            smallIcons = category.CreateTarget("SmallIcons");
            largeIcons = category.CreateTarget("LargeIcons");
        }

        private static LogTarget smallIcons;
        private static LogTarget largeIcons;

        /// <summary>
        /// Returns the small-icon target made under the name "SmallIcons".
        /// </summary>
        public static LogTarget GetSmallIcons()
        {
            return smallIcons;
        }

        public static LogTarget GetLargeIcons()
        {
            return largeIcons;
        }
    }
}

namespace App.Editors
{
    /// <summary>
    /// Exposes its single target through a read-only property rather than a Get method; this class
    /// has no static constructor and creates no target itself.
    /// </summary>
    public class EditorOptions : Logger
    {
        private static LogTarget processing;

        public static LogTarget Processing
        {
            get
            {
                return processing;
            }
        }
    }
}

namespace App.Panels
{
    /// <summary>
    /// Three layout fields with matching getters; no static constructor here, so this class creates
    /// no targets of its own.
    /// </summary>
    public class PanelOptions : Logger
    {
        private static LogTarget dockedLayout;
        private static LogTarget floatingLayout;
        private static LogTarget hiddenLayout;

        public static LogTarget GetDockedLayout()
        {
            return dockedLayout;
        }

        public static LogTarget GetFloatingLayout()
        {
            return floatingLayout;
        }

        public static LogTarget GetHiddenLayout()
        {
            return hiddenLayout;
        }
    }
}

namespace App.Dialogs
{
    /// <summary>
    /// A single field and getter, with no static constructor.
    /// </summary>
    public class DialogOptions : Logger
    {
        private static LogTarget modalTheme;

        public static LogTarget GetModalTheme()
        {
            return modalTheme;
        }
    }
}

namespace App.Menus
{
    /// <summary>
    /// Mixes styles: General is a property, while the two menu-style targets are read through Get
    /// methods.
    /// </summary>
    public class MenuOptions : Logger
    {
        private static LogTarget general;
        private static LogTarget mainMenuStyle;
        private static LogTarget contextMenuStyle;

        public static LogTarget General
        {
            get
            {
                return general;
            }
        }

        /// <summary>
        /// Getter order differs from field order, but each getter reads only its own field.
        /// </summary>
        public static LogTarget GetContextMenuStyle()
        {
            return contextMenuStyle;
        }

        public static LogTarget GetMainMenuStyle()
        {
            return mainMenuStyle;
        }
    }
}

namespace App.Previews
{
    /// <summary>
    /// Three preview fields and getters, with no static constructor in this class.
    /// </summary>
    public class PreviewOptions : Logger
    {
        private static LogTarget thumbnailStyle;
        private static LogTarget fullSizeStyle;
        private static LogTarget printPreviewStyle;

        public static LogTarget GetThumbnailStyle()
        {
            return thumbnailStyle;
        }

        public static LogTarget GetFullSizeStyle()
        {
            return fullSizeStyle;
        }

        public static LogTarget GetPrintPreviewStyle()
        {
            return printPreviewStyle;
        }
    }
}

namespace App.Printing2
{
    /// <summary>
    /// Print layout fields with one getter each; nothing in this class assigns them.
    /// </summary>
    public class PrintOptions : Logger
    {
        private static LogTarget portraitLayout;
        private static LogTarget landscapeLayout;
        private static LogTarget duplexLayout;

        public static LogTarget GetPortraitLayout()
        {
            return portraitLayout;
        }

        public static LogTarget GetLandscapeLayout()
        {
            return landscapeLayout;
        }

        public static LogTarget GetDuplexLayout()
        {
            return duplexLayout;
        }
    }
}

namespace App.Exporting
{
    /// <summary>
    /// Creates three targets in its static constructor; pdf and image are read through methods,
    /// form settings through a property, and any of the three reads triggers the same one-time
    /// construction.
    /// </summary>
    public class ExportOptions : Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static ExportOptions()
        {
            ExportOptions category = new ExportOptions();
            pdfStyle = category.CreateTarget("PdfStyle");
            // The name given here is "FormSettings", and the accessor for this target is the
            // FormSettings property, not a Get method.
            formSettings = category.CreateTarget("FormSettings");
            imageStyle = category.CreateTarget("ImageStyle");
        }

        private static LogTarget pdfStyle;
        private static LogTarget formSettings;
        private static LogTarget imageStyle;

        public static LogTarget GetPdfStyle()
        {
            return pdfStyle;
        }

        public static LogTarget GetImageStyle()
        {
            return imageStyle;
        }

        public static LogTarget FormSettings
        {
            get
            {
                return formSettings;
            }
        }
    }
}

namespace App.Shortcuts
{
    /// <summary>
    /// One keymap field and getter, with no static constructor.
    /// </summary>
    public class ShortcutOptions : Logger
    {
        private static LogTarget defaultKeymap;

        public static LogTarget GetDefaultKeymap()
        {
            return defaultKeymap;
        }
    }
}

namespace App.Plugins
{
    /// <summary>
    /// General is a property, as in the menu category; the path and settings targets use Get
    /// methods.
    /// </summary>
    public class PluginOptions : Logger
    {
        private static LogTarget general;
        private static LogTarget pluginPaths;
        private static LogTarget pluginSettings;

        public static LogTarget General
        {
            get
            {
                return general;
            }
        }

        public static LogTarget GetPluginPaths()
        {
            return pluginPaths;
        }

        public static LogTarget GetPluginSettings()
        {
            return pluginSettings;
        }
    }
}

namespace App.Profiles
{
    /// <summary>
    /// Five profile fields, each with its own getter; getter order does not follow field order.
    /// </summary>
    public class ProfileOptions : Logger
    {
        private static LogTarget defaultProfile;
        private static LogTarget workProfile;
        private static LogTarget guestProfile;
        private static LogTarget backupProfile;
        private static LogTarget recentProfile;

        public static LogTarget GetBackupProfile()
        {
            return backupProfile;
        }

        public static LogTarget GetRecentProfile()
        {
            return recentProfile;
        }

        public static LogTarget GetDefaultProfile()
        {
            return defaultProfile;
        }

        public static LogTarget GetWorkProfile()
        {
            return workProfile;
        }

        public static LogTarget GetGuestProfile()
        {
            return guestProfile;
        }
    }
}

namespace App.Themes
{
    /// <summary>
    /// General property plus an accent getter; no static constructor.
    /// </summary>
    public class ThemeOptions : Logger
    {
        private static LogTarget general;
        private static LogTarget accentTheme;

        public static LogTarget General
        {
            get
            {
                return general;
            }
        }

        public static LogTarget GetAccentTheme()
        {
            return accentTheme;
        }
    }
}

namespace App.Fonts
{
    /// <summary>
    /// Only a General property over one field.
    /// </summary>
    public class FontOptions : Logger
    {
        private static LogTarget general;

        public static LogTarget General
        {
            get
            {
                return general;
            }
        }
    }
}

namespace App.Reports
{
    /// <summary>
    /// Two report layout fields with matching getters.
    /// </summary>
    public class ReportOptions : Logger
    {
        private static LogTarget summaryLayout;
        private static LogTarget detailLayout;

        public static LogTarget GetSummaryLayout()
        {
            return summaryLayout;
        }

        public static LogTarget GetDetailLayout()
        {
            return detailLayout;
        }
    }
}

namespace App.Sessions
{
    /// <summary>
    /// One field and getter for the auto-save target.
    /// </summary>
    public class SessionOptions : Logger
    {
        private static LogTarget autoSaveInterval;

        public static LogTarget GetAutoSaveInterval()
        {
            return autoSaveInterval;
        }
    }
}

namespace App.Filters
{
    /// <summary>
    /// Separate image and audio filter targets, each with its own getter.
    /// </summary>
    public class FilterOptions : Logger
    {
        private static LogTarget imageFilters;
        private static LogTarget audioFilters;

        public static LogTarget GetImageFilters()
        {
            return imageFilters;
        }

        public static LogTarget GetAudioFilters()
        {
            return audioFilters;
        }
    }
}

namespace App.Search
{
    /// <summary>
    /// Two search-mode fields with matching getters.
    /// </summary>
    public class SearchOptions : Logger
    {
        private static LogTarget caseSensitiveMode;
        private static LogTarget wholeWordMode;

        public static LogTarget GetCaseSensitiveMode()
        {
            return caseSensitiveMode;
        }

        public static LogTarget GetWholeWordMode()
        {
            return wholeWordMode;
        }
    }
}

namespace App.Rendering
{
    /// <summary>
    /// All three targets are read through properties and created together by the static
    /// constructor.
    /// </summary>
    public class RenderingOptions : Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static RenderingOptions()
        {
            RenderingOptions category = new RenderingOptions();
            general = category.CreateTarget("General");
            direct2D = category.CreateTarget("Direct2D");
            // The target is created under the name "Gdi", while the property that returns it is
            // spelled GDI.
            gdi = category.CreateTarget("Gdi");
        }

        private static LogTarget general;
        private static LogTarget direct2D;
        private static LogTarget gdi;

        public static LogTarget General
        {
            get
            {
                return general;
            }
        }

        public static LogTarget Direct2D
        {
            get
            {
                return direct2D;
            }
        }

        public static LogTarget GDI
        {
            get
            {
                return gdi;
            }
        }
    }
}

namespace App.Cursors2
{
    /// <summary>
    /// A single target named "General", created on first read of the General property.
    /// </summary>
    public class CursorOptions : Logger
    {
        /// <summary>
        /// Creates the one instance of this category with its targets.
        /// </summary>
        static CursorOptions()
        {
            CursorOptions category = new CursorOptions();
            // Only one CreateTarget call, so this category's instance carries just this target.
            general = category.CreateTarget("General");
        }

        private static LogTarget general;

        public static LogTarget General
        {
            get
            {
                return general;
            }
        }
    }
}
