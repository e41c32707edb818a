/*
 * Exports finished scheduled radio programs as WAV files, and optionally MP3 files, into
 * configured folders. Execute, when Quartz fires, or any direct call to QueueExportOperation,
 * hands a radio's export config to a static work-item processor, which runs PerformAutoExport.
 * That method checks the destination folders and reads the recently finished schedule rows. For
 * each row it builds the audio from the recorder's timeline, writes it through a temporary .wa_
 * file and records the export. It then queues an MP3 work item on a second processor, and
 * PerformMp3Conversion runs a batch script beside the executing assembly for each queued file.
 */
using System;
using Quartz;
using Witness.Common;
using Galrovel.Common;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using Witness.Server.AudioLoggerDataSetTableAdapters;
using DaldaRa;
using ConsoleColor = System.ConsoleColor;

namespace Witness.Server
{
    class ExportJob : IJob
    {
        /// <summary>
        /// Both processors are static, so every ExportJob instance the scheduler creates shares
        /// them; each is built with the method that handles its queued items.
        /// </summary>
        static WorkItemProcessor<RadioAutoExportConfig> workItemProcessor = new WorkItemProcessor<RadioAutoExportConfig>("Copier", PerformAutoExport);
        static WorkItemProcessor<Mp3WorkItem> mp3Processor = new WorkItemProcessor<Mp3WorkItem>("Mp3Convert", PerformMp3Conversion);
        struct Mp3WorkItem
        {
            public string Source;
            public string Destination;
        }
        static ExportJob()
        {
            // Subscribed once, in the static constructor, so export failures reported by the
            // processor are logged in red with the radio ID and the exception.
            workItemProcessor.WorkItemProcessError += new EventHandler<WorkItemProcessErrorEventArgs<RadioAutoExportConfig>>(workItemProcessor_WorkItemProcessError);
        }

        static void workItemProcessor_WorkItemProcessError(object sender, WorkItemProcessErrorEventArgs<RadioAutoExportConfig> e)
        {
            Program.Log(string.Format("Autoexport operation encountered error. RadioID:{0}\r\n{1}",e.WorkItem.RadioID,e.Exception),ConsoleColor.Red);
        }


        public void Execute(Quartz.JobExecutionContext context)
        {
            // Expects a RadioAutoExportConfig under the key "config"; a missing key or another
            // type makes this cast fail. The job only queues the config; PerformAutoExport does
            // the work through the processor.
            var cfg = (RadioAutoExportConfig)context.MergedJobDataMap["config"];
            QueueExportOperation(cfg);
        }

        public static void QueueExportOperation(RadioAutoExportConfig config)
        {
            workItemProcessor.QueueWorkItem(config);
        }

