using System;

namespace DaldaRa
{
  /// <summary>
  /// Provides media format information
  /// </summary>
  public interface IMediaFormatInfo
  {
    /// <summary>
    /// Sample rate in hertz, e.g. 44100 Hz = CD quality
    /// </summary>
    int SamplesPerSecond { get; }
    /// <summary>
    /// Bits per sample. 16 bits = CD quality
    /// </summary>
    int BitsPerSample { get; }
    /// <summary>
    /// 4 letters of form format e.g. MP3 or WAV
    /// </summary>
    string FormatExtension { get; }

    /// <summary>
    /// Length of the media's sample data as reported by the parser.
    /// </summary>
    TimeSpan Duration { get; }
    Channels Channels { get; }

    /// <summary>
    /// Raw chunks of the container in the order the parser found them.
    /// </summary>
    Chunk[] Chunks { get; }
  }
}
