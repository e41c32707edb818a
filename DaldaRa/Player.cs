using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using XStreams;

namespace DaldaRa
{
    /// <summary>
    /// Plays one <see cref="PlayItem"/> at a time on a <see cref="Channel"/>. A fill thread moves
    /// the item's samples through InStreamBufferFilter into a ring buffer of
    /// fillBlockSize × fillBlockCount bytes; the device pulls them through OutStreamBufferFilter
    /// from OutBufferStream. Events are raised through the event synchronizer.
    /// </summary>
    public abstract class Player : IDisposable
    {
        #region Constructor

        protected Player(int fillBlockSize, int fillBlockCount, Channel channel, ISynchronizeInvoke eventSynchronizer)
        {
            this.fillBlockSize = fillBlockSize;
            this.channel = channel;
            this.eventSynchronizer = eventSynchronizer;

            ringBuffer = new CircularBufferStream(fillBlockSize * fillBlockCount, SynchronizationMode.ThreadBlock);
            InStreamBufferFilter = new FilterCollection();
            OutStreamBufferFilter = new FilterCollection();
            // The output chain reads what the input chain writes.
            InStreamBufferFilter.OutputFormatChanged += new EventHandler(InStreamBufferFilter_OutputFormatChanged);
            // Until an item is loaded, the buffers carry CD-quality sound, so the speed range
            // and the buffer lengths are known.
            SoundCardFeedSampleFormat = new WaveFormat(2, 16, 44100);
            InStreamBufferFilter.SetInputFormat(SoundCardFeedSampleFormat);
            OutStreamBufferFilter.SetInputFormat(SoundCardFeedSampleFormat);
            InBufferStream = new FilteredStream(InStreamBufferFilter, ringBuffer, false);
            OutBufferStream = new FilteredStream(OutStreamBufferFilter, ringBuffer, true);
            OutBufferStream.ProcessSamples += new EventHandler<ProcessSamplesEventArgs>(OutBufferStream_ProcessSamples);

            leftMeter = new MeterOutput();
            rightMeter = new MeterOutput();
            SetVolumeToMeter = true;

            volumeAssertor = new VolumeAssertor(this);

            fillThread = new Thread(Fill);
            fillThread.IsBackground = true;
            fillThread.Name = "PlayerFill";
            fillThread.Start();
        }

        /// <summary>
        /// Creates the player that drives the given channel's kind of device.
        /// </summary>
        public static Player CreatePlayer(int bufferFillBlockSize, int bufferFillBlockCount, Channel channel, ISynchronizeInvoke eventSynchronizer)
        {
            if (channel is DirectSoundChannel)
            {
                return new DirectSoundPlayer(bufferFillBlockSize, bufferFillBlockCount, (DirectSoundChannel)channel, (Control)eventSynchronizer);
            }
            if (channel is WMChannel)
            {
                return new WMPlayer(bufferFillBlockSize, bufferFillBlockCount, (WMChannel)channel, eventSynchronizer);
            }
            throw new NotSupportedException("No player is available for channel " + channel);
        }

        #endregion

        #region Public Properties

        public AudioUnitStatus Status
        {
            get { return status; }
        }

        public Channel Channel
        {
            get { return channel; }
        }

        public abstract float MaxSpeed { get; }

        public abstract float MinSpeed { get; }

        /// <summary>
        /// Gets or sets the playback speed, 1 being normal.
        /// </summary>
        public float Speed
        {
            get { return speed; }
            set
            {
                if (speed == value)
                {
                    return;
                }
                speed = value;
                OnSpeedChanged(new PlayerEventArgs(currentItem));
            }
        }

        /// <summary>
        /// Gets or sets the volume between 0 (mute) and 1; fades scale it further.
        /// </summary>
        public float Volume
        {
            get { return volume; }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                volume = value;
                if (HasMediaLoaded)
                {
                    DeviceVolumeUpdated(volumeAssertor.GetDeviceVolume());
                }
            }
        }

        public bool HasMediaLoaded
        {
            get { return currentItem != null; }
        }

        public PlayItem CurrentPlayingItem
        {
            get { return currentItem; }
        }

        public TimeSpan MediaDuration
        {
            get { return currentItem == null ? TimeSpan.Zero : currentItem.Duration; }
        }

        public uint MediaSampleCount
        {
            get { return currentItem == null ? 0 : currentItem.SampleCount; }
        }

