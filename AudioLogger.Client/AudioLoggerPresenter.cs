/*
 * A Windows Forms user control that shows a radio's recorded programmes in a Syncfusion schedule.
 * Around the schedule it handles radio selection, saving edits, preview, range extraction,
 * continuous play, and logon and logoff. The constructor sets up the schedule's look and wires its
 * events. Initialize must then run to settle the settings, the user and role, the culture and the
 * first radio. ForceApplyRadio builds a ServerScheduleDataProvider for each radio and hooks its
 * IsDirtyChanged to the save buttons, and SetParametersToPlayer pushes the radio and role flags to
 * the static Player. Most handlers read scheduleControl1.DataSource and radio, so a radio has to
 * be applied first, and handlers quietly drop ServiceCallCancelledException.
 */
namespace AudioLogger.Client {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Globalization;
  using System.Linq;
  using System.Threading;
  using System.Windows.Forms;
  using AudioLogger.Common;
  using ComponentFactory.Krypton.Toolkit;
  using Galrovel.Common;
  using Galrovel.Common.Dialogs;
  using Galrovel.Common.Remoting;
  using Syncfusion.Schedule;
  using Syncfusion.Windows.Forms.Schedule;

  public class AudioLoggerPresenter : UserControl {
    /// <summary>
    /// Shared by every instance and written only through the User setter, so it holds whichever
    /// user was set last, and it is null again after LogOff.
    /// </summary>
    private static User loggedOnUser;
    /// <summary>
    /// The role last applied, either from Initialize, from a login or in ApplyUserAccessLevel.
    /// SetParametersToPlayer reads it to build the player's permission flags.
    /// </summary>
    private UserType userType;
    private User user;
    /// <summary>
    /// The radio whose schedule is loaded, null until Initialize applies one. ApplyRadio compares
    /// against it by reference.
    /// </summary>
    private Radio radio;
    /// <summary>
    /// Built on first use in btnAbout_Click and kept for later opens.
    /// </summary>
    private AboutDialog about;
    /// <summary>
    /// Created on first use and reused across opens. LogOff disposes it and clears it, so the next
    /// open builds a new one.
    /// </summary>
    private ContinuousPlayUI continuousPlayUI;
    /// <summary>
    /// Set to true only once Initialize gets past the settings and login dialogs.
    /// </summary>
    private bool isInitialized;

    private ScheduleControl scheduleControl1;
    private MenuStrip menuStr;
    private ToolStripMenuItem btnFile;
    private ToolStripMenuItem btnHelp;
    private ToolStripMenuItem btnAbout;
    private ToolStripButton btnSave;
    private ToolStripButton toolStripButton1;
    private ToolStrip toolStrip1;
    private ToolStripMenuItem mnuSave;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem mnuSettings;
    private ToolStripMenuItem mnuUserManagement;
    private ToolStripButton btnRefresh;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel lblDate;
    private ToolStripStatusLabel lblUsernameCaption;
    private ToolStripStatusLabel lblUserName;
    private System.Windows.Forms.Timer tmrDateUpdate;
    private ToolStripMenuItem mnuServerConfig;
    private ToolStripMenuItem mnuLogoff2;
    private ToolStripMenuItem mnuExit2;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStripMenuItem mnuRebuild;
    private ToolStripMenuItem mnuContinuous;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripComboBox cmbRadios;
    private ToolStripLabel toolStripLabel1;
    private ToolStripMenuItem toolStrMnuServerLog;
    private KryptonManager kryptonManager1;
    private KryptonPalette kryptonPalette1;
    private IContainer components = null;

    public event EventHandler<ExitRequestedEventArgs> ExitRequested;

