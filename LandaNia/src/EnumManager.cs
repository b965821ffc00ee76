using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using LandaNia.Models;
using LandaNia.Views;
using LandaNia.Views.FileLoadDialogViews;
using LandaNia.Views.FileOperationDialogViews;
using LandaNia.Views.FileSaveDialogViews;

namespace LandaNia
{
    /// <summary>
    /// The file dialogs' enumerations, the file type table and the look-ups between them and
    /// their display strings. Derives from Control's, so <see cref="Control.EnumManager.Themes"/>
    /// is the same type here. The enum values are the numbers the int overloads of
    /// <see cref="APIManager"/> take and return.
    /// </summary>
    public class EnumManager : Control.EnumManager
    {
        public enum FileDialogType
        {
            FILE_SAVE,
            FILE_LOAD,
            FILE_OPERATION,
        }

        public enum FileType
        {
            FILE_ALL,
            FILE_TRACE,
            FILE_TRACE_ALL,
            FILE_DATA,
            FILE_SETTING,
            FILE_PROGRAM,
            FILE_GRAPHICS,
            FILE_GRAPHICS_STANDARD,
            FILE_LOGGING,
            FILE_ANALYSIS_DATA,
            FILE_ZIP,
        }

        public enum SortType
        {
            SORT_NAME_ASCENDING,
            SORT_NAME_DESCENDING,
            SORT_DATE_ASCENDING,
            SORT_DATE_DESCENDING,
            SORT_LABEL_ASCENDING,
            SORT_LABEL_DESCENDING,
            SORT_TYPE_ASCENDING,
            SORT_TYPE_DESCENDING,
        }

        public enum ViewType
        {
            VIEW_LIST,
            VIEW_THUMBNAIL,
            VIEW_PREVIEW,
        }

        public enum StartupMode
        {
            Application,
            Firmware,
        }

        public enum ModelType
        {
            MT_AQ6380,
        }

        /// <summary>
        /// 0: file number, 1: date; AUTONAME_USER stands for "no automatic name".
        /// </summary>
        public enum AutoName
        {
            AUTO_FILENAME_NUMBER,
            AUTO_FILENAME_DATE,
            AUTONAME_USER,
        }

        public enum ColorMode
        {
            COLOR_MODE_COLOR,
            COLOR_MODE_MONO,
        }

        public enum DataFileType
        {
            DATATYPE_BIN,
            DATATYPE_CSV,
        }

        /// <summary>
        /// 0: overwrite, 1: add. The API's names are the same values.
        /// </summary>
        public enum DataFileWriteMode
        {
            FILE_OVER_WRITE,
            FILE_ADD_WRITE,
            FILE_WRITEMODE_OTHER,
            WRITEMODE_OVER_WRITE = FILE_OVER_WRITE,
            WRITEMODE_ADD_FILE = FILE_ADD_WRITE,
        }

        public enum DataFileItem
        {
            DATA_FILE_ITEM_MEASURE,
            DATA_FILE_ITEM_LINE,
            DATA_FILE_ITEM_ANALYSIS,
            DATA_FILE_ITEM_SEARCH,
            DATA_FILE_ITEM_REFERENCE,
            DATA_FILE_ITEM_COMPARE,
            DATA_FILE_ITEM_WAVELENGTH_RANGE,
        }

        public enum DriveType
        {
            INTERNAL,
            EXTERNAL,
        }

        /// <summary>
        /// Index i of a save format is both the i-th graphics save extension and this value.
        /// </summary>
        public enum GraphicFormat
        {
            GRAPHIC_BMP,
            GRAPHIC_JPEG,
            GRAPHIC_PNG,
            GRAPHIC_GIF,
            GRAPHIC_TIFF,
        }

