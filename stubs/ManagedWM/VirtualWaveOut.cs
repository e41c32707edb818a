// Stand-in for DaldaRa.ManagedWM, the waveOut wrapper the engine's WM player and monitor call.
// There is no sound card here: a WaveOutDevice is a plain virtual output that asks for one
// buffer half through DataRequest each time the half before it has been played, at the format's
// real rate scaled by the playback rate. When DALDARA_PLAYBACK_FILE names a file, the bytes
// played are appended to it as raw PCM.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DaldaRa.ManagedWM
{
    public struct WaveFormat
    {
        public short BitsPerSample;
        public short Channels;
        public int SamplesPerSec;
    }

    [Flags]
    public enum WaveOutSupportFlag
    {
        None = 0,
        Pitch = 1,
        PlaybackRate = 2,
        Volume = 4,
        LRVolume = 8,
        Sync = 16,
        SampleAccurate = 32
    }

    public struct WaveOutCaps
    {
        public string ProductName;
        public WaveOutSupportFlag Support;
    }

    public class DataRequestEventArgs : EventArgs
    {
        public DataRequestEventArgs(byte[] bufferHalf)
        {
            BufferHalf = bufferHalf;
        }

        /// <summary>
        /// The half to fill with the samples to play next.
        /// </summary>
        public byte[] BufferHalf { get; private set; }
    }

    public delegate void DateRequestEventHandler(object sender, DataRequestEventArgs e);

    /// <summary>
    /// The device list: one virtual output, and the wave mapper in front of it.
    /// </summary>
    public static class ManagedWM
    {
        public static int GetWaveoutDevNum()
        {
            return 1;
        }

        /// <summary>
        /// Gets the capabilities of the wave mapper.
        /// </summary>
        public static WaveOutCaps GetWaveOutDevCaps()
        {
            WaveOutCaps caps;
            caps.ProductName = "Microsoft Sound Mapper";
            caps.Support = WaveOutSupportFlag.Volume | WaveOutSupportFlag.PlaybackRate;
            return caps;
        }

        public static WaveOutCaps GetWaveOutDevCaps(int deviceId)
        {
            if (deviceId < 0 || deviceId >= GetWaveoutDevNum())
            {
                throw new ArgumentOutOfRangeException("deviceId");
            }
            WaveOutCaps caps;
            caps.ProductName = "Virtual Output";
            caps.Support = WaveOutSupportFlag.Volume | WaveOutSupportFlag.PlaybackRate;
            return caps;
        }
    }

    public class WaveOutDevice
    {
        readonly object sync = new object();
        readonly int blockAlign;
        readonly int samplesPerSecond;
        readonly byte[] half;
        readonly string sinkPath;
        float playbackRate = 1;
        short volume = short.MaxValue;
        bool playing;
        bool closed;
        Thread clock;

        public event DateRequestEventHandler DataRequest;

        public WaveOutDevice(WaveFormat format, int bufferHalfSampleSize)
            : this(uint.MaxValue, format, bufferHalfSampleSize)
        {
        }

        public WaveOutDevice(uint deviceId, WaveFormat format, int bufferHalfSampleSize)
        {
            if (deviceId != uint.MaxValue && deviceId >= ManagedWM.GetWaveoutDevNum())
            {
                throw new ArgumentOutOfRangeException("deviceId");
            }
            blockAlign = format.Channels * format.BitsPerSample / 8;
            samplesPerSecond = format.SamplesPerSec;
            if (blockAlign <= 0 || samplesPerSecond <= 0)
            {
                throw new ArgumentException("Invalid wave format.", "format");
            }
            half = new byte[bufferHalfSampleSize * blockAlign];
            sinkPath = Environment.GetEnvironmentVariable("DALDARA_PLAYBACK_FILE");
        }

        public void SetVolume(short volume)
        {
            this.volume = volume;
        }

        public void SetPlaybackRate(float rate)
        {
            if (rate <= 0)
            {
                throw new ArgumentOutOfRangeException("rate");
            }
            playbackRate = rate;
        }

        public void Play()
        {
            lock (sync)
            {
                if (playing || closed)
                {
                    return;
                }
                playing = true;
                clock = new Thread(Clock);
                clock.IsBackground = true;
                clock.Name = "VirtualWaveOut";
                clock.Start();
            }
        }

        public void Pause()
        {
            Thread t;
            lock (sync)
            {
                playing = false;
                t = clock;
                clock = null;
                Monitor.PulseAll(sync);
            }
            if (t != null && t != Thread.CurrentThread)
            {
                t.Join();
            }
        }

        public void Stop()
        {
            Pause();
        }

        public void Close()
        {
            Stop();
            closed = true;
        }

        /// <summary>
        /// Asks for a half, then lets the time it takes to play pass before asking again.
        /// </summary>
        void Clock()
        {
            Stopwatch watch = Stopwatch.StartNew();
            double due = 0;
            while (true)
            {
                DateRequestEventHandler handler = DataRequest;
                if (handler != null)
                {
                    handler(this, new DataRequestEventArgs(half));
                }
                if (!string.IsNullOrEmpty(sinkPath))
                {
                    using (FileStream fs = new FileStream(sinkPath, FileMode.Append, FileAccess.Write))
                    {
                        fs.Write(half, 0, half.Length);
                    }
                }
                due += half.Length / blockAlign / (samplesPerSecond * (double)playbackRate);
                lock (sync)
                {
                    while (playing && watch.Elapsed.TotalSeconds < due)
                    {
                        Monitor.Wait(sync, Math.Max(1, (int)((due - watch.Elapsed.TotalSeconds) * 1000)));
                    }
                    if (!playing)
                    {
                        return;
                    }
                }
            }
        }
    }
}
