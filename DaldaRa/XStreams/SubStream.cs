using System;
using System.IO;

namespace XStreams
{
#pragma warning disable 1591
    /// <summary>
    /// A window of a base stream, offset by startIndex; position is shared with the base stream, so
    /// reads and seeks move it too.
    /// </summary>
    public class SubStream : Stream
    {
        private long startIndex;
        private long length;
        private Stream baseStream;

        public SubStream(Stream baseStream, long startIndex, long length)
        {
            // A start past the end is clamped to the end, giving an empty window rather than a
            // negative length.
            if (startIndex > baseStream.Length)
            {
                startIndex = baseStream.Length;
            }

            // Length is cut so the window never runs past the current end of the base stream.
            this.length = Math.Min(length, (baseStream.Length - startIndex));
            this.startIndex = startIndex;
            this.baseStream = baseStream;
        }

        public long StartIndex
        {
            get { return startIndex; }
        }

        public Stream BaseStream
        {
            get { return baseStream; }
        }

        public override bool CanRead
        {
            get { return baseStream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return baseStream.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return baseStream.CanWrite; }
        }

        public override void Flush()
        {
            baseStream.Flush();
        }

        public override long Length
        {
            get { return length; }
        }

        public override long Position
        {
            get
            {
                // Negative when the base stream sits before the window start.
                return baseStream.Position - startIndex;
            }
            set
            {
                baseStream.Position = value + startIndex;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            long currentOffset = Position;
            // The base stream is moved to the window start and currentOffset follows it.
            if (currentOffset < 0)
            {
                Seek(0, SeekOrigin.Begin);
                currentOffset = 0;
            }
            // Caps a read at the window end. With length 100, position 90 and count 20, only 10
            // bytes are requested.
            if (currentOffset + count > length)
            {
                count = (int)(length - currentOffset);
            }
            if (count == 0)
            {
                return 0;
            }
            return baseStream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    if (offset > length) throw new ArgumentOutOfRangeException();
                    BaseStream.Seek(startIndex + offset, SeekOrigin.Begin);
                    break;
                case SeekOrigin.Current:
                    // The check uses the window position, but the base seek adds to the base
                    // position, so the two stay consistent.
                    if (Position + offset > length) throw new ArgumentOutOfRangeException();
                    baseStream.Seek(baseStream.Position + offset, SeekOrigin.Begin);
                    break;
                case SeekOrigin.End:
                    // End-relative offsets are added to the end: length 100 with offset -30
                    // lands at 70.
                    offset = length + offset;
                    if (offset < 0) throw new ArgumentOutOfRangeException();
                    BaseStream.Seek(startIndex + offset, SeekOrigin.Begin);
                    break;
            }
            return Position;
        }

        public override void SetLength(long value)
        {
            this.length = value;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            baseStream.Write(buffer, offset, count);

            // Update length
            long newPosition = Position;
            // A write past the current end grows the window so later reads can reach the new
            // bytes.
            if (newPosition > length)
            {
                length = newPosition;
            }
        }

        public override void Close()
        {
            baseStream.Close();
            base.Close();
        }

    }
#pragma warning restore 1591
}
