/*
 * Event data holding one settable InputText string, used for completion.
 */
using System;

namespace ObdaVo.Core.EventArgs
{
    public class KeyboardDoneEventArgs : System.EventArgs
    {
        public string InputText { get; set; }
    }
}
