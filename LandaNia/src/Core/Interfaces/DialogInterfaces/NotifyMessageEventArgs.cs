using System;

namespace LandaNia.Core.Interfaces.DialogInterfaces
{
    /// <summary>
    /// A notice for the user, such as the result of a file operation.
    /// </summary>
    public class NotifyMessageEventArgs : EventArgs
    {
        public NotifyMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
