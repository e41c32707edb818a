namespace DaldaRa
{
    /// <summary>
    /// A channel that uses Windows' native waveout audio.
    /// </summary>
    public class WMChannel : Channel
    {
        /// <summary>
        /// Initializes a new instance of the WMChannel class with the specified 
        /// wave out device id, output capability, and display name.
        /// </summary>
        /// <param name="deviceID">The id of the output device.</param>
        /// <param name="playToDefaultVideoRenderer">Whether to play the audio
        /// to the default video renderer.</param>
        /// <param name="displayName">The display name.</param>
        public WMChannel(int deviceID, bool playToDefaultVideoRenderer, string displayName)
            : base(deviceID, playToDefaultVideoRenderer, displayName) { }
    }
}