        /// <summary>
        /// The instrument's key codes, as <see cref="APIManager.NotifyKey(int, bool)"/> takes them.
        /// </summary>
        public enum KeyCode
        {
            PK_ENTER,
            PK_BACKSPACE,
            PK_DELETE,
            PK_UP,
            PK_DOWN,
            PK_LEFT,
            PK_RIGHT,
            PK_0,
            PK_1,
            PK_2,
            PK_3,
            PK_4,
            PK_5,
            PK_6,
            PK_7,
            PK_8,
            PK_9,
            PK_DECIMAL,
            PK_MINUS,
        }

        public enum Language
        {
            LANGUAGE_JAPANESE,
            LANGUAGE_ENGLIGH,
            LANGUAGE_GERMAN,
            LANGUAGE_FRENCH,
            LANGUAGE_ITALIAN,
            LANGUAGE_SPANISH,
            LANGUAGE_CHINESE,
            LANGUAGE_KOREAN,
        }

        public enum OperationMode
        {
            COPY,
            MOVE,
        }

        /// <summary>
        /// Where an item sits in its thumbnail row, numbered as (index + 1) % items per row: the
        /// last item of a row is RIGHT (0), the first NONE (1), the middle ones CENTER_*.
        /// </summary>
        public enum ThumbnailPosition
        {
            RIGHT = 0,
            NONE = 1,
            CENTER_LEFT = 2,
            CENTER_RIGHT = 3,
        }

        public enum TraceFormat
        {
            TRACEFORMAT_ABC,
            TRACEFORMAT_A_TO_D,
        }

        public enum TraceName
        {
            TRACEA,
            TRACEB,
            TRACEC,
        }

        /// <summary>
        /// Front-panel keys are numbered from this value in <see cref="KeyCode"/> order.
        /// </summary>
        public const int FRONT_KEY_BASE = 0x100;

        private const string FOLDER_ICON = "pack://application:,,,/LandaNia;component/src/Resources/Icons/Svgs/Folder.Xaml";

        private static Dictionary<ModelType, IEnumerable<string>> Save(params string[] extensions)
        {
            return new Dictionary<ModelType, IEnumerable<string>> { { ModelType.MT_AQ6380, extensions } };
        }

        /// <summary>
        /// One row per file type: the extensions listed (upper case), the extensions saved (trace
        /// and all-trace: binary first, then text), the display name and the automatic name's
        /// prefix. Only the folder icon ships, so the rows name no icon.
        /// </summary>
        public static readonly IEnumerable<FileExtensionTable> FileExtensionTable = new List<FileExtensionTable>
        {
            new FileExtensionTable(FileType.FILE_ALL, new[] { "*.*" }, Save(), "All", "", "", ""),
            new FileExtensionTable(FileType.FILE_TRACE, new[] { ".DAT", ".CSV", ".BI" }, Save(".dat", ".csv"), "Trace", "Trace", "", ""),
            new FileExtensionTable(FileType.FILE_TRACE_ALL, new[] { ".ALL", ".CSV" }, Save(".all", ".csv"), "All Trace", "AllTrace", "", ""),
            new FileExtensionTable(FileType.FILE_DATA, new[] { ".BIN", ".CSV", ".DAT" }, Save(".csv"), "Data", "Data", "", ""),
            new FileExtensionTable(FileType.FILE_SETTING, new[] { ".SET" }, Save(".set"), "Setting", "Setting", "", ""),
            new FileExtensionTable(FileType.FILE_PROGRAM, new[] { ".SET", ".OSB", ".PRG", ".TXT", ".PRM" }, Save(".prg"), "Program", "Program", "", ""),
            new FileExtensionTable(FileType.FILE_GRAPHICS, new[] { ".BMP", ".JPG", ".JPEG", ".JPE", ".PNG", ".GIF", ".EMF" }, Save(".bmp", ".jpg", ".png"), "Graphics", "Graphics", "", ""),
            new FileExtensionTable(FileType.FILE_GRAPHICS_STANDARD, new[] { ".BMP", ".JPG", ".JPEG", ".JPE", ".PNG", ".GIF", ".EMF" }, Save(".bmp", ".jpg", ".png"), "Graphics (Standard)", "Graphics", "", ""),
            new FileExtensionTable(FileType.FILE_LOGGING, new[] { ".CSV" }, Save(".csv"), "Logging", "Logging", "", ""),
            new FileExtensionTable(FileType.FILE_ANALYSIS_DATA, new[] { ".CSV" }, Save(".csv"), "Analysis Data", "Analysis", "", ""),
            new FileExtensionTable(FileType.FILE_ZIP, new[] { ".ZIP" }, Save(".zip"), "Zip", "Zip", "", ""),
        };

