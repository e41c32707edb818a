using System;

namespace DaldaRa
{
    /// <summary>
    /// Format of PCM samples. A value type: filters compare default (all zero) formats with Equals
    /// and never test for null.
    /// </summary>
    [Serializable]
    public struct WaveFormat
    {
        private short channels;
        private short bitsPerSample;
        private int samplesPerSecond;

        public WaveFormat(short channels, short bitsPerSample, int samplesPerSecond)
        {
            this.channels = channels;
            this.bitsPerSample = bitsPerSample;
            this.samplesPerSecond = samplesPerSecond;
        }

        public short Channels
        {
            get { return channels; }
        }

        public short BitsPerSample
        {
            get { return bitsPerSample; }
        }

        public int SamplesPerSecond
        {
            get { return samplesPerSecond; }
        }

        /// <summary>
        /// Bytes of one sample frame over all channels, e.g. 6 for 24-bit stereo.
        /// </summary>
        public short BlockAlign
        {
            get { return (short)(channels * bitsPerSample / 8); }
        }

        /// <summary>
        /// Bytes per second, e.g. 288000 for 24-bit stereo at 48 kHz.
        /// </summary>
        public int ByteRate
        {
            get { return samplesPerSecond * BlockAlign; }
        }

        public override string ToString()
        {
            return string.Format("{0} Hz, {1} bit, {2} ch", samplesPerSecond, bitsPerSample, channels);
        }
    }
}
