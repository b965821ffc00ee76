using System.Collections.Generic;
using System.Drawing;

namespace Control
{
    /// <summary>
    /// Enumerations shared by the controls and the file dialogs, with the look-ups that belong to
    /// them. Not static, so that a library can derive its own EnumManager and inherit these.
    /// </summary>
    public class EnumManager
    {
        /// <summary>Integer values of <see cref="Themes"/> for callers that pass ints.</summary>
        public const int THEME_LIGHT = (int)Themes.Light;
        public const int THEME_DARK = (int)Themes.DARK;

        /// <summary>
        /// The light theme is spelt three ways by its callers; all three are the one value.
        /// </summary>
        public enum Themes
        {
            Light = 0,
            LIGHT = Light,
            THEMES_WHITE = Light,
            DARK = 1,
        }

        public enum MessageDialogType
        {
            OkCancel,
            Error,
            Question,
            Confirm,
        }

        public enum MessageDialogButtons
        {
            OK,
        }

        public enum OsaColorKey
        {
            TraceTextColor,
            COLOR_KEY_SYSTEM_RESULT_TXT,
        }

        /// <summary>
        /// One colour for each colour key in each theme, keyed by <see cref="GetThemeKey"/>.
        /// </summary>
        private static readonly Dictionary<string, Color> _osaColors = new Dictionary<string, Color>()
        {
            { GetThemeKey(OsaColorKey.TraceTextColor, Themes.Light), Color.FromArgb(0x20, 0x20, 0x20) },
            { GetThemeKey(OsaColorKey.TraceTextColor, Themes.DARK), Color.FromArgb(0xE0, 0xE0, 0xE0) },
            { GetThemeKey(OsaColorKey.COLOR_KEY_SYSTEM_RESULT_TXT, Themes.Light), Color.FromArgb(0x00, 0x00, 0x00) },
            { GetThemeKey(OsaColorKey.COLOR_KEY_SYSTEM_RESULT_TXT, Themes.DARK), Color.FromArgb(0xFF, 0xFF, 0xFF) },
        };

        public static string GetMessageDialogTitle(MessageDialogType type)
        {
            switch (type)
            {
                case MessageDialogType.Error: return "Error";
                case MessageDialogType.Question: return "Question";
                default: return "Confirm";
            }
        }

        /// <summary>
        /// The key of a colour in a theme, e.g. "TraceTextColor.1" for the dark theme: the theme
        /// goes in as its number, as the light theme has three names.
        /// </summary>
        public static string GetThemeKey(OsaColorKey osaColorKey, Themes theme)
        {
            return $"{osaColorKey}.{(int)theme}";
        }

        /// <summary>
        /// The colour for a key made by <see cref="GetThemeKey"/>.
        /// </summary>
        public static Color GetOsaColor(string themeKey)
        {
            return _osaColors[themeKey];
        }
    }
}
