/*
 * Declares two COM interfaces for exchanging settings with a native filter. IAC3Filter is imported
 * through IUnknown under a fixed GUID. IAC3Config is an IDispatch interface that managed code
 * implements and passes to configure and save, so the native side can read and write named values
 * through it. With PreserveSig, every method returns the raw HRESULT as an int instead of
 * throwing, so callers must check each return value.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace DaldaRa
{
    [ComImport, 
    Guid("e4539501-c609-46ea-ad2a-0e9700245683"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    SuppressUnmanagedCodeSecurity
    ]
    internal interface IAC3Filter
    {
        [PreserveSig]
        int get_tray(out bool tray);

        [PreserveSig]
        int set_tray(bool tray);

        [PreserveSig]
        int get_reinit(out int reinit);

        [PreserveSig]
        int set_reinit(int reinit);

        [PreserveSig]
        int get_spdif_no_pcm(out bool spdif_no_pcm);

        [PreserveSig]
        int set_spdif_no_pcm(bool spdif_no_pcm);

        /// <summary>
        /// The value is passed by ref rather than out, so the caller's starting value is marshalled
        /// in as well as read back.
        /// </summary>
        [PreserveSig]
        int get_playback_time(ref double time);

        [PreserveSig]
        int get_cpu_usage(out double cpu_usage);

        /// <summary>
        /// The caller allocates buf and passes its capacity in size; the native side fills the
        /// array.
        /// </summary>
        [PreserveSig]
        int get_env(char[] buf, uint size);

        /// <summary>
        /// The native filter calls back into the given IAC3Config, so the object must stay alive
        /// for the whole call.
        /// </summary>
        [PreserveSig]
        int configure(
            [MarshalAs(UnmanagedType.Interface)] 
            IAC3Config ac3Config);

        [PreserveSig]
        int save(
            [MarshalAs(UnmanagedType.Interface)] 
            IAC3Config ac3Config);
    }

    /// <summary>
    /// There is no Guid attribute here, so the runtime generates the interface identifier.
    /// </summary>
    [ComVisible(true),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch),
    SuppressUnmanagedCodeSecurity
    ]
    internal interface IAC3Config
    {
        [PreserveSig]
        int is_ok();

        /// <summary>
        /// Names are marshalled as ANSI BSTRs. [In, Out] sends the caller's value in and copies the
        /// result back.
        /// </summary>
        [PreserveSig]
        int get_bool(
            [MarshalAs(UnmanagedType.AnsiBStr)] 
            string name,
            [In, Out] ref bool value);

        [PreserveSig]
        int get_int32(
            [MarshalAs(UnmanagedType.AnsiBStr)] 
            string name,
            out int value);

        [PreserveSig]
        int get_float(
            [MarshalAs(UnmanagedType.AnsiBStr)] 
            string name,
            out double value);

        /// <summary>
        /// The caller supplies the array and its capacity; the text is written into it.
        /// </summary>
        [PreserveSig]
        int get_text(
            [MarshalAs(UnmanagedType.AnsiBStr)] 
            string name,
            char[] value,
            int size);

        [PreserveSig]
        int set_bool(
            [MarshalAs(UnmanagedType.AnsiBStr)] 
            string name,
            bool value);

        [PreserveSig]
        int set_int32(
            [MarshalAs(UnmanagedType.AnsiBStr)] 
            string name,
            int value);

        [PreserveSig]
        int set_float(
            [MarshalAs(UnmanagedType.AnsiBStr)] 
            string name,
            double value);

        [PreserveSig]
        int set_text(
            [MarshalAs(UnmanagedType.AnsiBStr)] 
            string name,
            char[] value);
    }    
}