        private static readonly Dictionary<SortType, string> _sortTypeStrings = new Dictionary<SortType, string>
        {
            { SortType.SORT_NAME_ASCENDING, "Name (A-Z)" },
            { SortType.SORT_NAME_DESCENDING, "Name (Z-A)" },
            { SortType.SORT_DATE_ASCENDING, "Date (Old-New)" },
            { SortType.SORT_DATE_DESCENDING, "Date (New-Old)" },
            { SortType.SORT_LABEL_ASCENDING, "Label (A-Z)" },
            { SortType.SORT_LABEL_DESCENDING, "Label (Z-A)" },
            { SortType.SORT_TYPE_ASCENDING, "Type (A-Z)" },
            { SortType.SORT_TYPE_DESCENDING, "Type (Z-A)" },
        };

        private static readonly Dictionary<ViewType, string> _viewTypeStrings = new Dictionary<ViewType, string>
        {
            { ViewType.VIEW_LIST, "List" },
            { ViewType.VIEW_THUMBNAIL, "Thumbnail" },
            { ViewType.VIEW_PREVIEW, "Preview" },
        };

        private static readonly Dictionary<AutoName, string> _autoNameStrings = new Dictionary<AutoName, string>
        {
            { AutoName.AUTO_FILENAME_NUMBER, "File Number" },
            { AutoName.AUTO_FILENAME_DATE, "Date" },
            { AutoName.AUTONAME_USER, "User" },
        };

        /// <summary>
        /// Colour traces A, B, C (dark theme), then black-and-white ones (light theme), as RGB.
        /// </summary>
        private static readonly byte[][] _traceColors = { new byte[] { 0xFF, 0xFF, 0x00 }, new byte[] { 0xFF, 0x00, 0xFF }, new byte[] { 0x00, 0xFF, 0xFF } };
        private static readonly byte[][] _bwTraceColors = { new byte[] { 0x00, 0x00, 0x00 }, new byte[] { 0x50, 0x50, 0x50 }, new byte[] { 0xA0, 0xA0, 0xA0 } };

