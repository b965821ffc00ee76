using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LandaNia.Core.Helpers
{
    /// <summary>
    /// Finds an element's scroll viewer, and joins elements to view-model commands from XAML:
    /// BindCommand hands the element itself to its command as soon as the binding gives one;
    /// ClickCommand and DoubleClickCommand take the mouse press of a list item (its data goes with
    /// the click); PreviewKeyDownCommand takes the key events.
    /// </summary>
    public static class AttachedPropertyHelper
    {
        public static readonly DependencyProperty BindCommandProperty =
            DependencyProperty.RegisterAttached("BindCommand", typeof(ICommand), typeof(AttachedPropertyHelper), new PropertyMetadata(null, OnBindCommandChanged));

        public static readonly DependencyProperty ClickCommandProperty =
            DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(AttachedPropertyHelper), new PropertyMetadata(null, OnMouseCommandChanged));

        public static readonly DependencyProperty DoubleClickCommandProperty =
            DependencyProperty.RegisterAttached("DoubleClickCommand", typeof(ICommand), typeof(AttachedPropertyHelper), new PropertyMetadata(null, OnMouseCommandChanged));

        public static readonly DependencyProperty PreviewKeyDownCommandProperty =
            DependencyProperty.RegisterAttached("PreviewKeyDownCommand", typeof(ICommand), typeof(AttachedPropertyHelper), new PropertyMetadata(null, OnPreviewKeyDownCommandChanged));

        public static ICommand GetBindCommand(DependencyObject element) => (ICommand)element.GetValue(BindCommandProperty);
        public static void SetBindCommand(DependencyObject element, ICommand value) => element.SetValue(BindCommandProperty, value);
        public static ICommand GetClickCommand(DependencyObject element) => (ICommand)element.GetValue(ClickCommandProperty);
        public static void SetClickCommand(DependencyObject element, ICommand value) => element.SetValue(ClickCommandProperty, value);
        public static ICommand GetDoubleClickCommand(DependencyObject element) => (ICommand)element.GetValue(DoubleClickCommandProperty);
        public static void SetDoubleClickCommand(DependencyObject element, ICommand value) => element.SetValue(DoubleClickCommandProperty, value);
        public static ICommand GetPreviewKeyDownCommand(DependencyObject element) => (ICommand)element.GetValue(PreviewKeyDownCommandProperty);
        public static void SetPreviewKeyDownCommand(DependencyObject element, ICommand value) => element.SetValue(PreviewKeyDownCommandProperty, value);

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

        /// <summary>
        /// The template is applied first, so a list hands over its scroll viewer with itself.
        /// </summary>
        private static void OnBindCommandChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is ICommand command)
            {
                (element as FrameworkElement)?.ApplyTemplate();
                command.Execute(element);
            }
        }

        private static void OnMouseCommandChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (element is UIElement uiElement)
            {
                uiElement.PreviewMouseLeftButtonDown -= Element_PreviewMouseLeftButtonDown;
                uiElement.PreviewMouseLeftButtonDown += Element_PreviewMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// The view model keeps the selection, so the press goes to it and not to the list.
        /// </summary>
        private static void Element_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = (FrameworkElement)sender;
            var command = e.ClickCount == 2 ? GetDoubleClickCommand(element) : GetClickCommand(element);
            var parameter = e.ClickCount == 2 ? null : element.DataContext;
            if (command != null)
            {
                command.Execute(parameter);
                e.Handled = true;
            }
        }

        private static void OnPreviewKeyDownCommandChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (element is UIElement uiElement)
            {
                uiElement.PreviewKeyDown -= Element_PreviewKeyDown;
                uiElement.PreviewKeyDown += Element_PreviewKeyDown;
            }
        }

        private static void Element_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            GetPreviewKeyDownCommand((DependencyObject)sender)?.Execute(e);
        }
    }
}
