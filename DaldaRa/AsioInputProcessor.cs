/*
 * Records ASIO input channels into output streams. The constructor accepts only input packs with
 * the Int32LSB sample type and derives the byte offsets used to cut each 32-bit slot down to the
 * requested bit depth. On each buffer half, ProcessSamples fills every pack's host buffer,
 * optionally copies it to PFL output packs for monitoring, then interleaves the channels bound to
 * each stream into one reused byte buffer and writes it out. A failed write stops the processor
 * and raises DestinationWriteFailed. The recorded-sample count is reset only when processing
 * restarts from the Stopped state.
 */
using System;
using System.Collections.Generic;

namespace DaldaRa
{
    public class AsioInputProcessor : AsioProcessor
    {
        /// <summary>
        /// Keyed by the output pack, with the input pack it monitors as the value, so each output
        /// plays at most one input.
        /// </summary>
        private Dictionary<InputOutputChannelPack, InputOutputChannelPack> pflChannels = new Dictionary<InputOutputChannelPack, InputOutputChannelPack>();

        //Read head of bufferHalfByteLength
        private int startPos;

        //Amount of bytes to jump ahead to see next sample
        private int len;

        //Amount of bytes to write on each channel
        private int bytesToWrite;
        private int processedSamples;
        private bool pflEnabled;
        private int validLengthInBuffer;
        private byte[] buffer;

        private BWFChunk bwfInfo = new BWFChunk(48000);

        internal AsioInputProcessor(ChannelStreamBinding[] streams, short bitsPerSample) :
            base(streams, bitsPerSample)
        {
            foreach (InputOutputChannelPack p in Packs)
            {
                if (p.SampleType != ManagedAsio.SampleType.Int32LSB)
                {
                    throw new NotSupportedException("Sample type: " + p.SampleType + " is not supported.");
                }

                if (!p.IsInput)
                {
                    throw new ArgumentException("An output type channel, cannot be passed to the recorder.");
                }
            }

            // Int32LSB stores the most significant byte last, so skipping the low bytes keeps the
            // top ones: 24 bits gives 4 - 3 = 1, 16 bits gives 2, and 32 bits gives 0.
            startPos = (-bitsPerSample) / 8 + 4;
            // Byte stride between consecutive samples in a host buffer half.
            len = AsioAudioManager.BufferHalfByteLength / AsioAudioManager.SamplesInEachBufferHalf;
            // For example, 24 bits gives 3 bytes taken from each slot.
            bytesToWrite = bitsPerSample / 8;
        }

        public int BwfCodingHistoryLength
        {
            get
            {
                return bwfInfo.CodingHistoryLength;
            }
            set
            {
                bwfInfo.CodingHistoryLength = value;
            }
        }

        public int WaveAndFormatChunksLength
        {
            get
            {
                return WaveHelper.RiffAndFormatChunksLength;
            }
        }

        public int DataChunkPreableLength
        {
            get
            {
                return WaveHelper.DataChunkPreambleLength;
            }
        }

        public int BwfChunkLength
        {
            get { return bwfInfo.ChunkSize; }
        }


        public int RecordedSamples
        {
            get
            {
                return processedSamples;

            }
        }

        public bool PflEnabled
        {
            get { return pflEnabled; }
            set { pflEnabled = value; }
        }

        private int bufferWriteHead;
        event EventHandler destinationWriteFailed;

