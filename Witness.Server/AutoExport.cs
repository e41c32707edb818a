/*
 * Loads a binary-serialized auto-export configuration from AutoExport.bin beside the executable
 * and turns each enabled radio entry into a Quartz job and trigger named by the radio ID.
 * Initialize must run first, because it sets the file path and creates the watcher that the other
 * methods use. After that, any edit to the file rebuilds the schedule, while SaveConfig pauses the
 * watcher, writes the file and rebuilds the schedule itself. ForcePerformAutoExport skips the
 * scheduler and queues one radio's export at once.
 */
using System;
using Quartz;
using Quartz.Impl;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Witness.Server
{
    public static class AutoExport
    {
        private static BinaryFormatter formatter = new BinaryFormatter();
        private static string settingFilePath;
        private static FileSystemWatcher watcher;
        private static ISchedulerFactory schedFact = new StdSchedulerFactory();
        private static IScheduler sched;
        public static void Initialize()
        {
            settingFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoExport.bin");

            // Watches only this one file in the base directory; both Changed and Created events
            // rerun ConfigTriggers.
            watcher = new FileSystemWatcher(AppDomain.CurrentDomain.BaseDirectory, "AutoExport.bin");
            watcher.IncludeSubdirectories = false;
            watcher.EnableRaisingEvents = true;
            watcher.Changed += new FileSystemEventHandler(watcher_Changed);
            watcher.Created += new FileSystemEventHandler(watcher_Changed);

            // With no file yet, nothing is scheduled until a save or a created file triggers
            // ConfigTriggers.
            if (File.Exists(settingFilePath))
            {
                ConfigTriggers();
            }
        }

        public static AutoExportConfig LoadConfig()
        {
            if (! File.Exists(settingFilePath))
            {
                // A missing file yields a default config, while an unreadable one yields null,
                // which callers treat as nothing to do.
                return new AutoExportConfig();
            }
            try
            {
                using (FileStream fs = File.OpenRead(settingFilePath))
                {
                    return (AutoExportConfig)formatter.Deserialize(fs);
                }
            }
            catch
            {
                Program.Log("Unable to load AutoExport config file.", ConsoleColor.Red);
                return null;
            }
        }

        public static void SaveConfig(AutoExportConfig config)
        {
            // Pausing events stops the write below from raising Changed and rebuilding the
            // triggers a second time.
            watcher.EnableRaisingEvents = false;
            
            using (FileStream fs = File.Create(settingFilePath))
            {
                formatter.Serialize(fs, config);
            }

            ConfigTriggers();

            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Returns false when the config cannot be read, the radio is absent, or it has no MP3
        /// destination directory; the radio's Enabled flag is not checked here.
        /// </summary>
        public static bool ForcePerformAutoExport(int radioID)
        {
            var config = LoadConfig();
            if (config == null)
            {
                return false;
            }
            if (!config.Radios.ContainsKey(radioID))
            {
                return false;
            }
            var radioConfig = config.Radios[radioID];
            if (radioConfig.DestinationMP3DirectoryPath == null || String.IsNullOrEmpty(radioConfig.DestinationMP3DirectoryPath.Directory))
            {
                return false;
            }

            ExportJob.QueueExportOperation(radioConfig);
            return true;
        }

        private static void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            ConfigTriggers();
        }

        private static void ConfigTriggers()
        {
            AutoExportConfig config = LoadConfig();
            if (config == null)
            {
                return;
            }

            sched = schedFact.GetScheduler();

            foreach (var radioConfig in config.Radios.Values)
            {
                // Disabled radios are unscheduled and skipped, so a job scheduled earlier
                // for one does not stay active.
                if (! radioConfig.Enabled)
                {
                    sched.UnscheduleJob(radioConfig.RadioID.ToString(), null);
                    continue;
                }
                // ScheduleHour serves as both the repeat interval in hours and the start hour:
                // with 6, the first firing is today at 06:00 local time and then every 6 hours.
                Trigger trigger = TriggerUtils.MakeHourlyTrigger(radioConfig.ScheduleHour);
                trigger.Name = radioConfig.RadioID.ToString();
                // The export job reads its radio settings from this entry.
                trigger.JobDataMap["config"] = radioConfig;
                // Removes any trigger left from an earlier run under the same name before the new
                // one is added.
                sched.UnscheduleJob(radioConfig.RadioID.ToString(), null);
                trigger.StartTimeUtc = DateTime.Today.AddHours(radioConfig.ScheduleHour).ToUniversalTime();
                JobDetail job = new JobDetail(radioConfig.RadioID.ToString(), null, typeof(ExportJob));
                sched.ScheduleJob(job, trigger);
            }

            sched.Start();
        }
    }
}
