using System;
using System.Text;

namespace DaldaRa
{
    /// <summary>
    /// Reads and writes the ASCII text and little-endian number fields of RIFF chunks.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Writes the string as ASCII bytes at offset, with no terminator.
        /// </summary>
        public static void WriteString(byte[] buffer, int offset, string value)
        {
            Encoding.ASCII.GetBytes(value, 0, value.Length, buffer, offset);
        }

        /// <summary>
        /// Writes the low size bytes of value at offset, least significant byte first.
        /// </summary>
        public static void WriteNumber(byte[] buffer, int offset, int size, long value)
        {
            for (int i = 0; i < size; i++)
            {
                buffer[offset + i] = (byte)(value & 0xFF);
                value >>= 8;
            }
        }

        public static string ExtractString(byte[] buffer, int offset, int length)
        {
            return Encoding.ASCII.GetString(buffer, offset, length);
        }

        /// <summary>
        /// Reads length bytes at offset as an unsigned little-endian number.
        /// </summary>
        public static long ExtractNumberFromRange(byte[] buffer, int offset, int length)
        {
            long value = 0;
            for (int i = length - 1; i >= 0; i--)
            {
                value = (value << 8) | buffer[offset + i];
            }
            return value;
        }
    }
}
