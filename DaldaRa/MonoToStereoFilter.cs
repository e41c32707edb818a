using System;
using System.Collections.Generic;
using System.IO;

namespace DaldaRa
{
    /// <summary>
    /// Converts mono audio to stereo.
    /// </summary>
    public class MonoToStereoFilter : ISoundFilter
    {
        private WaveFormat inputFormat;
        private WaveFormat outputFormat;
        /// <summary>
        /// Reused across calls; it only grows, to the largest request seen.
        /// </summary>
        private byte[] internalBuffer;
        private int len;
        private short blockAlign;
        private EventHandler outputFormatChangedEvent;
        private int bytesToReadFromInput;
        private int totalBytesRead;

        /// <summary>
        /// Sets the input format for the filter.
        /// </summary>
        /// <param name="inputSampleFormat"></param>
        public void SetInputFormat(WaveFormat inputSampleFormat)
        {
            // Does nothing when the format is unchanged, so listeners are not notified without a
            // change.
            if (inputFormat.Equals(inputSampleFormat)) return;
            inputFormat = inputSampleFormat;
            WaveFormat newOutputFormat;
            if (inputFormat.Channels == 1)
            {
                // Same depth and rate with two channels; for 16-bit mono, a 2-byte block becomes 4
                // bytes.
                newOutputFormat = new WaveFormat(2, inputSampleFormat.BitsPerSample, inputSampleFormat.SamplesPerSecond);
            }
            else
            {
                newOutputFormat = inputFormat;
            }
            // Only a real change in output format raises OutputFormatChanged.
            if (newOutputFormat.Equals(outputFormat)) return;
            outputFormat = newOutputFormat;
            if (outputFormatChangedEvent != null) outputFormatChangedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the output format changed.
        /// </summary>
        public event EventHandler OutputFormatChanged
        {
            add
            {
                EventHandler oldHander, newHander;
                // Lock-free add: retries until no other thread has swapped the delegate in
                // between.
                do
                {
                    oldHander = outputFormatChangedEvent;
                    newHander = (EventHandler)Delegate.Combine(oldHander, value);
                } while (oldHander != System.Threading.Interlocked.CompareExchange(ref outputFormatChangedEvent, newHander, oldHander));
            }
            remove
            {
                EventHandler oldHander, newHander;
                do
                {
                    oldHander = outputFormatChangedEvent;
                    newHander = (EventHandler)Delegate.Remove(oldHander, value);
                } while (oldHander != System.Threading.Interlocked.CompareExchange(ref outputFormatChangedEvent, newHander, oldHander));
            }
        }

        /// <summary>
        /// Applies the filter.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <param name="inputSampleBlockCountToProcess"></param>
        /// <returns></returns>
        public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
        {
            blockAlign = inputFormat.BlockAlign;
            bytesToReadFromInput = inputSampleBlockCountToProcess * blockAlign;
            // Zero blocks, or a zero block align, reads nothing and returns 0 blocks.
            if (bytesToReadFromInput == 0) return 0;
            if (internalBuffer == null || internalBuffer.Length < bytesToReadFromInput)
            {
                internalBuffer = new byte[bytesToReadFromInput];
            }
            totalBytesRead = 0;
            // Stream.Read may return fewer bytes than asked, so it loops until the request is
            // filled or input ends.
            do
            {
                len = input.Read(internalBuffer, totalBytesRead, bytesToReadFromInput - totalBytesRead);
                totalBytesRead += len;
            } while (len != 0 && totalBytesRead < bytesToReadFromInput);

            if (inputFormat.Channels != 1)
            {
                output.Write(internalBuffer, 0, totalBytesRead);
            }
            else
            {
                int pos = 0;

                // Each mono block is written twice, as left then right. Ending input may leave a
                // partial block, which is still written whole.
                while (pos < totalBytesRead)
                {
                    output.Write(internalBuffer, pos, blockAlign);
                    output.Write(internalBuffer, pos, blockAlign);
                    pos += blockAlign;
                }
            }
            // Counts whole input blocks consumed; trailing partial bytes are not counted.
            return totalBytesRead / blockAlign;
        }

        /// <summary>
        /// Queries the output length for the specified input length.
        /// </summary>
        /// <param name="inputByteLength"></param>
        /// <returns></returns>
        public long QueryOutputLength(long inputByteLength)
        {
            if (inputFormat.Channels != 1)
            {
                return inputByteLength;
            }
            // Whole mono blocks map to stereo blocks: 10 bytes of 16-bit mono are 5 blocks, giving
            // 20 bytes.
            return (inputByteLength / inputFormat.BlockAlign) * outputFormat.BlockAlign;
        }

        /// <summary>
        /// Queries the input length for the specified output length.
        /// </summary>
        /// <param name="outputByteLength"></param>
        /// <returns></returns>
        public long QueryInputLength(long outputByteLength)
        {
            if (inputFormat.Channels != 1)
            {
                return outputByteLength;
            }
            // Inverse of QueryOutputLength: 20 stereo bytes map back to 10 mono bytes.
            return (outputByteLength * inputFormat.BlockAlign) / outputFormat.BlockAlign;
        }

        /// <summary>
        /// Queries the input sample count for the specified output sample.
        /// </summary>
        /// <param name="outputSampleCount"></param>
        /// <returns></returns>
        public uint QueryInputSampleCount(uint outputSampleCount)
        {
            // A stereo frame holds the same sample instant as its mono frame, so counts are
            // unchanged.
            return outputSampleCount;
        }

        /// <summary>
        /// Queries the output sample count for the specified input sample count.
        /// </summary>
        /// <param name="inputSampleCount"></param>
        /// <returns></returns>
        public uint QueryOutputSampleCount(uint inputSampleCount)
        {
            return inputSampleCount;
        }

        /// <summary>
        /// Gets the input format of the filter.
        /// </summary>
        public WaveFormat InputFormat { get { return inputFormat; } }

        /// <summary>
        /// Gets the output format of the filter.
        /// </summary>
        public WaveFormat OutputFormat { get { return outputFormat; } }
    }
}
