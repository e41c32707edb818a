namespace AudioLogger.Client {
    using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Linq;
    using System.Net;
	using System.Reflection;
	using System.Windows.Forms;
    using System.Xml.Linq;

	using AudioLogger.Common;

    public class ProgramExporter : IProgramExporter {

		/// <summary>
		/// The placeholders are server, start date, start time, end date, end time, bits per
		/// sample, sample rate, extension and radio ID.
		/// </summary>
		private const string highResUrlTemplate = @"http://{0}:4000/audiologger_{1}-{2}~{3}-{4}-{5}-{6}.{7}?RadioID={8}";
		private bool cancelRequested;

		public ProgramExporter (string serverName, Radio radio, CultureInfo culture, DirectoryPath radioAutoExportLocation)
		{
			CreateXml = true;
			Radio = radio;
			ServerName = serverName;
			Culture = culture;
			RadioAutoExportLocation = radioAutoExportLocation;
		}

		public ProgramExportResult ExportProgram(DbScheduleAppointment appointment) {
			// Reset for each export. Cancel() only sets this flag, and it is checked between 1 MiB
			// chunks, so cancelling takes effect at the next chunk boundary.
			cancelRequested = false;

			string url;
			string exportFolder = null;
			string fileName;
			string extension = "wav";

			if (appointment.Radio.RecordFormat == RecordFormat.Mp3)
				extension = "mp3";

			// The temporary extension swaps the last letter for an underscore ("wav" becomes
			// "wa_", "mp3" becomes "mp_"). Audio is written under this name and only renamed to
			// the real extension once the copy is complete, so a partial file never carries the
			// final name.
			string tempExtension = extension.Substring(0, extension.Length - 1) + "_";

			var args = new ReportProgressEventArgs();
			long fileSize;
			args.Program = appointment;
			// The drive is taken from the first character of the working folder, e.g. "D:\Work"
			// gives drive "D". It is used for both free-space checks.
			DriveInfo workingDrive = new DriveInfo (WorkingDirectory [0].ToString ());

			exportFolder = Path.Combine (WorkingDirectory, appointment.StartTime.ToString ("yyyy-MM-dd", Culture));
			fileName = Path.Combine(exportFolder, appointment.GetExportFileName () + "." + tempExtension);
			string realFileName = fileName.Replace ("." + tempExtension, "." + extension);
			string autoExportedFilePath;
			Stream responseStream;
			int bytesRead;
			long bytesCopied = 0;
			byte[] bytes = new byte[1048576];
			try {
				if (FromAutoExport) {
					autoExportedFilePath = null;
					// The MP3 auto-export copy is preferred only when MP3 alone is requested.
					// Otherwise, or if no MP3 copy is found, the WAV auto-export location is used.
					if (appointment.ExportMP3 && !appointment.ExportWav) {
						autoExportedFilePath = GetAutoExportedMp3PathIfReachable (appointment);
					} 
					if (autoExportedFilePath == null) {
						autoExportedFilePath = GetAutoExportedPathIfReachable (appointment);
					} else  {
						realFileName = realFileName.Replace (".wav", ".mp3");
						fileName = fileName.Replace (".wa_", ".mp_");
					}

					if (autoExportedFilePath == null)
						return new ProgramExportResult(appointment, ProgramExportResultState.AutoExportFileNotFound);

					if (!Directory.Exists(exportFolder))
						Directory.CreateDirectory(exportFolder);

					fileSize = new FileInfo(autoExportedFilePath).Length;

					// The free-space check uses <=, so a file exactly as large as the free space
					// is refused.
					if (workingDrive.AvailableFreeSpace <= fileSize) {
						return new ProgramExportResult(appointment, ProgramExportResultState.InsufficientDiskSpace);
					}

					using (Stream fileStream = File.Create(fileName)) {
						using (var autoexportedFile = File.OpenRead (autoExportedFilePath)) {
							while (true) {
								if (cancelRequested)
									return new ProgramExportResult(appointment, ProgramExportResultState.DeclinedByUser);
								
								bytesRead = autoexportedFile.Read(bytes, 0, bytes.Length);
								if (bytesRead == 0) {
									break;
								} else {
									fileStream.Write(bytes, 0, bytesRead);
									bytesCopied += bytesRead;
									args.Progress = (double)bytesCopied / fileSize * 100;
									OnReportProgress(args);
								}
							}
							// Forces a final 100% report, for example for an empty source file or
							// when the floating-point ratio does not land exactly on 100.
							if (args.Progress != 100) {
								args.Progress = 100;
								OnReportProgress(args);
							}
						}
					}
				} else {
					url = string.Format(
						highResUrlTemplate,
						ServerName,
						appointment.StartTime.ToString("yyyyMMdd", Culture),
						appointment.StartTime.ToString("HHmmss", Culture),
						appointment.EndTime.ToString("yyyyMMdd", Culture),
						appointment.EndTime.ToString("HHmmss", Culture),
						appointment.BitsPerSample,
						appointment.SampleRate,
						extension,
						Radio.ID
					);


					if (cancelRequested)
						return new ProgramExportResult(appointment, ProgramExportResultState.DeclinedByUser);

					WebRequest req = WebRequest.Create(url);

					if (cancelRequested)
						return new ProgramExportResult(appointment, ProgramExportResultState.DeclinedByUser);

					// A non-success HTTP status throws a WebException here, which the catch below
					// maps to a result state.
					using (var httpResponse = (HttpWebResponse)req.GetResponse()) {
						fileSize = httpResponse.ContentLength;
						if (workingDrive.AvailableFreeSpace <= fileSize) {
							return new ProgramExportResult(appointment, ProgramExportResultState.InsufficientDiskSpace);
						}

						responseStream = httpResponse.GetResponseStream();
						if (cancelRequested)
							return new ProgramExportResult(appointment, ProgramExportResultState.DeclinedByUser);
						
						if (!Directory.Exists(exportFolder))
							Directory.CreateDirectory(exportFolder);

						using (FileStream output = File.Create(fileName)) {
							while (true) {
								if (cancelRequested)
									return new ProgramExportResult(appointment, ProgramExportResultState.DeclinedByUser);
								
								bytesRead = responseStream.Read(bytes, 0, bytes.Length);
								if (bytesRead == 0) {
									output.Close();
									break;
								}
								bytesCopied += bytesRead;
								output.Write(bytes, 0, bytesRead);
								args.Progress = (double)bytesCopied / fileSize * 100;
								OnReportProgress(args);
							}
						}
					}
					if (args.Progress != 100) {
						args.Progress = 100;
						OnReportProgress(args);
					}
				}

				// File.Move throws if the target exists, so an earlier export with the same name
				// is replaced.
				if (File.Exists(realFileName))
					File.Delete(realFileName);
				File.Move(fileName, realFileName);

				if (CreateXml)
                    CreateXML (exportFolder, realFileName.Substring (fileName.LastIndexOf (Path.DirectorySeparatorChar) + 1),
    					appointment.Subject, appointment.OriginalProgramID, appointment.UniqueID, appointment.StartTime, appointment.EndTime, FromAutoExport, appointment.SilenceRanges);

				// This is true when a WAV was exported. The converter runs only when the batch
				// file (the shell script off Windows) sits beside the assembly and MP3 output is requested.
				if (realFileName.EndsWith(".wav")) {
					var executable = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.DirectorySeparatorChar == '\\' ? "Wav2Mp3.bat" : "Wav2Mp3.sh");
					if (File.Exists(executable) && appointment.ExportMP3) {
						var psi = new ProcessStartInfo();
						psi.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
						// Dropping the last four characters turns "Show.wa_" into "Show", which
						// gives the arguments "Show.wav" "Show.mp3" followed by the bitrate.
						psi.Arguments = string.Format(
							"\"{0}.wav\" \"{0}.mp3\" {1}",
							fileName.Substring(0, fileName.Length - 4),
							appointment.Mp3Bitrate);
						psi.FileName = executable;
						psi.UseShellExecute = false;
						psi.CreateNoWindow = true;
						psi.RedirectStandardOutput = true;

						var proc = Process.Start(psi);
						// Blocks until the conversion script exits. Its exit code is not checked.
						proc.StandardOutput.ReadToEnd();
						proc.WaitForExit();
					}

					// When only MP3 is wanted, the WAV is removed once the conversion has made the
					// MP3, and the returned path points to the MP3.
					if (!appointment.ExportWav && File.Exists(realFileName) && File.Exists(realFileName.Replace(".wav", ".mp3"))) {
						File.Delete(realFileName);
						realFileName = realFileName.Replace(".wav", ".mp3");
					}
				}


                return new ProgramExportResult(appointment, realFileName, FromAutoExport);

			} catch (WebException ex) {
				var errorResponse = ex.Response as HttpWebResponse;
				// A 406 response whose description contains "No Recorder" (the host's word for a radio
				// no recorder records) has its own result state. Any other web error is reported as unknown.
				if (errorResponse != null && errorResponse.StatusCode == HttpStatusCode.NotAcceptable)
					if (errorResponse.StatusDescription.Contains("No Recorder")) {
						return new ProgramExportResult(appointment, ProgramExportResultState.NoWitnessAvailable, ex);
					}

				return new ProgramExportResult(appointment, ProgramExportResultState.UnknownError, ex);
            } catch (Galrovel.Common.Remoting.ServiceCallCancelledException) {
				return new ProgramExportResult(appointment, ProgramExportResultState.Cancelled);
			} catch (Exception ex) {
				return new ProgramExportResult(appointment, ProgramExportResultState.UnknownError, ex);
			} finally {
				// Runs on every exit path, including cancel and insufficient space, to remove the
				// temporary file. After a successful rename it no longer exists.
				if (File.Exists(fileName))
					File.Delete(fileName);
			}
        }

        private void CreateXML (string directoryPath, string waveFileName, string programName, long programId, int audioLoggerId, DateTime startDate, DateTime endDate,bool fromAutoExport, SilenceDescriptor[] silenceRanges)
        {
		    var metadata = new XElement ("Metadata", 
                new XAttribute ("Program", "GALROVEL Co. Ltd. AudioLogger"),
		        new XAttribute ("Version", (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).ImageRuntimeVersion),
                new XElement ("FileName", waveFileName),
                new XElement ("FilePath", directoryPath),
                programId <= 0 ? null : new XElement ("PhysicalCode", programId > 0 ? programId.ToString() : string.Empty),
                new XElement ("ProgramName", programName),
                new XElement("Broadcast",
                    new XAttribute ("Date", startDate.ToString ("yyyy/MM/dd")),
                    new XAttribute("Time", startDate.ToString("HH:mm:ss"))
                ),
                new XElement ("Export",
                    new XAttribute("Date", DateTime.Now.ToString("yyyy/MM/dd")),
                    new XAttribute("Time", DateTime.Now.ToString("HH:mm:ss"))
                ),
                new XElement ("Duration", DateTime.Today.Add(endDate.Subtract(startDate)).ToString("HH:mm:ss")),
                silenceRanges == null || silenceRanges.Length == 0 ? null :
                new XElement ("SilenceIntervals", silenceRanges.Select (i => new XElement("Silence",
				    new XAttribute ("From", DateTime.Today.Add (i.From).ToString ("HH:mm:ss")),
				    new XAttribute("To", DateTime.Today.Add(i.To).ToString ("HH:mm:ss"))
                ))),

                new XElement ("AudioLogger",
                    new XAttribute ("FromAutoExport", fromAutoExport),
                    audioLoggerId == -1 ? null : new XElement ("ProgramID", audioLoggerId),
                    new XElement ("Radio",
                        new XAttribute ("ID", Radio.ID),
                        new XAttribute ("Name", Radio.Title)))
            );

		    // The XML name is everything before the first dot, so "Show.wav" gives "Show.xml".
		    metadata.Save(directoryPath + Path.DirectorySeparatorChar + waveFileName.Split('.')[0] + ".xml");
        }


        #region IProgramExporter Members

        public string WorkingDirectory {
            get { return Settings.Current.WorkingFolder; }
        }

        public bool CreateXml { get; set; }

        public CultureInfo Culture { get; private set; }

        public Radio Radio { get; set; }

        public bool FromAutoExport { get; set; }

        public string ServerName { get; private set; }

        public DirectoryPath RadioAutoExportMp3Location { get; private set; }
        public DirectoryPath RadioAutoExportLocation { get; private set; }

        protected virtual void OnReportProgress(ReportProgressEventArgs e) {
            var handler = ReportProgress;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler<ReportProgressEventArgs> ReportProgress;

        public string GetAutoExportedPathIfReachable(DbScheduleAppointment program) {
            return GetAutoExportedPathIfReachable(RadioAutoExportLocation, program);
    	}

        public string GetAutoExportedMp3PathIfReachable(DbScheduleAppointment program) {
            return GetAutoExportedPathIfReachable(RadioAutoExportMp3Location, program);
        }

		private string GetAutoExportedPathIfReachable(DirectoryPath basePath, DbScheduleAppointment program) {
			if (string.IsNullOrEmpty(program.RelativeAutoExportedFileName) || basePath == null) 
				return null;
			// ".wav" is always appended here, including for the MP3 location.
			string autoExportedFilePath = Path.Combine (basePath.Directory, program.RelativeAutoExportedFileName) + ".wav";

			// UNC paths always get a reconnect attempt first. Local paths get one only when the
			// file is missing. The existence check is then repeated.
			if (autoExportedFilePath.StartsWith("\\\\") || !File.Exists (autoExportedFilePath)) {
				DirectoryPath.EnsureConnectionToDirectoriesOnShare(new[] {
					basePath
				});
				return File.Exists(autoExportedFilePath) ? autoExportedFilePath : null;
			}

			return autoExportedFilePath;
		}

		#endregion
        #region IProgramExporter Members


        public void Cancel() {
			cancelRequested = true;
		}

		#endregion
	}
}
