/*
 * Runs work items on named background threads, each name owning one FIFO queue and one thread.
 * QueueWorkItem creates a name's thread and record on first use, enqueues the item and signals the
 * thread, which runs its items one at a time. A timer, started with the first thread, checks every
 * cleanupInterval for threads idle longer than idleThreadExpireTimeout and sets their terminate
 * event. A signalled thread removes its record and exits only if its queue is still empty. The
 * threads lock guards record lookup and removal, and each queue's own lock guards enqueue and
 * dequeue.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Galrovel.Common
{
    internal static class TopLevelWorkItemProcessor
    {
        /// <summary>
        /// Per-name state shared by the queuing caller, the worker thread and the cleanup timer.
        /// </summary>
        private class ThreadRecord
        {
            public Thread Thread;
            public Queue<QueueItemRecord> Queue;
            public AutoResetEvent ARE;
            /// <summary>
            /// Set to now when the worker finds its queue empty, and to DateTime.MaxValue while it
            /// runs an item, so a busy thread never counts as expired.
            /// </summary>
            public DateTime IdleStart;
            public ManualResetEvent RequestTerminate;
        }

        private class QueueItemRecord
        {
            public object WorkItem;
            public Action<object> Action;
        }

        /// <summary>
        /// Both values are milliseconds: 180000 is three minutes and 300000 is five minutes.
        /// </summary>
        private const int cleanupInterval = 180000;
        private const int idleThreadExpireTimeout = 300000;
        private static Timer cleanupTimer;
        private static Dictionary<string, ThreadRecord> threads = new Dictionary<string, ThreadRecord>();
        private static int counter = 0;

        /// <summary>
        /// Items queued under one name run in order on one thread; once that thread has exited, the
        /// next call for the name creates a new thread.
        /// </summary>
        internal static void QueueWorkItem(string threadName, object workItem, Action<object> action)
        {
            ThreadRecord l_threadRecord;

            lock (threads)
            {
                if (threads.ContainsKey(threadName))
                {
                    l_threadRecord = threads[threadName];
                }
                else
                {
                    Thread l_thread = new Thread(ThreadActions);
                    if (l_thread.ThreadState != ThreadState.Unstarted)
                    {
                        throw new InvalidOperationException("User is not allowed to modify thread state in ThreadStarting event.");
                    }
                    l_thread.Name = threadName;
                    l_thread.IsBackground = true;
                    l_threadRecord = new ThreadRecord();
                    l_threadRecord.Thread = l_thread;
                    l_threadRecord.Queue = new Queue<QueueItemRecord>();
                    l_threadRecord.ARE = new AutoResetEvent(false);
                    l_threadRecord.RequestTerminate = new ManualResetEvent(false);

                    lock (threads)
                    {
                        threads.Add(threadName, l_threadRecord);
                        // The record is added before Start because ThreadActions finds its record
                        // by the thread's name and returns at once if it is absent.
                        l_thread.Start();
                    }
                    InitializeCleanupTimerIfNot();
                }

                lock (l_threadRecord.Queue)
                {
                    l_threadRecord.Queue.Enqueue(new QueueItemRecord() { Action = action, WorkItem = workItem });
                    // An AutoResetEvent stays set until a wait consumes it, so an item enqueued
                    // just before the worker starts waiting still wakes it.
                    l_threadRecord.ARE.Set();
                }
            }
        }

        /// <summary>
        /// Only called while holding the threads lock, so at most one timer is created.
        /// </summary>
        private static void InitializeCleanupTimerIfNot()
        {
            if (cleanupTimer != null)
                return;

            cleanupTimer = new Timer(CleanupTimerActions);
            cleanupTimer.Change(cleanupInterval, cleanupInterval);
        }

        private static void CleanupTimerActions(object dummy)
        {
            lock (threads)
            {
                foreach (string l_threadName in threads.Keys)
                {
                    // Example: idle since 10:00:00 and checked at 10:06:00 gives 360000 > 300000,
                    // so termination is requested; a busy thread's MaxValue gives a negative span.
                    if (DateTime.Now.Subtract(threads[l_threadName].IdleStart).TotalMilliseconds > idleThreadExpireTimeout)
                    {
                        threads[l_threadName].RequestTerminate.Set();
                    }
                }
            }
        }

        private static void ThreadActions()
        {
            QueueItemRecord l_queueItem;
            ThreadRecord l_threadRecord;

            lock (threads)
            {
                if (!threads.ContainsKey(Thread.CurrentThread.Name))
                {
                    return;
                }
                l_threadRecord = threads[Thread.CurrentThread.Name];
            }
            while (true)
            {
                Monitor.Enter(l_threadRecord.Queue);
                while (l_threadRecord.Queue.Count == 0)
                {
                    // The queue lock is released before waiting so QueueWorkItem can enqueue
                    // meanwhile.
                    Monitor.Exit(l_threadRecord.Queue);
                    l_threadRecord.IdleStart = DateTime.Now;
                    // Clears a terminate request made while the thread was busy, so only a request
                    // made during this idle period ends it.
                    l_threadRecord.RequestTerminate.Reset();
                    int index = WaitHandle.WaitAny(new WaitHandle[] { l_threadRecord.ARE, l_threadRecord.RequestTerminate });
                    if (index == 1)
                    {
                        lock (threads)
                        {
                            // QueueWorkItem enqueues while holding the threads lock, so an item is
                            // either seen here or is queued after removal, under a new thread.
                            if (l_threadRecord.Queue.Count == 0)
                            {
                                threads.Remove(Thread.CurrentThread.Name);
                                return;
                            }
                        }
                    }
                    Monitor.Enter(l_threadRecord.Queue);
                }
                l_threadRecord.IdleStart = DateTime.MaxValue;
                l_queueItem = l_threadRecord.Queue.Dequeue();
                Monitor.Exit(l_threadRecord.Queue);
                try
                {
                    // Exceptions are swallowed so one failing action does not end the thread and
                    // strand later items.
                    l_queueItem.Action(l_queueItem.WorkItem);
                }
                catch
                {
                }
            }
        }

        internal static string GenerateNewThreadName()
        {
            // Yields WorkItemProcessor1, WorkItemProcessor2 and so on.
            return string.Format("WorkItemProcessor{0}", ++counter);
        }
    }
}
