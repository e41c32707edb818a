using System;
using System.Text;
using System.Windows.Forms;
using DaldaRa;
using System.Drawing;
using System.ComponentModel;
using System.Security;
using System.Security.Authentication;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Media;

namespace LanroTia
{
   public partial class Player : UserControl, IMarkinMarkoutSupport
   {
      private string mediaURL;
      private TimeSpan soundDuration;
      private TimeSpan markIn = TimeSpan.Zero;
      private TimeSpan markOut = TimeSpan.MaxValue;

      private DaldaRa.Player internalPlayer;
      private PlayItem playItem;
      private PlayerMarkInOutMode markInOutMode;

      private object myLock = new object();
      private volatile bool isItemLoaded;
      private bool updateElapsedTimeView = true;


      public event EventHandler Error;
      public event EventHandler MarkInChanged;
      public event EventHandler MarkOutChanged;
      public event EventHandler IsMarkInOutReadOnlyChanged;

      public Player()
      {
         this.InitializeComponent();
         this.AutoInitialize = true;
         this.Disposed += this.Player_Disposed;
         // The transport buttons start 22 pixels right of their designer spots. MarkInOutMode
         // moves them back left only while EditMode shows the two mark buttons, so every shift
         // here must stay matched there.
         this.lblPlay.Left += 22;
         this.lblStop.Left += 22;
         this.lblPause.Left += 22;
         this.lblMarkIn.Left += 22;
         this.lblMarkOut.Left += 22;
      }

      #region Common Properties
      [Browsable(false)]
      public TimeSpan Duration
      {
         get
         {
            if (this.internalPlayer != null && this.internalPlayer.HasMediaLoaded)
               return this.internalPlayer.MediaDuration;
            else
               return TimeSpan.Zero;
         }
      }

      [Browsable(false)]
      public IMediaFormatInfo Format
      {
         get
         {
            if (this.internalPlayer == null || !this.internalPlayer.HasMediaLoaded)
               return null;
            return this.internalPlayer.CurrentPlayingItem.MediaInfo;
         }
      }

      [Browsable(false)]
      public Int32 FormatChannels
      {
         get
         {
            // Needs loaded media; Format is null otherwise. The same holds for the two properties
            // below.
            return (Int32)this.Format.Channels;
         }
      }

      [Browsable(false)]
      public Int32 FormatSampleRate
      {
         get { return this.Format.SamplesPerSecond; }
      }

      [Browsable(false)]
      public Int32 FormatBitsPerSample
      {
         get
         {
            return this.Format.BitsPerSample;
         }
      }

      [Browsable(false)]
      public DaldaRa.Player InternalPlayer
      {
         get { return this.internalPlayer; }
      }

      public Color PlayerBackColor
      {
         get { return this.shapedContainer1.BackColor; }
         set { this.shapedContainer1.BackColor = value; }
      }

      [Browsable(false)]
      [DefaultValue(null)]
      public Channel Channel
      {
         get
         {
            if (this.DesignMode)
               return null;
            if (this.internalPlayer == null)
               return null;
            return this.internalPlayer.Channel;
         }
      }

      [Browsable(false)]
      public string ChannelName
      {
         get
         {
            if (this.Channel != null)
               return this.Channel.ToString();
            return string.Empty;
         }
      }

      [DefaultValue(true)]
      [Browsable(true)]
      public Boolean AutoInitialize { get; set; }

      [Browsable(false)]
      public Boolean IsInitialized { get; private set; }

      /// <summary>
      /// Needs Initialize to have run.
      /// </summary>
      [Browsable(false)]
      public TimeSpan DurationPassed { get { return this.internalPlayer.GetPositionDuration(); } }


      [DefaultValue(TimeFormats.ThreeMinuteDigit)]
      public TimeFormats TimeFormat
      {
         get
         {
            return this.tmvElapsed.TimeFormat;
         }

         set
         {
            this.tmvElapsed.TimeFormat = this.tmvRemaining.TimeFormat = value;
         }
      }

