using System;
using System.Collections.Generic;
using System.IO;
using XStreams;

namespace DaldaRa
{
    /// <summary>
    /// Parses RIFF/WAVE media holding PCM samples. The chunks before the data chunk are read; a
    /// "bext" chunk is read through <see cref="BWFChunk"/>. The sample stream is a window over the
    /// data chunk.
    /// </summary>
    public class WaveParser : IMediaParser
    {
        private MediaURI mediaURI;
        private Stream mediaStream;
        private WaveFormatInfo mediaFormat;
        private WaveFormat sampleStreamFormat;
        private WaveParseError parseError = WaveParseError.NoError;
        private bool isParsed;
        private string parseErrorMessage = string.Empty;
        private Exception parserError;
        private uint firstFramePos;
        private long dataLength;

        /// <summary>
        /// On Ok the file stays open as MediaStream for GetWaveSampleStream, and the caller closes
        /// it. On any other result it is closed here.
        /// </summary>
        public ProcessMediaState ParseMedia(MediaURI mediaURI)
        {
            this.mediaURI = mediaURI;
            Stream s;
            try
            {
                // Recordings are read while the recorder may still write them.
                s = new FileStream(mediaURI.URI, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            }
            catch (FileNotFoundException ex)
            {
                return SetError(WaveParseError.FileNotFound, "File not found: " + mediaURI.URI, ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                return SetError(WaveParseError.FileNotFound, "File not found: " + mediaURI.URI, ex);
            }
            catch (Exception ex)
            {
                // Failures other than a missing file or folder are thrown, not reported through
                // ParseError.
                throw new ReachMediaFailedException("Could not open media at:" + mediaURI.URI, ex);
            }

            ProcessMediaState res = Parse(s);
            if (res != ProcessMediaState.Ok)
            {
                s.Close();
            }
            return res;
        }

        /// <summary>
        /// The stream is kept as MediaStream and is not closed on failure; it stays the caller's.
        /// </summary>
        public ProcessMediaState ParseMedia(Stream mediaStream)
        {
            return Parse(mediaStream);
        }

        int IMediaParser.ParseMedia(MediaURI mediaURI)
        {
            return (int)ParseMedia(mediaURI);
        }

        int IMediaParser.ParseMedia(Stream mediaStream)
        {
            return (int)ParseMedia(mediaStream);
        }

        private ProcessMediaState Parse(Stream s)
        {
            mediaStream = s;
            // The error state of an earlier parse is reset so the error properties describe this
            // one.
            isParsed = true;
            parseError = WaveParseError.NoError;
            parseErrorMessage = string.Empty;
            parserError = null;

            try
            {
                byte[] header = new byte[12];
                // The 12-byte RIFF header is tag, size and form type. The RIFF size is not
                // checked.
                if (ReadFully(s, header, 12) < 12
                    || Helper.ExtractString(header, 0, 4) != "RIFF"
                    || Helper.ExtractString(header, 8, 4) != "WAVE")
                {
                    return SetError(WaveParseError.NotAWaveMedia, "Media is not a RIFF/WAVE media.", null);
                }

                List<Chunk> chunks = new List<Chunk>();
                bool hasFormat = false;
                int formatTag = 0;
                short channels = 0, bits = 0;
                int rate = 0;
                byte[] chunkHeader = new byte[8];

                // Running out of whole chunk headers ends the walk with NoDataOrFormatChunk.
                while (ReadFully(s, chunkHeader, 8) == 8)
                {
                    string name = Helper.ExtractString(chunkHeader, 0, 4);
                    long size = Helper.ExtractNumberFromRange(chunkHeader, 4, 4);

                    if (name == "data")
                    {
                        // A data chunk before fmt has no format to read it by, so the walk stops
                        // and fails with NoDataOrFormatChunk.
                        if (!hasFormat)
                        {
                            break;
                        }
                        // The stream is left at the first sample; the data chunk itself is never
                        // read here.
                        firstFramePos = (uint)s.Position;
                        dataLength = size;
                        sampleStreamFormat = new WaveFormat(channels, bits, rate);
                        mediaFormat = new WaveFormatInfo((Channels)channels, bits, rate, formatTag, chunks.ToArray());
                        // The data chunk of a file still being written may be shorter than its
                        // header says.
                        mediaFormat.Duration = TimeSpan.FromSeconds((double)(Math.Min(size, s.Length - firstFramePos) / sampleStreamFormat.BlockAlign) / rate);
                        // Duration example: 176400 bytes with BlockAlign 4 at 44100 Hz give 44100
                        // frames, which is 1 s.
                        return ProcessMediaState.Ok;
                    }

                    // The chunk is kept with its 8-byte header, so its fields sit 8 bytes further
                    // in.
                    byte[] body = new byte[8 + size];
                    Array.Copy(chunkHeader, body, 8);
                    if (ReadFully(s, body, (int)size, 8) < size)
                    {
                        // The header promised more bytes than the stream holds.
                        return SetError(WaveParseError.WaveIsCorrupt, "Chunk '" + name + "' is cut short.", null);
                    }
                    // Chunks are padded to an even length.
                    if ((size & 1) == 1)
                    {
                        s.Seek(1, SeekOrigin.Current);
                    }

                    if (name == "fmt ")
                    {
                        // Format fields sit at chunk offsets 0, 2, 4 and 14 (tag, channels, rate,
                        // bits). The stored byte rate and block align are not read.
                        formatTag = (int)Helper.ExtractNumberFromRange(body, 8, 2);
                        channels = (short)Helper.ExtractNumberFromRange(body, 10, 2);
                        rate = (int)Helper.ExtractNumberFromRange(body, 12, 4);
                        bits = (short)Helper.ExtractNumberFromRange(body, 22, 2);
                        // Tag 1 is plain PCM; extensible and compressed formats are refused.
                        if (formatTag != 1)
                        {
                            return SetError(WaveParseError.ParserOnlySupportsPCM, "Only PCM wave media is supported.", null);
                        }
                        // Bits must be whole bytes and rate at least 1, since the duration divides
                        // by the rate.
                        if (channels < 1 || rate < 1 || bits < 8 || bits % 8 != 0)
                        {
                            return SetError(WaveParseError.WaveIsCorrupt, "Format chunk is invalid.", null);
                        }
                        hasFormat = true;
                    }
                    else if (name == "bext")
                    {
                        // rate is still 0 when bext comes before fmt.
                        BWFChunk bext = new BWFChunk(rate);
                        // A bext chunk that Populate refuses is dropped. Chunks other than fmt,
                        // bext and data are skipped.
                        if (bext.Populate(body))
                        {
                            chunks.Add(bext);
                        }
                    }
                }

                return SetError(WaveParseError.NoDataOrFormatChunk, "Media has no format or data chunk.", null);
            }
            catch (Exception ex)
            {
                // Any exception ends as GeneralError, including one from a chunk size too large to
                // allocate.
                return SetError(WaveParseError.GeneralError, ex.Message, ex);
            }
        }

        private ProcessMediaState SetError(WaveParseError error, string message, Exception ex)
        {
            isParsed = true;
            parseError = error;
            parseErrorMessage = message;
            parserError = ex;
            // The result follows the high-level error: FormatError for an unsupported format,
            // ExceptionOccured for a parser exception, and Failed for the rest (missing file,
            // damaged media).
            switch (HighLevelParseError)
            {
                case ParseHighLevelError.FormatNotSupported:
                    return ProcessMediaState.FormatError;
                case ParseHighLevelError.ErrorInParser:
                    return ProcessMediaState.ExceptionOccured;
                default:
                    return ProcessMediaState.Failed;
            }
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked. This loops until count or the end of the
        /// stream and returns the total.
        /// </summary>
        private static int ReadFully(Stream s, byte[] buffer, int count, int offset = 0)
        {
            int total = 0, len;
            while (total < count && (len = s.Read(buffer, offset + total, count - total)) > 0)
            {
                total += len;
            }
            return total;
        }

        public MediaURI MediaURI
        {
            get { return mediaURI; }
        }

        public Stream MediaStream
        {
            get { return mediaStream; }
        }

        public WaveFormatInfo MediaFormat
        {
            get { return mediaFormat; }
        }

        IMediaFormatInfo IMediaParser.MediaFormat
        {
            get { return mediaFormat; }
        }

        /// <summary>
        /// Valid only after an Ok parse. Each call makes a new window over the one media stream,
        /// starting at the first sample, for the length the data header gives.
        /// </summary>
        public Stream GetWaveSampleStream()
        {
            SubStream samples = new SubStream(mediaStream, firstFramePos, dataLength);
            samples.Position = 0;
            return samples;
        }

        public WaveFormat SampleStreamFormat
        {
            get { return sampleStreamFormat; }
        }

        public WaveParseError ParseError
        {
            get { return parseError; }
        }

        public string ParseErrorMessage
        {
            get { return parseErrorMessage; }
        }

        public ParseHighLevelError HighLevelParseError
        {
            get
            {
                if (!isParsed)
                {
                    return ParseHighLevelError.NoMediaIsParsed;
                }
                switch (parseError)
                {
                    case WaveParseError.NoError:
                        return ParseHighLevelError.None;
                    case WaveParseError.ParserOnlySupportsPCM:
                    case WaveParseError.NotAWaveMedia:
                        return ParseHighLevelError.FormatNotSupported;
                    case WaveParseError.FileNotFound:
                        return ParseHighLevelError.FileNotFound;
                    case WaveParseError.GeneralError:
                        return ParseHighLevelError.ErrorInParser;
                    default:
                        return ParseHighLevelError.ErrorInMedia;
                }
            }
        }

        public Exception ParserError
        {
            get { return parserError; }
        }

        public uint FirstFramePosInMediaStream
        {
            get { return firstFramePos; }
        }
    }

    /// <summary>
    /// The header facts of a wave file, read at once and the file closed.
    /// </summary>
    public class WaveInfo
    {
        /// <summary>
        /// Parses the header and closes the file either way. A missing file gives IsFormatCorrupt;
        /// other open failures are thrown.
        /// </summary>
        public static WaveInfo OpenWave(MediaURI uri)
        {
            WaveInfo info = new WaveInfo();
            WaveParser parser = new WaveParser();
            info.IsFormatCorrupt = parser.ParseMedia(uri) != ProcessMediaState.Ok;
            if (parser.MediaStream != null)
            {
                // On failure ParseMedia has already closed it, and closing again does nothing.
                // MediaStream is null when the file could not be opened.
                parser.MediaStream.Close();
            }
            // MediaFormat stays null when corrupt, so BlockAlign and SamplesPerSecond then throw.
            if (!info.IsFormatCorrupt)
            {
                info.MediaFormat = parser.SampleStreamFormat;
                info.FirstSamplePosInStream = parser.FirstFramePosInMediaStream;
            }
            return info;
        }

        public bool IsFormatCorrupt { get; private set; }

        /// <summary>
        /// Byte offset of the first sample, just past the data chunk preamble.
        /// </summary>
        public uint FirstSamplePosInStream { get; private set; }

        public WaveFormat MediaFormat { get; private set; }

        public short BlockAlign
        {
            get { return MediaFormat.BlockAlign; }
        }

        public int SamplesPerSecond
        {
            get { return MediaFormat.SamplesPerSecond; }
        }
    }
}
