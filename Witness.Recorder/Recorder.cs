/*
 * Drives one audio recorder as a Windows Forms control: it records a chosen input channel as
 * 24-bit, 48000 Hz wave audio into a stream that splits at five minutes of audio, starts and stops
 * it from a weekly time table through Quartz cron triggers, and watches the destination drive.
 * Settings come in through the constructor or ApplyNewSettings and are applied by
 * ApplyRecorderSettings on Load. That method rebuilds the triggers and recreates the audio
 * recorder and split stream only when a critical setting changed, then starts recording if the
 * present moment lies inside the schedule. Quartz jobs call back onto the UI thread through
 * BeginInvoke. A five-second timer deletes recordings older than the day quota and refreshes the
 * free-space display. Below 20 MB free, recording stops, and the full-disk blink timer's enabled
 * state blocks any new start until space returns.
 */
namespace Witness.Recorder
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Quartz;
    using Quartz.Impl;

    using ComponentFactory.Krypton.Toolkit;

    using DaldaRa;
    using LanroTia;

    using Setting;
    using Common;

    /// <summary>
    /// Each instance owns its own Quartz trigger group, audio recorder and split output stream;
    /// recorderSetting must be assigned before the Load event, because Recorder_Load applies it.
    /// </summary>
    public class Recorder : UserControl
    {
        /// <summary>
        /// Gives every instance a distinct trigger group name from the static counter, e.g. Group1
        /// for the first control and Group2 for the second, so their startJob and endJob entries do
        /// not collide in the scheduler; settings are applied on Load, not here.
        /// </summary>
        public Recorder()
        {
            InitializeComponent();
            triggerGroupName = "Group" + groupSeed++;
            // Paints the title strip containers with the title label's colour so they read as one
            // band.
            shapedContainer2.BackColor = shpContainerRadioName.BackColor = lblRadioName.BackColor = lblTitle.BackColor;
            // Cleanup of triggers, audio recorder and stream runs from the Disposed event, apart
            // from the designer Dispose override.
            Disposed += Recorder_Disposed;
        }

        private static int groupSeed = 1;

        /// <summary>
        /// Only stores the settings; nothing touches devices or the scheduler until the control
        /// loads.
        /// </summary>
        public Recorder(Witness.Recorder.Setting.Recorder recorderSetting)
            : this()
        {
            this.recorderSetting = recorderSetting;
        }

        #region EventHandler<EventArgs> PflEnabledChanged;
        /// <summary>
        /// Raised only when the PflEnabled setter actually changes the monitor state.
        /// </summary>
        public event EventHandler PflEnabledChanged;
        #endregion

        #region bool PflEnabled;

        /// <summary>
        /// Reads and writes the recorder's monitor switch; with no audio recorder it reads false
        /// and ignores writes, and writing the current value raises nothing.
        /// </summary>
        public bool PflEnabled
        {
            get
            {
                if (this.internalRecorder == null)
                {
                    return false;
                }

                return this.internalRecorder.MonitorEnabled;
            }

            set
            {
                if (this.internalRecorder == null)
                {
                    return;
                }

                if (this.internalRecorder.MonitorEnabled == value)
                {
                    return;
                }

                this.internalRecorder.MonitorEnabled = value;

                OnPflEnabledChanged();
            }
        }

        /// <summary>
        /// Notifies listeners, then tints the button holder: a holder with an empty colour turns
        /// yellow, while one already coloured, such as the PapayaWhip hover colour from
        /// button1_MouseEnter, turns the darker 227,227,0 that MouseEnter uses for the enabled
        /// state; disabling clears the colour.
        /// </summary>
        protected void OnPflEnabledChanged()
        {
            if (PflEnabledChanged != null)
            {
                PflEnabledChanged(this, EventArgs.Empty);
            }
            if (PflEnabled)
            {
                if (shapedContainer4.BackColor.Equals(Color.Empty))
                    shapedContainer4.BackColor = Color.Yellow;
                else
                    shapedContainer4.BackColor = Color.FromArgb(227, 227, 0);
            }
            else
                shapedContainer4.BackColor = Color.Empty;
        }

        #endregion

        #region EventHandler<EventArgs> IsRecordingChanged;
        /// <summary>
        /// Raised by internalRecorder_StatusChanged on every status change the audio recorder
        /// reports, stops included.
        /// </summary>
        public event EventHandler IsRecordingChanged;
        #endregion

        #region string DestinationDirectory;
        /// <summary>
        /// Taken from the split stream, so it is unavailable until ApplyCriticalSettings has
        /// created that stream.
        /// </summary>
        public string DestinationDirectory
        {
            get
            {
                return destinationStream.DestinationDirectory;
            }
        }

        #endregion

        #region string Title;
        public string Title
        {
            get
            {
                return lblTitle.Text;
            }

            set
            {
                lblTitle.Text = value;
            }
        }

        #endregion

        #region string RadioName;
        /// <summary>
        /// An empty label reads back as null; assigning null hides the radio-name box, and any
        /// other value, an empty string included, shows it.
        /// </summary>
        public string RadioName
        {
            get
            {
                return lblRadioName.Text == string.Empty ? null : lblRadioName.Text;
            }

            set
            {
                if (value == null)
                {
                    lblRadioName.Text = string.Empty;
                    shpContainerRadioName.Visible = false;
                }
                else
                {
                    lblRadioName.Text = value;
                    shpContainerRadioName.Visible = true;
                }
            }
        }

        #endregion

        #region string FileName;
        public string FileName
        {
            get
            {
                return recorderSetting.FileName;
            }
        }

        #endregion

        #region bool IsStereo;
        public bool IsStereo
        {
            get
            {
                return recorderSetting.Stereo;
            }
        }

        #endregion

        #region DaldaRa.Recorder InternalRecorder;
        public DaldaRa.Recorder InternalRecorder
        {
            get
            {
                return internalRecorder;
            }
        }

        #endregion

        /// <summary>
        /// Number of days of recordings to keep; null turns the quota trim in CheckQuota off.
        /// </summary>
        public uint? DailyQuota
        {
            get
            {
                return recorderSetting.DailyQuota;
            }
        }

        public Witness.Recorder.Setting.Recorder RecorderSetting
        {
            get
            {
                return recorderSetting;
            }
        }

        /// <summary>
        /// Needs the audio recorder created by ApplyCriticalSettings, so it cannot be read before
        /// the control has loaded.
        /// </summary>
        public bool IsRecording
        {
            get
            {
                return internalRecorder.Status == AudioUnitStatus.Recording;
            }
        }

        /// <summary>
        /// Starts only when the recorder is Stopped and the full-disk blink timer is off;
        /// UpdateFreeSpace runs first so a drive that has just fallen below 20 MB turns that timer
        /// on and blocks the start. The wave format of 1 or 2 channels, 24 bits and 48000 Hz must
        /// match the header built by CreateWaveHeader.
        /// </summary>
        public void StartRecording()
        {
            if (IsDisposed)
            {
                return;
            }

            UpdateFreeSpace();

            if (!tmrDeadBlink.Enabled && internalRecorder.Status == AudioUnitStatus.Stopped)
            {
                internalRecorder.BeginRecordSampleStream(destinationStream, new WaveFormat((short)(recorderSetting.Stereo ? 2 : 1), 24, 48000));
                led1.Status = LedStatus.Green;
                leftMeter.Enabled = rightMeter.Enabled = true;
                // The left meter output is checked for null because that meter is only initialised
                // in stereo, while the right one is initialised with every new audio recorder.
                rightMeter.MeterOutput.Enabled = true;
                if (leftMeter.MeterOutput != null)
                    leftMeter.MeterOutput.Enabled = true;

                // The label switches between next start and next stop because the status just
                // changed.
                UpdateNextActionTimeLable();
            }
        }
        /// <summary>
        /// Does nothing when already Stopped, so EndJob, the free-space check and the schedule
        /// check can all call it without checking first.
        /// </summary>
        public void StopRecording()
        {
            if (internalRecorder.Status != AudioUnitStatus.Stopped)
            {
                internalRecorder.Stop();
                led1.Status = LedStatus.Off;
                leftMeter.Enabled = rightMeter.Enabled = false;
                rightMeter.MeterOutput.Enabled = false;
                if (leftMeter.MeterOutput != null)
                    leftMeter.MeterOutput.Enabled = false;

                UpdateNextActionTimeLable();
            }
        }
        public void SetPfl(Channel pflChannel)
        {
        }

        /// <summary>
        /// Matches a path whose last segment is four digits, dash, two digits, dash, two digits;
        /// CheckQuota uses it to pick out day folders.
        /// </summary>
        const string dayDirectoryNamePattern = @"\d{4}-\d{2}-\d{2}$";
        private Regex dayDirectoryNameRegex =
            new Regex(dayDirectoryNamePattern,
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline
            );

        /// <summary>
        /// Matches a file path made of a day folder, a two-digit hour folder and a name ending in
        /// two-digit minute and second fields before .wav, capturing each part for GetDateFromFile.
        /// </summary>
        private const string fileNamePattern = @"\\(?<Year>\d{4})-(?<Month>\d{2})-(?<Day>\d{2})\\(?<Hour>\d{2})\\.+-(?<Min>\d{2})-(?<Sec>\d{2})\.wav$";
        private Regex fileNameRegex =
            new Regex(fileNamePattern,
                RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline
            );

        #region AppliedSettings
        /// <summary>
        /// Remembers which settings were last applied, so ApplyRecorderSettings can skip recreating
        /// the audio recorder and split stream when only minor settings changed.
        /// </summary>
        private class AppliedSettings
        {
            public Witness.Recorder.Setting.Recorder RecorderSettings;
            public CalendarMode? Calendar;
            public Channel MonitorChannel;

            /// <summary>
            /// Returns true on the first apply, when nothing is stored yet, and otherwise when the
            /// record channel, stereo flag, file name, destination directory or global calendar
            /// differs. The monitor channel is stored but not compared here; ApplyRecorderSettings
            /// handles it separately.
            /// </summary>
            public bool NeedCriticalApply(Witness.Recorder.Setting.Recorder newSettings)
            {
                if (RecorderSettings == null || Calendar == null || MonitorChannel == null)
                {
                    return true;
                }

                return !newSettings.RecordChannel.Equals(RecorderSettings.RecordChannel) ||
                        newSettings.Stereo != RecorderSettings.Stereo ||
                        newSettings.FileName != RecorderSettings.FileName ||
                        newSettings.DestinationDirectory != RecorderSettings.DestinationDirectory ||

                        Calendar.Value != Setting.Setting.Current.Calendar;
            }

            /// <summary>
            /// Called after an apply completes; it snapshots the global calendar and monitor
            /// channel as they are at that moment.
            /// </summary>
            public void NewSettingsApplied(Witness.Recorder.Setting.Recorder recorderSettings)
            {
                RecorderSettings = recorderSettings;
                Calendar = Setting.Setting.Current.Calendar;
                MonitorChannel = Setting.Setting.Current.MonitorChannel;
            }
        }

        private AppliedSettings appliedSettings = new AppliedSettings();

        #endregion

        #region Fields

        /// <summary>
        /// Minutes of audio per split file, used by CreateSplitterStream.
        /// </summary>
        private const int splitMinuteLength = 5;

        private DaldaRa.Recorder internalRecorder;
        private SplitterFileStream destinationStream;
        private DriveInfo driveInfo;
        private CultureInfo culture;
        private Witness.Recorder.Setting.Recorder recorderSetting;
        private DirectorySize directorySize;
        private IScheduler scheduler;

        private ISchedulerFactory schedFact = new StdSchedulerFactory();

        #endregion

        #region methods
        /// <summary>
        /// The order matters: folder and drive first, then triggers, then a stop if the present
        /// moment falls outside the new schedule, then the critical swap with the scheduler paused,
        /// and finally a start if the present moment falls inside the schedule.
        /// </summary>
        private void ApplyRecorderSettings()
        {
            if (!Directory.Exists(recorderSetting.DestinationDirectory))
            {
                Directory.CreateDirectory(recorderSetting.DestinationDirectory);
            }

            // Uses the first character of the path as the drive name, e.g. D:\Rec gives D, for the
            // free-space readings.
            driveInfo = new DriveInfo(recorderSetting.DestinationDirectory.Substring(0, 1));

            // The thread culture captured here formats the next-action label and, through the
            // split stream, parses the dates read by CheckQuota.
            culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            Title = recorderSetting.Name;
            RadioName = recorderSetting.RadioID == -1 ? null : GetRadioName(recorderSetting.RadioID);
            timeTableUI1.TimeTable = recorderSetting.TimeTable;
            // Triggers are rebuilt before the schedule checks so that StopRecorderIfRequired and
            // the label see the new time table.
            ConfigureQuartz();
            StopRecorderIfRequired();
            // Saved because the critical apply below may turn monitoring off or replace the
            // recorder; it is restored near the end.
            bool monitorEnabled = PflEnabled;
            if (appliedSettings.NeedCriticalApply(recorderSetting))
            {
                // Pausing keeps start and end jobs from firing while the recorder is stopped and
                // swapped; ApplyCriticalSettings throws if the recorder is still recording, so
                // StopRecording must come first.
                scheduler.PauseAll();
                if (internalRecorder != null && internalRecorder.Status == AudioUnitStatus.Recording)
                {
                    StopRecording();
                    internalRecorder.MonitorEnabled = false;
                }

                ApplyCriticalSettings();
                scheduler.ResumeAll();
            }

            // Catches a monitor channel change that did not need a critical apply; a freshly
            // created recorder already has the current monitor channel and skips this step.
            if (!internalRecorder.MonitorChannel.Equals(Setting.Setting.Current.MonitorChannel))
            {
                internalRecorder.SetMonitorParameters(Setting.Setting.Current.MonitorChannel, 65536, this.Handle);
            }

            UpdateNextActionTimeLable();
            lblChannel.Text = internalRecorder.Channel.Description;
            StartRecordingIfMidTime();

            // The folder-size watcher is recreated only when the destination path changed, and the
            // old one is disposed.
            if (directorySize != null)
            {
                if (directorySize.DirectoryPath != recorderSetting.DestinationDirectory)
                {
                    directorySize.Dispose();
                    directorySize = new DirectorySize(recorderSetting.DestinationDirectory);
                }
            }
            else
            {
                directorySize = new DirectorySize(recorderSetting.DestinationDirectory);
            }

            // Assigned directly rather than through PflEnabled, so no PflEnabledChanged event
            // fires and the button tint stays as it was.
            internalRecorder.MonitorEnabled = monitorEnabled;
            appliedSettings.NewSettingsApplied(recorderSetting);
        }

        /// <summary>
        /// Returns the title of the first radio with that ID, or an empty string when none matches,
        /// which RadioName then shows as a visible but blank box.
        /// </summary>
        private string GetRadioName(int radioID)
        {
            foreach (Common.Radio radio in Setting.Setting.Current.RadioList)
            {
                if (radio.ID == radioID)
                {
                    return radio.Title;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Replaces the audio recorder only when there is none or the record channel changed,
        /// detaching the status handler before disposing so the old device cannot call back into
        /// this control. The split stream is rebuilt every time because the stereo flag, file name
        /// or folder may differ.
        /// </summary>
        private void ApplyCriticalSettings()
        {
            if (internalRecorder != null && internalRecorder.Status == AudioUnitStatus.Recording)
            {
                throw new InvalidOperationException("Cannot Apply critical settings while recorder is recording.");
            }

            if (internalRecorder == null ||
                !internalRecorder.Channel.Equals(recorderSetting.RecordChannel))
            {
                if (internalRecorder != null)
                {
                    internalRecorder.StatusChanged -= new EventHandler<StatusChangedEventArgs>(internalRecorder_StatusChanged);
                    internalRecorder.Dispose();
                }

                // The record channel must be a DirectSoundChannel, or this cast throws.
                internalRecorder = new DirectSoundRecorder(
                     98304, 4, (DirectSoundChannel)recorderSetting.RecordChannel, this);

                internalRecorder.StatusChanged += new EventHandler<StatusChangedEventArgs>(internalRecorder_StatusChanged);
                internalRecorder.SetMonitorParameters(Setting.Setting.Current.MonitorChannel, 65536, this.Handle);
                // The right meter follows every new recorder; the left meter below depends on the
                // stereo flag, so a mono setting leaves it uninitialised.
                rightMeter.Initialize(internalRecorder.RightMeter);
            }

            if (recorderSetting.Stereo)
            {
                leftMeter.Initialize(internalRecorder.LeftMeter);
            }
            else
            {
                leftMeter.UnInitialize();
            }

            lnkDestinationPath.Text = recorderSetting.DestinationDirectory;

            // The stream takes the culture captured by ApplyRecorderSettings, so culture must be
            // assigned before this runs.
            destinationStream = CreateSplitterStream();
            destinationStream.Culture = culture;
        }

        private void UpdateNextActionTimeLable()
        {
            // In 24-hour mode, or when no item has a day ticked, ConfigureQuartz schedules no
            // triggers, so there is nothing to show, and Min over no triggers would throw.
            if (recorderSetting.TimeTable.IsLogicallyTwentyFourHour() ||
                !scheduler.GetTriggerNames(this.triggerGroupName).Any())
            {
                lblNextAction.Visible = false;
                return;
            }

            lblNextAction.Visible = true;

            const string beginFormat = "Next Start: {0:dddd d MMMM, HH:mm:ss}";
            const string endFormat = "Next Stop: {0:dddd d MMMM, HH:mm:ss}";
            DateTime nextAction;
            // While stopped it shows the earliest next fire time among all start triggers, in red;
            // otherwise it shows the earliest among end triggers, in green. Quartz gives UTC,
            // which is converted to local time before formatting with the captured culture.
            if (internalRecorder.Status == AudioUnitStatus.Stopped)
            {
                DateTime next =
                    scheduler.GetTriggersOfJob("startJob", this.triggerGroupName)
                        .Select(n => n.GetNextFireTimeUtc().Value)
                        .Min();
                nextAction = next.ToLocalTime();

                lblNextAction.ForeColor = Color.DarkRed;

                if (nextAction == DateTime.MaxValue)
                {
                    throw new ApplicationException("Next trigger time for start timer is missing.");
                }

                lblNextAction.Text = string.Format(culture, beginFormat, nextAction);
            }
            else
            {
                nextAction = scheduler.GetTriggersOfJob("endJob", this.triggerGroupName).Select(n => n.GetNextFireTimeUtc().Value).Min().ToLocalTime();
                lblNextAction.ForeColor = Color.DarkGreen;
                if (nextAction == DateTime.MaxValue)
                {
                    throw new ApplicationException("Next trigger time for end timer is missing.");
                }

                lblNextAction.Text = string.Format(culture, endFormat, nextAction);
            }
        }

        string triggerGroupName;
        /// <summary>
        /// On the first call it creates the scheduler and adds two durable jobs, durable so they
        /// stay registered while all their triggers are removed; each job carries this control in
        /// its JobDataMap for StartJob and EndJob. Later calls only delete this group's triggers
        /// before recreating them.
        /// </summary>
        private void ConfigureQuartz()
        {
            if (scheduler == null)
            {
                scheduler = schedFact.GetScheduler();

                JobDetail jobDetailOfStart = new JobDetail("startJob", triggerGroupName, typeof(StartJob));
                JobDetail jobDetailOfEnd = new JobDetail("endJob", triggerGroupName, typeof(EndJob));
                jobDetailOfStart.Durable = jobDetailOfEnd.Durable = true;
                jobDetailOfStart.JobDataMap["Recorder"] = jobDetailOfEnd.JobDataMap["Recorder"] = this;
                scheduler.AddJob(jobDetailOfEnd, false);
                scheduler.AddJob(jobDetailOfStart, false);
            }
            else
            {
                DeleteQuartzTriggers();
            }

            // In 24-hour mode no triggers are created; IsInRecordingScheduleTimeSpan then always
            // answers true, so recording runs without a break.
            if (recorderSetting.TimeTable.IsLogicallyTwentyFourHour())
            {
                return;
            }
            int triggerSeed = 1;
            // Only items with at least one ticked day get triggers; triggerSeed numbers them, e.g.
            // startTrigger1 and EndTrigger1 for the first such item.
            foreach (Setting.TimeTableItem item in recorderSetting.TimeTable.Items.Where(p => p.Days.Any(q => q)))
            {
                Trigger startTrigger = new CronTrigger("startTrigger" + triggerSeed, triggerGroupName, "startJob", triggerGroupName, GetCronByTimeSpan(item.Start, item.AllWeekDays ? null : item.Days), TimeZone.CurrentTimeZone);
                // A start time missed while the scheduler was paused or busy is not run late; the
                // trigger waits for its next scheduled time.
                startTrigger.MisfireInstruction = MisfireInstruction.CronTrigger.DoNothing;
                scheduler.ScheduleJob(startTrigger);

                bool[] ds = null;
                // When start equals end the item covers a full day, so the stop fires at that time
                // on the unticked days only. For example, Start = End = 08:00 with only MON ticked
                // gives the end cron 0 0 8 ? * SAT,SUN,TUE,WED,THU,FRI, which ends Monday's run at
                // 08:00 on Tuesday. Otherwise ds stays null and the stop fires every day at End.
                if (item.Start == item.End)
                {
                    ds = item.Days.Select(d => !d).ToArray();
                }

                if (ds == null || !recorderSetting.TimeTable.IsLogicallyTwentyFourHour())
                {
                    Trigger endTrigger =
                                new CronTrigger("EndTrigger" + triggerSeed, triggerGroupName, "endJob", triggerGroupName, GetCronByTimeSpan(item.End, ds));
                    scheduler.ScheduleJob(endTrigger);
                }

                triggerSeed++;
            }

            // Started after the triggers are registered; a pause from ApplyRecorderSettings is
            // lifted there by ResumeAll.
            scheduler.Start();
        }

        /// <summary>
        /// Index 0 is Saturday, matching the order of TimeTableItem.Days and the index formula in
        /// IsInRecordingScheduleTimeSpan.
        /// </summary>
        private string[] cronWeekDays = new string[] { "SAT", "SUN", "MON", "TUE", "WED", "THU", "FRI" };

        /// <summary>
        /// Builds a Quartz cron string of seconds, minutes, hours, day of month, month and day of
        /// week; day of month is ? because the weekday field is set. For 08:30:00 with SAT and MON
        /// ticked it returns 0 30 8 ? * SAT,MON; null days give * and all-false days give null.
        /// </summary>
        private string GetCronByTimeSpan(TimeSpan timeSpan, bool[] daysOfWeekBeginAtSat)
        {
            string weekDays = "*";
            if (daysOfWeekBeginAtSat != null)
            {
                if (!daysOfWeekBeginAtSat.Any(p => p == true))
                {
                    return null;
                }

                weekDays = string.Join(",",
                    cronWeekDays.Where(
                        (it, i) => daysOfWeekBeginAtSat[i]
                    ).ToArray()
                );
            }

            return string.Format("{2} {1} {0} ? * {3}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, weekDays);
        }

        /// <summary>
        /// Removes every trigger in this control's group; the durable jobs remain registered.
        /// </summary>
        private void DeleteQuartzTriggers()
        {
            foreach (string triggerName in scheduler.GetTriggerNames(this.triggerGroupName))
            {
                scheduler.UnscheduleJob(triggerName, this.triggerGroupName);
            }
        }

        /// <summary>
        /// Used after settings change and after the disk recovers from being full, to resume
        /// recording when the schedule says it should be running now.
        /// </summary>
        private void StartRecordingIfMidTime()
        {
            if (internalRecorder == null || internalRecorder.Status == AudioUnitStatus.Recording)
            {
                return;
            }

            if (IsInRecordingScheduleTimeSpan())
            {
                StartRecording();
            }
        }

        /// <summary>
        /// True when any item covers the present moment, either by starting today or by spanning in
        /// from yesterday.
        /// </summary>
        private bool IsInRecordingScheduleTimeSpan()
        {
            if (recorderSetting.TimeTable.IsLogicallyTwentyFourHour())
            {
                return true;
            }

            // Maps the Sunday-based DayOfWeek to the Saturday-based index: Saturday 6 becomes 0,
            // Sunday 0 becomes 1, and Tuesday 2 becomes 3, which is TUE in cronWeekDays.
            int todayDayOfWeek = (int)(DateTime.Now.DayOfWeek + 1) % 7;
            int yesterdayDayOfWeek = (int)(DateTime.Now.AddDays(-1).DayOfWeek + 1) % 7;
            TimeSpan time = DateTime.Now.TimeOfDay;
            // Example: an item from 22:00 to 06:00, ticked FRI with SpansToNextDay, matches Friday
            // from 22:00 on through the first branch, and Saturday before 06:00 through the
            // second, since Friday is then yesterday.
            return 0 <
                recorderSetting.TimeTable.Items.Where(
                    i =>
                    (i.Days[todayDayOfWeek]
                        && ((i.Start <= time && i.End > time)
                            || (i.SpansToNextDay && i.Start <= time)))
                    ||
                    (i.Days[yesterdayDayOfWeek]
                                && i.SpansToNextDay
                    && time < i.End)
                ).Count();
        }

        /// <summary>
        /// Stops a running recorder when settings changed and the present moment lies outside the
        /// new schedule.
        /// </summary>
        private void StopRecorderIfRequired()
        {
            if (internalRecorder == null || internalRecorder.Status == AudioUnitStatus.Stopped)
            {
                return;
            }

            if (!IsInRecordingScheduleTimeSpan())
            {
                StopRecording();
            }
        }

        /// <summary>
        /// 144000 is 48000 samples per second times 3 bytes per 24-bit sample, so the split size
        /// counts bytes of five minutes of audio: stereo gives 144000 × 2 × 60 × 5 = 86,400,000 and
        /// mono gives 43,200,000. The same value goes into each file header as its data length.
        /// </summary>
        private SplitterFileStream CreateSplitterStream()
        {

            int channels = recorderSetting.Stereo ? 2 : 1;
            long samplesPerSplit = 144000 * channels * 60 * splitMinuteLength;
            byte[] header = CreateWaveHeader(channels, 24, samplesPerSplit);
            return new SplitterFileStream(recorderSetting.DestinationDirectory, recorderSetting.FileName, samplesPerSplit, header);
        }

        /// <summary>
        /// Divides by 1024 until the value drops below one, then returns the previous value with
        /// two decimals and its unit; for 3,500,000 bytes that is 3417.97, then 3.34, giving 3.34
        /// MB. Zero gives 0.00 B, and values of 1 TB or more fall through to TB without the
        /// two-decimal format.
        /// </summary>
        private string FormatSize(long bytes)
        {
            string[] suf = {"B", "KB", "MB", "GB", "TB"}; //strings for each suffix

            float dblValue;
            float dblBytes=bytes;
            for (int i = 0; i < 4; i++) //loop thru the suffix array
            {
                //if this one is > 1KB
                dblValue = (float) dblBytes / ((float)1024);
                if (dblValue < 1)
                {
                    return dblBytes.ToString("0.00") + " " + suf[i];
                }
                dblBytes = dblValue;
            }

            //return the value + suffix
            return dblBytes.ToString() + " " + suf[4];
        }

        /// <summary>
        /// Needs driveInfo and directorySize from ApplyRecorderSettings, and returns early until
        /// both exist.
        /// </summary>
        private void UpdateFreeSpace()
        {
            if (driveInfo == null || directorySize == null)
            {
                return;
            }

            long freeSpace;
            long totalSize;
            try
            {
                freeSpace = driveInfo.AvailableFreeSpace;
                totalSize = driveInfo.TotalSize;
            }
            catch (Exception)
            {
                // A failed drive query is reported and read as zero free space, which falls into
                // the full-disk branch below and leaves the bar unchanged.
                KryptonMessageBox.Show(this, "Error while trying to get free space for drive: " + driveInfo.Name);
                freeSpace = 0;
                totalSize = 0;
            }

            lblFreeSpace.Text = FormatSize(freeSpace);
            if (totalSize > 0)
            {
                // The primary value is the used share of the drive, rounded up: 100 GB free of 500
                // GB gives ceil(80.0) = 80; the secondary value is this recorder's folder share of
                // the drive.
                multiColorProgressBar1.Value = (int)Math.Ceiling((1.0 - ((double)freeSpace / (double)totalSize)) * 100.0);
                multiColorProgressBar1.SecondaryValue = (int)Math.Ceiling((double)directorySize.Size / (double)totalSize * 100);

                toolTip1.SetToolTip(multiColorProgressBar1, string.Format("Total Used: {0}\r\nRecorder Usage: {1}\r\nFree Space: {2}", FormatSize(totalSize - freeSpace), FormatSize(directorySize.Size), FormatSize(freeSpace)));
            }

            // The full-disk blink timer is the no-space flag that StartRecording checks; its state
            // before this update decides whether to stop now and whether to resume at the end.
            bool wasDead = tmrDeadBlink.Enabled;
            // Below 20 MB (20,971,520 bytes) recording stops once on entering the state, the red
            // panel blinks and the warning is hidden.
            if (freeSpace < (20 * 1024 * 1024))
            {
                if (!wasDead)
                {
                    StopRecording();
                }
                if (!tmrDeadBlink.Enabled)
                {
                    tmrDeadBlink.Enabled = true;
                }

                tmrWarningBlink.Enabled = false;
                shpContainerWarning.Visible = false;
            }
            else if (freeSpace < (Setting.Setting.Current.WarningLevelMB * 1024 * 1024))
            {
                // Between 20 MB and the configured warning level the yellow panel blinks, but
                // recording continues.
                if (!tmrWarningBlink.Enabled)
                {
                    tmrWarningBlink.Enabled = true;
                }

                tmrDeadBlink.Enabled = false;
                shpContainerDead.Visible = false;
            }
            else
            {
                tmrWarningBlink.Enabled = false;
                tmrDeadBlink.Enabled = false;
                shpContainerDead.Visible = false;
                shpContainerWarning.Visible = false;
            }

            // Leaving the full-disk state resumes recording if the schedule says it should be
            // running now.
            if (wasDead && !tmrDeadBlink.Enabled)
            {
                StartRecordingIfMidTime();
            }
        }

        /// <summary>
        /// Opens the cleanup dialog for this destination; the Clear Storage link and clicks on the
        /// warning or full-disk panels all lead here.
        /// </summary>
        private void OpenCleanup()
        {
            Cleanup.ShowDialog(this, recorderSetting.DestinationDirectory);
        }

        /// <summary>
        /// Builds the header as RIFF and format chunks, then a broadcast-wave chunk, then the data
        /// chunk preamble; the RIFF chunk is given the broadcast chunk's size and the data length
        /// so its sizes cover both. Origination is stamped when the header is built, which is when
        /// the split stream is created.
        /// </summary>
        private byte[] CreateWaveHeader(int channels, int bitsPerSample, long sampleLength)
        {
            DaldaRa.BWFChunk bc = new BWFChunk(48000);
            bc.Description = " ";
            bc.CodingHistory = " ";
            bc.Origination = DateTime.Now;
            bc.Originator = "GALROVEL Shahed Recorder";
            bc.OriginatorReference = " ";
            bc.Version = 1;
            byte[] bcBytes = bc.CreateChunk();
            byte[] dataChunkheader = DaldaRa.WaveHelper.CreateDataChunkPreamble(sampleLength);
            byte[] riffAndFormat = DaldaRa.WaveHelper.CreateRiffAndFormatChunks(sampleLength, bc.ChunkSize, 48000, (short)channels, (short)bitsPerSample);
            return CreateHeaderFromChunks(riffAndFormat, bcBytes, dataChunkheader);
        }

        /// <summary>
        /// Joins the chunks in argument order into one array.
        /// </summary>
        private byte[] CreateHeaderFromChunks(params byte[][] chunksInOrder)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] chunk in chunksInOrder)
            {
                ms.Write(chunk, 0, chunk.Length);
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Trims recordings by age in days. Whole day folders older than the quota go first, taken
        /// in the order Directory.GetDirectories returns them with the first treated as oldest;
        /// then, if more day folders remain than the quota, files in the oldest folder are deleted
        /// until one is within quota days of the newest file found.
        /// </summary>
        private void CheckQuota()
        {
            if (recorderSetting.DailyQuota == null)
            {
                return;
            }

            uint quota = recorderSetting.DailyQuota.Value;

            var tDirs = Directory.GetDirectories(DestinationDirectory);

            var allTodirs = Directory.GetDirectories(DestinationDirectory);
            var todirs = allTodirs.Where(d => dayDirectoryNameRegex.IsMatch(d)).ToList();
            if (todirs.Count < 1)
            {
                return;
            }

            // Day folder names are parsed with the stream's culture, so the digits are read in
            // that culture's calendar; a name that does not parse throws FormatException.
            DateTime fromDate = DateTime.ParseExact
                    (
                        Path.GetFileName(todirs[0]),
                        "yyyy-MM-dd",
                        destinationStream.Culture
                    );
            DateTime toDate = DateTime.Today;
            // Example: with a quota of 30, a first folder dated 45 days before today gives 45 > 30
            // and is deleted; the loop moves on until the first remaining folder is at most 30
            // days old or none remain. Delete errors are ignored and the folder is dropped from
            // the list anyway.
            while (todirs.Count > 0 &&
                    ((todirs.Count > 0) ?
                        (uint)toDate.Subtract(fromDate).TotalDays : (uint)0) >
                    quota)
            {

                try
                {
                    Directory.Delete(todirs[0], true);
                }
                catch { }

                todirs.RemoveAt(0);
                if (todirs.Count > 0)
                {
                    fromDate = DateTime.ParseExact
                    (
                        Path.GetFileName(todirs[0]),
                        "yyyy-MM-dd",
                        destinationStream.Culture
                    );
                }
            }

            if (todirs.Count <= quota)
            {
                return;
            }

            // The newest hour folder of the last day folder is the last entry whose name ends in
            // two digits, scanning the listing from its end.
            string lastHourFolder =
                Directory.GetDirectories(todirs.Last())
                .Reverse()
                .Where(dHour => Regex.IsMatch(dHour, @"\\\d{2}$"))
                .FirstOrDefault();

            if (lastHourFolder == null)
            {
                return;
            }

            // The newest wav file in that hour folder that has a readable date is the reference
            // point for the file-by-file trim.
            DateTime lastFileDate =
                Directory.GetFiles(lastHourFolder, "*.wav")
                .Reverse()
                .Select(f => new { f, fDate = GetDateFromFile(f, destinationStream.Culture) })
                .Where(c => c.fDate != DateTime.MinValue)
                .Select(c => c.fDate)
                .FirstOrDefault();

            if (lastFileDate == DateTime.MinValue)
            {
                return;
            }

            string[] folders = Directory.GetDirectories(todirs[0]);

            bool withinQuota = false;
            // The first file less than quota days older than the reference stops the whole scan;
            // older files are deleted with errors ignored, and an hour folder left empty is
            // removed.
            foreach (string folder in folders)
            {
                string[] files = Directory.GetFiles(folder, "*.wav");
                foreach (string file in files)
                {
                    DateTime fileCreationTime = GetDateFromFile(file, destinationStream.Culture);
                    if (fileCreationTime == DateTime.MinValue)
                    {
                        continue;
                    }
                    if (lastFileDate.Subtract(fileCreationTime).TotalDays < quota)
                    {
                        withinQuota = true;
                        break;
                    }

                    try
                    {
                        File.Delete(file);
                    }
                    catch { }
                }

                if (withinQuota)
                {
                    break;
                }

                if (Directory.GetFiles(folder).Length == 0 && Directory.GetDirectories(folder).Length == 0)
                {
                    try
                    {
                        Directory.Delete(folder);
                    }
                    catch { }
                }
            }

            // The oldest day folder itself is deleted only when every hour folder and file in it
            // is gone.
            if (Directory.GetDirectories(todirs[0]).Length == 0
                && Directory.GetFiles(todirs[0]).Length == 0)
            {
                try
                {
                    Directory.Delete(todirs[0]);
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue when the path does not match fileNameRegex or the captured
        /// digits do not form a valid date in the culture's calendar, e.g. a month field of 13;
        /// callers skip such files.
        /// </summary>
        private DateTime GetDateFromFile(string filePath, CultureInfo culture)
        {
            Match m = fileNameRegex.Match(filePath);
            if (!m.Success)
            {
                return DateTime.MinValue;
            }

            string dateFormatedStr = string.Format("{0}-{1}-{2} {3}:{4}:{5}", m.Groups["Year"], m.Groups["Month"], m.Groups["Day"], m.Groups["Hour"], m.Groups["Min"], m.Groups["Sec"]);
            DateTime dateTime;
            if (!DateTime.TryParseExact(dateFormatedStr, "yyyy-MM-dd HH:mm:ss", culture, DateTimeStyles.None, out dateTime))
            {
                return DateTime.MinValue;
            }
            return dateTime;
        }

        #endregion

        #region Event Handling
        /// <summary>
        /// Deletes this control's triggers so no start or end job fires for a disposed control, and
        /// detaches the status handler before Stop so stopping does not call back into
        /// internalRecorder_StatusChanged; the split stream is closed last.
        /// </summary>
        public void Recorder_Disposed(object sender, EventArgs e)
        {
            if (scheduler != null)
            {
                DeleteQuartzTriggers();
            }

            if (internalRecorder != null)
            {
                internalRecorder.StatusChanged -= new EventHandler<StatusChangedEventArgs>(internalRecorder_StatusChanged);
                internalRecorder.Stop();
                internalRecorder.Dispose();
            }

            if (destinationStream != null)
            {
                destinationStream.Close();
            }
        }

        /// <summary>
        /// When the recorder reports Stopped the split stream is closed; every status change is
        /// then passed on through IsRecordingChanged.
        /// </summary>
        void internalRecorder_StatusChanged(object sender, EventArgs e)
        {
            if (internalRecorder.Status == AudioUnitStatus.Stopped)
            {
                destinationStream.Close();
                StopRecording();
            }

            if (IsRecordingChanged != null)
            {
                IsRecordingChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ApplyRecorderSettings creates driveInfo and directorySize, which UpdateFreeSpace needs,
        /// so the order here is required.
        /// </summary>
        private void Recorder_Load(object sender, EventArgs e)
        {
            ApplyRecorderSettings();
            UpdateFreeSpace();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            PflEnabled = !PflEnabled;
        }

        /// <summary>
        /// Runs every 5000 ms as set in the designer; the quota trim runs first so the space it
        /// frees shows in the same update.
        /// </summary>
        private void tmrUpdateFreeSpace_Tick(object sender, EventArgs e)
        {
            CheckQuota();
            UpdateFreeSpace();
        }

        private void label1_Click(object sender, EventArgs e)
        {
            OpenCleanup();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenCleanup();
        }

        #endregion

        /// <summary>
        /// Keeps both meters on the same background as their container.
        /// </summary>
        private void shapedContainer1_BackColorChanged(object sender, EventArgs e)
        {
            rightMeter.BackColor = leftMeter.BackColor = shapedContainer1.BackColor;
        }

        /// <summary>
        /// Toggles the yellow warning panel once a second; it shares its position with the normal
        /// and full-disk panels, so it is brought to the front whenever it is shown.
        /// </summary>
        private void tmrWarningBlink_Tick(object sender, EventArgs e)
        {
            shpContainerWarning.Visible = !shpContainerWarning.Visible;
            if (shpContainerWarning.Visible)
                shpContainerWarning.BringToFront();
        }

        private void tmrDeadBlink_Tick(object sender, EventArgs e)
        {
            shpContainerDead.Visible = !shpContainerDead.Visible;
            if (shpContainerDead.Visible)
                shpContainerDead.BringToFront();
        }

        /// <summary>
        /// The small label under the title follows the radio-name box's visibility.
        /// </summary>
        private void shpContainerRadioName_VisibleChanged(object sender, EventArgs e)
        {
            label4.Visible = shpContainerRadioName.Visible;
        }

        private void lnkDestinationPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("explorer.exe", recorderSetting.DestinationDirectory);
        }

        /// <summary>
        /// Replaces the settings and applies them at once; unlike the constructor, this touches
        /// devices and the scheduler immediately.
        /// </summary>
        internal void ApplyNewSettings(Witness.Recorder.Setting.Recorder s)
        {
            this.recorderSetting = s;
            ApplyRecorderSettings();
        }


        /// <summary>
        /// Runs on a Quartz worker thread, so it posts StartRecording to the control's UI thread
        /// with BeginInvoke and returns without waiting; StartRecording checks IsDisposed there.
        /// </summary>
        private class StartJob : Quartz.IJob
        {
            public void Execute(JobExecutionContext context)
            {
                Recorder r = (Recorder)context.JobDetail.JobDataMap["Recorder"];
                r.BeginInvoke((MethodInvoker)delegate
                {
                    r.StartRecording();
                });
            }
        }

        /// <summary>
        /// The stop counterpart of StartJob, posted to the UI thread the same way.
        /// </summary>
        private class EndJob : Quartz.IJob
        {
            public void Execute(JobExecutionContext context)
            {
                Recorder r = (Recorder)context.JobDetail.JobDataMap["Recorder"];
                r.BeginInvoke((MethodInvoker)delegate
                {
                    r.StopRecording();
                });
            }
        }

        /// <summary>
        /// Restores the holder colour on leaving: empty when PFL is off, yellow when it is on.
        /// </summary>
        private void button1_MouseLeave(object sender, EventArgs e)
        {
            if (!PflEnabled)
                shapedContainer4.BackColor = Color.Empty;
            else
                shapedContainer4.BackColor = Color.Yellow;
        }

        /// <summary>
        /// Hover colours are PapayaWhip when PFL is off and 227,227,0 when it is on;
        /// OnPflEnabledChanged reads any non-empty colour as hovering.
        /// </summary>
        private void button1_MouseEnter(object sender, EventArgs e)
        {
            if (!PflEnabled)
                shapedContainer4.BackColor = Color.PapayaWhip;
            else
                shapedContainer4.BackColor = Color.FromArgb(227, 227, 0);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the components container, which holds the timers and the tooltip, so they stop
        /// ticking with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only tmrUpdateFreeSpace is enabled at start; UpdateFreeSpace switches the two blink
        /// timers. The normal, warning and full-disk panels share one position and size, and clicks
        /// on the warning or full-disk panels and their labels open the cleanup dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Recorder));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tmrUpdateFreeSpace = new System.Windows.Forms.Timer(this.components);
            this.tmrWarningBlink = new System.Windows.Forms.Timer(this.components);
            this.tmrDeadBlink = new System.Windows.Forms.Timer(this.components);
            this.shapedContainer1 = new LanroTia.ShapedContainer();
            this.lblChannel = new System.Windows.Forms.Label();
            this.shapedContainer2 = new LanroTia.ShapedContainer();
            this.shapedContainer5 = new LanroTia.ShapedContainer();
            this.lblTitle = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.shpContainerRadioName = new LanroTia.ShapedContainer();
            this.lblRadioName = new System.Windows.Forms.Label();
            this.shapedContainer3 = new LanroTia.ShapedContainer();
            this.lblNextAction = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.timeTableUI1 = new TimeTableUI();
            this.rightMeter = new DaldaRa.Meter();
            this.shapedContainer4 = new LanroTia.ShapedContainer();
            this.button1 = new System.Windows.Forms.Button();
            this.leftMeter = new DaldaRa.Meter();
            this.led1 = new LanroTia.Led();
            this.shpContainerNormal = new LanroTia.ShapedContainer();
            this.multiColorProgressBar1 = new LanroTia.MultiColorProgressBar();
            this.lnkDestinationPath = new System.Windows.Forms.LinkLabel();
            this.lblFreeSpace = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.shpContainerWarning = new LanroTia.ShapedContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.shpContainerDead = new LanroTia.ShapedContainer();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.shapedContainer1.SuspendLayout();
            this.shapedContainer2.SuspendLayout();
            this.shpContainerRadioName.SuspendLayout();
            this.shapedContainer3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.shapedContainer4.SuspendLayout();
            this.shpContainerNormal.SuspendLayout();
            this.shpContainerWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.shpContainerDead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // tmrUpdateFreeSpace
            // 
            this.tmrUpdateFreeSpace.Enabled = true;
            this.tmrUpdateFreeSpace.Interval = 5000;
            this.tmrUpdateFreeSpace.Tick += new System.EventHandler(this.tmrUpdateFreeSpace_Tick);
            // 
            // tmrWarningBlink
            // 
            this.tmrWarningBlink.Interval = 1000;
            this.tmrWarningBlink.Tick += new System.EventHandler(this.tmrWarningBlink_Tick);
            // 
            // tmrDeadBlink
            // 
            this.tmrDeadBlink.Interval = 1000;
            this.tmrDeadBlink.Tick += new System.EventHandler(this.tmrDeadBlink_Tick);
            // 
            // shapedContainer1
            // 
            this.shapedContainer1.BackColor = System.Drawing.Color.FromArgb(243, 242, 255);
            this.shapedContainer1.BorderColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.shapedContainer1.BorderWidth = 1F;
            this.shapedContainer1.Controls.Add(this.lblChannel);
            this.shapedContainer1.Controls.Add(this.shapedContainer2);
            this.shapedContainer1.Controls.Add(this.shpContainerRadioName);
            this.shapedContainer1.Controls.Add(this.shapedContainer3);
            this.shapedContainer1.Controls.Add(this.rightMeter);
            this.shapedContainer1.Controls.Add(this.shapedContainer4);
            this.shapedContainer1.Controls.Add(this.leftMeter);
            this.shapedContainer1.Controls.Add(this.led1);
            this.shapedContainer1.Controls.Add(this.shpContainerNormal);
            this.shapedContainer1.Controls.Add(this.shpContainerWarning);
            this.shapedContainer1.Controls.Add(this.shpContainerDead);
            this.shapedContainer1.HorizontalPincushion = 0F;
            this.shapedContainer1.Location = new System.Drawing.Point(3, -3);
            this.shapedContainer1.Name = "shapedContainer1";
            this.shapedContainer1.ShapePadding = new System.Windows.Forms.Padding(15);
            this.shapedContainer1.Size = new System.Drawing.Size(391, 193);
            this.shapedContainer1.TabIndex = 4;
            this.shapedContainer1.VerticalPincushion = 0F;
            this.shapedContainer1.BackColorChanged += new System.EventHandler(this.shapedContainer1_BackColorChanged);
            // 
            // lblChannel
            // 
            this.lblChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblChannel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblChannel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblChannel.Location = new System.Drawing.Point(61, 163);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Size = new System.Drawing.Size(268, 18);
            this.lblChannel.TabIndex = 1;
            this.lblChannel.Text = "Primary Device";
            this.lblChannel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // shapedContainer2
            // 
            this.shapedContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.shapedContainer2.BackColor = System.Drawing.Color.FromArgb(1, 48, 86);
            this.shapedContainer2.BorderColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.shapedContainer2.BorderWidth = 1F;
            this.shapedContainer2.Controls.Add(this.shapedContainer5);
            this.shapedContainer2.Controls.Add(this.lblTitle);
            this.shapedContainer2.Controls.Add(this.label4);
            this.shapedContainer2.HorizontalPincushion = 2F;
            this.shapedContainer2.Location = new System.Drawing.Point(57, -14);
            this.shapedContainer2.Name = "shapedContainer2";
            this.shapedContainer2.ShapePadding = new System.Windows.Forms.Padding(10);
            this.shapedContainer2.Size = new System.Drawing.Size(276, 40);
            this.shapedContainer2.TabIndex = 5;
            this.shapedContainer2.VerboseAntiAliase = true;
            this.shapedContainer2.VerticalPincushion = 0F;
            // 
            // shapedContainer5
            // 
            this.shapedContainer5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.shapedContainer5.BackColor = System.Drawing.Color.Empty;
            this.shapedContainer5.BorderColor = System.Drawing.Color.FromArgb(86, 173, 255);
            this.shapedContainer5.BorderWidth = 1F;
            this.shapedContainer5.HorizontalPincushion = 0F;
            this.shapedContainer5.Location = new System.Drawing.Point(2, 12);
            this.shapedContainer5.Name = "shapedContainer5";
            this.shapedContainer5.ShapePadding = new System.Windows.Forms.Padding(0);
            this.shapedContainer5.Size = new System.Drawing.Size(271, 8);
            this.shapedContainer5.TabIndex = 18;
            this.shapedContainer5.VerticalPincushion = 0F;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(49, 82, 124);
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(11, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(255, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "عنوان";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BackColor = System.Drawing.Color.FromArgb(49, 82, 124);
            this.label4.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(69, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(140, 10);
            this.label4.TabIndex = 0;
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label4.Visible = false;
            // 
            // shpContainerRadioName
            // 
            this.shpContainerRadioName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.shpContainerRadioName.BackColor = System.Drawing.Color.Empty;
            this.shpContainerRadioName.BorderColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.shpContainerRadioName.BorderWidth = 1F;
            this.shpContainerRadioName.Controls.Add(this.lblRadioName);
            this.shpContainerRadioName.HorizontalPincushion = -2F;
            this.shpContainerRadioName.Location = new System.Drawing.Point(124, 8);
            this.shpContainerRadioName.Name = "shpContainerRadioName";
            this.shpContainerRadioName.ShapePadding = new System.Windows.Forms.Padding(5);
            this.shpContainerRadioName.Size = new System.Drawing.Size(143, 34);
            this.shpContainerRadioName.TabIndex = 5;
            this.shpContainerRadioName.VerticalPincushion = 0F;
            this.shpContainerRadioName.Visible = false;
            this.shpContainerRadioName.VisibleChanged += new System.EventHandler(this.shpContainerRadioName_VisibleChanged);
            // 
            // lblRadioName
            // 
            this.lblRadioName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRadioName.BackColor = System.Drawing.Color.FromArgb(49, 82, 124);
            this.lblRadioName.Font = new System.Drawing.Font("Tahoma", 9F);
            this.lblRadioName.ForeColor = System.Drawing.Color.White;
            this.lblRadioName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRadioName.Location = new System.Drawing.Point(7, 14);
            this.lblRadioName.Name = "lblRadioName";
            this.lblRadioName.Size = new System.Drawing.Size(128, 16);
            this.lblRadioName.TabIndex = 0;
            this.lblRadioName.Text = "سراسري";
            this.lblRadioName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // shapedContainer3
            // 
            this.shapedContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.shapedContainer3.BackColor = System.Drawing.Color.OldLace;
            this.shapedContainer3.BorderColor = System.Drawing.SystemColors.HotTrack;
            this.shapedContainer3.BorderWidth = 1F;
            this.shapedContainer3.Controls.Add(this.lblNextAction);
            this.shapedContainer3.Controls.Add(this.panel1);
            this.shapedContainer3.HorizontalPincushion = 0F;
            this.shapedContainer3.Location = new System.Drawing.Point(58, 83);
            this.shapedContainer3.Name = "shapedContainer3";
            this.shapedContainer3.ShapePadding = new System.Windows.Forms.Padding(3);
            this.shapedContainer3.Size = new System.Drawing.Size(241, 78);
            this.shapedContainer3.TabIndex = 6;
            this.shapedContainer3.VerticalPincushion = 0F;
            // 
            // lblNextAction
            // 
            this.lblNextAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNextAction.AutoSize = true;
            this.lblNextAction.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblNextAction.ForeColor = System.Drawing.Color.DarkGreen;
            this.lblNextAction.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNextAction.Location = new System.Drawing.Point(9, 59);
            this.lblNextAction.Name = "lblNextAction";
            this.lblNextAction.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblNextAction.Size = new System.Drawing.Size(199, 13);
            this.lblNextAction.TabIndex = 0;
            this.lblNextAction.Text = "Next Start: پنج شنبه 31 اردیبهشت 1388\r\n";
            this.lblNextAction.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.PapayaWhip;
            this.panel1.Controls.Add(this.timeTableUI1);
            this.panel1.Location = new System.Drawing.Point(6, 6);
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.panel1.Size = new System.Drawing.Size(229, 54);
            this.panel1.TabIndex = 19;
            // 
            // timeTableUI1
            // 
            this.timeTableUI1.AutoScroll = true;
            this.timeTableUI1.CellFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.timeTableUI1.Dock = System.Windows.Forms.DockStyle.Top;
            this.timeTableUI1.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timeTableUI1.ForeColor = System.Drawing.Color.DarkRed;
            this.timeTableUI1.HatchColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.timeTableUI1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            this.timeTableUI1.Location = new System.Drawing.Point(0, 0);
            this.timeTableUI1.Name = "timeTableUI1";
            this.timeTableUI1.Size = new System.Drawing.Size(229, 39);
            this.timeTableUI1.TabIndex = 18;
            // 
            // rightMeter
            // 
            this.rightMeter.Acceleration = 0.01062635F;
            this.rightMeter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.rightMeter.BackColor = System.Drawing.Color.FromArgb(243, 242, 255);
            this.rightMeter.CriticalRange = -18;
            this.rightMeter.Enabled = false;
            this.rightMeter.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rightMeter.ForeColor = System.Drawing.Color.Navy;
            this.rightMeter.Location = new System.Drawing.Point(340, 9);
            this.rightMeter.Margin = new System.Windows.Forms.Padding(0, 5, 22, 5);
            this.rightMeter.Name = "rightMeter";
            this.rightMeter.PickDelayColor = System.Drawing.Color.FromArgb(255, 255, 0);
            this.rightMeter.Range = -48;
            this.rightMeter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rightMeter.ScaleNumberPositionOffset = -6;
            this.rightMeter.Size = new System.Drawing.Size(40, 174);
            this.rightMeter.TabIndex = 10;
            this.rightMeter.TabStop = false;
            this.rightMeter.TickCount = 8;
            // 
            // shapedContainer4
            // 
            this.shapedContainer4.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.shapedContainer4.BackColor = System.Drawing.Color.Empty;
            this.shapedContainer4.BorderWidth = 1F;
            this.shapedContainer4.Controls.Add(this.button1);
            this.shapedContainer4.HorizontalPincushion = 0F;
            this.shapedContainer4.Location = new System.Drawing.Point(299, 125);
            this.shapedContainer4.Name = "shapedContainer4";
            this.shapedContainer4.ShapePadding = new System.Windows.Forms.Padding(13);
            this.shapedContainer4.Size = new System.Drawing.Size(33, 33);
            this.shapedContainer4.TabIndex = 8;
            this.shapedContainer4.VerticalPincushion = 0F;
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Location = new System.Drawing.Point(1, 2);
            this.button1.Name = "button1";
            this.button1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.button1.Size = new System.Drawing.Size(31, 29);
            this.button1.TabIndex = 7;
            this.button1.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.MouseLeave += new System.EventHandler(this.button1_MouseLeave);
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button1.MouseEnter += new System.EventHandler(this.button1_MouseEnter);
            // 
            // leftMeter
            // 
            this.leftMeter.Acceleration = 0.01062635F;
            this.leftMeter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.leftMeter.BackColor = System.Drawing.Color.FromArgb(243, 242, 255);
            this.leftMeter.CriticalRange = -18;
            this.leftMeter.Enabled = false;
            this.leftMeter.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.leftMeter.ForeColor = System.Drawing.Color.Navy;
            this.leftMeter.Location = new System.Drawing.Point(10, 9);
            this.leftMeter.Margin = new System.Windows.Forms.Padding(25, 5, 0, 5);
            this.leftMeter.Name = "leftMeter";
            this.leftMeter.PickDelayColor = System.Drawing.Color.FromArgb(255, 255, 0);
            this.leftMeter.Range = -48;
            this.leftMeter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.leftMeter.ScaleNumberPositionOffset = -6;
            this.leftMeter.Size = new System.Drawing.Size(42, 174);
            this.leftMeter.TabIndex = 10;
            this.leftMeter.TabStop = false;
            this.leftMeter.TickCount = 8;
            this.leftMeter.TickOnLeft = true;
            // 
            // led1
            // 
            this.led1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.led1.Blink = false;
            this.led1.BlinkDuration = 500;
            this.led1.Icon = ((System.Drawing.Image)(resources.GetObject("led1.Icon")));
            this.led1.IconSize = new System.Drawing.Size(35, 35);
            this.led1.Location = new System.Drawing.Point(300, 90);
            this.led1.Name = "led1";
            this.led1.Size = new System.Drawing.Size(31, 49);
            this.led1.Status = LanroTia.LedStatus.Off;
            this.led1.TabIndex = 3;
            this.led1.Title = "";
            // 
            // shpContainerNormal
            // 
            this.shpContainerNormal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.shpContainerNormal.BackColor = System.Drawing.Color.FromArgb(227, 233, 253);
            this.shpContainerNormal.BorderColor = System.Drawing.SystemColors.HotTrack;
            this.shpContainerNormal.BorderWidth = 1F;
            this.shpContainerNormal.Controls.Add(this.multiColorProgressBar1);
            this.shpContainerNormal.Controls.Add(this.lnkDestinationPath);
            this.shpContainerNormal.Controls.Add(this.lblFreeSpace);
            this.shpContainerNormal.Controls.Add(this.linkLabel1);
            this.shpContainerNormal.HorizontalPincushion = 0F;
            this.shpContainerNormal.Location = new System.Drawing.Point(57, 40);
            this.shpContainerNormal.Name = "shpContainerNormal";
            this.shpContainerNormal.ShapePadding = new System.Windows.Forms.Padding(7);
            this.shpContainerNormal.Size = new System.Drawing.Size(276, 40);
            this.shpContainerNormal.TabIndex = 6;
            this.shpContainerNormal.VerticalPincushion = 0F;
            // 
            // multiColorProgressBar1
            // 
            this.multiColorProgressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.multiColorProgressBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.multiColorProgressBar1.Color1 = System.Drawing.Color.Lime;
            this.multiColorProgressBar1.Color2 = System.Drawing.Color.Yellow;
            this.multiColorProgressBar1.Color3 = System.Drawing.Color.Red;
            this.multiColorProgressBar1.CriticalPoints = new int[] { 70, 90, 100 };
            this.multiColorProgressBar1.HatchStyle = System.Drawing.Drawing2D.HatchStyle.Weave;
            this.multiColorProgressBar1.Location = new System.Drawing.Point(14, 25);
            this.multiColorProgressBar1.Name = "multiColorProgressBar1";
            this.multiColorProgressBar1.SecondaryValue = 0;
            this.multiColorProgressBar1.Size = new System.Drawing.Size(111, 10);
            this.multiColorProgressBar1.TabIndex = 17;
            this.multiColorProgressBar1.Value = 0;
            // 
            // lnkDestinationPath
            // 
            this.lnkDestinationPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkDestinationPath.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lnkDestinationPath.LinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            this.lnkDestinationPath.Location = new System.Drawing.Point(11, 6);
            this.lnkDestinationPath.Name = "lnkDestinationPath";
            this.lnkDestinationPath.Size = new System.Drawing.Size(256, 18);
            this.lnkDestinationPath.TabIndex = 16;
            this.lnkDestinationPath.TabStop = true;
            this.lnkDestinationPath.Text = "destpath";
            this.lnkDestinationPath.VisitedLinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            this.lnkDestinationPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDestinationPath_LinkClicked);
            // 
            // lblFreeSpace
            // 
            this.lblFreeSpace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFreeSpace.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblFreeSpace.Location = new System.Drawing.Point(134, 23);
            this.lblFreeSpace.Margin = new System.Windows.Forms.Padding(0);
            this.lblFreeSpace.Name = "lblFreeSpace";
            this.lblFreeSpace.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFreeSpace.Size = new System.Drawing.Size(60, 13);
            this.lblFreeSpace.TabIndex = 14;
            this.lblFreeSpace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("Tahoma", 8F);
            this.linkLabel1.LinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            this.linkLabel1.Location = new System.Drawing.Point(198, 21);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(73, 13);
            this.linkLabel1.TabIndex = 15;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Clear Storage";
            this.linkLabel1.VisitedLinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // shpContainerWarning
            // 
            this.shpContainerWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.shpContainerWarning.BackColor = System.Drawing.Color.Yellow;
            this.shpContainerWarning.BorderColor = System.Drawing.SystemColors.HotTrack;
            this.shpContainerWarning.BorderWidth = 1F;
            this.shpContainerWarning.Controls.Add(this.label1);
            this.shpContainerWarning.Controls.Add(this.pictureBox2);
            this.shpContainerWarning.HorizontalPincushion = 0F;
            this.shpContainerWarning.Location = new System.Drawing.Point(57, 40);
            this.shpContainerWarning.Name = "shpContainerWarning";
            this.shpContainerWarning.ShapePadding = new System.Windows.Forms.Padding(7);
            this.shpContainerWarning.Size = new System.Drawing.Size(276, 40);
            this.shpContainerWarning.TabIndex = 7;
            this.shpContainerWarning.VerticalPincushion = 0F;
            this.shpContainerWarning.Visible = false;
            this.shpContainerWarning.Click += new System.EventHandler(this.label1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial Black", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(17, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(210, 22);
            this.label1.TabIndex = 16;
            this.label1.Text = "Critical Disk Free Space";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::Witness.Recorder.Properties.Resources.alert;
            this.pictureBox2.Location = new System.Drawing.Point(220, 2);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(56, 38);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 17;
            this.pictureBox2.TabStop = false;
            // 
            // shpContainerDead
            // 
            this.shpContainerDead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.shpContainerDead.BackColor = System.Drawing.Color.Red;
            this.shpContainerDead.BorderColor = System.Drawing.SystemColors.HotTrack;
            this.shpContainerDead.BorderWidth = 1F;
            this.shpContainerDead.Controls.Add(this.pictureBox3);
            this.shpContainerDead.Controls.Add(this.label3);
            this.shpContainerDead.HorizontalPincushion = 0F;
            this.shpContainerDead.Location = new System.Drawing.Point(57, 40);
            this.shpContainerDead.Name = "shpContainerDead";
            this.shpContainerDead.ShapePadding = new System.Windows.Forms.Padding(7);
            this.shpContainerDead.Size = new System.Drawing.Size(276, 40);
            this.shpContainerDead.TabIndex = 17;
            this.shpContainerDead.VerticalPincushion = 0F;
            this.shpContainerDead.Click += new System.EventHandler(this.label1_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::Witness.Recorder.Properties.Resources.alert;
            this.pictureBox3.Location = new System.Drawing.Point(227, 2);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(42, 38);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 17;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.label1_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial Black", 11F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(4, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(227, 22);
            this.label3.TabIndex = 16;
            this.label3.Text = "No Space to Start Record.";
            this.label3.Click += new System.EventHandler(this.label1_Click);
            // 
            // Recorder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.shapedContainer1);
            this.Font = new System.Drawing.Font("Tahoma", 9F);
            this.Name = "Recorder";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Size = new System.Drawing.Size(401, 193);
            this.Load += new System.EventHandler(this.Recorder_Load);
            this.shapedContainer1.ResumeLayout(false);
            this.shapedContainer2.ResumeLayout(false);
            this.shpContainerRadioName.ResumeLayout(false);
            this.shapedContainer3.ResumeLayout(false);
            this.shapedContainer3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.shapedContainer4.ResumeLayout(false);
            this.shpContainerNormal.ResumeLayout(false);
            this.shpContainerNormal.PerformLayout();
            this.shpContainerWarning.ResumeLayout(false);
            this.shpContainerWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.shpContainerDead.ResumeLayout(false);
            this.shpContainerDead.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Timer timer1;
        private LanroTia.Led led1;
        private LanroTia.ShapedContainer shapedContainer1;
        private System.Windows.Forms.Button button1;
        private LanroTia.ShapedContainer shapedContainer4;
        private DaldaRa.Meter rightMeter;
        private DaldaRa.Meter leftMeter;
        private System.Windows.Forms.Label lblFreeSpace;
        private LanroTia.ShapedContainer shpContainerNormal;
        private System.Windows.Forms.Timer tmrUpdateFreeSpace;
        private LanroTia.ShapedContainer shpContainerDead;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Timer tmrWarningBlink;
        /// <summary>
        /// Its Enabled state doubles as the no-space flag that StartRecording and UpdateFreeSpace
        /// read.
        /// </summary>
        private System.Windows.Forms.Timer tmrDeadBlink;
        private System.Windows.Forms.Label lblNextAction;
        private LanroTia.ShapedContainer shapedContainer2;
        private LanroTia.ShapedContainer shpContainerRadioName;
        private System.Windows.Forms.Label lblRadioName;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.LinkLabel linkLabel1;
        public System.Windows.Forms.LinkLabel lnkDestinationPath;
        private TimeTableUI timeTableUI1;
        private LanroTia.MultiColorProgressBar multiColorProgressBar1;
        private LanroTia.ShapedContainer shapedContainer3;
        private System.Windows.Forms.Panel panel1;
        private LanroTia.ShapedContainer shpContainerWarning;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lblChannel;
        private System.Windows.Forms.ToolTip toolTip1;
        private LanroTia.ShapedContainer shapedContainer5;

        #endregion
    }
}
