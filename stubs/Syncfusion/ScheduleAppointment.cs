// Stand-in for Syncfusion Schedule's ScheduleAppointment (Syncfusion.Schedule), which can't be had:
// only the members the audio logger calls. Every setter marks the appointment dirty, as the
// server's "app.Dirty = false" after filling one expects.
using System;

namespace Syncfusion.Schedule
{
    [Serializable]
    public class ScheduleAppointment
    {
        private bool allDay;
        private DateTime startTime;
        private DateTime endTime;
        private string subject = string.Empty;
        private bool reminder;
        private string content = string.Empty;
        private int uniqueID = -1;
        private int markerValue;
        private int labelValue;

        public bool AllDay
        {
            get { return allDay; }
            set { allDay = value; Dirty = true; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; Dirty = true; }
        }

        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; Dirty = true; }
        }

        public string Subject
        {
            get { return subject; }
            set { subject = value; Dirty = true; }
        }

        public bool Reminder
        {
            get { return reminder; }
            set { reminder = value; Dirty = true; }
        }

        public string Content
        {
            get { return content; }
            set { content = value; Dirty = true; }
        }

        public int UniqueID
        {
            get { return uniqueID; }
            set { uniqueID = value; Dirty = true; }
        }

        public int MarkerValue
        {
            get { return markerValue; }
            set { markerValue = value; Dirty = true; }
        }

        public int LabelValue
        {
            get { return labelValue; }
            set { labelValue = value; Dirty = true; }
        }

        public bool Dirty { get; set; }
    }
}
