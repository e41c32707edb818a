namespace DaldaRa
{
    /// <summary>
    /// Serial control line that carries the fader's state.
    /// </summary>
    public enum FaderOnPin
    {
        /// <summary>
        /// Fader uses carry detect (CD) line
        /// </summary>
        CD,
        DSR,
        CTS
    }

    public enum FaderAction
    {
        None,
        Play,
        Pause,
        Stop,
        Next,
        PauseOnNext,
        Record
    }

    public enum DirectShowParseError
    {
        NoError,
        CouldNotRenderMedia,
        DirectSoundFilterIsNotConnected,
        NoSoundInMedia,
        GenericError,
        UnableToConnectSoundStreamToAc3Filter,
        Ac3FilterIsNotInstalledOnMachine,
        NoMediaProcessed,
        AudioStreamNotSupported,
        FileNotFound
    }

    public enum Channels
    {
        /// <summary>
        /// The values equal the channel count, so a cast gives the number of channels.
        /// </summary>
        Mono = 1,
        Stereo = 2,
    }

    /// <summary>
    /// The state of audio unit in terms of playback.
    /// </summary>
    public enum AudioUnitStatus
    {
        Stopped,
        Paused,
        Playing,
        Armed,      //reserved
        Recording   //reserved
    }
    
}
