using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace LandaNia.Core.Helpers
{
    /// <summary>
    /// Keeps the tree of open dialog windows in opening order. The last one is the current
    /// window, which receives the instrument's keys.
    /// </summary>
    public static class DialogHelper
    {
        private static readonly List<Window> _windowTree = new List<Window>();

        public static IntPtr CurrentWindowHandle { get; private set; }

        /// <summary>
        /// Shows <paramref name="dialog"/> over <paramref name="owner"/> without blocking, makes it
        /// the current window, and on its close goes back to the previous window and runs
        /// <paramref name="closed"/>.
        /// </summary>
        public static void ShowDialog(Window dialog, Window owner, EventHandler closed = null)
        {
            dialog.Owner = owner;
            dialog.Closed += (s, e) =>
            {
                _windowTree.Remove(dialog);
                UpdateCurrentWindowHandle();
                closed?.Invoke(s, e);
            };
            dialog.Show();
            AddToTree(dialog);
        }

        /// <summary>
        /// Makes the most recently created window with this title the current window.
        /// </summary>
        public static void SetCurrentWindow(string title)
        {
            var window = Application.Current?.Windows.OfType<Window>().LastOrDefault(w => w.Title == title);
            if (window != null)
            {
                AddToTree(window);
            }
        }

        /// <summary>
        /// Leaves the current window; the one opened before it becomes current.
        /// </summary>
        public static void BackToLastWindow()
        {
            if (_windowTree.Count > 0)
            {
                _windowTree.RemoveAt(_windowTree.Count - 1);
            }
            UpdateCurrentWindowHandle();
        }

        public static List<IntPtr> GetWindowTree()
        {
            return _windowTree.Select(GetHandle).ToList();
        }

        public static void ResetWindowTree()
        {
            _windowTree.Clear();
            UpdateCurrentWindowHandle();
        }

        private static void AddToTree(Window window)
        {
            _windowTree.Remove(window);
            _windowTree.Add(window);
            UpdateCurrentWindowHandle();
        }

        private static void UpdateCurrentWindowHandle()
        {
            CurrentWindowHandle = _windowTree.Count > 0 ? GetHandle(_windowTree.Last()) : IntPtr.Zero;
        }

        private static IntPtr GetHandle(Window window)
        {
            return new WindowInteropHelper(window).Handle;
        }
    }
}