    /// <summary>
    /// InitializeComponent has to run first, because every line below works on controls it creates.
    /// </summary>
    public AudioLoggerPresenter() {
      InitializeComponent();
      scheduleControl1.ShowingAppointmentForm += new EventHandler<ShowingAppointmentFormEventArgs>(scheduleControl1_ShowingAppointmentForm);
      scheduleControl1.Calendar.ShowWeekNumbers = false;
      // The localized format keeps the [starttime], [endtime] and [subject] placeholders, which
      // the schedule fills in for each appointment in the day view.
      scheduleControl1.Appearance.DayItemFormat = global::MultiLang.ml.ml_string(143, "از [starttime] تا [endtime] \t[subject]");
      scheduleControl1.Appearance.TimeFormat = "HH:mm:ss";
      scheduleControl1.Appearance.VisualStyle = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Blue;
      scheduleControl1.Appearance.ScheduleAppointmentTipFormat = "[subject]";
      // A prime time from 0 to 24 covers the whole day, so no hours are drawn as off-hours.
      scheduleControl1.Appearance.PrimeTimeStart = 0;
      scheduleControl1.Appearance.PrimeTimeEnd = 24;
      scheduleControl1.Appearance.Hours24 = true;
      scheduleControl1.Calendar.CalenderGrid.Font = new Font("Tahoma", 8f);
      // The calendar view starts one month back, while today stays the only selected date, so a
      // range extract defaults to today.
      scheduleControl1.Calendar.DateValue = DateTime.Now.Date.AddMonths(-1);
      scheduleControl1.Calendar.SelectedDates.Clear();
      scheduleControl1.Calendar.SelectedDates.Add(DateTime.Now.Date);
      scheduleControl1.HeaderLabel.Font = new Font("Tahoma", 10f, FontStyle.Bold);
      scheduleControl1.Appearance.FullWeekHeaderFormat = "dddd";
      // SelectionChangeCommitted fires only on user choice, so setting SelectedItem in code
      // elsewhere does not re-enter the handler.
      cmbRadios.ComboBox.SelectionChangeCommitted += new EventHandler(ComboBox_SelectionChangeCommitted);
      // Exceptions are swallowed so that a failed logoff cannot block shutdown.
      Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
    }

    /// <summary>
    /// Gives other code the current user without a reference to this control. It is null before
    /// login and after logoff.
    /// </summary>
    public static User LoggedOnUser {
      get { return loggedOnUser; }
    }

    /// <summary>
    /// Clearing the user hides both status-bar labels. Setting one shows them with the first and
    /// last name joined by a space.
    /// </summary>
    public User User {
      get { return user; }
      set {
        user = value;
        // The static LoggedOnUser follows the last instance that set this.
        loggedOnUser = value;
        if (user == null) {
          lblUserName.Visible = false;
          lblUsernameCaption.Visible = false;
        } else {
          lblUserName.Visible = true;
          lblUsernameCaption.Visible = true;
          lblUserName.Text = string.Format("{0} {1}", user.FirstName, user.LastName);
        }
      }
    }

    /// <summary>
    /// Returns false if the user cancels the settings or login dialog. Settings passed in are
    /// applied without being persisted, and the settings menu is hidden.
    /// </summary>
    public bool Initialize(Settings settings, UserType? userType, int? radioID, string cultureName) {
      // The guard keeps repeated calls from adding a second SilenceQuery handler.
      if (!isInitialized)
        Player.SilenceQuery += new EventHandler<SilenceQueryEventArgs>(Player_SilenceQuery);

      // There are three cases when no settings are passed in. A settings file that reads well
      // gives Settings.Current. With no file and a user type given, the settings dialog runs and
      // its result is persisted. With no file and no user type, nothing is set here.
      if (settings == null) {
        if (!Settings.ReadSettingsFromFile()) {
          if (userType.HasValue) {
            settings = new Settings();
            SettingsUI settingsUI = new SettingsUI();
            settings = settingsUI.ShowDialog(this, settings);
            if (settings == null)
              return false;
            Settings.SetSettings(settings, true);
          }
        } else {
          settings = Settings.Current;
        }
      } else {
        Settings.SetSettings(settings, false);
        mnuSettings.Visible = false;
      }

      // With no user type given, a login decides the user and role, and the logoff and
      // user-management menus are shown.
      if (!userType.HasValue) {
        mnuLogoff2.Visible = true;
        mnuUserManagement.Visible = true;
        Login login = new Login();
        if (login.ShowDialog(this) == DialogResult.Cancel)
          return false;
        // Assigning through the property also updates the static LoggedOnUser and the status bar.
        User = login.User;
        userType = login.User.Type;
      }

      if (!string.IsNullOrEmpty(cultureName)) {
        // "fa-IR" is matched case-insensitively and gets PersianCulture instead of a plain
        // CultureInfo.
        if (string.Compare(cultureName, "fa-IR", true) == 0)
          scheduleControl1.Culture = new PersianCulture("fa-IR", true);
        else
          scheduleControl1.Culture = new CultureInfo(cultureName, true);
      } else {
        // With no culture name, the schedule follows the thread's UI culture, which
        // tmrDateUpdate_Tick also uses for the clock.
        scheduleControl1.Culture = Thread.CurrentThread.CurrentUICulture;
      }

      isInitialized = true;
      // Initialize always opens the schedule in the single-day view.
      scheduleControl1.ScheduleType = ScheduleViewType.Day;

      // A fixed radio is known only by ID, with an empty title, so the radio picker is hidden.
      if (radioID.HasValue) {
        Radio singleRadio = new Radio();
        singleRadio.ID = radioID.Value;
        singleRadio.Title = string.Empty;
        ApplyRadio(singleRadio);
        toolStripLabel1.Visible = cmbRadios.Visible = false;
      } else {
        // This needs User to be set, because the combo is filled from User.Radios.
        FillUserRadiosComboBox();
      }

      // This has to follow the radio setup, because it reads scheduleControl1.DataSource and
      // radio.
      ApplyUserAccessLevel(userType.Value);
      // The clock label starts updating only once Initialize has succeeded.
      tmrDateUpdate.Enabled = true;
      return true;
    }

