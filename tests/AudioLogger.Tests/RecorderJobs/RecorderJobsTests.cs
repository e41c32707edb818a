using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using AudioLogger.Recorder;
using AudioLogger.Recorder.Setting;
using ComponentFactory.Krypton.Toolkit;
using LanroTia;
using Xunit;
using static AudioLogger.Tests.Recorder.RecorderTestHelper;

namespace AudioLogger.Tests.RecorderJobs
{
    /// <summary>
    /// Same collection as RecorderStartTests, so xUnit runs them one at a time over the shared
    /// settings file and temp folders.
    /// </summary>
    [Collection("Recorder")]
    public class RecorderJobsTests : IDisposable
    {
        public void Dispose()
        {
            var root = Path.Combine(Path.GetTempPath(), "RecorderTests");
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        [Fact]
        public void TwentyFourSevenRecorderWritesGrowingWavAndMp3FilesInDayHourFolders()
        {
            var rec = NewRecorder("Round");
            rec.Mp3Enabled = true;
            rec.Mp3DestinationDirectory = NewFolder();
            SaveSettings(s => s.Recorders = new List<RecorderSetting> { rec });
            RunProgram(main =>
            {
                var panel = Assert.Single(Panels(main));
                Assert.True(panel.Recorder.IsRecording);
                Assert.Equal(LedStatus.Green, Find<Led>(panel, "led1").Status);
                string wav = null, mp3 = null;
                // Waits for a wav and an mp3 in the day/hour layout, with the mp3 already holding
                // data.
                Assert.True(WaitFor(() => (wav = Recorded(rec.WavDestinationDirectory, "wav")) != null && (mp3 = Recorded(rec.Mp3DestinationDirectory, "mp3")) != null && Length(mp3) > 0));
                long wavLength = Length(wav), mp3Length = Length(mp3);
                // Both files still growing shows that recording goes on.
                Assert.True(WaitFor(() => Length(wav) > wavLength && Length(mp3) > mp3Length));
                // 40 bytes reach the chunk id at offset 36: the RIFF header is 12 bytes and the
                // fmt chunk 8 + 16, so bext has to follow fmt directly.
                var header = new byte[40];
                // The recorder holds the file open for writing, so this read has to share write
                // and delete access.
                using (var f = new FileStream(wav, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                    f.Read(header, 0, header.Length);
                Assert.Equal("RIFF", Encoding.ASCII.GetString(header, 0, 4));
                Assert.Equal("bext", Encoding.ASCII.GetString(header, 36, 4));
            });
        }

        [Fact]
        public void TimetableSlotAFewSecondsAheadStartsAndThenStopsTheRecording()
        {
            var rec = NewRecorder("Slot");
            var now = DateTime.Now.TimeOfDay;
            // Rounded down to whole seconds, then set 5 s ahead. At 10:00:00.7 the slots are
            // 10:00:05–10:00:08 and 10:00:12–10:00:14.
            var start = new TimeSpan(now.Hours, now.Minutes, now.Seconds).Add(TimeSpan.FromSeconds(5));
            rec.TimeTable.TwentyFourHour = false;
            rec.TimeTable.Items.Add(new TimeTableItem { Start = start, End = start.Add(TimeSpan.FromSeconds(3)), AllWeekDays = true });
            rec.TimeTable.Items.Add(new TimeTableItem { Start = start.Add(TimeSpan.FromSeconds(7)), End = start.Add(TimeSpan.FromSeconds(9)), AllWeekDays = true });
            SaveSettings(s => s.Recorders = new List<RecorderSetting> { rec });
            RunProgram(main =>
            {
                var panel = Assert.Single(Panels(main));
                Assert.True(WaitFor(() => panel.Recorder.IsRecording));
                Assert.True(WaitFor(() => Find<Led>(panel, "led1").Status == LedStatus.Green));
                Assert.True(WaitFor(() => !panel.Recorder.IsRecording));
                Assert.True(WaitFor(() => Find<Led>(panel, "led1").Status == LedStatus.Red));
                Assert.NotNull(Recorded(rec.WavDestinationDirectory, "wav"));
                // The next slot records into new files again.
                Assert.True(WaitFor(() => panel.Recorder.IsRecording));
                Assert.True(WaitFor(() => !panel.Recorder.IsRecording));
                // One file per slot; files of 1000 bytes or less are not counted.
                Assert.Equal(2, Directory.GetFiles(rec.WavDestinationDirectory, "*.wav", SearchOption.AllDirectories).Count(f => Length(f) > 1000));
            });
        }

        [Fact]
        public void DestinationUnderTheWarningLevelWarnsAndTheDailyQuotaRemovesTheOldDay()
        {
            var rec = NewRecorder("Full");
            rec.WavDailyQuota = 1;
            // A day folder in the yyyy-MM-dd/HH layout the recorder writes, holding one small wav;
            // with a daily quota of 1 it has to go.
            var oldDay = Path.Combine(rec.WavDestinationDirectory, "2020-01-01");
            Directory.CreateDirectory(Path.Combine(oldDay, "10"));
            File.WriteAllBytes(Path.Combine(oldDay, "10", "Full-00-00.wav"), new byte[100]);
            SaveSettings(s =>
            {
                s.Calendar = CalendarMode.Gregorian;
                // Every disk is below this level, so the warning comes at once.
                s.WarningLevelMB = int.MaxValue;
                s.Recorders = new List<RecorderSetting> { rec };
            });
            RunProgram(main =>
            {
                var panel = Assert.Single(Panels(main));
                // Both the state and the yellow free-space bar have to show the warning.
                Assert.True(WaitFor(() => panel.Recorder.StateLevel == RecorderStateLevel.Warning && Find<MultiColorProgressBar>(panel, "prgWavFreeSpace").Color1 == Color.Yellow));
                Assert.True(panel.Recorder.HasDetail(RecorderStateDetail.CriticalWaveDiskSpace));
                // A space warning does not stop the recording.
                Assert.True(panel.Recorder.IsRecording);
                Assert.True(WaitFor(() => !Directory.Exists(oldDay)));
                Assert.True(WaitFor(() => Recorded(rec.WavDestinationDirectory, "wav") != null));
            });
        }

        [Fact]
        public void PflOnOneRecorderTurnsItOffOnTheOther()
        {
            SaveSettings(s => s.Recorders = new List<RecorderSetting> { NewRecorder("Left"), NewRecorder("Right") });
            RunProgram(main =>
            {
                var panels = Panels(main);
                Find<Button>(panels[0], "btnPfl").PerformClick();
                Assert.True(panels[0].Recorder.PflEnabled);
                Find<Button>(panels[1], "btnPfl").PerformClick();
                Assert.True(panels[1].Recorder.PflEnabled);
                // Turning PFL on for one recorder turns it off on the other.
                Assert.False(panels[0].Recorder.PflEnabled);
                // The first panel's PFL indicator loses its colour.
                Assert.True(WaitFor(() => Find<Control>(panels[0], "shapedContainer4").BackColor == Color.Empty));
            });
        }

        [Fact]
        public void ClearStorageDeletesTheTickedDayFolders()
        {
            var rec = NewRecorder("Store");
            string first = Path.Combine(rec.WavDestinationDirectory, "2020-01-01"), second = Path.Combine(rec.WavDestinationDirectory, "2020-01-02");
            Directory.CreateDirectory(Path.Combine(first, "10"));
            Directory.CreateDirectory(Path.Combine(second, "10"));
            SaveSettings(s => s.Recorders = new List<RecorderSetting> { rec });
            RunProgram(main =>
            {
                var panel = Assert.Single(Panels(main));
                var link = Find<LinkLabel>(panel, "linkLabel1");
                using (var script = new UiScript(
                    () =>
                    {
                        // The list holds the day folders by full path, so IndexOf finds the one to
                        // tick.
                        var list = OpenForm<Cleanup>() == null ? null : Find<CheckedListBox>(OpenForm<Cleanup>(), "lstFolders");
                        if (list == null)
                            return false;
                        list.SetItemChecked(list.Items.IndexOf(first), true);
                        // Posted, so the confirmation box the click opens does not hold up this
                        // step.
                        OpenForm<Cleanup>().BeginInvoke(new MethodInvoker(Find<Button>(OpenForm<Cleanup>(), "btnDelete").PerformClick));
                        return true;
                    },
                    () => Answer<KryptonMessageBox>("btnYes"),
                    () => !Directory.Exists(first) && Answer<Cleanup>("btnClose")))
                {
                    // OnLinkClicked is protected. Invoking it raises LinkClicked as a click would,
                    // and the Cleanup dialog runs within this call.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    Assert.Null(script.Failure);
                }
                Assert.False(Directory.Exists(first));
                Assert.True(Directory.Exists(second));
            });
        }

        [Fact]
        public void UnwritableDestinationShowsItsProblemAndDoesNotRecord()
        {
            var rec = NewRecorder("Locked");
            // A folder below a plain file can be made by nobody, root included.
            var blocker = Path.Combine(rec.WavDestinationDirectory, "file");
            File.WriteAllText(blocker, "");
            // The destination lies under a plain file, so it can never be created.
            rec.WavDestinationDirectory = Path.Combine(blocker, "Wav");
            SaveSettings(s => s.Recorders = new List<RecorderSetting> { rec });
            RunProgram(main =>
            {
                var panel = Assert.Single(Panels(main));
                Assert.Equal(RecorderStateLevel.Dead, panel.Recorder.StateLevel);
                Assert.True(panel.Recorder.HasDetail(RecorderStateDetail.ProblemInWavDirectory));
                Assert.False(panel.Recorder.IsRecording);
                Assert.Equal("Problem with Wav destination.", Find<Label>(panel, "lblDeadMessage").Text);
            });
        }

        [Fact]
        public void SavedSettingsWriteTheRecorderInfoOfEachRadioForTheServer()
        {
            SaveSettings(s => s.Recorders = null);
            // Saved as the settings form does, with no recorder program listening.
            typeof(Setting).GetField("SettingsUpdated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var changed = Setting.Current.Clone();
            var first = NewRecorder("First");
            var second = NewRecorder("Second");
            first.RadioID = 3;
            second.RadioID = 4;
            second.Stereo = true;
            changed.Recorders = new List<RecorderSetting> { first, second };
            // Saving also writes the RecorderInfo file, with one Recorder element per recorder in
            // list order.
            Setting.UpdateSetting(changed);
            var doc = new System.Xml.XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Environment.MachineName + ".rinf.xml"));
            var recorders = doc.DocumentElement.SelectNodes("Recorders/Recorder").Cast<System.Xml.XmlElement>().ToArray();
            Assert.Equal(new[] { "3", "4" }, recorders.Select(r => r["ID"].InnerText));
            Assert.Equal(new[] { "false", "true" }, recorders.Select(r => r["IsStereo"].InnerText));
            Assert.Equal(new[] { first.WavDestinationDirectory, second.WavDestinationDirectory }, recorders.Select(r => r["DestinationDirectory"].InnerText));
            // Every recorder is written with priority 0.
            Assert.All(recorders, r => Assert.Equal("0", r.GetAttribute("Priority")));
            // Removed so the file does not carry over into other tests.
            Setting.DeleteRecorderInfoFile();
        }

        /// <summary>Pumps the UI for up to 15 s until the condition holds.</summary>
        private static bool WaitFor(Func<bool> condition)
        {
            // The deadline is 15 s from now and is checked before each wait.
            var deadline = DateTime.Now.AddSeconds(15);
            while (!condition())
            {
                if (DateTime.Now > deadline)
                    return false;
                // Without pumping, the controls on this thread would not update while the loop
                // waits.
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return true;
        }

        private static bool Answer<T>(string button) where T : Form
        {
            var form = OpenForm<T>();
            if (form == null)
                return false;
            form.BeginInvoke(new MethodInvoker(Find<Button>(form, button).PerformClick));
            return true;
        }

        /// <summary>The file recorded into a day/hour folder (yyyy-MM-dd/HH/name-mm-ss.ext).</summary>
        private static string Recorded(string root, string extension)
        {
            // Matches on '/' separators, so only Unix paths. The root must not end in '/', because
            // the path below it has to start with one.
            return Directory.Exists(root)
                ? Directory.GetFiles(root, "*." + extension, SearchOption.AllDirectories).FirstOrDefault(f => Regex.IsMatch(f.Substring(root.Length), @"^/\d{4}-\d{2}-\d{2}/\d{2}/[^/]+-\d{2}-\d{2}\." + extension + "$"))
                : null;
        }

        private static long Length(string file)
        {
            return new FileInfo(file).Length;
        }
    }
}
