using System;

namespace DaldaRa
{
    /// <summary>
    /// How PCM is encoded to MP3 (constant bitrate).
    /// </summary>
    [Serializable]
    public class Mp3ConversionSettings
    {
        /// <summary>
        /// Constant bitrates of MPEG-1 Layer III; the value is the kbps.
        /// </summary>
        public enum Mp3Bitrate
        {
            Rate32 = 32,
            Rate40 = 40,
            Rate48 = 48,
            Rate56 = 56,
            Rate64 = 64,
            Rate80 = 80,
            Rate96 = 96,
            Rate112 = 112,
            Rate128 = 128,
            Rate160 = 160,
            Rate192 = 192,
            Rate224 = 224,
            Rate256 = 256,
            Rate320 = 320
        }

        public enum Mp3EncodeQuality
        {
            Normal,
            Standard,
            High,
            VeryHigh,
            QTQuality,
            QTGood,
            QTBest
        }

        /// <summary>
        /// Output sample rate; the value is the Hz.
        /// </summary>
        public enum Mp3SampleRate
        {
            Rate44Khz = 44100,
            Rate48Khz = 48000,
            Rate32Khz = 32000
        }

        private Mp3Bitrate bitrate = Mp3Bitrate.Rate128;
        private Mp3SampleRate sampleRate = Mp3SampleRate.Rate44Khz;
        private Mp3EncodeQuality encodeQuality = Mp3EncodeQuality.Normal;

        public Mp3Bitrate Bitrate
        {
            get { return bitrate; }
            set { bitrate = value; }
        }

        public Mp3SampleRate SampleRate
        {
            get { return sampleRate; }
            set { sampleRate = value; }
        }

        public Mp3EncodeQuality EncodeQuality
        {
            get { return encodeQuality; }
            set { encodeQuality = value; }
        }

        /// <summary>
        /// Encodes one (mono) channel, which suits speech.
        /// </summary>
        public bool VoiceEncodeMode { get; set; }

        public bool CopyRight { get; set; }

        public bool IsOriginal { get; set; }

        /// <summary>
        /// Keeps the frequencies the encoder's lowpass filter would cut.
        /// </summary>
        public bool KeepAllFreq { get; set; }

        /// <summary>
        /// Bytes of one MP3 frame without padding: 144 * bitrate / sample rate, e.g. 417 for
        /// 128 kbps at 44.1 kHz.
        /// </summary>
        public int FrameSize
        {
            get { return 144 * (int)bitrate * 1000 / (int)sampleRate; }
        }

        /// <summary>
        /// The LAME quality (0 best .. 9 worst) of EncodeQuality.
        /// </summary>
        internal int LameQuality
        {
            get
            {
                switch (encodeQuality)
                {
                    case Mp3EncodeQuality.High:
                    case Mp3EncodeQuality.QTGood:
                        return 2;
                    case Mp3EncodeQuality.VeryHigh:
                    case Mp3EncodeQuality.QTBest:
                        return 0;
                    default:
                        return 5;
                }
            }
        }
    }
}
