using System;
using DaldaRa;

namespace AudioLogger.Common
{
    /// <summary>
    /// How a radio's MP3 is encoded. Equal settings need no new encoder.
    /// </summary>
    [Serializable]
    public class Mp3Settings
    {
        public Mp3ConversionSettings.Mp3Bitrate Bitrate { get; set; }
        public Mp3ConversionSettings.Mp3EncodeQuality EncodeQuality { get; set; }
        public bool VoiceEncodeMode { get; set; }

        public override bool Equals(object obj)
        {
            Mp3Settings other = obj as Mp3Settings;
            return other != null && other.Bitrate == Bitrate && other.EncodeQuality == EncodeQuality && other.VoiceEncodeMode == VoiceEncodeMode;
        }

        public override int GetHashCode()
        {
            // Equal settings give equal hashes. Bitrate 5, quality 2 and voice mode on give
            // (5*31+2)*2+1 = 315.
            return ((int)Bitrate * 31 + (int)EncodeQuality) * 2 + (VoiceEncodeMode ? 1 : 0);
        }
    }
}