      [DefaultValue(PlayerMarkInOutMode.Disabled)]
      public PlayerMarkInOutMode MarkInOutMode
      {
         get { return this.markInOutMode; }
         set
         {
            var wasReadOnly = this.IsMarkInOutReadOnly;
            this.lblMarkIn.Visible =
               this.lblMarkOut.Visible = value == PlayerMarkInOutMode.EditMode;

            // Shift only on a real change into or out of EditMode. Setting the same mode twice
            // must not pile up offsets.
            if (markInOutMode != PlayerMarkInOutMode.EditMode && value == PlayerMarkInOutMode.EditMode)
            {
               lblPlay.Left -= 22;
               lblStop.Left -= 22;
               lblPause.Left -= 22;
               lblMarkIn.Left -= 22;
               lblMarkOut.Left -= 22;
            }

            if (markInOutMode == PlayerMarkInOutMode.EditMode && value != PlayerMarkInOutMode.EditMode)
            {
               lblPlay.Left += 22;
               lblStop.Left += 22;
               lblPause.Left += 22;
               lblMarkIn.Left += 22;
               lblMarkOut.Left += 22;
            }

            // This pumps pending window messages before the mode field is updated, so any handler
            // that runs here still sees the old markInOutMode.
            System.Windows.Forms.Application.DoEvents();

            switch (value)
            {
               case PlayerMarkInOutMode.ApplyMode:
                  this.cpbPlaying.OutOfMarkPlayedColor = Color.Gray;
                  break;
               
               case PlayerMarkInOutMode.EditMode:
                  this.cpbPlaying.OutOfMarkPlayedColor = Color.DimGray;
                  break;
            }

            this.markInOutMode = value;
            // The event fires only when the Disabled state flips, for example Disabled to
            // EditMode, not EditMode to ApplyMode.
            if (this.IsMarkInOutReadOnly != wasReadOnly)
               this.OnIsMarkInOutReadOnlyChanged(EventArgs.Empty);
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public TimeSpan MarkIn
      {
         get { return this.markIn; }
         set
         {
            switch (this.MarkInOutMode)
            {
               case PlayerMarkInOutMode.Disabled:
                  return;

               // In ApplyMode the value goes to the play item only; this.markIn changes later, in
               // playItem_MarkinChanged.
               case PlayerMarkInOutMode.ApplyMode:
                  if (this.playItem != null)
                     this.playItem.MarkIn = value;
                  return;
            }


            if (this.markIn == value)
               return;

            // The lock keeps the field and the drawn mark consistent with
            // internalPlayer_StreamLoaded, which draws marks from these fields.
            lock (this.myLock)
            {
               markIn = value;

               // Before the stream loads there is no sample rate to convert with; StreamLoaded
               // draws the mark then.
               if (this.isItemLoaded)
               {
                  cpbPlaying.SetMarkPos(this.TimeSpanToSamplePos(value), MarkType.In);
               }
            }

            OnMarkInChanged(EventArgs.Empty);
         }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public TimeSpan MarkOut
      {
         get { return this.markOut; }
         set
         {
            switch (this.MarkInOutMode)
            {
               case PlayerMarkInOutMode.Disabled:
                  return;

               case PlayerMarkInOutMode.ApplyMode:
                  if (this.playItem != null)
                     this.playItem.MarkOut = value;
                  return;
            }

            if (this.markOut == value)
               return;

            lock (this.myLock)
            {
               this.markOut = value;

               if (this.isItemLoaded)
               {
                  this.cpbPlaying.SetMarkPos(value < TimeSpan.MaxValue ? TimeSpanToSamplePos(value) : this.cpbPlaying.MaxValue, MarkType.Out);
               }
            }

            // Unlike MarkIn, a new mark-out is pushed to the play item at once.
            this.ApplyMarkinAndMarkoutToInternalPlayer();
            OnMarkOutChanged(EventArgs.Empty);
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Boolean IsMarkInOutReadOnly
      {
         get
         {
            return this.MarkInOutMode == PlayerMarkInOutMode.Disabled;
         }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public Boolean HasMedia
      {
         get
         {
            // IsInitialized is tested first so a null internalPlayer is never touched.
            return this.IsInitialized && this.internalPlayer.HasMediaLoaded;
         }
      }
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Browsable(false)]
      public String MediaURL
      {
         get
         {
            return this.mediaURL;
         }
      }
      #endregion

      #region Common Methods
      public void SetSoundItem(String path)
      {
         SetSoundItem(path, TimeSpan.Zero, TimeSpan.MaxValue);
      }

      /// <summary>
      /// Does nothing while the control is disabled. The old item's handlers are removed so its
      /// mark changes no longer reach this control.
      /// </summary>
      public void SetSoundItem(String path, TimeSpan markIn, TimeSpan markOut)
      {
         if (!this.Enabled)
            return;

         this.mediaURL = path;
         if (this.playItem != null)
         {
            this.playItem.MarkinChanged -= this.playItem_MarkinChanged;
            this.playItem.MarkoutChanged -= this.playItem_MarkoutChanged;
         }
         this.ResetMarkInMarkOut();
         this.cpbPlaying.ResetMarks();

         this.playItem = new PlayItem(new MediaURI(path), markIn, markOut);
         this.playItem.MarkinChanged += this.playItem_MarkinChanged;
         this.playItem.MarkoutChanged += this.playItem_MarkoutChanged;

         // The fields are written directly, so no change events fire. The marks are drawn once
         // StreamLoaded has the sample rate.
         this.markIn = markIn;
         this.markOut = markOut;
         this.isItemLoaded = false;

         // Playback starts on its own only when Load reports success.
         if (this.internalPlayer.Load(this.playItem))
            this.Play();
      }
      #endregion

      public virtual void Initialize()
      {
         this.Initialize(DirectSoundPlayer.GetOutputChannels(true)[0]);
      }

      public virtual void Initialize(Channel channel)
      {
         // Design mode returns without setting IsInitialized.
         if (this.IsInitialized)
            throw new InvalidOperationException("Player already initialized. to reinitialize please call Uninitialized first.");

         if (this.DesignMode)
            return;

#if ASIO // DaldaRa's build leaves ASIO out (no program uses it), so no ASIO channel reaches here
         var asioChannel = channel as AsioChannel;
         // An ASIO driver must be started once before use. A channel without a driver name cannot
         // start it.
         if (asioChannel != null && AsioAudioManager.IsAudioDriverInitialized == false)
         {
            if (string.IsNullOrEmpty(asioChannel.DriverName))
               throw new ArgumentException("An invariant asio driver name channel was passed to player, while no asio driver is already initialized. either initialize Asio or pass appropriate Asio Channel.", "channel");
            AsioAudioManager.InitializeAudioDriver(asioChannel.DriverName);
         }
#endif

         this.internalPlayer = DaldaRa.Player.CreatePlayer(61440, 10, channel, this);

         this.AttachMeters();
         this.internalPlayer.AutoLoadAfterReachedEnd = true;
         this.internalPlayer.StatusChanged += this.internalPlayer_StatusChanged;
         this.internalPlayer.StreamLoaded += this.internalPlayer_StreamLoaded;
         this.internalPlayer.Seeked += this.internalPlayer_Seeked;
         this.internalPlayer.LoadFailed += this.internalPlayer_LoadFailed;

         // Same scaling as in StreamLoaded; 100 on the trackbar is speed 1.0.
         this.trkBar.Minimum = (int)(this.internalPlayer.MinSpeed * 100);
         this.trkBar.Maximum = (int)(this.internalPlayer.MaxSpeed * 100);
         this.trkBar.Value = Math.Min(100, this.trkBar.Maximum);

         this.IsInitialized = true;
      }


      public virtual void Uninitialize()
      {
         if (this.IsInitialized == false)
            throw new InvalidOperationException("Player not yet initialized");
         this.internalPlayer.Stop(false);
         this.internalPlayer.StatusChanged -= this.internalPlayer_StatusChanged;
         this.internalPlayer.StreamLoaded -= this.internalPlayer_StreamLoaded;
         this.internalPlayer.Seeked -= this.internalPlayer_Seeked;
         this.trkBar.Minimum = 0;
         this.trkBar.Maximum = 100;
         this.internalPlayer.Dispose();
         this.internalPlayer = null;
         this.IsInitialized = false;
      }

      public void CloseMedia()
      {
         if (this.IsInitialized == false)
            return;
         if (this.internalPlayer.HasMediaLoaded)
            this.internalPlayer.Stop(false);
         this.lblPlay.Enabled = false;
         if (this.playItem != null)
         {
            this.playItem.MarkinChanged -= this.playItem_MarkinChanged;
            this.playItem.MarkoutChanged -= this.playItem_MarkoutChanged;
         }
         this.playItem = null;
         this.lblAverage.Text = this.lblBitsPerSample.Text = this.lblDuration.Text = this.lblName.Text = this.lblChannelCount.Text = this.lblFrequency.Text = "";
      }


      /// <summary>
      /// Disabled mode writes the fields directly because the setters ignore it. The other modes go
      /// through the setters so marks and events follow. TimeSpan.MaxValue stands for no mark-out.
      /// </summary>
      public void ResetMarkInMarkOut()
      {
         if (this.MarkInOutMode == PlayerMarkInOutMode.Disabled)
         {
            this.markIn = TimeSpan.Zero;
            this.markOut = TimeSpan.MaxValue;
            return;
         }
         this.MarkIn = TimeSpan.Zero;
         this.MarkOut = TimeSpan.MaxValue;
      }

      private void SetPositionToTimers()
      {
         TimeSpan currentPos = this.internalPlayer.GetPositionDuration();
         this.tmvRemaining.Duration = this.internalPlayer.MediaDuration.Subtract(currentPos);
         // Off while the mouse is over the progress bar, so the hovered time shown there is not
         // overwritten.
         if (this.updateElapsedTimeView)
            this.tmvElapsed.Duration = currentPos;
      }

      /// <summary>
      /// Minutes are padded to three digits and can grow past them. 125.5 seconds gives "002:05".
      /// </summary>
      private string FormatDuration(TimeSpan timeSpan)
      {
         return Math.Floor(timeSpan.TotalMinutes).ToString().PadLeft(3, '0') + ':' + timeSpan.Seconds.ToString().PadLeft(2, '0');
      }

      private void Play()
      {
         this.internalPlayer.Play();
      }

      private void ResetFrequency()
      {
         this.trkBar.Value = Math.Min(100, this.trkBar.Maximum);
         this.numericUpDown1.Value = this.trkBar.Value;
      }

      private void OnError()
      {
         // Invoke runs the handlers on the UI thread and waits for them.
         if (this.Error != null)
            this.Invoke(this.Error, this, EventArgs.Empty);
      }

      private void AttachMeters()
      {
         this.meterLeft.Initialize(this.internalPlayer.LeftMeter);
         this.meterRight.Initialize(this.internalPlayer.RightMeter);
      }

      /// <summary>
      /// Truncates toward zero. 1.5 s at 44100 Hz gives 66150. Gives 0 without a play item.
      /// </summary>
      private UInt32 TimeSpanToSamplePos(TimeSpan value)
      {
         if (this.playItem == null)
            return 0;
         return (UInt32)(value.TotalSeconds * this.playItem.SampleStreamFormat.SamplesPerSecond);
      }
      private TimeSpan SamplePosToTimeSpan(UInt32 p)
      {
         if (this.playItem == null)
            return TimeSpan.Zero;
         // 66150 samples at 44100 Hz gives 1.5 s.
         return TimeSpan.FromSeconds(((double)p / this.playItem.SampleStreamFormat.SamplesPerSecond));
      }

      /// <summary>
      /// A mark-out still ahead of the current position is handed to the play item. One at or
      /// behind it clears the item's marks instead.
      /// </summary>
      private void ApplyMarkinAndMarkoutToInternalPlayer()
      {
         if (this.playItem == null)
            return;
         if (this.markOut > this.internalPlayer.GetPositionDuration())
            this.playItem.MarkOut = this.MarkOut;
         else
            this.playItem.ClearMarkinOut();
      }

      /// <summary>
      /// Mirrors the item's mark only in ApplyMode. It writes the field rather than the MarkOut
      /// property, because in ApplyMode the setter would hand the value back to the play item.
      /// </summary>
      private void playItem_MarkoutChanged(object sender, MarkInOutChangedEventArgs e)
      {
         if (this.MarkInOutMode == PlayerMarkInOutMode.ApplyMode)
         {
            this.markOut = this.SamplePosToTimeSpan(e.MarkValue);
            this.cpbPlaying.SetMarkPos(e.MarkValue, MarkType.Out);
            this.OnMarkOutChanged(EventArgs.Empty);
         }
      }

      void playItem_MarkinChanged(object sender, MarkInOutChangedEventArgs e)
      {
         if (this.MarkInOutMode == PlayerMarkInOutMode.ApplyMode)
         {
            this.markIn = this.SamplePosToTimeSpan(e.MarkValue);
            this.cpbPlaying.SetMarkPos(e.MarkValue, MarkType.In);
            this.OnMarkInChanged(EventArgs.Empty);
         }
      }

      /// <summary>
      /// Detaches the player's callbacks and stops output once the control is disposed.
      /// </summary>
      private void Player_Disposed(object sender, EventArgs e)
      {
         if (this.internalPlayer != null)
         {
            this.internalPlayer.StatusChanged -= this.internalPlayer_StatusChanged;
            this.internalPlayer.StreamLoaded -= this.internalPlayer_StreamLoaded;
            this.internalPlayer.Seeked -= this.internalPlayer_Seeked;
            this.internalPlayer.Stop(false);
         }
      }

      /// <summary>
      /// Runs under the same lock as the mark setters. isItemLoaded is set last, so a setter either
      /// draws its own mark or leaves it for this method.
      /// </summary>
      private void internalPlayer_StreamLoaded(object sender, PlayerEventArgs e)
      {
         lock (this.myLock)
         {
            var mediaInfo = e.Item.MediaInfo;
            this.SetMediaInfoIntoUI(mediaInfo);

            this.soundDuration = this.internalPlayer.MediaDuration;
            this.lblDuration.Text = this.FormatDuration(this.soundDuration);
            this.tmvRemaining.Duration = this.internalPlayer.MediaDuration;
            this.tmvElapsed.Duration = TimeSpan.Zero;
            this.lblFrequency.Text = mediaInfo.SamplesPerSecond.ToString() + "Hz";
            // Takes the text after the last backslash, else after the last slash. "C:\a\b.wav"
            // gives "b.wav". A path with neither shows whole, and a separator at index 0 leaves
            // the name blank.
            Int32 i = this.mediaURL.LastIndexOf("\\");
            if (i < 0)
               i = this.mediaURL.LastIndexOf("/");
            if (i == 0)
               this.lblName.Text = "";
            else
               this.lblName.Text = this.mediaURL.Substring(i + 1);
            // From here on the progress bar's values are sample positions, not percent.
            this.cpbPlaying.MaxValue = this.internalPlayer.MediaSampleCount;

            if (this.MarkInOutMode != PlayerMarkInOutMode.Disabled)
            {
               this.cpbPlaying.SetMarkPos(this.TimeSpanToSamplePos(this.markIn), MarkType.In);
               // TimeSpan.MaxValue means no mark-out and is not converted.
               if (this.markOut < TimeSpan.MaxValue)
               {
                  this.cpbPlaying.SetMarkPos(this.TimeSpanToSamplePos(this.markOut), MarkType.Out);
               }
            }

            this.lblPlay.Enabled = this.lblPause.Enabled = this.lblStop.Enabled = true;
            // The speed is scaled before the cast: MinSpeed 0.5 gives 50 and MaxSpeed 2.5
            // gives 250.
            this.numericUpDown1.Minimum = this.trkBar.Minimum = (int)(this.internalPlayer.MinSpeed * 100);
            this.numericUpDown1.Maximum = this.trkBar.Maximum = (int)(this.internalPlayer.MaxSpeed * 100);
            // 100 means normal speed, capped when the maximum speed is below 1.
            this.numericUpDown1.Value = this.trkBar.Value = Math.Min(100, this.trkBar.Maximum);

            this.isItemLoaded = true;
         }
      }

      private void SetMediaInfoIntoUI(IMediaFormatInfo info)
      {
         var wave = info as WaveFormatInfo;
         var mp3 = info as MP3FormatInfo;

         if (wave != null)
         {
            this.lblBitsPerSample.Text = wave.BitsPerSample.ToString() + " bit";
            // Integer division: 176400 bytes per second gives 1411 kbps. Formats other than wave
            // and MP3 keep the previous labels.
            this.lblAverage.Text = (wave.ByteRate * 8 / 1000).ToString() + "kbps";
         }

         if (mp3 != null)
         {
            this.lblBitsPerSample.Text = string.Empty;
            // 128000 bits per second shows as 128kbps.
            this.lblAverage.Text = (mp3.Bitrate / 1000).ToString() + "kbps";
         }
         this.lblChannelCount.Text = info.Channels == Channels.Mono ? "X" : "WX";
      }

      private void internalPlayer_Seeked(object sender, SeekedEventArgs e)
      {
         this.cpbPlaying.Value = e.NextSamplePosition;
         this.SetMarkInOutButtonsEnable(e.NextPositionDuration);
         this.SetPositionToTimers();

         // In EditMode a seek can pass the mark-out, so the marks are re-checked against the new
         // position.
         if (this.MarkInOutMode == PlayerMarkInOutMode.EditMode)
            this.ApplyMarkinAndMarkoutToInternalPlayer();
      }

      private void internalPlayer_StatusChanged(object sender, StatusChangedEventArgs e)
      {
         switch (e.CurrentStatus)
         {
            case DaldaRa.AudioUnitStatus.Paused:
               this.cpbPlaying.AllowUserClick = true;
               this.timer1.Enabled = false;
               this.lblPlay.Visible = true;
               this.lblPause.Visible = false;
               this.meterLeft.Enabled = this.meterRight.Enabled = false;

               this.lblMarkIn.Enabled = this.lblMarkOut.Enabled = true;
               this.lblStop.Enabled = true;
               break;

            case DaldaRa.AudioUnitStatus.Playing:
               this.cpbPlaying.AllowUserClick = true;
               this.lblPlay.Visible = false;
               this.lblPause.Visible = true;
               this.lblStop.Enabled = true;

               this.lblMarkIn.Enabled = this.lblMarkOut.Enabled = true;
               this.trkBar.Enabled = true;
               this.trkBarVolume.Enabled = true;

               this.meterLeft.Enabled = this.meterRight.Enabled = true;
               this.timer1.Enabled = true;
               break;

            case DaldaRa.AudioUnitStatus.Stopped:
               // In EditMode a stop returns to the mark-in rather than the start.
               if (this.MarkInOutMode == PlayerMarkInOutMode.EditMode && this.internalPlayer.HasMediaLoaded)
                  this.internalPlayer.Seek(this.MarkIn);
               this.lblPlay.Visible = true;
               this.timer1.Enabled = false;
               this.lblStop.Enabled = false;
               this.lblPause.Visible = false;

               this.lblMarkIn.Enabled = this.lblMarkOut.Enabled = false;
               this.cpbPlaying.AllowUserClick = false;

               this.cpbPlaying.Value = 0;
               // Stopping also resets speed to normal, through numericUpDown1_ValueChanged.
               this.ResetFrequency();
               this.trkBarVolume.Enabled = false;
               this.meterLeft.Enabled = this.meterRight.Enabled = false;
               this.trkBar.Enabled = false;
               if (this.internalPlayer.HasMediaLoaded)
                  this.tmvRemaining.Duration = this.internalPlayer.MediaDuration;
               else
               {
                  this.tmvRemaining.Duration = TimeSpan.Zero;
                  this.lblPlay.Enabled = false;
               }
               this.tmvElapsed.Duration = TimeSpan.Zero;
               break;
         }
      }

      private void internalPlayer_LoadFailed(object sender, LoadFailedEventArgs e)
      {
         var message = new StringBuilder("Unable to load item into player\r\n");

         if (string.IsNullOrEmpty(e.ProcessResult.CustomMessage) == false)
            message.AppendLine(e.ProcessResult.CustomMessage);
         if (e.ProcessResult.Exception != null)
            message.AppendLine(e.ProcessResult.Exception.Message);

         System.Windows.Forms.MessageBox.Show(
            this, message.ToString(),
            "Unable to load", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      private void cpbPlaying_ValueChangeRequested(object sender, ValueChangeRequestedEventArgs e)
      {
         var seekTime = SamplePosToTimeSpan(e.NewValue);
         if (this.MarkInOutMode == PlayerMarkInOutMode.ApplyMode)
         {
            // In ApplyMode a click on or outside the marks is ignored.
            if (seekTime <= this.MarkIn || seekTime >= this.MarkOut)
               return;
         }

         // Otherwise a seek on or outside the marks clears the item's marks so play can continue
         // there. With default marks a seek to zero also clears them.
         if (seekTime >= this.MarkOut || seekTime <= this.MarkIn)
            this.playItem.ClearMarkinOut();

         this.internalPlayer.Seek(e.NewValue);
      }

      /// <summary>
      /// Polls the position every 50 ms while playing.
      /// </summary>
      private void timer1_Tick(object sender, EventArgs e)
      {
         this.cpbPlaying.Value = this.internalPlayer.GetSamplePosition();
         this.SetMarkInOutButtonsEnable(this.internalPlayer.GetPositionDuration());
         this.SetPositionToTimers();
      }

      /// <summary>
      /// A mark-in may be set only before the mark-out, and a mark-out only after the mark-in,
      /// which keeps in before out.
      /// </summary>
      private void SetMarkInOutButtonsEnable(TimeSpan position)
      {
         this.lblMarkIn.Enabled = position < this.MarkOut;
         this.lblMarkOut.Enabled = position > this.MarkIn;
      }

      private void label2_MouseEnter(object sender, EventArgs e)
      {
         var button = (Label)sender;
         button.ForeColor = Color.LightGoldenrodYellow;
      }


      private void lblPause_MouseLeave(object sender, EventArgs e)
      {
         var button = (Label)sender;
         button.ForeColor = Color.Lavender;
      }

      private void lblStop_Click(object sender, EventArgs e)
      {
         this.internalPlayer.Stop(true);
      }

      private void lblPause_Click(object sender, EventArgs e)
      {
         this.internalPlayer.Pause();
      }

      private void lblPlay_Click(object sender, EventArgs e)
      {
         this.Play();
      }

      private void trkBar_Scroll(object sender, EventArgs e)
      {
         this.numericUpDown1.Value = this.trkBar.Value;
      }

      private void lblFreq_Click(object sender, EventArgs e)
      {
         this.ResetFrequency();
      }

      private void lblMarkIn_Click(object sender, EventArgs e)
      {
         // Only Ctrl alone clears the mark. Ctrl with another modifier sets it at the current
         // position.
         if (Control.ModifierKeys == Keys.Control)
         {
            this.MarkIn = TimeSpan.Zero;
            return;
         }
         this.MarkIn = SamplePosToTimeSpan(this.cpbPlaying.Value);
      }

      private void lblMarkOut_Click(object sender, EventArgs e)
      {
         if (Control.ModifierKeys == Keys.Control)
         {
            this.MarkOut = TimeSpan.MaxValue;
            return;
         }
         this.MarkOut = SamplePosToTimeSpan(this.cpbPlaying.Value);
      }

      private void Player_Load(object sender, EventArgs e)
      {
         if (this.AutoInitialize && !this.DesignMode)
            this.Initialize();
      }

      private void numericUpDown1_ValueChanged(object sender, EventArgs e)
      {
         // Setting a trackbar to its current value raises no event, so the trackbar and up-down
         // loop ends. 150 gives speed 1.5.
         this.trkBar.Value = (int)this.numericUpDown1.Value;
         this.internalPlayer.Speed = this.trkBar.Value / 100F;
      }

      private void trkBar_EnabledChanged(object sender, EventArgs e)
      {
         this.numericUpDown1.Enabled = this.trkBar.Enabled;
      }

      private void Player_SizeChanged(object sender, EventArgs e)
      {
         this.Invalidate();
      }

      private void trkBarVolume_Scroll(object sender, EventArgs e)
      {
         this.numVolum.Value = this.trkBarVolume.Value;
      }

      private void numVolum_ValueChanged_1(object sender, EventArgs e)
      {
         this.trkBarVolume.Value = (int)this.numVolum.Value;
         // 0 to 100 percent maps to 0.0 to 1.0. 75 gives 0.75.
         this.internalPlayer.Volume = (float)this.numVolum.Value / 100F;
      }

      private void trkBarVolume_EnabledChanged(object sender, EventArgs e)
      {
         this.numVolum.Enabled = this.trkBarVolume.Enabled;
      }

      protected virtual void OnMarkInChanged(EventArgs e)
      {
         if (this.MarkInChanged != null)
            this.MarkInChanged(this, e);
      }

      protected virtual void OnMarkOutChanged(EventArgs e)
      {
         if (this.MarkOutChanged != null)
            this.MarkOutChanged(this, e);
      }

      protected virtual void OnIsMarkInOutReadOnlyChanged(EventArgs e)
      {
         if (this.IsMarkInOutReadOnlyChanged != null)
            this.IsMarkInOutReadOnlyChanged(this, e);
      }

      private void shapedContainer1_BackColorChanged(object sender, EventArgs e)
      {
         this.trkBar.BackColor = this.trkBarVolume.BackColor = this.meterLeft.BackColor = this.meterRight.BackColor = this.shapedContainer1.BackColor;
      }

      private void lblMarkOut_MouseMove(object sender, MouseEventArgs e)
      {
         var lbl = (Label)sender;
         // Red warns that a Ctrl click resets the mark.
         if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
         {
            lbl.ForeColor = Color.Red;
            return;
         }
         lbl.ForeColor = Color.LightGoldenrodYellow;
      }

      private void cpbPlaying_MouseMoveOnProgress(object sender, MouseMoveOnProgressEventArgs e)
      {
         if (this.internalPlayer.HasMediaLoaded)
            this.tmvElapsed.Duration = this.SamplePosToTimeSpan(e.Value);
      }

      private void cpbPlaying_MouseEnter(object sender, EventArgs e)
      {
         // While hovering, the elapsed view shows the pointed-at time in white.
         this.tmvElapsed.ForeColor = Color.White;
         this.updateElapsedTimeView = false;
      }

      private void cpbPlaying_MouseLeave(object sender, EventArgs e)
      {
         this.tmvElapsed.ForeColor = Color.PaleGreen;
         // Restores the real position on leave, or zero without media.
         this.tmvElapsed.Duration = this.internalPlayer.HasMediaLoaded ? this.internalPlayer.GetPositionDuration() : TimeSpan.Zero;
         this.updateElapsedTimeView = true;
      }

   }
}
