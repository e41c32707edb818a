using System;
using System.Collections.Generic;
using System.ComponentModel;
using DaldaRa.ManagedWM;

namespace DaldaRa
{
    /// <summary>
    /// A Player that uses Windows' native waveout audio API to play audio.
    /// </summary>
    public class WMPlayer : Player
    {
        /// <summary>
        /// Per-half buffer size given to the device, also used as the delay estimate in
        /// GetSamplePosition.
        /// </summary>
        private const int bufferHalfSampleSize = 4096;

        private WaveFormat formatOfWaveoutDevice;
        private WaveOutDevice waveOutDevice;
        private ManagedWM.WaveOutCaps caps;
        private short volume = short.MaxValue;

        /// <summary>
        /// Initializes a new instance of the WMPlayer class with the specified
        /// buffer fill block size, buffer fill block count, channel, and
        /// another object for synchronization.
        /// </summary>
        /// <param name="bufferFillBlockSize">Size of the buffer fill block.</param>
        /// <param name="bufferFillBlockCount">Count of the buffer fill block.</param>
        /// <param name="channel">The channel used to play audio.</param>
        /// <param name="eventSynchronizer">An object used to synchronize threads.</param>
        public WMPlayer(int bufferFillBlockSize, int bufferFillBlockCount,
            WMChannel channel, ISynchronizeInvoke eventSynchronizer)
            : base(bufferFillBlockSize, bufferFillBlockCount, channel, eventSynchronizer)
        {
            // AntiAliaseSampleLength and ProcessDataSampleCount are set on the base before the
            // device is opened.
            AntiAliaseSampleLength = 480;
            ProcessDataSampleCount = bufferHalfSampleSize;
            // Device ID -1 selects the default mapper, which has its own capability query.
            if (Channel.DeviceID == -1)
            {
                caps = ManagedWM.ManagedWM.GetWaveOutDevCaps();
            }
            else
            {
                caps = ManagedWM.ManagedWM.GetWaveOutDevCaps(channel.DeviceID);
            }
        }

        /// <summary>
        /// Initializes a new instance of the WMPlayer class with the specified
        /// event synchronizer.
        /// </summary>
        /// <param name="bufferFillBlockSize">Size of the buffer fill block.</param>
        /// <param name="bufferFillBlockCount">Count of the buffer fill block.</param>
        /// <param name="eventSynchronizer">An object used to synchronize threads.</param>
        public WMPlayer(int bufferFillBlockSize, int bufferFillBlockCount,
            ISynchronizeInvoke eventSynchronizer)
            : this(bufferFillBlockSize, bufferFillBlockCount,
            new WMChannel(-1, false, "Microsoft Wave Mapper"), eventSynchronizer)
        { }

        /// <summary>
        /// Initializes a new instance of the WMPlayer class with the specified
        /// buffer fill block size, buffer fill block count and channel..
        /// </summary>
        /// <param name="bufferFillBlockSize">Size of the buffer fill block.</param>
        /// <param name="bufferFillBlockCount">Count of the buffer fill block.</param>
        /// <param name="channel">The channel used to play audio.</param>
        public WMPlayer(int bufferFillBlockSize, int bufferFillBlockCount,
            WMChannel channel)
            : this(bufferFillBlockSize, bufferFillBlockCount, channel, null)
        { }

        /// <summary>
        /// Initializes a new instance of the WMPlayer class with the specified
        /// buffer fill block size and buffer fill block count.
        /// </summary>
        /// <param name="bufferFillBlockSize">Size of the buffer fill block.</param>
        /// <param name="bufferFillBlockCount">Count of the buffer fill block</param>
        public WMPlayer(int bufferFillBlockSize, int bufferFillBlockCount)
            : this(bufferFillBlockSize, bufferFillBlockCount, (ISynchronizeInvoke)null)
        { }

        /// <summary>
        /// Gets the maximum speed.
        /// </summary>
        public override float MaxSpeed
        {
            // Speeds above 1 are offered only if the device reports playback-rate support.
            get { return ((caps.Support & WaveOutSupportFlag.PlaybackRate)
                == WaveOutSupportFlag.PlaybackRate ? 2 : 1); }
        }

        /// <summary>
        /// Gets the minimum speed.
        /// </summary>
        public override float MinSpeed
        {
            get { return ((caps.Support & WaveOutSupportFlag.PlaybackRate)
                == WaveOutSupportFlag.PlaybackRate ? 0.5F : 1); }
        }

        /// <summary>
        /// Gets the output channel.
        /// </summary>
        public WMChannel Channel { get { return (WMChannel)base.Channel; } }

        /// <summary>
        /// Handles SpeedChanged event.
        /// </summary>
        /// <param name="e">Data of SpeedChanged event</param>
        protected override void OnSpeedChanged(PlayerEventArgs e)
        {
            base.OnSpeedChanged(e);
            waveOutDevice.SetPlaybackRate(Speed);
        }

        /// <summary>
        /// Handles StatusChanged event.
        /// </summary>
        /// <param name="e">Data of StatusChanged event</param>
        protected override void OnStatusChanged(StatusChangedEventArgs e)
        {
            base.OnStatusChanged(e);
            ProcessStatusChanged(e);
        }

        /// <summary>
        /// Handles StreamLoaded event.
        /// </summary>
        /// <param name="e">Data of StreamLoaded event</param>
        protected override void OnStreamLoaded(PlayerEventArgs e)
        {
            // The device is rebuilt for the new output format before the base raises StreamLoaded.
            UpdateWaveOutDevice();
            base.OnStreamLoaded(e);
        }

