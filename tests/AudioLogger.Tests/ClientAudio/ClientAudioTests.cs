using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AudioLogger.Client;
using AudioLogger.Common;
using AudioLogger.Tests.Server;
using AudioLogger.Tests.ServerAudio;
using BrightIdeasSoftware;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common;
using Xunit;
using static AudioLogger.Tests.Client.ClientTests;

namespace AudioLogger.Tests.ClientAudio
{
    /// <summary>
    /// The client's rebuild list, continuous listening and programme preview against the server in
    /// this process (ServerFixture), with files recorded in the recorder's layout (Recordings).
    /// </summary>
    [Collection("Server")]
    public class ClientAudioTests : IDisposable
    {
        private static readonly CultureInfo Culture = new PersianCulture("fa-IR", true);
        private readonly ServerFixture server;
        private readonly string workingFolder = Path.Combine(Path.GetTempPath(), "client-audio-" + Guid.NewGuid().ToString("N"));

        public ClientAudioTests(ServerFixture server)
        {
            this.server = server;
            var settings = (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("AudioLogger.Client.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["RemotingPort"] = ServerFixture.Port;
            AudioLogger.Client.Settings.SetSettings(new AudioLogger.Client.Settings() { ServerName = "127.0.0.1", WorkingFolder = workingFolder }, false);
        }

        public void Dispose()
        {
            if (Directory.Exists(workingFolder))
                Directory.Delete(workingFolder, true);
        }

        private static void AddProgrammes(int radioID, params Tuple<string, int, int, bool>[] programmes)
        {
            ServerScheduleDataProvider schedule = new ServerScheduleDataProvider("127.0.0.1", radioID);
            foreach (var p in programmes)
            {
                DbScheduleAppointment programme = (DbScheduleAppointment)schedule.NewScheduleAppointment();
                programme.Subject = p.Item1;
                programme.StartTime = Recordings.Start.AddSeconds(p.Item2);
                programme.EndTime = Recordings.Start.AddSeconds(p.Item3);
                programme.ExportMP3 = p.Item4;
                schedule.AddItem(programme);
            }
            schedule.CommitChanges();
        }

        private static void RemoveProgrammes(int radioID)
        {
            ServerScheduleDataProvider schedule = new ServerScheduleDataProvider("127.0.0.1", radioID);
            foreach (var p in schedule.GetSchedule(Recordings.Start.Date, Recordings.Start.Date.AddDays(1)).Cast<Syncfusion.Schedule.ScheduleAppointment>().ToArray())
                schedule.RemoveItem(p);
            schedule.CommitChanges();
        }

        /// <summary>
        /// Opens the rebuild list for the recordings' day, searches, and takes the steps given.
        /// </summary>
        private static void Search(Radio radio, Action<DetailListForm> searched, params Func<bool>[] steps)
        {
            Func<bool> search = () =>
            {
                DetailListForm form = Shown<DetailListForm>();
                if (form == null)
                    return false;
                Field<KryptonButton>(form, "btnSearch").PerformClick();
                searched(form);
                return true;
            };
            Run(() => DetailListForm.ShowDialog(null, Recordings.Start, Recordings.Start, Culture, "127.0.0.1", radio, null),
                new[] { search }.Concat(steps).Concat(new Func<bool>[] { () => { Shown<DetailListForm>().Close(); return true; } }).ToArray());
        }

        private static object[] Programmes(DetailListForm form)
        {
            TreeListView olv = Field<TreeListView>(form, "olv");
            return olv.Roots.Cast<object>().SelectMany(day => olv.ChildrenGetter(day).Cast<object>()).ToArray();
        }

        [Fact]
        public void SearchOfADayListsItsProgrammesAndMarksThoseWithSilence()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                recordings.Record(4, 2, 2);
                AddProgrammes(recordings.Radio.ID, Tuple.Create("Complete", 0, 2, false), Tuple.Create("Gap", 1, 6, false));
                try
                {
                    string[] days = null;
                    Dictionary<string, int?> marks = null;
                    Search(recordings.Radio, form =>
                    {
                        TreeListView olv = Field<TreeListView>(form, "olv");
                        days = olv.Roots.Cast<object>().Select(d => d.ToString()).ToArray();
                        OLVColumn title = Field<OLVColumn>(form, "olvColTitle");
                        OLVColumn gap = Field<OLVColumn>(form, "olvColInsufficientData");
                        marks = Programmes(form).ToDictionary(p => (string)title.AspectGetter(p), p => (int?)gap.ImageGetter(p));
                    });

                    Assert.Equal(new[] { Recordings.Start.ToString("yyyy/MM/dd dddd dd MMMM", Culture) }, days);
                    Assert.Equal(-1, marks["Complete"]);
                    Assert.Equal(0, marks["Gap"]);
                }
                finally
                {
                    RemoveProgrammes(recordings.Radio.ID);
                }
            }
        }

