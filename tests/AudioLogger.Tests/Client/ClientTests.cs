using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AudioLogger.Client;
using AudioLogger.Common;
using AudioLogger.Tests.Server;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common.Dialogs;
using Syncfusion.Schedule;
using Xunit;

namespace AudioLogger.Tests.Client
{
    /// <summary>
    /// The client program from its start: the settings asked for on a first start, the login, the
    /// About box, the menus a role gets, a radio's schedule saved and refreshed, and log off. The
    /// server runs in this process (ServerFixture).
    /// </summary>
    [Collection("Server")]
    public class ClientTests
    {
        /// <summary>
        /// These flags reach the designer's private controls on the forms.
        /// </summary>
        private const BindingFlags Instance = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly ServerFixture server;

        public ClientTests(ServerFixture server)
        {
            this.server = server;
            // The settings class is looked up by name, and the client is pointed at the fixture's
            // port before any test connects.
            var port = (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("AudioLogger.Client.Properties.Settings").GetProperty("Default").GetValue(null);
            port["RemotingPort"] = ServerFixture.Port;
        }

        internal static T Field<T>(object owner, string name)
        {
            // A control renamed in the designer surfaces here as a NullReferenceException, because
            // GetField returns null.
            return (T)owner.GetType().GetField(name, Instance).GetValue(owner);
        }

        /// <summary>A step that answers the message box shown, keeping its text.</summary>
        internal static Func<bool> Answer(DialogResult answer, List<string> messages)
        {
            return () =>
            {
                // Until the box is shown this returns false and is tried again on the next tick.
                KryptonMessageBox box = Shown<KryptonMessageBox>();
                if (box == null)
                    return false;
                messages.Add(box.Message);
                box.DialogResult = answer;
                return true;
            };
        }

        /// <summary>
        /// Closes the innermost open window, a dialog before the window it is shown over; false when
        /// none is open. Called once a tick: Mono ignores the close of a dialog while another is
        /// shown over it.
        /// </summary>
        internal static bool CloseInnermost()
        {
            // The last modal form is the innermost dialog. Only when none is modal is the last
            // visible form closed.
            Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal) ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (open != null)
                open.Close();
            return open != null;
        }

        internal static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>
        /// Shows a window modally while a timer inside its message loop takes each step in turn;
        /// a step returns false to be tried again on the next tick.
        /// </summary>
        internal static void Run(Action show, params Func<bool>[] steps)
        {
            // As under Application.Run: work done in the background (BackgroundWorker) reports back
            // on this thread, not on the pool thread the test runner's own context would use.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // Mono's context posts through one control, made on the first thread that used it; the
            // test runner moves between pool threads, so it is made again on this one.
            FieldInfo marshal = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
            // InvokeRequired is true when the shared control was made on another thread.
            if (((Control)marshal.GetValue(null)).InvokeRequired)
            {
                Control control = new Control();
                // The handle is made now, on this thread, so posts are marshalled here.
                control.CreateControl();
                marshal.SetValue(null, control);
            }
            int step = 0;
            Exception failure = null;
            // One 30 s budget covers all the steps together, not each step. After the last step a
            // fresh 30 s is given for the window to close.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            // An exception in a window's event fails the run instead of waiting in Mono's exception dialog.
            System.Threading.ThreadExceptionEventHandler failed = (s, e) => failure = failure ?? e.Exception;
            Application.ThreadException += failed;
            using (Timer timer = new Timer() { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    if (failure == null && DateTime.Now > deadline)
                        failure = new TimeoutException(step == steps.Length ? "The window stayed open after the last step" : "Step " + step + " did not happen");
                    if (failure != null)
                    {
                        // Once failed, one window is closed per tick and no step runs, until
                        // show() returns and the failure is thrown.
                        CloseInnermost();
                        return;
                    }
                    // After the last step the window must close by itself; the timer only waits.
                    if (step == steps.Length)
                        return;
                    try
                    {
                        // A step that returns false stays current and runs again next tick.
                        if (steps[step]() && ++step == steps.Length)
                            deadline = DateTime.Now.AddSeconds(30);
                    }
                    catch (Exception e)
                    {
                        // An assert failing inside a step ends the run the same way as a timeout.
                        failure = e;
                    }
                };
                // The timer is started before show(), because show() blocks in its own message
                // loop, where the ticks run.
                timer.Start();
                try
                {
                    show();
                }
                finally
                {
                    // The handler is removed even when show() throws, so later runs do not collect
                    // stale failures.
                    Application.ThreadException -= failed;
                }
            }
            if (failure != null)
                throw failure;
        }

