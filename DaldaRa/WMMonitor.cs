using System;
using DaldaRa.ManagedWM;
using DaldaRa.ManagedDirectX;

namespace DaldaRa 
{
    /// <summary>
    /// Gets monitor audio data from lineinchannel by wdm 
    /// </summary>
    public class WMMonitor : Monitor
    {
        /// <summary>
        /// Size passed to each wave out device as its buffer half; each DataRequest fills one half
        /// of this size.
        /// </summary>
        const int bufferHalfSampleSize = 4096;
        private WaveFormat formatOfWaveoutDevice;
        private WaveOutDevice waveOutDevice;

        #region Constructors

        public WMMonitor(Channel channel, WaveFormat format, int bufferSize, IntPtr ownerHandle)
            : base(channel, format, bufferSize, ownerHandle)
        {
        }
        /// <summary>
        /// Initialize a new instance of WMMonitor class.
        /// </summary>
        /// <param name="channel">Channel to monitor</param>
        /// <param name="format">Audio data format for system outputs</param>
        /// <param name="ownerHandle">Handle that refer to the output owner</param>
        public WMMonitor(Channel channel, WaveFormat format, IntPtr ownerHandle)
            : base(channel, format, ownerHandle)
        {
        }

        #endregion
        /// <summary>
        /// Raises the EnableChanged event
        /// </summary>
        /// <param name="e">EventArgs arguments</param>
        protected override void OnEnableChanged(EventArgs e)
        {
            if (Enabled)
            {
                // The device is created lazily on the first enable, so a monitor that is never
                // enabled never opens an output device.
                if (waveOutDevice == null)//this is the first time be enabled
                {
                    UpdateWaveOutDevice();
                }
                // Play is called on every enable, including re-enables of an existing device.
                waveOutDevice.Play();
            }
            base.OnEnableChanged(e);
        }

        /// <summary>
        /// Updates the constructed wave out device if is needed. 
        /// </summary>
        /// <remarks>
        /// If the new data format is the same with the one constructed
        /// the method do nothing,if different,the method will close
        /// the wave device and construct a new wave out device using 
        /// the given format.
        /// </remarks>
        private void UpdateWaveOutDevice()
        {
            // The device is rebuilt only when Format differs from the one it was built with, so
            // repeated calls with an unchanged format keep the current device.
            if (waveOutDevice != null&&formatOfWaveoutDevice.Equals(Format))
            {
                return;//no need to update, the given format has already be constructed
            }
            // The old device must be closed and unhooked before the new one is assigned, otherwise
            // its DataRequest handler would keep reading channel data.
            CloseWaveoutDevice();
            ManagedWM.WaveFormat adjustedFormat = new ManagedWM.WaveFormat();
            WaveFormat format = Format;
            adjustedFormat.BitsPerSample = format.BitsPerSample;
            adjustedFormat.Channels = format.Channels;
            adjustedFormat.SamplesPerSec = format.SamplesPerSecond;
            // A DeviceID of -1 selects the default output device; any other value is cast to uint
            // and used as the device index.
            if (((WMChannel)this.Channel).DeviceID == -1)
            {
                waveOutDevice = new ManagedWM.WaveOutDevice(adjustedFormat, bufferHalfSampleSize);
            }
            else
            {
                waveOutDevice = new ManagedWM.WaveOutDevice(
                     (uint)((WMChannel)this.Channel).DeviceID,
                     adjustedFormat,
                     bufferHalfSampleSize);

            }
            // Remembered so the next call can compare against the format actually in use.
            formatOfWaveoutDevice = format;
            waveOutDevice.DataRequest += new DateRequestEventHandler(waveOutDevice_DataRequest);
        }

        /// <summary>
        /// Disposes the allocated wave out device.
        /// </summary>
        private void CloseWaveoutDevice()
        {
            if (waveOutDevice != null)
            {
                waveOutDevice.DataRequest -= new DateRequestEventHandler(waveOutDevice_DataRequest);
                waveOutDevice.Close();
                waveOutDevice = null;
            }
        }

        /// <summary>
        /// Handles waveOutDevice DataRequest event
        /// </summary>
        /// <param name="sender">Object represent the wave out device</param>
        /// <param name="e">Pass the data that will write to the wave out device</param>
        private void waveOutDevice_DataRequest(object sender, DataRequestEventArgs e)
        {            
            // The buffer is zeroed first so any part ReadBytes leaves unfilled plays as silence
            // rather than stale audio.
            Array.Clear(e.BufferHalf,0,e.BufferHalf.Length);
            ReadBytes( e.BufferHalf,0, e.BufferHalf.Length);
        }
    }
}