        protected override void ProcessSamples(int doubleBufferIndex, bool directProcess)
        {
            if (!ShouldProcessSamples) { return; }

            //Fill host buffers
            for (int i = 0; i < Packs.Length; i++)
            {
                Packs[i].FillHostBuffer(doubleBufferIndex);

                if (pflEnabled)
                {
                    // Every output mapped to the current input gets a byte copy of its host
                    // buffer, which is then pushed to the soundcard in the same callback.
                    foreach (InputOutputChannelPack pack in pflChannels.Keys)
                    {
                        if (pflChannels[pack].Equals(Packs[i]))
                        {
                            Array.Copy(Packs[i].HostBuffer, pack.HostBuffer, pack.HostBuffer.Length);
                            pack.FillSoundcardBuffer(doubleBufferIndex);
                        }
                    }
                }
            }

            for (int j = 0; j < bindingStreamsValues.Length; j++)
            {
                // For example, 2 bound channels, 256 samples per half and 3 bytes per sample give
                // 2 * 256 * 3 = 1536 bytes.
                validLengthInBuffer = bindingStreamsValues[j].BoundChannels.Length *
                     (AsioAudioManager.SamplesInEachBufferHalf * bytesToWrite);

                // The buffer only ever grows, so it is reused across callbacks and only the first
                // validLengthInBuffer bytes are meaningful.
                if (buffer == null || buffer.Length < validLengthInBuffer)
                {
                    buffer = new byte[validLengthInBuffer];
                }

                bufferWriteHead = 0;
                for (int i = startPos; i < AsioAudioManager.BufferHalfByteLength; i += len)
                {
                    // Counting only while filling the first stream makes processedSamples advance
                    // once per sample frame, however many streams are bound.
                    if (j == 0)
                    {
                        processedSamples++;
                    }

                    for (int k = 0; k < bindingStreamsValues[j].BoundChannels.Length; k++)
                    {
                        // For each sample position, the bytes of every bound channel are written
                        // in turn, producing frame-interleaved output.
                        Array.Copy(bindingStreamsValues[j].BoundChannels[k][0]
                            .HostBuffer,
                            i,
                            buffer,
                            bufferWriteHead,
                            bytesToWrite);
                        bufferWriteHead += bytesToWrite;
                    }
                }

                try
                {
                    // On any exception the processor stops, subscribers are notified, and the
                    // remaining streams are skipped for this callback.
                    bindingStreamsValues[j].UnderlyingStream.Write(buffer, 0, validLengthInBuffer);
                }
                catch
                {
                    Status = ProcessorStatus.Stopped;
                    OnDestinationWriteFailed();

                    break;
                }

            }
        }

        protected override void OnStatusChanged()
        {
            base.OnStatusChanged();
        }

        protected override void OnPreStatusChange(ProcessorStatus preState, ProcessorStatus nextState)
        {
            base.OnPreStatusChange(preState, nextState);
            // Other transitions into Processing keep the running count.
            if (nextState == ProcessorStatus.Processing && preState == ProcessorStatus.Stopped)
            {
                processedSamples = 0;
            }
        }

        /// <summary>
        /// Adds a pfl channel to the list of PFL channels that should be processed. Every sample recorded
        /// on inputChannel should be passed to outputchannel to be heard.
        /// </summary>
        /// <param name="inputChannel"></param>
        /// <param name="outputChannel"></param>
        public void AddPflChannel(InputOutputChannelPack inputChannel, InputOutputChannelPack outputChannel)
        {
            // A new input for the same output replaces the old one. The map is read on the audio
            // thread without a lock, so a changed copy replaces it instead of editing it in place.
            Dictionary<InputOutputChannelPack, InputOutputChannelPack> updated = new Dictionary<InputOutputChannelPack, InputOutputChannelPack>(pflChannels);
            // The indexer overwrites any existing entry for outputChannel instead of throwing on a
            // duplicate key.
            updated[outputChannel] = inputChannel;
            pflChannels = updated;
        }

        /// <summary>
        /// Removes a pfl channel from the list. Must be called when AsioConverter is not running!
        /// </summary>
        /// <param name="inputChannel"></param>
        /// <param name="outputChannel"></param>
        public void RemovePflChannel(InputOutputChannelPack inputChannel, InputOutputChannelPack outputChannel)
        {
            // The entry is found by outputChannel alone, since that is the map key.
            pflChannels.Remove(outputChannel);
        }

        public event EventHandler DestinationWriteFailed
        {
            add
            {
                destinationWriteFailed += value;
            }
            remove
            {
                destinationWriteFailed -= value;
            }
        }

        /// <summary>
        /// Raises the event to any handlers attached through DestinationWriteFailed, and does
        /// nothing when there are none.
        /// </summary>
        public void OnDestinationWriteFailed()
        {
            if (destinationWriteFailed != null)
            {
                destinationWriteFailed(this, EventArgs.Empty);
            }
        }
    }
}