        /// <summary>
        /// Application mode starts in the user's documents; firmware mode in the instrument's
        /// internal folder, "Internal" beside the program, until the host sets its own root.
        /// </summary>
        public static string GetDefaultRoot(StartupMode startupMode)
        {
            return startupMode == StartupMode.Firmware
                ? Path.Combine(AppContext.BaseDirectory, "Internal")
                : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        public static string GetDefaultHome(StartupMode startupMode)
        {
            return GetDefaultRoot(startupMode);
        }

        public static Type GetFileDialogMainViewType(FileDialogType fileDialogType)
        {
            switch (fileDialogType)
            {
                case FileDialogType.FILE_SAVE: return typeof(FileSaveMainWindow);
                case FileDialogType.FILE_LOAD: return typeof(FileLoadMainWindow);
                case FileDialogType.FILE_OPERATION: return typeof(FileOperationMainWindow);
                default: return null;
            }
        }

        public static string GetFileTypeString(FileType fileType)
        {
            return fileType.GetFileTypeString();
        }

        public static string GetSortTypeString(SortType sortType)
        {
            return _sortTypeStrings[sortType];
        }

        /// <summary>
        /// The sort type shown as <paramref name="text"/>; name ascending for any other text.
        /// </summary>
        public static SortType GetSortType(string text)
        {
            return _sortTypeStrings.FirstOrDefault(s => s.Value == text).Key;
        }

        public static string GetViewTypeString(ViewType viewType)
        {
            return _viewTypeStrings[viewType];
        }

        /// <summary>
        /// The view type shown as <paramref name="text"/>; the list for any other text.
        /// </summary>
        public static ViewType GetViewType(string text)
        {
            return _viewTypeStrings.FirstOrDefault(s => s.Value == text).Key;
        }

        public static string GetAutoNameString(AutoName autoName)
        {
            return _autoNameStrings[autoName];
        }

        /// <summary>
        /// The automatic name shown as <paramref name="text"/>; AUTONAME_USER for any other text.
        /// </summary>
        public static AutoName GetAutoName(string text)
        {
            return _autoNameStrings.Any(s => s.Value == text) ? _autoNameStrings.First(s => s.Value == text).Key : AutoName.AUTONAME_USER;
        }

        public static string GetSortTypeSvgIconResource(SortType sortType)
        {
            return "";
        }

        public static string GetViewTypeSvgIconResource(ViewType viewType)
        {
            return "";
        }

        /// <summary>
        /// Drives show the folder icon.
        /// </summary>
        public static string GetDriveTypeSvgIconResource(DriveType driveType)
        {
            return FOLDER_ICON;
        }

        /// <summary>
        /// The icon of the file type that lists <paramref name="extension"/>; empty where none does.
        /// </summary>
        public static string GetOSAFileSvgIconFromExtension(string extension)
        {
            var row = FileExtensionTable.FirstOrDefault(t => t.DisplayFileExtensions.Contains(extension));
            return row == null ? "" : row.SVGIconResource;
        }

        public static string GetTraceNameString(TraceName traceName)
        {
            return "Trace " + traceName.ToString().Substring("TRACE".Length);
        }

        public static SolidColorBrush GetTraceColorRGB(TraceName traceName)
        {
            var rgb = _traceColors[(int)traceName];
            return new SolidColorBrush(Color.FromRgb(rgb[0], rgb[1], rgb[2]));
        }

        public static SolidColorBrush GetBWTraceColorRGB(TraceName traceName)
        {
            var rgb = _bwTraceColors[(int)traceName];
            return new SolidColorBrush(Color.FromRgb(rgb[0], rgb[1], rgb[2]));
        }

        /// <summary>
        /// A front-panel key, numbered from <see cref="FRONT_KEY_BASE"/>, to its key code.
        /// </summary>
        public static bool TryConvertFrontKeyToPKey(int frontKey, out KeyCode keyCode)
        {
            keyCode = (KeyCode)(frontKey - FRONT_KEY_BASE);
            return Enum.IsDefined(typeof(KeyCode), keyCode);
        }

        /// <summary>
        /// The code a key code is sent with: the character of a key that types one (see
        /// WinApiHelper.GetMsg), else its Windows virtual-key code; 0 for an undefined key code.
        /// </summary>
        public static int GetVirtualKeyCodeFromKeyCode(KeyCode keyCode)
        {
            if (keyCode >= KeyCode.PK_0 && keyCode <= KeyCode.PK_9)
            {
                return 0x30 + (keyCode - KeyCode.PK_0);
            }
            switch (keyCode)
            {
                case KeyCode.PK_ENTER: return 0x0D;
                case KeyCode.PK_BACKSPACE: return 0x08;
                case KeyCode.PK_DELETE: return Core.Constants.ConstApi.VK_DELETE;
                case KeyCode.PK_LEFT: return 0x25;
                case KeyCode.PK_UP: return 0x26;
                case KeyCode.PK_RIGHT: return 0x27;
                case KeyCode.PK_DOWN: return 0x28;
                case KeyCode.PK_DECIMAL: return '.';
                case KeyCode.PK_MINUS: return '-';
                default: return 0;
            }
        }
    }
}
