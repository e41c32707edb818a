using System;
using System.Runtime.InteropServices;
using System.Security;

namespace DaldaRa
{
  /// <summary>
  /// COM configuration interface of the LAME MP3 encoder filter
  /// </summary>
  [Guid("ca7e9ef0-1cbe-11d3-8d29-00a0c94bbfee")]
  [ComVisible(true)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [SuppressUnmanagedCodeSecurity]
  public interface ILameConfig
  {
    /// <summary>
    /// PreserveSig makes every method return its HRESULT, so failures do not throw and callers must
    /// check the result.
    /// </summary>
    [PreserveSig]
    int get_PESOutputEnabled([In, Out] ref uint dwEnabled);
    /// <summary>
    /// Setters take the value directly, while getters write their value into the ref argument.
    /// </summary>
    [PreserveSig]
    int set_PESOutputEnabled(uint dwEnabled);
    [PreserveSig]
    int get_Bitrate([In, Out] ref uint dwBitrate);
    [PreserveSig]
    int set_Bitrate(uint dwBitrate);
    [PreserveSig]
    int get_Variable([In, Out] ref uint dwVariable);
    [PreserveSig]
    int set_Variable(uint dwVariable);
    /// <summary>
    /// Minimum and maximum bounds used when variable bitrate is enabled through set_Variable.
    /// </summary>
    [PreserveSig]
    int get_VariableMin([In, Out] ref uint dwmin);
    [PreserveSig]
    int set_VariableMin(uint dwmin);
    [PreserveSig]
    int get_VariableMax([In, Out] ref uint dwmax);
    [PreserveSig]
    int set_VariableMax(uint dwmax);
    [PreserveSig]
    int get_Quality([In, Out] ref uint dwQuality);
    [PreserveSig]
    int set_Quality(uint dwQuality);
    [PreserveSig]
    int get_VariableQ([In, Out] ref uint dwVBRq);
    [PreserveSig]
    int set_VariableQ(uint dwVBRq);
    /// <summary>
    /// Source values describe the connected input and have no setter.
    /// </summary>
    [PreserveSig]
    int get_SourceSampleRate([In, Out] ref uint dwSampleRate);
    [PreserveSig]
    int get_SourceChannels([In, Out] ref uint dwChannels);
    [PreserveSig]
    int get_SampleRate([In, Out] ref uint dwSampleRate);
    [PreserveSig]
    int set_SampleRate(uint dwSampleRate);
    [PreserveSig]
    int get_ChannelMode([In, Out] ref uint dwChannelMode);
    [PreserveSig]
    int set_ChannelMode(uint dwChannelMode);
    [PreserveSig]
    int get_CRCFlag([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_CRCFlag(uint dwFlag);
    [PreserveSig]
    int get_ForceMono([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_ForceMono(uint dwFlag);
    [PreserveSig]
    int get_SetDuration([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_SetDuration(uint dwFlag);
    [PreserveSig]
    int get_OriginalFlag([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_OriginalFlag(uint dwFlag);
    [PreserveSig]
    int get_CopyrightFlag([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_CopyrightFlag(uint dwFlag);
    [PreserveSig]
    int get_EnforceVBRmin([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_EnforceVBRmin(uint dwFlag);
    [PreserveSig]
    int get_VoiceMode([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_VoiceMode(uint dwFlag);
    [PreserveSig]
    int get_KeepAllFreq([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_KeepAllFreq(uint dwFlag);
    [PreserveSig]
    int get_StrictISO([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_StrictISO(uint dwFlag);
    [PreserveSig]
    int get_NoShortBlock([In, Out] ref uint dwDisable);
    [PreserveSig]
    int set_NoShortBlock(uint dwDisable);
    [PreserveSig]
    int get_XingTag([In, Out] ref uint dwXingTag);
    [PreserveSig]
    int set_XingTag(uint dwXingTag);
    [PreserveSig]
    int get_ForceMS([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_ForceMS(uint dwFlag);
    [PreserveSig]
    int get_ModeFixed([In, Out] ref uint dwFlag);
    [PreserveSig]
    int set_ModeFixed(uint dwFlag);
    /// <summary>
    /// Fills the caller's buffer starting at pcBlock, and pdwSize carries the block size.
    /// </summary>
    [PreserveSig]
    int get_ParameterBlockSize([In, Out] ref byte pcBlock, [In, Out] ref uint pdwSize);
    [PreserveSig]
    int set_ParameterBlockSize([In, Out] ref byte pcBlock, uint dwSize);
    /// <summary>
    /// These calls take no arguments and act on the filter's whole property set.
    /// </summary>
    [PreserveSig]
    int DefaultAudioEncoderProperties();
    [PreserveSig]
    int LoadAudioEncoderPropertiesFromRegistry();
    [PreserveSig]
    int SaveAudioEncoderPropertiesToRegistry();
    [PreserveSig]
    int InputTypeDefined();
    /// <summary>
    /// Call this after the setters so the filter takes up the new values.
    /// </summary>
    [PreserveSig]
    int ApplyChanges();
    [PreserveSig]
    int set_SampleOverlap(uint dwFlag);
    [PreserveSig]
    int get_SampleOverlap([In, Out] ref uint dwFlag);
  }
}
