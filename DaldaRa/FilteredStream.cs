using System;
using System.Collections.Generic;
using System.IO;

namespace DaldaRa
{
    /// <summary>
    /// Represents a stream that can perform filtering on sound stream.
    /// </summary>
    public class FilteredStream : Stream
    {
        private ISoundFilter filter;
        private Stream baseStream;
        private int totalBytesRead;
        private MemoryStream internalBuffer;
        private bool forRead;
        private int remainingBytesAfterWrite;
        private bool bypass;
        private EventHandler<ProcessSamplesEventArgs> processSampleEvent;

        /// <summary>
        /// Initializes a new instance of the FilteredStream class with the 
        /// specified filter and base stream. 
        /// </summary>
        /// <remarks>For reading, the baseStream should be readable; for writing,
        /// the baseStream should be writable.</remarks>
        /// <param name="filter">The filter used to filter sound.</param>
        /// <param name="baseStream">The input stream.</param>
        /// <param name="forRead">Specifies whether to open this stream for read 
        /// or for write.</param>
        public FilteredStream(ISoundFilter filter, Stream baseStream, bool forRead) : this(forRead)
        {
            this.filter = filter;
            SetBaseStream(baseStream);
        }

        /// <summary>
        /// Sets the base stream.
        /// </summary>
        /// <param name="baseStream"></param>
        public void SetBaseStream(Stream baseStream)
        {
            // The base stream must be readable in read mode and writable in write mode.
            if (!baseStream.CanRead && forRead)
            {
                throw new ArgumentException("Base stream is not readable.", "baseStream");
            }
            if (!baseStream.CanWrite && !forRead)
            {
                throw new ArgumentException("Base stream is not writable.", "baseStream");
            }
            this.baseStream = baseStream;

            // Clear internal stream
            internalBuffer.SetLength(0);
        }

        private ProcessSamplesEventArgs processSamplesArgs = new ProcessSamplesEventArgs();

        /// <summary>
        /// Holds the bytes left after a write, which are then moved to the front; it only grows.
        /// </summary>
        private byte[] internalBufferCompactionBuffer = new byte[10];

        /// <summary>
        /// Initializes a new instance of the FilteredStream class with no 
        /// filter or base stream, and the specifying whether this stream will
        /// be used for read or write only.
        /// </summary>
        /// <param name="forRead">Specifies whether this stream will be used for
        /// read or write only.</param>
        public FilteredStream(bool forRead)
        {
            this.forRead = forRead;
            // Must exist before SetBaseStream runs, since that call clears it.
            internalBuffer = new MemoryStream();
        }

        /// <summary>
        /// Raised when samples are being processed.
        /// </summary>
        public event EventHandler<ProcessSamplesEventArgs> ProcessSamples
        {
            add
            {
                EventHandler<ProcessSamplesEventArgs> oldHander, newHander;
                do
                {
                    oldHander = processSampleEvent;
                    newHander = (EventHandler<ProcessSamplesEventArgs>)
                        Delegate.Combine(oldHander, value);
                } while (oldHander != System.Threading.Interlocked.CompareExchange(
                    ref processSampleEvent, newHander, oldHander));
            }

            remove
            {
                EventHandler<ProcessSamplesEventArgs> oldHander, newHander;
                do
                {
                    oldHander = processSampleEvent;
                    newHander = (EventHandler<ProcessSamplesEventArgs>)
                        Delegate.Remove(oldHander, value);
                } while (oldHander != System.Threading.Interlocked.CompareExchange(
                    ref processSampleEvent, newHander, oldHander));
            }
        }

        /// <summary>
        /// Gets or sets the bypass flag which specifies whether to ignore
        /// filter effect when this stream is reading or writing data. 
        /// </summary>
        public bool Bypass { get { return bypass; } set { bypass = value; } }

        /// <summary>
        /// Gets or sets the filter used to filter the sound.
        /// </summary>
        public ISoundFilter Filter { get { return filter; } set { filter = value; } }

        /// <summary>
        /// Gets the base stream.
        /// </summary>
        public Stream BaseStream { get { return baseStream; } }

        /// <summary>
        /// Gets the remaining bytes in the header buffer which could not be
        /// translated due to missing of input data.
        /// </summary>
        public int BytesRemainingInBuffer { get { return remainingBytesAfterWrite; } }

        /// <summary>
        /// Raised the ProcessSamples event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnProcessSamples(ProcessSamplesEventArgs e)
        {
            if (processSampleEvent != null)
            {
                processSampleEvent(this, e);
            }
        }

        #region Stream member
        /// <summary>
        /// Returns true if this stream is opened for read.
        /// </summary>
        public override bool CanRead
        {
            get { return forRead; }
        }

        /// <summary>
        /// Returns whether the base stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get { return baseStream.CanSeek; }
        }

        /// <summary>
        /// Returns true if this stream is opened for write.
        /// </summary>
        public override bool CanWrite
        {
            get { return !forRead; }
        }

        /// <summary>
        /// Flushes the data buffer.
        /// </summary>
        public override void Flush()
        {
            baseStream.Flush();
        }

