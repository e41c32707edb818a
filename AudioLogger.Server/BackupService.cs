/*
 * Answers remote queries about per-recorder backup settings and persists changes to them. Each
 * call loads the stored backup configuration afresh through Backup.LoadConfig. Entries are keyed
 * by radio ID plus computer name, and a recorder's computer is taken from the share host in its
 * destination directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AudioLogger.Common;
using System.IO;
using Galrovel.Common;

namespace AudioLogger.Server
{
    public class BackupService :MarshalByRefObject ,IBackupService
    {
        private IUserManagementService userManagementService;
        private IRadiosService radioService;

        public BackupService()
        {
            this.userManagementService = new UserManagementService();
            this.radioService = new RadiosService();
        }

        public IList<RecorderBackupConfig> GetRadioSettings(long userID)
        {
            BackupConfig config = Backup.LoadConfig();
            User u = this.userManagementService.GetUserByID(userID);
            List<RecorderBackupConfig> returnValue = new List<RecorderBackupConfig>();

            // A missing user, or any user that is not a system user, gets an empty list rather
            // than an error.
            if (u == null || u.Type != UserType.SystemUser) return returnValue;

            IList<Radio> radioList;
            // The default admin sees every radio; any other system user sees only the radios
            // assigned to them.
            if (User.IsDefaultAdmin(u))
                radioList = this.radioService.GetAllRadios();
            else
                radioList = u.Radios;

            string computerName;
            
            foreach (var radio in radioList)
            {
                Recorder recorder = Recorder.GetRecorder(radio, true);
                if (recorder == null) continue;
                
                // One entry is produced per destination directory. A saved setting for that radio
                // and computer is reused; otherwise a fresh default config is returned, so each
                // directory appears exactly once.
                foreach (DirectoryPath path in recorder.DestinationDirectories)
                {
                    computerName = this.GetComputerName(path.Directory);
                    RecorderBackupConfig backConfig =
                        config.Recorders.FirstOrDefault(p => p.RadioID == radio.ID && p.ComputerName == computerName);
                    if (backConfig != null)
                        returnValue.Add(backConfig);
                    else
                        returnValue.Add(new RecorderBackupConfig(radio.ID, computerName));
                }
            }
            
            return returnValue;
        }


        /// <summary>
        /// A UNC path yields its host, so "\\rec1\audio" gives "rec1". Any other path counts as
        /// "localhost".
        /// </summary>
        public string GetComputerName(string path)
        {
            if (path.StartsWith(@"\\")) return path.Substring(2, path.IndexOf('\\', 2) - 2);
            return "localhost";
        }

        public void UpdateConfig(IList<RecorderBackupConfig> newSetting)
        {
            BackupConfig config = Backup.LoadConfig();
            // update current settings
            foreach (var conf in newSetting)
            {
                // This is replace-or-add on the radio ID and computer name pair, compared
                // case-sensitively, so a pair never appears twice. The whole config is saved once,
                // after all updates.
                RecorderBackupConfig existing = config.Recorders.FirstOrDefault(p => p.RadioID == conf.RadioID && p.ComputerName == conf.ComputerName);
                if (existing != null) config.Recorders.Remove(existing);
                config.Recorders.Add(conf);
            }
            Backup.SaveConfig(config);
        }

        public DirectoryPath GetBackupFolder(int radioID, string computerName)
        {
            BackupConfig config = Backup.LoadConfig();

            // Only enabled entries count, and the computer name is matched ignoring case. It
            // returns null when nothing matches.
            return config.Recorders.Where(i => i.Enabled && i.RadioID == radioID && string.Compare(i.ComputerName, computerName, true) == 0)
                .Select(i => i.BackupFolderDirectoryPath).FirstOrDefault();
        }




        /// <summary>
        /// A null lease keeps this remoted object alive indefinitely instead of letting its
        /// lifetime lease expire.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