        internal override void DeviceVolumeUpdated(float factor)
        {
            // Devices without volume support ignore the change, and the base is not notified.
            if ((caps.Support & WaveOutSupportFlag.Volume) != WaveOutSupportFlag.Volume)
            {
                return;
            }
            // The factor scales the device volume: 0.5 gives 16383.
            volume = (short)(short.MaxValue * factor);
            waveOutDevice.SetVolume(volume);
            base.DeviceVolumeUpdated(factor);
        }

        /// <summary>
        /// Gets the sample position of the current playing audio.
        /// </summary>
        /// <returns></returns>
        public override uint GetSamplePosition()
        {
            if (!HasMediaLoaded) return 0;
            if (Status != AudioUnitStatus.Playing) return base.GetSamplePosition();

            // Data already passed to the device but not yet heard is subtracted: one buffer half,
            // converted from output bytes back through both filters into feed samples.
            long position = base.GetSamplePosition() - InBufferStream.TranslateBaseStreamLen(
                OutBufferStream.TranslateToBaseStreamLen(bufferHalfSampleSize *
                OutStreamBufferFilter.OutputFormat.BlockAlign)) / SoundCardFeedSampleFormat.BlockAlign;

            // Clamped to 0 at the start of playback, where the delay is larger than the position
            // reached so far.
            if (position > 0)
            {
                return (uint)position;
            }
            return 0;
        }

        private void ProcessStatusChanged(StatusChangedEventArgs e)
        {
            if (waveOutDevice == null) return;
            switch (e.CurrentStatus)
            {
                case AudioUnitStatus.Stopped:
                    waveOutDevice.Stop();
                    break;
                case AudioUnitStatus.Playing:
                    waveOutDevice.Play();
                    break;
                case AudioUnitStatus.Paused:
                    waveOutDevice.Pause();
                    break;
            }
        }

        private void UpdateWaveOutDevice()
        {
            // Reuses the open device when the output format has not changed.
            if (waveOutDevice != null && formatOfWaveoutDevice.Equals(OutStreamBufferFilter.OutputFormat))
            {
                return;
            }
            CloseWaveoutDevice();

            ManagedWM.WaveFormat waveFormat = new DaldaRa.ManagedWM.WaveFormat();
            WaveFormat format = OutStreamBufferFilter.OutputFormat;
            waveFormat.BitsPerSample = format.BitsPerSample;
            waveFormat.Channels = format.Channels;
            waveFormat.SamplesPerSec = format.SamplesPerSecond;

            if (Channel.DeviceID == -1)
            {
                waveOutDevice = new WaveOutDevice(waveFormat, bufferHalfSampleSize);
            }
            else
            {
                waveOutDevice = new WaveOutDevice((uint)Channel.DeviceID, waveFormat, bufferHalfSampleSize);
            }
            // Saved so the next stream load can tell whether the device must be rebuilt.
            formatOfWaveoutDevice = format;
            if ((caps.Support & WaveOutSupportFlag.Volume) == WaveOutSupportFlag.Volume)
            {
                // The saved volume is applied again because a new device starts with its own
                // level.
                waveOutDevice.SetVolume(volume);
            }
            waveOutDevice.DataRequest += waveOutDevice_DataRequest;
        }

        private void CloseWaveoutDevice()
        {
            if (waveOutDevice != null)
            {
                // Unhooks before closing so a closed device cannot call back into this player.
                waveOutDevice.DataRequest -= waveOutDevice_DataRequest;
                waveOutDevice.Close();
                waveOutDevice = null;
            }
        }

        void waveOutDevice_DataRequest(object sender, DataRequestEventArgs e)
        {
            // Cleared first, so a short read at the end of the stream leaves silence in the rest
            // of the buffer.
            Array.Clear(e.BufferHalf, 0, e.BufferHalf.Length);
            OutBufferStream.Read(e.BufferHalf, 0, e.BufferHalf.Length);
        }

        /// <summary>
        /// Gets all output channels.
        /// </summary>
        /// <param name="includePrimary">Indicates whether to include Microsoft 
        /// Wave Mapper.</param>
        /// <returns></returns>
        public static WMChannel[] GetOutputChannels(bool includePrimary)
        {
            // With includePrimary, slot 0 is kept for the mapper and the devices shift up by one.
            int i = includePrimary ? 1 : 0;
            int p = ManagedWM.ManagedWM.GetWaveoutDevNum() + i;
            WMChannel[] channels = new WMChannel[p];
            ManagedWM.WaveOutCaps caps;
            Dictionary<string, int> nameCountPairs = new Dictionary<string, int>();
            for (int n = 0; n < p - i; n++)
            {
                caps = ManagedWM.ManagedWM.GetWaveOutDevCaps(n);
                string name = caps.ProductName;
                if (nameCountPairs.ContainsKey(name))
                {
                    nameCountPairs[name]++;
                }
                else
                {
                    nameCountPairs.Add(name, 1);
                }
                // Repeated product names get a counter, as in "Speakers(2)", so names shown in
                // lists differ.
                if (nameCountPairs[name] > 1)
                {
                    name += "(" + nameCountPairs[name] + ")";
                }
                channels[n + i] = new WMChannel(n, false, name);
            }
            if (includePrimary)
            {
                caps = ManagedWM.ManagedWM.GetWaveOutDevCaps();
                channels[0] = new WMChannel(-1, false, caps.ProductName);
            }
            return channels;
        }
    }
}
