using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

namespace Witness.Recorder
{
    /// <summary>
    /// Represents a directory.
    /// </summary>
    public class DirectorySize : IDisposable
    {
        /// <summary>
        /// Contains the directory files and their sizes.
        /// </summary>
        private Dictionary<string, long> dictionary = new Dictionary<string, long>();

        /// <summary>
        /// Monitors the file system for changes.
        /// </summary>
        private FileSystemWatcher watcher;

        /// <summary>
        /// Represents the size of the directory.
        /// </summary>
        private long size;

        /// <summary>
        /// Simulates a timer object.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Holds the files that need to be re-calculated.
        /// </summary>
        private List<FileSystemEventArgs> filesToBeProcessed = new List<FileSystemEventArgs>();

        /// <summary>
        /// Builds the running total from a full recursive scan and then starts watching, so the
        /// stored total counts every file present at construction and later events adjust it by
        /// differences.
        /// </summary>
        public DirectorySize(string directoryPath)
        {
            this.DirectoryPath = directoryPath;

            this.watcher = new FileSystemWatcher(directoryPath);
            this.watcher.IncludeSubdirectories = true;

            var directory = new DirectoryInfo(directoryPath);
            // Files created between this scan and the point where events are enabled are missed
            // until a later event names them.
            foreach (var file in (from f in directory.GetFiles("*", SearchOption.AllDirectories) select f).ToList())
            {
                this.dictionary.Add(file.FullName, file.Length);
                this.size += file.Length;
            }

            // Changed events are batched and handled every five seconds, so a file that is written
            // repeatedly is measured once per interval and not on every event.
            this.timer = new Timer(new TimerCallback(this.ProcessFileChange), null, 5000, 5000);

            this.watcher.Changed += new FileSystemEventHandler(this.watcher_Changed);
            this.watcher.Renamed += new RenamedEventHandler(this.watcher_Renamed);
            this.watcher.Created += new FileSystemEventHandler(this.watcher_Created);
            this.watcher.Deleted += new FileSystemEventHandler(this.watcher_Deleted);
            this.watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Gets the current size of the directory.
        /// </summary>
        public long Size
        {
            get
            {
                return this.size;
            }
        }

        /// <summary>
        /// When a file is created, we add the file to the dictionary and increment the directory size.
        /// </summary>
        private void watcher_Created(object sender, FileSystemEventArgs e)
        {
            if (!File.Exists(e.FullPath))
            {
                return;
            }

            var length = 0L;

            lock (this.dictionary)
            {
                var file = new FileInfo(e.FullPath);
                length = file.Length;

                this.dictionary[e.FullPath] = length;

                // A zero-length entry is still recorded so that a later Changed event can find it
                // and add its growth.
                if (length == 0)
                {
                    return;
                }

                // Interlocked is used because the timer callback updates the size without taking
                // the dictionary lock.
                Interlocked.Add(ref this.size, file.Length);
            }

            this.OnSizeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// When a file in renamed, we replace its dictionary entry.
        /// </summary>
        private void watcher_Renamed(object sender, RenamedEventArgs e)
        {
            if (!File.Exists(e.FullPath))
            {
                return;
            }

            // The entry key moves; the size only changes when the rename overwrites a tracked file.
            lock (this.dictionary)
            {
                var file = new FileInfo(e.FullPath);
                long replacedLength;
                if (this.dictionary.TryGetValue(e.FullPath, out replacedLength))
                {
                    Interlocked.Add(ref this.size, -replacedLength);
                }

                this.dictionary.Remove(e.OldFullPath);
                // An overwriting rename replaces the existing entry for the new path.
                this.dictionary[e.FullPath] = file.Length;
            }
        }

        /// <summary>
        /// When a file is deleted, we remove the file from the dictionary and decrement the directory size.
        /// </summary>
        private void watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            lock (this.dictionary)
            {
                long length;

                if (!this.dictionary.TryGetValue(e.FullPath, out length))
                {
                    return;
                }

                // A zero-length entry stays in the dictionary and the total is not touched, so no
                // listener is notified.
                if (length == 0)
                {
                    return;
                }

                Interlocked.Add(ref this.size, -length);
                this.dictionary.Remove(e.FullPath);
            }

            this.OnSizeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// When a file is changed, we first add the file to the list of files to be re-calculated.
        /// </summary>
        private void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Runs on a watcher thread and only queues the event, leaving the reading of lengths
            // to the timer callback.
            lock (this.filesToBeProcessed)
            {
                this.filesToBeProcessed.Add(e);
            }
        }

        /// <summary>
        /// Gets the directory path.
        /// </summary>
        public string DirectoryPath
        {
            get;
            private set;
        }

        /// <summary>
        /// On a timer interval, we go through the files that have changed and re-calculate their size and update the directory size.
        /// </summary>
        private void ProcessFileChange(object dummy)
        {
            FileSystemEventArgs[] filesToBeProcessed;

            lock (this.filesToBeProcessed)
            {
                if (this.filesToBeProcessed.Count == 0)
                {
                    return;
                }

                // Copies and clears the queue while holding the lock, so events that arrive during
                // processing are kept for the next tick.
                filesToBeProcessed = this.filesToBeProcessed.ToArray();
                this.filesToBeProcessed.Clear();
            }

            var sizeReadFileList = new List<String>();

            var oldSize = this.size;
            long oldLength;
            
            foreach (var args in filesToBeProcessed)
            {
                // A single batch often holds several events for one path; each path is measured
                // only once.
                if (sizeReadFileList.Contains(args.FullPath))
                {
                    continue;
                }

                sizeReadFileList.Add(args.FullPath);

                // Only paths already known are measured, so a Changed event for an untracked path
                // has no effect.
                lock (this.dictionary)
                {
                    if (this.dictionary.TryGetValue(args.FullPath, out oldLength))
                    {
                        var file = new FileInfo(args.FullPath);
                        long length;

                        try
                        {
                            length = file.Length;
                        }
                        catch (IOException)
                        {
                            continue;
                        }

                        // Example: a stored length of 1000 and a current length of 1500 give a
                        // difference of 500, which is added to the total.
                        var lengthDiff = length - oldLength;

                        if (lengthDiff != 0)
                        {
                            this.dictionary[args.FullPath] = length;
                            Interlocked.Add(ref this.size, lengthDiff);
                        }
                    }
                }
            }

            // Listeners are notified once per batch, and only when the total actually changed.
            if (oldSize != this.size)
            {
                this.OnSizeChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the size of the directory changes.
        /// </summary>
        public event EventHandler SizeChanged;

        /// <summary>
        /// Raises the <see cref="SizeChanged" /> event when the directory size gets changed.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected virtual void OnSizeChanged(EventArgs e)
        {
            if (this.SizeChanged != null)
            {
                // Handlers run on whichever thread raised the change, either a watcher thread or a
                // timer thread, and never on the UI thread.
                this.SizeChanged(this, e);
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            // Stops the timer first so that no further batch reads the dictionary after it has
            // been cleared.
            this.timer.Dispose();
            this.dictionary.Clear();

            this.watcher.Changed -= new FileSystemEventHandler(this.watcher_Changed);
            this.watcher.Renamed -= new RenamedEventHandler(this.watcher_Renamed);
            this.watcher.Created -= new FileSystemEventHandler(this.watcher_Created);
            this.watcher.Deleted -= new FileSystemEventHandler(this.watcher_Deleted);

            this.watcher.Dispose();
        }
    }
}