        /// <summary>
        /// Gets the length of the internal stream in bytes.
        /// </summary>
        public override long Length
        {
            get
            {
                if (filter == null)
                {
                    return baseStream.Length;
                }
                return TranslateBaseStreamLen(baseStream.Length);
            }
        }

        /// <summary>
        /// Translates the base stream's length.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public long TranslateBaseStreamLen(long p)
        {
            // In read mode the base holds filter input, so its length maps through output length;
            // write mode is the reverse.
            if (forRead) return filter.QueryOutputLength(p);
            return filter.QueryInputLength(p);
        }

        /// <summary>
        /// Translates the specified internal stream's length.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public long TranslateToBaseStreamLen(long p)
        {
            if (forRead) return filter.QueryInputLength(p);
            return filter.QueryOutputLength(p);
        }

        /// <summary>
        /// Gets or sets the position within the current stream.
        /// </summary>
        /// <remarks>
        /// When FilteredStream is instantiated for write, the behavior of this
        /// property depends on the filter being used. An encoder filter which 
        /// translates a block of sample into a block of file format bits is 
        /// known to nicely support the position setter behavior. However, if a 
        /// filter translates a block of sine wave into a block of square wave, 
        /// there is no exact position to translate to. According to the current
        /// setting, filter authors are suggested to return the count 
        /// of input sample block that produce the value exactly or the count 
        /// larger to it. This behavior is same with <see cref="SetLength"/>.  
        /// 
        /// If there are unwritten data remaining in the internal buffer, every 
        /// write to this property clears the internal stream and any 
        /// unwritten data therefore lost. To solve this problem, please use get
        /// accessor to retrieve the current position, seek to the position you 
        /// needed to write, and finally write the saved data to the stream.     
        /// </remarks>
        public override long Position
        {
            get
            {
                if (filter == null)
                {
                    return baseStream.Position;
                }
                if (forRead)
                {
                    // Bytes already filtered but not yet handed to the caller are subtracted, so
                    // the position reflects what has been read.
                    return TranslateBaseStreamLen(baseStream.Position)
                        - (internalBuffer.Length - internalBuffer.Position);
                }
                return TranslateBaseStreamLen(baseStream.Position);
            }
            set
            {
                if (filter == null)
                {
                    baseStream.Position = value;
                }
                else
                {
                    // The position is converted to base stream units before the base stream is
                    // moved.
                    baseStream.Position = TranslateToBaseStreamLen(value);
                }

                if (forRead)
                {
                    // for read: discard the buffered bytes, they no longer
                    // belong to the new position.
                    internalBuffer.SetLength(0);
                }
                else
                {
                    // for write: discard the unwritten bytes, the base stream
                    // has been moved.
                    BeginWritingANewSoundStream();
                }
            }
        }

