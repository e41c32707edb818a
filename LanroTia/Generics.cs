using System;
using System.Windows.Forms;
namespace LanroTia
{
    //this file is supposed to be a collection of all generic event args, delegates and event hendlers 

    public class ValueChangeRequestedEventArgs : EventArgs
    {
        public ValueChangeRequestedEventArgs(uint newValue)
        {
            NewValue = newValue;
        }

        public uint NewValue { get; private set; }


        /// <summary>
        /// Setting this stops later ValueChangeRequested handlers from being called.
        /// </summary>
        public bool Cancel { get; set; }
    }
    public class MouseMoveOnProgressEventArgs : EventArgs
    {
        public MouseMoveOnProgressEventArgs()
        {
        }
       
        public MouseMoveOnProgressEventArgs(uint value)
        {
            Value = value;
        }

        /// <summary>
        /// Settable because the bar reuses one instance and rewrites Value on every move.
        /// </summary>
        public uint Value { get; set; }

    }
}
