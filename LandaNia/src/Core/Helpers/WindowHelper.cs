using System.Windows;

namespace LandaNia.Core.Helpers
{
    /// <summary>
    /// Showing and hiding the dialogs' main windows, which are kept and reused, at the size and
    /// place of their first show.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// Puts the window back to <paramref name="defaultSize"/>; nothing before its first show.
        /// </summary>
        public static void TrySetDefaultWindowSize(this Window window, Rect? defaultSize)
        {
            if (defaultSize.HasValue)
            {
                window.Left = defaultSize.Value.Left;
                window.Top = defaultSize.Value.Top;
                window.Width = defaultSize.Value.Width;
                window.Height = defaultSize.Value.Height;
            }
        }

        public static void TryShowWindow(this Window window)
        {
            window.Show();
            window.Activate();
        }

        public static void TryHideWindow(this Window window)
        {
            window.Hide();
        }

        public static Rect? CreateDefaultWindowSize(this Window window)
        {
            return new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight);
        }
    }
}
