using System;
using System.Threading;

namespace DaldaRa
{
	/// <summary>
	/// Collects the most significant bytes of incoming samples into a ring buffer; a background
	/// thread squares them into a sliding window used for RMS and peak.
	/// </summary>
	public class MeterOutput : IDisposable, IVolumeable
	{
		private int bytesPerSample;
		private int sampleRate = 48000;

		private byte[] internalBuffer;
		private int internalSampleBufferSampleSize;

		private decimal[] window;
		private int indexInWindow;

		/// <summary>
		/// The sentinels stay in place until a sample is read, so GetMaxPeak returns int.MinValue
		/// when nothing has arrived since the last call.
		/// </summary>
		private int peakValue = int.MinValue;
		private int lowPeakValue = int.MaxValue;

		private int largestValue;

		private bool enabled = false;

		private DateTime lastWindowUpdate = DateTime.MinValue;

		#region Internal buffer indexes
		// While writing..
		private int iRead = 0;
		private int iWrite = 0;
		private int iAvailableBytesToRead = 0;
		private int internalBufferLength;
		#endregion

		private Thread windowUpdaterThread;
		private AutoResetEvent enabledAutoRE = new AutoResetEvent(false);

		private bool requestReset = false;
		// Guards the ring buffer indexes, which the writer and the updater thread both move.
		private readonly object indexLock = new object();

		private float volumeFactor = 1.0f;

		private int sum;

		internal MeterOutput()
		{
			this.windowUpdaterThread = new Thread(this.UpdateWindow);
			this.windowUpdaterThread.IsBackground = true;
			this.windowUpdaterThread.Priority = ThreadPriority.BelowNormal;
			this.windowUpdaterThread.Start();
		}

		#region Properties

		public int BytesPerSample
		{
			get { return bytesPerSample; }
		}

		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				if (enabled == value)
				{
					return;
				}

				enabled = value;

