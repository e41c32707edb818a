/*
 * Fills ASIO output channels from bound streams, one buffer half per call. For each binding it
 * reads one half's worth of interleaved PCM into a scratch MemoryStream. It then writes each
 * sample into the high-order bytes of the 4-byte Int32LSB slots of that channel's first pack's
 * host buffer, copying each slot to any further packs on the same channel. Samples go through a
 * sine-shaped gain that ramps up from silence, and ramps back down once ShouldProcessSamples turns
 * false. After the last slot is written, each buffer is pushed to the sound card, and streams can
 * be closed automatically when the processor stops.
 */
using System;
using DaldaRa.ManagedAsio;
using System.IO;

namespace DaldaRa
{
    public class AsioOutputProcessor : AsioProcessor
    {
        #region Members

        /// <summary>
        /// Byte offset inside each hardware slot where the first source byte is written (see
        /// constructor).
        /// </summary>
        int startPos;
        /// <summary>
        /// Bytes per source sample in the bound stream, from the constructor's bitsPerSample.
        /// </summary>
        int bytesToRead;
        /// <summary>
        /// Byte stride of one hardware sample slot, despite the name; both loop positions advance
        /// by it.
        /// </summary>
        int hardwareBitsPerSample;
        byte[] hostBuffer;
        ChannelStreamBinding s;
        bool fillSoundcardBuffer;
        int bytesRead;
        bool autoCloseStreamsOnStop;
        /// <summary>
        /// Fade gain position from 0 to 1, stepped by 1/9600 per written channel sample; 0 means
        /// silent, 1 means full level.
        /// </summary>
        float antiAliaseFactor;
        /// <summary>
        /// Scratch buffer holding one buffer half of stream bytes; grown on demand and never
        /// shrunk.
        /// </summary>
        MemoryStream streamReadBuffer;
        /// <summary>
        /// sum, tempInt and powHolder are scratch values reused across calls to ProcessSamples.
        /// </summary>
        double sum;
        int tempInt;
        long powHolder = 1;
        /// <summary>
        /// True while processing has been turned off but the gain is still ramping down toward
        /// zero.
        /// </summary>
        bool fallingAntiAliase;

        #endregion

        #region Constructors

        /// <summary>
        /// Rejects any pack that is not Int32LSB or that is an input channel, before any buffer is
        /// set up.
        /// </summary>
        internal AsioOutputProcessor(ChannelStreamBinding[] streams, short bitsPerSample)
            : base(streams, bitsPerSample)
        {
            foreach (InputOutputChannelPack p in Packs)
            {
                if (p.SampleType != SampleType.Int32LSB)
                {
                    throw new NotSupportedException("Sample type: " + p.SampleType.ToString() + " is not supported.");
                }

                if (p.IsInput)
                {
                    throw new ArgumentException("An input type channel, cannot be passed to the player.");
                }
            }

            // Places the source bytes in the most significant bytes of the little-endian 4-byte
            // slot: 24-bit gives offset 1 and writes bytes 1..3, 16-bit gives offset 2 and writes
            // bytes 2..3.
            startPos = -bitsPerSample / 8 + 4;
            bytesToRead = bitsPerSample / 8;
            // Buffer-half byte length divided by samples per half gives the byte size of one
            // hardware sample.
            hardwareBitsPerSample = AsioAudioManager.BufferHalfByteLength / AsioAudioManager.SamplesInEachBufferHalf;

            // Initial capacity is one buffer half; ProcessSamples enlarges it with SetLength when
            // a binding needs more.
            streamReadBuffer = new MemoryStream(AsioAudioManager.BufferHalfByteLength);
        }

        #endregion

        #region Properties

        public bool AutoCloseStreamsOnStop
        {
            set { autoCloseStreamsOnStop = value; }
            get { return autoCloseStreamsOnStop; }
        }

        #endregion

        #region Overridden Methods

