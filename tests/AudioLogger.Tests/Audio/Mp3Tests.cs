using System;
using System.IO;
using DaldaRa;
using Xunit;

namespace AudioLogger.Tests.Audio
{
    public class Mp3Tests
    {
        private static byte[] Tone24(int channels, int seconds)
        {
            var tone = new TestToneGenerator(24, 48000, channels == 2, 1000);
            // A 24-bit sample is 3 bytes: 48000 × 3 × 2 channels × 1 s = 288000 bytes.
            var pcm = new byte[48000 * 3 * channels * seconds];
            tone.Read(pcm, 0, pcm.Length);
            return pcm;
        }

        [Fact]
        public void WriterTurns48kHzPcmIntoMp3FramesThatNLayerDecodesBack()
        {
            var settings = new Mp3ConversionSettings
            {
                Bitrate = Mp3ConversionSettings.Mp3Bitrate.Rate128,
                SampleRate = Mp3ConversionSettings.Mp3SampleRate.Rate44Khz,
                IsOriginal = true
            };
            var mp3 = new MemoryStream();
            var writer = new WavToMp3StreamWriter(new WaveFormat(2, 24, 48000), settings, mp3);
            byte[] pcm = Tone24(2, 1);
            // Odd pieces: sample frames are split across writes.
            writer.Write(pcm, 0, 1001);
            // 1001 = 166 × 6 + 5, so with 6-byte stereo 24-bit frames the second write starts 5
            // bytes into a frame.
            writer.Write(pcm, 1001, pcm.Length - 1001);
            writer.Close();

            var parser = new Mp3Parser();
            Assert.Equal(0, parser.ParseMedia(new MemoryStream(mp3.ToArray())));
            var info = (MP3FormatInfo)parser.MediaFormat;
            Assert.Equal(128000, info.Bitrate);
            Assert.Equal(44100, info.SamplesPerSecond);
            Assert.Equal(MpegLayer.LayerIII, info.Layer);
            // The decoder gives 16-bit samples at the chosen 44.1 kHz, not the 24-bit 48 kHz that
            // went in.
            Assert.Equal(new WaveFormat(2, 16, 44100), parser.SampleStreamFormat);

            var decoded = new MemoryStream();
            parser.GetWaveSampleStream().CopyTo(decoded);
            var samples = new short[decoded.Length / 2];
            Buffer.BlockCopy(decoded.ToArray(), 0, samples, 0, samples.Length * 2);
            // Counted in stereo frames: one second at 44100, plus up to three 1152-sample MP3
            // frames (3456) of padding.
            Assert.InRange(samples.Length / 2, 44100, 44100 + 3 * 1152);

            // The tone is at a quarter of full scale: RMS 0.177 of 32768 = 5793.
            double sum = 0;
            // The indices run over interleaved samples, so this covers 20000 stereo frames past
            // the start and both channels: 40000 values.
            for (int i = 20000; i < 60000; i++)
            {
                sum += (double)samples[i] * samples[i];
            }
            Assert.InRange(Math.Sqrt(sum / 40000), 5500, 6100);
        }

        [Fact]
        public void ReaderGivesExactlyItsLengthFromAnOffset()
        {
            var settings = new Mp3ConversionSettings { Bitrate = Mp3ConversionSettings.Mp3Bitrate.Rate64 };
            var reader = new WavToMp3StreamReader(new MemoryStream(Tone24(1, 2)), new WaveFormat(1, 24, 48000), 4000, settings);
            // 2 s at 64 kbps
            Assert.Equal(16000, reader.Length);

            var mp3 = new MemoryStream();
            reader.CopyTo(mp3);
            // Copying from the 4000 offset yields 16000 − 4000 = 12000 bytes.
            Assert.Equal(12000, mp3.Length);
            byte[] bytes = mp3.ToArray();
            // Even from an offset the output starts on an MPEG frame header: 0xFF followed by
            // three more set sync bits.
            Assert.Equal(0xFF, bytes[0]);
            Assert.Equal(0xE0, bytes[1] & 0xE0);
        }
    }
}
