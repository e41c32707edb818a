using System;
using System.Globalization;
using Syncfusion.Schedule;

namespace AudioLogger.Common
{
    /// <summary>
    /// A program of the schedule as the server stores it. Content holds the original program ID.
    /// </summary>
    [Serializable]
    public class DbScheduleAppointment : ScheduleAppointment
    {
        private bool exportMP3;
        private bool exportWav;
        private int sampleRate;
        private int bitsPerSample;
        private int mp3Bitrate;
        private bool autoExported;

        public bool ExportMP3
        {
            get { return exportMP3; }
            set { exportMP3 = value; Dirty = true; }
        }

        public bool ExportWav
        {
            get { return exportWav; }
            set { exportWav = value; Dirty = true; }
        }

        public int SampleRate
        {
            get { return sampleRate; }
            set { sampleRate = value; Dirty = true; }
        }

        public int BitsPerSample
        {
            get { return bitsPerSample; }
            set { bitsPerSample = value; Dirty = true; }
        }

        public int Mp3Bitrate
        {
            get { return mp3Bitrate; }
            set { mp3Bitrate = value; Dirty = true; }
        }

        public bool AutoExported
        {
            get { return autoExported; }
            set { autoExported = value; Dirty = true; }
        }

        /// <summary>
        /// The auto-exported file, relative to the radio's auto-export folder and without extension.
        /// </summary>
        public string RelativeAutoExportedFileName { get; set; }

        public Radio Radio { get; set; }

        public SilenceDescriptor[] SilenceRanges { get; set; }

        /// <summary>
        /// The ID Content holds, or -1 when it holds none.
        /// </summary>
        public long OriginalProgramID
        {
            get
            {
                long id;
                return long.TryParse(Content, out id) ? id : -1;
            }
        }

        /// <summary>
        /// The name the server's auto-export gives this program's file: title, start, end and ID.
        /// </summary>
        public string GetExportFileName()
        {
            return string.Format(CultureInfo.InvariantCulture, "{1}-{2:yyMMdd_HHmmss}-{3:HHmmss}-{0}", UniqueID, Subject, StartTime, EndTime);
        }
    }
}
