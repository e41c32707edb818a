using System;
using System.IO;
using System.Threading;

namespace XStreams
{
#pragma warning disable 1591
    /// <summary>
    /// A fixed-size ring of bytes shared by one writing and one reading thread. Read waits while
    /// the ring is empty and Write waits while it is full, by blocking or by busy waiting as the
    /// SynchronizationMode says. Once EndOfWrite is set, Read hands out what is left and then 0.
    /// </summary>
    public class CircularBufferStream : Stream
    {
        private byte[] buffer;
        private int readIndex;
        private int length;
        private bool endOfWrite;
        private bool endReached;
        private bool closed;
        private SynchronizationMode mode;
        private object sync = new object();

        public CircularBufferStream(int capacity, SynchronizationMode mode)
        {
            buffer = new byte[capacity];
            this.mode = mode;
        }

        public int Capacity
        {
            get { return buffer.Length; }
        }

        public int FreeSpace
        {
            get { lock (sync) { return buffer.Length - length; } }
        }

        /// <summary>
        /// When set, readers no longer wait for data: they get what is left, then 0.
        /// </summary>
        public bool EndOfWrite
        {
            get { return endOfWrite; }
            set
            {
                lock (sync)
                {
                    endOfWrite = value;
                    endReached = false;
                    Monitor.PulseAll(sync);
                }
            }
        }

        /// <summary>
        /// Gets whether a reader has found the ring empty after EndOfWrite: it has taken all.
        /// </summary>
        public bool EndReached
        {
            get { return endReached; }
        }

        /// <summary>
        /// Drops the bytes held and wakes any waiting thread.
        /// </summary>
        public void Clear()
        {
            lock (sync)
            {
                readIndex = 0;
                length = 0;
                endReached = false;
                Monitor.PulseAll(sync);
            }
        }

        private void Wait()
        {
            if (mode == SynchronizationMode.ThreadBlock)
            {
                Monitor.Wait(sync);
            }
            else
            {
                Monitor.Wait(sync, 0);
                Thread.Sleep(1);
            }
        }

        public override int Read(byte[] destination, int offset, int count)
        {
            lock (sync)
            {
                while (length == 0 && !endOfWrite && !closed && count > 0)
                {
                    Wait();
                }
                int n = Math.Min(count, length);
                if (n == 0 && endOfWrite && count > 0)
                {
                    endReached = true;
                }
                for (int done = 0; done < n; )
                {
                    int part = Math.Min(n - done, buffer.Length - readIndex);
                    Buffer.BlockCopy(buffer, readIndex, destination, offset + done, part);
                    readIndex = (readIndex + part) % buffer.Length;
                    done += part;
                }
                length -= n;
                Monitor.PulseAll(sync);
                return n;
            }
        }

        public override void Write(byte[] source, int offset, int count)
        {
            lock (sync)
            {
                while (count > 0 && !closed)
                {
                    while (length == buffer.Length && !closed)
                    {
                        Wait();
                    }
                    if (closed)
                    {
                        return;
                    }
                    int writeIndex = (readIndex + length) % buffer.Length;
                    int part = Math.Min(count, Math.Min(buffer.Length - length, buffer.Length - writeIndex));
                    Buffer.BlockCopy(source, offset, buffer, writeIndex, part);
                    length += part;
                    offset += part;
                    count -= part;
                    Monitor.PulseAll(sync);
                }
            }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// The count of bytes held.
        /// </summary>
        public override long Length
        {
            get { lock (sync) { return length; } }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Releases every waiting thread; later writes are dropped.
        /// </summary>
        public override void Close()
        {
            lock (sync)
            {
                closed = true;
                Monitor.PulseAll(sync);
            }
            base.Close();
        }
    }
}
