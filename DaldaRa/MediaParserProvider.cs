using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DaldaRa
{
    /// <summary>
    /// Chooses a media reader per file extension; "wav" and "mp3" are registered at start.
    /// </summary>
    public static class MediaParserProvider
    {
        private static Dictionary<string, Type> parsers;

        static MediaParserProvider()
        {
            parsers = new Dictionary<string, Type>();
            RegisterParser("wav", typeof(WaveParser));
            RegisterParser("mp3", typeof(Mp3Parser));
        }

        /// <summary>
        /// Gets related parser for the specified MediaURI.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static IMediaParser GetParser(MediaURI uri)
        {
            string uriString = uri.URI;
            int i = uriString.LastIndexOf('.');
            if (i == -1)
            {
                throw new NotSupportedException("Could not deduct the extension from the MediaURI.");
            }

            // Uses everything after the last dot, lower-cased, so "a.WAV" gives "wav".
            string extension = uri.URI.Substring(i + 1).ToLower();

            switch (extension)
            {
                case "wav":
                    WaveParser wp = new WaveParser();
                    ProcessMediaState res = wp.ParseMedia(uri);
                    if (wp.MediaStream != null)
                    {
                        wp.MediaStream.Close();
                    }
                    // A wave file that will not parse still gets a WaveParser. Parsed files in
                    // formats the native path does not take went to DirectShow, which cannot be
                    // had here: they are played in their own format.
                    if (res != ProcessMediaState.Ok || !ShouldProcessUsingDirectShow(wp.MediaFormat))
                    {
                        return new WaveParser();
                    }
                    else
                    {
                        return new WaveParser();
                    }
            }

            // Every extension other than wav goes to its registered parser (null if none).
            return GetParser(extension);
        }

        private static bool ShouldProcessUsingDirectShow(WaveFormatInfo f)
        {
            // Native playback needs 16 or 24 bits, 48000 or 96000 Hz, and mono or stereo; anything
            // else goes to DirectShow.
            if (f.BitsPerSample != 16 && f.BitsPerSample != 24)
            {
                return true;
            }
            if (f.SamplesPerSecond != 48000 && f.SamplesPerSecond != 96000)
            {
                return true;
            }
            if (f.Channels == Channels.Mono || f.Channels == Channels.Stereo)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the associated parser for the specified format extension. Seach is case insensitive.
        /// E.g. ".wav" is acceptable.
        /// </summary>
        /// <param name="formatExt"></param>
        /// <returns></returns>
        public static IMediaParser GetParser(string formatExt)
        {
            Type parserType = GetParserType(formatExt);

            // Returns null for an unregistered extension instead of throwing.
            if (parserType == null)
            {
                return null;
            }
      
            return  (IMediaParser)Activator.CreateInstance(parserType);
        }

        public static Type GetParserType(string formatExt)
        {
            Type type;

            if (!parsers.TryGetValue(formatExt.TrimStart('.').ToLower(), out type))
            {
                return null;
            }

            return type;
        }

        public static void RegisterParser(string formatExt, Type parserType)
        {
            // Each extension can be registered only once; the key is lower-cased, so "WAV" and
            // "wav" clash.
            if (GetParserType(formatExt) != null)
            {
                throw new InvalidOperationException("A parser is already registered for:" + formatExt);
            }

            if(!typeof(IMediaParser).IsAssignableFrom(parserType))
            {
                throw new ArgumentException("The specified parser does not implement IMediaParser.");
            }

            parsers.Add(formatExt.TrimStart('.').ToLower(), parserType);
        }

        public static void RegisterParser(string formatExt, string parserTypeName)
        {
            if (GetParserType(formatExt) != null)
            {
                throw new InvalidOperationException("A parser is already registered for:" + formatExt);
            }

            // Type lookup ignores case and gives null instead of throwing, so a bad name is
            // reported as an ArgumentException.
            Type parserType = Type.GetType(parserTypeName, false, true);
            if (parserType == null)
            {
                throw new ArgumentException("The specified parserTypeName could not be resolved.");
            }

            RegisterParser(formatExt, parserType);
        }
    }
}
