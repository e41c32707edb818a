using System;

namespace AudioLogger.Common
{
    /// <summary>
    /// When and where the server backs up what one computer records for a radio. BackupFolder is
    /// the Directory of BackupFolderDirectoryPath.
    /// </summary>
    [Serializable]
    public class RecorderBackupConfig
    {
        public RecorderBackupConfig()
        {
        }

        public RecorderBackupConfig(int radioID, string computerName)
        {
            RadioID = radioID;
            ComputerName = computerName;
        }

        public int RadioID { get; set; }
        public string ComputerName { get; set; }
        public bool Enabled { get; set; }
        public int ScheduleHour { get; set; }
        public int? DailyQuota { get; set; }
        public DirectoryPath BackupFolderDirectoryPath { get; set; }

        public string BackupFolder
        {
            get { return BackupFolderDirectoryPath == null ? null : BackupFolderDirectoryPath.Directory; }
            set
            {
                if (BackupFolderDirectoryPath == null) BackupFolderDirectoryPath = new DirectoryPath();
                BackupFolderDirectoryPath.Directory = value;
            }
        }
    }
}
