using System;

namespace AudioLogger.Common
{
    /// <summary>
    /// A stretch with nothing recorded, as offsets from a program's start.
    /// </summary>
    [Serializable]
    public class SilenceDescriptor
    {
        public SilenceDescriptor(TimeSpan from, TimeSpan to)
        {
            From = from;
            To = to;
        }

        public TimeSpan From { get; set; }
        public TimeSpan To { get; set; }
    }
}
