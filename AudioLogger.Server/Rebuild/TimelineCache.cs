/*
 * Keeps built Timeline objects in a shared list so that repeated requests with the same recorder
 * directories, dates and strategy reuse one instance. A background thread wakes every
 * TimeoutMilliseconds and drops entries at least that old, and lookups also ignore entries past
 * the timeout. Age counts from when an entry was created, so a hit does not extend it. All access
 * to the list happens under a lock on the list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AudioLogger.Common;
using System.Threading;

namespace AudioLogger.Server.Rebuild
{
    public static class TimelineCache
    {
        private static List<CachedItem> cachedItems = new List<CachedItem>();
        /// <summary>
        /// Started by the static constructor; as a background thread it does not keep the process
        /// alive.
        /// </summary>
        private static Thread cleanerThread = new Thread(new ThreadStart(ClearExpiredItems));

        public static int TimeoutMilliseconds { get; set; }

        static TimelineCache()
        {
            TimeoutMilliseconds = Properties.Settings.Default.TimelineCacheExpirationDuration;

            cleanerThread.IsBackground = true;
            cleanerThread.Start();
        }
        
        private static void ClearExpiredItems()
        {
            while (true)
            {
                // The sleep length is read again on each pass, so a changed TimeoutMilliseconds
                // applies from the next wake-up.
                System.Threading.Thread.Sleep(TimeoutMilliseconds);
                lock (cachedItems)
                {
                    var now = DateTime.Now;
                    // ToArray collects the matches first, since the list cannot be changed while
                    // Where is enumerating it.
                    var expiredItems = cachedItems.Where(item => now.Subtract(item.DateCached).TotalMilliseconds >= TimeoutMilliseconds).ToArray();
                    foreach (var item in expiredItems)
                    {
                        cachedItems.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// A hit needs the same set of directories (the recorder's and their backups) in any order,
        /// the same start and end dates and the same strategy.
        /// </summary>
        public static Timeline GetTimeLine(Recorder recorder, DateTime startDate, DateTime endDate, RebuildStrategy strategy)
        {
            DirectoryPath[] sourceDirectoryPaths = recorder.DestinationDirectoriesAndBackups;
            lock (cachedItems)
            {
                foreach (var item in cachedItems)
                {
                    // Skips stale entries the cleaner has not removed yet; with a 60000 ms
                    // timeout, an entry cached 61 s ago is ignored here.
                    if (DateTime.Now.Subtract(item.DateCached).TotalMilliseconds > TimeoutMilliseconds)
                    {
                        continue;
                    }

                    Timeline timeline = item.Timeline;

                    if (timeline.SourceDirectoryPaths.Length != sourceDirectoryPaths.Length)
                    {
                        continue;
                    }

                    // Together with the equal-length check, this makes the match independent of
                    // order, so {A,B} matches {B,A}.
                    if (!timeline.SourceDirectoryPaths.All(s => Array.IndexOf(sourceDirectoryPaths, s) > -1))
                    {
                        continue;
                    }

                    if (timeline.StartDate != startDate || timeline.EndDate != endDate || !timeline.Strategy.Equals(strategy))
                    {
                        continue;
                    }
                    // Every caller that hits gets the same shared instance, refreshed in place
                    // rather than rebuilt.
                    timeline.RecheckSectionsTobeStillAvailable();
                    return timeline ;
                }
            }
            // Built outside the lock, so two callers missing at the same time each build and add
            // their own Timeline; later lookups return whichever comes first in the list.
            Timeline tl = new Timeline(sourceDirectoryPaths, startDate, endDate, strategy);
            CachedItem cachedItem = new CachedItem();
            cachedItem.DateCached = DateTime.Now;
            cachedItem.Timeline = tl;
            lock (cachedItems)
            {
                cachedItems.Add(cachedItem);
            }
            return tl;            
        }

        public static void ClearCache()
        {
            lock (cachedItems)
            {
                cachedItems.Clear();
            }
        }

        /// <summary>
        /// As a struct, it is matched by List.Remove in the cleaner by comparing both fields.
        /// </summary>
        private struct CachedItem
        {
            public Timeline Timeline;
            public DateTime DateCached;
        }
    }
}
