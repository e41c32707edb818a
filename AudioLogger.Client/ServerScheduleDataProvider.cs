using System;
using System.Collections.Generic;
using System.Linq;
using AudioLogger.Common;
using Syncfusion.Schedule;

namespace AudioLogger.Client
{
    /// <summary>
    /// The schedule of one radio on the server. Days are loaded from the server the first time
    /// they are shown; additions, edits and deletions stay here until CommitChanges sends them.
    /// </summary>
    public class ServerScheduleDataProvider : ScheduleDataProvider
    {
        private readonly int radioID;
        private IRemoteScheduleProvider service;
        private readonly List<DateTime> loadedDays = new List<DateTime>();
        private readonly DbScheduleAppointmentList deleteList = new DbScheduleAppointmentList();
        private bool isDirty;

        public event EventHandler IsDirtyChanged;

        public ServerScheduleDataProvider(string serverName, int radioID)
        {
            this.radioID = radioID;
        }

        /// <summary>
        /// The radio's schedule on the server, reached on the first load.
        /// </summary>
        private IRemoteScheduleProvider Service
        {
            get
            {
                if (service == null)
                    service = ServiceLocator.Locator.RemoteScheduleProviderFactory.CreateInstace(radioID);
                return service;
            }
        }

        public override bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty == value)
                    return;
                isDirty = value;
                if (IsDirtyChanged != null)
                    IsDirtyChanged(this, EventArgs.Empty);
            }
        }

        public override IScheduleAppointmentList GetSchedule(DateTime startDate, DateTime endDate)
        {
            for (DateTime day = startDate.Date; day < endDate; day = day.AddDays(1))
            {
                if (loadedDays.Contains(day))
                    continue;
                HashSet<int> known = new HashSet<int>(MasterList.List.Cast<ScheduleAppointment>().Select(a => a.UniqueID));
                foreach (DbScheduleAppointment item in Service.GetList(day, day.AddDays(1)))
                {
                    if (known.Add(item.UniqueID) && !deleteList.List.Cast<ScheduleAppointment>().Any(d => d.UniqueID == item.UniqueID))
                    {
                        item.Dirty = false;
                        MasterList.Add(item);
                    }
                }
                loadedDays.Add(day);
            }
            return base.GetSchedule(startDate, endDate);
        }

        public override ScheduleAppointment NewScheduleAppointment()
        {
            DbScheduleAppointment item = new DbScheduleAppointment();
            item.ExportWav = true;
            item.SampleRate = 48000;
            item.BitsPerSample = 24;
            item.Mp3Bitrate = (int)DaldaRa.Mp3ConversionSettings.Mp3Bitrate.Rate128;
            return item;
        }

        public override void RemoveItem(ScheduleAppointment item)
        {
            base.RemoveItem(item);
            if (item.UniqueID > 0)
                deleteList.Add(item);
        }

        /// <summary>
        /// Sends the changed and deleted programs to the server. The server answers each changed
        /// program with its ID, or -1 when it could not be saved; those stay changed.
        /// </summary>
        public override void CommitChanges()
        {
            List<ScheduleAppointment> dirties = MasterList.List.Cast<ScheduleAppointment>().Where(a => a.Dirty).ToList();
            DbScheduleAppointmentList dirtyList = new DbScheduleAppointmentList();
            foreach (ScheduleAppointment item in dirties)
                dirtyList.Add(item);
            int[] ids = Service.Synchronize(dirtyList, deleteList);
            for (int i = 0; i < dirties.Count && i < ids.Length; i++)
            {
                if (ids[i] < 0)
                    continue;
                dirties[i].UniqueID = ids[i];
                dirties[i].Dirty = false;
            }
            deleteList.List.Clear();
            IsDirty = MasterList.List.Cast<ScheduleAppointment>().Any(a => a.Dirty);
        }
    }
}