        [Fact]
        public void FirstStartAsksForServerAndWorkingFolderBeforeTheLogin()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioLogger.Client.Settings.xml");
            // Without this file the start counts as a first start and asks for the settings.
            File.Delete(file);
            string folder = Path.Combine(Path.GetTempPath(), "client-work");
            bool loginAsked = false;
            Run(() => typeof(MainForm).Assembly.GetType("AudioLogger.Client.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null),
                () =>
                {
                    SettingsUI settingsUI = Shown<SettingsUI>();
                    if (settingsUI == null)
                        return false;
                    Field<TextBox>(settingsUI, "txtServerName").Text = "127.0.0.1";
                    Field<TextBox>(settingsUI, "txtWorkingFolder").Text = folder;
                    Field<Button>(settingsUI, "btnOk").PerformClick();
                    return true;
                },
                () =>
                {
                    Login login = Shown<Login>();
                    if (login == null)
                        return false;
                    loginAsked = true;
                    login.DialogResult = DialogResult.Cancel;
                    return true;
                });

            Assert.True(loginAsked);
            // The values typed in were saved to the settings file.
            Assert.True(AudioLogger.Client.Settings.ReadSettingsFromFile());
            Assert.Equal("127.0.0.1", AudioLogger.Client.Settings.Current.ServerName);
            Assert.Equal(folder, AudioLogger.Client.Settings.Current.WorkingFolder);
        }

        [Fact]
        public void WrongPasswordIsRefusedAndTheDefaultAdminLogsIn()
        {
            AudioLogger.Client.Settings.SetSettings(new AudioLogger.Client.Settings() { ServerName = "127.0.0.1" }, false);
            using (Login login = new Login())
            {
                string refusal = null;
                DialogResult result = DialogResult.None;
                Run(() => result = login.ShowDialog(),
                    () =>
                    {
                        if (!login.Visible)
                            return false;
                        Field<TextBox>(login, "txtUserName").Text = User.AdminUserName;
                        Field<TextBox>(login, "txtPassword").Text = "wrong";
                        Field<Button>(login, "btnOk").PerformClick();
                        // The refusal is read right after the click while the login is still open.
                        // Only the second click closes it.
                        refusal = Field<Label>(login, "lblError").Text;
                        Assert.True(login.Visible);
                        Field<TextBox>(login, "txtPassword").Text = "admin";
                        Field<Button>(login, "btnOk").PerformClick();
                        return true;
                    });

                Assert.False(string.IsNullOrEmpty(refusal));
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(User.AdminUserName, login.User.UserName);
                Assert.Equal(UserType.SystemUser, login.User.Type);
            }
        }

        [Fact]
        public void MenusFollowTheRole()
        {
            // Each tuple holds the role, Settings enabled, User Management enabled, and the server
            // config and log menus available.
            foreach (var role in new[] { Tuple.Create(UserType.SystemUser, true, true, true), Tuple.Create(UserType.PlayManager, false, true, false), Tuple.Create(UserType.PublicUser, false, false, false) })
            {
                using (AudioLoggerPresenter presenter = new AudioLoggerPresenter())
                {
                    Assert.True(presenter.Initialize(new AudioLogger.Client.Settings() { ServerName = "127.0.0.1" }, role.Item1, server.RadioIDs[0], null));

                    Assert.Equal(role.Item2, Field<ToolStripMenuItem>(presenter, "mnuSettings").Enabled);
                    Assert.Equal(role.Item3, Field<ToolStripMenuItem>(presenter, "mnuUserManagement").Enabled);
                    Assert.Equal(role.Item4, Field<ToolStripMenuItem>(presenter, "mnuServerConfig").Available);
                    Assert.Equal(role.Item4, Field<ToolStripMenuItem>(presenter, "toolStrMnuServerLog").Available);
                    // Rebuild is enabled for every role.
                    Assert.True(Field<ToolStripMenuItem>(presenter, "mnuRebuild").Enabled);
                }
            }
        }

