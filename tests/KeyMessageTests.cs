/*
 * Pairs each key with the message WinApiHelper.GetMsg picks and the code EnumManager gives: digits
 * and signs go as WM_CHAR characters, and editing and arrow keys go as WM_KEYDOWN key codes.
 */
using LandaNia;
using LandaNia.Core.Constants;
using LandaNia.Core.Helpers;
using Xunit;
using Key = LandaNia.EnumManager.KeyCode;

namespace Tests
{
    /// <summary>
    /// The message and code NotifyKey sends for an instrument key.
    /// </summary>
    public class KeyMessageTests
    {
        [Fact]
        public void CharacterKeysGoAsCharactersTheOthersAsKeyPresses()
        {
            foreach (var (key, message, code) in new[]
            {
                (Key.PK_7, ConstApi.WM_CHAR, '7'),
                (Key.PK_DECIMAL, ConstApi.WM_CHAR, '.'),
                (Key.PK_MINUS, ConstApi.WM_CHAR, '-'),
                (Key.PK_ENTER, ConstApi.WM_KEYDOWN, 0x0D),
                (Key.PK_DELETE, ConstApi.WM_KEYDOWN, 0x2E),
                (Key.PK_LEFT, ConstApi.WM_KEYDOWN, 0x25),
            })
            {
                Assert.Equal((message, (int)code), (WinApiHelper.GetMsg(key), EnumManager.GetVirtualKeyCodeFromKeyCode(key)));
            }
        }
    }
}
