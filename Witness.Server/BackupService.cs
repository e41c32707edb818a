using System;
using System.Collections.Generic;
using Witness.Common;
using Quartz.Impl;
using System.Linq;

namespace Witness.Server
{
    public class BackupService : MarshalByRefObject, IBackupService
    {
        // Users management service
        IUserManagementService userManagementService;

        IRadiosService radioService;

        public BackupService()
        {
            userManagementService = new UserManagementService();
            radioService = new RadiosService();
        }

        public IList<RecorderBackupConfig> GetRadioSettings(long userID)
        {
            BackupConfig config = Backup.LoadConfig();
            User u = userManagementService.GetUserByID(userID);
            
            List<RecorderBackupConfig> ret = new List<RecorderBackupConfig>();
            
            // Unknown users and users that are not providers get an empty list.
            if (u == null || u.Type != UserType.Provider)
                return ret;
            
            IList<Radio> provRadio;
            
            if (User.IsDefaultAdmin(u))
                provRadio = this.radioService.GetAllRadios();
            else
                provRadio = u.Radios;

            // Retrieve all recorder backup configuration
            Recorder recorder;
            RecorderBackupConfig recorderbackupConfig;

            foreach (Radio radio in provRadio)
            {
                recorder = Recorder.GetRecorder(radio.ID, true);
                if (recorder != null)
                {
                    foreach (DirectoryPath path in recorder.DestinationDirectories)
                    {
                        string recorderComputerName = GetComputerName(path.Directory);

                        // Search for an existing backup config for this radio and this computer
                        recorderbackupConfig =
                            config.Recorders.FirstOrDefault(p => p.RadioID == radio.ID && p.ComputerName == recorderComputerName);

                        // A default config for a pair with no saved entry is returned but not
                        // saved here.
                        if (recorderbackupConfig != null)
                            ret.Add(recorderbackupConfig);
                        else
                            ret.Add(new RecorderBackupConfig(radio.ID, recorderComputerName));
                    }// foreach
                }// if
            }// foreach

            return ret;
        }

        public string GetComputerName(string s)
        {
            if (s.StartsWith(@"\\"))
            {
                // Expects a UNC path whose host name is followed by a backslash, so
                // @"\\rec01\data" gives "rec01". Any other path counts as a local directory.
                return s.Substring(2, s.IndexOf('\\', 2) - 2);
                
            }
            else
            {
                return "localhost";
            }
        }

        public void UpdateConfig(IList<RecorderBackupConfig> newSetting)
        {
            BackupConfig config = Backup.LoadConfig();
            
            // Save the backup config
            RecorderBackupConfig existingSetting;

            foreach (RecorderBackupConfig recorderConfig in newSetting)
            {
                existingSetting = config.Recorders.FirstOrDefault(p => p.RadioID == recorderConfig.RadioID && p.ComputerName == recorderConfig.ComputerName);
                // If this combination already exists, remove it first
                if (existingSetting != null)
                    config.Recorders.Remove(existingSetting);

                config.Recorders.Add(recorderConfig);
            }

            // Save the config
            Backup.SaveConfig(config);
        }

        public DirectoryPath GetBackupFolder(int radioID, string computerName)
        {
            BackupConfig config = Backup.LoadConfig();
            // Only enabled entries match, and the computer name is compared case-insensitively,
            // unlike the exact match used elsewhere in this class. Returns null when nothing
            // matches.
            return config.Recorders.Where(i => i.Enabled && i.RadioID == radioID && String.Compare(i.ComputerName, computerName, true) == 0)                
                .Select(i => i.BackupFolderDirectoryPath).FirstOrDefault();            
        }

        public override object InitializeLifetimeService()
        {
            // Returning null gives this remoted object an unlimited lease, so it is not
            // disconnected when the default lease runs out.
            return null;
        }
    }
}
