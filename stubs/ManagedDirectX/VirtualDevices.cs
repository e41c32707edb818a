// Stand-in for DaldaRa.ManagedDirectX, the DirectSound wrapper the engine's DirectSound player,
// recorder and monitor call. There is no sound card here: each device is a plain virtual device.
// A buffer's cursor moves at the format's real byte rate (playback scaled by SetFrequncy) and
// signals the notification events it passes. Capture writes silence, or a sine tone of the
// frequency in Hz named by the DALDARA_CAPTURE_TONE environment variable. Playback consumes the
// data; when DALDARA_PLAYBACK_FILE names a file, the bytes played are appended to it as raw PCM.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace DaldaRa.ManagedDirectX
{
    public enum CooprativeLevel
    {
        Normal,
        Priority,
        WritePrimary
    }

    [Flags]
    public enum SecondaryBufferCaps
    {
        None = 0,
        ControlVolume = 0x80,
        ControlPositionNotify = 0x100,
        ControlFrequency = 0x20,
        GlobalFocus = 0x8000
    }

    public enum ThreeDAlgorithm
    {
        Default,
        NoVirtualization,
        HrtfFull,
        HrtfLight
    }

    public struct DeviceInfo
    {
        public Guid Guid;
        public string Description;

        public DeviceInfo(Guid guid, string description)
        {
            Guid = guid;
            Description = description;
        }
    }

    public struct Caps
    {
        public int MinSecondarySampleRate;
        public int MaxSecondarySampleRate;
    }

    public struct PositionNotify
    {
        public int dwOffset;
        public IntPtr hEventNotify;
    }

    public struct SecondaryBufferDescription
    {
        public int BitsPerSample;
        public int BufferBytes;
        public int Channels;
        public SecondaryBufferCaps Flags;
        public int SamplesPerSec;
        public ThreeDAlgorithm ThDAlgorithm;
    }

    public struct CaptureBufferDescription
    {
        public int BitsPerSample;
        public int BufferBytes;
        public int Channels;
        public int Flags;
        public int SamplesPerSec;
    }

    /// <summary>
    /// The device lists: index 0 is the primary (default) device with an empty Guid.
    /// </summary>
    static class VirtualCard
    {
        public static readonly DeviceInfo[] Outputs = new DeviceInfo[]
        {
            new DeviceInfo(Guid.Empty, "Primary Sound Driver"),
            new DeviceInfo(new Guid("6b1f0a53-5a0e-4a43-9b8e-0d6f1c6a0001"), "Virtual Output")
        };

        public static readonly DeviceInfo[] Inputs = new DeviceInfo[]
        {
            new DeviceInfo(Guid.Empty, "Primary Sound Capture Driver"),
            new DeviceInfo(new Guid("6b1f0a53-5a0e-4a43-9b8e-0d6f1c6a0002"), "Virtual Input")
        };

        public static void CheckDevice(DeviceInfo[] list, Guid guid)
        {
            foreach (DeviceInfo d in list)
            {
                if (d.Guid == guid)
                {
                    return;
                }
            }
            throw new ArgumentException("No such sound device: " + guid, "guid");
        }
    }

    public class PlaybackDevice : IDisposable
    {
        CooprativeLevel level;

        public PlaybackDevice()
            : this(Guid.Empty)
        {
        }

        public PlaybackDevice(Guid deviceGuid)
        {
            VirtualCard.CheckDevice(VirtualCard.Outputs, deviceGuid);
        }

        public static DeviceInfo[] GetDeviceNames()
        {
            return (DeviceInfo[])VirtualCard.Outputs.Clone();
        }

        public void SetCooperativeLevel(IntPtr owner, CooprativeLevel level)
        {
            this.level = level;
        }

        public Caps GetCaps()
        {
            Caps caps;
            caps.MinSecondarySampleRate = 100;
            caps.MaxSecondarySampleRate = 200000;
            return caps;
        }

        public SecondaryBuffer CreateSoundBuffer(SecondaryBufferDescription description)
        {
            return new SecondaryBuffer(description);
        }

        public void Dispose()
        {
        }
    }

    public class CaptureDevice : IDisposable
    {
        public CaptureDevice()
            : this(Guid.Empty)
        {
        }

        public CaptureDevice(Guid deviceGuid)
        {
            VirtualCard.CheckDevice(VirtualCard.Inputs, deviceGuid);
        }

        public static DeviceInfo[] GetDeviceNames()
        {
            return (DeviceInfo[])VirtualCard.Inputs.Clone();
        }

        public CaptureBuffer CreateCaptureBuffer(CaptureBufferDescription description)
        {
            return new CaptureBuffer(description);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A looping buffer whose cursor is moved by a clock thread while running.
    /// </summary>
    public abstract class VirtualBuffer : IDisposable
    {
        protected readonly byte[] data;
        protected readonly int blockAlign;
        protected readonly int bitsPerSample;
        protected readonly int channels;
        protected int samplesPerSecond;
        protected int rate;

        readonly object sync = new object();
        int cursor;
        bool running;
        bool disposed;
        Thread clock;
        int[] notifyOffsets = new int[0];
        EventWaitHandle[] notifyEvents = new EventWaitHandle[0];

        protected VirtualBuffer(int bitsPerSample, int channels, int samplesPerSecond, int bufferBytes)
        {
            if (bitsPerSample <= 0 || channels <= 0 || samplesPerSecond <= 0 || bufferBytes <= 0)
            {
                throw new ArgumentException("Invalid buffer description.");
            }
            this.bitsPerSample = bitsPerSample;
            this.channels = channels;
            this.samplesPerSecond = samplesPerSecond;
            this.rate = samplesPerSecond;
            blockAlign = channels * bitsPerSample / 8;
            data = new byte[bufferBytes];
        }

        public void SetNotificationPositions(PositionNotify[] positions)
        {
            // This stub accepts positions while the buffer runs and ignores ControlPositionNotify,
            // while DirectSound refuses the call on a playing buffer and on one created without
            // that flag.
            lock (sync)
            {
                notifyOffsets = new int[positions.Length];
                notifyEvents = new EventWaitHandle[positions.Length];
                for (int i = 0; i < positions.Length; i++)
                {
                    notifyOffsets[i] = positions[i].dwOffset;
                    // The raw handle of the caller's event is wrapped without taking ownership.
                    notifyEvents[i] = new EventWaitHandle(false, EventResetMode.AutoReset);
                    notifyEvents[i].SafeWaitHandle = new SafeWaitHandle(positions[i].hEventNotify, false);
                }
            }
        }

        public void SetPosition(int position)
        {
            lock (sync)
            {
                cursor = position % data.Length;
            }
        }

        public void Write(int offset, byte[] buffer, int index, int count)
        {
            lock (sync)
            {
                for (int i = 0; i < count; i++)
                {
                    data[(offset + i) % data.Length] = buffer[index + i];
                }
            }
        }

        public void Read(int offset, byte[] buffer, int index, int count)
        {
            lock (sync)
            {
                for (int i = 0; i < count; i++)
                {
                    buffer[index + i] = data[(offset + i) % data.Length];
                }
            }
        }

        protected void Run()
        {
            lock (sync)
            {
                if (disposed || running)
                {
                    return;
                }
                running = true;
                clock = new Thread(Clock);
                clock.IsBackground = true;
                clock.Name = "VirtualDevice";
                clock.Start();
            }
        }

        public void Stop()
        {
            Thread t;
            lock (sync)
            {
                running = false;
                t = clock;
                clock = null;
                Monitor.PulseAll(sync);
            }
            if (t != null && t != Thread.CurrentThread)
            {
                t.Join();
            }
        }

        /// <summary>
        /// Moves the cursor by the bytes due since the start, so the rate does not drift.
        /// </summary>
        void Clock()
        {
            Stopwatch watch = Stopwatch.StartNew();
            long done = 0;
            int usedRate = -1;
            long doneAtRateChange = 0;
            double secondsAtRateChange = 0;
            lock (sync)
            {
                while (running)
                {
                    Monitor.Wait(sync, 5);
                    if (!running)
                    {
                        break;
                    }
                    if (usedRate != rate)
                    {
                        usedRate = rate;
                        doneAtRateChange = done;
                        secondsAtRateChange = watch.Elapsed.TotalSeconds;
                    }
                    long due = doneAtRateChange +
                        (long)((watch.Elapsed.TotalSeconds - secondsAtRateChange) * usedRate) * blockAlign;
                    int bytes = (int)Math.Min(due - done, data.Length);
                    if (bytes <= 0)
                    {
                        continue;
                    }
                    done = due;
                    Advance(cursor, bytes);
                    int old = cursor;
                    cursor = (cursor + bytes) % data.Length;
                    for (int i = 0; i < notifyOffsets.Length; i++)
                    {
                        // The event fires when the cursor passes its offset.
                        int distance = (notifyOffsets[i] - old + data.Length) % data.Length;
                        if (distance < bytes)
                        {
                            notifyEvents[i].Set();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called with the cursor and the bytes it is about to pass.
        /// </summary>
        protected abstract void Advance(int from, int count);

        public virtual void Dispose()
        {
            Stop();
            lock (sync)
            {
                disposed = true;
            }
        }
    }

    public class SecondaryBuffer : VirtualBuffer
    {
        public const int MaxVolume = 0;
        public const int MinVolume = -10000;

        int volume = MaxVolume;
        readonly string sinkPath;
        byte[] played = new byte[0];

        internal SecondaryBuffer(SecondaryBufferDescription description)
            : base(description.BitsPerSample, description.Channels, description.SamplesPerSec, description.BufferBytes)
        {
            sinkPath = Environment.GetEnvironmentVariable("DALDARA_PLAYBACK_FILE");
        }

        public void SetVolume(int volume)
        {
            // This stub accepts a volume whatever the buffer's flags, while DirectSound refuses it
            // on a buffer created without ControlVolume.
            if (volume > MaxVolume || volume < MinVolume)
            {
                throw new ArgumentOutOfRangeException("volume");
            }
            this.volume = volume;
        }

        public void SetFrequncy(int frequency)
        {
            // This stub accepts a frequency whatever the buffer's flags, while DirectSound refuses
            // it on a buffer created without ControlFrequency.
            if (frequency < 100 || frequency > 200000)
            {
                throw new ArgumentOutOfRangeException("frequency");
            }
            rate = frequency;
        }

        public void Play(int priority, bool looping)
        {
            // This stub ignores both arguments and always loops, while DirectSound plays a buffer
            // started without looping once to its end and then stops.
            Run();
        }

        protected override void Advance(int from, int count)
        {
            if (string.IsNullOrEmpty(sinkPath))
            {
                return;
            }
            if (played.Length < count)
            {
                played = new byte[count];
            }
            Read(from, played, 0, count);
            using (FileStream fs = new FileStream(sinkPath, FileMode.Append, FileAccess.Write))
            {
                // The bytes go out as stored: this stub ignores the volume from SetVolume, while
                // DirectSound applies it as attenuation in hundredths of a decibel.
                fs.Write(played, 0, count);
            }
        }
    }

    public class CaptureBuffer : VirtualBuffer
    {
        readonly double toneFrequency;
        long sampleIndex;
        byte[] block = new byte[0];

        internal CaptureBuffer(CaptureBufferDescription description)
            : base(description.BitsPerSample, description.Channels, description.SamplesPerSec, description.BufferBytes)
        {
            double.TryParse(Environment.GetEnvironmentVariable("DALDARA_CAPTURE_TONE"),
                System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out toneFrequency);
        }

        public void Start()
        {
            Run();
        }

        /// <summary>
        /// Writes the samples the input "hears" into the bytes the cursor passes: silence, or a
        /// sine at half of full scale.
        /// </summary>
        protected override void Advance(int from, int count)
        {
            int bytesPerSample = bitsPerSample / 8;
            if (block.Length < count)
            {
                block = new byte[count];
            }
            for (int i = 0; i + blockAlign <= count; i += blockAlign, sampleIndex++)
            {
                double v = toneFrequency > 0
                    ? 0.5 * Math.Sin(2 * Math.PI * toneFrequency * sampleIndex / samplesPerSecond) : 0;
                long s = (long)(v * ((1L << (bitsPerSample - 1)) - 1));
                if (bitsPerSample == 8)
                {
                    s += 128; // 8-bit PCM is unsigned.
                }
                for (int c = 0; c < channels; c++)
                {
                    for (int b = 0; b < bytesPerSample; b++)
                    {
                        block[i + c * bytesPerSample + b] = (byte)(s >> (8 * b));
                    }
                }
            }
            Write(from, block, 0, count);
        }
    }
}
