using System;

namespace DaldaRa
{
    /// <summary>
    /// Builds the RIFF/WAVE header pieces of a PCM file: the RIFF and fmt chunks, then any extra
    /// chunks (e.g. bext) written by the caller, then the data chunk preamble.
    /// </summary>
    public static class WaveHelper
    {
        /// <summary>
        /// "RIFF" + size + "WAVE", then "fmt " + 16 + the 16-byte PCM format.
        /// </summary>
        public const int RiffAndFormatChunksLength = 12 + 8 + 16;

        /// <summary>
        /// "data" + size.
        /// </summary>
        public const int DataChunkPreambleLength = 8;

        public static byte[] CreateDataChunkPreamble(long dataBytes)
        {
            byte[] buffer = new byte[DataChunkPreambleLength];
            Helper.WriteString(buffer, 0, "data");
            Helper.WriteNumber(buffer, 4, 4, dataBytes);
            return buffer;
        }

        /// <summary>
        /// The RIFF size counts everything after its own field: "WAVE", the fmt chunk, the extra
        /// chunks, the data preamble and the data.
        /// </summary>
        public static byte[] CreateRiffAndFormatChunks(long dataBytes, int extraChunksBytes, int samplesPerSecond, short channels, short bitsPerSample)
        {
            byte[] buffer = new byte[RiffAndFormatChunksLength];
            short blockAlign = (short)(channels * bitsPerSample / 8);

            Helper.WriteString(buffer, 0, "RIFF");
            Helper.WriteNumber(buffer, 4, 4, 4 + 8 + 16 + extraChunksBytes + DataChunkPreambleLength + dataBytes);
            Helper.WriteString(buffer, 8, "WAVE");
            Helper.WriteString(buffer, 12, "fmt ");
            Helper.WriteNumber(buffer, 16, 4, 16);
            Helper.WriteNumber(buffer, 20, 2, 1); // PCM
            Helper.WriteNumber(buffer, 22, 2, channels);
            Helper.WriteNumber(buffer, 24, 4, samplesPerSecond);
            Helper.WriteNumber(buffer, 28, 4, samplesPerSecond * blockAlign);
            Helper.WriteNumber(buffer, 32, 2, blockAlign);
            Helper.WriteNumber(buffer, 34, 2, bitsPerSample);
            return buffer;
        }
    }
}
