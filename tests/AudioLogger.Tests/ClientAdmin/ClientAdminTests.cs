using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AudioLogger.Client;
using AudioLogger.Common;
using AudioLogger.Tests.Server;
using ComponentFactory.Krypton.Toolkit;
using Xunit;
using static AudioLogger.Tests.Client.ClientTests;

namespace AudioLogger.Tests.ClientAdmin
{
    /// <summary>
    /// The client's administration windows against the in-process server (ServerFixture): user
    /// management, the server settings and the server log.
    /// </summary>
    [Collection("Server")]
    public class ClientAdminTests : IDisposable
    {
        private readonly ServerFixture server;
        private readonly IUserManagementService users;
        /// <summary>
        /// Captured at construction, so Dispose can restore what a test changed.
        /// </summary>
        private readonly string directory = Environment.CurrentDirectory;

        public ClientAdminTests(ServerFixture server)
        {
            this.server = server;
            users = server.Get<IUserManagementService>();
            var settings = (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("AudioLogger.Client.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["RemotingPort"] = ServerFixture.Port;
            AudioLogger.Client.Settings.SetSettings(new AudioLogger.Client.Settings() { ServerName = "127.0.0.1" }, false);
        }

        /// <summary>
        /// The user dialog the client keeps for its one UI thread is dropped: the next test may run
        /// on another thread, and a window shown from a thread other than its own stalls Mono's loop.
        /// The current directory a test changed is set back.
        /// </summary>
        public void Dispose()
        {
            Environment.CurrentDirectory = directory;
            // The shared dialog is held in the static field "ui".
            FieldInfo shared = typeof(UserDetails).GetField("ui", BindingFlags.NonPublic | BindingFlags.Static);
            Form ui = (Form)shared.GetValue(null);
            if (ui != null)
                ui.Dispose();
            shared.SetValue(null, null);
        }

        /// <summary>A user made on the server, logged on in the client as the presenter does it.</summary>
        private User LogOn(UserType type, params int[] radioIDs)
        {
            User user = users.CreateDefaultUser();
            // A unique name, so reruns and other tests do not collide.
            user.UserName = "adm" + Guid.NewGuid().ToString("N").Substring(0, 12);
            user.Password = "secret";
            user.Type = type;
            foreach (int id in radioIDs)
                user.Radios.Add(new Radio { ID = id });
            long userID;
            Assert.Equal(InsertUserResult.Success, users.InsertUser(user, out userID));
            // The user is read back so it carries the ID and stored values from the server.
            user = users.GetUserByID(userID);
            // Setting User on a presenter that is thrown away logs the user on in the client; the
            // presenter itself is not kept.
            using (AudioLoggerPresenter presenter = new AudioLoggerPresenter())
                presenter.User = user;
            return user;
        }

        private static void Later(Form form, Button button)
        {
            // The click is posted so the step returns before the modal dialog it opens blocks the
            // tick.
            form.BeginInvoke((Action)button.PerformClick);
        }

        private static void Type(Control control, string name, string text)
        {
            TextBox box = Field<TextBox>(control, name);
            box.Text = text;
            // WriteValue pushes the text into the bound object now, without waiting for focus to
            // leave the box.
            foreach (Binding binding in box.DataBindings)
                binding.WriteValue();
        }

        [Fact]
        public void AManagerAddsEditsDisablesAndDeletesAUserButNotHimself()
        {
            // The manager gets both of the fixture's radios.
            User manager = LogOn(UserType.PlayManager, server.RadioIDs);
            string name = "new" + Guid.NewGuid().ToString("N").Substring(0, 12);
            using (UserManager form = new UserManager())
            {
                ListView list = Field<ListView>(form, "lstUsers");
                Func<User> added = () => users.GetRelativeRadioUsers(manager).SingleOrDefault(u => u.UserName == name);
                Run(() => form.ShowDialog(),
                    () =>
                    {
                        if (!form.Visible)
                            return false;
                        // The manager is listed first and selected, and he can neither delete nor
                        // disable his own account.
                        Assert.Equal(manager.UserName, list.Items[0].Text);
                        Assert.True(list.Items[0].Selected);
                        Assert.False(Field<Button>(form, "btnDeleteUser").Enabled);
                        Assert.False(Field<Button>(form, "btnEnabled").Enabled);
                        Later(form, Field<Button>(form, "btnNewUser"));
                        return true;
                    },
                    () =>
                    {
                        UserDetails details = Shown<UserDetails>();
                        if (details == null)
                            return false;
                        Type(details, "txtUsername", name);
                        Type(details, "txtPassword", "pw");
                        Type(details, "txtName", "Sara");
                        Type(details, "txtFamily", "Karimi");
                        ListView radios = Field<ListView>(details, "lstRadios");
                        Assert.Equal(2, radios.Items.Count);
                        // Checking only the second radio gives the new user RadioIDs[1] alone, as
                        // asserted next.
                        radios.Items[1].Checked = true;
                        Field<Button>(details, "btnOk").PerformClick();
                        return true;
                    },
                    () =>
                    {
                        // The step waits until the dialog has closed and the server has the user.
                        if (Shown<UserDetails>() != null || added() == null)
                            return false;
                        Assert.Equal(new[] { server.RadioIDs[1] }, added().Radios.Select(r => r.ID));
                        Assert.Equal(name, list.SelectedItems[0].Text);
                        Assert.True(Field<Button>(form, "btnDeleteUser").Enabled);
                        Later(form, Field<Button>(form, "btnEditUser"));
                        return true;
                    },
                    () =>
                    {
                        UserDetails details = Shown<UserDetails>();
                        if (details == null)
                            return false;
                        Type(details, "txtName", "Zahra");
                        Field<Button>(details, "btnOk").PerformClick();
                        return true;
                    },
                    () =>
                    {
                        if (Shown<UserDetails>() != null)
                            return false;
                        // The second column shows the first name.
                        Assert.Equal("Zahra", list.SelectedItems[0].SubItems[1].Text);
                        Assert.Equal("Zahra", added().FirstName);
                        Later(form, Field<Button>(form, "btnEnabled"));
                        return true;
                    },
                    Answer(DialogResult.Yes, new List<string>()),
                    () =>
                    {
                        if (Shown<KryptonMessageBox>() != null)
                            return false;
                        Assert.False(added().Enabled);
                        Later(form, Field<Button>(form, "btnDeleteUser"));
                        return true;
                    },
                    Answer(DialogResult.Yes, new List<string>()),
                    () =>
                    {
                        if (Shown<KryptonMessageBox>() != null)
                            return false;
                        Assert.Null(added());
                        Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), i => i.Text == name);
                        form.Close();
                        return true;
                    });
            }
            users.DeleteUser(manager);
        }
    