        /// <summary>
        /// Gets or sets whether an item that reached its end stays loaded, back at its mark in.
        /// Otherwise it is unloaded.
        /// </summary>
        public bool AutoLoadAfterReachedEnd
        {
            get { return autoLoadAfterReachedEnd; }
            set { autoLoadAfterReachedEnd = value; }
        }

        /// <summary>
        /// Meter of the first channel; for stereo, of the left channel.
        /// </summary>
        public MeterOutput LeftMeter
        {
            get { return leftMeter; }
        }

        /// <summary>
        /// Meter of the second channel; for mono, of the only channel.
        /// </summary>
        public MeterOutput RightMeter
        {
            get { return rightMeter; }
        }

        #endregion

        #region Events

        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<PlayerEventArgs> StreamLoaded;
        public event EventHandler<PlayerEventArgs> SpeedChanged;
        public event EventHandler<SeekingEventArgs> Seeking;
        public event EventHandler<SeekedEventArgs> Seeked;
        public event EventHandler<LoadFailedEventArgs> LoadFailed;
        public event EventHandler<PlayerErrorEventArgs> ReadSourceError;
        public event EventHandler<PlayItemEventArgs> PlayingItemChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Processes the item and loads it, stopping what was loaded. Returns false and raises
        /// LoadFailed when the item cannot be processed.
        /// </summary>
        public bool Load(PlayItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            SetStatus(AudioUnitStatus.Stopped);
            Unload();

            ProcessMediaResult result = item.ProcessMedia();
            if (result.State != ProcessMediaState.Ok)
            {
                RaiseEvent(LoadFailed, new LoadFailedEventArgs(item, result, false));
                return false;
            }

            lock (sync)
            {
                currentItem = item;
                SoundCardFeedSampleFormat = item.SampleStreamFormat;
                InStreamBufferFilter.SetInputFormat(item.SampleStreamFormat);
                OutStreamBufferFilter.SetInputFormat(InStreamBufferFilter.OutputFormat);
                PositionAt(item.IsLive ? 0 : item.MarkInSamplePos, false);
            }
            SetMeterParameters(leftMeter);
            SetMeterParameters(rightMeter);

            PlayItem previous = lastItem;
            lastItem = item;
            OnStreamLoaded(new PlayerEventArgs(item));
            RaiseEvent(PlayingItemChanged, new PlayItemEventArgs(item, previous));
            return true;
        }

        /// <summary>
        /// Loads a live feed; it plays as its samples arrive and cannot be seeked.
        /// </summary>
        public void LoadLiveFeed(LivePlayItem item)
        {
            Load(item);
        }

        public void Play()
        {
            lock (sync)
            {
                if (currentItem == null)
                {
                    return;
                }
                if (parked)
                {
                    PositionAt((uint)(writtenBytes / SoundCardFeedSampleFormat.BlockAlign), false);
                }
            }
            SetStatus(AudioUnitStatus.Playing);
        }

        public void Pause()
        {
            if (status == AudioUnitStatus.Playing)
            {
                SetStatus(AudioUnitStatus.Paused);
            }
        }

        /// <summary>
        /// Stops playing. With keepMediaLoaded the item stays loaded, back at its mark in;
        /// otherwise it is unloaded.
        /// </summary>
        public void Stop(bool keepMediaLoaded)
        {
            // The item is back at its mark in, or unloaded, before StatusChanged is raised.
            SetStatus(AudioUnitStatus.Stopped, delegate
            {
                if (keepMediaLoaded && HasMediaLoaded)
                {
                    lock (sync)
                    {
                        PositionAt(currentItem.IsLive ? 0 : currentItem.MarkInSamplePos, true);
                    }
                }
                else
                {
                    Unload();
                }
            });
        }

