using System;
using System.Collections.Generic;
using AudioLogger.Common;
using Galrovel.Common;

namespace AudioLogger.Client.UIEntities
{
    /// <summary>
    /// The bindable form of AudioLogger.Common.User the user screens edit. Two users are the same
    /// user when their UserID is.
    /// </summary>
    [Serializable]
    public class User : BaseEntity<User, AudioLogger.Common.User>
    {
        /// <summary>
        /// Starts empty rather than null, though the setter accepts null.
        /// </summary>
        private IList<Radio> radios = new List<Radio>();

        public long UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public Gender Gender { get; set; }
        public bool Enabled { get; set; }
        public UserType Type { get; set; }

        public IList<Radio> Radios
        {
            get { return radios; }
            set { radios = value; }
        }

        /// <summary>
        /// Identity is UserID alone, so two users whose other fields differ are still equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            User other = UnWrapBindable(obj) as User;
            return other != null && other.UserID == UserID;
        }

        public override int GetHashCode()
        {
            // Hashes the same field Equals compares, as hashed collections need.
            return UserID.GetHashCode();
        }

        public static explicit operator User(AudioLogger.Common.User user)
        {
            return Translate(user);
        }

        /// <summary>
        /// Converting back is implicit, so a UI user can be passed straight to a service method
        /// taking AudioLogger.Common.User.
        /// </summary>
        public static implicit operator AudioLogger.Common.User(User user)
        {
            return Translate(user);
        }
    }

    [Serializable]
    public class Radio : BaseEntity<Radio, AudioLogger.Common.Radio>
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public RecordFormat RecordFormat { get; set; }
        public bool Stereo { get; set; }
        public Mp3Settings Mp3Settings { get; set; }

        public override bool Equals(object obj)
        {
            Radio other = UnWrapBindable(obj) as Radio;
            return other != null && other.ID == ID;
        }

        public override int GetHashCode()
        {
            // The ID is its own hash, matching Equals.
            return ID;
        }

        public static explicit operator Radio(AudioLogger.Common.Radio radio)
        {
            return Translate(radio);
        }

        public static implicit operator AudioLogger.Common.Radio(Radio radio)
        {
            return Translate(radio);
        }
    }

    [Serializable]
    public class DirectoryPath : BaseEntity<DirectoryPath, AudioLogger.Common.DirectoryPath>
    {
        public string Directory { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }

        public bool IsUNCPath
        {
            // True for "\\server\share\rec", false for "D:\rec" and for a null Directory.
            get { return Directory != null && Directory.StartsWith(@"\\"); }
        }

        public override bool Equals(object obj)
        {
            DirectoryPath other = UnWrapBindable(obj) as DirectoryPath;
            // Paths compare case-insensitively, so "D:\Rec" equals "d:\rec"; two null Directories
            // are equal too.
            return other != null && string.Equals(other.Directory, Directory, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // The same comparer as Equals, so equal paths hash alike; a null Directory hashes to
            // 0.
            return Directory == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Directory);
        }

        public static explicit operator DirectoryPath(AudioLogger.Common.DirectoryPath path)
        {
            return Translate(path);
        }

        public static implicit operator AudioLogger.Common.DirectoryPath(DirectoryPath path)
        {
            return Translate(path);
        }
    }

    [Serializable]
    public class RadioAutoExportConfig : BaseEntity<RadioAutoExportConfig, AudioLogger.Common.RadioAutoExportConfig>
    {
        public Radio Radio { get; set; }
        public bool Enabled { get; set; }
        public int ScheduleHour { get; set; }
        public bool ExportSilenceRanges { get; set; }
        public DirectoryPath DestinationWAVDirectoryPath { get; set; }
        public DirectoryPath DestinationMP3DirectoryPath { get; set; }

        public string DestinationWAVFolder
        {
            // Null when there is no DirectoryPath. The setter makes one first, so even setting
            // null leaves a DirectoryPath with a null Directory.
            get { return DestinationWAVDirectoryPath == null ? null : DestinationWAVDirectoryPath.Directory; }
            set
            {
                if (DestinationWAVDirectoryPath == null) DestinationWAVDirectoryPath = DirectoryPath.Create();
                DestinationWAVDirectoryPath.Directory = value;
            }
        }

        public string DestinationMP3Folder
        {
            get { return DestinationMP3DirectoryPath == null ? null : DestinationMP3DirectoryPath.Directory; }
            set
            {
                if (DestinationMP3DirectoryPath == null) DestinationMP3DirectoryPath = DirectoryPath.Create();
                DestinationMP3DirectoryPath.Directory = value;
            }
        }

        public static explicit operator RadioAutoExportConfig(AudioLogger.Common.RadioAutoExportConfig config)
        {
            return Translate(config);
        }

        public static implicit operator AudioLogger.Common.RadioAutoExportConfig(RadioAutoExportConfig config)
        {
            return Translate(config);
        }
    }

    [Serializable]
    public class RecorderBackupConfig : BaseEntity<RecorderBackupConfig, AudioLogger.Common.RecorderBackupConfig>
    {
        public int RadioID { get; set; }
        public string ComputerName { get; set; }
        public bool Enabled { get; set; }
        public int ScheduleHour { get; set; }
        public int? DailyQuota { get; set; }
        public DirectoryPath BackupFolderDirectoryPath { get; set; }

        public string BackupFolder
        {
            // Same rule as the export folders: null without a DirectoryPath; setting the folder
            // creates one.
            get { return BackupFolderDirectoryPath == null ? null : BackupFolderDirectoryPath.Directory; }
            set
            {
                if (BackupFolderDirectoryPath == null) BackupFolderDirectoryPath = DirectoryPath.Create();
                BackupFolderDirectoryPath.Directory = value;
            }
        }

        public static explicit operator RecorderBackupConfig(AudioLogger.Common.RecorderBackupConfig config)
        {
            return Translate(config);
        }

        public static implicit operator AudioLogger.Common.RecorderBackupConfig(RecorderBackupConfig config)
        {
            return Translate(config);
        }
    }
}
