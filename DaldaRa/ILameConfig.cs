/*
 * Declares the managed side of a COM interface so an encoder filter's settings can be read and
 * changed through interop. The Guid identifies the interface when it is queried from the native
 * object. InterfaceIsIUnknown means the vtable holds the IUnknown methods followed by these
 * members in declaration order, so reordering, adding or removing a member would make calls land
 * on the wrong native slot. Each getter hands a ref long for the native side to fill in, each
 * setter passes a value, and every member returns the raw int status.
 */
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
    /// PreserveSig keeps that int as the COM status code, so callers must check it themselves;
    /// without it a failing status would surface as an exception instead.
    /// </summary>
    [PreserveSig]
    int get_PESOutputEnabled([In, Out] ref long dwEnabled);
    [PreserveSig]
    int set_PESOutputEnabled(long dwEnabled);
    [PreserveSig]
    int get_Bitrate([In, Out] ref long dwBitrate);
    [PreserveSig]
    int set_Bitrate(long dwBitrate);
    [PreserveSig]
    int get_Variable([In, Out] ref long dwVariable);
    [PreserveSig]
    int set_Variable(long dwVariable);
    [PreserveSig]
    int get_VariableMin([In, Out] ref long dwmin);
    [PreserveSig]
    int set_VariableMin(long dwmin);
    [PreserveSig]
    int get_VariableMax([In, Out] ref long dwmax);
    [PreserveSig]
    int set_VariableMax(long dwmax);
    [PreserveSig]
    int get_Quality([In, Out] ref long dwQuality);
    [PreserveSig]
    int set_Quality(long dwQuality);
    [PreserveSig]
    int get_VariableQ([In, Out] ref long dwVBRq);
    [PreserveSig]
    int set_VariableQ(long dwVBRq);
    /// <summary>
    /// The source sample rate and channel count have getters only, unlike the output sample rate
    /// below, which can also be set.
    /// </summary>
    [PreserveSig]
    int get_SourceSampleRate([In, Out] ref long dwSampleRate);
    [PreserveSig]
    int get_SourceChannels([In, Out] ref long dwChannels);
    [PreserveSig]
    int get_SampleRate([In, Out] ref long dwSampleRate);
    [PreserveSig]
    int set_SampleRate(long dwSampleRate);
    [PreserveSig]
    int get_ChannelMode([In, Out] ref long dwChannelMode);
    [PreserveSig]
    int set_ChannelMode(long dwChannelMode);
    [PreserveSig]
    int get_CRCFlag([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_CRCFlag(long dwFlag);
    [PreserveSig]
    int get_ForceMono([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_ForceMono(long dwFlag);
    [PreserveSig]
    int get_SetDuration([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_SetDuration(long dwFlag);
    [PreserveSig]
    int get_OriginalFlag([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_OriginalFlag(long dwFlag);
    [PreserveSig]
    int get_CopyrightFlag([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_CopyrightFlag(long dwFlag);
    [PreserveSig]
    int get_EnforceVBRmin([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_EnforceVBRmin(long dwFlag);
    [PreserveSig]
    int get_VoiceMode([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_VoiceMode(long dwFlag);
    [PreserveSig]
    int get_KeepAllFreq([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_KeepAllFreq(long dwFlag);
    [PreserveSig]
    int get_StrictISO([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_StrictISO(long dwFlag);
    [PreserveSig]
    int get_NoShortBlock([In, Out] ref long dwDisable);
    [PreserveSig]
    int set_NoShortBlock(long dwDisable);
    [PreserveSig]
    int get_XingTag([In, Out] ref long dwXingTag);
    [PreserveSig]
    int set_XingTag(long dwXingTag);
    [PreserveSig]
    int get_ForceMS([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_ForceMS(long dwFlag);
    [PreserveSig]
    int get_ModeFixed([In, Out] ref long dwFlag);
    [PreserveSig]
    int set_ModeFixed(long dwFlag);
    /// <summary>
    /// The ref byte marshals a pointer to the first byte of a caller buffer, and pdwSize carries
    /// its size both in and out.
    /// </summary>
    [PreserveSig]
    int get_ParameterBlockSize([In, Out] ref byte pcBlock, [In, Out] ref long pdwSize);
    [PreserveSig]
    int set_ParameterBlockSize([In, Out] ref byte pcBlock, long dwSize);
    /// <summary>
    /// These five members take no arguments and give back nothing but the status code.
    /// </summary>
    [PreserveSig]
    int DefaultAudioEncoderProperties();
    [PreserveSig]
    int LoadAudioEncoderPropertiesFromRegistry();
    [PreserveSig]
    int SaveAudioEncoderPropertiesToRegistry();
    [PreserveSig]
    int InputTypeDefined();
    [PreserveSig]
    int ApplyChanges();
    /// <summary>
    /// Here the setter is declared before its getter, and the vtable follows that order.
    /// </summary>
    [PreserveSig]
    int set_SampleOverlap(long dwFlag);
    [PreserveSig]
    int get_SampleOverlap([In, Out] ref long dwFlag);
  }
}
