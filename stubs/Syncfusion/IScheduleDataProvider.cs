// Stand-in for Syncfusion Schedule's IScheduleDataProvider and SaveOnCloseBehavior
// (Syncfusion.Schedule), which can't be had: only the members the audio logger calls.
using System;

namespace Syncfusion.Schedule
{
    public enum SaveOnCloseBehavior
    {
        PromptBeforeSave,
        SaveWithoutPrompting
    }

    public interface IScheduleDataProvider
    {
        bool IsDirty { get; }
        SaveOnCloseBehavior SaveOnCloseBehaviorAction { get; set; }
        void CommitChanges();
        IScheduleAppointmentList GetSchedule(DateTime startDate, DateTime endDate);
    }
}