        /// <summary>
        /// Moves to a sample position of the loaded item, kept within its marks. Raises Seeking,
        /// whose handlers may cancel, and then Seeked.
        /// </summary>
        public void Seek(uint samplePosition)
        {
            PlayItem item = currentItem;
            if (item == null)
            {
                return;
            }
            if (item.IsLive)
            {
                throw new NotSupportedException("A live play item cannot be seeked.");
            }
            samplePosition = Math.Max(item.MarkInSamplePos, Math.Min(samplePosition, item.MarkOutSamplePos));
            uint previous = GetSamplePosition();
            int rate = SoundCardFeedSampleFormat.SamplesPerSecond;

            SeekingEventArgs seeking = new SeekingEventArgs(item, previous, samplePosition, rate);
            if (Seeking != null)
            {
                Seeking(this, seeking);
            }
            if (seeking.Cancel)
            {
                return;
            }

            lock (sync)
            {
                if (item != currentItem)
                {
                    return;
                }
                PositionAt(samplePosition, false);
            }
            volumeAssertor.Seeked();
            OnSeeked(new SeekedEventArgs(item, previous, samplePosition, rate));
        }

        public void Seek(TimeSpan position)
        {
            Seek((uint)(position.TotalSeconds * SoundCardFeedSampleFormat.SamplesPerSecond));
        }

        /// <summary>
        /// Plays the next item. No item is queued after the current one, so the current item
        /// ends as if it had reached its end; pauseOnNext leaves what stays loaded paused.
        /// </summary>
        public virtual void Next(bool pauseOnNext)
        {
            Stop(autoLoadAfterReachedEnd);
            if (pauseOnNext && HasMediaLoaded)
            {
                SetStatus(AudioUnitStatus.Paused);
            }
        }

        /// <summary>
        /// Gets the position of the loaded item, in its samples, of what has left the buffer.
        /// </summary>
        public virtual uint GetSamplePosition()
        {
            lock (sync)
            {
                if (currentItem == null)
                {
                    return 0;
                }
                long position = (writtenBytes - InBufferStream.TranslateBaseStreamLen(ringBuffer.Length)) / SoundCardFeedSampleFormat.BlockAlign;
                return position > 0 ? (uint)position : 0;
            }
        }

        public TimeSpan GetPositionDuration()
        {
            if (currentItem == null)
            {
                return TimeSpan.Zero;
            }
            return TimeSpan.FromSeconds((double)GetSamplePosition() / SoundCardFeedSampleFormat.SamplesPerSecond);
        }

        public virtual void Dispose()
        {
            if (disposed)
            {
                return;
            }
            SetStatus(AudioUnitStatus.Stopped);
            Unload();
            disposed = true;
            ringBuffer.Close();
            fillEvent.Set();
            fillThread.Join(1000);
            leftMeter.Dispose();
            rightMeter.Dispose();
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// The length, in samples, of the ramp the device uses to smooth jumps in the sound.
        /// </summary>
        protected int AntiAliaseSampleLength { get; set; }

        /// <summary>
        /// The samples the device takes in one pass; meters are sized to it.
        /// </summary>
        protected int ProcessDataSampleCount { get; set; }

        /// <summary>
        /// Whether the device volume is applied to the meters; off when a filter already applies it.
        /// </summary>
        protected bool SetVolumeToMeter { get; set; }

        protected FilterCollection InStreamBufferFilter { get; private set; }

        protected FilterCollection OutStreamBufferFilter { get; private set; }

        /// <summary>
        /// Write side of the buffer: the item's samples go in here.
        /// </summary>
        protected FilteredStream InBufferStream { get; private set; }

        /// <summary>
        /// Read side of the buffer: the device takes its samples from here.
        /// </summary>
        protected FilteredStream OutBufferStream { get; private set; }

        /// <summary>
        /// The format of the samples fed into the buffer: the loaded item's.
        /// </summary>
        protected WaveFormat SoundCardFeedSampleFormat { get; private set; }

        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            RaiseEvent(StatusChanged, e);
        }

        protected virtual void OnStreamLoaded(PlayerEventArgs e)
        {
            RaiseEvent(StreamLoaded, e);
        }

        protected virtual void OnSpeedChanged(PlayerEventArgs e)
        {
            RaiseEvent(SpeedChanged, e);
        }

        protected virtual void OnSeeked(SeekedEventArgs e)
        {
            RaiseEvent(Seeked, e);
        }

        /// <summary>
        /// Applies the device volume factor (volume × fade).
        /// </summary>
        internal virtual void DeviceVolumeUpdated(float factor)
        {
            if (SetVolumeToMeter)
            {
                leftMeter.Volume = factor;
                rightMeter.Volume = factor;
            }
        }

        #endregion

        #region Internal Methods