    /// <summary>
    /// A programme opened in the schedule is played first in the preview; only those who may edit
    /// go on to its editor.
    /// </summary>
    private void scheduleControl1_ShowingAppointmentForm(object sender, ShowingAppointmentFormEventArgs e) {
      // The preview runs before the edit check, so every user hears the programme. Setting
      // e.Cancel to true stops the schedule's own appointment form from opening.
      Player.Preview(this, e.Item);
      e.Cancel = !Player.AllowEdit;
    }

    private void Player_SilenceQuery(object sender, SilenceQueryEventArgs e) {
      // The player raises this to ask for silent ranges. The answer comes back through the event
      // args, filled by a synchronous service call for the requested radio and time span.
      e.SilenceRanges = ServiceLocator.Locator.RadiosService.GetSilencesForTimeRange(e.RadioID, e.Start, e.End);
    }

    /// <summary>
    /// Binds the combo to the user's recorder-linked radios and then applies one of them, either
    /// the last one remembered for this user or the first in the list.
    /// </summary>
    private void FillUserRadiosComboBox() {
      IList<Radio> radios = User.Radios;
      // Keeps only the user's radios that are associated with a recorder. SelectedIndex = 0
      // assumes this list has at least one entry.
      radios = ServiceLocator.Locator.RadiosService.GetRadiosIfAssociatedWithRecorder(radios.Select(p => p.ID).ToArray());
      cmbRadios.ComboBox.DisplayMember = "Title";
      cmbRadios.ComboBox.ValueMember = "ID";
      // DisplayMember and ValueMember are set before DataSource, so the binding uses Title for the
      // text and ID for the value from the start.
      cmbRadios.ComboBox.DataSource = radios;
      cmbRadios.SelectedIndex = 0;
      Radio selected = (Radio)cmbRadios.ComboBox.SelectedItem;
      // Restores the user's last radio, or keeps the first one if that ID is no longer in the
      // list.
      if (History.Default.UserLastRadioSelected.ContainsKey(User.UserID)) {
        int lastRadioID = History.Default.UserLastRadioSelected[User.UserID];
        foreach (Radio item in radios) {
          if (item.ID == lastRadioID) {
            selected = item;
            break;
          }
        }
      }
      // ApplyRadio writes the choice back to the combo and records it in History for this user.
      ApplyRadio(selected);
    }

    /// <summary>
    /// Hooked to each provider in turn by ForceApplyRadio, so the menu and toolbar save commands
    /// track unsaved edits.
    /// </summary>
    private void DataProvider_IsDirtyChanged(object sender, EventArgs e) {
      mnuSave.Enabled = btnSave.Enabled = scheduleControl1.DataSource.IsDirty;
    }

    private void Application_ApplicationExit(object sender, EventArgs e) {
      try {
        LogOff();
      } catch {
      }
    }

    /// <summary>
    /// This and btnRebuild_Click open the same extract form for the selected dates.
    /// </summary>
    private void toolStripButton1_Click(object sender, EventArgs e) {
      try {
        ShowExtractRangeForm();
      } catch (ServiceCallCancelledException) {
      }
    }

    private void btnUserManagement_Click(object sender, EventArgs e) {
      try {
        UserManager userManager = new UserManager();
        userManager.ShowDialog(this);
      } catch (ServiceCallCancelledException) {
      }
    }

    private void btnSettings_Click(object sender, EventArgs e) {
      try {
        SettingsUI settingsUI = new SettingsUI();
        Settings settings = settingsUI.ShowDialog(this, Settings.Current);
        if (settings == null)
          return;
        Settings.SetSettings(settings, true);
      } catch (ServiceCallCancelledException) {
      }
    }

