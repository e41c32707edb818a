using System;
using System.IO;
using System.Threading;
using DaldaRa;
using Xunit;

namespace AudioLogger.Tests.Audio
{
    public class FilterTests
    {
        [Fact]
        public void MonoToStereoSampleRateHalferAndVolumeChangeSamplesAsNamed()
        {
            var filters = new FilterCollection();
            filters.SetInputFormat(new WaveFormat(1, 16, 96000));
            filters.Add(new MonoToStereoFilter());
            filters.Add(new SampleRateHalferFilter());
            var volume = new VolumeFilter();
            filters.Add(volume);
            volume.Volume = 0.5f;
            Assert.Equal(new WaveFormat(2, 16, 48000), filters.OutputFormat);

            // 258 = 0x0102: halving byte by byte would give 1, not 129.
            byte[] input = WaveTests.Samples16(258, 7, -258, 7, 4000, 7, -4000, 7);
            var stream = new FilteredStream(filters, new MemoryStream(input), true);
            var output = new byte[32];
            int read = 0, len;
            while ((len = stream.Read(output, read, output.Length - read)) > 0)
            {
                read += len;
            }

            var samples = new short[read / 2];
            Buffer.BlockCopy(output, 0, samples, 0, read);
            Assert.Equal(new short[] { 129, 129, -129, -129, 2000, 2000, -2000, -2000 }, samples);
        }

        [Fact]
        public void BypassedWriteReachesTheBaseStreamUnfiltered()
        {
            var filters = new FilterCollection();
            filters.SetInputFormat(new WaveFormat(1, 16, 48000));
            filters.Add(new VolumeFilter { Volume = 0.5f });
            byte[] input = WaveTests.Samples16(4000, -4000);
            var output = new MemoryStream();
            var stream = new FilteredStream(filters, output, false) { Bypass = true };
            stream.Write(input, 0, input.Length);
            Assert.Equal(input, output.ToArray());
        }

        [Fact]
        public void MeterOutputReportsRmsAndPeakOfKnownSamples()
        {
            var meter = new MeterOutput();
            try
            {
                // A reset before the parameters are set has no window to clear yet.
                meter.Reset();
                Thread.Sleep(100);
                meter.SetParameters(2, 48000, 1024, 100);
                meter.Enabled = true;
                var values = new short[1024];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = (short)(i % 2 == 0 ? 3000 : -4000);
                }
                meter.WriteToBufferHalf(WaveTests.Samples16(values), 0, values.Length);

                // sqrt((3000^2 + 4000^2) / 2) = 3535.5
                for (int i = 0; i < 200 && meter.GetRmsValue() != 3535; i++)
                {
                    Thread.Sleep(10);
                }
                Assert.Equal(3535, meter.GetRmsValue());
                Assert.Equal(4000, meter.GetMaxPeak());
                Assert.Equal(3000, meter.GetMinPeak());
            }
            finally
            {
                meter.Enabled = false;
                meter.Dispose();
            }
        }
    }
}
