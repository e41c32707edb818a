using System;

namespace DaldaRa
{
    /// <summary>
    /// Thrown when the audio manager is used before it has been initialized.
    /// </summary>
    public class NotInitializedException : ApplicationException
    {
        public NotInitializedException()
            : base("Audio Managed not yet initialized.")
        {

        }
    }

    /// <summary>
    /// Thrown for media whose format cannot be read or is damaged.
    /// </summary>
    public class BadWaveFormatException : ApplicationException
    {
        public BadWaveFormatException()
            : base("Media has invalid format or media is corrupt")
        { }

        public BadWaveFormatException(string message)
            : base(message)
        { }
    }
}

namespace DaldaRa
{
    /// <summary>
    /// Thrown when a device or media does not accept the wave format given to it.
    /// </summary>
    public class InvalidWaveFormatException : BadWaveFormatException
    {
        public InvalidWaveFormatException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// Thrown when the media at a <see cref="MediaURI"/> cannot be reached (missing file, no access).
    /// </summary>
    public class ReachMediaFailedException : Exception
    {
        public ReachMediaFailedException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
