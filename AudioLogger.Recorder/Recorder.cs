/*
 * Captures one audio input and fans it out to WAV files and an MP3 encoder, starting and stopping
 * by a weekly schedule and by the health of the target drives. Settings enter through
 * ApplyNewSettings, which checks the folders and channel, builds the Quartz jobs and triggers,
 * replaces the capture device only when the channel or stereo mode changes, and rebuilds the file
 * streams. Problem flags in StateDetails drive everything else: each change recomputes StateLevel,
 * then rebuilds streams, starts recording inside a scheduled span, or stops it when outside the
 * schedule or Dead. Free-space events and the Quartz start and end jobs feed the same path.
 */
using System;
using System.Linq;
using Galrovel.Common;
using System.IO;
using AudioLogger.Recorder.Setting;
using DaldaRa;
using System.Globalization;
using System.Windows.Forms;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Triggers;
using Quartz.Impl.Matchers;
using TimeSpan = System.TimeSpan;

namespace AudioLogger.Recorder
{
	public class Recorder : IDisposable
	{
		/// <summary>
		/// The capture device. It is null until the first critical apply and again after Dispose,
		/// and most members return early in that case.
		/// </summary>
		private DaldaRa.Recorder _internalRecorder;
		/// <summary>
		/// Single sink handed to the device; the WAV splitter and the MP3 converter are attached to
		/// it and detached from it as settings and disk space change.
		/// </summary>
		private MultiWriteStream _destinationStream = new MultiWriteStream();
		private RecorderSetting _recorderSetting;
		private DriveInfo _mp3DriveInfo;
		private DriveInfo _wavDriveInfo;


		/// <summary>
		/// Minutes per file for the non-aligned splitters; it multiplies the per-second byte counts
		/// in ReflectSettingInStreams.
		/// </summary>
		private const int _splitMinuteLength = 5;
		// Each recorder has a scheduler of its own, so disposing one (Shutdown) leaves the others running.
		private ISchedulerFactory _schedFact = new StdSchedulerFactory(new System.Collections.Specialized.NameValueCollection { { "quartz.scheduler.instanceName", Guid.NewGuid().ToString() } });
		private IScheduler _scheduler;
		/// <summary>
		/// Unique per instance through _groupSeed; it names both the job group and the trigger
		/// group, so DeleteQuartzTriggers touches only this recorder's triggers.
		/// </summary>
		private string _triggerGroupName;
		/// <summary>
		/// Saturday first, so index i lines up with TimeTable day flags, which GetCronByTimeSpan
		/// and IsInRecordingScheduleTimeSpan both index the same way.
		/// </summary>
		private string[] _cronWeekDays = new string[]
		{
			"SAT","SUN","MON","TUE","WED","THU","FRI"
		};
		private FreespaceManager _freeSpaceManager;
		private DaldaRa.WavToMp3StreamWriter _mp3StreamConvertor;
		/// <summary>
		/// Remembers what was last applied so ApplyRecorderSettings can skip recreating the device
		/// when only non-critical settings change.
		/// </summary>
		private AppliedSettings _appliedSettings = new AppliedSettings();
		/// <summary>
		/// Mp3Settings of the current converter; ReflectSettingInStreams compares it with the
		/// setting to decide whether the MP3 chain must be rebuilt.
		/// </summary>
		private Common.Mp3Settings _latestMp3SettingApplied;
		private SplitterStream _wavStream = null;
		private SplitterStream _mp3Stream = null;

		static int _groupSeed = 1;

		public
			Recorder(RecorderSetting settings, FreespaceManager freeSpaceManager)
		{
			// Post-increment gives Group1, Group2 and so on, in creation order.
			_triggerGroupName = "Group" + _groupSeed++.ToString();
			freeSpaceManager.DriveSpaceWarning += new EventHandler<DriveSpaceEventArgs>(freeSpaceManager_DriveSpaceWarning);
			freeSpaceManager.NoFreeSpace += new EventHandler<DriveSpaceEventArgs>(freeSpaceManager_NoFreeSpace);
			freeSpaceManager.NormalDriveSpace += new EventHandler<DriveSpaceEventArgs>(freeSpaceManager_NormalDriveSpace);
			_freeSpaceManager = freeSpaceManager;
			// Subscriptions are made first, so drive events raised during setup are already
			// handled.
			ApplyNewSettings(settings);
			// Drives that were already low before this recorder existed raise no new event, so
			// their current state is applied here.
			foreach (var i in freeSpaceManager.GetDriveInfosByState(DriveState.Warning))
				ApplyDriveInfoForWarning(i);
			foreach (var i in freeSpaceManager.GetDriveInfosByState(DriveState.NoSpace))
				ApplyDriveInfoForNoSpace(i);
		}

		/// <summary>
		/// Occurs when PflEnabled property is changed
		/// </summary>
		public event EventHandler PflEnabledChanged;