        /// <summary>
        /// Sets the position of the current stream to the given value.
        /// </summary>
        /// <param name="offset">The point relative to origin from where we need to begin seeking.</param>
        /// <param name="origin">The beginning, the end, or current point of the stream.</param>
        /// <returns>The new position within the stream.</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            if (filter == null)
            {
                return baseStream.Seek(offset, origin);
            }
            else
            {
                if (forRead)
                {
                    if (origin == SeekOrigin.Current)
                    {
                        // The base stream is ahead by the buffered bytes not yet handed out.
                        offset -= internalBuffer.Length - internalBuffer.Position;
                    }
                    // for read: discard the buffered bytes, they no longer
                    // belong to the new position.
                    internalBuffer.SetLength(0);
                }
                else
                {
                    // for write: discard the unwritten bytes, the base stream
                    // has been moved.
                    BeginWritingANewSoundStream();
                }
                // The filter maps lengths, not signed offsets, so the size is translated and the
                // sign put back. The new base position is converted back to filtered units.
                return TranslateBaseStreamLen(baseStream.Seek(
                    Math.Sign(offset) * TranslateToBaseStreamLen(Math.Abs(offset)),
                    origin));
            }
        }

        /// <summary>
        /// Sets the length of the internal stream with respect to the current filter.
        /// </summary>
        /// <param name="value"></param>
        /// <remarks>
        /// When FilteredStream is instantiated for write, the behavior of this 
        /// property depends on the filter being used. An encoder filter which 
        /// translates a block of sample into a block of file format bits is known
        /// to nicely support the position setter behavior. However, if a filter
        /// translates a block of sine wave into a block of square wave, there is 
        /// no exact length to translate to. According to the current setting,
        /// filter authors are suggested to return the count of input sample block 
        /// that produce the value exactly or the count larger to it.
        /// 
        /// If there are unwritten data remaining in the internal buffer, every 
        /// write to this property clears the internal stream and any unwritten 
        /// data therefore lost. To solve this problem, please use get accessor 
        /// to retrieve the current position, seek to the position you needed
        /// to write, and finally write the saved data to the stream.
        /// </remarks>
        public override void SetLength(long value)
        {
            // Buffered data beyond a shorter length is dropped; the current Position is read
            // before the base stream is truncated.
            if (Position > value)
            {
                if (forRead)
                {
                    internalBuffer.SetLength(0);
                }
                else
                {
                    BeginWritingANewSoundStream();
                }
            }
            if (filter == null)
            {
                baseStream.SetLength(value);
            }
            else
            {
                baseStream.SetLength(TranslateToBaseStreamLen(value));
            }
        }

        /// <summary>
        /// Writes the data to the base stream with filter applied.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!bypass)
            {
                #region Write with filtering
                processSamplesArgs.IsBypassed = false;
                if (filter == null)
                {
                    baseStream.Write(buffer, offset, count);
                }
                else
                {
                    if (forRead) throw new InvalidOperationException(
                        "Cannot Write to filtered stream while base stream is set for read.");
                    // New bytes are added after any leftovers, then the buffer is rewound so the
                    // filter reads from its start.
                    internalBuffer.Write(buffer, offset, count);
                    internalBuffer.Seek(0, SeekOrigin.Begin);
                    // internalBuffer is the data source and baseStream is the destination.
                    filter.Apply(internalBuffer, baseStream, (int)internalBuffer.Length / filter.InputFormat.BlockAlign);

                    // Bytes the filter did not consume, such as a partial sample block, are kept
                    // for the next write.
                    remainingBytesAfterWrite = (int)(internalBuffer.Length - internalBuffer.Position);
                    if (remainingBytesAfterWrite != 0)
                    {
                        if (internalBufferCompactionBuffer.Length < remainingBytesAfterWrite)
                        {
                            internalBufferCompactionBuffer = new byte[remainingBytesAfterWrite];
                        }
                        // Compaction: the leftover is copied out, the buffer is emptied, and the
                        // leftover is written back at offset 0.
                        internalBuffer.Read(internalBufferCompactionBuffer, 0, remainingBytesAfterWrite);
                        internalBuffer.Seek(0, SeekOrigin.Begin);
                        internalBuffer.SetLength(0);
                        internalBuffer.Write(internalBufferCompactionBuffer, 0, remainingBytesAfterWrite);
                    }
                    else
                    {
                        internalBuffer.Seek(0, SeekOrigin.Begin);
                        internalBuffer.SetLength(0);
                    }
                }
                #endregion
            }
            else
            {
                // Write without filtering
                processSamplesArgs.IsBypassed = true;
                baseStream.Write(buffer, offset, count);
            }
            // Listeners are notified for both filtered and bypassed writes, with the caller's
            // original buffer.
            processSamplesArgs.Count = count;
            processSamplesArgs.Samples = buffer;
            processSamplesArgs.StartPos = offset;
            OnProcessSamples(processSamplesArgs);
        }

        /// <summary>
        /// Reads and translates the communication buffer data from the base stream. 
        /// A new translated buffer will be obtained and used for next read 
        /// operation.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0) return 0;
            totalBytesRead = 0;
            if (filter == null)
            {
                totalBytesRead = baseStream.Read(buffer, offset, count);
            }
            else
            {
                if (!forRead) throw new InvalidOperationException(
                    "Cannot read from filtered stream while base stream is set for write.");

                #region Read with filtering
                do
                {
                    // Buffered filtered bytes are returned first; the filter runs only when they
                    // run out.
                    totalBytesRead += internalBuffer.Read(buffer, offset + totalBytesRead,
                        count - totalBytesRead);
                    if (totalBytesRead == count) break;
                    internalBuffer.Seek(0, SeekOrigin.Begin);
                    internalBuffer.SetLength(0);

                    // Apply the filter.
                    filter.Apply(baseStream, internalBuffer, count / filter.InputFormat.BlockAlign);
                    internalBuffer.Seek(0, SeekOrigin.Begin);
                } while (internalBuffer.Length != 0);
                #endregion
            }
            processSamplesArgs.Count = totalBytesRead;
            processSamplesArgs.Samples = buffer;
            processSamplesArgs.StartPos = offset;
            if (processSampleEvent != null)
            {
                processSampleEvent(this, processSamplesArgs);
            }
            return totalBytesRead;
        }

        /// <summary>
        /// Begins processing a new sound stream for write operation.
        /// </summary>
        public void BeginWritingANewSoundStream()
        {
            internalBuffer.SetLength(0);
            remainingBytesAfterWrite = 0;
        }

        /// <summary>
        /// Closes the base stream.
        /// </summary>
        public override void Close()
        {
            if (baseStream != null)
            {
                baseStream.Close();
            }
        }
        #endregion
    }

    /// <summary>
    /// Provides data for ProcessSamples event.
    /// </summary>
    public class ProcessSamplesEventArgs : EventArgs
    {
        /// <summary>
        /// The samples being processed.
        /// </summary>
        public byte[] Samples;

        /// <summary>
        /// The start index of the samples.
        /// </summary>
        public int StartPos;

        /// <summary>
        /// The count of the samples.
        /// </summary>
        public int Count;

        /// <summary>
        /// Indicates whether bypass is set.
        /// </summary>
        public bool IsBypassed;
    }
}
