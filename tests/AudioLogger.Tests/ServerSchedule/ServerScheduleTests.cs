using System;
using System.IO;
using System.Linq;
using System.Threading;
using AudioLogger.Common;
using AudioLogger.Server;
using AudioLogger.Tests.Server;
using AudioLogger.Tests.ServerAudio;
using Quartz;
using Quartz.Impl;
using Xunit;

namespace AudioLogger.Tests.ServerSchedule
{
    [Collection("Server")]
    public class ServerScheduleTests
    {
        private readonly ServerFixture server;
        private readonly IRemoteScheduleProviderFactory factory;

        public ServerScheduleTests(ServerFixture server)
        {
            this.server = server;
            factory = server.Get<IRemoteScheduleProviderFactory>();
        }

        private static DbScheduleAppointmentList List(params DbScheduleAppointment[] items)
        {
            DbScheduleAppointmentList list = new DbScheduleAppointmentList();
            foreach (DbScheduleAppointment item in items)
                list.Add(item);
            return list;
        }

        private static DbScheduleAppointment Programme(string title, DateTime start, DateTime end)
        {
            // Content "42" comes back as OriginalProgramID 42.
            return new DbScheduleAppointment { Subject = title, StartTime = start, EndTime = end, Content = "42", ExportWav = true, SampleRate = 48000, BitsPerSample = 24, Mp3Bitrate = 128 };
        }

        private long AdminID()
        {
            IUserManagementService users = server.Get<IUserManagementService>();
            // The admin is logged off again at once, so no test leaves it logged in.
            User admin = users.PerformLogin(User.AdminUserName, "admin").User;
            users.PerformLogoff(admin);
            return admin.UserID;
        }

        /// <summary>
        /// Runs at once the job the configuration scheduled under the name, every 24 hours from midnight.
        /// </summary>
        private static void RunJob(string name)
        {
            // The test reaches the server's jobs through the default scheduler, which must be the
            // one the server uses. ScheduleHour 24 makes the next fire midnight tonight.
            // TriggerJob passes the trigger's data map, so the job gets what a scheduled run
            // would.
            IScheduler scheduler = StdSchedulerFactory.GetDefaultScheduler().Result;
            ITrigger trigger = scheduler.GetTrigger(new TriggerKey(name)).Result;
            Assert.Equal(DateTime.Today.AddDays(1), trigger.GetNextFireTimeUtc().Value.LocalDateTime);
            scheduler.TriggerJob(trigger.JobKey, trigger.JobDataMap).Wait();
        }

