/*
 * Declares the handler signatures for the enter-click and input-updated routed events, each with
 * its own argument type.
 */
using Control.Controls.Events.EventArgs;

namespace Control.Controls.Events.EventHandler
{
    public delegate void EnterClickRoutedEventHandler(object sender, EnterClickRoutedEventArgs e);

    public delegate void InputUpdatedRoutedEventHandler(object sender, InputUpdatedRoutedEventArgs e);
}
