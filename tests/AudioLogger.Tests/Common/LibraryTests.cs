using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Galrovel.Common;
using Galrovel.Common.DynamicExpression;
using Xunit;

namespace AudioLogger.Tests.Common
{
    public class LibraryTests
    {
        [Fact]
        public void NamedQueueRunsItemsAndReportsAFailingItem()
        {
            var processed = new List<int>();
            WorkItemProcessErrorEventArgs<int> error = null;
            var done = new ManualResetEvent(false);
            // One failing item must not stop the queue. Items 1 and 3 are still processed, and the
            // assertion on their order shows the queue keeps the order they were queued in.
            var queue = new WorkItemProcessor<int>("TestQueue", i =>
            {
                if (i == 2) throw new InvalidOperationException("bad item");
                processed.Add(i);
            });
            queue.WorkItemProcessError += (s, e) => error = e;
            // Item 3 is queued last, so by the time it is processed, items 1 and 2 have been
            // handled.
            queue.WorkItemProcessed += (s, e) => { if (e.WorkItem == 3) done.Set(); };

            queue.QueueWorkItem(1);
            queue.QueueWorkItem(2);
            queue.QueueWorkItem(3);

            // The 10 s limit makes a stuck queue fail the test instead of hanging it.
            Assert.True(done.WaitOne(10000));
            Assert.Equal(new[] { 1, 3 }, processed);
            Assert.Equal(2, error.WorkItem);
            Assert.IsType<InvalidOperationException>(error.Exception);
        }

        [Fact]
        public void WaitingForAnItemReturnsItsResultOrWrapsItsFailure()
        {
            var queue = new WorkItemProcessor<int, int>("TestSyncQueue", i => 10 / i);

            Assert.Equal(5, queue.QueueWorkItemAndWait(2));
            // A failing item surfaces as an ApplicationException, with the item's own exception as
            // its InnerException.
            var ex = Assert.Throws<ApplicationException>(() => queue.QueueWorkItemAndWait(0));
            Assert.IsType<DivideByZeroException>(ex.InnerException);
        }

        [Fact]
        public void PersianCultureFormatsAndParsesPersianDates()
        {
            var culture = new PersianCulture("fa-IR", false);
            var nowruz = new DateTime(2024, 3, 20);

            Assert.Equal("1403-01-01", nowruz.ToString("yyyy-MM-dd", culture));
            Assert.Equal(nowruz, DateTime.ParseExact("1403-01-01", "yyyy-MM-dd", culture));
            // 1403 is a leap year in the Persian calendar, so Esfand has a 30th day. It falls on
            // 2025-03-20.
            Assert.Equal(new DateTime(2025, 3, 20), DateTime.ParseExact("1403-12-30", "yyyy-MM-dd", new PersianCulture("en-US", true)));
        }

        [Fact]
        public void FunctionEvaluatesAnExpression()
        {
            // "p" names the parameter: 20 * 2 + 1 = 41, and 1 * 2 + 1 = 3.
            var f = new Function<int, int>("p * 2 + 1", "p");

            Assert.Equal(41, f.Eval(20));
            Assert.Equal(3, f.Eval(1));
        }

        [Fact]
        public void FunctionRunsExpressionsWithLambdasStringsAndBranches()
        {
            var f = new Function<string, string>("s.Any(c => char.IsDigit(c)) ? \"digits:\" + s.Length : s.ToUpper()", "s", true);

            // "a1b" holds a digit, so the first branch gives its length, 3. "abc" has none and is
            // upper-cased.
            Assert.Equal("digits:3", f.Eval("a1b"));
            Assert.Equal("ABC", f.Eval("abc"));
        }

        [Fact]
        public void SharedPathInfoReportsAFoldersFreeSpace()
        {
            var info = SharedPathInfo.GetInfo(Path.GetTempPath());

            Assert.NotNull(info);
            Assert.True(info.FreeBytesAvailable > 0);
            // The free space is part of the total, so it can never exceed it.
            Assert.True(info.TotalNumberOfBytes >= info.TotalFreeSpace);
        }
    }
}
