/*
 * Carries the previous and new sample positions of a mark change; both can still be set after
 * construction.
 */
using System;

namespace DaldaRa
{
    public class MarkInOutChangedEventArgs : EventArgs
    {
        private uint previousMarkValue;
        private uint markValue;

        public MarkInOutChangedEventArgs(uint previousValue, uint currentValue)
        {
            previousMarkValue = previousValue;
            markValue = currentValue;
        }

        public uint PreviousMarkSamplePos
        {
            set { previousMarkValue = value; }
            get { return previousMarkValue; }
        }

        public uint MarkValue
        {
            set { markValue = value; }
            get { return markValue; }
        }
    }
}
