using System;
using XStreams;

namespace DaldaRa
{
    /// <summary>
    /// Plays the input a recorder passes to it on an output channel while enabled. The recorder
    /// writes into a ring buffer of bufferSize bytes; the output device reads it with ReadBytes.
    /// </summary>
    public abstract class Monitor : IDisposable
    {
        public const int DefaultBufferSize = 65536;

        private Channel channel;
        private WaveFormat format;
        private IntPtr ownerHandle;
        private bool enabled;
        private CircularBufferStream ringBuffer;

        protected Monitor(Channel channel, WaveFormat format, int bufferSize, IntPtr ownerHandle)
        {
            this.channel = channel;
            this.format = format;
            this.ownerHandle = ownerHandle;
            ringBuffer = new CircularBufferStream(bufferSize, SynchronizationMode.ThreadBlock);
        }

        protected Monitor(Channel channel, WaveFormat format, IntPtr ownerHandle)
            : this(channel, format, DefaultBufferSize, ownerHandle)
        {
        }

        /// <summary>
        /// Creates the monitor that plays on the given channel's kind of device.
        /// </summary>
        internal static Monitor CreateMonitor(Channel channel, WaveFormat format, int bufferSize, IntPtr ownerHandle)
        {
            if (channel is DirectSoundChannel)
            {
                return new DirectSoundMonitor(channel, format, bufferSize, ownerHandle);
            }
            if (channel is WMChannel)
            {
                return new WMMonitor(channel, format, bufferSize, ownerHandle);
            }
            throw new NotSupportedException("No monitor is available for channel " + channel);
        }

        public Channel Channel
        {
            get { return channel; }
        }

        /// <summary>
        /// Gets the format of the samples monitored.
        /// </summary>
        public WaveFormat Format
        {
            get { return format; }
        }

        protected IntPtr OwnerHandle
        {
            get { return ownerHandle; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                {
                    return;
                }
                enabled = value;
                if (!enabled)
                {
                    // What was held is not played when enabled again.
                    ringBuffer.Clear();
                }
                OnEnableChanged(EventArgs.Empty);
            }
        }

        public event EventHandler EnableChanged;

        protected virtual void OnEnableChanged(EventArgs e)
        {
            if (EnableChanged != null)
            {
                EnableChanged(this, e);
            }
        }

        /// <summary>
        /// Takes input while enabled. A block that does not fit is dropped, so the input is
        /// never held up by the output.
        /// </summary>
        internal void WriteBytes(byte[] buffer, int offset, int count)
        {
            if (enabled && ringBuffer.FreeSpace >= count)
            {
                ringBuffer.Write(buffer, offset, count);
            }
        }

        /// <summary>
        /// Reads the whole samples available, up to count bytes, without waiting.
        /// </summary>
        protected int ReadBytes(byte[] buffer, int offset, int count)
        {
            int n = (int)Math.Min(count, ringBuffer.Length);
            n -= n % format.BlockAlign;
            return n > 0 ? ringBuffer.Read(buffer, offset, n) : 0;
        }

        public virtual void Dispose()
        {
            Enabled = false;
            ringBuffer.Close();
        }
    }
}
