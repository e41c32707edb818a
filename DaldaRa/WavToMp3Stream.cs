using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DaldaRa
{
    /// <summary>
    /// Encodes PCM to MP3 through the LAME library (libmp3lame).
    /// </summary>
    internal class LameEncoder : IDisposable
    {
        private const string Lib = "libmp3lame.so.0";

        [DllImport(Lib)] private static extern IntPtr lame_init();
        [DllImport(Lib)] private static extern int lame_close(IntPtr gfp);
        [DllImport(Lib)] private static extern int lame_set_in_samplerate(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_out_samplerate(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_num_channels(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_brate(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_quality(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_mode(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_copyright(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_original(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_lowpassfreq(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_set_bWriteVbrTag(IntPtr gfp, int value);
        [DllImport(Lib)] private static extern int lame_init_params(IntPtr gfp);
        [DllImport(Lib)] private static extern int lame_encode_buffer_int(IntPtr gfp, int[] left, int[] right, int samples, byte[] mp3buf, int size);
        [DllImport(Lib)] private static extern int lame_encode_flush(IntPtr gfp, byte[] mp3buf, int size);

        // MPEG modes of LAME
        private const int JointStereo = 1;
        private const int Mono = 3;

        private IntPtr gfp;
        private WaveFormat format;
        private int[] left = new int[0];
        private int[] right = new int[0];
        /// <summary>
        /// 7200 bytes is the room LAME needs for a flush, so Flush works even before any Encode.
        /// </summary>
        private byte[] mp3Buffer = new byte[7200];

        public LameEncoder(WaveFormat format, Mp3ConversionSettings settings)
        {
            // 8-bit wave samples are unsigned, so moving them to the top bits would not give a
            // signed sample. They are refused along with any other size.
            if (format.BitsPerSample != 16 && format.BitsPerSample != 24 && format.BitsPerSample != 32)
            {
                throw new InvalidWaveFormatException("Only 16, 24 and 32 bit PCM can be encoded to MP3.");
            }
            this.format = format;
            gfp = lame_init();
            lame_set_in_samplerate(gfp, format.SamplesPerSecond);
            lame_set_out_samplerate(gfp, (int)settings.SampleRate);
            lame_set_num_channels(gfp, format.Channels);
            // A mono input, or voice mode on any input, gives a mono MP3. Everything else is joint
            // stereo.
            lame_set_mode(gfp, format.Channels == 1 || settings.VoiceEncodeMode ? Mono : JointStereo);
            lame_set_brate(gfp, (int)settings.Bitrate);
            lame_set_quality(gfp, settings.LameQuality);
            lame_set_copyright(gfp, settings.CopyRight ? 1 : 0);
            lame_set_original(gfp, settings.IsOriginal ? 1 : 0);
            // No Xing header: the output is a stream, its first frame is never rewritten.
            lame_set_bWriteVbrTag(gfp, 0);
            // -1 turns LAME's lowpass filter off and keeps the full band. Otherwise LAME picks a
            // cutoff for the bitrate.
            if (settings.KeepAllFreq)
            {
                lame_set_lowpassfreq(gfp, -1);
            }
            // A rate, channel and bitrate combination LAME rejects fails here. The handle is
            // closed first because a constructor that throws leaves no object to Dispose.
            if (lame_init_params(gfp) < 0)
            {
                lame_close(gfp);
                gfp = IntPtr.Zero;
                throw new InvalidWaveFormatException("The MP3 encoder refused the format " + format + " at " + (int)settings.Bitrate + " kbps.");
            }
        }

        /// <summary>
        /// Encodes whole sample frames of count bytes and returns the MP3 bytes made so far (in
        /// the returned buffer, from 0).
        /// </summary>
        public int Encode(byte[] pcm, int offset, int count, out byte[] mp3)
        {
            int bytesPerSample = format.BitsPerSample / 8;
            // Bytes past the last whole sample frame are ignored, so callers pass whole frames
            // (the writer keeps the rest).
            int frames = count / format.BlockAlign;
            // The buffers only grow and are reused. mp3Buffer, handed out as mp3, is overwritten
            // by the next Encode or Flush, so its bytes must be written out first.
            if (left.Length < frames)
            {
                left = new int[frames];
                right = new int[frames];
                // Worst case for the frames: 4608 frames need 5760 + 7200 = 12960 bytes.
                mp3Buffer = new byte[frames * 5 / 4 + 7200];
            }
            // LAME takes full-scale 32-bit samples, so each sample is moved to the top bits.
            for (int i = 0, p = offset; i < frames; i++)
            {
                left[i] = ReadSample(pcm, p, bytesPerSample);
                p += bytesPerSample;
                if (format.Channels > 1)
                {
                    right[i] = ReadSample(pcm, p, bytesPerSample);
                    // Channels past the second are skipped. With 24-bit stereo (BlockAlign 6),
                    // right is read at p + 3 and p moves on 6 per frame; with four channels it
                    // moves 3 + 9 = 12.
                    p += bytesPerSample * (format.Channels - 1);
                }
            }
            mp3 = mp3Buffer;
            // The return is the MP3 byte count. It is 0 while LAME is still buffering and negative
            // on an encoder error. With one channel the left samples are passed as right too.
            return lame_encode_buffer_int(gfp, left, format.Channels > 1 ? right : left, frames, mp3Buffer, mp3Buffer.Length);
        }

        public int Flush(out byte[] mp3)
        {
            mp3 = mp3Buffer;
            return lame_encode_flush(gfp, mp3Buffer, mp3Buffer.Length);
        }

        /// <summary>
        /// Reads a little-endian sample so its top byte lands in bits 24 to 31 and keeps the sign.
        /// The 16-bit bytes 34 12 become 0x12340000; 24-bit bytes shift by 8, 16 and 24.
        /// </summary>
        private static int ReadSample(byte[] b, int p, int bytesPerSample)
        {
            int v = 0;
            for (int j = 0; j < bytesPerSample; j++)
            {
                v |= b[p + j] << (8 * (4 - bytesPerSample + j));
            }
            return v;
        }

        /// <summary>
        /// A second call, or a call after a failed constructor, does nothing, since gfp is then
        /// zero.
        /// </summary>
        public void Dispose()
        {
            if (gfp != IntPtr.Zero)
            {
                lame_close(gfp);
                gfp = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// A write-only stream that takes PCM and writes the MP3 frames made from it to another
    /// stream. Closing it flushes the encoder and closes that stream.
    /// </summary>
    public class WavToMp3StreamWriter : Stream
    {
        private LameEncoder encoder;
        private Stream mp3Stream;
        private int blockAlign;
        private byte[] remainder;
        private int remainderLength;

        public WavToMp3StreamWriter(WaveFormat inputFormat, Mp3ConversionSettings settings, Stream mp3Stream)
        {
            encoder = new LameEncoder(inputFormat, settings);
            this.mp3Stream = mp3Stream;
            blockAlign = inputFormat.BlockAlign;
            // Between writes this never holds a whole frame; it is encoded as soon as it fills.
            remainder = new byte[blockAlign];
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] mp3;
            int len;
            // A sample frame split over two writes is kept until it is whole.
            if (remainderLength > 0)
            {
                // Only the bytes still missing from the frame are taken. With BlockAlign 4, one
                // byte kept and 10 written, 3 are taken.
                int n = Math.Min(blockAlign - remainderLength, count);
                Array.Copy(buffer, offset, remainder, remainderLength, n);
                remainderLength += n;
                offset += n;
                count -= n;
                if (remainderLength < blockAlign)
                {
                    // All of this write went into the partial frame.
                    return;
                }
                // The completed frame is encoded before the rest of this write so the samples stay
                // in order.
                len = encoder.Encode(remainder, 0, blockAlign, out mp3);
                mp3Stream.Write(mp3, 0, len);
                remainderLength = 0;
            }

            // Example: BlockAlign 4 with 10 bytes left encodes 8 and keeps 2.
            int whole = count - count % blockAlign;
            len = encoder.Encode(buffer, offset, whole, out mp3);
            if (len > 0)
            {
                mp3Stream.Write(mp3, 0, len);
            }
            remainderLength = count - whole;
            Array.Copy(buffer, offset + whole, remainder, 0, remainderLength);
        }

        /// <summary>
        /// Flushes LAME's buffered samples into the target. A partial frame still in remainder is
        /// never encoded. Only the first Close touches the encoder and the target stream.
        /// </summary>
        public override void Close()
        {
            if (encoder != null)
            {
                byte[] mp3;
                int len = encoder.Flush(out mp3);
                if (len > 0)
                {
                    mp3Stream.Write(mp3, 0, len);
                }
                encoder.Dispose();
                encoder = null;
                mp3Stream.Close();
            }
            base.Close();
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

        /// <summary>
        /// Only the target is flushed; samples held by LAME come out on Close.
        /// </summary>
        public override void Flush()
        {
            mp3Stream.Flush();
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
    /// A read-only stream of the MP3 made from a PCM sample stream. Its length is the PCM duration
    /// at the constant bitrate; reading starts at a byte offset of that MP3, mapped to the PCM
    /// sample at the same time, and the output is cut or padded to the length.
    /// </summary>
    public class WavToMp3StreamReader : Stream
    {
        private LameEncoder encoder;
        private Stream pcmStream;
        private int bytesPerSecond;
        private long length;
        private long position;
        private byte[] pcmBuffer;
        private MemoryStream pending = new MemoryStream();
        private bool sourceEnded;

        public WavToMp3StreamReader(Stream pcmStream, WaveFormat format, long byteOffset, Mp3ConversionSettings settings)
        {
            this.pcmStream = pcmStream;
            encoder = new LameEncoder(format, settings);
            // 128 kbps gives 16000 bytes a second.
            bytesPerSecond = (int)settings.Bitrate * 1000 / 8;
            // MP3 bytes for the whole PCM duration: 441000 frames at 44100 Hz and 128 kbps give 10
            // s × 16000 = 160000. A trailing partial frame is dropped.
            length = (long)((double)(pcmStream.Length / format.BlockAlign) / format.SamplesPerSecond * bytesPerSecond);
            // Four MP3 frames of 1152 samples each, a whole number of sample frames: with
            // BlockAlign 4 this is 18432 bytes.
            pcmBuffer = new byte[format.BlockAlign * 1152 * 4];

            if (byteOffset > 0)
            {
                // The offset becomes a time, then a sample frame. 16000 bytes at 128 kbps is 1 s,
                // which is frame 44100 and byte 176400 with BlockAlign 4. The PCM stream must be
                // seekable.
                long frame = (long)((double)byteOffset / bytesPerSecond * format.SamplesPerSecond);
                pcmStream.Seek(frame * format.BlockAlign, SeekOrigin.Begin);
            }
            position = byteOffset;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Never past Length, and Read returns 0 at or past it. Encoder output beyond Length
            // stays in pending and is never returned.
            count = (int)Math.Min(count, length - position);
            if (count <= 0)
            {
                return 0;
            }

            byte[] mp3;
            while (pending.Length - pending.Position < count && !sourceEnded)
            {
                int read = 0, len;
                // The buffer is filled fully, so only the last read of the source can be short.
                // Encode drops any partial frame in it.
                while (read < pcmBuffer.Length && (len = pcmStream.Read(pcmBuffer, read, pcmBuffer.Length - read)) > 0)
                {
                    read += len;
                }
                // pending has one position for reading and writing. The read position is kept,
                // output is appended at the end, then the position is restored.
                long keep = pending.Position;
                pending.Seek(0, SeekOrigin.End);
                if (read > 0)
                {
                    len = encoder.Encode(pcmBuffer, 0, read, out mp3);
                }
                else
                {
                    // An empty read means the source is done. The encoder is flushed once and the
                    // source is never read again.
                    len = encoder.Flush(out mp3);
                    sourceEnded = true;
                }
                pending.Write(mp3, 0, len);
                pending.Position = keep;
            }

            int n = pending.Read(buffer, offset, count);
            // Past the end of the encoder's output the length is filled with zeros.
            if (n < count)
            {
                Array.Clear(buffer, offset + n, count - n);
                n = count;
            }
            // Emptied only once fully read, so pending does not keep growing with consumed bytes.
            if (pending.Position == pending.Length)
            {
                pending.SetLength(0);
            }
            position += n;
            return n;
        }

        public override void Close()
        {
            if (encoder != null)
            {
                encoder.Dispose();
                encoder = null;
                pcmStream.Close();
            }
            base.Close();
        }

        public override long Length
        {
            get { return length; }
        }

        public override long Position
        {
            get { return position; }
            set { throw new NotSupportedException(); }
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
            get { return false; }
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

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
