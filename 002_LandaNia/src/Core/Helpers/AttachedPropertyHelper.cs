using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LandaNia.Core.Helpers
{
    public static class AttachedPropertyHelper
    {
        /// <summary>
        /// The scroll viewer inside the list's template; null before the list is shown.
        /// </summary>
        public static object GetScrollViewer(DependencyObject element)
        {
            if (element is ScrollViewer)
            {
                return element;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var scrollViewer = GetScrollViewer(VisualTreeHelper.GetChild(element, i));
                if (scrollViewer != null)
                {
                    return scrollViewer;
                }
            }
            return null;
        }
    }
}
