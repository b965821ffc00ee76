using Control.Styles;

namespace Control
{
    /// <summary>
    /// Holds the current theme and switches the theme resources of the application.
    /// </summary>
    public static class ThemeManager
    {
        private static EnumManager.Themes _theme = EnumManager.Themes.Light;

        public static EnumManager.Themes GetTheme()
        {
            return _theme;
        }

        /// <summary>
        /// Makes the theme current and puts its resources into the dictionary handed to
        /// <see cref="ThemeResourceDictionary.SetThemeResourceDictionary"/>.
        /// </summary>
        public static void InitTheme(EnumManager.Themes theme)
        {
            _theme = theme;
            ThemeResourceDictionary.ApplyTheme(theme);
        }
    }
}
