using System;
using System.Threading;
using DaldaRa.ManagedDirectX;

namespace DaldaRa
{
    /// <summary>
    /// Monitor that plays on a DirectSound output: a looping secondary buffer of two halves,
    /// each refilled from the monitor's input when the other starts playing.
    /// </summary>
    public class DirectSoundMonitor : Monitor
    {
        const int bufferHalfSampleSize = 4096;

        PlaybackDevice dxDevice;
        SecondaryBuffer secondaryBuffer;
        int bufferHalfLength;
        byte[] buffer;
        volatile bool disposed;
        AutoResetEvent[] halfDoneEvents = new AutoResetEvent[] { new AutoResetEvent(false), new AutoResetEvent(false) };

        public DirectSoundMonitor(Channel channel, WaveFormat format, int bufferSize, IntPtr ownerHandle)
            : base(channel, format, bufferSize, ownerHandle)
        {
            // An empty Guid selects the default playback device.
            Guid deviceGuid = ((DirectSoundChannel)channel).DeviceGuid;
            dxDevice = deviceGuid.Equals(Guid.Empty) ? new PlaybackDevice() : new PlaybackDevice(deviceGuid);
            dxDevice.SetCooperativeLevel(ownerHandle, CooprativeLevel.Normal);
        }

        public DirectSoundMonitor(Channel channel, WaveFormat format, IntPtr ownerHandle)
            : this(channel, format, DefaultBufferSize, ownerHandle)
        {
        }

        protected override void OnEnableChanged(EventArgs e)
        {
            if (Enabled)
            {
                // The buffer is made on the first enable, so a monitor never enabled opens no output.
                if (secondaryBuffer == null)
                {
                    CreateSecondaryBuffer();
                }
                Array.Clear(buffer, 0, bufferHalfLength);
                secondaryBuffer.Write(0, buffer, 0, bufferHalfLength);
                secondaryBuffer.Write(bufferHalfLength, buffer, 0, bufferHalfLength);
                secondaryBuffer.SetPosition(0);
                secondaryBuffer.Play(0, true);
            }
            else if (secondaryBuffer != null)
            {
                secondaryBuffer.Stop();
            }
            base.OnEnableChanged(e);
        }

        private void CreateSecondaryBuffer()
        {
            WaveFormat format = Format;
            SecondaryBufferDescription description;
            description.BitsPerSample = format.BitsPerSample;
            bufferHalfLength = bufferHalfSampleSize * format.BlockAlign;
            description.BufferBytes = bufferHalfLength * 2;
            description.Channels = format.Channels;
            description.Flags = SecondaryBufferCaps.ControlPositionNotify | SecondaryBufferCaps.GlobalFocus;
            description.SamplesPerSec = format.SamplesPerSecond;
            description.ThDAlgorithm = ThreeDAlgorithm.Default;
            buffer = new byte[bufferHalfLength];

            secondaryBuffer = dxDevice.CreateSoundBuffer(description);
            if (secondaryBuffer == null)
            {
                throw new ApplicationException("Unable to create secondary buffer for DirectSoundMonitor");
            }

            // The event at the end of each half tells that half is free to refill.
            PositionNotify[] positionNotify = new PositionNotify[] { new PositionNotify(), new PositionNotify() };
            positionNotify[0].dwOffset = bufferHalfLength - 1;
            positionNotify[1].dwOffset = bufferHalfLength * 2 - 1;
            positionNotify[0].hEventNotify = halfDoneEvents[0].SafeWaitHandle.DangerousGetHandle();
            positionNotify[1].hEventNotify = halfDoneEvents[1].SafeWaitHandle.DangerousGetHandle();
            secondaryBuffer.SetNotificationPositions(positionNotify);

            Thread fillThread = new Thread(FillSecondaryBuffer);
            fillThread.IsBackground = true;
            fillThread.Name = "MonitorFill";
            fillThread.Start();
        }

        private void FillSecondaryBuffer()
        {
            byte[] half = new byte[bufferHalfLength];
            while (true)
            {
                int signaledIndex = WaitHandle.WaitAny(halfDoneEvents);
                if (disposed)
                {
                    return;
                }
                // What the input has not delivered yet plays as silence.
                Array.Clear(half, 0, bufferHalfLength);
                ReadBytes(half, 0, bufferHalfLength);
                secondaryBuffer.Write(signaledIndex * bufferHalfLength, half, 0, bufferHalfLength);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            disposed = true;
            if (secondaryBuffer != null)
            {
                secondaryBuffer.Dispose();
            }
            dxDevice.Dispose();
            // Wakes the fill thread so it can see it is disposed and end.
            halfDoneEvents[0].Set();
        }
    }
}
