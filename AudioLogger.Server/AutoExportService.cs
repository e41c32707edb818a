/*
 * Exposes the auto-export settings to remote clients and holds the serializable settings model.
 * AutoExportService reads settings through AutoExport.LoadConfig, filters them by the caller's
 * radios, and writes changes back through AutoExport.SaveConfig, which also reschedules exports.
 */
using System;
using System.Collections.Generic;
using AudioLogger.Common;

namespace AudioLogger.Server
{
    [Serializable]
    public class AutoExportConfig
    {
        /// <summary>
        /// SortedDictionary keyed by radio ID; the whole object graph is stored by the binary
        /// formatter.
        /// </summary>
        private IDictionary<int, RadioAutoExportConfig> radios = new SortedDictionary<int, RadioAutoExportConfig>();

        public IDictionary<int, RadioAutoExportConfig> Radios
        {
            get { return radios; }
            set { radios = value; }
        }

    }
    public class AutoExportService : MarshalByRefObject, IAutoExportService
    {
        private IUserManagementService userManagementService;
        private IRadiosService radioService;

        public AutoExportService()
        {
            userManagementService = new UserManagementService();
            radioService = new RadiosService();
        }
        /// <summary>
        /// Returns an empty list for unknown users and users that aren't SystemUser. The default
        /// admin sees every radio, others only their own. Radios without stored settings get a new
        /// default entry; stored entries have their Radio replaced by the current radio object.
        /// </summary>
        public IList<RadioAutoExportConfig> GetRadioSettings(long userID)
        {
            AutoExportConfig config = AutoExport.LoadConfig();
            User user = userManagementService.GetUserByID(userID);
            var rslt = new List<RadioAutoExportConfig>();
            if (user == null || user.Type != UserType.SystemUser) return rslt;
            IList<Radio> radios;
            if (User.IsDefaultAdmin(user))
                radios = radioService.GetAllRadios();
            else
                radios = user.Radios;
            foreach (var radio in radios)
            {
                if (config.Radios.ContainsKey(radio.ID))
                {
                    config.Radios[radio.ID].Radio = radio;
                    rslt.Add(config.Radios[radio.ID]);
                }
                else
                    rslt.Add(new RadioAutoExportConfig(radio));
            }
            return rslt;
        }

        /// <summary>
        /// Merges by radio ID: listed radios are replaced or added, unlisted ones are kept, and
        /// saving rebuilds the triggers.
        /// </summary>
        public void UpdateConfig(IList<RadioAutoExportConfig> newSetting)
        {
            var config = AutoExport.LoadConfig();
            foreach (var setting in newSetting)
            {
                if (config.Radios.ContainsKey(setting.Radio.ID))
                    config.Radios[setting.Radio.ID] = setting;
                else
                    config.Radios.Add(setting.Radio.ID, setting);
            }
            AutoExport.SaveConfig(config);
        }


        public DirectoryPath GetAutoExportWaveFolder(int radioID)
        {
            var config = AutoExport.LoadConfig();
            if (!config.Radios.ContainsKey(radioID))
                return null;
            return config.Radios[radioID].DestinationWAVDirectoryPath;
        }


        /// <summary>
        /// A null lease keeps this remoted object alive for the life of the process.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
