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
        /// The message a key is sent as: every instrument key arrives as a key press.
        /// </summary>
        public static int GetMsg(EnumManager.KeyCode keyCode)
        {
            return ConstApi.WM_KEYDOWN;
        }
    }
}
