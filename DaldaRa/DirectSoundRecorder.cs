using System;
using System.ComponentModel;
using System.Threading;

using DaldaRa.ManagedDirectX;


namespace DaldaRa
{
	/// <summary>
	/// A Recorder implementation which receives input data from a system
	/// &amp; fx card via the Direct Sound API.
	/// </summary>
	public class DirectSoundRecorder : Recorder
	{
		/// <summary>
		/// Each notification covers 4096 sample frames; the capture buffer holds two such halves.
		/// </summary>
		const int bufferHalfSampleSize = 4096;

		DaldaRa.ManagedDirectX.CaptureDevice dxDevice;
		CaptureBuffer captureBuffer;

		WaveFormat formatOfCaptureBuffer;
		int bufferHalfLength;
		byte[] buffer;

		AutoResetEvent[] halfDoneEvents = new AutoResetEvent[] { new AutoResetEvent(false), new AutoResetEvent(false) };

		readonly object captureLock = new object();

		#region Constructors

		public DirectSoundRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, DirectSoundChannel channel,
			ISynchronizeInvoke eventSynchronizer)
			: base(bufferDrainBlockSize, bufferDrainBlockCount, channel, eventSynchronizer)
		{
			// An empty GUID selects the default capture device.
			if (channel.DeviceGuid.Equals(Guid.Empty))
			{
				this.dxDevice = new CaptureDevice();
			}
			else
			{
				this.dxDevice = new CaptureDevice(channel.DeviceGuid);
			}

			ProcessDataSampleCount = bufferHalfSampleSize;

			Thread drainThread = new Thread(DrainCaptureBuffer);
			drainThread.IsBackground = true;
			drainThread.Start();
		}

