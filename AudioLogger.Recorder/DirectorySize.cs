/*
 * Keeps a running byte total of every file under a directory tree, fed by FileSystemWatcher
 * events. An initial scan runs on a thread-pool thread. The scan and the Created, Renamed and
 * Deleted handlers update fileLengths and size at once, under the fileLengths lock. Changed events
 * are queued and folded in by a timer every 5 seconds. SizeChanged is raised on watcher, pool or
 * timer threads once a change lands. When the directory is missing, the watcher has no path, and
 * the timer, built with only a callback, never fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using Galrovel.Common.Logging;

namespace AudioLogger.Recorder {
	public class DirectorySize :IDisposable {
		FileSystemWatcher watcher;
		/// <summary>
		/// Last known length per full path; also the lock that orders every size update between the
		/// scan and the watcher handlers.
		/// </summary>
		Dictionary<String, Int64> fileLengths = new Dictionary<string, long>();
		long size;
		/// <summary>
		/// Changed events waiting for the timer, guarded by their own lock so the Changed handler
		/// does no file I/O.
		/// </summary>
		List<FileSystemEventArgs> filesToBeProcessed = new List<FileSystemEventArgs>();
		Timer timer;

		public DirectorySize(String directoryPath) {
			DirectoryPath = directoryPath;
			// A destination that cannot be made (its problem shows on the panel) is not watched;
			// its size stays 0.
			if(!Directory.Exists(directoryPath)) {
				watcher = new FileSystemWatcher();
				timer = new Timer(ProcessFileChange);
				return;
			}
			watcher = new FileSystemWatcher(directoryPath);
			watcher.IncludeSubdirectories = true;
			watcher.EnableRaisingEvents = true;
			ThreadPool.QueueUserWorkItem(InitializeFiles);
			timer = new Timer(ProcessFileChange, null, 5000, 5000);
			watcher.Changed += watcher_Changed;
			watcher.Renamed += watcher_Renamed;
			watcher.Created += watcher_Created;
			watcher.Deleted += watcher_Deleted;
		}

		public long Size {
			get { return size; }
		}

		public event EventHandler SizeChanged;
		protected virtual void OnSizeChanged(EventArgs e) {
			if(SizeChanged != null)
				SizeChanged(this, e);
		}

		/// <summary>
		/// fileLengths.Add throws for a path already present, for example one the scan just added,
		/// and the empty catch keeps it from being counted twice. A zero-length file is recorded
		/// but adds nothing and raises no event; its growth arrives later through Changed.
		/// </summary>
		void watcher_Created(object sender, FileSystemEventArgs e) {
			if(!File.Exists(e.FullPath))
				return;

			try {
				lock(fileLengths) {
					var info = new FileInfo(e.FullPath);
					var len = info.Length;
					fileLengths.Add(e.FullPath, len);
					if(len == 0)
						return;
					Interlocked.Add(ref size, info.Length);
				}
				OnSizeChanged(EventArgs.Empty);
			} catch {
			}
		}

		/// <summary>
		/// The old path's length stays in size and now stands for the new path; no SizeChanged is
		/// raised.
		/// </summary>
		void watcher_Renamed(object sender, RenamedEventArgs e) {
			if(!File.Exists(e.FullPath))
				return;

			try {
				lock(fileLengths) {
					var info = new FileInfo(e.FullPath);
					long replaced;
					// A rename over a tracked file drops that file's length from the total.
					if(fileLengths.TryGetValue(e.FullPath, out replaced))
						Interlocked.Add(ref size, -replaced);
					// The old entry is removed and a fresh length is read, so a renamed file that
					// is missing from fileLengths is still added.
					fileLengths.Remove(e.OldFullPath);
					fileLengths[e.FullPath] = info.Length;
				}
			} catch {
			}
		}

		void watcher_Deleted(object sender, FileSystemEventArgs e) {
			long len;
			lock(fileLengths) {
				if(!fileLengths.TryGetValue(e.FullPath, out len) || len == 0)
					return;
				Interlocked.Add(ref size, -len);
				fileLengths.Remove(e.FullPath);
			}
			OnSizeChanged(EventArgs.Empty);
		}
		void watcher_Changed(object sender, FileSystemEventArgs e) {
			lock(filesToBeProcessed)
				filesToBeProcessed.Add(e);
		}

		public string DirectoryPath { get; private set; }

		private void InitializeFiles(object dummy) {
			var dir = new DirectoryInfo(DirectoryPath);
			foreach(FileInfo file in dir.GetFiles("*", SearchOption.AllDirectories)) {
				try {
					lock(fileLengths) {
						if(fileLengths.ContainsKey(file.FullName)) {
							continue;
						}
						fileLengths.Add(file.FullName, file.Length);
						Interlocked.Add(ref size, file.Length);
					}
				} catch {
				}
			}
			OnSizeChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Swaps the queue out under its lock, then reads each distinct path once, so a burst of
		/// writes costs one FileInfo per file per tick. Example: three Changed events for a file
		/// tracked at 100 bytes that is now 300 bytes add 200 to size once, and SizeChanged is
		/// raised once for the whole batch.
		/// </summary>
		private void ProcessFileChange(object dummy) {
			FileSystemEventArgs[] events;
			lock(filesToBeProcessed) {
				if(filesToBeProcessed.Count == 0)
					return;
				events = filesToBeProcessed.ToArray();
				filesToBeProcessed.Clear();
			}
			List<string> processed = new List<string>();
			long prevSize = size;
			foreach(var fileArgs in events) {
				if(processed.Contains(fileArgs.FullPath))
					continue;
				processed.Add(fileArgs.FullPath);

				long previousLength;
				// Paths not yet in fileLengths are ignored here; Created or the initial scan
				// adds them.
				lock(fileLengths) {
					if(!fileLengths.TryGetValue(fileArgs.FullPath, out previousLength) || !File.Exists(fileArgs.FullPath))
						continue;
					try {
						var info = new FileInfo(fileArgs.FullPath);
						long change = info.Length - previousLength;
						if(change == 0)
							continue;
						fileLengths[fileArgs.FullPath] = info.Length;
						Interlocked.Add(ref size, change);
					} catch {
					}
				}
			}
			if(prevSize != size)
				OnSizeChanged(EventArgs.Empty);
		}

		public void Dispose() {
			timer.Dispose();
			fileLengths.Clear();
			watcher.Changed -= watcher_Changed;
			watcher.Renamed -= watcher_Renamed;
			watcher.Created -= watcher_Created;
			watcher.Deleted -= watcher_Deleted;
			watcher.Dispose();
		}
	}
}
