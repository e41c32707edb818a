using System;
using System.Collections.Generic;
using DaldaRa.ManagedDirectX;
using System.Windows.Forms;
using System.Threading;

namespace DaldaRa
{
    /// <summary>
    /// Player that plays audio using DirectSound.
    /// </summary>
    public class DirectSoundPlayer : Player
    {
        #region Constructor / Destructor

        /// <summary>
        /// Initailize a new instance of <see cref="DirectSoundPlayer"/> with
        /// specific buffer size and specific device to play audio.
        /// </summary>
        /// <param name="bufferFillBlockSize">The number of samples between refreshes.</param>
        /// <param name="bufferFillBlockCount">Not supported</param>
        /// <param name="channel">Specify the <see cref="DirectSoundChannel"/> to use.</param>
        /// <param name="owner">The window handle who owns this player. The window
        /// handle is used CooperativeModel of DirectSound.</param>
        public DirectSoundPlayer(int bufferFillBlockSize, int bufferFillBlockCount,
            DirectSoundChannel channel, Control owner) :
            base(bufferFillBlockSize, bufferFillBlockCount, channel, owner)
        {
            // An empty Guid selects DirectSound's default playback device.
            if (channel.DeviceGuid.Equals(Guid.Empty))
            {
                this.dxDevice = new ManagedDirectX.PlaybackDevice();
            }
            else
            {
                this.dxDevice = new ManagedDirectX.PlaybackDevice(channel.DeviceGuid);
            }
            // Each processing pass produces exactly one half of the secondary buffer.
            ProcessDataSampleCount = bufferHalfSampleSize;
            dxDevice.SetCooperativeLevel(owner.Handle, CooprativeLevel.Normal);
            // The fill loop runs on a pool thread for the player's lifetime. It blocks until a
            // buffer half's notification event is signaled.
            ThreadPool.QueueUserWorkItem(new WaitCallback(FillSecondaryBuffer));
            AntiAliaseSampleLength = 480;
        }

        /// <summary>
        /// Initailize a new instance of <see cref="DirectSoundPlayer"/> with
        /// specific buffer size and default device to play audio.
        /// </summary>
        /// <param name="bufferFillBlockSize">The number of samples between refreshes.</param>
        /// /// <param name="bufferFillBlockCount">Not supported.</param>
        /// <param name="owner">The window handle who owns this player. The window
        /// handle is used CooperativeModel of DirectSound.</param>
        public DirectSoundPlayer(int bufferFillBlockSize, int bufferFillBlockCount, Control owner) :
            this(bufferFillBlockSize, bufferFillBlockCount, new DirectSoundChannel(Guid.Empty, false, string.Empty), owner)
        {
            
        }
        #endregion

        #region Public Properties


        /// <summary>
        /// Gets the maximum speed of <see cref="DirectSoundPlayer"/>.
        /// The maximum speed of DirectSound is relative to the primary PCM output mixer.
        /// Thus MaxSpeed / this.OutStreamBufferFilter.OutputFormat.SamplesPerSecond
        /// gives the actual speed of this player, which might be compatible
        /// with other non-DirectSound player.
        /// </summary>
        public override float MaxSpeed
        {
            get
            {
                // This ratio is relative to the output rate. If the device allows 96000 and the
                // output is 48000 samples per second, MaxSpeed is 2.0.
                return (float)dxDevice.GetCaps().MaxSecondarySampleRate / OutStreamBufferFilter.OutputFormat.SamplesPerSecond;
            }
        }

        /// <summary>
        /// Gets the minimum speed of <see cref="DirectSoundPlayer"/>.
        /// The maximum speed of DirectSound is relative to the primary PCM output mixer.
        /// Thus MinSpeed / this.OutStreamBufferFilter.OutputFormat.SamplesPerSecond
        /// gives the actual speed of this player, which might be compatible
        /// with other non-DirectSound player.
        /// </summary>
        public override float MinSpeed
        {
            get
            {
                return (float) dxDevice.GetCaps().MinSecondarySampleRate / OutStreamBufferFilter.OutputFormat.SamplesPerSecond;
            }
        }

