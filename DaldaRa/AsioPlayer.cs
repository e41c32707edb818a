/*
 * Plays media through ASIO outputs, with speed fixed at 1 and a volume filter in the output chain.
 * On load it accepts only 48 kHz or 96 kHz output, adding a rate-halving filter for 96 kHz. Player
 * status changes are mirrored onto an AsioOutputProcessor. A new mono or stereo processor reading
 * OutBufferStream is created on each Stopped→Playing transition. Reported positions during
 * playback are pulled back by one buffer half to account for output latency.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DaldaRa.ManagedAsio;

namespace DaldaRa
{
    public class AsioPlayer : Player
    {
        #region Members

        /// <summary>
        /// A single halver instance, removed and re-added on each stream load so it is never in the
        /// chain twice.
        /// </summary>
        SampleRateHalferFilter sampleHalferFilter = new SampleRateHalferFilter();
        /// <summary>
        /// Held as IVolumeable so device volume changes can set it; added to the output filter
        /// chain as an ISoundFilter.
        /// </summary>
        IVolumeable volumeFilter = new VolumeFilter();

        /// <summary>
        /// Remains null until the first Playing status reached from Stopped creates it.
        /// </summary>
        AsioOutputProcessor outputProcessor;

        #endregion

        #region Constructors

        /// <summary>
        /// Two channel numbers are wrapped in an AsioChannel with its flag false; events go through
        /// eventSynchronizer.
        /// </summary>
        public AsioPlayer(int bufferFillBlockSize, int bufferFillBlockCount, int leftChannelNumber, int rightChannelNumber,
            ISynchronizeInvoke eventSynchronizer)
            : this(bufferFillBlockSize, bufferFillBlockCount, new AsioChannel(leftChannelNumber, rightChannelNumber, false), eventSynchronizer)
        {

        }

        public AsioPlayer(int bufferFillBlockSize, int bufferFillBlockCount, int leftChannelNumber, int rightChannelNumber)
            : this(bufferFillBlockSize, bufferFillBlockCount, new AsioChannel(leftChannelNumber, rightChannelNumber, false), null)
        {

        }

        public AsioPlayer(int bufferFillBlockSize, int bufferFillBlockCount, AsioChannel channel)
            : this(bufferFillBlockSize, bufferFillBlockCount, channel, null)
        {

        }

        public AsioPlayer(int bufferFillBlockSize, int bufferFillBlockCount, AsioChannel channel, ISynchronizeInvoke eventSynchronizer)
            : base(bufferFillBlockSize, bufferFillBlockCount, channel, eventSynchronizer)
        {
            AntiAliaseSampleLength = 14400;
            // Makes one processing chunk equal the sample count of one ASIO buffer half.
            ProcessDataSampleCount = AsioAudioManager.SamplesInEachBufferHalf;
            OutStreamBufferFilter.Add((ISoundFilter)volumeFilter);

            SetVolumeToMeter = false;
        }

        #endregion

        #region Destructor

        ~AsioPlayer()
        {
            // Dispose suppresses finalization, so this runs only when the player was never
            // disposed explicitly.
            Dispose();
        }

        #endregion

        #region Interface

        internal override void DeviceVolumeUpdated(float factor)
        {
            // Device volume changes are applied through the output volume filter.
            volumeFilter.Volume = factor;
        }

        #region Properties

        public override float MaxSpeed
        {
            // Max and min speed are both 1, so playback speed cannot be changed.
            get { return 1; }
        }

        public override float MinSpeed
        {
            get { return 1; }
        }

        #endregion

        #endregion

        #region Overridden Methods

        protected override void OnStatusChanged(StatusChangedEventArgs e)
        {
            // The processor's status is set before the base class handles the change.
            ProcessStatusChanged(e);

            base.OnStatusChanged(e);
        }

        protected override void OnStreamLoaded(PlayerEventArgs e)
        {
            // Drops the halver left over from a previous load before deciding whether this format
            // needs it.
            if (this.InStreamBufferFilter.Contains(sampleHalferFilter))
            {
                InStreamBufferFilter.Remove(sampleHalferFilter);
            }

            switch (OutStreamBufferFilter.OutputFormat.SamplesPerSecond)
            {
                case 48000:
                    break;
                case 96000:
                    InStreamBufferFilter.Add(sampleHalferFilter);
                    break;
                default:
                    // Any rate other than 48000 or 96000 throws, and the base load step is not
                    // reached.
                    throw new InvalidWaveFormatException("Sample rate not supported:" +
                        OutStreamBufferFilter.OutputFormat.SamplesPerSecond);
            }

            base.OnStreamLoaded(e);
        }

        /// <summary>
        /// Retrieves the now playing item sample position based on the samples that was actually outputted from first
        /// sample of the mark-in.
        /// </summary>
        /// <returns></returns>
        public override uint GetSamplePosition()
        {
            // Returns 0 with nothing loaded, and the plain base position unless playing.
            if (!HasMediaLoaded)
            {
                return 0;
            }

            if (Status != AudioUnitStatus.Playing)
            { 
                return base.GetSamplePosition(); 
            }

            // the following is to cope with a latency issue.
            // e.g. it converts latency to appropriate positions (i.e. sample taken into account factor of two compressing for 96kHz)
            long position = base.GetSamplePosition() 
                - InBufferStream.TranslateBaseStreamLen(
                OutBufferStream.TranslateToBaseStreamLen(AsioAudioManager.SamplesInEachBufferHalf * OutStreamBufferFilter.OutputFormat.BlockAlign))
                / SoundCardFeedSampleFormat.BlockAlign;

            // Early in playback the subtraction can go below zero, so the result is clamped to 0.
            if (position > 0)
            {
                return (uint)position;
            }
            else
            {
                return 0;
            }
        }

        public override void Dispose()
        {
            // Stops and disposes the processor before the base releases the rest.
            DisposeProcessor();
            GC.SuppressFinalize(this);

            base.Dispose();
        }

        #endregion

        #region Instance Methods

        public new AsioChannel Channel
        {
            // Hides the base Channel with the AsioChannel type the constructors always pass in.
            get { return (AsioChannel)base.Channel; }
        }

        /// <summary>
        /// Maps player status onto the processor: Stopped→Stopped, Paused→Paused,
        /// Playing→Processing.
        /// </summary>
        private void ProcessStatusChanged(StatusChangedEventArgs e)
        {
            switch (e.CurrentStatus)
            {
                case AudioUnitStatus.Stopped:
                    outputProcessor.Status = ProcessorStatus.Stopped;
                    break;
                case AudioUnitStatus.Playing:
                    // A new processor is built only when starting from Stopped; resuming from
                    // Paused keeps the current one.
                    if (e.PreviousStatus == AudioUnitStatus.Stopped)
                    {
                        DisposeProcessor();
                        CreateProcessor();
                    }
                    outputProcessor.Status = ProcessorStatus.Processing;
                    break;
                case AudioUnitStatus.Paused:
                    outputProcessor.Status = ProcessorStatus.Paused;
                    break;
            }
        }

        private void CreateProcessor()
        {
            // Mono output uses the "Mono" stream binding; any other channel count uses "Stereo".
            WaveFormat finalFormat = OutStreamBufferFilter.OutputFormat;

            if (finalFormat.Channels == 1)
            {
                outputProcessor = AsioAudioManager.CreateMonoPlayer(
                    Channel.LeftChannel, Channel.RightChannel, finalFormat.BitsPerSample, finalFormat.SamplesPerSecond);

                // OutBufferStream becomes the stream the processor reads from each buffer half.
                outputProcessor.Streams["Mono"].UnderlyingStream = OutBufferStream;
            }
            else
            {
                outputProcessor = AsioAudioManager.CreateStereoPlayer(
                    Channel.LeftChannel, Channel.RightChannel, finalFormat.BitsPerSample, finalFormat.SamplesPerSecond);

                outputProcessor.Streams["Stereo"].UnderlyingStream = OutBufferStream;
            }
        }

        private void DisposeProcessor()
        {
            if (outputProcessor == null)
            {
                return;
            }

            // Stopped before Dispose so processing ends before its resources are released.
            outputProcessor.Status = ProcessorStatus.Stopped;

            outputProcessor.Dispose();
        }

        public static AsioChannel[] GetOutputChannels(bool asioDriverNameInvariant)
        {
            // An empty driver name is used when the name should not depend on the current driver.
            string driverName = asioDriverNameInvariant ? "" :
                AsioAudioManager.DriverManager.GetCurrentDriverName();

            ChannelNumberInfo idNum = ManagedAsio.ManagedAsio.Channels;
            // Outputs are paired as 0/1, 2/3 and so on; with an odd count the last channel is left
            // out, e.g. 5 outputs give 2 pairs.
            AsioChannel[] channels = new AsioChannel[idNum.Output / 2];

            for (int i = 0; i < channels.Length; i++)
            {
                channels[i] = new AsioChannel(driverName, i * 2, i * 2 + 1, false);
            }

            return channels;
        }

        public static AsioChannel[] GetOutputChannels()
        {
            // Defaults to driver-name-invariant channels.
            return GetOutputChannels(true);
        }

        #endregion
    }
}
