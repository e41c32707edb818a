/*
 * Stands in for a real license with fixed answers, enabling every feature with no limit and never
 * expiring.
 */
using System;
using Galrovel.Common;

namespace AudioLogger.Server
{
    class LicenseMock : IGalrovelLicense
    {
        public event EventHandler<LicenceAvailabilityChangedEventArgs> LicenceAvailabilityChanged;

        /// <summary>
        /// Unknown keys return null. "RadioCount" yields int.MaxValue as text, so any radio-count
        /// check passes.
        /// </summary>
        public string GetSettingValue(string key)
        {
            switch (key)
            {
                case "RadioCount":
                    return (int.MaxValue).ToString();
                case "Backup":
                    return "true";
                case "LicenseTerm":
                    return "This distribution is for Galrovel Co. internal use.";
                case "ExpireDate":
                    // This is formatted with the same yyyy/MM/dd pattern and current culture that
                    // GetExpirationDate parses back.
                    return DateTime.MaxValue.ToString("yyyy/MM/dd");
                case "VERSION":
                    return "00";
                case "ProductName":
                    return "AudioLogger";
                case "Redundancy":
                    return "true";

                default:
                    return null;
            }
        }

        public bool IsExpired()
        {
            return false;
        }

        public bool IsStillConnected()
        {
            return true;
        }

    }
}