        /// <summary>
        /// Gets <see cref="DirectSoundChannel"/> to play audio.
        /// </summary>
        public new DirectSoundChannel Channel
        {
            get
            {
                return (DirectSoundChannel)base.Channel;
            }
        }

        #endregion

        #region Public Methods

        public override void Dispose()
        {
            // Exceptions from either call are swallowed. If the device throws, base.Dispose is not
            // reached.
            try
            {
                dxDevice.Dispose();
                base.Dispose();
            }
            catch
            {
                // nothing more to do.
            }
        }

        /// <summary>
        /// Plays next audio or media item.
        /// Calling this methods wisely, do not call it within
        /// StatusChanged and or StreamLoaded, or the thread
        /// handling player event may dead lock since it handles
        /// both cross thread synchronization but the task both
        /// those events need and that task doesn't complete due
        /// to dead lock.
        /// </summary>
        public override void Next(bool pauseOnNext)
        {
            base.Next(pauseOnNext);
            // While paused, the buffer is preloaded from the new item so that resuming starts with
            // its audio.
            if (Status == AudioUnitStatus.Paused)
            {
                RefillSecondaryBuffer();
            }
        }

        /// <summary>
        /// Obtains the position of the current media for DirectSoundPlayer.
        /// Specially for DirectSoundPlayer, since DirectSoundPlayer refills
        /// secondary buffer infrequently, the buffer being played might be
        /// different from the outStreamBufferFilter's position, so adjust this
        /// before return.
        /// </summary>
        public override uint GetSamplePosition()
        {
            if (!HasMediaLoaded)
            {
                return 0;
            }
            else
            {
                if (Status != AudioUnitStatus.Playing)
                {
                    return base.GetSamplePosition();
                }
                else
                {
                    // While playing, about one half buffer has already been read from the stream
                    // but not yet heard. That amount is converted to base-stream bytes, then to
                    // samples, and subtracted. The result is clamped at 0 near the start of the
                    // media.
                    long samplePos = base.GetSamplePosition() -
                        InBufferStream.TranslateBaseStreamLen(OutBufferStream.TranslateToBaseStreamLen(bufferHalfLength)) / SoundCardFeedSampleFormat.BlockAlign;
                    if (samplePos > 0)
                    {
                        return (uint)samplePos;
                    }
                    else
                    {
                        return 0;
                    }
                    
                }
            }
        }

        #endregion

        #region Inherited Methods

        /// <summary>
        /// Sets the volume of audio device (primary PCM output mixer).
        /// </summary>
        /// <param name="factor">The amount of attenuation to be applied.
        /// A value of 1.0 results in the sound being muted and a
        /// value of 0.0 indicates the sound is unattenuated.</param>
        internal override void DeviceVolumeUpdated(float factor)
        {
            // DirectSound volume is in hundredths of a decibel, so 2000*log10 equals 20*log10 dB.
            // A factor of 1.0 gives MaxVolume and 0.5 gives about 602 below it. Factors at or
            // below 1e-5 (-100 dB) use MinVolume, which also avoids log10(0).
            volume = factor > 1e-5f ? (int) (2000 * Math.Log10(factor)) + SecondaryBuffer.MaxVolume : SecondaryBuffer.MinVolume;
            secondaryBuffer.SetVolume(volume);
            base.DeviceVolumeUpdated(factor);
        }

        protected override void OnSpeedChanged(PlayerEventArgs e)
        {
            // The playback frequency is speed times the output rate, for example 1.5 × 44100 =
            // 66150. It is clamped to at least 1.
            secondaryBuffer.SetFrequncy(Math.Max(1, (int)(Speed * OutStreamBufferFilter.OutputFormat.SamplesPerSecond)));
            base.OnSpeedChanged(e);
        }

        protected override void OnSeeked(SeekedEventArgs e)
        {
            // After a seek while paused, the buffer is refilled so it holds audio from the new
            // position.
            if (Status == AudioUnitStatus.Paused)
            {
                RefillSecondaryBuffer();
            }
            base.OnSeeked(e);
        }

