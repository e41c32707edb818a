using System;
using Syncfusion.Schedule;

namespace AudioLogger.Common
{
    /// <summary>
    /// Serializable so the list can be passed by value in the remote schedule calls.
    /// </summary>
    [Serializable]
    public class DbScheduleAppointmentList : ScheduleAppointmentList
    {
    }
}