        protected override void ProcessSamples(int doubleBufferIndex, bool directProcess)
        {
            // When processing is off, the method keeps running only to finish a fade-out; once the
            // gain is zero it returns without touching any buffer.
            if (!ShouldProcessSamples)
            {
                if (antiAliaseFactor > 0)
                {
                    fallingAntiAliase = true;
                }
                else
                {
                    fallingAntiAliase = false;
                    return;
                }
            }
            else
            {
                fallingAntiAliase = false;
            }

            // Reset each call; it becomes true only at the last slot of the half, so cards are
            // written once per call.
            fillSoundcardBuffer = false;

            for (int i = 0; i < bindingStreamsValues.Length; i++)
            {
                s = bindingStreamsValues[i];

                // Stream bytes needed for one buffer half, e.g. 2 channels × 512 samples × 3 bytes
                // = 3072; zero when the binding has no channels.
                tempInt = s.BoundChannels.Length * AsioAudioManager.SamplesInEachBufferHalf * bytesToRead;

                if (tempInt != 0)
                {
                    // GetBuffer exposes the underlying array, so the length must cover tempInt
                    // before Read writes into it.
                    if (streamReadBuffer.Length < tempInt)
                    {
                        streamReadBuffer.SetLength(tempInt);
                    }
                    streamReadBuffer.Position = 0;

                    if (s.UnderlyingStream.CanRead)
                    {
                        bytesRead = s.UnderlyingStream.Read(streamReadBuffer.GetBuffer(), 0, tempInt);

                        // A short read zero-fills the remainder, so bytes left over from the
                        // previous half are never played.
                        if (bytesRead < tempInt)
                        {
                            Array.Clear(streamReadBuffer.GetBuffer(), bytesRead, (tempInt - bytesRead));
                        }
                    }
                    else
                    {
                        // An unreadable stream is treated as silence, and the gain is reset so
                        // later audio fades in from zero.
                        bytesRead = 0;
                        antiAliaseFactor = 0f;
                    }
                    
                    // hbytePos is the write position inside the current slot; mbytePos is the
                    // slot's start, used to detect the last slot and for copies to extra packs.
                    for (int hbytePos = startPos, mbytePos = 0;
                        hbytePos < AsioAudioManager.BufferHalfByteLength; 
                        )
                    {
                        // The last slot begins one stride before the end of the half; reaching it
                        // means this pass completes the buffer.
                        if (mbytePos == AsioAudioManager.BufferHalfByteLength - hardwareBitsPerSample)
                        {
                            fillSoundcardBuffer = true;
                        }

                        // The stream is interleaved, so each slot reads one sample per bound
                        // channel, in channel order.
                        for (int j = 0; j < s.BoundChannels.Length; j++)
                        {
                            // A channel with no packs still consumes its bytes, keeping the
                            // interleave aligned for the channels after it.
                            if (s.BoundChannels[j].Length == 0) { streamReadBuffer.Position += bytesToRead; continue; }
                            // Only the first pack is written from the stream; any other packs
                            // receive copies of it below.
                            hostBuffer = s.BoundChannels[j][0].HostBuffer;

                            if (bytesRead == 0)
                            {
                                // With no data read, the whole host buffer is cleared instead of
                                // reading, giving silence.
                                Array.Clear(hostBuffer, 0, hostBuffer.Length);
                            }
                            else
                            {
                                streamReadBuffer.Read(hostBuffer, hbytePos, bytesToRead);
                            }

                            // A position past bytesRead means this sample came from the
                            // zero-filled tail; the gain drops to 0 so the next real audio fades
                            // in.
                            if (streamReadBuffer.Position > bytesRead)
                            {
                                // ie. we are passed the file position limit.
                                antiAliaseFactor = 0f;
                            }
                            else if (antiAliaseFactor < 1f || (fallingAntiAliase && antiAliaseFactor > 0f))
                            { 
                                // Gain g = (sin(π(2f−1)/2)+1)/2 follows an S-curve: f=0 gives 0,
                                // f=0.5 gives 0.5, f=1 gives 1.
                                sum = 0;

                                // Top byte ≥128 marks a negative two's-complement sample. Its
                                // unsigned value and powHolder = 256^n are built, then powHolder −
                                // g·(powHolder − value) is stored. For 16-bit −256 (65280) with
                                // g=0.5 this gives 65536 − 128 = 65408, which is −128.
                                if (hostBuffer[hbytePos + bytesToRead - 1] >= 128)
                                {
                                    // not nice but that's the only way to copy.
                                    powHolder = 1;
                                    for (int k = hbytePos + bytesToRead - 1; k >= hbytePos; k--)
                                    {
                                        sum = sum * 256 + hostBuffer[k];
                                        powHolder *= 256;
                                    }

                                    sum = powHolder - (powHolder - sum) * (Math.Sin(Math.PI * (2f * antiAliaseFactor - 1) / 2d) + 1d) / 2f;
                                    // Writes the scaled value back least significant byte first,
                                    // matching the little-endian slot layout.
                                    for (int k = hbytePos; k < hbytePos + bytesToRead; k++)
                                    {
                                        hostBuffer[k] = (byte)(sum % 256);
                                        sum /= 256;
                                    }
                                }
                                else
                                {
                                    // not nice but that's the only way to copy.
                                    for (int k = hbytePos + bytesToRead - 1; k >= hbytePos; k--)
                                    {
                                        // For a non-negative sample, scaling each byte by g while
                                        // accumulating equals scaling the whole value by g, since
                                        // the sum is linear.
                                        sum = sum * 256 + (Math.Sin(Math.PI * (2f * antiAliaseFactor - 1) / 2d) + 1d) / 2f * hostBuffer[k];
                                    }
                                    for (int k = hbytePos; k < hbytePos + bytesToRead; k++)
                                    {
                                        hostBuffer[k] = (byte)(sum % 256);
                                        sum /= 256;
                                    }
                                }
                                // The gain moves one step per channel sample and is clamped to
                                // [0,1]. A full ramp is 9600 steps, which is 4800 frames of a
                                // stereo stream.
                                if (fallingAntiAliase)
                                {
                                    antiAliaseFactor -= (1f / 9600);
                                    if (antiAliaseFactor < 0)
                                    {
                                        antiAliaseFactor = 0;
                                    }
                                }
                                else
                                {
                                    antiAliaseFactor += (1f / 9600);
                                    if (antiAliaseFactor > 1)
                                    {
                                        antiAliaseFactor = 1;
                                    }
                                }
                            }

                            // After the last slot, the complete host buffer is copied into the
                            // card's buffer for this double-buffer index.
                            if (fillSoundcardBuffer)
                            {
                                s.BoundChannels[j][0].FillSoundcardBuffer(doubleBufferIndex);
                            }

                            for (int k = 1; k < s.BoundChannels[j].Length; k++)
                            {
                                // Copies the whole slot just written, including its low bytes,
                                // from the first pack into each extra pack bound to the same
                                // channel.
                                Array.Copy(hostBuffer, mbytePos, s.BoundChannels[j][k].HostBuffer, mbytePos, hardwareBitsPerSample);
                                if (fillSoundcardBuffer)
                                {
                                    s.BoundChannels[j][k].FillSoundcardBuffer(doubleBufferIndex);
                                }
                            }
                        }

                        // Both positions advance one slot, so hbytePos keeps its offset inside
                        // each slot.
                        hbytePos += hardwareBitsPerSample;
                        mbytePos += hardwareBitsPerSample;
                    }
                }
            }
        }

        protected override void OnStatusChanged()
        {
            // Base handling runs first; on Stopped with AutoCloseStreamsOnStop set, every binding
            // is closed.
            base.OnStatusChanged();

            if (Status == ProcessorStatus.Stopped && autoCloseStreamsOnStop)
            {
                foreach (var p in bindingStreamsValues)
                {
                    p.Close();
                }
            }
        }

        #endregion
    }
}