        protected override void OnStatusChanged(StatusChangedEventArgs e)
        {
            base.OnStatusChanged(e);
            if (e.CurrentStatus == AudioUnitStatus.Playing &&
                !HasMediaLoaded)
                // if this is getting starve, don't process
                // this will be handled by OnStreamLoaded event.
            {
                return;
            }
            ProcessStatusChanged(e);  
        }

        protected override void OnStreamLoaded(PlayerEventArgs e)
        {
            // The buffer is rebuilt before base raises StreamLoaded, so handlers see a buffer that
            // matches the new format.
            UpdateSecondaryBuffer();
            base.OnStreamLoaded(e);
        }
            
        #endregion

        #region Internal Methods

        private void ProcessStatusChanged(StatusChangedEventArgs e)
        {
            switch (e.CurrentStatus)
            {
                case AudioUnitStatus.Stopped:
                    secondaryBuffer.Stop();
                    break;
                case AudioUnitStatus.Playing:
                    // Both halves are filled before looping playback starts, so the first samples
                    // heard come from the stream and not from stale buffer content.
                    RefillSecondaryBuffer();
                    secondaryBuffer.Play(0, true);
                    break;
            }            
        }

        private void RefillSecondaryBuffer()
        {
            lock (bufferLock)
            {
                secondaryBuffer.SetPosition(0);

                // The buffer is cleared before each read, so a short read leaves silence instead of
                // the previous half's data.
                Array.Clear(buffer, 0, bufferHalfLength);
                OutBufferStream.Read(buffer, 0, bufferHalfLength);
                secondaryBuffer.Write(0, buffer, 0, bufferHalfLength);

                Array.Clear(buffer, 0, bufferHalfLength);
                OutBufferStream.Read(buffer, 0, bufferHalfLength);
                secondaryBuffer.Write(bufferHalfLength, buffer, 0, bufferHalfLength);
            }
        }

        private void UpdateSecondaryBuffer()
        {
            if (secondaryBuffer != null)
            {
                if (this.formatOfSecondaryBuffer.Equals(OutStreamBufferFilter.OutputFormat))
                {
                    // if the format is unchanged, the secondary buffer doesn't need updating.
                    return;
                }
                // The old buffer is stopped and released before a buffer for the new format is
                // created.
                secondaryBuffer.Stop();
                secondaryBuffer.Dispose();
                secondaryBuffer = null;
            }
            WaveFormat format = OutStreamBufferFilter.OutputFormat;
            SecondaryBufferDescription description;
            description.BitsPerSample = format.BitsPerSample;
            // trick: advanced playback notification is implemented via setting two notifications in two halves of buffer
            bufferHalfLength = bufferHalfSampleSize * format.BlockAlign;
            // With 4096 samples per half and a BlockAlign of 4, each half is 16384 bytes and the
            // whole buffer is 32768 bytes.
            description.BufferBytes = bufferHalfLength * 2;

            buffer = new byte[bufferHalfLength];

            description.Channels = format.Channels;
            description.Flags =
                SecondaryBufferCaps.ControlVolume |
                SecondaryBufferCaps.ControlPositionNotify |
                SecondaryBufferCaps.ControlFrequency |
                SecondaryBufferCaps.GlobalFocus;
            description.SamplesPerSec = format.SamplesPerSecond;
            description.ThDAlgorithm = ThreeDAlgorithm.Default;

            secondaryBuffer = dxDevice.CreateSoundBuffer(description);
            if (secondaryBuffer == null)
            {
                throw new ApplicationException("Unable to create secondary buffer for DirectSoundPlayer");
            }

            // set positions to be half buffer before running out.
            ManagedDirectX.PositionNotify[] positionNotify =
                new ManagedDirectX.PositionNotify[] {new ManagedDirectX.PositionNotify(), new ManagedDirectX.PositionNotify()};
            // The notifications sit on the last byte of each half. Event 0 fires when the first
            // half has finished playing, so the signaled index names the half that is free to
            // refill.
            positionNotify[0].dwOffset = bufferHalfLength - 1;
            positionNotify[1].dwOffset = bufferHalfLength * 2 - 1;
            // The raw handles stay valid because the events are fields that live as long as the
            // player.
            positionNotify[0].hEventNotify = halfDoneEvents[0].SafeWaitHandle.DangerousGetHandle();
            positionNotify[1].hEventNotify = halfDoneEvents[1].SafeWaitHandle.DangerousGetHandle();
            secondaryBuffer.SetNotificationPositions(positionNotify);

            // The current volume is reapplied because a newly created buffer does not carry the
            // previous one's setting.
            secondaryBuffer.SetVolume(volume);
            formatOfSecondaryBuffer = format;
        }

