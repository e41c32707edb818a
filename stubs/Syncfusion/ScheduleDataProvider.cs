// Stand-in for Syncfusion Schedule's ScheduleDataProvider (Syncfusion.Schedule), which can't be had:
// a plain in-memory provider the schedule control shows, adds to, edits and deletes through.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Schedule
{
    public class ScheduleDataProvider : IScheduleDataProvider
    {
        private ScheduleAppointmentList masterList = new ScheduleAppointmentList();

        public ScheduleAppointmentList MasterList
        {
            get { return masterList; }
            set { masterList = value; }
        }

        public virtual bool IsDirty { get; set; }

        public SaveOnCloseBehavior SaveOnCloseBehaviorAction { get; set; }

        /// <summary>
        /// The appointments that overlap the range, in start order.
        /// </summary>
        public virtual IScheduleAppointmentList GetSchedule(DateTime startDate, DateTime endDate)
        {
            ScheduleAppointmentList list = new ScheduleAppointmentList();
            foreach (ScheduleAppointment item in masterList.List.Cast<ScheduleAppointment>().Where(a => a.StartTime < endDate && a.EndTime > startDate).OrderBy(a => a.StartTime))
                list.Add(item);
            return list;
        }

        public virtual ScheduleAppointment NewScheduleAppointment()
        {
            return new ScheduleAppointment();
        }

        public virtual void AddItem(ScheduleAppointment item)
        {
            masterList.Add(item);
            IsDirty = true;
        }

        public virtual void RemoveItem(ScheduleAppointment item)
        {
            masterList.List.Remove(item);
            IsDirty = true;
        }

        public virtual void CommitChanges()
        {
            foreach (ScheduleAppointment item in masterList)
                item.Dirty = false;
            IsDirty = false;
        }
    }
}
