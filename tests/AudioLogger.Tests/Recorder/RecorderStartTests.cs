using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AudioLogger.Common;
using AudioLogger.Recorder;
using AudioLogger.Recorder.Setting;
using ComponentFactory.Krypton.Toolkit;
using DaldaRa;
using Xunit;
using static AudioLogger.Tests.Recorder.RecorderTestHelper;

namespace AudioLogger.Tests.Recorder
{
    [Collection("Recorder")]
    public class RecorderStartTests : IDisposable
    {
        public void Dispose()
        {
            // The recorders' destination folders, with what they recorded while the test ran.
            var root = Path.Combine(Path.GetTempPath(), "RecorderTests");
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        [Fact]
        public void StartsWithoutSettingsFileWritesDefaultsAndShowsMainWindow()
        {
            if (File.Exists(Setting.SettingFilePath))
                File.Delete(Setting.SettingFilePath);
            RunProgram(main =>
            {
                Assert.True(main.Visible);
                Assert.True(File.Exists(Setting.SettingFilePath));
                Assert.Equal(800, Setting.Current.WarningLevelMB);
                Assert.Null(Setting.Current.Recorders);
                Assert.Empty(Panels(main));
            });
        }

        [Fact]
        public void TwoRecordersAddedInAdvancedSettingsAreShownAndShownAgainAtNextStart()
        {
            SaveSettings(s => s.Recorders = null);
            string wav1 = NewFolder(), wav2 = NewFolder();
            RunProgram(main =>
            {
                using (new UiScript(
                    () => OpenForm<AdvancedSettings>() != null,
                    () => Click(OpenForm<AdvancedSettings>(), "btnAdd"),
                    () => FillRecorder("Studio A", wav1, false),
                    () => Click(OpenForm<AdvancedSettings>(), "btnAdd"),
                    () => FillRecorder("Studio B", wav2, true),
                    () => OpenForm<TimeTableEditor>() != null,
                    () =>
                    {
                        var editor = OpenForm<TimeTableEditor>();
                        editor.GetDataSource().Items.Add(new TimeTableItem { Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(9), Monday = true });
                        return Click(editor, "btnOk");
                    },
                    () => OpenForm<TimeTableEditor>() == null && Click(OpenForm<RecorderEditUI>(), "btnOk"),
                    () => OpenForm<RecorderEditUI>() == null && Click(OpenForm<AdvancedSettings>(), "btnOk")))
                    Assert.True(AdvancedSettings.Edit(main));
                Assert.Equal(new[] { "Studio A", "Studio B" }, Panels(main).Select(p => p.Recorder.Setting.Name));
            });
            RunProgram(main =>
            {
                var panels = Panels(main);
                Assert.Equal(new[] { "Studio A", "Studio B" }, panels.Select(p => p.Recorder.Setting.Name));
                Assert.True(panels[0].Recorder.Setting.TimeTable.IsLogicallyTwentyFourHour());
                Assert.Equal(DirectSoundRecorder.GetInputChannels(true).Last(), panels[0].Recorder.Setting.RecordChannel);
                Assert.Equal(Mp3ConversionSettings.Mp3Bitrate.Rate192, panels[0].Recorder.Setting.Mp3Settings.Bitrate);
                Assert.Equal(1u, panels[0].Recorder.Setting.WavDailyQuota);
                var item = Assert.Single(panels[1].Recorder.Setting.TimeTable.Items);
                Assert.Equal(TimeSpan.FromHours(8), item.Start);
                Assert.True(item.Monday && !item.Sunday);
            });
        }

        [Fact]
        public void RadioListExportedByTheClientLinksARecorderAndItsRecorderInfoNamesThem()
        {
            SaveSettings(s => s.Recorders = null);
            var file = Path.Combine(NewFolder(), "AudioLoggerRadioList.bin");
            string wav = NewFolder();
            // As the client's Server Settings export writes it.
            using (var stream = File.OpenWrite(file))
                new BinaryFormatter().Serialize(stream, new[] { new Radio { ID = 7, Title = "Radio Seven", RecordFormat = RecordFormat.NativeWav } });
            RunProgram(main =>
            {
                using (new UiScript(
                    () => Click(OpenForm<AdvancedSettings>(), "btnRadioList"),
                    () =>
                    {
                        // Mono's open-file dialog is a form of CommonDialog's; its file name box is the editable combo.
                        var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().DeclaringType == typeof(CommonDialog));
                        if (dialog == null)
                            return false;
                        dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        ((Button)dialog.AcceptButton).PerformClick();
                        return true;
                    },
                    () => Click(OpenForm<AdvancedSettings>(), "btnAdd"),
                    () =>
                    {
                        var edit = OpenForm<RecorderEditUI>();
                        if (edit == null)
                            return false;
                        // The radio read from the file, after "None".
                        var radios = Find<ComboBox>(edit, "cmbRadio");
                        radios.SelectedItem = radios.Items.Cast<Radio>().Last();
                        return FillRecorder("Studio A", wav, false);
                    },
                    () => OpenForm<RecorderEditUI>() == null && Click(OpenForm<AdvancedSettings>(), "btnOk"),
                    () => OpenForm<AdvancedSettings>() == null))
                    Assert.True(AdvancedSettings.Edit(main));
            });
            var doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Environment.MachineName + ".rinf.xml"));
            Setting.DeleteRecorderInfoFile();
            var recorder = (XmlElement)doc.SelectSingleNode("RecorderInfo/Recorders/Recorder");
            Assert.Equal("7", recorder["ID"].InnerText);
            Assert.Equal(wav, recorder["DestinationDirectory"].InnerText);
        }

        [Fact]
        public void ThirdRecorderIsShownStoppedForTheLicence()
        {
            SaveSettings(s => s.Recorders = new List<RecorderSetting> { NewRecorder("One"), NewRecorder("Two"), NewRecorder("Three") });
            RunProgram(main =>
            {
                var panels = Panels(main);
                Assert.Equal(3, panels.Length);
                Assert.All(panels.Take(2), p => Assert.NotEqual(RecorderStateLevel.Dead, p.Recorder.StateLevel));
                Assert.Equal(RecorderStateLevel.Dead, panels[2].Recorder.StateLevel);
                Assert.True(panels[2].Recorder.HasDetail(RecorderStateDetail.LicenseProblem));
                Assert.False(panels[2].Recorder.IsRecording);
                Assert.Equal("Problem with license.", Find<Label>(panels[2], "lblDeadMessage").Text);
            });
        }

        [Fact]
        public void SwitchingTheCalendarToPersianNamesDatesInPersian()
        {
            var rec = NewRecorder("Night");
            rec.TimeTable.TwentyFourHour = false;
            rec.TimeTable.Items.Add(new TimeTableItem { Start = TimeSpan.FromHours(3), End = TimeSpan.FromHours(4), AllWeekDays = true });
            SaveSettings(s => { s.Calendar = CalendarMode.Gregorian; s.Recorders = new List<RecorderSetting> { rec }; });
            RunProgram(main =>
            {
                using (new UiScript(
                    () => OpenForm<AdvancedSettings>() != null,
                    () =>
                    {
                        Find<ComboBox>(OpenForm<AdvancedSettings>(), "cmbCalendar").SelectedItem = CalendarMode.Persian;
                        return Click(OpenForm<AdvancedSettings>(), "btnOk");
                    }))
                    Assert.True(AdvancedSettings.Edit(main));
            });
            RunProgram(main =>
            {
                var culture = Thread.CurrentThread.CurrentCulture;
                Assert.IsType<PersianCalendar>(culture.Calendar);
                var panel = Assert.Single(Panels(main));
                var next = panel.Recorder.NextStart;
                var month = culture.DateTimeFormat.GetMonthName(new PersianCalendar().GetMonth(next));
                var label = Find<Label>(panel, "lblNextAction").Text;
                Assert.Contains(month, label);
                Assert.Contains(" " + new PersianCalendar().GetDayOfMonth(next) + " ", label);
            });
        }

        [Fact]
        public void EmptyNameOrTwoRecordersOnOneFolderAreRefusedWithTheFormsMessage()
        {
            SaveSettings(s => s.Recorders = null);
            var messages = new List<string>();
            var unnamed = NewRecorder(null);
            using (new UiScript(
                () => Click(OpenForm<RecorderEditUI>(), "btnOk"),
                CloseMessageBox(messages),
                () => Click(OpenForm<RecorderEditUI>(), "btnCancel")))
                RecorderEditUI.EditRecorder(null, unnamed);

            var first = NewRecorder("First");
            var second = NewRecorder("Second");
            second.WavDestinationDirectory = first.WavDestinationDirectory;
            var shared = Setting.Current.Clone();
            shared.Recorders = new List<RecorderSetting> { first, second };
            using (var form = new AdvancedSettings(shared))
            using (new UiScript(
                () => Click(OpenForm<AdvancedSettings>(), "btnOk"),
                CloseMessageBox(messages),
                () => Click(OpenForm<AdvancedSettings>(), "btnCancel")))
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());

            Assert.Equal(new[] { "Recorder name is required.", "Each recorder output needs its own destination folder." }, messages.Select(m => m.Trim()));
        }

        [Fact]
        public void TimetableRowAddedByHandKeepsTheDayTickedInTheGrid()
        {
            var table = new TimeTable { TwentyFourHour = false };
            using (new UiScript(
                () => Click(OpenForm<TimeTableEditor>(), "btnAdd"),
                () =>
                {
                    var grid = Find<DataGridView>(OpenForm<TimeTableEditor>(), "kryptonDataGridView1");
                    grid.CurrentCell = grid[5, 0];
                    ((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = true;
                    grid.NotifyCurrentCellDirty(true);
                    // Passing over the unticked all-days cell commits it as false.
                    grid.CurrentCell = grid[2, 0];
                    grid.EndEdit();
                    return Click(OpenForm<TimeTableEditor>(), "btnOk");
                },
                CloseMessageBox(new List<string>()),
                () => Click(OpenForm<TimeTableEditor>(), "btnCancel")))
                Assert.Same(table, TimeTableEditor.Edit(null, table));
            var item = Assert.Single(table.Items);
            Assert.True(item.Monday && !item.Sunday);
        }

        [Fact]
        public void CancelledTimetableEditLeavesTheTableAsItWas()
        {
            var table = new TimeTable { TwentyFourHour = false };
            table.Items.Add(new TimeTableItem { Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(9), Monday = true });
            using (new UiScript(
                () => Click(OpenForm<TimeTableEditor>(), "btnAdd"),
                () => Click(OpenForm<TimeTableEditor>(), "btnCancel")))
                Assert.Null(TimeTableEditor.Edit(null, table));
            Assert.Equal(TimeSpan.FromHours(8), Assert.Single(table.Items).Start);
        }

        [Fact]
        public void BadTimeTypedInTheTimetableGetsTheFormsMessageAndKeepsTheCellEdited()
        {
            var table = new TimeTable { TwentyFourHour = false };
            table.Items.Add(new TimeTableItem { Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(9), Monday = true });
            var messages = new List<string>();
            DataGridView grid = null;
            var keptInCell = false;
            using (new UiScript(
                () =>
                {
                    var editor = OpenForm<TimeTableEditor>();
                    if (editor == null)
                        return false;
                    grid = Find<DataGridView>(editor, "kryptonDataGridView1");
                    grid.CurrentCell = grid[0, 0];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "ab:cd";
                    grid.BeginInvoke(new MethodInvoker(() => grid.EndEdit()));
                    return true;
                },
                CloseMessageBox(messages),
                () =>
                {
                    keptInCell = grid.IsCurrentCellInEditMode && grid.EditingControl.Text == "ab:cd";
                    return Click(OpenForm<TimeTableEditor>(), "btnCancel");
                }))
                TimeTableEditor.Edit(null, table);
            Assert.Equal(new[] { "Invalid time specified." }, messages.Select(m => m.Trim()));
            Assert.True(keptInCell);
            Assert.Equal(TimeSpan.FromHours(8), table.Items[0].Start);
        }

        [Fact]
        public void TimetablePanelTakesATableThatOnlyTurnedNonstop()
        {
            var item = new TimeTableItem { Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(9), Monday = true };
            var timed = new TimeTable { TwentyFourHour = false };
            timed.Items.Add(item);
            var nonstop = new TimeTable();
            nonstop.Items.Add(item);
            using (var panel = new TimeTableUI())
            {
                panel.TimeTable = timed;
                panel.TimeTable = nonstop;
                Assert.Same(nonstop, panel.TimeTable);
            }
        }

        [Fact]
        public void FreeSpaceStateOfOneMountPointIsNotReportedForAnother()
        {
            var rec = NewRecorder("Low");
            // Every disk is under this warning level.
            SaveSettings(s => { s.WarningLevelMB = int.MaxValue; s.Recorders = new List<RecorderSetting> { rec }; });
            var drive = FreespaceManager.GetDrive(rec.WavDestinationDirectory).Name;
            var manager = new FreespaceManager();
            for (var i = 0; i < 50 && manager.GetDriveState(drive) != DriveState.Warning; i++)
                Thread.Sleep(200);
            StopTimer(manager);
            Assert.Equal(DriveState.Warning, manager.GetDriveState(drive));
            Assert.Equal(DriveState.Normal, manager.GetDriveState(Path.Combine(drive, "mnt")));
        }

        [Fact]
        public void SecondStartHandsOverToTheFirstAndExits()
        {
            SaveSettings(s => s.Recorders = null);
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioLogger.Recorder.exe");
            using (var first = StartProcess(exe))
            {
                try
                {
                    var socket = Path.Combine(Path.GetTempPath(), exe.Replace('/', '_'));
                    for (var i = 0; i < 100 && !(File.Exists(socket) && File.GetLastWriteTime(socket) >= first.StartTime.AddSeconds(-1)); i++)
                        Thread.Sleep(200);
                    // The channel is up before the main window; the first hands a start over to that
                    // window, which a loaded machine takes a while longer to show.
                    Thread.Sleep(3000);
                    using (var second = StartProcess(exe))
                    {
                        Assert.True(second.WaitForExit(30000), "the second start did not exit");
                        Assert.Equal(0, second.ExitCode);
                    }
                    Assert.False(first.HasExited);
                }
                finally
                {
                    if (!first.HasExited)
                        first.Kill();
                }
            }
        }

        private static Process StartProcess(string exe)
        {
            return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(exe) });
        }

        private static bool Click(Form form, string button)
        {
            if (form == null)
                return false;
            // Clicked after this step returns, so a dialog the click opens does not hold the script.
            var target = Find<Button>(form, button);
            form.BeginInvoke(new MethodInvoker(target.PerformClick));
            return true;
        }

        /// <summary>
        /// Fills the open recorder dialog; a timetable recorder unticks 24/7, which opens the
        /// timetable editor, and is accepted after it.
        /// </summary>
        private static bool FillRecorder(string name, string wavFolder, bool timetable)
        {
            var edit = OpenForm<RecorderEditUI>();
            if (edit == null)
                return false;
            Find<TextBox>(edit, "txtName").Text = name;
            Find<TextBox>(edit, "txtFileName").Text = name.Replace(" ", "");
            Find<TextBox>(edit, "txtWavDestinationDir").Text = wavFolder;
            if (timetable)
                Find<CheckBox>(edit, "cmb247Record").Checked = false;
            else
            {
                // Another input, bit rate and a daily quota, as picked in the dialog.
                Find<ComboBox>(edit, "cmbInput").SelectedItem = DirectSoundRecorder.GetInputChannels(true).Last();
                Find<ComboBox>(edit, "_cmbBitrate").SelectedItem = "192 Kbps";
                Find<CheckBox>(edit, "chkWavDailyQ").Checked = true;
                Click(edit, "btnOk");
            }
            return true;
        }
    }
}