				if (enabled)
				{
					enabledAutoRE.Set();
				}
			}
		}

		public float Volume
		{
			get
			{
				return volumeFactor;
			}
			set
			{
				if (value < 0 || value > 1)
				{
					throw new ArgumentException("Invalid Volume value", "value");
				}

				volumeFactor = value;
			}
		}

		public float DbfsAttenuationVolume
		{
			get
			{
				// Below 0.00001, about -100 dB, the value is clamped to -100 instead of taking the
				// log of values near zero.
				if(volumeFactor > 0.00001f) // dBfs min value at indirect meters.
					return 20 * (float)Math.Log10(volumeFactor);

				return -100.0f;
			}
			set
			{
				if (value > 0)
				{
					throw new ArgumentException("DbfsAttenuation only accepts negative values.", "value");
				}

				// dB to linear, e.g. -6 dB gives about 0.501. Any value <= 0 maps into the 0..1
				// range that Volume accepts.
				this.Volume = (float)Math.Pow(10, value / 20);
			}
		}

		#endregion

		public void SetParameters(int bytesPerSample, int sampleRate, int sendBlockSampleSize, int windowLengthSampleCount)
		{
			// The ring buffer and the window are replaced below while the reader thread could
			// still be indexing them, so changes are allowed only when disabled.
			if (this.enabled)
			{
				throw new InvalidOperationException("Cannot change meter output parameters while it is enabled.");
			}

			this.sampleRate = sampleRate;

			if (this.bytesPerSample == bytesPerSample
				&& sendBlockSampleSize == this.internalSampleBufferSampleSize
				&& this.window != null
				&& this.window.Length == windowLengthSampleCount)
			{
				return;
			}

			this.bytesPerSample = bytesPerSample;
			this.window = new decimal[windowLengthSampleCount];
			this.indexInWindow = 0;

			// Initialize internal buffer with 4 times size of bufferDrainBlockSize.
			internalSampleBufferSampleSize = sendBlockSampleSize;
			// Holds four send blocks, e.g. 1024 samples of 2 bytes each gives 8192 bytes.
			internalBufferLength = sendBlockSampleSize * 4 * bytesPerSample;
			internalBuffer = new byte[internalBufferLength];

			// 2^(8*bytesPerSample), e.g. 65536 for 2 bytes; used to fold negative two's complement
			// values to their magnitude.
			this.largestValue =  (int) Math.Pow(2, bytesPerSample * 8);

			if (this.ParametersChanged != null)
			{
				this.ParametersChanged(this, EventArgs.Empty);
			}
		}

		public void Reset()
		{
			this.requestReset = true;
			this.enabledAutoRE.Set();
		}

		public void WriteToBufferHalf(byte[] samples, int offset, int sampleCount)
		{
			WriteToBufferHalf(samples, offset, sampleCount, 1, this.bytesPerSample);
		}

		public void WriteToBufferHalf(byte[] samples, int offset, int sampleCount, int stride)
		{
			WriteToBufferHalf(samples, offset, sampleCount, stride, this.bytesPerSample);
		}

		/// <summary>
		/// sourceBytesPerSample is the source sample width and stride the step in samples, so only
		/// the top bytesPerSample bytes of every stride-th sample are taken.
		/// </summary>
		public void WriteToBufferHalf(byte[] samples, int offset, int sampleCount, int stride, int sourceBytesPerSample)
		{
			if(!enabled)
			{
				return;
			}

			int value;
			lock (indexLock)
			{
			// Drops the oldest unread bytes when the new block would not fit, so writers never
			// wait for space.
			OpenSpaceInInternalBuffer(sampleCount * bytesPerSample);
			for (int i = 0; i < sampleCount; i++)
			{
				// Copy the most significant bytes of each sample into the internal buffer.
				System.Array.Copy(samples, offset + i * sourceBytesPerSample * stride + (sourceBytesPerSample - this.bytesPerSample), this.internalBuffer, iWrite, this.bytesPerSample);

				if (volumeFactor < 1)
				{
					sum = 0;
					// A negative sample is scaled through its distance from 2^n so it stays
					// negative; e.g. 0xFF00 with factor 0.5 becomes 65536 - 128 = 0xFF80.
					if (this.internalBuffer[iWrite + bytesPerSample - 1] >= 128)
					{
						value = 1;
						for (int j = iWrite + bytesPerSample - 1; j >= iWrite; j--)
						{
							sum = sum * 256 + this.internalBuffer[j];
							value = value * 256;
						}

						// This scales the full magnitude, as the positive branch below does.
						sum = value - (int)((value - sum) * volumeFactor);

						for (int j = iWrite; j < iWrite + bytesPerSample; j++)
						{
							this.internalBuffer[j] = (byte)(sum % 256);
							sum /= 256;
						}
					}
					else
					{
						for (int j = iWrite + bytesPerSample - 1; j >= iWrite; j--)
						{
							sum = sum * 256 + this.internalBuffer[j];
						}
						sum = (int)(sum * this.volumeFactor);

						for (int j = iWrite; j < iWrite + bytesPerSample; j++)
						{
							this.internalBuffer[j] = (byte)(sum % 256);
							sum /= 256;
						}
					}
				}

				iWrite = (iWrite + bytesPerSample) % internalBufferLength;

				iAvailableBytesToRead += this.bytesPerSample;
			}
			}

			if (lastWindowUpdate == DateTime.MinValue)
			{
				lastWindowUpdate = DateTime.Now;
			}
		}

		/// <summary>
		/// Window values are squared magnitudes, so this is the root mean square over the last
		/// window.Length samples.
		/// </summary>
		public int GetRmsValue()
		{
			if (requestReset || window == null)
			{
				return 0;
			}

			decimal sum = new decimal(0);
			for (int i = 0; i < this.window.Length; i++)
			{
				sum += this.window[i];
			}

			return (int)Math.Floor(Math.Sqrt((double)(sum / this.window.Length)));
		}

		/// <summary>
		/// Reading resets the peak, so each call reports the maximum since the previous call.
		/// </summary>
		public int GetMaxPeak()
		{
			if (requestReset || window == null)
			{
				return 0;
			}

			int peakValue = this.peakValue;
			this.peakValue = int.MinValue;

			return peakValue;
		}

		public int GetMinPeak()
		{
			if (requestReset || window == null)
			{
				return 0;
			}

			int value = this.lowPeakValue;
			lowPeakValue = int.MaxValue;

			return value;
		}

		public event EventHandler ParametersChanged;
	
		#region Internal structure manipulations

		private void UpdateWindow()
		{
			while (true)
			{
				// Here, though is unusual, because the thread could be awaken by enabledAutoRE.Set()
				// without being notified by the 'enabled' state, this block must be executed anyway.
				if (requestReset)
				{
					// The reset is handled here and not in Reset() so that it runs on the only
					// thread that reads the indexes. Before SetParameters there is no window yet.
					if (this.window != null)
						Array.Clear(this.window, 0, this.window.Length);

					lock (indexLock)
					{
					this.iRead = this.iWrite = 0;
					this.iAvailableBytesToRead = 0;
					}

					this.requestReset = false;
				}

				// Sleeps for the time 512 samples take, e.g. 10ms at 48000 Hz.
				Thread.Sleep(512000 / sampleRate); // i.e. time for reading 512 samples and take to next check.
				while (!enabled && !this.requestReset)
				{
					enabledAutoRE.WaitOne();
				}

				// If reset was requested, the last updated window values does not make sense anymore.
				if (!this.requestReset)
				{
					double currentInterval = DateTime.Now.Subtract(lastWindowUpdate).TotalSeconds;
					// This count is in bytes (seconds * rate * bytesPerSample), matching
					// iAvailableBytesToRead, and is capped by it below.
					int samplesToRead = (int)(currentInterval * this.sampleRate * this.bytesPerSample);
					lastWindowUpdate = DateTime.Now;

					// When this block is bypassed without being updated, then samplesToRead < 0 occurs
					// for which there is no need to do anything.
					if (samplesToRead >= 0)
					{
						lock (indexLock)
						{
						// Do not read unneeded buffer part.
						if (samplesToRead > iAvailableBytesToRead)
						{
							samplesToRead = iAvailableBytesToRead;
						}

						int sample;
						for (int i = 0; i < samplesToRead; )
						{
							if (this.requestReset)
							{
								break;
							}
						
							sample = 0;
							for (int j = this.bytesPerSample - 1; j >= 0; j--)
							{
								sample = sample * 256 + this.internalBuffer[(this.iRead + j) % internalBufferLength];
							}

							// Values >= 2^(n-1), where n=8*bytesPerSample are assumed to be representative
							// of a negative decimal value. Since managed wave samples are kept in two's
							// complement signed representations, they are integrality checked here and
							// translated to absolute values.
							if (this.internalBuffer[(this.iRead + this.bytesPerSample - 1) % internalBufferLength] >= 128)
							{
								sample = this.largestValue - sample;
							}

							// read the sample
							iAvailableBytesToRead -= this.bytesPerSample;
							this.iRead = (this.iRead + this.bytesPerSample) % internalBufferLength;
							i += this.bytesPerSample;

							window[this.indexInWindow] = (decimal)Math.Pow(sample, 2);

							indexInWindow = (this.indexInWindow + 1) % this.window.Length;

							if (sample > this.peakValue)
							{
								this.peakValue = sample;
							}
							if (sample < this.lowPeakValue)
							{
								this.lowPeakValue = sample;
							}
						}
						}
					}
				}
			}
		}

		int diff;
		/// <summary>
		/// Advances iRead past the oldest bytes so that byteSize bytes fit; the unread count never
		/// exceeds the buffer length.
		/// </summary>
		private void OpenSpaceInInternalBuffer(int byteSize)
		{
			if (byteSize > internalBufferLength)
			{
				throw new InvalidOperationException("Invalid operation to write more than internal buffer to meter output.");
			}

			diff = byteSize - (this.internalBufferLength - this.iAvailableBytesToRead);
			if (diff <= 0)
			{
				// No open space needed.
				return;
			}

			iAvailableBytesToRead -= diff; // Mod internalBuffer length == 4 * bufferDrainBlockSize
			iRead = (iRead + diff) % internalBuffer.Length; // pointer iRead must be set.
		}

		public void Dispose()
		{
			this.windowUpdaterThread.Abort();
		}

		#endregion
	}
}
