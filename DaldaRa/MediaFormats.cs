/*
 * The explicit values match the bit codes of MPEG audio frame header fields, so a field read from
 * a header can be cast straight to these enums.
 */
namespace DaldaRa
{
  public enum MpegAudioVersionID
  {
    MPEGVersion1 = 3,
    MPEGVersion2 = 2,
    MPEGVersion25 = 0
  }

  public enum MpegLayer
  {
    LayerI = 3,
    LayerII = 2,
    LayerIII = 1
  }

  public enum MpegChannelMode
  {
    Stereo = 0,
    JointStereo = 1,
    TwoMonoChannels = 2,
    Mono = 3
  }

  public enum MpegOriginalState
  {
    CopyOfOriginalMedia = 0,
    OriginalMedia = 1
  }
}
