using System;
using System.Collections.Generic;
using AudioLogger.Common;
using AudioLogger.Server.AudioLoggerDataSetTableAdapters;

namespace AudioLogger.Server
{
    public class RemoteScheduleProvider : MarshalByRefObject, IRemoteScheduleProvider
    {
        AudioLoggerDataSet.WitnessSchedulesDataTable witnessDt;
        WitnessSchedulesTableAdapter witnessAdapter;

        private int radioID;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public RemoteScheduleProvider(int radioID)
        {
            this.witnessAdapter = new WitnessSchedulesTableAdapter();
            this.witnessAdapter.Connection.ConnectionString = Program.ConnectionString;

            this.radioID = radioID;
        }

        public DbScheduleAppointmentList GetList(DateTime startDate, DateTime endDate)
        {
            DbScheduleAppointmentList list = new DbScheduleAppointmentList();

            witnessDt = this.witnessAdapter.GetDataByDateRange(startDate, endDate, this.radioID);
            DbScheduleAppointment app;
            foreach (AudioLoggerDataSet.WitnessSchedulesRow row in witnessDt.Rows)
            {                
                app = new DbScheduleAppointment();
                app.AllDay = false;
                app.StartTime = row.StartDate;
                app.EndTime = row.EndDate;
                app.Subject = row.IsTitleNull() ? string.Empty : row.Title;
                app.Reminder = false;
                app.Content = row.OriginalProgramID.ToString();
                app.UniqueID = row.ID;
                app.ExportMP3 = row.IsExportMP3Null() ? false : row.ExportMP3;
                app.ExportWav = row.IsExportWavNull() ? true : row.ExportWav;
                app.SampleRate = row.IsSampleRateNull() ? 48000 : row.SampleRate;
                app.BitsPerSample = row.IsBitsPerSampleNull() ? 24 : row.BitsPerSample;
                app.Mp3Bitrate = row.IsMp3BitrateNull() ? (int)DaldaRa.Mp3ConversionSettings.Mp3Bitrate.Rate128 : row.Mp3Bitrate;
                app.AutoExported = row.AutoExported;
                app.RelativeAutoExportedFileName = row.IsLastAutoExportPathNull() ? null : row.LastAutoExportPath;
                app.MarkerValue = app.AutoExported ? (int)MarkerType.Done : (int)MarkerType.Marked;
                app.LabelValue = (int)LabelType.NotRequired;
                app.Dirty = false;
                list.Add(app);
            }

            return list;
        }

        public int[] Synchronize(DbScheduleAppointmentList dirties, DbScheduleAppointmentList deleteList)
        {
            AudioLoggerDataSet.WitnessSchedulesDataTable tempDt = new AudioLoggerDataSet.WitnessSchedulesDataTable();
            AudioLoggerDataSet.WitnessSchedulesRow newRow;
            long originalProgramID;
            int result;
            List<int> savedIds = new List<int>();

            foreach (DbScheduleAppointment appointment in dirties)
            {
                if (appointment.UniqueID > 0)
                {
                    result = this.witnessAdapter.UpdateSchedule(
                        appointment.Subject,
                        appointment.StartTime, appointment.EndTime,
                        appointment.SampleRate,
                        appointment.BitsPerSample,
                        appointment.ExportMP3, appointment.ExportWav,
                        appointment.Mp3Bitrate,
                        appointment.AutoExported,
                        appointment.UniqueID);
                    if (result == 0)
                        savedIds.Add(-1);
                    else
                        savedIds.Add(appointment.UniqueID);
                }
                else
                {
                    if (!long.TryParse(appointment.Content, out originalProgramID))
                    {
                        originalProgramID = -1;
                    }
                    
                    newRow = tempDt.NewWitnessSchedulesRow();
                    newRow.Title = appointment.Subject;
                    newRow.StartDate = appointment.StartTime;
                    newRow.EndDate = appointment.EndTime;
                    newRow.OriginalProgramID = originalProgramID;
                    newRow.RadioID = this.radioID;                    
                    newRow.BitsPerSample = appointment.BitsPerSample;
                    newRow.ExportWav = appointment.ExportWav;
                    newRow.ExportMP3 = appointment.ExportMP3;
                    newRow.SampleRate = appointment.SampleRate;
                    newRow.Mp3Bitrate = appointment.Mp3Bitrate;
                    tempDt.Rows.Add(newRow);
                    result = this.witnessAdapter.Insert(newRow);
                    if (result == 0)
                        savedIds.Add(-1);
                    else
                        savedIds.Add(newRow.ID);
                }
            }

            foreach (DbScheduleAppointment deleted in deleteList)
            {
                if (deleted.UniqueID >= 1)
                {
                    this.witnessAdapter.Delete(deleted.UniqueID);
                }
            }

            return savedIds.ToArray();
        }

        /// <summary>
        /// The radio's programmes of the days from startDate to endDate (both included) whose start
        /// and end times of day lie in the windows given and whose title holds the text given, each
        /// with its stretches not recorded; completeData keeps only those recorded whole (true) or
        /// only those not (false). What is given as null does not filter.
        /// </summary>
        public DbScheduleAppointmentList GetListAndProcessSilence(int radioID, DateTime startDate, DateTime endDate, TimeSpan? startFrom, TimeSpan? startTo, TimeSpan? endFrom, TimeSpan? endTo, string title, bool? completeData)
        {
            DbScheduleAppointmentList list = new DbScheduleAppointmentList();
            RadiosService radiosService = new RadiosService();
            // The client's exporter reads the format the radio records in from each programme.
            Radio radio = null;
            foreach (Radio r in radiosService.GetAllRadios())
                if (r.ID == radioID)
                    radio = r;
            foreach (DbScheduleAppointment app in new RemoteScheduleProvider(radioID).GetList(startDate.Date, endDate.Date.AddDays(1)))
            {
                if (startFrom > app.StartTime.TimeOfDay || startTo < app.StartTime.TimeOfDay || endFrom > app.EndTime.TimeOfDay || endTo < app.EndTime.TimeOfDay
                    || title != null && app.Subject.IndexOf(title, StringComparison.CurrentCultureIgnoreCase) < 0)
                    continue;
                app.Radio = radio;
                app.SilenceRanges = radiosService.GetSilencesForTimeRange(radioID, app.StartTime, app.EndTime);
                if (completeData == null || completeData == (app.SilenceRanges.Length == 0))
                    list.Add(app);
            }
            return list;
        }

        public int RadioID
        {
            get { return this.radioID; }
        }
    }
}
