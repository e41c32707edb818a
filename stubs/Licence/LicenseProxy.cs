// Stand-in for the licence dongle and licence server (not to be had here).
// It always refuses: not initialised, not connected, expired, and every setting answers
// as an unlicensed install (counts "0", switches "false").
using System;
using System.Globalization;

namespace Galrovel.Common
{
    public class LicenseProxy : IGalrovelLicense
    {
        public static readonly LicenseProxy Instance = new LicenseProxy();

        public event EventHandler<LicenceAvailabilityChangedEventArgs> LicenceAvailabilityChanged;

        public bool IsInitialized { get { return false; } }

        public bool IsExpired() { return true; }

        public bool IsStillConnected() { return false; }

        public string GetSettingValue(string key)
        {
            switch (key)
            {
                case "RecorderCount":
                case "RadioCount":
                    return "0";
                case "ExpireDate":
                    return DateTime.MinValue.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                case "LicenseTerm":
                    return "Unlicensed";
                default:
                    return "false";
            }
        }
    }
}
