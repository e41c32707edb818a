using System;
using System.IO;

namespace DaldaRa
{
  /// <summary>
  /// A format-independent summary of a parse failure, so callers need not know each parser's own
  /// error codes.
  /// </summary>
  public enum ParseHighLevelError
  {
    None,
    ErrorInMedia,
    FormatNotSupported,
    ErrorInParser,
    NoMediaIsParsed,
    FileNotFound,
  }

  /// <summary>
  /// Parses media (using different parsers)  of different formats (e.g. wav, mp3, avi)
  /// </summary>
  public interface IMediaParser
  {
    /// <summary>
    /// Parses media from URI
    /// </summary>
    int ParseMedia(MediaURI mediaURI);
    
    /// <summary>
    /// Parses media from stream
    /// </summary>
    int ParseMedia(Stream mediaStream);
    /// <summary>
    /// Source of the last parse; which one is set depends on the ParseMedia overload used.
    /// </summary>
    MediaURI MediaURI { get; }
    Stream MediaStream { get; }

    /// <summary>
    /// Details of the last parsed media.
    /// </summary>
    IMediaFormatInfo MediaFormat { get;}

    /// <summary>
    /// Audio Sample stream contains only sample data, no header data (wave or other)
    /// </summary>
    Stream GetWaveSampleStream();
    /// <summary>
    /// Describes the samples returned by GetWaveSampleStream.
    /// </summary>
    WaveFormat SampleStreamFormat { get; }

    /// <summary>
    /// Each parser has their own format of error messages
    /// This is a string that is shown to the user
    /// </summary>
    string ParseErrorMessage { get; }
    /// <summary>
    /// Check this before using the format or sample members. NoMediaIsParsed covers the case where
    /// no parse has been done yet.
    /// </summary>
    ParseHighLevelError HighLevelParseError { get; }
    /// <summary>
    /// Low-level exception that is (optionally) meant to be shown to an administrator
    /// and not to the user
    /// </summary>
    Exception ParserError { get; }

    /// <summary>
    /// Returns the position where the first media frame starts
    /// </summary>
    uint FirstFramePosInMediaStream { get; }
  }
}
