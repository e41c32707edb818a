using System;

namespace DaldaRa
{
    /// <summary>
    /// Raised by players and recorders when their <see cref="AudioUnitStatus"/> changes.
    /// </summary>
    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(AudioUnitStatus previousStatus, AudioUnitStatus currentStatus)
        {
            PreviousStatus = previousStatus;
            CurrentStatus = currentStatus;
        }

        public AudioUnitStatus PreviousStatus
        {
            get;
            private set;
        }

        public AudioUnitStatus CurrentStatus
        {
            get;
            private set;
        }
    }
}
