using System;

namespace AudioLogger.Client
{
    /// <summary>
    /// Raised by the presenter when the user asks to leave; a handler sets ExitConfirmed to false
    /// to stay.
    /// </summary>
    public class ExitRequestedEventArgs : EventArgs
    {
        public bool ExitConfirmed { get; set; }
    }
}