        [Fact]
        public void AProgrammeCreatedMovedAndDeletedIsSavedAndFoundAgainAfterARefresh()
        {
            AudioLogger.Client.Settings.SetSettings(new AudioLogger.Client.Settings() { ServerName = "127.0.0.1" }, false);
            DateTime day = new DateTime(2030, 1, 2);
            // A new provider is made on each refresh, so the values come from the server and not
            // from the first provider's copy.
            Func<ScheduleAppointment[]> refresh = () => new ServerScheduleDataProvider("127.0.0.1", server.RadioIDs[1]).GetSchedule(day, day.AddDays(1)).Cast<ScheduleAppointment>().ToArray();
            ServerScheduleDataProvider schedule = new ServerScheduleDataProvider("127.0.0.1", server.RadioIDs[1]);
            // The day must be empty at the start, or Single() below fails.
            Assert.Empty(schedule.GetSchedule(day, day.AddDays(1)).Cast<ScheduleAppointment>());

            ScheduleAppointment programme = schedule.NewScheduleAppointment();
            programme.Subject = "News";
            programme.StartTime = day.AddHours(8);
            programme.EndTime = day.AddHours(9);
            schedule.AddItem(programme);
            Assert.True(schedule.IsDirty);
            schedule.CommitChanges();
            Assert.False(schedule.IsDirty);
            ScheduleAppointment saved = refresh().Single();
            Assert.Equal("News", saved.Subject);
            Assert.Equal(day.AddHours(8), saved.StartTime);

            programme.StartTime = day.AddHours(10);
            programme.EndTime = day.AddHours(11);
            // IsDirty is set by hand so the commit covers the edit of an item already saved.
            schedule.IsDirty = true;
            schedule.CommitChanges();
            Assert.Equal(day.AddHours(10), refresh().Single().StartTime);

            schedule.RemoveItem(programme);
            schedule.CommitChanges();
            Assert.Empty(refresh());
        }

        [Fact]
        public void AboutShowsTheServersLicenceText()
        {
            AudioLogger.Client.Settings.SetSettings(new AudioLogger.Client.Settings() { ServerName = "127.0.0.1" }, false);
            using (Form host = new Form())
            using (AudioLoggerPresenter presenter = new AudioLoggerPresenter())
            {
                host.Controls.Add(presenter);
                host.Show();
                string shown = null;
                // The click handler is invoked directly, with a null sender.
                Run(() => typeof(AudioLoggerPresenter).GetMethod("btnAbout_Click", Instance).Invoke(presenter, new object[] { null, EventArgs.Empty }),
                    () =>
                    {
                        AboutDialog about = Shown<AboutDialog>();
                        if (about == null)
                            return false;
                        shown = about.LicenseInfo;
                        about.Close();
                        return true;
                    });

                // A null licence text is expected to show as empty.
                Assert.Equal(server.Get<ILicenseInfoService>().GetCustomerInfoText() ?? string.Empty, shown);
            }
        }

        [Fact]
        public void LogOffReturnsToTheLoginAndCancellingItExits()
        {
            // The server finds a recorder for a radio in a recorder information file.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RecorderInfo");
            Directory.CreateDirectory(folder);
            string recorderInfo = Path.Combine(folder, "client-test.rinf.xml");
            // The recorder entry maps radio 0 to the temp folder as its destination.
            File.WriteAllText(recorderInfo, "<RecorderInfo><Recorders><Recorder><ID>" + server.RadioIDs[0] + "</ID><DestinationDirectory>" + Path.GetTempPath() + "</DestinationDirectory></Recorder></Recorders></RecorderInfo>");
            AudioLogger.Client.Settings.SetSettings(new AudioLogger.Client.Settings() { ServerName = "127.0.0.1" }, true);
            int logins = 0;
            Func<bool> login = () =>
            {
                Login shown = Shown<Login>();
                if (shown == null)
                    return false;
                logins++;
                Field<TextBox>(shown, "txtUserName").Text = User.AdminUserName;
                Field<TextBox>(shown, "txtPassword").Text = "admin";
                Field<Button>(shown, "btnOk").PerformClick();
                return true;
            };
            try
            {
                Run(() => typeof(MainForm).Assembly.GetType("AudioLogger.Client.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null),
                    login,
                    () =>
                    {
                        MainForm main = Shown<MainForm>();
                        // The step waits until the first login has closed and the main window is
                        // up.
                        if (main == null || Shown<Login>() != null)
                            return false;
                        AudioLoggerPresenter presenter = main.Controls.OfType<AudioLoggerPresenter>().Single();
                        Assert.Equal(User.AdminUserName, presenter.User.UserName);
                        // The click is posted so this step returns first. The login it brings up
                        // is modal and would otherwise block this tick.
                        main.BeginInvoke((Action)(() => Field<ToolStripMenuItem>(presenter, "mnuLogoff2").PerformClick()));
                        return true;
                    },
                    () =>
                    {
                        Login shown = Shown<Login>();
                        if (shown == null)
                            return false;
                        // Log off clears the logged-on user before the login is shown again.
                        Assert.Null(AudioLoggerPresenter.LoggedOnUser);
                        shown.DialogResult = DialogResult.Cancel;
                        return true;
                    });
            }
            finally
            {
                // The recorder file is removed even when the run failed.
                File.Delete(recorderInfo);
            }

            // Cancelling the second login exits without asking again and closes the main window.
            Assert.Equal(1, logins);
            Assert.Null(Shown<MainForm>());
        }
    }
}
