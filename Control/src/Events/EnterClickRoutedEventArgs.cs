using System.Windows;

namespace Control.Controls.Events.EventArgs
{
    /// <summary>
    /// Raised by InputPanel's Enter key; Value is the entry clamped to the panel's limits.
    /// </summary>
    public class EnterClickRoutedEventArgs : RoutedEventArgs
    {
        public EnterClickRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        public double Value { get; set; }
    }
}