		/// <summary>
		/// Reflects and sets the device's monitor (PFL) switch; it reads false and ignores writes
		/// while there is no device, and raises PflEnabledChanged only on a real change.
		/// </summary>
		public bool PflEnabled
		{
			get
			{
				if (_internalRecorder == null)
					return false;
				return _internalRecorder.MonitorEnabled;
			}
			set
			{
				if (_internalRecorder == null)
					return;
				if (_internalRecorder.MonitorEnabled == value)
					return;
				_internalRecorder.MonitorEnabled = value;
				OnPflEnabledChanged();
			}
		}

		/// <summary>
		/// Occurs when IsRecording property is changed
		/// </summary>
		public event EventHandler IsRecordingChanged;


		/// <summary>
		/// DateTime.MinValue marks a 24-hour table with no start time; otherwise it is the earliest
		/// next fire time of the start triggers, converted from UTC to local.
		/// </summary>
		public DateTime NextStart
		{
			get
			{
				if (_recorderSetting.TimeTable.IsLogicallyTwentyFourHour())
					return DateTime.MinValue;
				else
					return _scheduler.GetTriggersOfJob(new JobKey("startJob", _triggerGroupName)).Result.Select(n => n.GetNextFireTimeUtc().Value).Min().LocalDateTime;
			}
		}

		/// <summary>
		/// Mirror of NextStart: DateTime.MaxValue means recording never stops by schedule.
		/// </summary>
		public DateTime NextStop
		{
			get
			{
				if (_recorderSetting.TimeTable.IsLogicallyTwentyFourHour())
					return DateTime.MaxValue;
				else
					return _scheduler.GetTriggersOfJob(new JobKey("endJob", _triggerGroupName)).Result.Select(n => n.GetNextFireTimeUtc().Value).Min().LocalDateTime;
			}
		}

		/// <summary>
		/// Occurs when the StateLevel property is changed
		/// </summary>
		public event EventHandler StateLevelChanged;

		public RecorderStateLevel StateLevel { get; private set; }

		public RecorderSetting Setting
		{
			get { return _recorderSetting; }
		}

		/// <summary>
		/// Occurs when the StateDetail property is changed
		/// </summary>
		public event EventHandler StateDetailsChanged;

		public RecorderStateDetail StateDetails { get; private set; }

		public bool DisableByLicense
		{
			get { return HasDetail(RecorderStateDetail.LicenseProblem); }
			set { SetOrClearDetail(RecorderStateDetail.LicenseProblem, value); }
		}
		/// <summary>
		/// Occurs when the whole recorder refreshed.
		/// for example when one of the live settings changed on the Recorder
		/// </summary>
		public event EventHandler SettingsChanged;

		/// <summary>
		/// Occurs when the internalrecorder is changed.
		/// </summary>
		public event EventHandler InternalRecorderChanged;

		public bool IsRecording
		{
			get { return _internalRecorder != null && _internalRecorder.Status == AudioUnitStatus.Recording; }
		}

		public DaldaRa.Recorder InternalRecorder
		{
			get { return _internalRecorder; }
		}

