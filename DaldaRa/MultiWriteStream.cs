using System;
using System.Collections.Generic;
using System.IO;

namespace DaldaRa
{
    /// <summary>
    /// A write-only stream that writes everything given to it to each attached stream. Streams may
    /// be attached and detached while writing goes on; a detached stream is closed.
    /// </summary>
    public class MultiWriteStream : Stream
    {
        private List<Stream> streams = new List<Stream>();

        public void AttachStream(Stream stream)
        {
            lock (streams)
            {
                streams.Add(stream);
            }
        }

        public void DetachStream(Stream stream)
        {
            lock (streams)
            {
                if (!streams.Remove(stream))
                {
                    return;
                }
            }
            stream.Close();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (streams)
            {
                foreach (Stream s in streams)
                {
                    s.Write(buffer, offset, count);
                }
            }
        }

        /// <summary>
        /// Closes and detaches every attached stream. This stream stays usable: streams attached
        /// later are written to.
        /// </summary>
        public override void Close()
        {
            Stream[] closing;
            lock (streams)
            {
                closing = streams.ToArray();
                streams.Clear();
            }
            foreach (Stream s in closing)
            {
                s.Close();
            }
        }

        public override void Flush()
        {
            lock (streams)
            {
                foreach (Stream s in streams)
                {
                    s.Flush();
                }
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
}