        [Fact]
        public void RebuildOfTwoProgrammesWritesTheirFilesWithTheirXml()
        {
            using (Recordings recordings = new Recordings(true))
            {
                // at 15:00, which a 12-hour clock would write as 03:00
                recordings.Record(18000, 2, 1);
                recordings.Record(18004, 2, 2);
                AddProgrammes(recordings.Radio.ID, Tuple.Create("First", 18000, 18002, false), Tuple.Create("Second", 18001, 18006, true));
                // the exporter runs the script beside its assembly, which the test runner may have copied elsewhere
                string script = Path.Combine(Path.GetDirectoryName(typeof(ProgramExporter).Assembly.Location), "Wav2Mp3.sh");
                if (!File.Exists(script))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Wav2Mp3.sh"), script);
                try
                {
                    List<string> messages = new List<string>();
                    object[] programmes = null;
                    Search(recordings.Radio, form =>
                        {
                            programmes = Programmes(form);
                            Field<ToolStripMenuItem>(form, "toolStrSelectAll").PerformClick();
                            Field<ToolStripButton>(form, "toolStrRebuild").PerformClick();
                        },
                        Answer(DialogResult.OK, messages));

                    Assert.Contains("2", messages.Single());
                    string folder = Path.Combine(workingFolder, Recordings.Start.ToString("yyyy-MM-dd", Culture));
                    foreach (DbScheduleAppointment programme in programmes.Select(p => p.GetType().GetProperty("WrappedObject").GetValue(BaseEntity.UnWrapBindable(p))))
                    {
                        string file = Path.Combine(folder, programme.GetExportFileName());
                        Assert.True(File.Exists(file + ".wav"), file);
                        Assert.Equal(programme.ExportMP3, File.Exists(file + ".mp3"));
                        System.Xml.Linq.XElement xml = System.Xml.Linq.XElement.Load(file + ".xml");
                        Assert.Equal(programme.Subject, xml.Element("ProgramName").Value);
                        Assert.Equal(programme.StartTime.ToString("HH:mm:ss"), xml.Element("Broadcast").Attribute("Time").Value);
                    }
                    Assert.Equal(44 + 5 * 48000 * 3, new FileInfo(Directory.GetFiles(folder, "Second*.wav").Single()).Length);
                }
                finally
                {
                    RemoveProgrammes(recordings.Radio.ID);
                }
            }
        }