    /// <summary>
    /// Does nothing when no one is logged on.
    /// </summary>
    private void btnLogOut_Click(object sender, EventArgs e) {
      if (User == null)
        return;
      try {
        LogOff();
        // LogOff keeps the user when the save prompt is cancelled, so a non-null User here means
        // the logoff did not happen.
        if (User != null)
          return;
        Login login = new Login();
        ExitRequestedEventArgs args = new ExitRequestedEventArgs();
        // ExitRequested is raised with ExitConfirmed preset to true, and a handler can set it to
        // false to get the login dialog again.
        while (login.ShowDialog(this) == DialogResult.Cancel) {
          args.ExitConfirmed = true;
          OnExitRequested(args);
          if (args.ExitConfirmed)
            return;
        }
        // After a new login, the radio list is rebuilt for the new user and the access rules are
        // applied again, which also refreshes the player's parameters.
        User = login.User;
        userType = User.Type;
        FillUserRadiosComboBox();
        ApplyUserAccessLevel(User.Type);
      } catch (ServiceCallCancelledException) {
      }
    }

    private void btnExit_Click(object sender, EventArgs e) {
      try {
        // Only raises the event. Whether the application closes is up to the handlers.
        OnExitRequested(new ExitRequestedEventArgs());
      } catch (ServiceCallCancelledException) {
      }
    }

    private void btnRebuild_Click(object sender, EventArgs e) {
      try {
        ShowExtractRangeForm();
      } catch (ServiceCallCancelledException) {
      }
    }

    private void btnAbout_Click(object sender, EventArgs e) {
      try {
        // The dialog is built once, so the license service is queried only on the first open. A
        // cancelled call returns without showing anything.
        if (about == null) {
          about = new AboutDialog();
          about.SoftwareName = ServiceLocator.Locator.LicenseInfoService.GetProductName();
          about.SoftwareImage = AudioLogger.Client.Properties.Resources.About;
          about.PackageVersion = ServiceLocator.Locator.LicenseInfoService.GetVersion();
          about.LicenseInfo = ServiceLocator.Locator.LicenseInfoService.GetCustomerInfoText();
        }
      } catch (ServiceCallCancelledException) {
        return;
      }
      // This runs outside the try, so it is reached only when the about data loaded or was already
      // cached.
      about.ShowDialog(this);
    }

