/*
 * Halves the sample rate by decimation, keeping the first block of every pair of input sample
 * blocks and dropping the second with no filtering. The output format keeps channels and bit depth
 * at half the rate, and OutputFormatChanged fires when that format changes. The query methods
 * convert byte lengths and sample counts between the input and output sides.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace DaldaRa
{
    public class SampleRateHalferFilter : ISoundFilter
    {
        private WaveFormat inputFormat;
        private WaveFormat outputFormat;

        byte[] internalBuffer;
        int len;
        EventHandler outputFormatChangedEvent;
        /// <summary>
        /// Scratch values reused across Apply calls.
        /// </summary>
        int bytesToReadFromInput;
        int totalBytesRead;

        #region ISoundFilter Members

        public void SetInputFormat(WaveFormat inputSampleFormat)
        {
            // The same input format changes nothing and raises no event.
            if (inputFormat.Equals(inputSampleFormat))
            {
                return;
            }
            inputFormat = inputSampleFormat;

            // For example, 96000 Hz input gives a 48000 Hz output format.
            WaveFormat newFormat = new WaveFormat(inputSampleFormat.Channels, inputSampleFormat.BitsPerSample, inputSampleFormat.SamplesPerSecond / 2);

            // The event fires only when the derived output format actually differs.
            if (!newFormat.Equals(outputFormat))
            {
                outputFormat = newFormat;
                if (outputFormatChangedEvent != null)
                {
                    outputFormatChangedEvent(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler OutputFormatChanged
        {
            add
            {
                EventHandler handler;
                EventHandler orgHandler;

                do
                {
                    // The CompareExchange loop retries if another thread changed the handler list
                    // in between.
                    orgHandler = outputFormatChangedEvent;
                    handler = (EventHandler)Delegate.Combine(orgHandler, value);
                }
                while (orgHandler != System.Threading.Interlocked.CompareExchange(ref outputFormatChangedEvent, handler, orgHandler));
            }
            remove
            {
                EventHandler handler;
                EventHandler orgHandler;

                do
                {
                    orgHandler = outputFormatChangedEvent;
                    handler = (EventHandler)Delegate.Remove(orgHandler, value);
                }
                while (orgHandler != System.Threading.Interlocked.CompareExchange(ref outputFormatChangedEvent, handler, orgHandler));
            }
        }

        public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
        {
            // Rounds the count down to even so blocks come in pairs, e.g. 7 → 6.
            inputSampleBlockCountToProcess = inputSampleBlockCountToProcess - (inputSampleBlockCountToProcess & 1);
            bytesToReadFromInput = inputSampleBlockCountToProcess * inputFormat.BlockAlign;

            // A request for 0 or 1 block reads nothing and returns 0.
            if (bytesToReadFromInput == 0)
            {
                return 0;
            }

            // The read buffer grows to the largest request so far and is reused.
            if (internalBuffer == null || internalBuffer.Length < bytesToReadFromInput)
            {
                internalBuffer = new byte[bytesToReadFromInput];
            }

            totalBytesRead = 0;
            // Keeps reading until the requested bytes arrive or the input returns 0.
            do
            {
                len = input.Read(internalBuffer, totalBytesRead,
                    bytesToReadFromInput - totalBytesRead);
                totalBytesRead += len;
            }
            while (len != 0 && totalBytesRead < bytesToReadFromInput);

            // Steps two blocks at a time, writing the first block of each pair.
            for (int i = 0; i < totalBytesRead; i += inputFormat.BlockAlign * 2)
            { 
                output.Write(internalBuffer, i, inputFormat.BlockAlign);
            }

            // Returns output blocks as whole pairs read, e.g. 24 bytes at BlockAlign 4 → 6 blocks
            // → 3.
            return totalBytesRead / (2 * inputFormat.BlockAlign);
        }

        public long QueryOutputLength(long inputByteLength)
        {
            // Bytes → input blocks → output blocks → bytes, e.g. 48 bytes at BlockAlign 4 → 12 → 6
            // → 24.
            return QueryOutputSampleCount((uint)(inputByteLength / inputFormat.BlockAlign)) *
                outputFormat.BlockAlign;
        }

        public long QueryInputLength(long outputByteLength)
        {
            return QueryInputSampleCount((uint)(outputByteLength / outputFormat.BlockAlign)) *
                            inputFormat.BlockAlign;
        }

        public uint QueryInputSampleCount(uint outputSampleCount)
        {
            // Every output block needs two input blocks.
            return outputSampleCount * 2;
        }

        public uint QueryOutputSampleCount(uint inputSampleCount)
        {
            // Rounds up, so an odd block counts as one output block, e.g. 7 → 4.
            return (inputSampleCount / 2) + (inputSampleCount & 1);
        }


        #region Properties

        public WaveFormat InputFormat
        {
            get
            {
                return inputFormat;
            }
        }

        public WaveFormat OutputFormat
        {
            get
            {
                return outputFormat;
            }
        }

        #endregion

        #endregion
    }
}
