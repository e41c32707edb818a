/*
 * Exposes license settings to remote clients, passing every call through to Program.License by
 * setting key.
 */
using System;
using AudioLogger.Common;

namespace AudioLogger.Server
{
    public class LicenseInfoService : MarshalByRefObject, ILicenseInfoService
    {
        public override object  InitializeLifetimeService()
        {
 	        return null;
        }

        #region ILicenseInfoService Members

        public string GetProductName()
        {
            return Program.License.GetSettingValue("ProductName");
        }

        public string GetSettingValue(string key)
        {
            return Program.License.GetSettingValue(key);
        }

        public string GetCustomerInfoText()
        {
            return Program.License.GetSettingValue("LicenseTerm");
        }

        /// <summary>
        /// The value is parsed with the current culture, so a missing value or one not shaped like
        /// yyyy/MM/dd makes ParseExact throw.
        /// </summary>
        public DateTime GetExpirationDate()
        {
            return DateTime.ParseExact(Program.License.GetSettingValue("ExpireDate"), "yyyy/MM/dd", null);
        }

        

        public string GetVersion()
        {
            return Program.License.GetSettingValue("VERSION");
        }

        #endregion     
    }
}
