using System.Windows;
using System.Windows.Controls;

namespace Control.Helpers
{
    public static class UIHelper
    {
        /// <summary>
        /// Screen pixels per device-independent unit of the list's window (1 at 96 dpi); 1 while
        /// the list is not shown.
        /// </summary>
        public static double GetVisualScale(ListBox listBox)
        {
            PresentationSource source = PresentationSource.FromVisual(listBox);
            return source?.CompositionTarget?.TransformToDevice.M11 ?? 1.0;
        }
    }
}