    private void mnuItmSave_Click(object sender, EventArgs e) {
      try {
        // With nothing to save, the user gets a notice and the buttons are synced again with the
        // real dirty state.
        if (!scheduleControl1.DataSource.IsDirty) {
          KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(149, "تغييراتي براي ذخيره سازي وجود ندارد."), global::MultiLang.ml.ml_string(150, "دخيره"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          mnuSave.Enabled = btnSave.Enabled = scheduleControl1.DataSource.IsDirty;
          return;
        }
        Save();
      } catch (ServiceCallCancelledException) {
      }
    }

    /// <summary>
    /// True means carry on: nothing was dirty, the changes were saved, or the user chose No. False
    /// means Cancel, or a cancelled service call.
    /// </summary>
    private bool SaveWithQuestion() {
      try {
        if (scheduleControl1.DataSource == null || !scheduleControl1.DataSource.IsDirty)
          return true;
        switch (KryptonMessageBox.Show(this, global::MultiLang.ml.ml_string(203, "آيا تمايل به ذخيره سازي تغييرات اعمال شده داريد."), global::MultiLang.ml.ml_string(204, "ذخيره"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) {
          case DialogResult.Cancel:
            return false;
          case DialogResult.Yes:
            Save();
            break;
        }
        return true;
      } catch (ServiceCallCancelledException) {
        return false;
      }
    }

    /// <summary>
    /// IsDirty is read again after the commit rather than assumed false, so the buttons match what
    /// the provider reports.
    /// </summary>
    private void Save() {
      scheduleControl1.DataSource.CommitChanges();
      mnuSave.Enabled = btnSave.Enabled = scheduleControl1.DataSource.IsDirty;
    }

    /// <summary>
    /// Edits are offered for saving first, because the reload replaces the data source and would
    /// lose them.
    /// </summary>
    private void btnRefresh_Click(object sender, EventArgs e) {
      try {
        if (!SaveWithQuestion())
          return;
        // Forces a reload even though the radio is unchanged, which ApplyRadio would skip.
        ForceApplyRadio(radio);
      } catch (ServiceCallCancelledException) {
      }
    }

    /// <summary>
    /// Runs every 500 ms once Initialize has enabled the timer.
    /// </summary>
    private void tmrDateUpdate_Tick(object sender, EventArgs e) {
      // Uses the schedule's culture, so with PersianCulture the date appears in that calendar. The
      // 500 ms tick keeps the seconds from skipping.
      lblDate.Text = DateTime.Now.ToString("dddd dd MMMM yyyy, HH:mm:ss ", scheduleControl1.Culture);
    }

    private void mnuServerConfig_Click(object sender, EventArgs e) {
      try {
        ServerSettings.Show(this, LoggedOnUser);
        // Rebuilds the player parameters, including the auto-export folder, after the server
        // configuration may have changed.
        SetParametersToPlayer();
      } catch (ServiceCallCancelledException) {
      }
    }

    /// <summary>
    /// The dialog is reused, but live mode is set again on each open for the radio loaded at that
    /// moment, so radio must be set.
    /// </summary>
    private void mnuContinuous_Click(object sender, EventArgs e) {
      try {
        if (continuousPlayUI == null)
          continuousPlayUI = new ContinuousPlayUI();
        continuousPlayUI.AutoStart = true;
        continuousPlayUI.EnableLiveMode(radio.ID);
        continuousPlayUI.ShowDialog(this);
      } catch (ServiceCallCancelledException) {
      }
    }

    private void toolStrMnuServerLog_Click(object sender, EventArgs e) {
      try {
        LogViewer logViewer = new LogViewer();
        logViewer.ShowDialog(this);
        // A form shown with ShowDialog is not disposed on close, so it is disposed here.
        logViewer.Dispose();
      } catch (ServiceCallCancelledException) {
      }
    }

    /// <summary>
    /// Runs only when the user picks a radio. It needs the save question first, because switching
    /// replaces the data source.
    /// </summary>
    private void ComboBox_SelectionChangeCommitted(object sender, EventArgs e) {
      try {
        if (!SaveWithQuestion()) {
          // Puts the combo back on the current radio when the user cancels.
          cmbRadios.ComboBox.SelectedItem = radio;
          return;
        }
        ApplyRadio((Radio)cmbRadios.ComboBox.SelectedItem);
        // ApplyRadio does not update the player, so its parameters are rebuilt here for the new
        // radio.
        SetParametersToPlayer();
      } catch (ServiceCallCancelledException) {
      }
    }

    /// <summary>
    /// Only the menu item is synced here. The toolbar button follows IsDirtyChanged.
    /// </summary>
    private void btnFile_DropDownOpening(object sender, EventArgs e) {
      mnuSave.Enabled = scheduleControl1.DataSource.IsDirty;
    }

    /// <summary>
    /// Handlers run synchronously and may change the args, which callers such as btnLogOut_Click
    /// read afterwards.
    /// </summary>
    protected virtual void OnExitRequested(ExitRequestedEventArgs e) {
      if (ExitRequested != null)
        ExitRequested(this, e);
    }

    /// <summary>
    /// Lets Initialize and the combo handler call this freely without reloading the schedule they
    /// already show.
    /// </summary>
    private void ApplyRadio(Radio radio) {
      // Skips the reload only when a data source exists and the same radio is passed, compared
      // with ==.
      if (scheduleControl1.DataSource != null && this.radio == radio)
        return;
      ForceApplyRadio(radio);
    }

    /// <summary>
    /// Replaces the schedule's data with a new server provider for the given radio, moves the
    /// dirty-state hook from the old provider to the new one, then syncs the combo and the
    /// remembered radio.
    /// </summary>
    private void ForceApplyRadio(Radio radio) {
      this.radio = radio;
      // The new provider is made before the old one is touched, with the server name from the
      // current settings and the radio's ID.
      ServerScheduleDataProvider provider = new ServerScheduleDataProvider(Settings.Current.ServerName, radio.ID);
      // Detaches the old provider first so that it can no longer toggle the save buttons.
      if (scheduleControl1.DataSource != null)
        ((ServerScheduleDataProvider)scheduleControl1.DataSource).IsDirtyChanged -= new EventHandler(DataProvider_IsDirtyChanged);
      provider.IsDirtyChanged += new EventHandler(DataProvider_IsDirtyChanged);
      // The save commands start disabled, because a newly loaded schedule has no edits.
      mnuSave.Enabled = btnSave.Enabled = false;
      try {
        scheduleControl1.SetDataSource(provider);
      } catch (Exception ex) {
        // Any failure while loading reaches callers as a ServerException.
        throw new ServerException("Unable to set data source to schedule", ex);
      }
      // Reset again in case loading raised IsDirtyChanged.
      mnuSave.Enabled = btnSave.Enabled = false;
      // This keeps the combo on the loaded radio when the load came from code, as from Initialize,
      // a refresh or a restored history entry.
      cmbRadios.ComboBox.SelectedItem = radio;
      // Stores the radio ID per user so the next login restores it.
      if (User != null)
        History.Default.UserLastRadioSelected[User.UserID] = radio.ID;
    }

    /// <summary>
    /// Sets the role and what each role may use. It needs a data source to be loaded, and it also
    /// rebuilds the player's parameters. SystemUser gets settings, user management, server log and
    /// server configuration. PlayManager gets user management only. PublicUser gets none of these.
    /// </summary>
    private void ApplyUserAccessLevel(UserType userType) {
      this.userType = userType;
      SetParametersToPlayer();
      // Viewers get no context menu and are asked before changes are saved on close; other roles
      // save without a prompt.
      scheduleControl1.ShowContextMenu = userType != UserType.PublicUser;
      if (userType != UserType.PublicUser)
        scheduleControl1.DataSource.SaveOnCloseBehaviorAction = SaveOnCloseBehavior.SaveWithoutPrompting;
      else
        scheduleControl1.DataSource.SaveOnCloseBehaviorAction = SaveOnCloseBehavior.PromptBeforeSave;
      mnuSettings.Enabled = userType == UserType.SystemUser;
      mnuUserManagement.Enabled = userType == UserType.PlayManager || userType == UserType.SystemUser;
      // Extraction stays open to every role.
      mnuRebuild.Enabled = true;
      toolStrMnuServerLog.Visible = userType == UserType.SystemUser;
      mnuServerConfig.Visible = userType == UserType.SystemUser;
    }

    private void SetParametersToPlayer() {
      // This makes a service call on every call and needs radio to be set. The flags open to
      // everyone but Viewer for the first and third, Administrator or Manager for the second, and
      // Administrator only for the fourth.
      ProgramExporter exporter = new ProgramExporter(Settings.Current.ServerName, radio, scheduleControl1.Culture, ServiceLocator.Locator.AutoExportService.GetAutoExportWaveFolder(radio.ID));
      // The server name and working folder are read from Settings.Current on each call, so a
      // settings change reaches the player only on its next rebuild.
      Player.SetParameters(radio, Settings.Current.ServerName, Settings.Current.WorkingFolder,
        userType != UserType.PublicUser,
        userType == UserType.SystemUser || userType == UserType.PlayManager,
        userType != UserType.PublicUser,
        userType == UserType.SystemUser,
        exporter);
    }

    private void ShowExtractRangeForm() {
      // The range runs from the first selected date at 00:00:00 to the last at 23:59:59. For
      // example, a selection from day 3 to day 5 gives day 3 00:00:00 to day 5 23:59:59. At least
      // one date must be selected.
      DateTime[] dates = (DateTime[])scheduleControl1.Calendar.SelectedDates.ToArray(typeof(DateTime));
      DateTime start = dates[0].Date;
      DateTime end = dates[dates.Length - 1].Date.AddHours(23d).AddMinutes(59d).AddSeconds(59d);
      // The live data source is handed over, so the extract form works on the schedule as loaded,
      // including any unsaved edits.
      DetailListForm.ShowDialog(this, start, end, scheduleControl1.Culture, Settings.Current.ServerName, radio, scheduleControl1.DataSource);
    }

    private void LogOff() {
      if (User == null)
        return;
      // If the user cancels saving, the logoff is abandoned and the user stays logged on.
      if (!SaveWithQuestion())
        return;
      // The server logoff happens before User is cleared, because it needs the user.
      ServiceLocator.Locator.UserManagementService.PerformLogoff(User);
      User = null;
      // The continuous-play dialog belongs to the logged-off session, so it is disposed and
      // rebuilt on its next open.
      if (continuousPlayUI != null) {
        continuousPlayUI.Dispose();
        continuousPlayUI = null;
      }
    }

    /// <summary>
    /// Only the components container is disposed here, which holds the timer and the Krypton
    /// manager and palette. The child controls are left to the base class.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. Texts and sizes come from the resource file, menu and toolbar clicks are
    /// wired to the handlers above, and the clock timer is set to 500 ms. The combo's
    /// SelectionChangeCommitted handler is wired in the constructor rather than here.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioLoggerPresenter));
      this.menuStr = new System.Windows.Forms.MenuStrip();
      this.btnFile = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuUserManagement = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuServerConfig = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStrMnuServerLog = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.mnuLogoff2 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuExit2 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuRebuild = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuContinuous = new System.Windows.Forms.ToolStripMenuItem();
      this.btnHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.btnAbout = new System.Windows.Forms.ToolStripMenuItem();
      this.scheduleControl1 = new Syncfusion.Windows.Forms.Schedule.ScheduleControl();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.btnSave = new System.Windows.Forms.ToolStripButton();
      this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
      this.btnRefresh = new System.Windows.Forms.ToolStripButton();
      this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
      this.cmbRadios = new System.Windows.Forms.ToolStripComboBox();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.lblDate = new System.Windows.Forms.ToolStripStatusLabel();
      this.lblUsernameCaption = new System.Windows.Forms.ToolStripStatusLabel();
      this.lblUserName = new System.Windows.Forms.ToolStripStatusLabel();
      this.tmrDateUpdate = new System.Windows.Forms.Timer(this.components);
      this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
      this.kryptonPalette1 = new ComponentFactory.Krypton.Toolkit.KryptonPalette(this.components);
      this.menuStr.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // menuStr
      // 
      resources.ApplyResources(this.menuStr, "menuStr");
      this.menuStr.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFile,
            this.toolStripMenuItem1,
            this.btnHelp});
      this.menuStr.Name = "menuStr";
      // 
      // btnFile
      // 
      this.btnFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSave,
            this.toolStripSeparator2,
            this.mnuSettings,
            this.mnuUserManagement,
            this.mnuServerConfig,
            this.toolStrMnuServerLog,
            this.toolStripSeparator1,
            this.mnuLogoff2,
            this.mnuExit2});
      this.btnFile.Name = "btnFile";
      resources.ApplyResources(this.btnFile, "btnFile");
      this.btnFile.DropDownOpening += new System.EventHandler(this.btnFile_DropDownOpening);
      // 
      // mnuSave
      // 
      this.mnuSave.Image = global::AudioLogger.Client.Properties.Resources.Save;
      this.mnuSave.Name = "mnuSave";
      resources.ApplyResources(this.mnuSave, "mnuSave");
      this.mnuSave.Click += new System.EventHandler(this.mnuItmSave_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // mnuSettings
      // 
      resources.ApplyResources(this.mnuSettings, "mnuSettings");
      this.mnuSettings.Name = "mnuSettings";
      this.mnuSettings.Click += new System.EventHandler(this.btnSettings_Click);
      // 
      // mnuUserManagement
      // 
      resources.ApplyResources(this.mnuUserManagement, "mnuUserManagement");
      this.mnuUserManagement.Name = "mnuUserManagement";
      this.mnuUserManagement.Click += new System.EventHandler(this.btnUserManagement_Click);
      // 
      // mnuServerConfig
      // 
      resources.ApplyResources(this.mnuServerConfig, "mnuServerConfig");
      this.mnuServerConfig.Name = "mnuServerConfig";
      this.mnuServerConfig.Click += new System.EventHandler(this.mnuServerConfig_Click);
      // 
      // toolStrMnuServerLog
      // 
      resources.ApplyResources(this.toolStrMnuServerLog, "toolStrMnuServerLog");
      this.toolStrMnuServerLog.Name = "toolStrMnuServerLog";
      this.toolStrMnuServerLog.Click += new System.EventHandler(this.toolStrMnuServerLog_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // mnuLogoff2
      // 
      resources.ApplyResources(this.mnuLogoff2, "mnuLogoff2");
      this.mnuLogoff2.Name = "mnuLogoff2";
      this.mnuLogoff2.Click += new System.EventHandler(this.btnLogOut_Click);
      // 
      // mnuExit2
      // 
      resources.ApplyResources(this.mnuExit2, "mnuExit2");
      this.mnuExit2.Name = "mnuExit2";
      this.mnuExit2.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRebuild,
            this.mnuContinuous});
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // mnuRebuild
      // 
      this.mnuRebuild.Image = global::AudioLogger.Client.Properties.Resources.Extract;
      this.mnuRebuild.Name = "mnuRebuild";
      resources.ApplyResources(this.mnuRebuild, "mnuRebuild");
      this.mnuRebuild.Click += new System.EventHandler(this.btnRebuild_Click);
      // 
      // mnuContinuous
      // 
      resources.ApplyResources(this.mnuContinuous, "mnuContinuous");
      this.mnuContinuous.Name = "mnuContinuous";
      this.mnuContinuous.Click += new System.EventHandler(this.mnuContinuous_Click);
      // 
      // btnHelp
      // 
      this.btnHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAbout});
      this.btnHelp.Name = "btnHelp";
      resources.ApplyResources(this.btnHelp, "btnHelp");
      // 
      // btnAbout
      // 
      resources.ApplyResources(this.btnAbout, "btnAbout");
      this.btnAbout.Name = "btnAbout";
      this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
      // 
      // scheduleControl1
      // 
      resources.ApplyResources(this.scheduleControl1, "scheduleControl1");
      this.scheduleControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(201)))), ((int)(((byte)(219)))));
      this.scheduleControl1.Culture = new System.Globalization.CultureInfo("");
      this.scheduleControl1.Name = "scheduleControl1";
      this.scheduleControl1.NavigationPanelPosition = Syncfusion.Schedule.CalendarNavigationPanelPosition.Right;
      // 
      // toolStrip1
      // 
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.toolStripButton1,
            this.btnRefresh,
            this.toolStripLabel1,
            this.cmbRadios});
      this.toolStrip1.Name = "toolStrip1";
      // 
      // btnSave
      // 
      resources.ApplyResources(this.btnSave, "btnSave");
      this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnSave.Image = global::AudioLogger.Client.Properties.Resources.Save;
      this.btnSave.Margin = new System.Windows.Forms.Padding(3);
      this.btnSave.Name = "btnSave";
      this.btnSave.Click += new System.EventHandler(this.mnuItmSave_Click);
      // 
      // toolStripButton1
      // 
      resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
      this.toolStripButton1.BackColor = System.Drawing.Color.Transparent;
      this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButton1.Image = global::AudioLogger.Client.Properties.Resources.Extract;
      this.toolStripButton1.Margin = new System.Windows.Forms.Padding(3);
      this.toolStripButton1.Name = "toolStripButton1";
      this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
      // 
      // btnRefresh
      // 
      resources.ApplyResources(this.btnRefresh, "btnRefresh");
      this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnRefresh.Name = "btnRefresh";
      this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
      // 
      // toolStripLabel1
      // 
      this.toolStripLabel1.Name = "toolStripLabel1";
      resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
      // 
      // cmbRadios
      // 
      this.cmbRadios.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbRadios.Name = "cmbRadios";
      resources.ApplyResources(this.cmbRadios, "cmbRadios");
      // 
      // statusStrip1
      // 
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblDate,
            this.lblUsernameCaption,
            this.lblUserName});
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
      // 
      // lblDate
      // 
      this.lblDate.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
      this.lblDate.Name = "lblDate";
      resources.ApplyResources(this.lblDate, "lblDate");
      // 
      // lblUsernameCaption
      // 
      this.lblUsernameCaption.Name = "lblUsernameCaption";
      resources.ApplyResources(this.lblUsernameCaption, "lblUsernameCaption");
      // 
      // lblUserName
      // 
      this.lblUserName.Name = "lblUserName";
      resources.ApplyResources(this.lblUserName, "lblUserName");
      // 
      // tmrDateUpdate
      // 
      this.tmrDateUpdate.Interval = 500;
      this.tmrDateUpdate.Tick += new System.EventHandler(this.tmrDateUpdate_Tick);
      // 
      // kryptonManager1
      // 
      this.kryptonManager1.GlobalPalette = this.kryptonPalette1;
      this.kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Custom;
      this.kryptonManager1.GlobalStrings.Abort = resources.GetString("kryptonManager1.GlobalStrings.Abort");
      this.kryptonManager1.GlobalStrings.Cancel = resources.GetString("kryptonManager1.GlobalStrings.Cancel");
      this.kryptonManager1.GlobalStrings.Close = resources.GetString("kryptonManager1.GlobalStrings.Close");
      this.kryptonManager1.GlobalStrings.Ignore = resources.GetString("kryptonManager1.GlobalStrings.Ignore");
      this.kryptonManager1.GlobalStrings.No = resources.GetString("kryptonManager1.GlobalStrings.No");
      this.kryptonManager1.GlobalStrings.OK = resources.GetString("kryptonManager1.GlobalStrings.OK");
      this.kryptonManager1.GlobalStrings.Retry = resources.GetString("kryptonManager1.GlobalStrings.Retry");
      this.kryptonManager1.GlobalStrings.Yes = resources.GetString("kryptonManager1.GlobalStrings.Yes");
      // 
      // kryptonPalette1
      // 
      this.kryptonPalette1.Common.StateCommon.Content.LongText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.kryptonPalette1.Common.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.kryptonPalette1.ContextMenu.StateCommon.ItemTextStandard.ShortText.Font = new System.Drawing.Font("Tahoma", 9F);
      this.kryptonPalette1.LabelStyles.LabelTitleControl.StateCommon.ShortText.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
      this.kryptonPalette1.ToolMenuStatus.MenuStrip.MenuStripFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
      this.kryptonPalette1.ToolMenuStatus.StatusStrip.StatusStripFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
      this.kryptonPalette1.ToolMenuStatus.ToolStrip.ToolStripFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      // 
      // AudioLoggerPresenter
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.toolStrip1);
      this.Controls.Add(this.menuStr);
      this.Controls.Add(this.scheduleControl1);
      this.Name = "AudioLoggerPresenter";
      this.menuStr.ResumeLayout(false);
      this.menuStr.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
