/*
 * Frees disk space on drives that hold registered recording folders. A timer runs Check every 10
 * seconds; for each drive whose free space is under AutoCleanLevelMB it deletes .wav files from
 * dated subfolders, oldest first, until free space reaches WarningLevelMB. Registered paths are
 * kept lower-cased and trimmed, the drive list is rebuilt from them after each change, and a lock
 * on the drive list guards both lists against the timer thread.
 */
namespace Witness.Recorder
{
    using Galrovel.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Witness.Common;
    using Witness.Recorder.Setting;
    using System.Threading;
    using System.Text.RegularExpressions;
    using System.IO;

    public class FreespaceManager
    {
        /// <summary>
        /// Kept in a field so the timer stays referenced; its first tick is immediate, when no
        /// drives are registered yet.
        /// </summary>
        private Timer timer;

        private List<string> registeredPaths = new List<string>();
        private List<DriveInfo> drives = new List<DriveInfo>();

        public FreespaceManager()
        {
            this.timer = new Timer(Check, null, 0, 10000); //check every 10 sec
        }

        /// <summary>
        /// Registers a new directory to the monitor
        /// </summary>
        /// <param name="recordDir"></param>
        public void RegisterDirectory(string recordDir)
        {
            // Normalized so "D:\Rec " and "d:\rec" count as one registration.
            recordDir = recordDir.ToLower().Trim();
            lock (drives)
            {
                if (!registeredPaths.Contains(recordDir))
                    registeredPaths.Add(recordDir);
            }

            PopulateDrives();
        }

        /// <summary>
        /// Unregisters a directory from the monitor
        /// </summary>
        /// <param name="recordDir"></param>
        public void UnregisterDirectory(string recordDir)
        {
            recordDir = recordDir.ToLower().Trim();
            lock (drives)
            {
                registeredPaths.Remove(recordDir);
            }

            PopulateDrives();
        }

        /// <summary>
        /// Rebuilds the list from scratch, adding a DriveInfo for a path's root unless the path
        /// already starts with a listed drive's name.
        /// </summary>
        private void PopulateDrives()
        {
            lock (drives)
            {
                drives.Clear();
                foreach (string s in registeredPaths)
                {
                    bool found = false;
                    foreach (DriveInfo dr in drives)
                    {
                        if (s.StartsWith(dr.Name))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                        drives.Add(new DriveInfo(Path.GetPathRoot(s)));
                }
            }
        }

        private void Check(object dummy)
        {
            // Cleanup runs inside the lock, so registration calls wait until it finishes.
            lock (drives)
            {
                foreach (DriveInfo dr in drives)
                {
                    // The 1024L factors force long arithmetic: 200 MB becomes 209,715,200 bytes,
                    // and levels above 2047 MB don't overflow int.
                    if (dr.TotalFreeSpace < Witness.Recorder.Setting.Setting.Current.AutoCleanLevelMB * 1024L * 1024L)
                    {
                        PerformCleanupForDrive(dr);
                    }
                }
            }
        }

        private Regex reg = new Regex(@"(?<Y>\d{4})-(?<M>\d{2})-(?<D>\d{2})", RegexOptions.IgnoreCase);
        private Regex reg2 = new Regex(@"\d{2}", RegexOptions.IgnoreCase);

        private void PerformCleanupForDrive(DriveInfo dr)
        {
            // Returns early if the drive is no longer below the threshold. The query below takes
            // child folders of this drive's registered folders whose names contain a yyyy-mm-dd
            // pattern, then their children whose names contain two digits, sorted by both names as
            // strings so zero-padded dates come oldest first.
            if (dr.TotalFreeSpace >= Witness.Recorder.Setting.Setting.Current.AutoCleanLevelMB * 1024L * 1024L)
                return;

            //query registered paths
            var pathQuery = registeredPaths.Where(it => it.StartsWith(dr.Name, StringComparison.OrdinalIgnoreCase)) // get registered directory that are in this drive
                .SelectMany(it => Directory.GetDirectories(it), (it, it2) => new { it, it2 }) // get the year directory from the registered directory
                .Where(c => reg.IsMatch(Path.GetFileName(c.it2))) // only select directories that are formatted as a date
                .SelectMany(c => Directory.GetDirectories(c.it2), (c, it3) => new { c, it3 }) // get the month directory from the year directory
                .Where(c => reg2.IsMatch(Path.GetFileName(c.it3))) // only select directories that are formatted as month
                .OrderBy(c => Path.GetFileName(c.c.it2))
                .ThenBy(c => Path.GetFileName(c.it3))
                .Select(c => c.it3); // select the month directory only

            //get directories and sort ascending

            var paths = pathQuery.ToList();

            bool ok = false;
            // Files are deleted one at a time and free space is rechecked after each; with levels
            // of 200 and 800, cleanup starts below 200 MB and stops once 800 MB are free.
            while (paths.Count > 0 && !ok)
            {
                // Any error skips the rest of the current folder; the finally block removes it
                // from the list either way, so the loop always advances.
                try
                {
                    var fls = Directory.GetFiles(paths[0], "*.wav");

                    foreach (string fl in fls)
                    {
                        File.Delete(fl);

                        if (dr.TotalFreeSpace >= Witness.Recorder.Setting.Setting.Current.WarningLevelMB * 1024L * 1024L)
                        {
                            ok = true;
                            break;
                        }
                    }

                    // A folder left with no .wav files is removed with everything still in it, and
                    // its parent too once that has no subfolders.
                    if (Directory.GetFiles(paths[0], "*.wav").Length == 0)
                    {
                        Directory.Delete(paths[0], true);
                        //directory deleted. delete parent if empty
                        var year = Path.GetDirectoryName(paths[0]);
                        if (Directory.GetDirectories(year).Length == 0)
                            Directory.Delete(year, true);
                    }
                }
                catch { }
                finally
                {
                    paths.RemoveAt(0);
                }
            }
        }
    }
}