		/// <summary>
		/// Stores the setting before applying it, because every check in ApplyRecorderSettings
		/// reads _recorderSetting.
		/// </summary>
		public void ApplyNewSettings(RecorderSetting s)
		{
			_recorderSetting = s;
			ApplyRecorderSettings();

			OnSettingsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Only the enable switch and the folder check count here; disk-space flags are checked
		/// separately in ReflectSettingInStreams.
		/// </summary>
		public bool CanRecordMp3()
		{
			return _recorderSetting.Mp3Enabled && !HasDetail(RecorderStateDetail.ProblemInMp3Directory);
		}

		public bool CanRecordWav()
		{
			return _recorderSetting.WavEnabled && !HasDetail(RecorderStateDetail.ProblemInWavDirectory);
		}

		/// <summary>
		/// Ignored while there is no device or the recorder is Dead, and does nothing unless the
		/// device is Stopped, so repeated calls do not restart a running capture.
		/// </summary>
		public void StartRecording()
		{
			if (_internalRecorder == null || StateLevel == RecorderStateLevel.Dead)
				return;
			if (_destinationStream == null)
				throw new InvalidOperationException("Start record is called before the recorder is initialized or there is a problem in recorder initialization. destination stream is null.");
			if (_internalRecorder.Status == AudioUnitStatus.Stopped)
			{
				// Capture is always 24-bit at 48 kHz, with 2 channels when Stereo and 1 otherwise;
				// the WAV header and MP3 converter are built with the same format.
				_internalRecorder.BeginRecordSampleStream(_destinationStream, new WaveFormat((short)(_recorderSetting.Stereo ? 2 : 1), 24, 48000));
				_internalRecorder.RightMeter.Enabled = true;
				// LeftMeter may be null, while RightMeter is always used.
				if (_internalRecorder.LeftMeter != null)
					_internalRecorder.LeftMeter.Enabled = true;
			}
		}

		/// <summary>
		/// Besides stopping the device, it drops the stream references, so the next
		/// ReflectSettingInStreams sees null streams and creates new files.
		/// </summary>
		public void StopRecording()
		{
			if (_internalRecorder != null)
			{
				_internalRecorder.Stop();
				_internalRecorder.RightMeter.Enabled = false;
				if (_internalRecorder.LeftMeter != null)
					_internalRecorder.LeftMeter.Enabled = false;
				if (_destinationStream != null)
					_destinationStream.Close();
				_wavStream = null;
				_mp3Stream = null;
				_mp3StreamConvertor = null;
			}
		}

		public void SetPfl(DaldaRa.Channel pflChannel)
		{
		}


		/// <summary>
		/// True only when every bit in detail is set, which matters for the combined directory flag
		/// used in CheckStatus.
		/// </summary>
		public bool HasDetail(RecorderStateDetail detail)
		{
			return (StateDetails & detail) == detail;
		}

		#region st. helpers
		/// <summary>
		/// Drive names such as "D:\" are matched as case-insensitive prefixes, so a destination
		/// "d:\logs" belongs to that drive. Insufficient and Critical are kept exclusive. The
		/// branch is skipped when the flag is already set, so a repeated event does not detach
		/// twice.
		/// </summary>
		private void ApplyDriveInfoForNoSpace(DriveInfo dr)
		{
			if (!HasDetail(RecorderStateDetail.InsufficientMp3DiskSpace) && CanRecordMp3() && _recorderSetting.Mp3DestinationDirectory.StartsWith(dr.Name, StringComparison.OrdinalIgnoreCase))
			{
				SetOrClearDetail(RecorderStateDetail.InsufficientMp3DiskSpace, true);
				SetOrClearDetail(RecorderStateDetail.CriticalMp3DiskSpace, false);
				// ReflectSettingInStreams does not detach a stream whose drive is full, since the
				// Insufficient flag cancels its rebuild, so the MP3 chain is detached here.
				_destinationStream.DetachStream(_mp3StreamConvertor);
				_mp3StreamConvertor = null;
				_mp3Stream = null;
			}
			if (!HasDetail(RecorderStateDetail.InsufficientWavDiskSpace) && CanRecordWav() && _recorderSetting.WavDestinationDirectory.StartsWith(dr.Name, StringComparison.OrdinalIgnoreCase))
			{
				SetOrClearDetail(RecorderStateDetail.InsufficientWavDiskSpace, true);
				SetOrClearDetail(RecorderStateDetail.CriticalWaveDiskSpace, false);
				_destinationStream.DetachStream(_wavStream);
				_wavStream = null;
			}
		}

		/// <summary>
		/// Marks matching destinations as Critical and clears Insufficient. Clearing Insufficient
		/// runs DeterminStateLevel, whose rebuild then creates new streams on that drive.
		/// </summary>
		private void ApplyDriveInfoForWarning(DriveInfo dr)
		{
			if (CanRecordMp3() && _recorderSetting.Mp3DestinationDirectory.StartsWith(dr.Name, StringComparison.OrdinalIgnoreCase))
			{
				SetOrClearDetail(RecorderStateDetail.CriticalMp3DiskSpace, true);
				SetOrClearDetail(RecorderStateDetail.InsufficientMp3DiskSpace, false);
			}
			if (CanRecordWav() && _recorderSetting.WavDestinationDirectory.StartsWith(dr.Name, StringComparison.OrdinalIgnoreCase))
			{
				SetOrClearDetail(RecorderStateDetail.CriticalWaveDiskSpace, true);
				SetOrClearDetail(RecorderStateDetail.InsufficientWavDiskSpace, false);
			}
		}

		/// <summary>
		/// Dead wins over Warning. Losing the disk or folder for one format is only a Warning while
		/// the other format can still record, for example a full MP3 drive with WAV disabled gives
		/// Dead. A bad channel or licence problem is always Dead.
		/// </summary>
		private void DeterminStateLevel()
		{
			var isWarning = false;
			var isDead = false;
			if (HasDetail(RecorderStateDetail.CriticalMp3DiskSpace))
			{
				isWarning = true;
			}
			if (HasDetail(RecorderStateDetail.CriticalWaveDiskSpace))
			{
				isWarning = true;
			}
			if (HasDetail(RecorderStateDetail.InsufficientMp3DiskSpace))
			{
				isWarning = true;
				if (HasDetail(RecorderStateDetail.InsufficientWavDiskSpace) || !CanRecordWav())
					isDead = true;
			}
			if (HasDetail(RecorderStateDetail.InsufficientWavDiskSpace))
			{
				isWarning = true;
				if (HasDetail(RecorderStateDetail.InsufficientMp3DiskSpace) || !CanRecordMp3())
					isDead = true;
			}
			if (HasDetail(RecorderStateDetail.InvalidRecordChannel))
			{
				isDead = true;
			}
			if (HasDetail(RecorderStateDetail.LicenseProblem))
			{
				isDead = true;
			}
			if (HasDetail(RecorderStateDetail.ProblemInMp3Directory))
			{
				isWarning = true;
				if (HasDetail(RecorderStateDetail.InsufficientWavDiskSpace) || !CanRecordWav())
					isDead = true;
			}
			if (HasDetail(RecorderStateDetail.ProblemInWavDirectory))
				if (HasDetail(RecorderStateDetail.InsufficientMp3DiskSpace) || !CanRecordMp3())
					isDead = true;
			var oldstate = StateLevel;
			if (isDead)
				StateLevel = RecorderStateLevel.Dead;
			else if (isWarning)
				StateLevel = RecorderStateLevel.Warning;
			else
				StateLevel = RecorderStateLevel.Normal;
			// Every level change reruns stream rebuild and schedule start/stop, so flag changes
			// take effect at once without another settings apply.
			ReflectSettingInStreams();

			StartRecordingIfMidTime();
			StopRecorderIfRequired();

			if (StateLevel != oldstate)
				OnStateLevelChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Exits without side effects when the flags would not change; otherwise it raises
		/// StateDetailsChanged and recomputes the level, which can start or stop recording.
		/// </summary>
		private void SetOrClearDetail(RecorderStateDetail detail, bool isHappened)
		{
			var newState = RecorderStateDetail.None;
			if (isHappened)
				newState = StateDetails | detail;
			else
				newState = StateDetails & ~detail;
			if (StateDetails != newState)
			{
				StateDetails = newState;
				OnStateDetailsChanged(EventArgs.Empty);
				DeterminStateLevel();
			}
		}

		private void CheckStatus()
		{
			var wavProblem = _recorderSetting.WavEnabled && !CanCreateFolder(_recorderSetting.WavDestinationDirectory);
			var mp3Problem = _recorderSetting.Mp3Enabled && !CanCreateFolder(_recorderSetting.Mp3DestinationDirectory);
			// The combined flag is set only when both folders fail. HasDetail requires all of its
			// bits to be present. It comes first: clearing it clears both bits, so the single
			// flags are set after it.
			SetOrClearDetail(RecorderStateDetail.ProblemInWavDirectory | RecorderStateDetail.ProblemInMp3Directory, wavProblem && mp3Problem);
			SetOrClearDetail(RecorderStateDetail.ProblemInWavDirectory, wavProblem);
			SetOrClearDetail(RecorderStateDetail.ProblemInMp3Directory, mp3Problem);
			// The record channel counts as invalid when it is not in the current DirectSound input
			// list.
			var hasInputChannel = DirectSoundRecorder.GetInputChannels(true).Contains(_recorderSetting.RecordChannel);
			SetOrClearDetail(RecorderStateDetail.InvalidRecordChannel, !hasInputChannel);
		}

		/// <summary>
		/// Order matters: folder and channel checks run first so a Dead recorder stops before it
		/// touches folders or the scheduler, and the scheduler is paused while the device is
		/// swapped so no job runs against a half-built recorder.
		/// </summary>
		private void ApplyRecorderSettings()
		{
			CheckStatus();
			if (StateLevel == RecorderStateLevel.Dead)
				return;
			if (CanRecordWav())
				if (!Directory.Exists(_recorderSetting.WavDestinationDirectory))
				{
					Directory.CreateDirectory(_recorderSetting.WavDestinationDirectory);
					// Drive info is captured only when the folder has to be created here.
					this._wavDriveInfo = FreespaceManager.GetDrive(_recorderSetting.WavDestinationDirectory);
				}

			if (CanRecordMp3())
				if (!Directory.Exists(_recorderSetting.Mp3DestinationDirectory))
				{
					Directory.CreateDirectory(_recorderSetting.Mp3DestinationDirectory);
					this._mp3DriveInfo = FreespaceManager.GetDrive(_recorderSetting.Mp3DestinationDirectory);
				}
			ConfigureQuartz();
			StopRecorderIfRequired();
			// Saved because the critical path turns the monitor off and a new device may start
			// with it off; it is written back later without raising PflEnabledChanged.
			var pflWasEnabled = PflEnabled;

			if (_appliedSettings.NeedCriticalApply(_recorderSetting))
			{
				_scheduler.PauseAll().Wait();
				if (_internalRecorder != null && _internalRecorder.Status == AudioUnitStatus.Recording)
				{
					StopRecording();
					_internalRecorder.MonitorEnabled = false;
				}
				ApplyCriticalSettings();
				_scheduler.ResumeAll().Wait();
			}
			// Application.OpenForms[0] requires at least one open form, and its handle is passed
			// to the monitor.
			if (!_internalRecorder.MonitorChannel.Equals(AudioLogger.Recorder.Setting.Setting.Current.MonitorChannel))
				_internalRecorder.SetMonitorParameters(AudioLogger.Recorder.Setting.Setting.Current.MonitorChannel, DaldaRa.Monitor.DefaultBufferSize, Application.OpenForms[0].Handle);
			ReflectSettingInStreams();

			StartRecordingIfMidTime();
			_internalRecorder.MonitorEnabled = pflWasEnabled;


			_appliedSettings.NewSettingsApplied(_recorderSetting);
		}

		/// <summary>
		/// Keeps each attached stream in step with the current setting. A stream is rebuilt when it
		/// is missing or when its split mode, folder, culture, base name or, for MP3, encoder
		/// settings differ. A full disk blocks the rebuild, and a disabled format is detached
		/// without replacement.
		/// </summary>
		private void ReflectSettingInStreams()
		{
			bool reCreateWav, reCreateMp3;
			// Culture is passed to the splitter streams, and its name is part of the match check,
			// so switching calendar mode starts new files.
			var cf = AudioLogger.Recorder.Setting.Setting.Current.Calendar == CalendarMode.Persian ? new PersianCulture("fa-IR", false) : new CultureInfo("en-US");

			reCreateWav = CanRecordWav() &&
					  (!(_wavStream != null &&
					     ((_wavStream.GetType() == typeof(FileLengthSplitterFileStream)) ^ _recorderSetting.WavFiveMinAlign) &&
					     _wavStream.DestinationDirectory == _recorderSetting.WavDestinationDirectory &&
					     _wavStream.Culture.Name == cf.Name) ||
					   _wavStream.FileBaseName != _recorderSetting.FileName);

			reCreateMp3 = CanRecordMp3() &&
					  (!(_mp3Stream != null &&
					     ((_mp3Stream.GetType() == typeof(FileLengthSplitterFileStream)) ^ _recorderSetting.Mp3FiveMinAlign) &&
					     _mp3Stream.DestinationDirectory == _recorderSetting.Mp3DestinationDirectory &&
					     _mp3Stream.Culture.Name == cf.Name &&
					     _mp3Stream.FileBaseName == _recorderSetting.FileName &&
					     _latestMp3SettingApplied != null) ||
					   !_latestMp3SettingApplied.Equals(_recorderSetting.Mp3Settings));

			reCreateWav = reCreateWav && !HasDetail(RecorderStateDetail.InsufficientWavDiskSpace);
			reCreateMp3 = reCreateMp3 && !HasDetail(RecorderStateDetail.InsufficientMp3DiskSpace);
			if ((reCreateWav || !CanRecordWav()) && _wavStream != null)
			{
				_destinationStream.DetachStream(_wavStream);
				_wavStream = null;
			}

			if ((reCreateMp3 || !CanRecordMp3()) && _mp3StreamConvertor != null)
			{
				_destinationStream.DetachStream(_mp3StreamConvertor);
				_mp3StreamConvertor = null;
				_mp3Stream = null;
			}

			var channels = _recorderSetting.Stereo ? 2 : 1;
			// Bytes in five minutes of audio: 48000 × 3 bytes × 2 channels = 288000 per second for
			// stereo, × 300 = 86,400,000; mono gives 43,200,000.
			var sampleLength = 48000 * 24 / 8*channels * 60 * _splitMinuteLength;

			if (reCreateWav)
			{
				var header = CreateWaveHeader(channels, 24, sampleLength);
				if (_recorderSetting.WavFiveMinAlign)
					_wavStream = new TimeAlignedFileLengthSplitterFileStream(_recorderSetting.WavDestinationDirectory, _recorderSetting.FileName, "wav", header, 48000 * 24 / 8 * channels, cf);
				else 
					_wavStream = new FileLengthSplitterFileStream(_recorderSetting.WavDestinationDirectory, _recorderSetting.FileName, "wav", sampleLength, header, cf);
				_destinationStream.AttachStream(_wavStream);
			}
			if (reCreateMp3)
			{
				var mp3Settings = new Mp3ConversionSettings();
				mp3Settings.Bitrate = _recorderSetting.Mp3Settings.Bitrate;
				mp3Settings.SampleRate = Mp3ConversionSettings.Mp3SampleRate.Rate44Khz;
				mp3Settings.EncodeQuality = _recorderSetting.Mp3Settings.EncodeQuality;
				mp3Settings.VoiceEncodeMode = _recorderSetting.Mp3Settings.VoiceEncodeMode;
				mp3Settings.CopyRight = false;
				mp3Settings.IsOriginal = true;
				// Bytes per second of MP3 output, rounded down to whole frames; if Bitrate casts
				// to 128 this starts at 16000.
				int mp3ChunkLength = ((int)_recorderSetting.Mp3Settings.Bitrate * 1000 / 8);
				mp3ChunkLength -= mp3ChunkLength % mp3Settings.FrameSize;
				if (_recorderSetting.Mp3FiveMinAlign)
					_mp3Stream = new TimeAlignedFileLengthSplitterFileStream(_recorderSetting.Mp3DestinationDirectory, _recorderSetting.FileName, "mp3", new byte[0], mp3ChunkLength, cf);
				else
					_mp3Stream = new FileLengthSplitterFileStream(_recorderSetting.Mp3DestinationDirectory, _recorderSetting.FileName, "mp3", mp3ChunkLength * 60 * _splitMinuteLength, new byte[0], cf);
				_latestMp3SettingApplied = _recorderSetting.Mp3Settings;
				// The converter encodes the same 24-bit 48 kHz feed and writes to the MP3
				// splitter; only the converter is attached to the sink.
				_mp3StreamConvertor = new WavToMp3StreamWriter(new WaveFormat((short)channels, 24, 48000), mp3Settings, _mp3Stream);
				_destinationStream.AttachStream(_mp3StreamConvertor);
			}
		}

		void freeSpaceManager_NoFreeSpace(object sender, DriveSpaceEventArgs e)
		{
			ApplyDriveInfoForNoSpace(e.DriveInfo);
		}

		void freeSpaceManager_DriveSpaceWarning(object sender, DriveSpaceEventArgs e)
		{
			ApplyDriveInfoForWarning(e.DriveInfo);
		}

		/// <summary>
		/// Clears both space flags for every destination on the drive, whether or not that format
		/// is enabled.
		/// </summary>
		void freeSpaceManager_NormalDriveSpace(object sender, DriveSpaceEventArgs e)
		{
			if (_recorderSetting.Mp3DestinationDirectory.StartsWith(e.DriveInfo.Name, StringComparison.OrdinalIgnoreCase))
			{
				SetOrClearDetail(RecorderStateDetail.CriticalMp3DiskSpace, false);
				SetOrClearDetail(RecorderStateDetail.InsufficientMp3DiskSpace, false);
			}
			if (_recorderSetting.WavDestinationDirectory.StartsWith(e.DriveInfo.Name, StringComparison.OrdinalIgnoreCase))
			{
				SetOrClearDetail(RecorderStateDetail.CriticalWaveDiskSpace, false);
				SetOrClearDetail(RecorderStateDetail.InsufficientWavDiskSpace, false);
			}
		}

		/// <summary>
		/// Replaces the device only when there is none or the channel changed. A change in Stereo
		/// alone leaves the device in place, and the channel count is applied when the next
		/// recording begins.
		/// </summary>
		private void ApplyCriticalSettings()
		{
			if (_internalRecorder != null && _internalRecorder.Status == AudioUnitStatus.Recording)
				throw new InvalidOperationException("Cannot Apply critical settings while recorder is recording.");
			// recreate Input
			if (_internalRecorder == null || !_internalRecorder.Channel.Equals(_recorderSetting.RecordChannel))
			{
				if (_internalRecorder != null)
				{
					// Unhooked before disposal so the old device cannot call back into this
					// recorder.
					_internalRecorder.StatusChanged -= new EventHandler<StatusChangedEventArgs>(internalRecorder_StatusChanged);
					_internalRecorder.Dispose();
				}
				_internalRecorder = new DirectSoundRecorder(98304, 8,
					(DirectSoundChannel)_recorderSetting.RecordChannel, Application.OpenForms[0]);
				_internalRecorder.StatusChanged += new EventHandler<StatusChangedEventArgs>(internalRecorder_StatusChanged);
				_internalRecorder.SetMonitorParameters(AudioLogger.Recorder.Setting.Setting.Current.MonitorChannel, DaldaRa.Monitor.DefaultBufferSize,
					Application.OpenForms[0].Handle);
				// Subscribers holding InternalRecorder must re-read it after this event.
				OnInternalRecorderChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// The first call creates the scheduler and the two durable jobs, which carry this recorder
		/// in their data maps; later calls only drop the old triggers. Each table item with at
		/// least one day gets a start trigger and an end trigger.
		/// </summary>
		private void ConfigureQuartz()
		{
			if (_scheduler == null)
			{
				_scheduler = _schedFact.GetScheduler().Result;
				JobDetailImpl startJob = new JobDetailImpl("startJob", _triggerGroupName, typeof(StartJob));
				JobDetailImpl endJob = new JobDetailImpl("endJob", _triggerGroupName, typeof(EndJob));
				startJob.Durable = endJob.Durable = true;
				startJob.JobDataMap["Recorder"] = endJob.JobDataMap["Recorder"] = this;
				_scheduler.AddJob(endJob, false).Wait();
				_scheduler.AddJob(startJob, false).Wait();
			}
			else
			{
				DeleteQuartzTriggers();
			}
			if (_recorderSetting.TimeTable.IsLogicallyTwentyFourHour())
				return;
			var triggerCounter = 1;
			foreach (var ti in _recorderSetting.TimeTable.Items.Where(p => p.Days.Any(q => q)))
			{
				var startTrigger = new CronTriggerImpl("startTrigger" + triggerCounter, _triggerGroupName, "startJob", _triggerGroupName,
				                                   GetCronByTimeSpan(ti.Start, ti.AllWeekDays ? null : ti.Days), TimeZoneInfo.Local);
				// A start time missed while the scheduler was paused or busy is not fired late;
				// StartRecordingIfMidTime covers a start inside a running span.
				startTrigger.MisfireInstruction = MisfireInstruction.CronTrigger.DoNothing;
				_scheduler.ScheduleJob(startTrigger).Wait();
				bool[] notDays = null;
				// When Start equals End, the end trigger fires on the days the item is not ticked;
				// for example 08:00–08:00 on Monday stops at 08:00 on the other six days.
				if (ti.Start == ti.End)
				{
					notDays = ti.Days.Select(d => !d).ToArray();
				}
				if (notDays == null || !_recorderSetting.TimeTable.IsLogicallyTwentyFourHour())
				{
					var endTrigger = new CronTriggerImpl("EndTrigger" + triggerCounter, _triggerGroupName, "endJob", _triggerGroupName,
													 GetCronByTimeSpan(ti.End, notDays));
					_scheduler.ScheduleJob(endTrigger).Wait();
				}
				++triggerCounter;
			}
			_scheduler.Start().Wait();
		}

		/// <summary>
		/// Builds a Quartz cron string of seconds, minutes, hours, any day-of-month, every month
		/// and the ticked weekdays; 08:30:00 for every day gives "0 30 8 ? * *", and ticking
		/// Saturday and Monday gives "0 30 8 ? * SAT,MON". No ticked day returns null.
		/// </summary>
		private string GetCronByTimeSpan(TimeSpan timeSpan, bool[] daysOfWeekBeginAtSat)
		{
			var days = "*";
			if (daysOfWeekBeginAtSat != null)
			{
				if (!daysOfWeekBeginAtSat.Any(p => p))
					return null;
				days = string.Join(",", _cronWeekDays.Where((it, i) => daysOfWeekBeginAtSat[i]).ToArray());
			}

			return string.Format("{2} {1} {0} ? * {3}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds , days); 
		}

		/// <summary>
		/// Only triggers are removed; the durable jobs stay stored for the next ConfigureQuartz.
		/// </summary>
		private void DeleteQuartzTriggers()
		{
			foreach (var name in _scheduler.GetTriggerKeys(GroupMatcher<TriggerKey>.GroupEquals(_triggerGroupName)).Result)
				_scheduler.UnscheduleJob(name).Wait();
		}

		/// <summary>
		/// Needs a live, idle device, a non-Dead level and at least one attached file stream.
		/// </summary>
		private void StartRecordingIfMidTime()
		{
			if (_internalRecorder == null || _internalRecorder.Status == AudioUnitStatus.Recording || StateLevel == RecorderStateLevel.Dead || (_mp3Stream == null && _wavStream == null))
				return;
			if (IsInRecordingScheduleTimeSpan())
				StartRecording();
		}

		private bool IsInRecordingScheduleTimeSpan()
		{
			if (_recorderSetting.TimeTable.IsLogicallyTwentyFourHour())
				return true;
			else
			{
				//Here I check the days  compatible with the Cron trigger - Sat(0) - Sun (1) - ... - Fri(6)//DateTime.Now.DayOfWeek has values from Sun(0) to Sat(6) 
				var todayDayOfWeek = ((int)DateTime.Now.DayOfWeek + 1) % 7;
				var yesterdayDayOfWeek = ((int)DateTime.Now.AddDays(-1).DayOfWeek + 1) % 7;
				var time = DateTime.Now.TimeOfDay;
				// An item matches when today is ticked and the time is inside Start..End, or it
				// spans midnight and has started; or yesterday is ticked and a midnight-spanning
				// item has not yet ended. Example: 22:00–06:00 ticked Monday matches Tuesday 03:00
				// through the yesterday branch.
				return 0 < _recorderSetting.TimeTable.Items.Where(i => i.Days[todayDayOfWeek] && (i.Start <= time && i.End > time || i.SpansToNextDay && i.Start <= time)
					|| (i.Days[yesterdayDayOfWeek] && (i.SpansToNextDay && time < i.End))).Count();
			}
		}

		/// <summary>
		/// Called after scheduling and level changes; a running capture stops when the clock is
		/// outside every item or the level is Dead.
		/// </summary>
		private void StopRecorderIfRequired()
		{
			if (_internalRecorder == null || _internalRecorder.Status == AudioUnitStatus.Stopped)
				return;
			if (!IsInRecordingScheduleTimeSpan() || StateLevel == RecorderStateLevel.Dead)
				StopRecording();
		}


		/// <summary>
		/// Builds the header written at the top of each WAV file, with the RIFF/format chunk, the
		/// bext chunk and the data chunk preamble in that order. sampleLength is the five-minute
		/// size from ReflectSettingInStreams.
		/// </summary>
		private static
			byte[] CreateWaveHeader(int channels, int bitsPerSample, long sampleLength)
		{
			byte[] riff, bext, data;

			var bextChunk = new BWFChunk(48000);
			bextChunk.Description = " ";
			bextChunk.CodingHistory = " ";
			bextChunk.Origination = DateTime.Now;
			bextChunk.Originator = "GALROVEL AudioLogger";
			bextChunk.OriginatorReference = " ";
			bextChunk.Version = 1;
			bext = bextChunk.CreateChunk();
			

			data = WaveHelper.CreateDataChunkPreamble(sampleLength);

			riff = WaveHelper.CreateRiffAndFormatChunks(sampleLength, bextChunk.ChunkSize, 48000, (short)channels, (short)bitsPerSample);

			return CreateHeaderFromChunks(riff, bext, data);
		}

		private static byte[] CreateHeaderFromChunks(params byte[][] chunksInOrder)
		{
			var ms = new MemoryStream();
			foreach (var chunk in chunksInOrder)
				ms.Write(chunk, 0, chunk.Length);
			return ms.ToArray();
		}

		/// <summary>
		/// Tests write access by creating and removing a probe subfolder, or the destination itself
		/// when it does not exist; only that last folder is deleted, not any parents created with
		/// it. Any exception means false.
		/// </summary>
		private bool CanCreateFolder(string dest)
		{
			try
			{
				if (Directory.Exists(dest))
				{
					var g = Path.Combine(dest, "TestDirectoryName_xl32098420");
					Directory.CreateDirectory(g);
					Directory.Delete(g);
					return true;
				}
				else
				{
					Directory.CreateDirectory(dest);
					Directory.Delete(dest);
					return true;
				}
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region raisers
		/// <summary>
		/// Raises the PflEnabledChanged event
		/// </summary>
		protected virtual void OnPflEnabledChanged()
		{
			PflEnabledChanged.RaiseEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the InternalRecorderChanged event
		/// </summary>
		protected virtual void OnInternalRecorderChanged(EventArgs e)
		{
			InternalRecorderChanged.RaiseEvent(this, e);
		}

		/// <summary>
		/// Raises the StateLevelChanged event
		/// </summary>
		protected virtual void OnStateLevelChanged(EventArgs e)
		{
			StateLevelChanged.RaiseEvent(this, e);
		}

		/// <summary>
		/// Raises the StateDetailsChanged event
		/// </summary>
		protected virtual void OnStateDetailsChanged(EventArgs e)
		{
			StateDetailsChanged.RaiseEvent(this, e);
		}

		/// <summary>
		/// Raises the SettingsChanged event
		/// </summary>
		protected virtual void OnSettingsChanged(EventArgs e)
		{
			SettingsChanged.RaiseEvent(this, e);
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Unhooks from the free-space manager, removes this recorder's triggers and shuts down its
		/// scheduler before stopping and releasing the device. InternalRecorderChanged is raised
		/// even when there was no device.
		/// </summary>
		public void Dispose()
		{
			_freeSpaceManager.DriveSpaceWarning -= new EventHandler<DriveSpaceEventArgs>(freeSpaceManager_DriveSpaceWarning);
			_freeSpaceManager.NoFreeSpace -= new EventHandler<DriveSpaceEventArgs>(freeSpaceManager_NoFreeSpace);
			_freeSpaceManager.NormalDriveSpace -= new EventHandler<DriveSpaceEventArgs>(freeSpaceManager_NormalDriveSpace);
			_freeSpaceManager = null;

			if (_scheduler != null)
			{
				DeleteQuartzTriggers();
				_scheduler.Shutdown().Wait();
			}

			if (_internalRecorder != null)
			{
				_internalRecorder.StatusChanged -= new EventHandler<StatusChangedEventArgs>(internalRecorder_StatusChanged);
				StopRecording();
				_internalRecorder.Dispose();
				_internalRecorder = null;
			}
			OnInternalRecorderChanged(EventArgs.Empty);
		}

		/// <summary>
		/// When the device stops by itself, StopRecording closes the files and turns the meters
		/// off; IsRecordingChanged fires on every status change.
		/// </summary>
		private void internalRecorder_StatusChanged(object sender, EventArgs e)
		{
			if (_internalRecorder == null)
				return;
			if (_internalRecorder.Status == AudioUnitStatus.Stopped)
				StopRecording();
			IsRecordingChanged.RaiseEvent(this, EventArgs.Empty);
		}
		#endregion

		#region class AppliedSettings
		/// <summary>
		/// Snapshot of the last applied settings. Calendar and MonitorChannel are checked only for
		/// null, so the first call always requests a critical apply, and later calls request one
		/// only when the record channel or stereo mode changes.
		/// </summary>
		private class AppliedSettings
		{
			public RecorderSetting RecorderSettings;
			public CalendarMode? Calendar;
			public DaldaRa.Channel MonitorChannel;

			public
				bool NeedCriticalApply(RecorderSetting newSettings)
			{
				if (RecorderSettings == null || Calendar == null || MonitorChannel == null)
					return true;
				else
					return !newSettings.RecordChannel.Equals(RecorderSettings.RecordChannel) || newSettings.Stereo != RecorderSettings.Stereo;
			}

			public
			void NewSettingsApplied(RecorderSetting recorderSettings)
			{
				RecorderSettings = recorderSettings;
				Calendar = AudioLogger.Recorder.Setting.Setting.Current.Calendar;
				MonitorChannel = AudioLogger.Recorder.Setting.Setting.Current.MonitorChannel;
			}
		}
		#endregion

		#region jobs
		/// <summary>
		/// Fired by the start triggers; the recorder comes from the job data map set in
		/// ConfigureQuartz.
		/// </summary>
		private class StartJob : IJob
		{
			#region IJob Members

			public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
			{
				var rec = (Recorder)context.JobDetail.JobDataMap["Recorder"];
				// The last stop dropped the file streams; new ones are made before recording.
				rec.ReflectSettingInStreams();
				rec.StartRecording();
				return System.Threading.Tasks.Task.CompletedTask;
			}

			#endregion
		}

		/// <summary>
		/// Fired by the end triggers; StopRecording also drops the streams, which StartJob rebuilds
		/// at the next start.
		/// </summary>
		private class EndJob : IJob
		{
			#region IJob Members

			public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
			{
				var rec = (Recorder)context.JobDetail.JobDataMap["Recorder"];
				rec.StopRecording();
				return System.Threading.Tasks.Task.CompletedTask;
			}

			#endregion
		}
		#endregion
	}
}