        private void RaiseEvent<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler == null)
            {
                return;
            }
            if (eventSynchronizer != null && eventSynchronizer.InvokeRequired)
            {
                eventSynchronizer.BeginInvoke(handler, new object[] { this, e });
            }
            else
            {
                handler(this, e);
            }
        }

        private void SetStatus(AudioUnitStatus newStatus)
        {
            SetStatus(newStatus, null);
        }

        /// <summary>
        /// Sets the status; the given work, if any, runs after the status is set and before
        /// the change is announced, whether the status changed or not.
        /// </summary>
        private void SetStatus(AudioUnitStatus newStatus, ThreadStart beforeAnnounce)
        {
            AudioUnitStatus previous;
            lock (sync)
            {
                previous = status;
                status = newStatus;
            }
            if (beforeAnnounce != null)
            {
                beforeAnnounce();
            }
            if (previous == newStatus)
            {
                return;
            }
            leftMeter.Enabled = rightMeter.Enabled = newStatus == AudioUnitStatus.Playing;
            volumeAssertor.StatusChanged();
            OnStatusChanged(new StatusChangedEventArgs(previous, newStatus));
        }

        private void SetMeterParameters(MeterOutput meter)
        {
            WaveFormat format = OutStreamBufferFilter.OutputFormat;
            bool enabled = meter.Enabled;
            meter.Enabled = false;
            // Only the two most significant bytes of each sample are metered.
            meter.SetParameters(Math.Min(format.BitsPerSample / 8, 2), format.SamplesPerSecond,
                ProcessDataSampleCount, format.SamplesPerSecond / 20);
            meter.Enabled = enabled;
        }

        /// <summary>
        /// Empties the buffer and goes on filling from the given sample. Parked, it stays empty
        /// and hands out nothing until Play, so a device read still under way when stopping
        /// takes nothing from the new position. Called under the lock.
        /// </summary>
        private void PositionAt(uint samplePosition, bool park)
        {
            generation++;
            reachedEnd = false;
            passesAfterEnd = 0;
            parked = park;
            ringBuffer.Clear();
            ringBuffer.EndOfWrite = park;
            InBufferStream.BeginWritingANewSoundStream();
            // Drops filtered bytes the read side still holds.
            OutBufferStream.SetBaseStream(ringBuffer);
            if (!currentItem.IsLive)
            {
                currentItem.SampleStream.Position = samplePosition * SoundCardFeedSampleFormat.BlockAlign;
            }
            writtenBytes = samplePosition * SoundCardFeedSampleFormat.BlockAlign;
            fillEvent.Set();
        }

        private void Unload()
        {
            PlayItem item;
            lock (sync)
            {
                generation++;
                item = currentItem;
                currentItem = null;
                reachedEnd = false;
                passesAfterEnd = 0;
                ringBuffer.Clear();
                // A device still reading gets silence instead of waiting.
                ringBuffer.EndOfWrite = true;
            }
            if (item != null && !item.CloseIfCanReopen() && item.IsLive)
            {
                item.CloseMedia();
            }
        }

        private void InStreamBufferFilter_OutputFormatChanged(object sender, EventArgs e)
        {
            OutStreamBufferFilter.SetInputFormat(InStreamBufferFilter.OutputFormat);
        }

        private void OutBufferStream_ProcessSamples(object sender, ProcessSamplesEventArgs e)
        {
            WaveFormat format = OutStreamBufferFilter.OutputFormat;
            int bytesPerSample = format.BitsPerSample / 8;
            int frames = e.Count / format.BlockAlign;
            if (format.Channels == 1)
            {
                rightMeter.WriteToBufferHalf(e.Samples, e.StartPos, frames, 1, bytesPerSample);
            }
            else
            {
                leftMeter.WriteToBufferHalf(e.Samples, e.StartPos, frames, format.Channels, bytesPerSample);
                rightMeter.WriteToBufferHalf(e.Samples, e.StartPos + bytesPerSample, frames, format.Channels, bytesPerSample);
            }
            if (ringBuffer.EndReached)
            {
                passesAfterEnd++;
            }
            // Room was made in the buffer.
            fillEvent.Set();
        }

        /// <summary>
        /// The fill thread: keeps the buffer full from the loaded item, loops or ends it at its
        /// mark out, and checks the item's position notifications.
        /// </summary>
        private void Fill()
        {
            byte[] block = new byte[fillBlockSize];
            while (!disposed)
            {
                fillEvent.WaitOne(20);
                PlayItem item;
                int itemGeneration;
                bool ended;
                lock (sync)
                {
                    item = currentItem;
                    itemGeneration = generation;
                    ended = reachedEnd;
                }
                if (item == null || disposed || parked)
                {
                    continue;
                }
                if (status == AudioUnitStatus.Playing && !item.IsLive)
                {
                    item.CheckNotifications(eventSynchronizer, GetSamplePosition());
                }
                if (ended)
                {
                    // The end is reached once the device has taken all that is buffered and
                    // played it: the pass that found the buffer empty and one for each of the
                    // two halves it holds.
                    if (status == AudioUnitStatus.Playing && passesAfterEnd > 2)
                    {
                        lock (sync)
                        {
                            if (itemGeneration != generation)
                            {
                                continue;
                            }
                        }
                        Stop(autoLoadAfterReachedEnd);
                    }
                    continue;
                }

                int blockAlign = SoundCardFeedSampleFormat.BlockAlign;
                int toRead = fillBlockSize / blockAlign * blockAlign;
                if (InStreamBufferFilter.QueryOutputLength(toRead) > ringBuffer.FreeSpace)
                {
                    continue;
                }

                if (item.IsLive)
                {
                    FillLive(item, itemGeneration, block, toRead);
                    continue;
                }

                lock (sync)
                {
                    if (itemGeneration != generation)
                    {
                        continue;
                    }
                    long left = item.MarkOutSamplePos * blockAlign - writtenBytes;
                    if (left < toRead)
                    {
                        toRead = (int)Math.Max(0, left);
                    }
                    int read = 0, n = 1;
                    while (read < toRead && n > 0)
                    {
                        n = item.SampleStream.Read(block, read, toRead - read);
                        read += n;
                    }
                    read = read / blockAlign * blockAlign;
                    if (read > 0)
                    {
                        InBufferStream.Write(block, 0, read);
                        writtenBytes += read;
                    }
                    if (read < toRead || toRead == 0)
                    {
                        if (item.Loop)
                        {
                            item.SampleStream.Position = item.MarkInSamplePos * blockAlign;
                            writtenBytes = item.MarkInSamplePos * blockAlign;
                        }
                        else
                        {
                            reachedEnd = true;
                            ringBuffer.EndOfWrite = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a live feed outside the lock, since it may wait for its source; what arrives
        /// after a stop or load is dropped.
        /// </summary>
        private void FillLive(PlayItem item, int itemGeneration, byte[] block, int toRead)
        {
            int read;
            try
            {
                read = item.SampleStream.Read(block, 0, toRead);
            }
            catch (Exception ex)
            {
                lock (sync)
                {
                    if (itemGeneration != generation)
                    {
                        return;
                    }
                }
                RaiseEvent(ReadSourceError, new PlayerErrorEventArgs(ex, "Unable to read the live source."));
                Stop(false);
                return;
            }
            lock (sync)
            {
                if (itemGeneration != generation)
                {
                    return;
                }
                if (read > 0)
                {
                    InBufferStream.Write(block, 0, read);
                    writtenBytes += read;
                }
                else
                {
                    reachedEnd = true;
                    ringBuffer.EndOfWrite = true;
                }
            }
        }

        #endregion

        #region Fields

        private readonly object sync = new object();
        private int fillBlockSize;
        private Channel channel;
        private ISynchronizeInvoke eventSynchronizer;
        private CircularBufferStream ringBuffer;
        private MeterOutput leftMeter;
        private MeterOutput rightMeter;
        private VolumeAssertor volumeAssertor;
        private Thread fillThread;
        private AutoResetEvent fillEvent = new AutoResetEvent(false);

        private volatile AudioUnitStatus status = AudioUnitStatus.Stopped;
        private volatile PlayItem currentItem;
        private PlayItem lastItem;
        private float speed = 1;
        private float volume = 1;
        private bool autoLoadAfterReachedEnd;
        private volatile bool disposed;

        /// <summary>
        /// Bumped by every load, seek and stop, so work begun before it is dropped.
        /// </summary>
        private int generation;
        private bool reachedEnd;
        private int passesAfterEnd;
        private volatile bool parked;
        /// <summary>
        /// Bytes of the item, counted from its start, that have gone into the buffer.
        /// </summary>
        private long writtenBytes;

        #endregion
    }
}
