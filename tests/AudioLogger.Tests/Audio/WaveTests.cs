using System;
using System.IO;
using DaldaRa;
using Xunit;

namespace AudioLogger.Tests.Audio
{
    public class WaveTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "daldara-wave-" + Guid.NewGuid().ToString("N"));

        public WaveTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A wave file laid out as the recorder does it: RIFF/fmt, bext, data preamble, samples.
        /// </summary>
        internal static string WriteWave(string path, short channels, short bits, int rate, byte[] samples, BWFChunk bext)
        {
            byte[] bextBytes = bext == null ? new byte[0] : bext.CreateChunk();
            using (var f = File.Create(path))
            {
                byte[] riff = WaveHelper.CreateRiffAndFormatChunks(samples.Length, bextBytes.Length, rate, channels, bits);
                byte[] data = WaveHelper.CreateDataChunkPreamble(samples.Length);
                f.Write(riff, 0, riff.Length);
                f.Write(bextBytes, 0, bextBytes.Length);
                f.Write(data, 0, data.Length);
                f.Write(samples, 0, samples.Length);
            }
            return path;
        }

        internal static byte[] Samples16(params short[] values)
        {
            var b = new byte[values.Length * 2];
            Buffer.BlockCopy(values, 0, b, 0, b.Length);
            return b;
        }

        [Fact]
        public void BwfHeaderOfARecordingReadsBackThroughWaveParser()
        {
            var bext = new BWFChunk(48000)
            {
                Description = "morning show",
                Originator = "GALROVEL AudioLogger",
                OriginatorReference = "rec1",
                Origination = new DateTime(2024, 3, 5, 10, 15, 30),
                Version = 1
            };
            string path = WriteWave(Path.Combine(dir, "a.wav"), 2, 24, 48000, new byte[6 * 100], bext);

            var parser = new WaveParser();
            Assert.Equal(ProcessMediaState.Ok, parser.ParseMedia(new MediaURI(path)));
            using (Stream samples = parser.GetWaveSampleStream())
            {
                Assert.Equal(new WaveFormat(2, 24, 48000), parser.SampleStreamFormat);
                Assert.Equal(WaveHelper.RiffAndFormatChunksLength + bext.ChunkSize + WaveHelper.DataChunkPreambleLength, (int)parser.FirstFramePosInMediaStream);
                Assert.Equal(600, samples.Length);
                var read = (BWFChunk)Assert.Single(parser.MediaFormat.Chunks);
                Assert.Equal("morning show", read.Description);
                Assert.Equal("GALROVEL AudioLogger", read.Originator);
                Assert.Equal("rec1", read.OriginatorReference);
                Assert.Equal(bext.Origination, read.Origination);
                Assert.Equal(1, read.Version);
            }

            WaveInfo info = WaveInfo.OpenWave(new MediaURI(path));
            Assert.False(info.IsFormatCorrupt);
            Assert.Equal(parser.FirstFramePosInMediaStream, info.FirstSamplePosInStream);
            Assert.Equal(6, info.BlockAlign);
        }

        [Fact]
        public void NonPcmMissingAndForeignMediaAreRefusedWithTheirOwnError()
        {
            string path = WriteWave(Path.Combine(dir, "float.wav"), 1, 32, 48000, new byte[8], null);
            using (var f = File.OpenWrite(path))
            {
                f.Position = 20;
                f.WriteByte(3); // IEEE float format tag
            }
            File.WriteAllText(Path.Combine(dir, "text.wav"), "not a wave file at all");

            var parser = new WaveParser();
            Assert.Equal(ProcessMediaState.FormatError, parser.ParseMedia(new MediaURI(path)));
            Assert.Equal(WaveParseError.ParserOnlySupportsPCM, parser.ParseError);
            Assert.Equal(ProcessMediaState.Failed, parser.ParseMedia(new MediaURI(Path.Combine(dir, "none.wav"))));
            Assert.Equal(ParseHighLevelError.FileNotFound, parser.HighLevelParseError);
            Assert.Equal(ProcessMediaState.FormatError, parser.ParseMedia(new MediaURI(Path.Combine(dir, "text.wav"))));
            Assert.Equal(WaveParseError.NotAWaveMedia, parser.ParseError);
            Assert.True(WaveInfo.OpenWave(new MediaURI(Path.Combine(dir, "none.wav"))).IsFormatCorrupt);
        }

        [Fact]
        public void PlayItemWithMarksGivesTheSamplesBetweenTheMarks()
        {
            var values = new short[1000];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (short)(i - 500);
            }
            string path = WriteWave(Path.Combine(dir, "p.wav"), 1, 16, 48000, Samples16(values), null);

            // 2 ms to 4 ms at 48 kHz: samples 96 up to 192
            var item = new PlayItem(new MediaURI(path), TimeSpan.FromMilliseconds(2), TimeSpan.FromMilliseconds(4));
            ProcessMediaResult result = item.ProcessMedia();
            Assert.Equal(ProcessMediaState.Ok, result.State);
            Assert.Equal(96u, item.MarkInSamplePos);
            Assert.Equal(192u, item.MarkOutSamplePos);
            Assert.Equal(1000u, item.SampleCount);

            Stream s = item.SampleStream;
            int blockAlign = item.SampleStreamFormat.BlockAlign;
            s.Position = item.MarkInSamplePos * blockAlign;
            var buffer = new byte[(item.MarkOutSamplePos - item.MarkInSamplePos) * blockAlign];
            Assert.Equal(buffer.Length, s.Read(buffer, 0, buffer.Length));
            Assert.Equal((short)(96 - 500), BitConverter.ToInt16(buffer, 0));
            Assert.Equal((short)(191 - 500), BitConverter.ToInt16(buffer, buffer.Length - 2));
            // As for any stream, an offset from the end is added to it: -2 is the last sample.
            s.Seek(-blockAlign, SeekOrigin.End);
            Assert.Equal(blockAlign, s.Read(buffer, 0, blockAlign));
            Assert.Equal((short)499, BitConverter.ToInt16(buffer, 0));
            item.CloseMedia();
        }
    }
}
