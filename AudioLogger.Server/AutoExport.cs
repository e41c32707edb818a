/*
 * Schedules and runs automatic per-radio exports of recorded programs. AutoExport keeps the
 * settings binary-serialized in AutoExport.bin beside the executable. On every save or outside
 * change to that file, it rebuilds one repeating Quartz trigger per enabled radio. Each firing,
 * and each forced export, hands that radio's settings to ExportJob's work queue. There
 * PerformAutoExport rebuilds each finished program from the recorder timeline, writes it under a
 * temporary extension, renames it and records the export in the database, then queues MP3 copies
 * for native WAV radios on a second queue that runs an external script. Initialize must run first,
 * since it sets the file path and the watcher that SaveConfig uses.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using AudioLogger.Common;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Triggers;

namespace AudioLogger.Server
{
    public static class AutoExport
    {
        /// <summary>
        /// Full path of AutoExport.bin in the application base directory, set by Initialize; before
        /// that File.Exists sees no file and LoadConfig returns an empty config.
        /// </summary>
        private static string settingFilePath;
        private static BinaryFormatter formatter = new BinaryFormatter();
        /// <summary>
        /// Watches only AutoExport.bin in the base directory, not subfolders.
        /// </summary>
        private static FileSystemWatcher watcher;

        private static ISchedulerFactory schedFact = new Quartz.Impl.StdSchedulerFactory();
        /// <summary>
        /// Taken from the factory on each ConfigTriggers call and started there; each radio's
        /// trigger and job are named by the radio ID string.
        /// </summary>
        private static IScheduler sched;

        /// <summary>
        /// Sets the settings path and the watcher and, when a settings file already exists,
        /// schedules the triggers at startup.
        /// </summary>
        public static void Initialize()
        {
            settingFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoExport.bin");
            watcher = new FileSystemWatcher(AppDomain.CurrentDomain.BaseDirectory, "AutoExport.bin");
            watcher.IncludeSubdirectories = false;
            watcher.EnableRaisingEvents = true;
            // Changed and Created both rebuild the triggers, so editing or recreating the file
            // outside the server reschedules exports.
            watcher.Changed += new FileSystemEventHandler(watcher_Changed);
            watcher.Created += new FileSystemEventHandler(watcher_Changed);
            if (File.Exists(settingFilePath))
                ConfigTriggers();
        }

        /// <summary>
        /// Returns an empty config when the file is absent, and null (after logging) when it can't
        /// be opened or deserialized, so callers must tell "nothing configured" from "unreadable".
        /// </summary>
        public static AutoExportConfig LoadConfig()
        {
            if (!File.Exists(settingFilePath))
                return new AutoExportConfig();
            try
            {
                using (FileStream stream = File.OpenRead(settingFilePath))
                {
                    return (AutoExportConfig)formatter.Deserialize(stream);
                }
            }
            catch
            {
                Program.Log("Unable to load AutoExport config file.", ConsoleColor.Red);
                return null;
            }
        }

        /// <summary>
        /// Watcher events are off while the file is overwritten and the triggers are rebuilt
        /// directly, so the server's own write isn't handled a second time through watcher_Changed.
        /// </summary>
        public static void SaveConfig(AutoExportConfig config)
        {
            watcher.EnableRaisingEvents = false;
            using (FileStream stream = File.Create(settingFilePath))
            {
                formatter.Serialize(stream, config);
            }
            ConfigTriggers();
            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Queues an immediate export without checking the radio's Enabled flag. Returns false when
        /// the config can't be read, the radio has no entry or no WAV destination directory is set.
        /// Returns true once the work is queued, not when it finishes.
        /// </summary>
        public static bool ForcePerformAutoExport(int radioID)
        {
            AutoExportConfig config = LoadConfig();
            if (config == null || !config.Radios.ContainsKey(radioID))
                return false;
            RadioAutoExportConfig radioConfig = config.Radios[radioID];
            if (radioConfig.DestinationWAVDirectoryPath == null || String.IsNullOrEmpty(radioConfig.DestinationWAVDirectoryPath.Directory))
                return false;

            ExportJob.QueueExportOperation(radioConfig);
            return true;
        }

        private static void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            ConfigTriggers();
        }

        /// <summary>
        /// Reloads the file and, for every radio entry, removes its trigger and, if enabled,
        /// schedules a fresh one; an unreadable file returns early and leaves existing schedules as
        /// they are.
        /// </summary>
        private static void ConfigTriggers()
        {
            AutoExportConfig autoExportConfig = LoadConfig();
            if (autoExportConfig == null)
                return;
            sched = schedFact.GetScheduler().Result;
            foreach (RadioAutoExportConfig config in autoExportConfig.Radios.Values)
            {
                if (!config.Enabled)
                {
                    // Disabled radios only lose their trigger; nothing new is scheduled for them.
                    sched.UnscheduleJob(new TriggerKey(config.Radio.ID.ToString())).Wait();
                    continue;
                }
                SimpleTriggerImpl trigger = new SimpleTriggerImpl { RepeatCount = SimpleTriggerImpl.RepeatIndefinitely, RepeatInterval = TimeSpan.FromHours(config.ScheduleHour) };
                trigger.Name = config.Radio.ID.ToString();
                // The radio's settings travel with the trigger and are read back in
                // ExportJob.Execute, so each run uses the settings captured at this rebuild.
                trigger.JobDataMap["config"] = config;
                // Removing the old trigger first lets the same trigger and job names be registered
                // again; in Quartz, unscheduling the only trigger of a non-durable job also
                // deletes that job.
                sched.UnscheduleJob(new TriggerKey(config.Radio.ID.ToString())).Wait();
                // First fire is local midnight today plus ScheduleHour hours, converted to UTC,
                // and the interval above is the same number of hours: ScheduleHour 6 fires at
                // 06:00, 12:00, 18:00 and 00:00.
                trigger.StartTimeUtc = DateTime.Today.AddHours(config.ScheduleHour).ToUniversalTime();
                JobDetailImpl job = new JobDetailImpl(config.Radio.ID.ToString(), null, typeof(ExportJob));
                sched.ScheduleJob(job, trigger).Wait();
            }
            sched.Start().Wait();
        }
    }

    /// <summary>
    /// Quartz job type that also owns two static work queues: one runs PerformAutoExport per radio
    /// config, the other PerformMp3Conversion per exported WAV file.
    /// </summary>
    internal class ExportJob : IJob
    {
        private static Galrovel.Common.WorkItemProcessor<RadioAutoExportConfig> workItemProcessor;
        private static Galrovel.Common.WorkItemProcessor<Mp3WorkItem> mp3Processor;
        /// <summary>
        /// Full path of the exported WAV to read and full path of the MP3 to produce.
        /// </summary>
        private struct Mp3WorkItem
        {
            public string Source;
            public string Destination;
        };

        /// <summary>
        /// Creates both processors and hooks their error events, which log the failing item and its
        /// exception in red.
        /// </summary>
        static ExportJob()
        {
            workItemProcessor = new Galrovel.Common.WorkItemProcessor<RadioAutoExportConfig>("Copier", PerformAutoExport);
            mp3Processor = new Galrovel.Common.WorkItemProcessor<Mp3WorkItem>("Mp3Convert", PerformMp3Conversion);
            mp3Processor.WorkItemProcessError += mp3Processor_WorkItemProcessError;
            workItemProcessor.WorkItemProcessError += new EventHandler<Galrovel.Common.WorkItemProcessErrorEventArgs<RadioAutoExportConfig>>(workItemProcessor_WorkItemProcessError);
        }

        private static void mp3Processor_WorkItemProcessError(object sender, Galrovel.Common.WorkItemProcessErrorEventArgs<Mp3WorkItem> e)
        {
            Program.Log(String.Format("MP3 Creation operation encountered error during Auto Export.Source:{0} Destination:{1}\r\n{2}", e.WorkItem.Source, e.WorkItem.Destination, e.Exception), ConsoleColor.Red);
        }

        private static void workItemProcessor_WorkItemProcessError(object sender, Galrovel.Common.WorkItemProcessErrorEventArgs<RadioAutoExportConfig> e)
        {
            Program.Log(String.Format("Auto export operation encountered error. RadioID:{0}\r\n{1}", e.WorkItem.Radio.ID, e.Exception), ConsoleColor.Red);
        }

        /// <summary>
        /// Only queues the work and returns a completed task, so the Quartz job ends at once while
        /// the export runs in the processor.
        /// </summary>
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            RadioAutoExportConfig config = (RadioAutoExportConfig)context.MergedJobDataMap["config"];
            QueueExportOperation(config);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Shared entry point for scheduled runs through Execute and forced runs through
        /// AutoExport.ForcePerformAutoExport.
        /// </summary>
        public static void QueueExportOperation(RadioAutoExportConfig config)
        {
            workItemProcessor.QueueWorkItem(config);
        }

        /// <summary>
        /// Exports every finished, not yet exported program of one radio. It checks the destination
        /// folders, loads candidate items from the database, rebuilds each item's audio into a
        /// file, registers the export and, for native WAV radios, queues an MP3 copy. Exported and
        /// skipped counts feed the closing log line.
        /// </summary>
        private static void PerformAutoExport(RadioAutoExportConfig autoExpConfig)
        {
            Program.Log(String.Format("Starting Auto export operation for RadioID:{0}.", autoExpConfig.Radio.ID), ConsoleColor.DarkYellow);

            // The radio is re-read from the database by ID, so record format, stereo and MP3
            // settings come from the current radio rather than the stored copy.
            var radio = new RadiosService().GetAllRadios().FirstOrDefault(r => r.ID == autoExpConfig.Radio.ID);
            if (radio == null)
            {
                Program.Log(String.Format("Auto export could not be accomplished for Radio:{0}, No such radio found in database.", autoExpConfig.Radio.ID), ConsoleColor.DarkYellow);
                return;
            }

            bool createMP3Files = false;

            // The WAV folder is created only for native WAV radios; failing to create it ends this
            // run before any item is touched.
            if (!DirectoryPath.DirectoryExists(autoExpConfig.DestinationWAVDirectoryPath) && radio.RecordFormat == RecordFormat.NativeWav)
            {
                try
                {
                    Directory.CreateDirectory(autoExpConfig.DestinationWAVFolder);
                }
                catch
                {
                    Program.Log(String.Format("Auto export failed for Radio:{0}, Could not create or access destination:{1}", autoExpConfig.Radio.ID, autoExpConfig.DestinationWAVFolder), ConsoleColor.DarkYellow);
                    return;
                }
            }
            if (!String.IsNullOrEmpty(autoExpConfig.DestinationMP3Folder))
            {
                try
                {
                    if (!DirectoryPath.DirectoryExists(autoExpConfig.DestinationMP3DirectoryPath))
                        Directory.CreateDirectory(autoExpConfig.DestinationMP3Folder);
                    // createMP3Files is set only when the MP3 folder exists or was just created
                    // and the radio records native WAV.
                    createMP3Files = radio.RecordFormat == RecordFormat.NativeWav;
                }
                catch
                {
                    // When the MP3 folder can't be created, MP3 radios stop the run, while WAV
                    // radios go on with a warning and make no MP3 copies.
                    if (radio.RecordFormat == RecordFormat.Mp3)
                    {
                        Program.Log(String.Format("Auto export failed for Radio:{0}, Could not create or access destination:{1}", autoExpConfig.Radio.ID, autoExpConfig.DestinationMP3Folder), ConsoleColor.DarkYellow);
                        return;
                    }
                    Program.Log(String.Format("Auto export Warning for Radio:{0}, Could not create or access MP3 folder:{1}", autoExpConfig.Radio.ID, autoExpConfig.DestinationMP3Folder), ConsoleColor.DarkYellow);
                }
            }

            var adapter = new AudioLoggerDataSetTableAdapters.WitnessSchedulesTableAdapter();
            DirectoryPath.EnsureConnectionToDirectoriesOnShare(autoExpConfig.DestinationMP3DirectoryPath, autoExpConfig.DestinationWAVDirectoryPath);
            adapter.Connection.ConnectionString = Program.ConnectionString;
            var items = adapter.GetItemsForAutoExport(autoExpConfig.Radio.ID);
            var recorder = Recorder.GetRecorder(radio, false);
            Stream fileStream = null;
            Stream rawSource = null;
            int exported = 0;
            int skipped = 0;
            foreach (var item in items)
            {
                // Skips items already exported, still running (end time after now) or marked for
                // neither MP3 nor WAV export, with null flags counting as false; these aren't
                // added to the skipped count.
                if (item.AutoExported || DateTime.Now < item.EndDate || ((item.IsExportMP3Null() || !item.ExportMP3) && (item.IsExportWavNull() || !item.ExportWav)))
                    continue;
                // A stored export path means the item is being exported again, so the earlier .wav
                // and .mp3 at that relative path are deleted first; delete failures are ignored
                // and export goes on.
                if (!item.IsLastAutoExportPathNull())
                {
                    var path = Path.Combine(autoExpConfig.DestinationWAVFolder, item.LastAutoExportPath) + ".wav";
                    try
                    {
                        if (File.Exists(path))
                            File.Delete(path);
                    }
                    catch { }
                    try
                    {
                        path = Path.Combine(autoExpConfig.DestinationMP3Folder, item.LastAutoExportPath) + ".mp3";
                        if (File.Exists(path))
                            File.Delete(path);
                    }
                    catch { }
                }
                try
                {
                    Rebuild.Timeline timeline;
                    string tmpExt = String.Empty;
                    string dest = null;
                    try
                    {
                        // Caps the export at four hours: a program from 20:00 to 02:00 is exported
                        // only up to 00:00.
                        DateTime exportEnd = (new[] { item.EndDate, item.StartDate.AddHours(4) }).Min();
                        var rebuildStrategy = Rebuild.Helpers.GetRebuildStrategy(radio, item.StartDate, exportEnd);
                        timeline = Rebuild.TimelineCache.GetTimeLine(recorder, item.StartDate, exportEnd, rebuildStrategy);
                        // Relative path without extension, formatted in the timeline's dominant
                        // culture: ID 17 titled News from 20:00 to 21:00 gives
                        // <yyyy_MM>/<dd>/News-<yyMMdd>_200000-210000-17.
                        string fileName = String.Format(timeline.DominantCulture, @"{2:yyyy_MM}/{2:dd}/{1}-{2:yyMMdd_HHmmss}-{3:HHmmss}-{0}", item.ID, item.Title, item.StartDate, item.EndDate);
                        dest = Path.Combine(autoExpConfig.DestinationWAVFolder, fileName);
                        var silenceRanges = timeline.GetSilenceRanges();
                        // && binds before ||: skip when the timeline has exactly one section and
                        // one silence range, or when silence export is off and any silence range
                        // exists; the item is passed to RegisterAutoExport with a null path and
                        // counted as skipped.
                        if (timeline.Sections.Length == 1 && silenceRanges.Length == 1 || !autoExpConfig.ExportSilenceRanges && silenceRanges.Length > 0)
                        {
                            Program.Log(String.Format("Auto export message for Radio:{0}, An item was skipped due to insufficient recorded data for program::{1}({2})", autoExpConfig.Radio.ID, item.Title, item.ID), ConsoleColor.DarkYellow);
                            adapter.RegisterAutoExport(null, item.ID);
                            skipped++;
                            continue;
                        }

                        // Creates the year_month and day subfolders of the destination.
                        Directory.CreateDirectory(Path.GetDirectoryName(dest));
                        // Temporary extension is the first two characters of the final one plus an
                        // underscore, e.g. wav becomes .wa_. The data is written under that name
                        // and renamed only after the copy completes, so a file with the final
                        // extension appears only once fully written.
                        tmpExt = "." + rebuildStrategy.FileExtension.Substring(0, 2) + "_";
                        using (fileStream = File.Create(dest + tmpExt))
                        {
                            if (radio.RecordFormat == RecordFormat.NativeWav)
                            {
                                // BitsPerSample / 8 gives bytes per sample, e.g. 16 bits gives 2.
                                rawSource = new WitnessWaveStream(timeline, item.BitsPerSample / 8, radio.Stereo);
                                // Items not at 48000 Hz are wrapped in a resampling stream built
                                // from a 48000 Hz format and one at the item's rate, both with the
                                // radio's channel count and the item's bit depth.
                                if (item.SampleRate != 48000)
                                {
                                    short chans = (short)(radio.Stereo ? 2 : 1);
                                    rawSource = new DaldaRa.ResampledSampleStreamWrapper(new DaldaRa.WaveFormat(chans, (short)item.BitsPerSample, 48000), new DaldaRa.WaveFormat(chans, (short)item.BitsPerSample, item.SampleRate), rawSource);
                                }
                            }
                            else
                            {
                                rawSource = new Rebuild.TimeLineStream(timeline.Sections, new Rebuild.Mp3SilenceStream(radio.Mp3Settings, radio.Stereo));
                            }
                            CopyStream(rawSource, fileStream);
                        }
                        File.Move(dest + tmpExt, dest + "." + rebuildStrategy.FileExtension);

                        exported++;
                        string pass;
                        string user = autoExpConfig.DestinationWAVDirectoryPath.UserName;
                        if (String.IsNullOrEmpty(user))
                        {
                            user = null;
                            pass = null;
                        }
                        else
                            pass = EncPass(autoExpConfig.DestinationWAVDirectoryPath.Password);
                        // Stores the relative path without extension; a later re-export appends
                        // .wav and .mp3 to it when deleting the old files.
                        adapter.RegisterAutoExport(fileName, item.ID);
                        if (createMP3Files && Directory.Exists(autoExpConfig.DestinationMP3Folder))
                        {
                            string newMp3Path = (new[] { String.Format(timeline.DominantCulture, @"{0:yyyy_MM}/{0:dd}/", item.StartDate), Path.GetFileName(dest) + ".mp3" })
                                .Aggregate(autoExpConfig.DestinationMP3Folder, (r, p) => Path.Combine(r, p));
                            // Conversion runs later on the MP3 processor; this loop doesn't wait
                            // for it.
                            mp3Processor.QueueWorkItem(new Mp3WorkItem() { Source = dest + ".wav", Destination = newMp3Path });
                        }
                    }
                    catch (IOException io)
                    {
                        // An I/O failure deletes the partial temporary file, logs the item as
                        // delayed and counts it as skipped without registering it, then moves to
                        // the next item.
                        if (File.Exists(dest + tmpExt))
                        {
                            try { File.Delete(dest + tmpExt); }
                            catch { }
                        }
                        Program.Log(String.Format("Auto export Error for Radio:{0}, An item Auto export will be delayed due to IO Error:{1}({2})\r\n{3}", autoExpConfig.Radio.ID, item.Title, item.ID, io), ConsoleColor.DarkYellow);
                        skipped++;
                        continue;
                    }
                    catch
                    {
                        // Any other failure also deletes the temporary file but rethrows, ending
                        // this run for the remaining items.
                        if (File.Exists(dest + tmpExt))
                        {
                            try { File.Delete(dest + tmpExt); }
                            catch { }
                        }
                        throw;
                    }
                }
                finally
                {
                    // Runs after every item, so the streams are closed when continue or an
                    // exception leaves the try block.
                    if (fileStream != null) fileStream.Close();
                    if (rawSource != null) rawSource.Close();
                }
            }
            Program.Log(String.Format("Auto export processed for RadioID:{0}.{1} items were processed.{2} items were skipped", autoExpConfig.Radio.ID, exported, skipped), ConsoleColor.DarkYellow);
        }

        /// <summary>
        /// AES-encrypts the text with the key and IV set below and returns the ciphertext as
        /// Base64; null or empty input gives an empty string.
        /// </summary>
        private static string EncPass(string pass)
        {
            if (String.IsNullOrEmpty(pass)) return String.Empty;
            var crypto = new System.Security.Cryptography.AesManaged();
            crypto.Key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_32_CHARS_LONG___");
            crypto.IV = Encoding.ASCII.GetBytes("IV_PLACEHOLDER16");
            var memstream = new MemoryStream();
            var crstream = new System.Security.Cryptography.CryptoStream(memstream, crypto.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write);
            var writer = new StreamWriter(crstream);
            writer.Write(pass);
            writer.Flush();
            crstream.FlushFinalBlock();
            memstream.Position = 0;
            return Convert.ToBase64String(memstream.ToArray());
        }

        /// <summary>
        /// Converts one WAV by running Wav2Mp3.bat, or Wav2Mp3.sh where the directory separator
        /// isn't a backslash, from the server's directory with the quoted source and a temporary
        /// output path. A missing source is ignored; a directory that can't be created is logged
        /// and the item dropped.
        /// </summary>
        private static void PerformMp3Conversion(Mp3WorkItem item)
        {
            if (!File.Exists(item.Source))
                return;
            string tempFile;
            string destinationDir = Path.GetDirectoryName(item.Destination);
            try
            {
                Directory.CreateDirectory(destinationDir);
            }
            catch
            {
                Program.Log(String.Format("Mp3 creation operation failed. system is unable to create destination directory:{0}", destinationDir), ConsoleColor.Red);
                return;
            }
            // The script writes to temp.mp3_ in the destination folder, which is moved to the
            // final name only after the script exits; any leftover temp file is deleted first.
            tempFile = Path.Combine(destinationDir, String.Format("temp.mp3_"));
            var startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.WorkingDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            if (File.Exists(tempFile))
            {
                try
                {
                    File.Delete(tempFile);
                }
                catch
                {
                    Program.Log("Mp3 creation operation failed. system is unable to overwrite temporary mp3 file.", ConsoleColor.Red);
                    return;
                }
            }
            startInfo.Arguments = "\"" + item.Source + "\"" + " " + "\"" + tempFile + "\"";
            startInfo.FileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), Path.DirectorySeparatorChar == '\\' ? "Wav2Mp3.bat" : "Wav2Mp3.sh");
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            var proc = System.Diagnostics.Process.Start(startInfo);
            // Reading standard output to the end before WaitForExit keeps the script from blocking
            // on a full output pipe.
            proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            // If the script produced no file, only a log entry is written; File.Move throws when
            // the destination already exists.
            if (File.Exists(tempFile))
                File.Move(tempFile, item.Destination);
            else
                Program.Log(String.Format("MP3 creation operation resulted in no file during Auto Export.Source:{0} Destination:{1}", item.Source, item.Destination), ConsoleColor.Red);
        }
        /// <summary>
        /// One lazily allocated 2 MiB (2,097,152-byte) buffer reused by every CopyStream call.
        /// </summary>
        private static byte[] buffer;
        /// <summary>
        /// Copies until Read returns 0, writing exactly the number of bytes each Read returned.
        /// </summary>
        private static void CopyStream(Stream source, Stream dest)
        {
            if (buffer == null)
                buffer = new byte[1024 * 1024 * 2];
            while (true)
            {
                int read = source.Read(buffer, 0, buffer.Length);
                if (read == 0) return;
                dest.Write(buffer, 0, read);
            }
        }
    }
}
