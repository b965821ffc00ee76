using System;
using System.Runtime.InteropServices;
using LandaNia.Core.Constants;

namespace LandaNia.Core.Helpers
{
    public static class WinApiHelper
    {
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("kernel32.dll")]
        public static extern bool SetProcessWorkingSetSize(IntPtr process, int minimumWorkingSetSize, int maximumWorkingSetSize);

        /// <summary>
        /// The message a key is sent as: the keys that type a character (the digits, the decimal
        /// point and minus) as that character, every other key as a key press.
        /// </summary>
        public static int GetMsg(EnumManager.KeyCode keyCode)
        {
            return keyCode >= EnumManager.KeyCode.PK_0 && keyCode <= EnumManager.KeyCode.PK_MINUS ? ConstApi.WM_CHAR : ConstApi.WM_KEYDOWN;
        }
    }
}
