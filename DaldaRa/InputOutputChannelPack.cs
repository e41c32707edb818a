/*
 * Pairs one ASIO channel's native double buffer with a managed host byte buffer. It copies between
 * them for a given buffer-half index and can clear either side. After every copy in either
 * direction, the host buffer is also passed to a meter when one has been requested. Packs are
 * equal when they share direction and channel number.
 */
using System;
using DaldaRa.ManagedAsio;

namespace DaldaRa
{
    public class InputOutputChannelPack : IEquatable<InputOutputChannelPack>
    {
        #region Constructors
 
        public InputOutputChannelPack(BufferInfo bfInfo, SampleType sampleType, int hostBufferLength)
        {
            // Host buffer size comes from the caller and sets the byte count of every copy and
            // clear.
            hostBuffer = new byte[hostBufferLength];
            bufferInfo = bfInfo;
            SampleType = sampleType;
            IsEngaged = false;
            meterOutput = null;
        }

        #endregion

        #region Members

        private MeterOutput meterOutput;
        private BufferInfo bufferInfo;
        public SampleType SampleType;
        public bool IsEngaged;
        private byte[] hostBuffer;

        #endregion

        #region Properties

        public bool IsInput
        {
            get { return bufferInfo.IsInput; }
        }

        public int ChannelNumber
        {
            get { return bufferInfo.ChannelNum; }
        }

        public byte[] HostBuffer
        {
            get { return hostBuffer; }
        }

        #endregion

        #region Methods

        public void FillHostBuffer(int doubleBufferIndex)
        {
            // Native buffer → host buffer for the given half; the meter then sees the incoming
            // data.
            ManagedAsio.ManagedAsio.Copy(bufferInfo.GetBufferPointer(doubleBufferIndex),
                hostBuffer, 0, hostBuffer.Length);

            CopyHostBufferToMeter(doubleBufferIndex);
        }

        public void FillSoundcardBuffer(int doubleBufferIndex)
        {
            // Host buffer → native buffer, the reverse of FillHostBuffer.
            ManagedAsio.ManagedAsio.Copy(hostBuffer,
                bufferInfo.GetBufferPointer(doubleBufferIndex), 0, hostBuffer.Length);

            CopyHostBufferToMeter(doubleBufferIndex);
        }

        private void CopyHostBufferToMeter(int doubleBufferIndex)
        {
            if (meterOutput != null)
            {
                meterOutput.WriteToBufferHalf(hostBuffer, 0, AsioAudioManager.SamplesInEachBufferHalf, 1, 4);
            }
        }

        public void ClearSoundcardBuffer(int doubleBufferIndex)
        {
            // Clears only the native half at this index; the host buffer keeps its contents.
            ManagedAsio.ManagedAsio.ClearPointerArray(bufferInfo.GetBufferPointer(doubleBufferIndex), hostBuffer.Length);
        }

        public void ClearHostBuffer()
        {
            Array.Clear(hostBuffer, 0, hostBuffer.Length);
        }

        public MeterOutput GetMeterOutput(int bytesPerSample, int windowLengthSampleCount)
        {
            // Each call replaces any earlier meter, so only the latest one receives data; its rate
            // is fixed at 48000.
            meterOutput = new MeterOutput();
            meterOutput.SetParameters(bytesPerSample, 48000, AsioAudioManager.SamplesInEachBufferHalf, windowLengthSampleCount);

            return meterOutput;
        }

        #endregion

        #region IEquatable<InputOutputChannelPack> Members

        public bool Equals(InputOutputChannelPack other)
        {
            // other is dereferenced, so it must not be null.
            return IsInput == other.IsInput && other.ChannelNumber == ChannelNumber;
        }

        #endregion
    }
}
