/*
 * Plays a selected radio's audio either as a live feed or continuously from a chosen past start
 * time. Start asks RadiosService for a 24-bit, 48000 Hz stream, wraps it in a LivePlayItem and
 * hands it to a Player that is created on first use and reused afterwards. The player's
 * StatusChanged event sets which controls are enabled, so buttons, meters and the date label
 * follow playback state rather than the click handlers. A half-second timer shows the stream's
 * clock by adding the wall time elapsed since Start to baseDate. Callers pick mode and radio with
 * EnableLiveMode or SetContinuousMode and set AutoStart before the form loads, because Load is
 * where auto start runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DaldaRa;
using System.ComponentModel;
using ComponentFactory.Krypton.Toolkit;
using AudioLogger.Common;

namespace AudioLogger.Client
{
    public class ContinuousPlayUI : KryptonForm
    {
        Player internalPlayer = null;
        /// <summary>
        /// Audio time at which the current stream begins, taken from the live stream's out
        /// parameter or from the picker in continuous mode.
        /// </summary>
        DateTime baseDate;
        /// <summary>
        /// Local clock time when Start ran; subtracted from DateTime.Now to get how far playback
        /// has advanced past baseDate.
        /// </summary>
        DateTime baseDateStartTime;
        bool autoStart;

        private Meter rMeter;
        private KryptonRadioButton rdoLive;
        private KryptonRadioButton rdoContinuous;
        private KryptonDateTimePicker dpkStartDate;
        private Meter lMeter;
        private KryptonButton btnStart;
        private KryptonButton btnStop;
        private KryptonWrapLabel lblDate;
        private KryptonButton btnCancel;
        private System.Windows.Forms.Timer tmrUpdateDateLabel;
        private KryptonComboBox cmbRadio;
        private KryptonPanel kryptonPanel1;
        private KryptonPanel kryptonPanel2;
        private KryptonGroupBox kryptonGroupBox1;
        private KryptonGroupBox kryptonGroupBox2;
        private KryptonBorderEdge kryptonBorderEdge2;
        private KryptonLabel kryptonLabel2;
        private KryptonLabel kryptonLabel1;
        private KryptonBorderEdge kryptonBorderEdge1;
        private LanroTia.ShapedContainer shapedContainer1;
        private PictureBox pictureBox1;
        private KryptonBorderEdge kryptonBorderEdge3;
        private KryptonLabel kryptonLabel3;
        private IContainer components = null;

        public ContinuousPlayUI()
        {
            InitializeComponent();

            // Replaces the fixed date set in InitializeComponent with the current time.
            dpkStartDate.Value = DateTime.Now;


            cmbRadio.DisplayMember = "Title";
            cmbRadio.ValueMember = "ID";
            IList<Radio> radios = AudioLoggerPresenter.LoggedOnUser.Radios;
            // Sends the service the IDs of the logged-on user's radios; the combo box is bound to
            // whatever list the service returns.
            cmbRadio.DataSource = ServiceLocator.Locator.RadiosService.GetRadiosIfAssociatedWithRecorder(radios.Select(p => p.ID).ToArray());

            // With an empty list nothing is selected, so SelectedIndex stays -1 and Start returns
            // without doing anything.
            if (cmbRadio.Items.Count > 0)
                cmbRadio.SelectedIndex = 0;
        }

        DateTime GetStartDate()
        {
            return dpkStartDate.Value;
        }

        void Start()
        {

            if (cmbRadio.SelectedIndex == -1)
                return;

            // A continuous start time within the last 3 seconds or in the future falls back to
            // live, e.g. a picker value of now minus 1 second switches to live. This also covers
            // auto start, which skips the check in btnStart_Click.
            if (rdoContinuous.Checked && GetStartDate() > DateTime.Now.AddSeconds(-3))
                rdoLive.Checked = true;

            // A ServiceCallCancelledException ends Start without a message; other exceptions pass
            // to the caller.
            try
            {
                // Taken before the service call, so time spent waiting for the stream counts
                // toward the elapsed time on the date label.
                baseDateStartTime = DateTime.Now;

                System.IO.Stream stream;
                int channelCount;

                if (rdoLive.Checked)
                {
                    // In live mode the service supplies both the channel count and baseDate
                    // through out parameters.
                    stream = ServiceLocator.Locator.RadiosService.GetLiveStream(
                        (int)cmbRadio.SelectedValue, 48000, 24, out channelCount, out baseDate);
                }
                else
                {
                    baseDate = GetStartDate();
                    stream = ServiceLocator.Locator.RadiosService.GetContinuousStream(baseDate,
                        (int)cmbRadio.SelectedValue, 48000, 24, out channelCount);
                }


                // A null stream leaves the player as it was, so any earlier feed is not replaced.
                if (stream == null)
                {
                    KryptonMessageBox.Show(this, MultiLang.ml.ml_string(201, "راديو انتخاب شده فاقد ضبط كننده مي باشد."), MultiLang.ml.ml_string(165, "پخش"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                LivePlayItem item = new LivePlayItem(stream,
                    new WaveFormat((short)channelCount, 24, 48000));

                // The player and its three event handlers are set up once; later Starts reuse it,
                // so handlers are never subscribed twice.
                if (internalPlayer == null)
                {
                    // Uses the first entry of the output channels returned by DirectSoundPlayer.
                    internalPlayer = Player.CreatePlayer(
                        32768, 8, DirectSoundPlayer.GetOutputChannels(true)[0], this);
                    internalPlayer.AutoLoadAfterReachedEnd = false;
                    // The right meter is bound once, when the player is created; the left meter is
                    // rebound on every Start according to the channel count.
                    rMeter.Initialize(internalPlayer.RightMeter);
                    internalPlayer.StatusChanged += new EventHandler<StatusChangedEventArgs>(internalPlayer_StatusChanged);
                    internalPlayer.ReadSourceError += new EventHandler<PlayerErrorEventArgs>(internalPlayer_ReadSourceError);
                    internalPlayer.LoadFailed += new EventHandler<LoadFailedEventArgs>(internalPlayer_LoadFailed);

                }

                // Unbinding first means a mono stream after a stereo one leaves the left meter
                // without a source.
                lMeter.UnInitialize();
                if (channelCount > 1)
                    lMeter.Initialize(internalPlayer.LeftMeter);
                else
                    lMeter.UnInitialize();
                // The feed must be loaded before Play; the Playing status then arrives through
                // StatusChanged, which updates the controls.
                internalPlayer.LoadLiveFeed(item);
                internalPlayer.Play();
            }
            catch (Galrovel.Common.Remoting.ServiceCallCancelledException )
            {
            }
        }



        void Stop()
        {
            // Relies on internalPlayer existing; btnStop is enabled only after a Playing status,
            // and FormClosing checks for null.
            internalPlayer.Stop(false);
        }

        void internalPlayer_ReadSourceError(object sender, PlayerErrorEventArgs e)
        {
            // Only shows a message; it does not stop the player or change any controls itself.
            KryptonMessageBox.Show(this, MultiLang.ml.ml_string(277, "عدم توانايي در دريافت اطلاعات صوتي. ادامه پخش امكانپذير نمي باشد.\r\n اين مشكل مي تواند به دليل قطع شدن ارتباط با سرور باشد."), MultiLang.ml.ml_string(172, "توقف"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        void internalPlayer_LoadFailed(object sender, LoadFailedEventArgs e)
        {
            // Appends the load result's CustomMessage after the fixed text.
            KryptonMessageBox.Show(this, MultiLang.ml.ml_string(278, "سيستم قادر به باز كردن استريم پخش نمي باشد.") + "\r\n" + e.ProcessResult.CustomMessage, MultiLang.ml.ml_string(279, "عدم امكان"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            if (rdoContinuous.Checked)
            {
                // The same 3-second rule as in Start, but here the input is rejected with a
                // message instead of switching to live.
                if (GetStartDate() > DateTime.Now.AddSeconds(-3))
                {
                    KryptonMessageBox.Show(this, MultiLang.ml.ml_string(194, "زمان وارد شده از زمان جاري بزرگتر است."), MultiLang.ml.ml_string(193, "ورودي نامعتبر"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            Start();
        }

        void internalPlayer_StatusChanged(object sender, StatusChangedEventArgs e)
        {
            // Playing enables meters, timer, date label and Stop, and locks the mode choice; every
            // other status reverses all of these.
            switch (e.CurrentStatus)
            {
                case AudioUnitStatus.Playing:
                    lMeter.Enabled = rMeter.Enabled = true;
                    tmrUpdateDateLabel.Enabled = true;
                    lblDate.Visible = true;
                    btnStop.Enabled = true;
                    btnStart.Enabled = false;
                    rdoContinuous.Enabled = rdoLive.Enabled = false;
                    break;
                
                default:
                    lMeter.Enabled = rMeter.Enabled = false;
                    tmrUpdateDateLabel.Enabled = false;
                    lblDate.Visible = false;
                    btnStop.Enabled = false;
                    btnStart.Enabled = true;
                    rdoContinuous.Enabled = rdoLive.Enabled = true;
                    break;
                

            }
        }

        private void tmrUpdateDateLabel_Tick(object sender, EventArgs e)
        {
            // Example: baseDate 10:00:00, Start at 14:30:00 and now 14:30:05 gives 10:00:05 under
            // the weekday and date line.
            lblDate.Text = string.Format("{0:dddd dd MMMM}\r\n{0:HH:mm:ss}", baseDate.Add(DateTime.Now.Subtract(baseDateStartTime)));
        }

        private void rdoLive_CheckedChanged(object sender, EventArgs e)
        {
            // The live and continuous buttons exclude each other, so this handler runs whenever
            // the mode changes; the picker is usable only in continuous mode.
            dpkStartDate.Enabled = rdoContinuous.Checked;
        }

        private void ContinuousPlayUI_Load(object sender, EventArgs e)
        {
            // AutoStart must be set before the form is shown for this to take effect.
            if (autoStart)
                Start();
        }

        public void EnableLiveMode(int radioID)
        {
            rdoLive.Checked = true;
            cmbRadio.SelectedValue = radioID;
        }

        public void SetContinuousMode(int radioID, DateTime startDate)
        {
            rdoContinuous.Checked = true;
            dpkStartDate.Value = startDate;
            cmbRadio.SelectedValue = radioID;
        }

        public bool AutoStart
        {
            get { return autoStart; }
            set { autoStart = value; }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void ContinuousPlayUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops only while playing; any other status leaves the player untouched.
            if (internalPlayer != null && internalPlayer.Status == AudioUnitStatus.Playing)
                Stop();           
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the Click, Tick, CheckedChanged, Load and FormClosing
        /// handlers; the timer ticks every 500 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContinuousPlayUI));
            this.kryptonGroupBox2 = new KryptonGroupBox();
            this.kryptonLabel2 = new KryptonLabel();
            this.cmbRadio = new KryptonComboBox();
            this.kryptonGroupBox1 = new KryptonGroupBox();
            this.dpkStartDate = new KryptonDateTimePicker();
            this.rdoContinuous = new KryptonRadioButton();
            this.rdoLive = new KryptonRadioButton();
            this.kryptonLabel3 = new KryptonLabel();
            this.kryptonLabel1 = new KryptonLabel();
            this.lblDate = new KryptonWrapLabel();
            this.lMeter = new Meter();
            this.rMeter = new Meter();
            this.btnStart = new KryptonButton();
            this.btnStop = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.tmrUpdateDateLabel = new System.Windows.Forms.Timer(this.components);
            this.kryptonPanel1 = new KryptonPanel();
            this.kryptonBorderEdge3 = new KryptonBorderEdge();
            this.pictureBox1 = new PictureBox();
            this.shapedContainer1 = new LanroTia.ShapedContainer();
            this.kryptonBorderEdge2 = new KryptonBorderEdge();
            this.kryptonPanel2 = new KryptonPanel();
            this.kryptonBorderEdge1 = new KryptonBorderEdge();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).BeginInit();
            this.kryptonGroupBox2.Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRadio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).BeginInit();
            this.kryptonGroupBox1.Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.shapedContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonGroupBox2
            // 
            this.kryptonGroupBox2.CaptionStyle = LabelStyle.BoldControl;
            this.kryptonGroupBox2.Controls.Add(this.kryptonGroupBox2.Panel);
            this.kryptonGroupBox2.Panel.Controls.Add(this.kryptonLabel2);
            this.kryptonGroupBox2.Panel.Controls.Add(this.cmbRadio);
            resources.ApplyResources(this.kryptonGroupBox2, "kryptonGroupBox2");
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            this.kryptonGroupBox2.Values.Description = resources.GetString("kryptonGroupBox2.Values.Description");
            this.kryptonGroupBox2.Values.Heading = resources.GetString("kryptonGroupBox2.Values.Heading");
            // 
            // kryptonLabel2
            // 
            resources.ApplyResources(this.kryptonLabel2, "kryptonLabel2");
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Values.Text = resources.GetString("kryptonLabel2.Values.Text");
            // 
            // cmbRadio
            // 
            this.cmbRadio.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRadio.DropDownWidth = 136;
            this.cmbRadio.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRadio, "cmbRadio");
            this.cmbRadio.Name = "cmbRadio";
            // 
            // kryptonGroupBox1
            // 
            this.kryptonGroupBox1.Controls.Add(this.kryptonGroupBox1.Panel);
            this.kryptonGroupBox1.Panel.Controls.Add(this.rdoLive);
            this.kryptonGroupBox1.Panel.Controls.Add(this.rdoContinuous);
            this.kryptonGroupBox1.Panel.Controls.Add(this.dpkStartDate);
            resources.ApplyResources(this.kryptonGroupBox1, "kryptonGroupBox1");
            this.kryptonGroupBox1.Name = "kryptonGroupBox1";
            this.kryptonGroupBox1.Values.Heading = resources.GetString("kryptonGroupBox1.Values.Heading");
            // 
            // dpkStartDate
            // 
            resources.ApplyResources(this.dpkStartDate, "dpkStartDate");
            this.dpkStartDate.Format = DateTimePickerFormat.Custom;
            this.dpkStartDate.Name = "dpkStartDate";
            this.dpkStartDate.ValueNullable = new DateTime(2009, 8, 26, 14, 5, 43, 750);
            // 
            // rdoContinuous
            // 
            resources.ApplyResources(this.rdoContinuous, "rdoContinuous");
            this.rdoContinuous.Name = "rdoContinuous";
            this.rdoContinuous.Values.ExtraText = resources.GetString("rdoContinuous.Values.ExtraText");
            this.rdoContinuous.Values.Text = resources.GetString("rdoContinuous.Values.Text");
            // 
            // rdoLive
            // 
            this.rdoLive.Checked = true;
            resources.ApplyResources(this.rdoLive, "rdoLive");
            this.rdoLive.Name = "rdoLive";
            this.rdoLive.Values.ExtraText = resources.GetString("rdoLive.Values.ExtraText");
            this.rdoLive.Values.Text = resources.GetString("rdoLive.Values.Text");
            this.rdoLive.CheckedChanged += new EventHandler(this.rdoLive_CheckedChanged);
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.LabelStyle = LabelStyle.ItalicPanel;
            resources.ApplyResources(this.kryptonLabel3, "kryptonLabel3");
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Values.Text = resources.GetString("kryptonLabel3.Values.Text");
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = LabelStyle.ItalicPanel;
            resources.ApplyResources(this.kryptonLabel1, "kryptonLabel1");
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Values.Text = resources.GetString("kryptonLabel1.Values.Text");
            // 
            // lblDate
            // 
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.ForeColor = System.Drawing.Color.White;
            this.lblDate.Name = "lblDate";
            this.lblDate.StateCommon.Font = new System.Drawing.Font("Arial Black", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate.StateCommon.TextColor = System.Drawing.Color.White;
            // 
            // lMeter
            // 
            this.lMeter.Acceleration = 0.01036717F;
            resources.ApplyResources(this.lMeter, "lMeter");
            this.lMeter.BackColor = System.Drawing.Color.FromArgb(25, 36, 73);
            this.lMeter.ForeColor = System.Drawing.Color.White;
            this.lMeter.Name = "lMeter";
            this.lMeter.PickDelayColor = System.Drawing.Color.FromArgb(176, 166, 3);
            this.lMeter.Range = -47;
            this.lMeter.ScaleNumberPositionOffset = -8;
            this.lMeter.TickCount = 8;
            this.lMeter.TickOnLeft = true;
            // 
            // rMeter
            // 
            this.rMeter.Acceleration = 0.01036717F;
            resources.ApplyResources(this.rMeter, "rMeter");
            this.rMeter.BackColor = System.Drawing.Color.FromArgb(25, 36, 73);
            this.rMeter.ForeColor = System.Drawing.Color.White;
            this.rMeter.Name = "rMeter";
            this.rMeter.PickDelayColor = System.Drawing.Color.FromArgb(176, 166, 3);
            this.rMeter.Range = -47;
            this.rMeter.ScaleNumberPositionOffset = -8;
            this.rMeter.TickCount = 8;
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.StateCommon.Content.ShortText.TextH = PaletteRelativeAlign.Center;
            this.btnStart.Values.ExtraText = resources.GetString("btnStart.Values.ExtraText");
            this.btnStart.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnStart.Values.Image")));
            this.btnStart.Values.Text = resources.GetString("btnStart.Values.Text");
            this.btnStart.Click += new EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.Values.ExtraText = resources.GetString("btnStop.Values.ExtraText");
            this.btnStop.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Values.Image")));
            this.btnStop.Values.Text = resources.GetString("btnStop.Values.Text");
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Values.ExtraText = resources.GetString("btnCancel.Values.ExtraText");
            this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
            // 
            // tmrUpdateDateLabel
            // 
            this.tmrUpdateDateLabel.Interval = 500;
            this.tmrUpdateDateLabel.Tick += new EventHandler(this.tmrUpdateDateLabel_Tick);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonBorderEdge3);
            this.kryptonPanel1.Controls.Add(this.pictureBox1);
            this.kryptonPanel1.Controls.Add(this.shapedContainer1);
            this.kryptonPanel1.Controls.Add(this.kryptonBorderEdge2);
            this.kryptonPanel1.Controls.Add(this.kryptonGroupBox2);
            this.kryptonPanel1.Controls.Add(this.kryptonGroupBox1);
            this.kryptonPanel1.Controls.Add(this.kryptonPanel2);
            this.kryptonPanel1.Controls.Add(this.btnStop);
            this.kryptonPanel1.Controls.Add(this.btnStart);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            // 
            // kryptonBorderEdge3
            // 
            resources.ApplyResources(this.kryptonBorderEdge3, "kryptonBorderEdge3");
            this.kryptonBorderEdge3.Name = "kryptonBorderEdge3";
            this.kryptonBorderEdge3.Orientation = Orientation.Vertical;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // shapedContainer1
            // 
            resources.ApplyResources(this.shapedContainer1, "shapedContainer1");
            this.shapedContainer1.BackColor = System.Drawing.Color.FromArgb(25, 36, 73);
            this.shapedContainer1.BorderColor = System.Drawing.Color.Olive;
            this.shapedContainer1.BorderWidth = 1F;
            this.shapedContainer1.Controls.Add(this.lblDate);
            this.shapedContainer1.Controls.Add(this.lMeter);
            this.shapedContainer1.Controls.Add(this.rMeter);
            this.shapedContainer1.Controls.Add(this.kryptonLabel1);
            this.shapedContainer1.Controls.Add(this.kryptonLabel3);
            this.shapedContainer1.HorizontalPincushion = 0F;
            this.shapedContainer1.Name = "shapedContainer1";
            this.shapedContainer1.ShapePadding = new Padding(10);
            this.shapedContainer1.VerticalPincushion = 0F;
            // 
            // kryptonBorderEdge2
            // 
            resources.ApplyResources(this.kryptonBorderEdge2, "kryptonBorderEdge2");
            this.kryptonBorderEdge2.Name = "kryptonBorderEdge2";
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.kryptonBorderEdge1);
            this.kryptonPanel2.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.kryptonPanel2, "kryptonPanel2");
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            // 
            // kryptonBorderEdge1
            // 
            this.kryptonBorderEdge1.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            resources.ApplyResources(this.kryptonBorderEdge1, "kryptonBorderEdge1");
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            // 
            // ContinuousPlayUI
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContinuousPlayUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.ContinuousPlayUI_FormClosing);
            this.Load += new EventHandler(this.ContinuousPlayUI_Load);
            this.kryptonGroupBox2.Panel.ResumeLayout(false);
            this.kryptonGroupBox2.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRadio)).EndInit();
            this.kryptonGroupBox1.Panel.ResumeLayout(false);
            this.kryptonGroupBox1.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.shapedContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
