using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DaldaRa;
using Galrovel.Common;
using AudioLogger.Common;

namespace AudioLogger.Recorder.Setting
{
    /// <summary>
    /// The settings of one recorder (one input). A recorder keeps its identity across edits and
    /// saves, so the builder can tell a changed recorder from an added or removed one.
    /// </summary>
    [Serializable]
    public class RecorderSetting : BaseEntity<RecorderSetting>
    {
        private readonly Guid id = Guid.NewGuid();
        private TimeTable timeTable = new TimeTable();
        private Mp3Settings mp3Settings = new Mp3Settings { Bitrate = Mp3ConversionSettings.Mp3Bitrate.Rate128, EncodeQuality = Mp3ConversionSettings.Mp3EncodeQuality.QTGood };

        public RecorderSetting()
        {
            Enabled = true;
            WavEnabled = true;
            RadioID = -1;
        }

        public Guid Id
        {
            get { return id; }
        }

        public bool Enabled { get; set; }

        [Required(ErrorMessage = "Recorder name is required.")]
        public string Name { get; set; }

        public string FileName { get; set; }

        public bool Stereo { get; set; }

        [Required(ErrorMessage = "Input is required.")]
        public Channel RecordChannel { get; set; }

        public bool WavEnabled { get; set; }

        public string WavDestinationDirectory { get; set; }

        public bool WavFiveMinAlign { get; set; }

        public uint? WavDailyQuota { get; set; }

        public bool Mp3Enabled { get; set; }

        public string Mp3DestinationDirectory { get; set; }

        public bool Mp3FiveMinAlign { get; set; }

        public uint? Mp3DailyQuota { get; set; }

        public Mp3Settings Mp3Settings
        {
            get { return mp3Settings; }
            set { mp3Settings = value; }
        }

        public TimeTable TimeTable
        {
            get { return timeTable; }
            set { timeTable = value; }
        }

        /// <summary>
        /// The linked radio's ID, or -1 for none.
        /// </summary>
        public int RadioID { get; set; }

        public bool IsAssignedRadio
        {
            get { return RadioID >= 0; }
        }

        public Radio Radio
        {
            get { return (Setting.Current.RadioList ?? new Radio[0]).FirstOrDefault(r => r.ID == RadioID); }
        }

        /// <summary>
        /// The folder of the format the linked radio is rebuilt from.
        /// </summary>
        public string DestinationDirectory
        {
            get { return Radio != null && Radio.RecordFormat == RecordFormat.Mp3 ? Mp3DestinationDirectory : WavDestinationDirectory; }
        }

        public override bool Equals(object obj)
        {
            var other = obj as RecorderSetting;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }
}
