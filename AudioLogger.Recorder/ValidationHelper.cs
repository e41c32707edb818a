using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using AudioLogger.Recorder.Setting;

using Galrovel.Common;

namespace AudioLogger.Recorder
{
    /// <summary>
    /// Provides methods to validate user inputs for proper configuration.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Determines if the specified directory path is valid and creatable.
        /// </summary>
        /// <param name="path">The directory path that was selected by the user.</param>
        /// <returns></returns> 
        public static bool CanCreateDirectory(string path)
        {
            if (Directory.Exists(path))
                return true;
            else
                try
                {
                    // Creating and then removing the folder proves it can be made without leaving
                    // it behind.
                    Directory.CreateDirectory(path);
                    Directory.Delete(path); // clean up
                    return true;
                }
                catch
                {
                    // Any failure to create or remove the folder, including an invalid path, gives
                    // false.
                    return false;
                }
        }

        /// <summary>
        /// Determines if each recorder has a unique destination path.
        /// </summary>
        /// <param name="recorders">The recorders that were configured by the user.</param>
        /// <returns></returns>
        public static bool IsRecorderDestinationsUnique(IList<RecorderSetting> recorders)
        {
            // A disabled output's folder is left out, so it may repeat another folder; one
            // recorder's WAV and MP3 folders must also differ when both are enabled.
            var destinations = recorders.Where(rec => rec.WavEnabled)
                                        .Select(rec => rec.WavDestinationDirectory)
                                        .Concat(recorders.Where(rec => rec.Mp3Enabled)
                                                         .Select(rec => rec.Mp3DestinationDirectory));
            // Paths are compared ignoring case, so two outputs differing only by letter case count
            // as the same folder and the result is false.
            return destinations.Count() ==
                   destinations.Distinct(
                             (s1, s2) => string.Compare(s1, s2, true) == 0)
                               .Count();
        }
    }
}
