/*
 * Holds per-recorder backup settings, schedules them, and frees space in backup folders. Settings
 * are binary-serialized in Backup.bin beside the executable. A file watcher and SaveConfig both
 * rebuild one repeating Quartz trigger per enabled recorder, named "backup" plus the radio ID so
 * it can't clash with export triggers named by the bare ID. Cleanup looks at the backup folders on
 * one computer, tries the folder furthest over its daily quota first, and deletes that folder's
 * oldest day directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AudioLogger.Common;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Triggers;

namespace AudioLogger.Server
{
    [Serializable]
    public class BackupConfig
    {
        private IList<RecorderBackupConfig> recorders = new List<RecorderBackupConfig>();

        public IList<RecorderBackupConfig> Recorders
        {
            get { return recorders; }
            set { recorders = value; }
        }
    }
    static class Backup
    {
        private static BinaryFormatter formatter = new BinaryFormatter();
        private static string backupSettingsFilePath;
        private static FileSystemWatcher watcher;
        /// <summary>
        /// Matches any path containing a separator followed by four, two and two digits joined by
        /// hyphens; the match isn't anchored at the end, so longer names that start that way match
        /// too.
        /// </summary>
        private static Regex dayDirectoryRegex = new Regex(@".*?[\\/]\d{4}-\d{2}-\d{2}", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static ISchedulerFactory schedFact = new Quartz.Impl.StdSchedulerFactory();
        private static IScheduler sched;

        public static void Initialize()
        {
            backupSettingsFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup.bin");
            watcher = new FileSystemWatcher(AppDomain.CurrentDomain.BaseDirectory, "Backup.bin");
            watcher.IncludeSubdirectories = false;
            watcher.EnableRaisingEvents = true;
            watcher.Changed += new FileSystemEventHandler(watcher_Changed);
            watcher.Created += new FileSystemEventHandler(watcher_Changed);
            if(File.Exists(backupSettingsFilePath))
                ConfigTriggers();
        }

        /// <summary>
        /// Empty config when the file is missing, null after logging when it can't be opened or
        /// deserialized.
        /// </summary>
        public static BackupConfig LoadConfig()
        {
            if (!File.Exists(backupSettingsFilePath))
                return new BackupConfig();
            try
            {
                using (FileStream stream = File.OpenRead(backupSettingsFilePath))
                {
                    return (BackupConfig)formatter.Deserialize(stream);
                }
            }
            catch
            {
                Program.Log("Unable to load backup config file.", ConsoleColor.Red);
                return null;
            }
        }

        public static void SaveConfig(BackupConfig config)
        {
            // Watcher is off while writing and rescheduling, so the server's own save isn't
            // handled again through watcher_Changed.
            watcher.EnableRaisingEvents = false;
            using (FileStream stream = File.Create(backupSettingsFilePath))
            {
                formatter.Serialize(stream, config);
            }
            ConfigTriggers();
            watcher.EnableRaisingEvents = true;
        }
        
        private static void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            ConfigTriggers();
        }


        private static void ConfigTriggers()
        {
            BackupConfig backupConfig = LoadConfig();
            if (backupConfig == null)
                return;
            sched = schedFact.GetScheduler().Result;
            foreach (RecorderBackupConfig config in backupConfig.Recorders)
            {
                if (!config.Enabled)
                {
                    sched.UnscheduleJob(new TriggerKey("backup" + config.RadioID)).Wait();
                    continue;
                }
                SimpleTriggerImpl trigger = new SimpleTriggerImpl { RepeatCount = SimpleTriggerImpl.RepeatIndefinitely, RepeatInterval = TimeSpan.FromHours(config.ScheduleHour) };
                trigger.Name = "backup" +  config.RadioID;
                trigger.JobDataMap["backupconfig"] = config;
                // Removing the old trigger first lets the same names be scheduled again on each
                // rebuild.
                sched.UnscheduleJob(new TriggerKey("backup" + config.RadioID)).Wait();
                // First fire at local midnight today plus ScheduleHour hours, then every
                // ScheduleHour hours.
                trigger.StartTimeUtc = DateTime.Today.AddHours(config.ScheduleHour).ToUniversalTime();
                JobDetailImpl job = new JobDetailImpl("backup" + config.RadioID, null, typeof(BackupJob));
                sched.ScheduleJob(job, trigger).Wait();
            }
            sched.Start().Wait();
        }

        /// <summary>
        /// Matches the computer name case-insensitively and orders folders by GetDistanceToQuota
        /// ascending, so the folder most over quota is tried first. Returns true after the first
        /// successful deletion and false when no folder had a deletable day directory.
        /// </summary>
        public static bool PerformCleanupForComputer(string computerName)
        {
            
            var computerDirectories = from c in LoadConfig().Recorders
                                      where string.Compare(c.BackupFolderDirectoryPath.GetComputerName() , computerName, true) == 0
                                      orderby GetDistanceToQuota(c)
                                      select c.BackupFolderDirectoryPath;

            var success = false;
            foreach(var backupFolder in computerDirectories)
            {

                // Min compares full paths as strings, so among date-named siblings the earliest
                // date wins; it is null when no subdirectory matches.
                var oldestDay = (from f in Directory.GetDirectories(backupFolder.Directory).Select(f => new { f, mtch = dayDirectoryRegex.Match(f) })
                    where  ( f.mtch.Success )
                       select f.f
                       ).Min();
                if(oldestDay == null)
                    continue;
                        
                try
                {
                    // Deletes the whole day directory recursively; on failure the next folder is
                    // tried.
                    Directory.Delete(oldestDay, true);
                    success = true;
                    break;
                }
                catch { }
            }
            return success;
        }

        /// <summary>
        /// Quota minus the number of day directories: a quota of 30 with 32 day directories gives
        /// -2. No quota gives int.MaxValue, which sorts those folders last.
        /// </summary>
        public static int GetDistanceToQuota(RecorderBackupConfig c)
        {
            if(c.DailyQuota == null)
                return int.MaxValue;

            var dirs = from f in Directory.GetDirectories(c.BackupFolderDirectoryPath.Directory).Select(f => new { f, mtch = dayDirectoryRegex.Match(f) })
                       where (f.mtch.Success)
                       select f.f;
            return c.DailyQuota.Value - dirs.Count();
        }
    }

}
