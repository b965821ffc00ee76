using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Control.Styles
{
    /// <summary>
    /// Puts the resources of the current theme into the dictionary the host hands over (the
    /// application resources): the system brushes that the default control styles read, and the
    /// text colour of the buttons and combo boxes.
    /// </summary>
    public static class ThemeResourceDictionary
    {
        private static ResourceDictionary _resources;
        private static ResourceDictionary _themeResources;

        /// <summary>
        /// Takes the dictionary that receives the theme resources, and applies the current theme.
        /// </summary>
        public static void SetThemeResourceDictionary(ResourceDictionary resources)
        {
            _resources = resources;
            ApplyTheme(ThemeManager.GetTheme());
        }

        /// <summary>
        /// Replaces the previous theme's resources with those of <paramref name="theme"/>. Does
        /// nothing until a dictionary has been handed over.
        /// </summary>
        internal static void ApplyTheme(EnumManager.Themes theme)
        {
            if (_resources == null)
            {
                return;
            }

            bool isDark = theme == EnumManager.Themes.DARK;
            var background = new SolidColorBrush(isDark ? Color.FromRgb(0x20, 0x20, 0x20) : Colors.White);
            var foreground = new SolidColorBrush(isDark ? Colors.White : Colors.Black);
            var themeResources = new ResourceDictionary
            {
                { SystemColors.WindowBrushKey, background },
                { SystemColors.ControlBrushKey, background },
                { SystemColors.WindowTextBrushKey, foreground },
                { SystemColors.ControlTextBrushKey, foreground },
                // The default button and combo box faces stay light grey in both themes, so they keep
                // dark text; a combo box's items lie on the window brush and take the theme's text.
                { typeof(Button), new Style(typeof(Button)) { Setters = { new Setter(Button.ForegroundProperty, Brushes.Black) } } },
                { typeof(RepeatButton), new Style(typeof(RepeatButton)) { Setters = { new Setter(RepeatButton.ForegroundProperty, Brushes.Black) } } },
                { typeof(ComboBox), new Style(typeof(ComboBox)) { Setters = { new Setter(ComboBox.ForegroundProperty, Brushes.Black) } } },
                { typeof(ComboBoxItem), new Style(typeof(ComboBoxItem)) { Setters = { new Setter(ComboBoxItem.ForegroundProperty, foreground) } } },
            };

            if (_themeResources != null)
            {
                _resources.MergedDictionaries.Remove(_themeResources);
            }
            _resources.MergedDictionaries.Add(themeResources);
            _themeResources = themeResources;
        }
    }
}
