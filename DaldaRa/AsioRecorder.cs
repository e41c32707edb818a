/*
 * Feeds audio from an ASIO card into the base recorder's InBufferStream through an input
 * processor. The processor is built when the status leaves Stopped, has its Processing or Paused
 * state set on each later status change, and is disposed when the status returns to Stopped. When
 * the monitor channel is also an ASIO channel, monitor (PFL) routing is set up inside the
 * processor. Static helpers list the card's inputs as consecutive stereo pairs.
 */
using System;
using System.ComponentModel;

using DaldaRa.ManagedAsio;

namespace DaldaRa
{
	/// <summary>
	/// Record implementation which feeds audio data from an ASIOSOUNDCARD
	/// to the <see cref="Recorder.DrainWave"/>.
	/// </summary>
	public class AsioRecorder : Recorder
	{
		
		/// <summary>
		/// Set only by CreateProcessor, on a transition out of Stopped, and disposed on the next
		/// Stopped status.
		/// </summary>
		private AsioInputProcessor inputProcessor;

		
		#region Constructors

		public AsioRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount,
			int leftChannelNumber, int rightChannelNumber, ISynchronizeInvoke eventSynchronizer)
			: this(bufferDrainBlockSize, bufferDrainBlockCount,
			new AsioChannel(leftChannelNumber, rightChannelNumber, true), eventSynchronizer)
		{
		}

		public AsioRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount,
			int leftChannelNumber, int rightChannelNumber)
			: this(bufferDrainBlockSize, bufferDrainBlockCount,
			new AsioChannel(leftChannelNumber, rightChannelNumber, true), null)
		{
		}

		public AsioRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, AsioChannel channel)
			: this(bufferDrainBlockSize, bufferDrainBlockCount, channel, null)
		{
		}

		public AsioRecorder(int bufferDrainBlockSize, int bufferDrainBlockCount, AsioChannel channel,
			ISynchronizeInvoke eventSynchronizer)
			: base(bufferDrainBlockSize, bufferDrainBlockCount, channel, eventSynchronizer)
		{
			// Each processing block holds as many samples as one ASIO buffer half.
			ProcessDataSampleCount = AsioAudioManager.SamplesInEachBufferHalf;
		}

		#endregion

		#region Properties

		public new AsioChannel Channel
		{
			get
			{
				return (AsioChannel)base.Channel;
			}
		}

		#endregion

		#region Event callbacks

		protected override void OnMonitorEnabledChanged(EventArgs e)
		{
			// The monitor flag can change before any recording has started, so there may be no
			// processor yet. CreateProcessor applies the current flag when it builds one.
			if (inputProcessor != null)
			{
				inputProcessor.PflEnabled = this.MonitorEnabled;
			}
			base.OnMonitorEnabledChanged(e);
		}

		protected override void OnStatusChanged(StatusChangedEventArgs e)
		{
			// The processor is created or updated before base.OnStatusChanged runs.
			ProcessStatusChanged(e);

			base.OnStatusChanged(e);
		}

		#endregion

		#region Auxiliar methods

		private void ProcessStatusChanged(StatusChangedEventArgs e)
		{
			switch (e.CurrentStatus)
			{
				case AudioUnitStatus.Stopped:
					this.inputProcessor.Status = ProcessorStatus.Stopped;
					DisposeProcessor();
					break;

				case AudioUnitStatus.Armed:
				case AudioUnitStatus.Recording:
					// A processor is built only when coming from Stopped. For example, Stopped to
					// Armed creates one, while Armed to Recording or Paused to Recording reuses
					// it.
					if (e.PreviousStatus == AudioUnitStatus.Stopped)
					{
						CreateProcessor();
					}

					inputProcessor.Status = ProcessorStatus.Processing;
					break;

				case AudioUnitStatus.Paused:
					this.inputProcessor.Status = ProcessorStatus.Paused;
					break;
			}
		}

		#endregion

		private void CreateProcessor()
		{

			// A one-channel output format records only LeftChannel into the "Mono" stream. Any
			// other channel count records both channels into "Stereo". Either way, the stream is
			// redirected into InBufferStream.
			if (OutStreamBufferFilter.OutputFormat.Channels == 1)
			{
				this.inputProcessor = AsioAudioManager.CreateMonoRecorder(this.Channel.LeftChannel,
					OutStreamBufferFilter.OutputFormat.BitsPerSample,
					OutStreamBufferFilter.OutputFormat.SamplesPerSecond);

				this.inputProcessor.Streams["Mono"].UnderlyingStream = InBufferStream;
			}
			else
			{
				this.inputProcessor = AsioAudioManager.CreateStereoRecorder(this.Channel.LeftChannel, this.Channel.RightChannel,
					OutStreamBufferFilter.OutputFormat.BitsPerSample,
					OutStreamBufferFilter.OutputFormat.SamplesPerSecond);

				this.inputProcessor.Streams["Stereo"].UnderlyingStream = InBufferStream;
			}

			// Left input maps to the left monitor output and right to right. This happens only for
			// an ASIO monitor channel, matching ImplementorHandlesMonitorInternally. Otherwise PFL
			// stays off in the processor.
			AsioChannel pflChannel = this.MonitorChannel as AsioChannel;
			// Update PFL Channel mappings
			if (pflChannel != null)
			{
				inputProcessor.AddPflChannel(AsioAudioManager.GetChannelPack(this.Channel.LeftChannel, true),
					AsioAudioManager.GetChannelPack(pflChannel.LeftChannel, false));

				inputProcessor.AddPflChannel(AsioAudioManager.GetChannelPack(this.Channel.RightChannel, true),
					AsioAudioManager.GetChannelPack(pflChannel.RightChannel, false));

				inputProcessor.PflEnabled = this.MonitorEnabled;
			}
			else
			{
				inputProcessor.PflEnabled = false;
			}
		}

		private void DisposeProcessor()
		{
			// Release the events on inputprocessor.
			inputProcessor.Dispose();
		}

		#region Static methods

		public static AsioChannel[] GetInputChannels(bool asioDriverNameInvariant)
		{
			// The current driver's name is looked up only when asioDriverNameInvariant is false.
			string driverName = asioDriverNameInvariant ? "" : AsioAudioManager.DriverManager.GetCurrentDriverName();

			ChannelNumberInfo cni = ManagedAsio.ManagedAsio.Channels;
			AsioChannel[] asioCrs;

			// Inputs are paired by integer division. With 5 inputs this gives 2 channels, (0,1)
			// and (2,3), and the odd last input is left out.
			asioCrs = new AsioChannel[cni.Input / 2];
			for (int i = 0; i < asioCrs.Length; i++)
			{
				asioCrs[i] = new AsioChannel(driverName, i * 2, i * 2 + 1, true);
			}

			return asioCrs;
		}

		public static AsioChannel[] GetInputChannels()
		{
			return AsioRecorder.GetInputChannels(true);
		}

		#endregion

		protected override bool ImplementorHandlesMonitorInternally
		{
			get
			{
				// Only an ASIO monitor channel is routed by the input processor itself.
				return MonitorChannel != null && MonitorChannel is AsioChannel;
			}
		}
	}
}
