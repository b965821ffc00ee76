/*
 * Contract for an on-screen keyboard view model. It exposes a map of navigable key cursors and the
 * starting key, a file-name input flag, and two Done-button events that views fire through the
 * Raise methods.
 */
using System;
using System.Collections.Generic;
using ObdaVo.Models;

namespace ObdaVo.Core.Interfaces
{
    public interface IKeyboardViewModel
    {
        event EventHandler<System.EventArgs> DoneButtonLeftMouseUp;
        event EventHandler<System.EventArgs> DoneButtonTouchUp;

        Dictionary<string, Cursor> Cursors { get;}
        Cursor DefaultKey { get; }
        bool IsInputFileName { get; set; }

        void RaiseDoneButtonLeftMouseUp(object sender, System.EventArgs e);
        void RaiseDoneButtonTouchUp(object sender, System.EventArgs e);
    }
}
