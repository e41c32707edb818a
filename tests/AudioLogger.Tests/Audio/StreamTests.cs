using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DaldaRa;
using Xunit;

namespace AudioLogger.Tests.Audio
{
    public class StreamTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own fresh instance and folder, which Dispose removes.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "daldara-split-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Dispose also runs when a test failed before anything created the folder.
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TimeAlignedSplitterStartsANewFileAtTheFiveMinuteBoundary()
        {
            var culture = new CultureInfo("en-US");
            var header = new byte[] { 1, 2, 3 };
            // The writes below treat 10 as bytes per second of recording, and every file starts
            // with the 3-byte header.
            var splitter = new TimeAlignedFileLengthSplitterFileStream(dir, "rec", "wav", header, 10, culture);
            var multi = new MultiWriteStream();
            multi.AttachStream(splitter);
            // This first byte creates the first file, named after its start time.
            multi.Write(new byte[1], 0, 1);

            // <dir>/yyyy-MM-dd/HH/rec-mm-ss.wav
            string first = Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Single();
            string day = Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(first)));
            string hour = Path.GetFileName(Path.GetDirectoryName(first));
            string name = Path.GetFileNameWithoutExtension(first);
            // Substring(3) drops "rec", leaving "-mm-ss". With the hour folder that gives e.g.
            // "10" + "-15-30" → "10-15-30".
            DateTime start = DateTime.ParseExact(day + " " + hour + name.Substring(3), "yyyy-MM-dd HH-mm-ss", culture);
            Assert.Equal(dir, Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(first))));

            // These are the seconds up to the next 5-minute mark. If the time of day is 36800 s,
            // then 36800 % 300 = 200, which leaves 100. A start exactly on a mark leaves a full
            // 300.
            int secondsLeft = 300 - (int)(start.TimeOfDay.TotalSeconds % 300);
            // With the first byte this makes secondsLeft × 10 + 5 data bytes. That exactly fills
            // the first file up to the boundary and leaves 5 bytes for the next file.
            multi.Write(new byte[secondsLeft * 10 - 1 + 5], 0, secondsLeft * 10 - 1 + 5);
            multi.Close();

            DateTime boundary = start.AddSeconds(secondsLeft);
            Assert.Equal(0, boundary.Minute % 5);
            string second = Path.Combine(dir, boundary.ToString("yyyy-MM-dd", culture), boundary.ToString("HH"), "rec" + boundary.ToString("-mm-ss") + ".wav");
            Assert.Equal(2, Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Length);
            // The header plus exactly the bytes up to the boundary.
            Assert.Equal(3 + secondsLeft * 10, new FileInfo(first).Length);
            // The new file repeats the header before the 5 spilled bytes.
            Assert.Equal(new byte[] { 1, 2, 3, 0, 0, 0, 0, 0 }, File.ReadAllBytes(second));
        }

        [Fact]
        public void ResamplerTurns48000Into44100SamplesASecond()
        {
            var from = new WaveFormat(1, 16, 48000);
            var to = new WaveFormat(1, 16, 44100);
            // One second of a 1 kHz sine at amplitude 8000.
            var values = new short[48000];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (short)(8000 * Math.Sin(2 * Math.PI * 1000 * i / 48000.0));
            }
            var resampled = new ResampledSampleStreamWrapper(from, to, new MemoryStream(WaveTests.Samples16(values)));
            // The length is in bytes: 44100 samples × 2.
            Assert.Equal(44100 * 2, resampled.Length);

            var output = new MemoryStream();
            resampled.CopyTo(output);
            var samples = new short[output.Length / 2];
            Buffer.BlockCopy(output.ToArray(), 0, samples, 0, (int)output.Length);
            // The filter's delay leaves a few samples in it at the end.
            Assert.InRange(samples.Length, 44000, 44100);
            // Still a 1 kHz tone: 2000 rising and falling zero crossings a second.
            int crossings = 0;
            // 1000 samples are skipped at each end. About 43000 samples, 0.975 s, of a 1 kHz tone
            // give 2 × 975 ≈ 1950 crossings.
            for (int i = 1000; i < 45000 - 1000 && i < samples.Length; i++)
            {
                if ((samples[i - 1] < 0) != (samples[i] < 0))
                {
                    crossings++;
                }
            }
            Assert.InRange(crossings, 1940, 1960);
        }
    }
}
