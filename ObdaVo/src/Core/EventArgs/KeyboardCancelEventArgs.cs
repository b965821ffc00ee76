/*
 * Event data holding one settable InputText string, used for cancellation.
 */
namespace ObdaVo.Core.EventArgs
{
    using System;

    public class KeyboardCancelEventArgs : EventArgs
    {
        public string InputText { get; set; }
    }
}