        [Fact]
        public void AnEmptyUserNameIsRefusedWithTheFormsMessage()
        {
            User manager = LogOn(UserType.PlayManager, server.RadioIDs[0]);
            string error = null;
            List<string> listed = new List<string>();
            AudioLogger.Client.UIEntities.User inserted = null;
            // Validated away from the client's folder, as when the client is started from the checkout root.
            Environment.CurrentDirectory = System.IO.Path.GetTempPath();
            // Insert returns null when the dialog is cancelled.
            Run(() => inserted = UserDetails.Insert(null),
                () =>
                {
                    UserDetails details = Shown<UserDetails>();
                    if (details == null)
                        return false;
                    Type(details, "txtPassword", "pw");
                    Field<Button>(details, "btnOk").PerformClick();
                    // A refused OK keeps the dialog open and shows the error hint.
                    Assert.True(details.Visible);
                    Assert.True(Field<Panel>(details, "pnlErrorHint").Visible);
                    error = Field<ErrorProvider>(details, "customErrorProvider1").GetError(Field<TextBox>(details, "txtUsername"));
                    // The handler is posted because it opens a message box, which the next step
                    // answers.
                    details.BeginInvoke((Action)(() => typeof(BaseForm).GetMethod("lnkShowErrors_LinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(details, new object[] { null, EventArgs.Empty })));
                    return true;
                },
                Answer(DialogResult.OK, listed),
                () =>
                {
                    if (Shown<KryptonMessageBox>() != null)
                        return false;
                    Field<Button>(Shown<UserDetails>(), "btnCancel").PerformClick();
                    return true;
                });

            Assert.Null(inserted);
            // Trailing whitespace on the error is ignored, both here and in the listed message.
            Assert.Equal("نام كاربري وارد نشده است.", error.TrimEnd());
            Assert.Contains(error.TrimEnd(), listed.Single());
            users.DeleteUser(manager);
        }
    
        /// <summary>Types into a grid cell through the cell's own editing control.</summary>
        private static void Edit(DataGridView grid, DataGridViewCell cell, string text)
        {
            // The cell must be current before BeginEdit can open its editor.
            grid.CurrentCell = cell;
            Assert.True(grid.BeginEdit(false));
            Control editor = grid.EditingControl;
            if (editor is DataGridViewPathCellEditor)
                editor = Field<TextBox>(editor, "txtPath");
            editor.Text = text;
            // Marking the cell dirty lets EndEdit commit the typed value.
            grid.NotifyCurrentCellDirty(true);
            Assert.True(grid.EndEdit());
        }

        [Fact]
        public void TheAutoRebuildPageSavesARadiosScheduleHourAndFolders()
        {
            // The admin is logged on through the service directly, with the default password.
            User admin = users.PerformLogin(User.AdminUserName, "admin").User;
            string wav = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "auto-wav"), mp3 = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "auto-mp3");
            DialogResult result = DialogResult.None;
            Run(() => result = ServerSettings.Show(null, admin),
                () =>
                {
                    ServerSettings settings = Shown<ServerSettings>();
                    if (settings == null)
                        return false;
                    DataGridView grid = Field<DataGridView>(settings, "grdAutoExport");
                    // Rows are bound to UIEntities configs, and radio 0's row is picked by ID.
                    DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((AudioLogger.Client.UIEntities.RadioAutoExportConfig)r.DataBoundItem).Radio.ID == server.RadioIDs[0]);
                    Edit(grid, row.Cells[Field<DataGridViewColumn>(settings, "scheduleHourDataGridViewTextBoxColumn").Index], "5");
                    Edit(grid, row.Cells[Field<DataGridViewColumn>(settings, "destinationWAVFolderDataGridViewTextBoxColumn").Index], wav);
                    Edit(grid, row.Cells[Field<DataGridViewColumn>(settings, "destinationMP3FolderDataGridViewTextBoxColumn").Index], mp3);
                    Field<Button>(settings, "btnOk").PerformClick();
                    return true;
                });

            Assert.Equal(DialogResult.OK, result);
            RadioAutoExportConfig saved = server.Get<IAutoExportService>().GetRadioSettings(admin.UserID).Single(c => c.Radio.ID == server.RadioIDs[0]);
            Assert.Equal(5, saved.ScheduleHour);
            Assert.Equal(wav, saved.DestinationWAVFolder);
            Assert.Equal(mp3, saved.DestinationMP3Folder);
            users.PerformLogoff(admin);
        }

