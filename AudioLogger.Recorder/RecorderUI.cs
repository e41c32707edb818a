/*
 * Shows one recorder's live status on a panel and keeps it in step with the recorder's events. The
 * constructor that takes a recorder subscribes to six of its change events, then runs the apply
 * methods once so the panel starts consistent. Each handler later re-runs one of those methods on
 * the UI thread through BeginInvoke. Settings decide which of the Mp3 and Wav outputs get a
 * folder-size watcher and drive info, and UpdateFreeSpace reads both on a five-second timer and
 * whenever a watcher reports a change. On dispose the handlers are removed, recording is stopped
 * and the watchers are released.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DaldaRa;
using LanroTia;
using Galrovel;
using DriveInfo=System.IO.DriveInfo;
using MessageBox=ComponentFactory.Krypton.Toolkit.KryptonMessageBox;

namespace AudioLogger.Recorder
{
    public partial class RecorderUI : UserControl
    {
        /// <summary>
        /// Captured once in the constructor, so the next-start and next-stop texts keep the
        /// creating thread's culture even if that thread's culture changes later.
        /// </summary>
        private readonly CultureInfo _culture;

        /// <summary>
        /// Null when the parameterless constructor is used alone, and set back to null by
        /// Recorder_Disposed.
        /// </summary>
        private Recorder _recorder;

        /// <summary>
        /// Null while the matching output format is off in the settings; ApplySettings creates,
        /// replaces or drops it together with the drive info below.
        /// </summary>
        private DirectorySize _mp3DirectorySize;
        private DirectorySize _wavDirectorySize;

        /// <summary>
        /// Drive holding the destination folder, looked up through FreespaceManager;
        /// UpdateFreeSpace skips an output unless both its drive info and its size watcher are set.
        /// </summary>
        private DriveInfo _mp3DriveInfo;
        private DriveInfo _wavDriveInfo;

        public Recorder Recorder
        {
            get { return _recorder; }
        }

        /// <summary>
        /// Used on its own this builds only the controls; the overload taking a recorder chains
        /// here first, so every field below is ready before any recorder event is wired.
        /// </summary>
        public RecorderUI()
        {
            InitializeComponent();

            _culture = Thread.CurrentThread.CurrentCulture;
            // Gives the title band, radio name box and radio label the same background as the
            // title label, so they read as one strip.
            shapedContainer2.BackColor = shpContainerRadioName.BackColor = lblRadioName.BackColor = lblTitle.BackColor;
            // Cleanup runs on Disposed rather than in Dispose, which lives in the designer half of
            // the class.
            Disposed += new EventHandler(Recorder_Disposed);
        }


        /// <summary>
        /// Subscribes before applying the current state, so a change raised in between still gets a
        /// queued update. The apply calls run in this order because ApplySettings sets up the drive
        /// info and folder watchers that UpdateFreeSpace reads.
        /// </summary>
        public RecorderUI(Recorder recorder)
            : this()
        {
            _recorder = recorder;
            _recorder.InternalRecorderChanged += new EventHandler(_recorder_InternalRecorderChanged);
            _recorder.IsRecordingChanged += new EventHandler(_recorder_IsRecordingChanged);
            _recorder.PflEnabledChanged += new EventHandler(_recorder_PflEnabledChanged);
            _recorder.StateDetailsChanged += new EventHandler(_recorder_StateDetailsChanged);
            _recorder.StateLevelChanged += new EventHandler(_recorder_StateLevelChanged);
            _recorder.SettingsChanged += new EventHandler(_recorder_SettingsChanged);
            ApplyLowLevelRecorder(_recorder.InternalRecorder);
            ApplySettings();
            UpdateFreeSpace();
            // The dead box is visible by default in the designer, so this call is what hides it
            // when the state is Normal.
            ApplyStateLevel();
            ApplyStateDetails();
            // A recording started before this panel subscribed raised IsRecordingChanged unheard.
            if (_recorder.IsRecording)
            {
                led1.Status = LedStatus.Green;
                leftMeter.Enabled = true;
                rightMeter.Enabled = _recorder.Setting.Stereo;
            }
        }

        /// <summary>
        /// Brings the panel in line with the recorder's settings, for example after
        /// SettingsChanged. A disabled format hides its bar and size label and disables its link,
        /// whose text becomes "Not Selected".
        /// </summary>
        private void ApplySettings()
        {
            bool mp3Enabled = _recorder.Setting.Mp3Enabled;
            bool wavEnabled = _recorder.Setting.WavEnabled;

            lblMp3FreeSpace.Visible = mp3Enabled;
            prgMp3FreeSpace.Visible = mp3Enabled;
            lnkMp3DestinationPath.Enabled = mp3Enabled;
            lnkMp3DestinationPath.Text = mp3Enabled ? _recorder.Setting.Mp3DestinationDirectory : "Not Selected";

            lblWavFreeSpace.Visible = wavEnabled;
            prgWavFreeSpace.Visible = wavEnabled;
            lnkWavDestinationPath.Enabled = wavEnabled;
            lnkWavDestinationPath.Text = wavEnabled ? _recorder.Setting.WavDestinationDirectory : "Not Selected";

            if (mp3Enabled)
            {
                // A watcher is rebuilt only when its folder path differs from the settings, so
                // repeated calls with an unchanged path keep the existing watcher and its counted
                // size.
                if (_mp3DirectorySize != null)
                {
                    if (_mp3DirectorySize.DirectoryPath !=
                        _recorder.Setting.Mp3DestinationDirectory)
                    {
                        _mp3DirectorySize.Dispose();
                        _mp3DirectorySize = new DirectorySize(_recorder.Setting.Mp3DestinationDirectory);
                        _mp3DirectorySize.SizeChanged += new EventHandler(directorySize_SizeChanged);
                        _mp3DriveInfo = FreespaceManager.GetDrive(_recorder.Setting.Mp3DestinationDirectory);
                    }
                }
                else
                {
                    _mp3DriveInfo = FreespaceManager.GetDrive(_recorder.Setting.Mp3DestinationDirectory);
                    _mp3DirectorySize = new DirectorySize(_recorder.Setting.Mp3DestinationDirectory);
                    _mp3DirectorySize.SizeChanged += new EventHandler(directorySize_SizeChanged);
                }
            }
            else
            {
                _mp3DriveInfo = null;
                if (_mp3DirectorySize != null)
                {
                    _mp3DirectorySize.Dispose();
                    _mp3DirectorySize.SizeChanged -= new EventHandler(directorySize_SizeChanged);
                    _mp3DirectorySize = null;
                }
            }

            if (wavEnabled)
            {
                if (_wavDirectorySize != null)
                {
                    if (_wavDirectorySize.DirectoryPath !=
                        _recorder.Setting.WavDestinationDirectory)
                    {
                        _wavDirectorySize.Dispose();
                        _wavDirectorySize = new DirectorySize(_recorder.Setting.WavDestinationDirectory);
                        _wavDirectorySize.SizeChanged += new EventHandler(directorySize_SizeChanged);
                        _wavDriveInfo = FreespaceManager.GetDrive(_recorder.Setting.WavDestinationDirectory);
                    }
                }
                else
                {
                    _wavDriveInfo = FreespaceManager.GetDrive(_recorder.Setting.WavDestinationDirectory);
                    _wavDirectorySize = new DirectorySize(_recorder.Setting.WavDestinationDirectory);
                    _wavDirectorySize.SizeChanged += new EventHandler(directorySize_SizeChanged);
                }
            }
            else
            {
                _wavDriveInfo = null;
                if (_wavDirectorySize != null)
                {
                    _wavDirectorySize.Dispose();
                    _wavDirectorySize.SizeChanged -= new EventHandler(directorySize_SizeChanged);
                    _wavDirectorySize = null;
                }
            }

            lblTitle.Text = _recorder.Setting.Name;
            lblRadioName.Text = _recorder.Setting.IsAssignedRadio ? _recorder.Setting.Radio.Title : null;
            timeTableUI1.TimeTable = _recorder.Setting.TimeTable;
            UpdateNextActionTimeLable();
            // In stereo the right meter is initialised only if it is not enabled yet, so an
            // already running meter is left as it is; in mono it is released and disabled.
            if (_recorder.Setting.Stereo)
            {
                if (!rightMeter.Enabled)
                {
                    rightMeter.Initialize(_recorder.InternalRecorder.LeftMeter);
                    rightMeter.Enabled = true;
                }
            }
            else
            {
                rightMeter.UnInitialize();
                rightMeter.Enabled = false;
            }


            // In Dead state the method returns here, so the channel label keeps its previous text.
            if (_recorder.StateLevel == RecorderStateLevel.Dead) return;
            lblChannel.Text = _recorder.InternalRecorder.Channel.Description;
        }

        /// <summary>
        /// Starts from a clean state with an empty dead message and green bars, then applies each
        /// detail in turn. Later checks overwrite earlier ones: with both critical and insufficient
        /// Mp3 space the Mp3 bar ends red, and with both an Mp3 and a Wav directory problem the
        /// message reads "Problem with Wav destination."
        /// </summary>
        private void ApplyStateDetails()
        {
            lblDeadMessage.Text = string.Empty;
            prgMp3FreeSpace.Color1 = Color.LimeGreen;
            prgWavFreeSpace.Color1 = Color.LimeGreen;

            UpdateNextActionTimeLable();

            if (_recorder.HasDetail(RecorderStateDetail.CriticalMp3DiskSpace))
            {
                prgMp3FreeSpace.Color1 = Color.Yellow;
            }

            if (_recorder.HasDetail(RecorderStateDetail.CriticalWaveDiskSpace))
            {
                prgWavFreeSpace.Color1 = Color.Yellow;
            }

            if (_recorder.HasDetail(RecorderStateDetail.InsufficientMp3DiskSpace))
            {
                prgMp3FreeSpace.Color1 = Color.Red;
            }

            if (_recorder.HasDetail(RecorderStateDetail.InsufficientWavDiskSpace))
            {
                prgWavFreeSpace.Color1 = Color.Red;
            }

            // A combined flag of the two insufficient-space details is passed; whether one or both
            // must be set depends on HasDetail.
            if (
                _recorder.HasDetail(RecorderStateDetail.InsufficientWavDiskSpace |
                                    RecorderStateDetail.InsufficientMp3DiskSpace))
            {
                lblDeadMessage.Text = lblWarningMessage.Text = "No free space to start recording.";
            }

            if (_recorder.HasDetail(RecorderStateDetail.InvalidRecordChannel))
            {
                lblDeadMessage.Text = lblWarningMessage.Text = "Invalid sound card channel.";
            }

            if (_recorder.HasDetail(RecorderStateDetail.LicenseProblem))
            {
                lblDeadMessage.Text = lblWarningMessage.Text = "Problem with license.";
            }

            if (_recorder.HasDetail(RecorderStateDetail.ProblemInMp3Directory))
            {
                lblDeadMessage.Text = lblWarningMessage.Text = "Problem with Mp3 destination.";
            }

            if (_recorder.HasDetail(RecorderStateDetail.ProblemInWavDirectory))
            {
                lblDeadMessage.Text = lblWarningMessage.Text = "Problem with Wav destination.";
            }

            // The bars are drawn in three colours; copying Color1 into the other two paints the
            // whole bar in one state colour.
            prgMp3FreeSpace.Color3 = prgMp3FreeSpace.Color2 = prgMp3FreeSpace.Color1;
            prgWavFreeSpace.Color3 = prgWavFreeSpace.Color2 = prgWavFreeSpace.Color1;
        }

        /// <summary>
        /// The warning and dead boxes sit in the same place over the normal box, so the state picks
        /// which blink timer runs. Warning leaves its own box's visibility to the timer, which
        /// flips it every second.
        /// </summary>
        private void ApplyStateLevel()
        {
            switch (_recorder.StateLevel)
            {
                case RecorderStateLevel.Normal:
                    tmrDeadBlink.Enabled = false;
                    tmrWarningBlink.Enabled = false;
                    shpContainerWarning.Visible = false;
                    shpContainerDead.Visible = false;
                    break;
                case RecorderStateLevel.Warning:
                    tmrDeadBlink.Enabled = false;
                    tmrWarningBlink.Enabled = true;
                    shpContainerDead.Visible = false;
                    break;
                case RecorderStateLevel.Dead:
                    tmrDeadBlink.Enabled = true;
                    tmrWarningBlink.Enabled = false;
                    shpContainerWarning.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// A time table that counts as a full day has no next start or stop, so the label is hidden
        /// and the time table view is left untouched. While recording the label shows the next stop
        /// in dark green, otherwise the next start in dark red; a missing time, reported as
        /// DateTime.MaxValue, throws.
        /// </summary>
        private void UpdateNextActionTimeLable()
        {
            if (_recorder.Setting.TimeTable.IsLogicallyTwentyFourHour())
            {
                lblNextAction.Visible = false;
            }
            else
            {
                lblNextAction.Visible = true;
                if (_recorder.StateLevel == RecorderStateLevel.Dead)
                {
                    timeTableUI1.Visible = false;
                    lblNextAction.Text = "Recorder will not start.";
                }
                else
                {
                    timeTableUI1.Visible = true;
                    // Renders as the weekday name, day number, month name and 24-hour time in the
                    // captured culture.
                    string startFormat = "Next Start: {0:dddd d MMMM, HH:mm:ss}";
                    string endFormat = "Next Stop: {0:dddd d MMMM, HH:mm:ss}";
                    DateTime nextTime;
                    if (_recorder.IsRecording)
                    {
                        nextTime = _recorder.NextStop;
                        lblNextAction.ForeColor = Color.DarkGreen;
                        if (nextTime == DateTime.MaxValue)
                            throw new ApplicationException("Next trigger time for end timer is missing.");
                        lblNextAction.Text = string.Format(_culture, endFormat, nextTime);
                    }
                    else
                    {
                        nextTime = _recorder.NextStart;
                        lblNextAction.ForeColor = Color.DarkRed;
                        if (nextTime == DateTime.MaxValue)
                            throw new ApplicationException("Next trigger time for start timer is missing.");
                        lblNextAction.Text = string.Format(_culture, startFormat, nextTime);
                    }
                }
            }
        }

        /// <summary>
        /// Divides by 1024 until the next step would drop below one and names the unit reached. For
        /// 1536 bytes: 1536/1024 = 1.5 moves on to KB, 1.5/1024 is below one, so the result is
        /// "1.50 KB". Zero gives "0.00 B", and values of 1024 GB and more reach TB, which is
        /// printed without the two-decimal format.
        /// </summary>
        private string FormatSize(long bytes)
        {
            string[] units = {"B", "KB", "MB", "GB", "TB"};
            int unit;
            float scaled;
            float value = bytes;

            for (unit = 0; unit < 4; unit++)
            {
                scaled = value / 1024f;
                if (scaled < 1f)
                    return value.ToString("0.00") + " " + units[unit];
                value = scaled;
            }

            return value + " " + units[4];
        }

        /// <summary>
        /// Runs on the UI thread, from the constructor, the five-second timer and folder size
        /// changes. Each output is updated only if its drive info and watcher exist, so a disabled
        /// format leaves its hidden bar alone.
        /// </summary>
        private void UpdateFreeSpace()
        {
            long freeSpace;
            long totalSize;
            if (_wavDriveInfo != null && _wavDirectorySize != null)
            {
                try
                {
                    freeSpace = _wavDriveInfo.AvailableFreeSpace;
                    totalSize = _wavDriveInfo.TotalSize;
                }
                catch
                {
                    MessageBox.Show(this, "Error while trying to get free space for drive: " + _wavDriveInfo.Name);
                    freeSpace = 0;
                    totalSize = 0;
                }
                lblWavFreeSpace.Text = FormatSize(freeSpace);
                // Value is the used share of the whole drive, rounded up. With 40 GB free of 100
                // GB it is ceil((1 - 0.4) * 100) = 60, and 0.1% used still shows 1. If the
                // drive read fails, the bar keeps its last values.
                if (totalSize > 0)
                {
                    prgWavFreeSpace.Value = (int) Math.Ceiling((1.0 - (double) freeSpace/totalSize)*100.0);
                    prgWavFreeSpace.SecondaryValue = (int) Math.Ceiling((double) _wavDirectorySize.Size/
                                                                        totalSize*100.0);

                    toolTip1.SetToolTip(prgWavFreeSpace,
                                        string.Format("Total Used: {0}\r\nRecorder Wav Usage: {1}\r\nFree Space: {2}",
                                                      FormatSize(totalSize-freeSpace),
                                                      FormatSize(_wavDirectorySize.Size),
                                                      FormatSize(freeSpace)));
                }
            }

            if (_mp3DriveInfo != null && _mp3DirectorySize != null)
            {
                try
                {
                    freeSpace = _mp3DriveInfo.AvailableFreeSpace;
                    totalSize = _mp3DriveInfo.TotalSize;
                }
                catch
                {
                    MessageBox.Show(this, "Error while trying to get free space for drive: " + _mp3DriveInfo.Name);
                    freeSpace = 0;
                    totalSize = 0;
                }
                lblMp3FreeSpace.Text = FormatSize(freeSpace);
                if (totalSize > 0)
                {
                    // Same rule as the Wav bar. The secondary value is the recorder folder's share
                    // of the drive, also rounded up: a 5 GB folder on a 100 GB drive gives 5.
                    prgMp3FreeSpace.Value = (int) Math.Ceiling((1.0 - (double) freeSpace/totalSize)*100.0);
                    prgMp3FreeSpace.SecondaryValue = (int) Math.Ceiling((double) _mp3DirectorySize.Size/
                                                                        totalSize*100.0);

                    toolTip1.SetToolTip(prgMp3FreeSpace,
                                        string.Format("Total Used: {0}\r\nRecorder Mp3 Usage: {1}\r\nFree Space: {2}",
                                                      FormatSize(totalSize-freeSpace),
                                                      FormatSize(_mp3DirectorySize.Size),
                                                      FormatSize(freeSpace)));
                }
            }
        }

        /// <summary>
        /// Both the Clear Storage link and clicks on the warning and dead boxes lead here, with the
        /// recorder's settings passed to the cleanup dialog.
        /// </summary>
        private void OpenCleanup()
        {
            Cleanup.ShowDialog(this, _recorder.Setting);
        }

        /// <summary>
        /// Called with null when there is no low-level recorder, which releases both meters.
        /// Otherwise the left meter is always bound, and the right meter only in stereo.
        /// </summary>
        private void ApplyLowLevelRecorder(DaldaRa.Recorder recorder)
        {
            if (recorder == null)
            {
                rightMeter.UnInitialize();
                leftMeter.UnInitialize();
            }
            else
            {
                leftMeter.Initialize(recorder.RightMeter);
                if (_recorder.Setting.Stereo)
                {
                    rightMeter.Initialize(recorder.LeftMeter);
                    rightMeter.Enabled = true;
                }
                else
                {
                    rightMeter.UnInitialize();
                    rightMeter.Enabled = false;
                }
            }
        }

        /// <summary>
        /// With the parameterless constructor alone there is no recorder and nothing to undo. The
        /// meters are disabled before they are released.
        /// </summary>
        private void Recorder_Disposed(object sender, EventArgs e)
        {
            if (_recorder != null)
            {
                leftMeter.Enabled = rightMeter.Enabled = false;
                leftMeter.UnInitialize();
                rightMeter.UnInitialize();
                _recorder.InternalRecorderChanged -= new EventHandler(_recorder_InternalRecorderChanged);
                _recorder.IsRecordingChanged -= new EventHandler(_recorder_IsRecordingChanged);
                _recorder.PflEnabledChanged -= new EventHandler(_recorder_PflEnabledChanged);
                _recorder.StateDetailsChanged -= new EventHandler(_recorder_StateDetailsChanged);
                _recorder.StateLevelChanged -= new EventHandler(_recorder_StateLevelChanged);
                _recorder.SettingsChanged -= new EventHandler(_recorder_SettingsChanged);
                // Stopped after unsubscribing: a stop reported at once would reach this disposed control.
                _recorder.StopRecording();
                _recorder = null;
                // The folder watchers would otherwise go on reporting sizes to the disposed control.
                if (_wavDirectorySize != null)
                    _wavDirectorySize.Dispose();
                if (_mp3DirectorySize != null)
                    _mp3DirectorySize.Dispose();
            }
        }

        private void Recorder_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only flips the setting; the button's colour changes when the recorder raises
        /// PflEnabledChanged.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            _recorder.PflEnabled = !_recorder.PflEnabled;
        }

        private void tmrUpdateFreeSpace_Tick(object sender, EventArgs e)
        {
            UpdateFreeSpace();
        }

        private void label1_Click(object sender, EventArgs e)
        {
            OpenCleanup();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenCleanup();
        }

        /// <summary>
        /// The three status boxes share one location and size, so BringToFront puts the shown box
        /// over the normal box. Hiding it again lets the normal box show through, which makes the
        /// blink.
        /// </summary>
        private void tmrWarningBlink_Tick(object sender, EventArgs e)
        {
            shpContainerWarning.Visible = !shpContainerWarning.Visible;
            if (shpContainerWarning.Visible)
                shpContainerWarning.BringToFront();
        }

        private void tmrDeadBlink_Tick(object sender, EventArgs e)
        {
            shpContainerDead.Visible = !shpContainerDead.Visible;
            if (shpContainerDead.Visible)
                shpContainerDead.BringToFront();
        }

        /// <summary>
        /// Both destination links share this handler, and the clicked one comes in as the sender.
        /// </summary>
        private void lnkDestinationPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Quoting keeps a path with spaces as one explorer argument. The link is disabled when
            // its format is off, so "Not Selected" is not opened.
            // Elsewhere than Windows the desktop's file manager opens it (xdg-open).
            System.Diagnostics.Process.Start(Environment.OSVersion.Platform == PlatformID.Unix ? "xdg-open" : "explorer.exe", "\"" + ((LinkLabel) sender).Text + "\"");
        }

        /// <summary>
        /// Recorder events can arrive off the UI thread; BeginInvoke queues the update on the UI
        /// thread and returns without waiting.
        /// </summary>
        private void _recorder_StateLevelChanged(object sender, EventArgs e)
        {
            BeginInvoke(new MethodInvoker(ApplyStateLevel));
        }

        private void _recorder_StateDetailsChanged(object sender, EventArgs e)
        {
            BeginInvoke(new MethodInvoker(ApplyStateDetails));
        }

        private void _recorder_PflEnabledChanged(object sender, EventArgs e)
        {
            // An empty back colour means the pointer is not over the button, so PFL shows plain
            // yellow. Otherwise it gets the darker hover yellow that MouseEnter would set. Turning
            // PFL off clears the colour even under the pointer.
            BeginInvoke(new MethodInvoker(() => {
                                              if (_recorder.PflEnabled)
                                              {
                                                  if (shapedContainer4.BackColor.Equals(Color.Empty))
                                                      shapedContainer4.BackColor = Color.Yellow;
                                                  else
                                                      shapedContainer4.BackColor = Color.FromArgb(227, 227, 0);
                                              }
                                              else
                                                  shapedContainer4.BackColor = Color.Empty;
                                          }));
        }

        /// <summary>
        /// Mirrors the recording check in the constructor, and also refreshes the next-action
        /// label, which switches between next start and next stop.
        /// </summary>
        private void _recorder_IsRecordingChanged(object sender, EventArgs e)
        {
            BeginInvoke(new MethodInvoker(() => {
                                              if (_recorder.IsRecording)
                                              {
                                                  led1.Status = LedStatus.Green;
                                                  leftMeter.Enabled = true;
                                                  rightMeter.Enabled = _recorder.Setting.Stereo;
                                              }
                                              else
                                              {
                                                  led1.Status = LedStatus.Red;
                                                  rightMeter.Enabled = leftMeter.Enabled = false;
                                              }
                                              UpdateNextActionTimeLable();
                                          }));
        }

        private void _recorder_InternalRecorderChanged(object sender, EventArgs e)
        {
            BeginInvoke(new MethodInvoker(() => {
                                              ApplyLowLevelRecorder(_recorder.InternalRecorder);
                                          }));
        }

        private void _recorder_SettingsChanged(object sender, EventArgs e)
        {
            BeginInvoke(new MethodInvoker(() => {
                                              ApplySettings();
                                          }));
        }

        /// <summary>
        /// The meters stand on the main panel, so they follow its background when it changes.
        /// </summary>
        private void shapedContainer1_BackColorChanged(object sender, EventArgs e)
        {
            rightMeter.BackColor = leftMeter.BackColor = shapedContainer1.BackColor;
        }

        /// <summary>
        /// label4 is shown and hidden together with the radio name box.
        /// </summary>
        private void shpContainerRadioName_VisibleChanged(object sender, EventArgs e)
        {
            label4.Visible = shpContainerRadioName.Visible;
        }

        /// <summary>
        /// The hover colours pair with the PFL handler: plain yellow or empty when the pointer
        /// leaves, darker yellow or light tint while over.
        /// </summary>
        private void button1_MouseLeave(object sender, EventArgs e)
        {
            if (_recorder.PflEnabled)
                shapedContainer4.BackColor = Color.Yellow;
            else
                shapedContainer4.BackColor = Color.Empty;
        }

        private void button1_MouseEnter(object sender, EventArgs e)
        {
            if (_recorder.PflEnabled)
                shapedContainer4.BackColor = Color.FromArgb(227, 227, 0);
            else
                shapedContainer4.BackColor = Color.PapayaWhip;
        }

        /// <summary>
        /// Watchers may report from another thread. Invoke needs a window handle, so the call waits
        /// until one exists and then runs UpdateFreeSpace on the UI thread, blocking until it
        /// finishes.
        /// </summary>
        private void directorySize_SizeChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                while (!IsHandleCreated)
                    Thread.Sleep(100);
                Invoke(new MethodInvoker(UpdateFreeSpace));
            }
            else
                UpdateFreeSpace();
        }
    }
}
