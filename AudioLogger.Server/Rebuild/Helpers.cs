using System;
using System.IO;
using AudioLogger.Common;
using DaldaRa;

namespace AudioLogger.Server.Rebuild
{
    /// <summary>
    /// Picks how a radio's recorded files are rebuilt, and makes the silence that fills the gaps.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// A radio recorded in MP3 is rebuilt from its .mp3 files at its bitrate, any other from its
        /// .wav files (48 kHz, 24 bit); the range is read in the radio's one format.
        /// </summary>
        public static RebuildStrategy GetRebuildStrategy(Radio radio, DateTime startDate, DateTime endDate)
        {
            if (radio.RecordFormat == RecordFormat.Mp3)
                return new Mp3RebuildStrategy(radio.Mp3Settings);
            return new WavRebuildStrategy(radio.Stereo);
        }

        /// <summary>
        /// Endless silence of the format: zero samples.
        /// </summary>
        public static Stream GetWavSilenceStream(WaveFormat format)
        {
            return new WavSilenceStream();
        }

        private class WavSilenceStream : Stream
        {
            private long position;

            public override int Read(byte[] buffer, int offset, int count)
            {
                Array.Clear(buffer, offset, count);
                position += count;
                return count;
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                position = origin == SeekOrigin.Current ? position + offset : offset;
                return position;
            }

            public override long Position
            {
                get { return position; }
                set { position = value; }
            }

            public override long Length
            {
                get { return long.MaxValue; }
            }

            public override bool CanRead
            {
                get { return true; }
            }

            public override bool CanSeek
            {
                get { return true; }
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override void Flush()
            {
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException();
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// How the recorded files of one format are found and read. Time on a timeline counts in
    /// samples at 48 kHz, whatever the files hold.
    /// </summary>
    public abstract class RebuildStrategy
    {
        /// <summary>
        /// The extension of the recorded files, "wav" or "mp3".
        /// </summary>
        public abstract string FileExtension { get; }

        /// <summary>
        /// The bytes of silence of this format: their rate per second, where a gap starts in them.
        /// </summary>
        public abstract RecordedFileInfo SilenceFormat { get; }

        /// <summary>
        /// Reads where a recorded file's audio starts and its byte rate.
        /// </summary>
        public abstract RecordedFileInfo OpenFile(string path);

        public override bool Equals(object obj)
        {
            RebuildStrategy other = obj as RebuildStrategy;
            return other != null && other.GetType() == GetType() && other.SilenceFormat.BytesPerSecond == SilenceFormat.BytesPerSecond;
        }

        public override int GetHashCode()
        {
            return SilenceFormat.BytesPerSecond;
        }
    }

    /// <summary>
    /// Wave files with a header; 24-bit samples at 48 kHz as the recorder writes them.
    /// </summary>
    public class WavRebuildStrategy : RebuildStrategy
    {
        private RecordedFileInfo silenceFormat;

        public WavRebuildStrategy(bool stereo)
        {
            silenceFormat.BytesPerSecond = new WaveFormat((short)(stereo ? 2 : 1), 24, 48000).ByteRate;
        }

        public override string FileExtension
        {
            get { return "wav"; }
        }

        public override RecordedFileInfo SilenceFormat
        {
            get { return silenceFormat; }
        }

        public override RecordedFileInfo OpenFile(string path)
        {
            WaveInfo wave = WaveInfo.OpenWave(new MediaURI(path));
            RecordedFileInfo info = new RecordedFileInfo();
            info.IsFormatCorrupt = wave.IsFormatCorrupt;
            if (!wave.IsFormatCorrupt)
            {
                info.FirstSamplePosInStream = wave.FirstSamplePosInStream;
                info.BytesPerSecond = wave.MediaFormat.ByteRate;
            }
            return info;
        }
    }

    /// <summary>
    /// MP3 files, frames only, at the radio's constant bitrate.
    /// </summary>
    public class Mp3RebuildStrategy : RebuildStrategy
    {
        private RecordedFileInfo silenceFormat;

        public Mp3RebuildStrategy(Mp3Settings settings)
        {
            silenceFormat.BytesPerSecond = (int)settings.Bitrate * 1000 / 8;
        }

        public override string FileExtension
        {
            get { return "mp3"; }
        }

        public override RecordedFileInfo SilenceFormat
        {
            get { return silenceFormat; }
        }

        public override RecordedFileInfo OpenFile(string path)
        {
            return silenceFormat;
        }
    }

    /// <summary>
    /// Where a recorded file's audio starts and how many bytes a second of it takes.
    /// </summary>
    public struct RecordedFileInfo
    {
        public bool IsFormatCorrupt;
        public uint FirstSamplePosInStream;
        public int BytesPerSecond;

        /// <summary>
        /// Whole samples (48 kHz) in so many bytes of the file's audio.
        /// </summary>
        public long GetSampleCount(long byteCount)
        {
            return byteCount * 48000 / BytesPerSecond;
        }

        /// <summary>
        /// Bytes of the file's audio that so many samples (48 kHz) take.
        /// </summary>
        public long GetByteCount(long sampleCount)
        {
            return sampleCount * BytesPerSecond / 48000;
        }
    }
}
