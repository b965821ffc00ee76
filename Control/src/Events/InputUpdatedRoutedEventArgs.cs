using System.Windows;

namespace Control.Controls.Events.EventArgs
{
    /// <summary>
    /// Raised by InputPanel whenever its Input text is assigned; Input is the new text.
    /// </summary>
    public class InputUpdatedRoutedEventArgs : RoutedEventArgs
    {
        public InputUpdatedRoutedEventArgs(RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
        }

        public string Input { get; set; }
    }
}
