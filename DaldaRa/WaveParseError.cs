/*
 * Error codes for wave parsing; NoError is zero, so it is the default value.
 */
using XStreams;

namespace DaldaRa
{
  public enum WaveParseError 
  { 
    NoError,
    ParserOnlySupportsPCM,
    WaveIsCorrupt,
    NoDataOrFormatChunk,
    GeneralError,
    NotAWaveMedia,
    FileNotFound
  }
}