        [Fact]
        public void ARadiosFormatIsChangedButTheRefusingLicenceStopsTheGrownListFromBeingSaved()
        {
            User admin = users.PerformLogin(User.AdminUserName, "admin").User;
            int count = server.Get<IRadiosService>().GetAllRadios().Count;
            string format = null;
            List<string> refusal = new List<string>();
            // The flag starts true, so the false assert passes only if the page was actually read.
            bool backupShown = true;
            DialogResult result = DialogResult.None;
            Run(() => result = ServerSettings.Show(null, admin),
                () =>
                {
                    ServerSettings settings = Shown<ServerSettings>();
                    if (settings == null)
                        return false;
                    backupShown = Field<ComponentFactory.Krypton.Navigator.KryptonPage>(settings, "tbBackup").Visible;
                    Field<ComponentFactory.Krypton.Navigator.KryptonNavigator>(settings, "kryptonNavigator1").SelectedPage = Field<ComponentFactory.Krypton.Navigator.KryptonPage>(settings, "tbRadioList");
                    BindingSource radios = Field<BindingSource>(settings, "radioBindingSource");
                    Assert.Equal(count, radios.Count);
                    // Selecting radio 0 makes the format button edit that radio.
                    radios.Position = radios.List.Cast<AudioLogger.Client.UIEntities.Radio>().ToList().FindIndex(r => r.ID == server.RadioIDs[0]);
                    Later(settings, Field<Button>(settings, "btnRadioFormat"));
                    return true;
                },
                () =>
                {
                    RadioConfigUI config = Shown<RadioConfigUI>();
                    if (config == null)
                        return false;
                    Field<ComboBox>(config, "_cmbRecordFormats").SelectedItem = RecordFormat.Mp3;
                    Field<CheckBox>(config, "chkStereo").Checked = true;
                    // Writes the checkbox through its binding now, as Type does for text boxes.
                    Field<CheckBox>(config, "chkStereo").DataBindings[0].WriteValue();
                    Field<Button>(config, "btnOk").PerformClick();
                    return true;
                },
                () =>
                {
                    ServerSettings settings = Shown<ServerSettings>();
                    if (Shown<RadioConfigUI>() != null)
                        return false;
                    DataGridView grid = Field<DataGridView>(settings, "dataGridView1");
                    // Cells[2] holds the formatted format name, which must now begin
                    // "Mp3-Stereo-".
                    format = (string)grid.Rows[Field<BindingSource>(settings, "radioBindingSource").Position].Cells[2].FormattedValue;
                    // Adding a row grows the radio list, which makes OK show the licence refusal.
                    Field<BindingSource>(settings, "radioBindingSource").AddNew();
                    Later(settings, Field<Button>(settings, "btnOk"));
                    return true;
                },
                Answer(DialogResult.OK, refusal),
                () =>
                {
                    if (Shown<KryptonMessageBox>() != null)
                        return false;
                    Field<Button>(Shown<ServerSettings>(), "btnCancel").PerformClick();
                    return true;
                });

            Assert.False(backupShown);
            Assert.StartsWith("Mp3-Stereo-", format);
            Assert.Contains("(0 راديو)", refusal.Single());
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(count, server.Get<IRadiosService>().GetAllRadios().Count);
            // Cancelling after the refusal drops the format change too: the radio stays NativeWav
            // on the server.
            Assert.Equal(RecordFormat.NativeWav, server.Get<IRadiosService>().GetAllRadios().Single(r => r.ID == server.RadioIDs[0]).RecordFormat);
            users.PerformLogoff(admin);
        }

        [Fact]
        public void TheLogViewerListsTheServersLogAndShowsADaysLines()
        {
            string message = "log viewer " + Guid.NewGuid();
            // A GUID makes this test's line the only one that can match.
            AudioLogger.Server.Program.Log(message, ConsoleColor.Gray);
            using (LogViewer viewer = new LogViewer())
            {
                string[] files = null, lines = null;
                Run(() => viewer.ShowDialog(),
                    () =>
                    {
                        if (!viewer.Visible)
                            return false;
                        ListBox list = Field<ListBox>(viewer, "lstFiles");
                        files = list.Items.Cast<string>().ToArray();
                        // Each day's log is its own file, named after the date. The lines are read
                        // in this same step, so the selection must fill txtLines at once.
                        list.SelectedItem = "AudioLogger_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                        lines = Field<TextBox>(viewer, "txtLines").Lines;
                        viewer.Close();
                        return true;
                    });

                Assert.Contains("AudioLogger_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt", files);
                Assert.Contains(lines, l => l.EndsWith(message));
            }
        }
    }
}