        private static void PerformAutoExport(RadioAutoExportConfig autoExpConfig)
        {
            Program.Log(string.Format("Starting AutoExport operation for RadioID:{0}.", autoExpConfig.RadioID),ConsoleColor.DarkYellow);
            bool exportToMp3 = false;
            // The WAV folder is required: if it is missing and cannot be created, the run ends
            // here and no schedule rows are read.
            if (!DirectoryPath.DirectoryExists(autoExpConfig.DestinationWAVDirectoryPath))
            {
                try
                {
                    Directory.CreateDirectory(autoExpConfig.DestinationWAVFolder);
                }
                catch
                {
                    Program.Log(string.Format("Autoexport failed for Radio:{0}, Could not create or access destination:{1}", autoExpConfig.RadioID, autoExpConfig.DestinationWAVFolder), ConsoleColor.DarkYellow);
                    return;
                }
            }
            // check if the MP3 Folder exists
            if (!String.IsNullOrEmpty(autoExpConfig.DestinationMP3Folder))
            {
                // exportToMp3 becomes true only when an MP3 folder is configured and the check or
                // creation succeeds; a failure still lets the WAV export go ahead, just without
                // MP3 work items.
                try
                {
                    if (!DirectoryPath.DirectoryExists(autoExpConfig.DestinationMP3DirectoryPath))
                    {
                        Directory.CreateDirectory(autoExpConfig.DestinationMP3Folder);
                    }
                    exportToMp3 = true;
                }
                catch
                {
                    //one possible scenario is that enough permission has not been granted for the
                    // windows user to create directories on the network share but that
                    // the mp3 folder already exists so we don't exit.
                    Program.Log(string.Format("Autoexport Warning for Radio:{0}, Could not create or access MP3 folder:{1}", autoExpConfig.RadioID, autoExpConfig.DestinationMP3Folder), ConsoleColor.DarkYellow);
                }
            }
            WitnessSchedulesTableAdapter adap = new WitnessSchedulesTableAdapter();
            DirectoryPath.EnsureConnectionToDirectoriesOnShare(new DirectoryPath[]{autoExpConfig.DestinationMP3DirectoryPath,autoExpConfig.DestinationWAVDirectoryPath});

            adap.Connection.ConnectionString = Program.ConnectionString;
            AudioLoggerDataSet.WitnessSchedulesDataTable schedules = adap.GetDataByLastFinishedPrograms((decimal)autoExpConfig.ScheduleHour,autoExpConfig.RadioID);
			var radio = Recorder.GetRecorder(autoExpConfig.RadioID, false);
			Stream sourceCopyFileStream = null;
			Stream sourceResample = null;
            // Four hours in milliseconds: 4 × 3600 × 1000 = 14,400,000, passed to the timeline
            // lookup.
            uint skipTicks = (uint)new TimeSpan(4, 0, 0).TotalMilliseconds;
            int exportedCount = 0, skippedCount = 0;
            foreach (AudioLoggerDataSet.WitnessSchedulesRow schedRow in schedules.Rows)
            {
                // A row is exported only if it is not yet marked exported, has ended, asks for WAV
                // or MP3, and lasts at most four hours; a 4.5-hour program is skipped on every
                // run.
                if (schedRow.AutoExported==true)//skip items already auto-exported
                    continue;
                if (DateTime.Now < schedRow.EndDate) //program hasn't finished recording
                    continue;
                if (!(schedRow.ExportMP3 || schedRow.ExportWav))
                    continue;
                if (schedRow.EndDate.Subtract(schedRow.StartDate).TotalHours > 4)// program is longer than 4 hours
                    continue;
                // Files left under the previous export path are deleted in both formats before
                // exporting again; delete errors are ignored, including the one Path.Combine
                // raises when no MP3 folder is set.
                if (!schedRow.IsLastAutoExportPathNull())
                {
                    var path = Path.Combine(autoExpConfig.DestinationWAVFolder,schedRow.LastAutoExportPath) + ".wav";
                    try
                    {
                        if (File.Exists(path))
                            File.Delete(path);
                    }
                    catch { }
                    try
                    {
                        path = Path.Combine(autoExpConfig.DestinationMP3Folder, schedRow.LastAutoExportPath) + ".mp3";
                        if (File.Exists(path))
                            File.Delete(path);
                    }
                    catch { }
                }
                try
                {
                    string destinationFileName = null;
                    try
                    {
                        TimeLine timeLine = TimelineCache.GetTimeLine( radio.DestinationDirectoriesAndBackups, schedRow.StartDate, schedRow.EndDate, skipTicks);
                        // Pattern yyyy_MM\dd\Title-yyMMdd_HHmmss-HHmmss-ID in the timeline's
                        // dominant culture; for ID 17 titled News running 14:30:00 to 15:00:00 the
                        // name ends News-yyMMdd_143000-150000-17. With no extension here, one base
                        // name serves the .wa_, .wav and .mp3 files.
                        var relativeExportPath = string.Format(timeLine.DominantCulture, @"{2:yyyy_MM}\{2:dd}\{1}-{2:yyMMdd_HHmmss}-{3:HHmmss}-{0}",
                                                schedRow.ID, schedRow.Title, schedRow.StartDate, schedRow.EndDate);
                        destinationFileName = Path.Combine(autoExpConfig.DestinationWAVFolder,
                                                relativeExportPath);
						//detect timeline errors
						if (timeLine.GetSilenceRanges().Length > 0)
						{
							// Any silence range means part of the program has no recorded audio;
							// the row is counted as skipped and not registered, so a later run
							// tries it again. The continue still runs the finally block.
							Program.Log(string.Format("Autoexport message for Radio:{0}, An item was skipped due to insufficient recorded data for program::{1}({2})",autoExpConfig.RadioID,schedRow.Title,schedRow.ID),ConsoleColor.DarkYellow);
							skippedCount++;
							continue;
						}
                        Directory.CreateDirectory(Path.GetDirectoryName(destinationFileName));
                        
                        // Audio goes to a .wa_ name and is renamed to .wav only after the copy
                        // completes, so a file with the .wav name has been written in full.
                        using (sourceCopyFileStream = File.Create(destinationFileName+".wa_"))
                        {
							short channelCount=(short)(radio.IsStereo?2:1);
							// Bytes per sample come from the bit depth: 16 bits gives 2. Channel
							// count is 2 for stereo recorders, else 1.
							sourceResample=new WitnessWaveStream(timeLine,schedRow.BitsPerSample/8,radio.IsStereo);
							// Rows at 48000 Hz are copied as they are; any other rate wraps the
							// stream in a resampler given a 48000 Hz format and the row's rate,
							// with the same channels and bit depth.
							if(schedRow.SampleRate!=48000)
							{
								sourceResample=new DaldaRa.ResampledSampleStreamWrapper(
									new WaveFormat(channelCount,(short)schedRow.BitsPerSample,48000),
									new WaveFormat(channelCount,(short)schedRow.BitsPerSample,schedRow.SampleRate),
									sourceResample);
							}
                        	CopyStream(sourceResample, sourceCopyFileStream);
                        }
                        // Renaming before RegisterAutoExport means a failed copy is never recorded
                        // as exported.
                        File.Move(destinationFileName + ".wa_", destinationFileName + ".wav");
                        exportedCount++;
                        adap.RegisterAutoExport(relativeExportPath, schedRow.ID);
                        //work-item for export to mp3
                        if (exportToMp3)
                        {
                            
                            // The MP3 path mirrors the WAV layout: MP3 root, then yyyy_MM\dd\,
                            // then the WAV base name plus .mp3.
                            if (Directory.Exists(autoExpConfig.DestinationMP3Folder))
                            {
                                string destinationPath= Path.Combine(new string[]{
                                        autoExpConfig.DestinationMP3Folder,
                                        string.Format(timeLine.DominantCulture,@"{0:yyyy_MM}\{0:dd}\",schedRow.StartDate),
                                        Path.GetFileName(destinationFileName)+".mp3"
                                });
                                mp3Processor.QueueWorkItem(new Mp3WorkItem() { Source = destinationFileName + ".wav", Destination = destinationPath });
                            }
                        }
                    }
                    catch (IOException exce)
                    {
                        // An IO failure removes the partial .wa_ file and counts the row as
                        // skipped, leaving it unregistered.
                        if (File.Exists(destinationFileName + ".wa_"))
                        {
                            try
                            {
                                File.Delete(destinationFileName + ".wa_");
                            }
                            catch { }
                        }
                        Program.Log(String.Format("Autoexport Error for Radio:{0}, An item autorebuild will be delayed due to IO Error:{1}({2})\r\n{3}", autoExpConfig.RadioID, schedRow.Title, schedRow.ID, exce), ConsoleColor.DarkYellow);
                        skippedCount++;
                        continue;//try this program the next time
                    }
                    catch
                    {
                        // Any other exception also removes the partial file but is rethrown, which
                        // ends this run before the remaining rows.
                        if (File.Exists(destinationFileName + ".wa_"))
                        {
                            try
                            {
                                File.Delete(destinationFileName + ".wa_");
                            }
                            catch { }
                        }
                        throw;
                    }
                }
                finally
                {
                    // Closing here covers every exit from the try, including the continue
                    // statements and the rethrow.
                    if (sourceCopyFileStream != null) sourceCopyFileStream.Close();
				    if (sourceResample != null) sourceResample.Close(); 
                }
            }
            // exportedCount counts renamed WAV files only; skippedCount covers silence and IO
            // cases, not rows filtered at the top of the loop.
            Program.Log(String.Format("AutoExport processed for RadioID:{0}.{1} items were processed.{2} items were skipped",
                autoExpConfig.RadioID, exportedCount,skippedCount), ConsoleColor.DarkYellow);
            
        }

        private static void PerformMp3Conversion(Mp3WorkItem item)
        {
            // Returns without logging when the WAV no longer exists or the MP3 folder cannot be
            // created.
            if (!File.Exists(item.Source)) 
                return;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(item.Destination));
            }
            catch { return; }
            ProcessStartInfo info=new ProcessStartInfo();
            info.WorkingDirectory=Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Both paths are quoted so names containing spaces reach the script as exactly two
            // arguments.
            info.Arguments="\""+item.Source+"\""+" "+"\""+item.Destination+"\"";
            info.FileName=Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)+"\\Wav2Mp3.bat";
            info.UseShellExecute=false;
            info.CreateNoWindow=true;
            info.RedirectStandardOutput=true;
            Process p=Process.Start(info); 
            // Output is read to the end before WaitForExit, so the script cannot stall on a full
            // output pipe while this thread waits.
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
        }

        static byte[] buffer;
        private static void CopyStream(Stream source, Stream dest)
        {
            // One 2 MiB (2,097,152-byte) buffer is allocated on first use and kept in a static
            // field; a Read returning 0 marks the end of the source.
            if(buffer==null) buffer=new byte[2*1024*1024];
            while (true)
            {
                int count=source.Read(buffer, 0, buffer.Length);
                if (count == 0) 
                    break;
                dest.Write(buffer, 0, count);
            }
        }

    }
}