        [Fact]
        public void Mp3OnlyRebuildWithoutTheConverterKeepsTheWave()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                string script = Path.Combine(Path.GetDirectoryName(typeof(ProgramExporter).Assembly.Location), "Wav2Mp3.sh");
                if (File.Exists(script))
                    File.Move(script, script + ".off");
                try
                {
                    DbScheduleAppointment programme = new DbScheduleAppointment() { Subject = "Mp3Only", StartTime = Recordings.Start, EndTime = Recordings.Start.AddSeconds(2), Radio = recordings.Radio, SampleRate = 48000, BitsPerSample = 24, ExportWav = false, ExportMP3 = true };
                    ProgramExportResult result = new ProgramExporter("127.0.0.1", recordings.Radio, Culture, null).ExportProgram(programme);
                    Assert.True(File.Exists(result.FileName), result.FileName);
                }
                finally
                {
                    if (File.Exists(script + ".off"))
                        File.Move(script + ".off", script);
                }
            }
        }

        [Fact]
        public void StopEndsALongRebuild()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                AddProgrammes(recordings.Radio.ID, Tuple.Create("Long", 0, 4 * 3600, false), Tuple.Create("Later", 4 * 3600, 4 * 3600 + 2, false));
                try
                {
                    List<string> messages = new List<string>();
                    Search(recordings.Radio, form =>
                        {
                            Field<ToolStripMenuItem>(form, "toolStrSelectAll").PerformClick();
                            Field<ToolStripButton>(form, "toolStrRebuild").PerformClick();
                        },
                        () =>
                        {
                            DetailListForm form = Shown<DetailListForm>();
                            // the list shows the running programme's progress
                            int status = Field<OLVColumn>(form, "olvColStatus").Index;
                            if (!Field<TreeListView>(form, "olv").Items.Cast<ListViewItem>().Any(i => i.SubItems[status].Text.EndsWith("%")))
                                return false;
                            form.BeginInvoke((Action)(() => Field<ToolStripButton>(form, "toolStrStopRebuild").PerformClick()));
                            return true;
                        },
                        Answer(DialogResult.Yes, messages),
                        Answer(DialogResult.OK, messages));

                    Assert.Equal(2, messages.Count);
                    Assert.Empty(Directory.GetFiles(workingFolder, "*", SearchOption.AllDirectories));
                }
                finally
                {
                    RemoveProgrammes(recordings.Radio.ID);
                }
            }
        }

        [Fact]
        public void RebuildOfAProgrammeWithoutRecordedAudioIsReportedAsSuch()
        {
            using (Recordings recordings = new Recordings(false))
            {
                AddProgrammes(recordings.Radio.ID, Tuple.Create("Unrecorded", 0, 2, false));
                try
                {
                    List<string> messages = new List<string>();
                    Search(recordings.Radio, form =>
                        {
                            Field<ToolStripMenuItem>(form, "toolStrSelectAll").PerformClick();
                            Field<ToolStripButton>(form, "toolStrRebuild").PerformClick();
                        },
                        Answer(DialogResult.OK, messages),
                        Answer(DialogResult.OK, messages));

                    Assert.Equal(MultiLang.ml.ml_string(128, "ضبط شاهدي براي اين راديو وجود ندارد."), messages[0]);
                    Assert.False(Directory.Exists(workingFolder) && Directory.GetFiles(workingFolder, "*", SearchOption.AllDirectories).Any());
                }
                finally
                {
                    RemoveProgrammes(recordings.Radio.ID);
                }
            }
        }

        /// <summary>Pumps messages until the condition holds, for at most ten seconds.</summary>
        private static void WaitFor(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Runs body with a listener of the radio as the client's logged-on user.</summary>
        private static void AsListenerOf(Radio radio, Action body)
        {
            FieldInfo loggedOn = typeof(AudioLoggerPresenter).GetField("loggedOnUser", BindingFlags.NonPublic | BindingFlags.Static);
            object before = loggedOn.GetValue(null);
            User listener = new User();
            listener.Radios.Add(radio);
            loggedOn.SetValue(null, listener);
            try
            {
                body();
            }
            finally
            {
                loggedOn.SetValue(null, before);
            }
        }

        [Fact]
        public void ContinuousListeningFromAPastTimePlaysAndItsClockAdvances()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 4, 1);
                AsListenerOf(recordings.Radio, () =>
                {
                    using (ContinuousPlayUI ui = new ContinuousPlayUI())
                    {
                        ui.SetContinuousMode(recordings.Radio.ID, Recordings.Start);
                        ui.AutoStart = true;
                        ui.Show();
                        KryptonWrapLabel clock = Field<KryptonWrapLabel>(ui, "lblDate");
                        WaitFor(() => clock.Visible && clock.Text.Contains("10:00:0"));
                        string first = clock.Text;
                        WaitFor(() => clock.Text != first);
                        Assert.Equal(DaldaRa.AudioUnitStatus.Playing, Field<DaldaRa.Player>(ui, "internalPlayer").Status);

                        Field<KryptonButton>(ui, "btnStop").PerformClick();
                        WaitFor(() => Field<KryptonButton>(ui, "btnStart").Enabled);
                        Assert.False(clock.Visible);
                        ui.Close();
                    }
                });
            }
        }

        [Fact]
        public void ContinuousListeningOpensWhenNoRadioHasARecorder()
        {
            using (Recordings recordings = new Recordings(false))
            {
                AsListenerOf(recordings.Radio, () =>
                {
                    using (ContinuousPlayUI ui = new ContinuousPlayUI())
                        Assert.Equal(-1, Field<KryptonComboBox>(ui, "cmbRadio").SelectedIndex);
                });
            }
        }

        [Fact]
        public void PreviewOfAProgrammePlaysItFromTheServer()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                recordings.Record(4, 2, 2);
                SilenceDescriptor[] asked = null;
                EventHandler<Galrovel.Common.Dialogs.SilenceQueryEventArgs> query = (s, e) => asked = e.SilenceRanges = server.Get<IRadiosService>().GetSilencesForTimeRange(e.RadioID, e.Start, e.End);
                Galrovel.Common.Dialogs.Player.SilenceQuery += query;
                try
                {
                    Galrovel.Common.Dialogs.Player.SetParameters(recordings.Radio, "127.0.0.1", workingFolder, true, true, true, true,
                        new ProgramExporter("127.0.0.1", recordings.Radio, Culture, null));
                    DbScheduleAppointment programme = new DbScheduleAppointment() { Subject = "Preview", StartTime = Recordings.Start, EndTime = Recordings.Start.AddSeconds(6) };
                    TimeSpan duration = TimeSpan.Zero;
                    Run(() => Galrovel.Common.Dialogs.Player.Preview(null, programme),
                        () =>
                        {
                            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Text == "Preview");
                            LanroTia.Player player = form == null ? null : form.Controls.OfType<LanroTia.Player>().Single();
                            if (player == null || player.InternalPlayer.Status != DaldaRa.AudioUnitStatus.Playing)
                                return false;
                            duration = player.Duration;
                            form.Close();
                            return true;
                        });

                    Assert.Equal(TimeSpan.FromSeconds(6), duration);
                    Assert.Equal(new[] { 2.0, 4.0 }, asked.SelectMany(r => new[] { r.From.TotalSeconds, r.To.TotalSeconds }));
                }
                finally
                {
                    Galrovel.Common.Dialogs.Player.SilenceQuery -= query;
                }
            }
        }
    }
}
