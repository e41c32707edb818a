/*
 * Watches free space on the drives that hold the recorders' destination folders, and deletes old
 * recordings to keep space and per-day quotas. A timer runs Check every 8 seconds. Check first
 * trims each enabled recorder's folders to its daily quota. It then classifies each drive as
 * Normal, Warning or NoSpace, raising the matching event once per change of state. When space is
 * very low it also queues a weighted cleanup of the oldest wav and mp3 files. Recordings sit under
 * destination/yyyy-MM-dd/HH/name-mm-ss.wav or .mp3, and both cleanups work oldest first by folder
 * and file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Globalization;
using System.Text.RegularExpressions;

using Galrovel.Common;
using Galrovel.Common.Logging;

using AudioLogger.Common.Data.Entities;
using AudioLogger.Common.Data.DomainModel;
using AudioLogger.Recorder.Setting;

namespace AudioLogger.Recorder {
	public class FreespaceManager {
		private readonly Timer _timer;

		/// <summary>
		/// Year strings whose first two digits are 15 or less, such as 1402, are read with this
		/// calendar; others, such as 2024, with the Gregorian en-US one.
		/// </summary>
		private readonly CultureInfo _persianCulture = new PersianCulture("fa-IR", false);
		private readonly CultureInfo _gregorianCulture = new CultureInfo("en-US", false);


		public event EventHandler<DriveSpaceEventArgs> NoFreeSpace;
		public event EventHandler<DriveSpaceEventArgs> DriveSpaceWarning;
		public event EventHandler<DriveSpaceEventArgs> NormalDriveSpace;

		public FreespaceManager() {
			// The first check runs at once, then every 8000 ms on thread-pool threads, so the
			// space events are raised there too.
			_timer = new Timer(Check, null, 0, 8*1000);
		}

		/// <summary>
		/// Drives and directories with a cleanup still running; a new tick skips them rather than
		/// starting a second pass.
		/// </summary>
		readonly List<DriveInfo> _autoCleanupInProgressDrives = new List<DriveInfo>();
		readonly List<string> _dailyQuotaInProgressDirectories = new List<string>();

		readonly Regex _regDayDirectory = new Regex(@"(?<Y>\d{4})-(?<M>\d{2})-(?<D>\d{2})", RegexOptions.IgnoreCase);
		readonly Regex _regHourDirectory = new Regex(@"\d{2}", RegexOptions.IgnoreCase);
		readonly Regex _dayDirectoryNameRegex = new Regex(@"\d{4}-\d{2}-\d{2}$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		/// <summary>
		/// Example: a path ending in \1402-05-10\14\line1-30-15.wav yields Year 1402, Month 05, Day
		/// 10, Hour 14, Min 30, Sec 15; the date comes from the folders and only minutes and
		/// seconds from the file name.
		/// </summary>
		readonly Regex _fileNameRegex = new Regex(@"[\\/](?<Year>\d{4})-(?<Month>\d{2})-(?<Day>\d{2})[\\/](?<Hour>\d{2})[\\/].+-(?<Min>\d{2})-(?<Sec>\d{2})\.(wav|mp3)$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline);
		/// <summary>
		/// Holds only drives in Warning or NoSpace; a drive returning to Normal is removed.
		/// </summary>
		readonly Dictionary<string, DriveState> _driveStates = new Dictionary<string, DriveState>();
		/// <summary>
		/// Matches on the drive letter only, case-insensitively (elsewhere on the whole mount point,
		/// as every one starts with "/"); drives with no stored state count as Normal.
		/// </summary>
		public DriveState GetDriveState(string driveName) {
			if(Path.DirectorySeparatorChar != '\\') return _driveStates.ContainsKey(driveName) ? _driveStates[driveName] : DriveState.Normal;
			foreach(var e in _driveStates)
				if(String.Compare(e.Key.Substring(0, 1), driveName.Substring(0, 1), true) == 0)
					return e.Value;
			return DriveState.Normal;
		}

		public DriveInfo[] GetDriveInfosByState(DriveState state) {
			return (
				from dr in GetAllDriveInfos()
				where GetDriveState(dr.Name) == state
				select dr
			).ToArray();
		}

		private void Check(object dummy) {
			CheckDailyQuota();
			foreach(var drv in GetAllDriveInfos()) {
				DriveState prev, currentState = DriveState.Normal;
				// The NoSpace floor in bytes is 30 MB or 5 MB per recording recorder, whichever is
				// larger: 8 recorders recording give 40 MB, 3 give 30 MB.
				var noFreeSpaceMinLevel = Math.Max(30, RecorderBuilder.Instance.GetAvailableRecorders().Count(r => r.IsRecording) * 5) * 1024L * 1024L;
				if(drv.TotalFreeSpace < noFreeSpaceMinLevel) {
					if(Setting.Setting.Current.EnableAutoCleanup)
						ThreadPool.QueueUserWorkItem(o => PerformCleanupForDrive((DriveInfo)o), drv);
					if(drv.TotalFreeSpace < 20*1024*1024) {
						currentState = DriveState.NoSpace;
						// Events fire only on a change of state, so each is raised once per
						// transition. The state is stored first, so a recorder subscribing
						// meanwhile finds it (see Recorder's constructor).
						if(!_driveStates.TryGetValue(drv.Name, out prev) || prev != currentState) {
							_driveStates[drv.Name] = currentState;
							OnNoFreeSpace(new DriveSpaceEventArgs(drv));
						}
					} else {
						currentState = DriveState.Warning;
						if(!_driveStates.TryGetValue(drv.Name, out prev) || prev != currentState) {
							_driveStates[drv.Name] = currentState;
							OnDriveSpaceWarning(new DriveSpaceEventArgs(drv));
						}
					}

				} else if(drv.TotalFreeSpace < Setting.Setting.Current.WarningLevelMB*1024L*1024L) {
					currentState = DriveState.Warning;
					if(!_driveStates.TryGetValue(drv.Name, out prev) || prev != currentState) {
						_driveStates[drv.Name] = currentState;
						OnDriveSpaceWarning(new DriveSpaceEventArgs(drv));
					}
				} if(currentState == DriveState.Normal) {
					if(_driveStates.ContainsKey(drv.Name)) {
						_driveStates.Remove(drv.Name);
						OnNormalDriveSpace(new DriveSpaceEventArgs(drv));
					}
				}

			}
		}

		/// <summary>
		/// The drive that holds a path: its letter on Windows, elsewhere the longest mount point the
		/// path lies under (Mono's DriveInfo names "/" for any path).
		/// </summary>
		public static DriveInfo GetDrive(string path) {
			if(Path.DirectorySeparatorChar == '\\') return new DriveInfo(path.Substring(0, 1));
			// The trailing slash keeps /mnt/recx from matching a mount at /mnt/rec; with mounts /
			// and /mnt/rec, the path /mnt/rec/wav resolves to /mnt/rec, the longest.
			var full = Path.GetFullPath(path).TrimEnd('/') + "/";
			return DriveInfo.GetDrives().Where(d => full.StartsWith(d.Name.TrimEnd('/') + "/")).OrderBy(d => d.Name.Length).Last();
		}

		private IEnumerable<DriveInfo> GetAllDriveInfos() {
			if(Setting.Setting.Current.Recorders == null) return Enumerable.Empty<DriveInfo>();
			// The drives of the enabled destination paths, de-duplicated by name.
			return from it in (from r in Setting.Setting.Current.Recorders
													where r.WavEnabled && !r.WavDestinationDirectory.IsEmpty()
													select GetDrive(r.WavDestinationDirectory).Name)
							.Concat(from r in Setting.Setting.Current.Recorders
											where r.Mp3Enabled && !r.Mp3DestinationDirectory.IsEmpty()
											select GetDrive(r.Mp3DestinationDirectory).Name)
							.Distinct()
							select GetDrive(it);
		}

		/// <summary>
		/// Runs on the timer thread before the drive checks, for enabled recorders only; a quota is
		/// a number of days, and null or 0 turns it off, as does a destination folder that does not
		/// exist.
		/// </summary>
		private void CheckDailyQuota() {
			if(Setting.Setting.Current.Recorders != null) {
				foreach(var recorderSetting in Setting.Setting.Current.Recorders) {
					if(!recorderSetting.Enabled)
						continue;

					if(recorderSetting.WavDailyQuota != null && recorderSetting.WavDailyQuota >= 1 &&
						Directory.Exists(recorderSetting.WavDestinationDirectory)) {
						PerformDailyQuotaCleanup(recorderSetting.WavDestinationDirectory, recorderSetting.WavDailyQuota.Value, "wav");
					}
					if(recorderSetting.Mp3DailyQuota != null && recorderSetting.Mp3DailyQuota >= 1 &&
						Directory.Exists(recorderSetting.Mp3DestinationDirectory)) {
						PerformDailyQuotaCleanup(recorderSetting.Mp3DestinationDirectory, recorderSetting.Mp3DailyQuota.Value, "mp3");
					}
				}
			}
		}

		private void PerformDailyQuotaCleanup(string directoryPath, uint dailyQuota, string fileExtension) {
			// Paths are compared case-insensitively, so overlapping ticks do not trim the same
			// folder together.
			if(_dailyQuotaInProgressDirectories.Any(it => it.ToLower() == directoryPath.ToLower()))
				return;
			_dailyQuotaInProgressDirectories.Add(directoryPath);
			try {
				var allDirs = Directory.GetDirectories(directoryPath);
				var dayDirs = allDirs.Where(d => _dayDirectoryNameRegex.IsMatch(d)).OrderBy(d => d).ToList();
				if(dayDirs.Count < 1) return;
				// dayDirs is sorted by name (Linux lists folders unsorted), so index 0 is the oldest
				// day.
				var dirDate = GetDateFromDirectory(dayDirs[0]);
				var currentDate = DateTime.Today;
				// Deletes whole day folders more than dailyQuota days before today, oldest first,
				// stopping at the first one within range. Example with quota 7 and today June 20:
				// a June 10 folder (10 days) is deleted, a June 13 folder (7 days) is kept.
				while(dayDirs.Count > 0 && (uint)currentDate.Subtract(dirDate).TotalDays > dailyQuota) {
					try {
						Directory.Delete(dayDirs[0], true);
					} catch {
					}
					dayDirs.RemoveAt(0);
					if(dayDirs.Count > 0)
						dirDate = GetDateFromDirectory(dayDirs[0]);
				}
				// The per-file trim below runs only when more day folders than quota days remain.
				if(dayDirs.Count <= dailyQuota) return;
				// Newest day folder, highest two-digit hour folder in it by name; its newest
				// parseable file date is found by walking file names from last to first.
				var hourDir = Directory.GetDirectories(dayDirs.Last()).OrderBy(d => d).Reverse().Where(dHour => Regex.IsMatch(dHour, @"[\\/]\d{2}$")).FirstOrDefault();
				if(hourDir == null) return;

				var newestFileDate =
					Directory.GetFiles(hourDir, "*." + fileExtension).OrderBy(f => f).Reverse().Select(GetDateFromFile).Where(fDate => fDate != DateTime.MinValue).FirstOrDefault();
				if(newestFileDate == DateTime.MinValue)
					return;
				// Only the oldest day folder is trimmed in one pass. Its files go in name order
				// until one lies within dailyQuota days of the newest recording, for example
				// before June 17 10:00 when the newest is June 20 10:00 and the quota is 3. Hour
				// folders emptied before the stop, then an empty day folder, are removed.
				var dirs = Directory.GetDirectories(dayDirs[0]).OrderBy(d => d);
				var quotaReached = false;
				foreach(var d in dirs) {
					foreach(var file in Directory.GetFiles(d, "*." + fileExtension).OrderBy(f => f)) {
						var date = GetDateFromFile(file);
						if(date == DateTime.MinValue) {
							continue;
						}

						if(newestFileDate.Subtract(date).TotalDays < dailyQuota) {
							quotaReached = true;
							break;
						}
						try {
							File.Delete(file);
						} catch {
						}
					}
					if(quotaReached)
						break;
					if(Directory.GetFiles(d).Length == 0 && Directory.GetDirectories(d).Length == 0) {
						try {
							Directory.Delete(d);
						} catch {
						}
					}
				}
				if(Directory.GetDirectories(dayDirs[0]).Length == 0 && Directory.GetFiles(dayDirs[0]).Length == 0) {
					try {
						Directory.Delete(dayDirs[0]);
					} catch {
					}
				}
			} finally {
				_dailyQuotaInProgressDirectories.Remove(directoryPath);
			}
		}

		/// <summary>
		/// DateTime.MinValue means the path has no usable recording date, because it fails the
		/// pattern or the parse fails; callers skip such files.
		/// </summary>
		private DateTime GetDateFromFile(string filePath) {
			var m = _fileNameRegex.Match(filePath);
			if(!m.Success)
				return DateTime.MinValue;
			var sFormat = string.Format("{0}-{1}-{2} {3}:{4}:{5}", m.Groups["Year"], m.Groups["Month"], m.Groups["Day"], m.Groups["Hour"], m.Groups["Min"], m.Groups["Sec"]);
			var culture = int.Parse(sFormat.Substring(0, 2)) > 15 ? _gregorianCulture : _persianCulture;
			DateTime date;
			if(!DateTime.TryParseExact(sFormat, "yyyy-MM-dd HH:mm:ss", culture, DateTimeStyles.None, out date))
				return DateTime.MinValue;
			return date;
		}

		private DateTime GetDateFromDirectory(string directoryName) {
			directoryName = Path.GetFileName(directoryName);
			var culture = int.Parse(directoryName.Substring(0, 2)) > 15 ? _gregorianCulture : _persianCulture;
			return DateTime.ParseExact(directoryName, "yyyy-MM-dd", culture);
		}

		/// <summary>
		/// Splits spaceToFree into file counts, treating each mp3 as 6 MiB and each wav as 14 times
		/// that, with mp3 weighted 10 to 1. Count times size, summed over both kinds, comes to
		/// about spaceToFree. Example: 84 MiB to free with only mp3 files gives ceil(84 / 6) = 14
		/// mp3 and no wav; with only wav files it gives round(84 / 84) = 1 wav.
		/// </summary>
		private void CalculateNumberOfFilesToDelete(double spaceToFree, int waveFileCount, int mp3FileCount, out int waveCountToDelete, out int mp3CountToDelete) {
			if(waveFileCount + mp3FileCount == 0) {
				waveCountToDelete = mp3CountToDelete = 0;
			} else {
				const double wavWeight = 1;
				const double mp3Weight = 10;

				const double mp3FileBytes = 6*1024*1024;
				const double wavFileBytes = 14*mp3FileBytes;

				double divider = (Math.Pow(mp3FileBytes, 2)*mp3FileCount*mp3Weight + Math.Pow(wavFileBytes, 2)*waveFileCount*wavWeight);

				mp3CountToDelete = (int)Math.Ceiling((spaceToFree*mp3FileBytes*mp3FileCount*mp3Weight) / divider);
				waveCountToDelete = (int)Math.Round((spaceToFree*wavFileBytes*waveFileCount*wavWeight) / divider);
			}
		}

		private IEnumerable<string> EnumerateFiles(IEnumerable<string> directories, string extension) {
			return
					from d in directories
					from f in Directory.GetFiles(d, "*." + extension)
					where _fileNameRegex.IsMatch(f)
					select f;
		}

		/// <summary>
		/// Yields hour folders of the record folders on the given drive, ordered by day name and
		/// then hour name, so the oldest recordings come first.
		/// </summary>
		private IEnumerable<string> EnumerateDayDirectories(IEnumerable<string> recordFolders, DriveInfo dr) {
			return
				from it in recordFolders
				where !it.IsEmpty() && Directory.Exists(it)
				where it.StartsWith(dr.Name, StringComparison.OrdinalIgnoreCase)
				from di in Directory.GetDirectories(it)
				where _regDayDirectory.IsMatch(Path.GetFileName(di))
				from dh in Directory.GetDirectories(di)
				where _regHourDirectory.IsMatch(Path.GetFileName(dh))
				orderby Path.GetFileName(di), Path.GetFileName(dh)
				select dh;
		}

		/// <summary>
		/// Returns true only when it removed the folder, which lets the caller try the parent next.
		/// </summary>
		private bool DeleteDirectoryIfEmpty(string directory) {
			if(Directory.Exists(directory) && Directory.GetFiles(directory).Length == 0 && Directory.GetDirectories(directory).Length == 0) {
				Directory.Delete(directory);
				return true;
			}
			return false;
		}

		private void PerformCleanupForDrive(DriveInfo dr) {
			// Matched on the first character of the drive name, so off Windows, where every mount
			// point starts with /, only one drive cleanup runs at a time.
			if(_autoCleanupInProgressDrives.Any(it => it.Name.ToLower()[0] == dr.Name.ToLower()[0]))
				return;
			_autoCleanupInProgressDrives.Add(dr);
			try {
				// Aims to bring free space back up to the warning level: with a 500 MB level and
				// 25 MB free it frees 475 MB.
				var spaceToFree = Setting.Setting.Current.WarningLevelMB*1024L*1024L - dr.TotalFreeSpace;
				if(!(spaceToFree > 0 && Setting.Setting.Current.Recorders != null && Setting.Setting.Current.Recorders.Any())) return;

				var allWav = EnumerateDayDirectories(Setting.Setting.Current.Recorders.Select(rec => rec.WavDestinationDirectory), dr);
				var allMp3 = EnumerateDayDirectories(Setting.Setting.Current.Recorders.Select(rec => rec.Mp3DestinationDirectory), dr);
				int waveToDelete, mp3ToDelete;
				// Each hour folder is counted as 12 files.
				CalculateNumberOfFilesToDelete(spaceToFree, allWav.Count()*12, allMp3.Count()*12, out waveToDelete, out mp3ToDelete);

				if(waveToDelete + mp3ToDelete == 0)
					return;

				// Takes from the oldest hour folders first; the sequence is lazy, so files are
				// listed while deletion proceeds.
				var allFilesToDelete = EnumerateFiles(allWav, "wav").Take(waveToDelete).Concat(EnumerateFiles(allMp3, "mp3").Take(mp3ToDelete));
				foreach(var file in allFilesToDelete) {
					try {
						File.Delete(file);
						//parent directory
						var dir = Path.GetDirectoryName(file);
						// The hour folder is removed if the deletion emptied it, and then its day
						// folder if that is empty too.
						if(DeleteDirectoryIfEmpty(dir))
							DeleteDirectoryIfEmpty(Path.GetDirectoryName(dir));
					} catch {
					}
				}
			} finally {
				_autoCleanupInProgressDrives.Remove(dr);
			}
		}

		protected virtual void OnNoFreeSpace(DriveSpaceEventArgs e) {
			NoFreeSpace.RaiseEvent(this, e);
		}

		protected virtual void OnDriveSpaceWarning(DriveSpaceEventArgs e) {
			DriveSpaceWarning.RaiseEvent(this, e);
		}

		protected virtual void OnNormalDriveSpace(DriveSpaceEventArgs e) {
			NormalDriveSpace.RaiseEvent(this, e);
		}
	}

	public class DriveSpaceEventArgs :EventArgs {
		public DriveInfo DriveInfo { get; private set; }

		public DriveSpaceEventArgs(DriveInfo drive) {
			DriveInfo = drive;
		}
	}
}
