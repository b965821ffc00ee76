using System;
using Control;
using Xunit;

namespace Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Every colour key has a colour in every theme, and the dark theme recolours it.
        /// </summary>
        [Fact]
        public void EveryColourKeyHasAColourPerTheme()
        {
            foreach (EnumManager.OsaColorKey key in Enum.GetValues(typeof(EnumManager.OsaColorKey)))
            {
                var light = EnumManager.GetOsaColor(EnumManager.GetThemeKey(key, EnumManager.Themes.LIGHT));
                var dark = EnumManager.GetOsaColor(EnumManager.GetThemeKey(key, EnumManager.Themes.DARK));

                Assert.NotEqual(light, dark);
            }
        }

        [Fact]
        public void TheLightThemeHasOneValueUnderEachName()
        {
            Assert.Equal(EnumManager.GetThemeKey(EnumManager.OsaColorKey.TraceTextColor, EnumManager.Themes.Light),
                         EnumManager.GetThemeKey(EnumManager.OsaColorKey.TraceTextColor, EnumManager.Themes.THEMES_WHITE));
        }
    }
}