		public DirectSoundRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, ISynchronizeInvoke eventSynchronizer)
			: this(bufferDrainBlockSize, bufferDrainBlockCount, new DirectSoundChannel(Guid.Empty, true, ""), eventSynchronizer)
		{
		}

		#endregion

		#region Properties

		public new DirectSoundChannel Channel
		{
			get
			{
				return (DirectSoundChannel)base.Channel;
			}
		}

		// DirectX cannot provide monitoring. No sound card has any
		// DirectX component connected to it but a speaker driver.
		protected override bool ImplementorHandlesMonitorInternally
		{
			get { return false; }
		}

		#endregion

		protected override void OnStatusChanged(StatusChangedEventArgs e)
		{
			ProcessStatusChanged(e);

			base.OnStatusChanged(e);
		}

		public override void Dispose()
		{
			base.Dispose();

			lock (captureLock)
			{
				if (captureBuffer != null)
				{
					captureBuffer.Dispose();
				}
				dxDevice.Dispose();
			}

			// Wakes the drain thread so it can see IsDisposed and exit.
			halfDoneEvents[0].Set();
		}

		private void ProcessStatusChanged(StatusChangedEventArgs e)
		{
			switch (e.CurrentStatus)
			{
				// Only the capture buffer is stopped here; base.Stop is not called.
				case AudioUnitStatus.Stopped:
					// capture buffer's stop call instead of base.Stop call which fires every time
					// and locks the UI thread for about 1 second.
					// DirectSound implementations use overridden Direct Sound methods including SecondaryBuffer.Stop
					// each time Stop is called. This led to the application freezing during recording.
					this.captureBuffer.Stop();
					break;

				case AudioUnitStatus.Armed:
				case AudioUnitStatus.Recording:
					// The buffer is built only when leaving Stopped; it is rebuilt only if the
					// sound card format changed.
					if (e.PreviousStatus == AudioUnitStatus.Stopped)
					{
						this.UpdateCaptureBuffer();
					}
					this.captureBuffer.Start();
					break;

				case AudioUnitStatus.Paused:
					this.captureBuffer.Stop();
					break;
				default:
					break;
			}
		}

		private void UpdateCaptureBuffer()
		{
			if (this.captureBuffer != null && this.formatOfCaptureBuffer.Equals(SoundCardFeedSampleFormat))
			{
				return;
			}

			// If capturebuffer is not null, configuration changed. underlyingbuffer must be recreated
			// also. The simplest way to do this, is to make captureBuffer to dispose.
			// Then the code block below will run to fix it.
			if (captureBuffer != null)
			{
				this.captureBuffer.Dispose();
			}

			CaptureBufferDescription cbd = new CaptureBufferDescription();


			cbd.BitsPerSample = SoundCardFeedSampleFormat.BitsPerSample;
			bufferHalfLength = bufferHalfSampleSize * SoundCardFeedSampleFormat.BlockAlign;
			cbd.BufferBytes = bufferHalfLength * 2;
			this.buffer = new byte[bufferHalfLength];
			cbd.Channels = SoundCardFeedSampleFormat.Channels;
			cbd.Flags = 0;
			cbd.SamplesPerSec = SoundCardFeedSampleFormat.SamplesPerSecond;

			captureBuffer = dxDevice.CreateCaptureBuffer(cbd);
			if (captureBuffer == null)
			{
				throw new ApplicationException("Unable to create capture buffer.");
			}
			formatOfCaptureBuffer = SoundCardFeedSampleFormat;

			PositionNotify[] positionNotifies = new PositionNotify[] { new PositionNotify(), new PositionNotify() };
			// Notifications sit on the last byte of each half, so event i means half i is full and
			// can be read while the other half fills.
			positionNotifies[0].dwOffset = bufferHalfLength - 1;
			positionNotifies[1].dwOffset = bufferHalfLength * 2 - 1;

			// The raw handles stay valid only while halfDoneEvents lives; the events are never
			// replaced.
			positionNotifies[0].hEventNotify = halfDoneEvents[0].SafeWaitHandle.DangerousGetHandle();
			positionNotifies[1].hEventNotify = halfDoneEvents[1].SafeWaitHandle.DangerousGetHandle();

			captureBuffer.SetNotificationPositions(positionNotifies);
		}

		/// <summary>
		/// WaitAny returns the index of the half that just completed; that half is then read from
		/// offset index * bufferHalfLength.
		/// </summary>
		private void DrainCaptureBuffer(object dummy)
		{
			int signaledIndex;

			while (true)
			{
				signaledIndex = WaitHandle.WaitAny(halfDoneEvents);

				lock (captureLock)
				{
					#region Close thread if resources have been disposed
					if (IsDisposed)
					{
						return;
					}
					#endregion

					System.Array.Clear(buffer, 0, bufferHalfLength);
					captureBuffer.Read(signaledIndex * bufferHalfLength, buffer, 0, bufferHalfLength);
				}

				if (this.CanWriteDateOnBuffer)
				{
					try
					{
						InBufferStream.Write(buffer, 0, bufferHalfLength);
					}
					catch (Exception ex)
					{
						// A failed write after writing was disabled is ignored as part of
						// shutdown; otherwise it is rethrown.
						if (this.CanWriteDateOnBuffer) // This condition indicates dispose is called.
							throw new ApplicationException("Unable to write to InBufferStream. Check inner exception.", ex);
					}
				}
			}
		}

		#region Static methods

		public static DirectSoundChannel[] GetInputChannels(bool includePrimary)
		{
			DeviceInfo[] devInfos = CaptureDevice.GetDeviceNames();

			DirectSoundChannel[] channels;

			// Index 0 of the device list is skipped when the primary driver is excluded.
			int k = includePrimary ? 0 : 1; // Check if include primary driver
			channels = new DirectSoundChannel[devInfos.Length - k];

			System.Collections.Generic.Dictionary<string, int> descriptionFrequencyMap
				= new System.Collections.Generic.Dictionary<string, int>();

			for (int i = k; i < devInfos.Length; i++)
			{
				string description = devInfos[i].Description;

				if (descriptionFrequencyMap.ContainsKey(description))
				{
					descriptionFrequencyMap[description]++;
				}
				else
				{
					descriptionFrequencyMap.Add(description, 1);
				}

				// Repeated descriptions get a counter, e.g. a second "Line In" becomes "Line
				// In(2)", so entries can be told apart.
				if (descriptionFrequencyMap[description] > 1)
				{
					description += "(" + descriptionFrequencyMap[description] + ")";
				}

				channels[i - k] = new DirectSoundChannel(devInfos[i].Guid, true, description);
			}

			return channels;
		}

		#endregion
	}
}
