using System;
using System.IO;

namespace DaldaRa
{
  /// <summary>
  /// A sample-processing stage whose output format may differ from its input format.
  /// </summary>
  public interface ISoundFilter 
  {
    void SetInputFormat(WaveFormat inputSampleFormat);

    /// <summary>
    /// Applies the filter to a stream, outputting the result to another byte stream
    /// </summary>
    /// <returns>The length of the sample data</returns>
    int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess);

    /// <summary>
    /// Converts lengths and sample counts between the input and output sides, so buffers can be
    /// sized before Apply runs.
    /// </summary>
    long QueryOutputLength(long inputByteLength);
    long QueryInputLength(long outputByteLength);
    uint QueryInputSampleCount(uint outputSampleCount);
    uint QueryOutputSampleCount(uint inputSampleCount);

    WaveFormat InputFormat { get; }
    WaveFormat OutputFormat { get; }
    /// <summary>
    /// Raised when OutputFormat changes, so later stages can reconfigure.
    /// </summary>
    event EventHandler OutputFormatChanged;
  }
}
