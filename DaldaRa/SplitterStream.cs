using System;
using System.Globalization;
using System.IO;

namespace DaldaRa
{
    /// <summary>
    /// A write-only stream that writes into a row of files, each starting with the same header.
    /// A file is made on the first write after the previous one filled, at
    /// <c>DestinationDirectory\yyyy-MM-dd\HH\FileBaseName-mm-ss.ext</c> with the date of its start
    /// in <see cref="Culture"/>'s calendar.
    /// </summary>
    public abstract class SplitterStream : Stream
    {
        private string destinationDirectory;
        private string fileBaseName;
        private string extension;
        private byte[] header;
        private CultureInfo culture;
        private FileStream file;
        private long remainingInFile;

        protected SplitterStream(string destinationDirectory, string fileBaseName, string extension, byte[] header, CultureInfo culture)
        {
            this.destinationDirectory = destinationDirectory;
            this.fileBaseName = fileBaseName;
            this.extension = extension;
            this.header = header;
            this.culture = culture;
        }

        public string DestinationDirectory
        {
            get { return destinationDirectory; }
        }

        public string FileBaseName
        {
            get { return fileBaseName; }
        }

        public CultureInfo Culture
        {
            get { return culture; }
        }

        /// <summary>
        /// Path of the file being written, null before the first write.
        /// </summary>
        public string CurrentFilePath
        {
            get { return file == null ? null : file.Name; }
        }

        /// <summary>
        /// Start time of the next file.
        /// </summary>
        protected abstract DateTime GetNextFileStartTime();

        /// <summary>
        /// Bytes (after the header) the file starting at startTime holds.
        /// </summary>
        protected abstract long GetFileLength(DateTime startTime);

        public override void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                if (file == null)
                {
                    OpenNextFile();
                }
                int n = (int)Math.Min(count, remainingInFile);
                file.Write(buffer, offset, n);
                remainingInFile -= n;
                offset += n;
                count -= n;
                if (remainingInFile == 0)
                {
                    file.Close();
                    file = null;
                }
            }
        }

        private void OpenNextFile()
        {
            DateTime start = GetNextFileStartTime();
            string dir = Path.Combine(Path.Combine(destinationDirectory, start.ToString("yyyy-MM-dd", culture)), start.ToString("HH", culture));
            Directory.CreateDirectory(dir);
            file = new FileStream(Path.Combine(dir, fileBaseName + start.ToString("-mm-ss", culture) + "." + extension),
                FileMode.Create, FileAccess.Write, FileShare.Read | FileShare.Delete);
            file.Write(header, 0, header.Length);
            remainingInFile = GetFileLength(start);
        }

        public override void Close()
        {
            if (file != null)
            {
                file.Close();
                file = null;
            }
            base.Close();
        }

        public override void Flush()
        {
            if (file != null)
            {
                file.Flush();
            }
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Splits into files of a fixed number of bytes, each named by the time it starts.
    /// </summary>
    public class FileLengthSplitterFileStream : SplitterStream
    {
        private long splitLength;

        public FileLengthSplitterFileStream(string destinationDirectory, string fileBaseName, string extension, long splitLength, byte[] header, CultureInfo culture)
            : base(destinationDirectory, fileBaseName, extension, header, culture)
        {
            this.splitLength = splitLength;
        }

        protected override DateTime GetNextFileStartTime()
        {
            return DateTime.Now;
        }

        protected override long GetFileLength(DateTime startTime)
        {
            return splitLength;
        }
    }

    /// <summary>
    /// Splits at the round five minutes of the clock (hh:00, hh:05, ...). The first file runs from
    /// the first write to the next round five minutes; each later file holds five minutes of
    /// bytes and is named by the time its first byte stands for.
    /// </summary>
    public class TimeAlignedFileLengthSplitterFileStream : SplitterStream
    {
        private const int SplitSeconds = 5 * 60;
        private int bytesPerSecond;
        private DateTime nextStart = DateTime.MinValue;

        public TimeAlignedFileLengthSplitterFileStream(string destinationDirectory, string fileBaseName, string extension, byte[] header, int bytesPerSecond, CultureInfo culture)
            : base(destinationDirectory, fileBaseName, extension, header, culture)
        {
            this.bytesPerSecond = bytesPerSecond;
        }

        protected override DateTime GetNextFileStartTime()
        {
            if (nextStart == DateTime.MinValue)
            {
                DateTime now = DateTime.Now;
                return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            }
            return nextStart;
        }

        protected override long GetFileLength(DateTime startTime)
        {
            // Whole seconds, so a file always holds whole sample frames.
            int seconds = SplitSeconds - (int)(startTime.TimeOfDay.TotalSeconds % SplitSeconds);
            nextStart = startTime.AddSeconds(seconds);
            return (long)seconds * bytesPerSecond;
        }
    }
}
