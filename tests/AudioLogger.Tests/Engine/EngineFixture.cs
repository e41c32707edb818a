using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DaldaRa;

namespace AudioLogger.Tests.Engine
{
    /// <summary>
    /// A window on its own thread with a message loop, the event synchronizer the engine's
    /// events go through, and a folder for the files the tests make.
    /// </summary>
    public sealed class EngineFixture : IDisposable
    {
        private readonly Thread thread;
        private volatile bool stopped;

        public EngineFixture()
        {
            Directory.CreateDirectory(Dir);
            var ready = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                Form = new Form();
                IntPtr handle = Form.Handle;
                ready.Set();
                // A loop of its own: Mono's ExitThread posts its quit where the first window was
                // made, which may be the test thread, and would end its next dialog.
                while (!stopped)
                {
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
        }

        public Form Form { get; private set; }

        public string Dir { get; } = Path.Combine(Path.GetTempPath(), "daldara-engine-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs the call on the window's thread.
        /// </summary>
        public T OnUi<T>(Func<T> call)
        {
            return (T)Form.Invoke(call);
        }

        /// <summary>
        /// Writes a wave file of a 1 kHz tone at half of full scale, 16-bit.
        /// </summary>
        public string WriteToneWave(string name, short channels, int rate, double seconds)
        {
            byte[] samples = Tone(channels, 16, rate, seconds);
            string path = Path.Combine(Dir, name);
            using (var f = File.Create(path))
            {
                byte[] riff = WaveHelper.CreateRiffAndFormatChunks(samples.Length, 0, rate, channels, 16);
                byte[] data = WaveHelper.CreateDataChunkPreamble(samples.Length);
                f.Write(riff, 0, riff.Length);
                f.Write(data, 0, data.Length);
                f.Write(samples, 0, samples.Length);
            }
            return path;
        }

        public static byte[] Tone(short channels, short bits, int rate, double seconds)
        {
            int bytes = bits / 8;
            int frames = (int)(rate * seconds);
            byte[] samples = new byte[frames * channels * bytes];
            for (int i = 0; i < frames; i++)
            {
                long s = (long)(0.5 * Math.Sin(2 * Math.PI * 1000 * i / rate) * ((1L << (bits - 1)) - 1));
                for (int c = 0; c < channels; c++)
                    for (int b = 0; b < bytes; b++)
                        samples[(i * channels + c) * bytes + b] = (byte)(s >> (8 * b));
            }
            return samples;
        }

        /// <summary>
        /// The names of this process's threads, as the system lists them.
        /// </summary>
        public static string[] ThreadNames()
        {
            return Directory.GetDirectories("/proc/self/task")
                .Select(d => { try { return File.ReadAllText(Path.Combine(d, "comm")).Trim(); } catch (IOException) { return ""; } })
                .ToArray();
        }

        /// <summary>
        /// Waits until the condition holds or the timeout passes; returns the condition.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(20);
            return condition();
        }

        public void Dispose()
        {
            Form.Invoke(new Action(() => Form.Dispose()));
            stopped = true;
            thread.Join(2000);
            Environment.SetEnvironmentVariable("DALDARA_CAPTURE_TONE", null);
            Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", null);
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