        private static void Unschedule(string name, string settingsFile)
        {
            // Removes the trigger and deletes the named settings file under the base directory, so
            // the enabled configuration does not remain for later tests.
            StdSchedulerFactory.GetDefaultScheduler().Result.UnscheduleJob(new TriggerKey(name)).Wait();
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settingsFile));
        }

        private static void WaitFor(string file)
        {
            // TriggerJob returns without waiting for the job, so this polls up to 300 × 100 ms =
            // 30 s.
            for (int i = 0; i < 300 && !File.Exists(file); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(file), file);
        }

        [Fact]
        public void ProgrammesAreAddedChangedAndDeletedThroughSynchronizeAndListedByGetList()
        {
            IRemoteScheduleProvider schedule = factory.CreateInstace(server.RadioIDs[0]);
            Assert.Equal(server.RadioIDs[0], schedule.RadioID);
            DateTime day = new DateTime(2024, 3, 6);
            // The first list is added or changed and the second deleted. New IDs come back in the
            // first list's order.
            int[] ids = schedule.Synchronize(List(Programme("news", day.AddHours(8), day.AddHours(9)), Programme("music", day.AddHours(20), day.AddHours(21))), List());
            DbScheduleAppointment[] listed = schedule.GetList(day, day.AddDays(1)).Cast<DbScheduleAppointment>().ToArray();
            Assert.Equal(ids, listed.Select(a => a.UniqueID));
            Assert.Equal(new[] { "news", "music" }, listed.Select(a => a.Subject));
            Assert.Equal(day.AddHours(9), listed[0].EndTime);
            Assert.Equal(42L, listed[0].OriginalProgramID);
            Assert.False(listed[0].AutoExported || listed[0].Dirty);
            Assert.Empty(schedule.GetList(day.AddDays(1), day.AddDays(2)).Cast<DbScheduleAppointment>());

            listed[0].Subject = "morning news";
            listed[0].EndTime = day.AddHours(10);
            // One call changes the first programme and deletes the second. Only the changed
            // programme's ID is returned.
            Assert.Equal(new[] { ids[0] }, schedule.Synchronize(List(listed[0]), List(listed[1])));
            DbScheduleAppointment changed = schedule.GetList(day, day.AddDays(1)).Cast<DbScheduleAppointment>().Single();
            Assert.Equal("morning news", changed.Subject);
            Assert.Equal(day.AddHours(10), changed.EndTime);

            // a programme deleted meanwhile is not changed
            Assert.Equal(new[] { -1 }, schedule.Synchronize(List(listed[1]), List(changed)));
            Assert.Empty(schedule.GetList(day, day.AddDays(1)).Cast<DbScheduleAppointment>());
        }

        [Fact]
        public void SearchByTitleTimeWindowAndCompletenessReturnsProgrammesWithTheirSilences()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                recordings.Record(4, 2, 2);
                DateTime start = Recordings.Start;
                IRemoteScheduleProvider schedule = factory.CreateInstace(recordings.Radio.ID);
                // The first programme spans the gap, the second is fully recorded, and the third
                // has no recording at all.
                schedule.Synchronize(List(Programme("Morning news", start, start.AddSeconds(6)), Programme("Morning talk", start, start.AddSeconds(2)),
                    Programme("Evening news", start.AddHours(10), start.AddHours(10).AddSeconds(5))), List());

                // One day, 9–11 h and the title "NEWS" leave only the first programme. Its silence
                // is 2–4 s from its start.
                DbScheduleAppointment news = schedule.GetListAndProcessSilence(recordings.Radio.ID, start.Date, start.Date, TimeSpan.FromHours(9), TimeSpan.FromHours(11),
                    null, null, "NEWS", null).Cast<DbScheduleAppointment>().Single();
                Assert.Equal("Morning news", news.Subject);
                Assert.Equal(new[] { 2.0, 4.0 }, news.SilenceRanges.SelectMany(s => new[] { s.From.TotalSeconds, s.To.TotalSeconds }));

                // true keeps only programmes with no silence, false only those with some. The
                // range starts a day early.
                Func<bool?, string[]> search = complete => schedule.GetListAndProcessSilence(recordings.Radio.ID, start.Date.AddDays(-1), start.Date, null, null, null, null, null, complete)
                    .Cast<DbScheduleAppointment>().Select(a => a.Subject).OrderBy(s => s).ToArray();
                Assert.Equal(new[] { "Morning talk" }, search(true));
                Assert.Equal(new[] { "Evening news", "Morning news" }, search(false));
                // A time of 20 h in the fifth argument leaves only the evening programme.
                Assert.Equal(new[] { "Evening news" }, schedule.GetListAndProcessSilence(recordings.Radio.ID, start.Date, start.Date, null, null, TimeSpan.FromHours(20), null, null, null)
                    .Cast<DbScheduleAppointment>().Select(a => a.Subject));

                // Deletes the day's programmes so other searches do not see them.
                schedule.Synchronize(List(), schedule.GetList(start.Date, start.Date.AddDays(1)));
            }
        }

        [Fact]
        public void BackupConfiguredForARadioCopiesItsRecordedHourFoldersAndKeepsToItsQuota()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 1, 1);
                // 3600 s later lands in hour folder 11 under the same file name, so both hours get
                // backed up.
                recordings.Record(3600, 1, 2);
                string backup = recordings.Directory + "-backup";
                // Three older day folders: the run must remove only the oldest, leaving two next
                // to the new day.
                foreach (string day in new[] { "2024-03-01", "2024-03-02", "2024-03-03" })
                    Directory.CreateDirectory(Path.Combine(backup, day));
                IBackupService service = server.Get<IBackupService>();
                RecorderBackupConfig config = service.GetRadioSettings(AdminID()).Single(c => c.RadioID == recordings.Radio.ID);
                Assert.Equal("localhost", config.ComputerName);
                config.Enabled = true;
                // Hour 24 is the midnight RunJob checks for.
                config.ScheduleHour = 24;
                config.DailyQuota = 2;
                config.BackupFolder = backup;
                service.UpdateConfig(new[] { config });
                try
                {
                    RunJob("backup" + recordings.Radio.ID);
                    foreach (string hour in new[] { "10", "11" })
                    {
                        string copy = Path.Combine(backup, "2024-03-05", hour, "radio-00-00.wav");
                        WaitFor(copy);
                        Assert.Equal(File.ReadAllBytes(Path.Combine(recordings.Directory, "2024-03-05", hour, "radio-00-00.wav")), File.ReadAllBytes(copy));
                    }
                    Assert.Equal(new[] { "2024-03-02", "2024-03-03", "2024-03-05" }, Directory.GetDirectories(backup).Select(Path.GetFileName).OrderBy(d => d));
                    // The backup folder is now listed after the recording folder.
                    Assert.Equal(new[] { recordings.Directory, backup }, AudioLogger.Server.Recorder.GetRecorder(recordings.Radio, false).DestinationDirectoriesAndBackups.Select(d => d.Directory));
                }
                finally
                {
                    // Runs even when an assertion fails, so no job stays scheduled.
                    Unschedule("backup" + recordings.Radio.ID, "Backup.bin");
                    Directory.Delete(backup, true);
                }
            }
        }

        [Fact]
        public void BackupReplacesACopyWhoseLengthDiffers()
        {
            string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), backup = source + "-backup";
            string copy = Path.Combine(backup, "2024-03-05", "10", "radio-00-00.wav");
            Directory.CreateDirectory(Path.Combine(source, "2024-03-05", "10"));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.WriteAllBytes(Path.Combine(source, "2024-03-05", "10", "radio-00-00.wav"), new byte[] { 1, 2 });
            File.WriteAllBytes(copy, new byte[] { 1 });
            // Calls the private static method by name through reflection, so renaming it breaks
            // this test. The 1-byte copy differs in length from the 2-byte source and must be
            // replaced.
            typeof(BackupJob).GetMethod("CopyDayFolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { Path.Combine(source, "2024-03-05"), backup });
            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(copy));
            Directory.Delete(source, true);
            Directory.Delete(backup, true);
        }

        [Fact]
        public void AutoExportConfiguredForARadioWritesTheFinishedProgrammesWaveAndMp3AndMarksItExported()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 6, 1);
                DateTime start = Recordings.Start;
                IRemoteScheduleProvider schedule = factory.CreateInstace(recordings.Radio.ID);
                // The returned ID ends the exported file name.
                int id = schedule.Synchronize(List(Programme("show", start, start.AddSeconds(6))), List())[0];
                IAutoExportService service = server.Get<IAutoExportService>();
                RadioAutoExportConfig config = service.GetRadioSettings(AdminID()).Single(c => c.Radio.ID == recordings.Radio.ID);
                config.Enabled = true;
                config.ScheduleHour = 24;
                config.DestinationWAVFolder = recordings.Directory + "-wav";
                config.DestinationMP3Folder = recordings.Directory + "-mp3";
                service.UpdateConfig(new[] { config });
                // the server runs the script beside its assembly, which the test runner may have copied elsewhere
                string script = Path.Combine(Path.GetDirectoryName(typeof(AutoExport).Assembly.Location), "Wav2Mp3.sh");
                // Copied only when absent, so an existing script is never overwritten.
                if (!File.Exists(script))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Wav2Mp3.sh"), script);
                try
                {
                    RunJob(recordings.Radio.ID.ToString());
                    // The name is built from the title, the start and end times and the ID, under
                    // a year_month/day folder.
                    string name = "2024_03/05/show-240305_100000-100006-" + id;
                    // Waits for the MP3 only, then reads the wave at once.
                    WaitFor(Path.Combine(config.DestinationMP3Folder, name + ".mp3"));
                    byte[] wave = File.ReadAllBytes(Path.Combine(config.DestinationWAVFolder, name + ".wav"));
                    Assert.True(Recordings.Samples(6, 1).SequenceEqual(wave.Skip(44)));
                    using (NLayer.MpegFile mp3 = new NLayer.MpegFile(Path.Combine(config.DestinationMP3Folder, name + ".mp3")))
                        Assert.InRange(mp3.Duration.TotalSeconds, 5.9, 6.1);

                    DbScheduleAppointment exported = schedule.GetList(start.Date, start.Date.AddDays(1)).Cast<DbScheduleAppointment>().Single();
                    Assert.True(exported.AutoExported);
                    Assert.Equal(name, exported.RelativeAutoExportedFileName);
                    // Deletes the programme so later tests do not find it.
                    schedule.Synchronize(List(), List(exported));
                }
                finally
                {
                    Unschedule(recordings.Radio.ID.ToString(), "AutoExport.bin");
                    Directory.Delete(config.DestinationWAVFolder, true);
                    Directory.Delete(config.DestinationMP3Folder, true);
                }
            }
        }
    }
}
