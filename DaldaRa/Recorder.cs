using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using XStreams;

namespace DaldaRa
{
    /// <summary>
    /// Records a <see cref="Channel"/>. The device writes the samples it captures to
    /// InBufferStream, which fills a ring buffer of drainBlockSize × drainBlockCount bytes; a
    /// drain thread moves them through OutStreamBufferFilter to the destination stream. While the
    /// monitor is enabled, the captured samples are passed on to the monitor's output too.
    /// </summary>
    public abstract class Recorder : IDisposable
    {
        #region Constructor

        protected Recorder(int drainBlockSize, int drainBlockCount, Channel channel, ISynchronizeInvoke eventSynchronizer)
        {
            this.drainBlockSize = drainBlockSize;
            this.channel = channel;
            this.eventSynchronizer = eventSynchronizer;

            ringBuffer = new CircularBufferStream(drainBlockSize * drainBlockCount, SynchronizationMode.ThreadBlock);
            inStreamBufferFilter = new FilterCollection();
            OutStreamBufferFilter = new FilterCollection();
            InBufferStream = new FilteredStream(inStreamBufferFilter, ringBuffer, false);
            InBufferStream.ProcessSamples += new EventHandler<ProcessSamplesEventArgs>(InBufferStream_ProcessSamples);
            outBufferStream = new FilteredStream(OutStreamBufferFilter, ringBuffer, true);

            leftMeter = new MeterOutput();
            rightMeter = new MeterOutput();

            drainThread = new Thread(Drain);
            drainThread.IsBackground = true;
            drainThread.Name = "RecorderDrain";
            drainThread.Start();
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

        /// <summary>
        /// Gets the output the monitor plays to, as set by SetMonitorParameters.
        /// </summary>
        public Channel MonitorChannel
        {
            get { return monitorChannel; }
        }

        /// <summary>
        /// Gets or sets whether the recorded input is heard on the monitor channel.
        /// </summary>
        public bool MonitorEnabled
        {
            get { return monitorEnabled; }
            set
            {
                if (monitorEnabled == value)
                {
                    return;
                }
                monitorEnabled = value;
                OnMonitorEnabledChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Events

        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler MonitorEnabledChanged;

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts recording samples of the given format into the destination stream.
        /// </summary>
        public void BeginRecordSampleStream(Stream destination, WaveFormat format)
        {
            if (status != AudioUnitStatus.Stopped)
            {
                throw new InvalidOperationException("The recorder is already recording.");
            }
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            this.destination = destination;
            SoundCardFeedSampleFormat = format;
            inStreamBufferFilter.SetInputFormat(format);
            OutStreamBufferFilter.SetInputFormat(inStreamBufferFilter.OutputFormat);
            ringBuffer.Clear();
            ringBuffer.EndOfWrite = false;
            InBufferStream.BeginWritingANewSoundStream();
            outBufferStream.SetBaseStream(ringBuffer);
            SetMeterParameters(leftMeter, format);
            SetMeterParameters(rightMeter, format);
            UpdateMonitor();

            drained.Reset();
            CanWriteDateOnBuffer = true;
            SetStatus(AudioUnitStatus.Recording);
            drainEvent.Set();
        }

        /// <summary>
        /// Stops recording. All that was captured is in the destination stream when this returns.
        /// </summary>
        public void Stop()
        {
            if (status == AudioUnitStatus.Stopped)
            {
                return;
            }
            CanWriteDateOnBuffer = false;
            SetStatus(AudioUnitStatus.Stopped);
            // The drain thread hands out what is left and then reports that it is done.
            ringBuffer.EndOfWrite = true;
            drained.WaitOne();
        }

        /// <summary>
        /// Sets the output the recorded input is monitored on.
        /// </summary>
        public void SetMonitorParameters(Channel monitorChannel, int bufferSize, IntPtr ownerHandle)
        {
            this.monitorChannel = monitorChannel;
            monitorBufferSize = bufferSize;
            monitorOwnerHandle = ownerHandle;
            if (monitor != null)
            {
                monitor.Dispose();
                monitor = null;
            }
            if (SoundCardFeedSampleFormat.BlockAlign != 0)
            {
                UpdateMonitor();
            }
        }

        public virtual void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            Stop();
            IsDisposed = true;
            ringBuffer.Close();
            drainEvent.Set();
            drainThread.Join();
            if (monitor != null)
            {
                monitor.Dispose();
            }
            leftMeter.Dispose();
            rightMeter.Dispose();
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// The samples the device delivers in one pass; meters are sized to it.
        /// </summary>
        protected int ProcessDataSampleCount { get; set; }

        protected FilterCollection OutStreamBufferFilter { get; private set; }

        /// <summary>
        /// The device writes the samples it captures here.
        /// </summary>
        protected FilteredStream InBufferStream { get; private set; }

        /// <summary>
        /// The format the device captures in.
        /// </summary>
        protected WaveFormat SoundCardFeedSampleFormat { get; private set; }

        /// <summary>
        /// Whether the device may write to InBufferStream: true while recording.
        /// </summary>
        protected bool CanWriteDateOnBuffer { get; private set; }

        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Whether the device itself routes the input to the monitor channel; otherwise the
        /// recorder passes it to a <see cref="Monitor"/>.
        /// </summary>
        protected abstract bool ImplementorHandlesMonitorInternally { get; }

        protected virtual void OnStatusChanged(StatusChangedEventArgs e)
        {
            RaiseEvent(StatusChanged, e);
        }

        protected virtual void OnMonitorEnabledChanged(EventArgs e)
        {
            if (monitor != null)
            {
                monitor.Enabled = monitorEnabled;
            }
            EventHandler handler = MonitorEnabledChanged;
            if (handler != null)
            {
                if (eventSynchronizer != null && eventSynchronizer.InvokeRequired)
                {
                    eventSynchronizer.BeginInvoke(handler, new object[] { this, e });
                }
                else
                {
                    handler(this, e);
                }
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
            AudioUnitStatus previous = status;
            if (previous == newStatus)
            {
                return;
            }
            status = newStatus;
            OnStatusChanged(new StatusChangedEventArgs(previous, newStatus));
        }

        private void SetMeterParameters(MeterOutput meter, WaveFormat format)
        {
            bool enabled = meter.Enabled;
            meter.Enabled = false;
            // Only the two most significant bytes of each sample are metered.
            meter.SetParameters(Math.Min(format.BitsPerSample / 8, 2), format.SamplesPerSecond,
                ProcessDataSampleCount, format.SamplesPerSecond / 20);
            meter.Enabled = enabled;
        }

        /// <summary>
        /// Builds the monitor for the monitor channel in the recording format, unless the device
        /// monitors by itself.
        /// </summary>
        private void UpdateMonitor()
        {
            if (monitorChannel == null || ImplementorHandlesMonitorInternally)
            {
                return;
            }
            if (monitor != null)
            {
                if (monitor.Format.Equals(SoundCardFeedSampleFormat))
                {
                    return;
                }
                monitor.Dispose();
            }
            monitor = Monitor.CreateMonitor(monitorChannel, SoundCardFeedSampleFormat, monitorBufferSize, monitorOwnerHandle);
            monitor.Enabled = monitorEnabled;
        }

        private void InBufferStream_ProcessSamples(object sender, ProcessSamplesEventArgs e)
        {
            WaveFormat format = SoundCardFeedSampleFormat;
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

            Monitor m = monitor;
            if (m != null && monitorEnabled)
            {
                m.WriteBytes(e.Samples, e.StartPos, e.Count);
            }
        }

        /// <summary>
        /// The drain thread: moves the buffered samples to the destination while recording, and
        /// the rest of them once recording stops.
        /// </summary>
        private void Drain()
        {
            byte[] block = new byte[drainBlockSize];
            while (!IsDisposed)
            {
                drainEvent.WaitOne();
                if (IsDisposed)
                {
                    return;
                }
                int n;
                do
                {
                    n = outBufferStream.Read(block, 0, block.Length);
                    if (n > 0)
                    {
                        destination.Write(block, 0, n);
                    }
                }
                while (n > 0);
                destination.Flush();
                drained.Set();
            }
        }

        #endregion

        #region Fields

        private int drainBlockSize;
        private Channel channel;
        private ISynchronizeInvoke eventSynchronizer;
        private CircularBufferStream ringBuffer;
        private FilterCollection inStreamBufferFilter;
        private FilteredStream outBufferStream;
        private MeterOutput leftMeter;
        private MeterOutput rightMeter;
        private Thread drainThread;
        private AutoResetEvent drainEvent = new AutoResetEvent(false);
        private ManualResetEvent drained = new ManualResetEvent(true);
        private Stream destination;
        private volatile AudioUnitStatus status = AudioUnitStatus.Stopped;

        private Channel monitorChannel;
        private int monitorBufferSize = Monitor.DefaultBufferSize;
        private IntPtr monitorOwnerHandle;
        private volatile bool monitorEnabled;
        private Monitor monitor;

        #endregion
    }
}
