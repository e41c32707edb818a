/*
 * Event data holding one boolean, fixed at construction, that reports whether a licence became
 * available.
 */
using System;

namespace Galrovel.Common
{
    public class LicenceAvailabilityChangedEventArgs : EventArgs
    {
        public bool IsAvailable { get; private set; }

        public LicenceAvailabilityChangedEventArgs(bool isAvailable)
        {
            IsAvailable = isAvailable;
        }
    }
}
