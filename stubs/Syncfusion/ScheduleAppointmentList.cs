// Stand-in for Syncfusion Schedule's ScheduleAppointmentList and IScheduleAppointmentList
// (Syncfusion.Schedule), which can't be had: only the members the audio logger calls.
using System;
using System.Collections;

namespace Syncfusion.Schedule
{
    public interface IScheduleAppointmentList : IEnumerable
    {
        int Count { get; }
        ScheduleAppointment this[int index] { get; }
    }

    [Serializable]
    public class ScheduleAppointmentList : IScheduleAppointmentList
    {
        private ArrayList list = new ArrayList();

        public IList List
        {
            get { return list; }
        }

        public int Count
        {
            get { return list.Count; }
        }

        public ScheduleAppointment this[int index]
        {
            get { return (ScheduleAppointment)list[index]; }
        }

        public int Add(ScheduleAppointment item)
        {
            return list.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
