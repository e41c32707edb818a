using System;
using DirectShowLib;
using System.Runtime.InteropServices;

namespace DaldaRa
{
    /// <summary>
    /// Defines an interface to provide information about a media source.
    /// </summary>
    interface IDirectShowMediaFormat 
    {
        /// <summary>
        /// Gets or sets the media'duration.
        /// </summary>
        TimeSpan Duration { get; set; }
    }

    /// <summary>
    /// The Guid must match the native interface. With PreserveSig, the int result is passed back as
    /// the HRESULT.
    /// </summary>
    [Guid("33B9EE57-1067-45fa-B12D-C37517F09FC0"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    ]
    interface IGenericSampleCB
    {
        [PreserveSig]
        int SampleCallback(IMediaSample pSample);
    }
}
