using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using AudioLogger.Common;
using Quartz;
using Galrovel.Common;
using System.IO;
using System.Linq;


namespace AudioLogger.Server
{
    public class BackupJob : IJob
    {
        private static WorkItemProcessor<RecorderBackupConfig> workItemProcessor;
        
        // '2009-01-02'
        private static Regex dayDirectoryRegex = new Regex(@".*?[\\/]\d{4}-\d{2}-\d{2}",
                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        
        // this is the buffer used in stream copy, to speed up the copy operation
        private static byte[] buffer;
        
        static BackupJob()
        {
            workItemProcessor = new WorkItemProcessor<RecorderBackupConfig>("Copier", PerformCopy);
            workItemProcessor.WorkItemProcessError += new EventHandler<WorkItemProcessErrorEventArgs<RecorderBackupConfig>>
                                                        (workItemProcessor_WorkItemProcessError);
        }

        private static void workItemProcessor_WorkItemProcessError(object sender, WorkItemProcessErrorEventArgs<RecorderBackupConfig> e)
        {
            Program.Log(string.Format("Backup operation encountered error. RadioID:{0} Computer:{1}\r\n{2}", e.WorkItem.RadioID, e.WorkItem.ComputerName, e.Exception), ConsoleColor.Red);
        }

        #region IJob Members

        /// <summary>
        /// Periodically, as configured by crontab, enqueues a backup item for the worker to get working on it. 
        /// </summary>
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            // get the backup config objects, and enqueue them
            workItemProcessor.QueueWorkItem((RecorderBackupConfig)context.MergedJobDataMap["backupconfig"]);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Initiates the copy operation.
        /// </summary>
        /// <param name="backupConfig">Backup configuration of the recorder.</param>
        public static void PerformCopy(RecorderBackupConfig backupConfig)
        {
            Program.Log(string.Format("Starting backup operation for RadioID:{0} on Computer:{1}.", backupConfig.RadioID, backupConfig.ComputerName), ConsoleColor.Gray);

            Radio radio = new RadiosService().GetAllRadios().FirstOrDefault(r => r.ID == backupConfig.RadioID);

            if (radio == null)
            {
                // nullify backup for recorder without radio
                Program.Log(string.Format("Backup could not be accomplished for Radio:{0}, No such radio found in database.", backupConfig.RadioID), ConsoleColor.DarkYellow);
                return;
            }

            DirectoryPath sourceDirectoryPath = 
                Recorder.GetRecorder(radio, false).DestinationDirectoriesAndBackups.
                    Where(p => p.GetComputerName() == backupConfig.ComputerName)
                    .FirstOrDefault();

            // connect to drives on share
            DirectoryPath.EnsureConnectionToDirectoriesOnShare(sourceDirectoryPath, backupConfig.BackupFolderDirectoryPath);
            
            SharedPathInfo info = SharedPathInfo.GetInfo(backupConfig.BackupFolder);
            // couldn't retrieve information
            if (info == null)
            {
                Program.Log(string.Format("Warning. Backup terminated for the radio. Could not get free space information during backup operation " + 
                    "for RadioID:{0} on Computer:{1}.", backupConfig.RadioID, backupConfig.ComputerName), ConsoleColor.Red);
                return;
            }
                
            // cleanup
            CheckQuota(backupConfig);

            while ((ulong)(Properties.Settings.Default.BackupMinimumSpaceMB * 1024L * 1024L) >= (info = SharedPathInfo.GetInfo(backupConfig.BackupFolder)).FreeBytesAvailable)
                if (!Backup.PerformCleanupForComputer(backupConfig.BackupFolderDirectoryPath.GetComputerName()))
                {
                    Program.Log(string.Format("Warning.Minimum {2}MB disk space not satisfied. RadioID:{0} on Computer:{1}.",
                        backupConfig.RadioID, backupConfig.ComputerName, Properties.Settings.Default.BackupMinimumSpaceMB), ConsoleColor.Red);
                    return;
                }

            // directory scan
            if (sourceDirectoryPath != null && Directory.Exists(sourceDirectoryPath.Directory))
            {
                // collect a list of day folders
                // also determine what is the reference
                string[] sourceDayFolders = Directory.GetDirectories(sourceDirectoryPath.Directory).
                            Where(i => dayDirectoryRegex.IsMatch(i)).OrderBy(i => i).ToArray();

                // only if exists
                if (sourceDayFolders.Length > 0)
                {
                    // get latest day folder
                    string latestBackedUpDay = Directory.GetDirectories(backupConfig.BackupFolderDirectoryPath.Directory).
                                            Where(j => dayDirectoryRegex.IsMatch(j)).Max();

                    // if the backup position is available in the folders
                    if (latestBackedUpDay != null)
                    {
                        string backupPositionDay = Path.Combine(sourceDirectoryPath.Directory, Path.GetFileName(latestBackedUpDay));
                        // this accomplishes data continuity
                        if (Directory.Exists(backupPositionDay))
                            CopyDayFolder(backupPositionDay, backupConfig.BackupFolder);
                    }
                                                        
                    // I know this looks a little slow, but it's limited to number of days in copy folders
                    foreach (string dayFolder in sourceDayFolders)
                        // if folder does not exist
                        if (!Directory.Exists(Path.Combine(backupConfig.BackupFolder, Path.GetFileName(dayFolder))))
                            CopyDayFolder(dayFolder, backupConfig.BackupFolder);
                        
                }                
            }

            Program.Log(string.Format("Recorder backup operation gracefully finished. RadioID:{0} Computer:{1}",
                                        backupConfig.RadioID, backupConfig.ComputerName), ConsoleColor.Gray);
        }

        private static void CheckQuota(RecorderBackupConfig backupConfig)
        {
            int distanceToQuota = Backup.GetDistanceToQuota(backupConfig);
            // over quota
            if (distanceToQuota < 0)
            {
                // delete the oldest day folders
                var dayFolders = Directory.GetDirectories(backupConfig.BackupFolderDirectoryPath.Directory).
                    Where(f => dayDirectoryRegex.IsMatch(f)).OrderBy(f => f).Take(-distanceToQuota);

                foreach (var dayFolder in dayFolders)
                {
                    try { Directory.Delete(dayFolder, true); }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Copies day folders (folder), source & destination are normal storage folders, 
        /// The Method will use wa_ as a temporary file extension
        /// </summary>
        /// <param name="sourceDayFolder"></param>
        /// <param name="targetDayParentFolder"></param>
        private static void CopyDayFolder(string sourceDayFolder, string targetDayParentFolder)
        {
            string dayFolderBaseName = Path.GetFileName(sourceDayFolder);
            DateTime dayFolderDate;
            try
            {
                if (dayFolderBaseName.StartsWith("2"))
                    dayFolderDate = DateTime.ParseExact(dayFolderBaseName, "yyyy-MM-dd", 
                        CultureInfo.GetCultureInfo("en-US"));
                else
                    dayFolderDate = DateTime.ParseExact(dayFolderBaseName, "yyyy-MM-dd", 
                        new PersianCulture("fa-IR", true));
            }
            catch 
            {
                // day folder name could not be converted to date
                return;
            }

            // if source is our day
            bool isToday = dayFolderDate == DateTime.Now.Date;

            string targetDayFolder = Path.Combine(targetDayParentFolder, dayFolderBaseName);
            if (!Directory.Exists(targetDayFolder))
                Directory.CreateDirectory(targetDayFolder);

            int dayFolderHour;
            string targetHourFolder, tempPath, finalPath;
            Stream inputStream, outputStream;

            foreach (string sourceHourFolder in Directory.GetDirectories(sourceDayFolder))
            {
                // if fails, it's a hour-less folder, which cannot be copied
                if (!int.TryParse(Path.GetFileName(sourceHourFolder), out dayFolderHour))
                    continue;

                // this is to prevent current hour folder from being copied
                if (isToday)
                    if ((DateTime.Now.Hour - dayFolderHour) <= Properties.Settings.Default.BackupHourKeepDistance)
                        return;

                targetHourFolder = Path.Combine(targetDayFolder, Path.GetFileName(sourceHourFolder));
                if (!Directory.Exists(targetHourFolder))
                    Directory.CreateDirectory(targetHourFolder);

                // at this point we've got a total list of the folders
                foreach (string recordedFile in Directory.GetFiles(sourceHourFolder, "*.wav"))
                {
                    // files
                    tempPath = Path.Combine(targetHourFolder, Path.GetFileNameWithoutExtension(recordedFile) + ".wa_");
                    finalPath = tempPath.Replace(".wa_", ".wav");

                    // if destination already exist
                    if (System.IO.File.Exists(finalPath) && new System.IO.FileInfo(finalPath).Length == new System.IO.FileInfo(recordedFile).Length)
                        //move on to next file without copying
                        continue;

                    // perform copy, save as wa_
                    try
                    {
                        using (inputStream = System.IO.File.OpenRead(recordedFile))
                        {
                            using (outputStream = System.IO.File.Create(tempPath))
                            {
                                CopyStream(inputStream, outputStream);
                            }
                        }
                        // rename wa_ to wav for backup consistency (no failures)
                        System.IO.File.Delete(finalPath);
                        System.IO.File.Move(tempPath, finalPath);

                    }
                    catch 
                    {
                        // delete partial file
                        System.IO.File.Delete(tempPath);
                    }
                }

            }

        }

        private static void CopyStream(Stream source, Stream dest)
        {
            if (BackupJob.buffer == null)
                BackupJob.buffer = new byte[2 * 1024 * 1024];    // 2MB

            int len;
            while ((len = source.Read(buffer, 0, buffer.Length)) != 0)
                dest.Write(buffer, 0, len);
        }

    }
}