        private void FillSecondaryBuffer(object dummy)
        {
            int signaledIndex;
            int starveCount = 0;
            while (true)
            {
                // The return value is 0 or 1, which is the index of the signaled event and so of
                // the half to refill.
                signaledIndex = WaitHandle.WaitAny(halfDoneEvents);
                lock (bufferLock)
                {
                    // Clearing first means halves written while not playing contain silence.
                    Array.Clear(buffer, 0, bufferHalfLength);
                    if (Status == AudioUnitStatus.Playing)
                    {
                        starveCount = 0;
                        OutBufferStream.Read(buffer, 0, bufferHalfLength);
                    }
                    else
                    {
                        starveCount ++;
                        // Playback stops after three notifications in a row without playing, which
                        // lets the silence already written drain. Testing for equality means Stop is
                        // called once per starved stretch.
                        if (starveCount == 3)
                        {
                            secondaryBuffer.Stop();
                        }
                    }
                    secondaryBuffer.Write(signaledIndex * bufferHalfLength, buffer, 0, bufferHalfLength);
                }
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Returns DirectSoundChannels available.
        /// </summary>
        /// <param name="includePrimary">Specify if include the primary device in the return list.</param>
        /// <returns>DirectSoundChannel[] sorted by DirectSoundChannel.Description</returns>
        public static DirectSoundChannel[] GetOutputChannels(bool includePrimary)
        {
            ManagedDirectX.DeviceInfo[] devices = PlaybackDevice.GetDeviceNames();
            // Index 0 is treated as the primary device and is skipped when it is excluded.
            int modifier = includePrimary ? 0 : 1;
            DirectSoundChannel[] dsChannels = new DirectSoundChannel[devices.Length - modifier];
            Dictionary<string, int> descrCount = new Dictionary<string, int>();
            string description;
            for (int i = modifier; i < devices.Length; i++)
            {
                description = devices[i].Description;
                if (descrCount.ContainsKey(description))
                {
                    descrCount[description] = descrCount[description] + 1;
                }
                else
                {
                    descrCount.Add(description, 1);
                }
                // Repeated descriptions get a running suffix, so the second "Speakers" becomes
                // "Speakers(2)".
                if (descrCount[description] > 1)
                {
                    description = description + "(" + descrCount[description] + ")";
                }
                dsChannels[i - modifier] = new DirectSoundChannel(devices[i].Guid, false, description);
             }
            return dsChannels;
        }

        #endregion

        #region Constant and Internal Fields

        // in this library, primary buffer is not used either for playback or setting volume.
        SecondaryBuffer secondaryBuffer;
        WaveFormat formatOfSecondaryBuffer;
        // secondaryBuffer has a length 2 * bufferHalfLength, every time
        // fill up a half of it.
        int bufferHalfLength;
        /// <summary>
        /// Each half holds 4096 samples.
        /// </summary>
        const int bufferHalfSampleSize = 2048 * 2;
        
        PlaybackDevice dxDevice;
        byte[] buffer;
        readonly object bufferLock = new object();
        int volume = SecondaryBuffer.MaxVolume;

        /// <summary>
        /// There is one event per buffer half, and each event's index matches its half.
        /// </summary>
        AutoResetEvent[] halfDoneEvents = new AutoResetEvent[] { new AutoResetEvent(false), new AutoResetEvent(false) };

        #endregion
    }
}
