using System;

namespace DaldaRa
{
    /// <summary>
    /// Format details of a parsed wave (RIFF/WAVE PCM) media.
    /// </summary>
    public class WaveFormatInfo : IMediaFormatInfo
    {
        private Channels channels;
        private int bitsPerSample;
        private int samplesPerSecond;
        private int formatTag;
        private Chunk[] chunks;

        /// <param name="formatTag">The fmt chunk's format tag; 1 is PCM.</param>
        public WaveFormatInfo(Channels channels, int bitsPerSample, int samplesPerSecond, int formatTag, Chunk[] chunks)
        {
            this.channels = channels;
            this.bitsPerSample = bitsPerSample;
            this.samplesPerSecond = samplesPerSecond;
            this.formatTag = formatTag;
            this.chunks = chunks;
        }

        public int SamplesPerSecond
        {
            get { return samplesPerSecond; }
        }

        public int BitsPerSample
        {
            get { return bitsPerSample; }
        }

        public Channels Channels
        {
            get { return channels; }
        }

        public int FormatTag
        {
            get { return formatTag; }
        }

        public short BlockAlign
        {
            get { return (short)((int)channels * bitsPerSample / 8); }
        }

        public int ByteRate
        {
            get { return samplesPerSecond * BlockAlign; }
        }

        public string FormatExtension
        {
            get { return "WAV"; }
        }

        /// <summary>
        /// Length of the data chunk, set by the parser.
        /// </summary>
        public TimeSpan Duration
        {
            get;
            internal set;
        }

        public Chunk[] Chunks
        {
            get { return chunks; }
        }
    }

    /// <summary>
    /// Format details of a parsed MPEG audio media, read from its first frame header.
    /// </summary>
    public class MP3FormatInfo : IMediaFormatInfo
    {
        public MP3FormatInfo(MpegAudioVersionID version, MpegLayer layer, MpegChannelMode channelMode, int bitrate, int samplesPerSecond, TimeSpan duration)
        {
            Version = version;
            Layer = layer;
            ChannelMode = channelMode;
            Bitrate = bitrate;
            SamplesPerSecond = samplesPerSecond;
            Duration = duration;
        }

        public MpegAudioVersionID Version { get; private set; }
        public MpegLayer Layer { get; private set; }
        public MpegChannelMode ChannelMode { get; private set; }

        /// <summary>
        /// Bits per second, e.g. 128000.
        /// </summary>
        public int Bitrate { get; private set; }

        public int SamplesPerSecond { get; private set; }

        /// <summary>
        /// Bits of the decoded samples.
        /// </summary>
        public int BitsPerSample
        {
            get { return 16; }
        }

        public string FormatExtension
        {
            get { return "MP3"; }
        }

        public TimeSpan Duration { get; private set; }

        public Channels Channels
        {
            get { return ChannelMode == MpegChannelMode.Mono ? Channels.Mono : Channels.Stereo; }
        }

        public Chunk[] Chunks
        {
            get { return new Chunk[0]; }
        }
    }
}
