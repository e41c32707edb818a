using System;

namespace AudioLogger.Common
{
    /// <summary>
    /// When and where the server auto-exports a radio's programs. Each folder string is the
    /// Directory of its DirectoryPath.
    /// </summary>
    [Serializable]
    public class RadioAutoExportConfig
    {
        public RadioAutoExportConfig()
        {
        }

        /// <summary>
        /// Only the radio is set: Enabled is false, ScheduleHour 0 and both folders null.
        /// </summary>
        public RadioAutoExportConfig(Radio radio)
        {
            Radio = radio;
        }

        public Radio Radio { get; set; }
        public bool Enabled { get; set; }
        public int ScheduleHour { get; set; }
        public bool ExportSilenceRanges { get; set; }
        public DirectoryPath DestinationWAVDirectoryPath { get; set; }
        public DirectoryPath DestinationMP3DirectoryPath { get; set; }

        public string DestinationWAVFolder
        {
            get { return DestinationWAVDirectoryPath == null ? null : DestinationWAVDirectoryPath.Directory; }
            set
            {
                // The setter creates the DirectoryPath when missing, so setting null still leaves
                // one holding a null Directory; the getter returns null only when there is none.
                if (DestinationWAVDirectoryPath == null) DestinationWAVDirectoryPath = new DirectoryPath();
                DestinationWAVDirectoryPath.Directory = value;
            }
        }

        public string DestinationMP3Folder
        {
            get { return DestinationMP3DirectoryPath == null ? null : DestinationMP3DirectoryPath.Directory; }
            set
            {
                if (DestinationMP3DirectoryPath == null) DestinationMP3DirectoryPath = new DirectoryPath();
                DestinationMP3DirectoryPath.Directory = value;
            }
        }
    }
}
