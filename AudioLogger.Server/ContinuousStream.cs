/*
 * Serves recorded wave audio as one endless, read-only byte stream. It starts at a requested past
 * time or, when that time is within the LiveOffset setting of now, plays live. Recordings are
 * looked up under each source directory in day folders, then two-digit hour folders, then files
 * whose names end in a minute and second. Read drains the current section and asks GetNextFile for
 * another when it is empty. GetNextFile tries the file that should follow the last one, then
 * FindFileAtTime at the running planned time, and otherwise plans a gap of silence or tone using
 * FindNextFileNearestToTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using AudioLogger.Common;
using System.Globalization;
using DaldaRa;
using Galrovel.Common;

namespace AudioLogger.Server
{
    /// <summary>
    /// Provides stream interface for access to wave files.
    /// </summary>
    public class ContinuousStream : Stream
    {
        /// <summary>
        /// Creates new stream object for playback.
        /// </summary>
        /// <param name="startDate">The time to start playback from; a time too close to now starts live playback.</param>
        /// <param name="sourceDirectoryPaths">The directories that hold the recorded files.</param>
        /// <param name="bytesPerSample">The bytes per sample.</param>
        /// <param name="isStereo">Whether the recordings are stereo.</param>
        public ContinuousStream(DateTime startDate, DirectoryPath[] sourceDirectoryPaths, int bytesPerSample, bool isStereo)
        {
            // MinValue marks that GetNextFile has not yet chosen a starting time; its first call
            // replaces it.
            this.foundUptoDate = DateTime.MinValue;
            this.sourceDirectories = new List<SourceDirectory>();
            // Matches names ending in a dash, two-digit minute, dash, two-digit second and .wav;
            // only the position within the hour comes from the name, while the hour and day come
            // from the enclosing folders.
            this.fileNameRegex = new Regex(@".+-(?<Min>\d{2})-(?<Sec>\d{2})\.wav",
                RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

            foreach (var item in sourceDirectoryPaths)
            {
                // Each source starts with no known culture; the searches record the culture whose
                // day folder name was found to exist there.
                this.sourceDirectories.Add(new SourceDirectory(item.Directory));
            }

            DirectoryPath.EnsureConnectionToDirectoriesOnShare(sourceDirectoryPaths);

            // A start later than LiveOffset seconds before now, including a future one, is stored
            // as MinValue, which GetNextFile turns into live playback beginning LiveOffset seconds
            // in the past.
            if (startDate > DateTime.Now.AddSeconds(-Properties.Settings.Default.LiveOffset))
            {
                this.startDate = DateTime.MinValue;
            }
            else
            {
                this.startDate = startDate;
            }

            this.sourceDirectoryPaths = sourceDirectoryPaths;
            this.bytesPerSample = bytesPerSample;

            {
                int channelCount = isStereo ? 2 : 1;

                // Source block align is three bytes per channel, so 3 for mono and 6 for stereo;
                // Read multiplies planned sample counts by it to get byte counts.
                this.sourceBlockAlign = channelCount * 3;
                // Samples in one five-minute section at 48000 samples per second: 48000 * 5 * 60 =
                // 14,400,000.
                this.sectionSampleCount = 48000 * sectionMinuteLength * 60;
            }
            this.toneGen = new TestToneGenerator(24, 48000, true, 1000);

            // Day folder names are tried with each culture of this array in turn; the searches
            // rotate through it when a source's known culture finds nothing.
            this.cultures = new CultureInfo[] { CultureInfo.GetCultureInfo("en-US"), new PersianCulture("fa-IR", false) };
        }

        /// <summary>
        /// Gets or sets whether a test tone is played instead of silence where no file is available.
        /// </summary>
        public bool TestToneAsSilence { get; set; }
        
        /// <summary>
        /// Gets the start date of this stream.
        /// </summary>
        public DateTime StartDate { get { return this.startDate; } }
        /// <summary>
        /// Gets the bytes per sample.
        /// </summary>
        public int BytesPerSample { get { return this.bytesPerSample; } }

        /// <summary>
        /// Gets the directory path.
        /// </summary>
        public DirectoryPath[] SourceDirectoryPaths { get { return this.sourceDirectoryPaths; } }

        /// <summary>
        /// Closes the stream.
        /// </summary>
        public override void Close()
        {
            // currentFile is a struct field, so the stream is cleared on the field itself; setting
            // it to null keeps a repeated Close from closing it again.
            if (this.currentFile.SourceStream != null)
            {
                this.currentFile.SourceStream.Close();
                this.currentFile.SourceStream = null;
            }
            base.Close();
        }

        /// <summary>
        /// Reads bytes from substream.
        /// Method automaticaly chooses next substream on reaching end of substream.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Read always fills the full count: bytes missing from files are supplied as silence
            // or tone, so the return equals the requested count and the stream never reports its
            // end.
            int totalCount = 0;
            while (count > 0)
            {
                // Zero also holds for the initial default section, so the first call fetches the
                // first section here.
                if (this.currentFile.BytesReadable == 0)
                {
                    if (this.currentFile.SourceStream != null)
                        this.currentFile.SourceStream.Close();

                    this.currentFile = GetNextFile(this.currentFile);

                    // Bytes still to deliver for the section; a full stereo section of 14,400,000
                    // samples gives 86,400,000 bytes, and a section without a file is delivered as
                    // generated bytes of this size.
                    this.currentFile.BytesReadable = this.currentFile.SamplesToRequestAfterFirstSample * this.sourceBlockAlign;

                    if (this.currentFile.FilePath != null)
                    {
                        // FileShare.ReadWrite lets the file be opened while another handle still
                        // has it open for writing.
                        this.currentFile.SourceStream = File.Open(this.currentFile.FilePath,
                            FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        // Skips the wave header and, for a section that begins mid-file, the part
                        // before the requested time.
                        this.currentFile.SourceStream.Seek(this.currentFile.ByteOffsetToFirstSample, SeekOrigin.Begin);
                    }
                }

                // BytesReadable is at least 1 here, so toRead is positive whenever count is.
                int toRead = (int)Math.Min(count, this.currentFile.BytesReadable);
                if (this.currentFile.SourceStream != null)
                {
                    var readCount = this.currentFile.SourceStream.Read(buffer, offset, toRead);

                    // A file shorter than the planned section, such as one still being recorded,
                    // ends early; dropping its stream makes the rest of the section's
                    // BytesReadable come from the generator branch instead of ending the read.
                    if (readCount == 0)
                    {
                        this.currentFile.SourceStream.Close();
                        this.currentFile.SourceStream = null;
                    }
                    else
                    {
                        // Rewinds the tone generator whenever real audio is delivered, so the tone
                        // of a following gap starts from its beginning.
                        this.toneGen.Seek(0, SeekOrigin.Begin);
                        count -= readCount;
                        this.currentFile.BytesReadable -= readCount;
                        totalCount += readCount;
                        offset += readCount;
                    }

                }
                else
                {
                    // Gap bytes count down BytesReadable like file bytes, so a gap ends after
                    // exactly its planned size.
                    if (this.TestToneAsSilence)
                        this.toneGen.Read(buffer, offset, toRead);
                    else
                        Array.Clear(buffer, offset, toRead);
                    count -= toRead;
                    this.currentFile.BytesReadable -= toRead;
                    totalCount += toRead;
                    offset += toRead;
                }
            }
            return totalCount;
        }

        /// <summary>
        /// Gets whether stream is readable or not.
        /// </summary>
        public override bool CanRead { get { return true; } }
        /// <summary>
        /// Gets whether stream supports seek or not.
        /// False is always returned.
        /// </summary>
        public override bool CanSeek { get { return false; } }
        /// <summary>
        /// Gets whether stream is writable or not.
        /// False is always returned.
        /// </summary>
        public override bool CanWrite { get { return false; } }
        /// <summary>
        /// Does nothing.
        /// </summary>
        public override void Flush()
        {
        }
        /// <summary>
        /// Gets the overall length of the stream.
        /// </summary>
        public override long Length
        {
            get
            {
                // The stream has no fixed end or start position, so length and position are not
                // available.
                throw new NotSupportedException("Live stream does not support Length property.");
            }
        }
        /// <summary>
        /// Gets or sets the position of the stream.
        /// </summary>
        public override long Position
        {
            get
            {
                throw new NotSupportedException("Live stream does not support Position property.");
            }
            set
            {
                throw new NotSupportedException("Live stream does not support Position property.");
            }
        }
        /// <summary>
        /// Changes length of stream. Always throws NotSupportedException.
        /// </summary>
        /// <param name="value"></param>
        public override void SetLength(long value)
        {
            throw new NotSupportedException("This stream doen't support this operation.");
        }
        /// <summary>
        /// Writes bytres to stream. Always throws NotSupportedException.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException("This stream is readonly.");
        }
        /// <summary>
        /// Seeks in the stream. Always throws NotSupportedException.
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="origin"></param>
        /// <returns></returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException("Stream does not support seek.");
        }


        /// <summary>
        /// Gets information about the file at the given time.
        /// </summary>
        /// <param name="time">The time stamp.</param>
        /// <returns>the information about the file at the given time.</returns>
        private InternalTimeSectionInfo FindFileAtTime(DateTime time)
        {
            string dayDir, dayDirBefore, hourDir, hourDirBefore, foundFilePath;
            InternalTimeSectionInfo ret = new InternalTimeSectionInfo();
            CultureInfo culture;

            // dif keeps the offset of time from the chosen file's start; it is read after the
            // search picks a file.
            TimeSpan dif = TimeSpan.MinValue;
            // Sources are tried in list order, which puts the source that last yielded a file
            // first.
            for (int i = 0; i < this.sourceDirectories.Count; i++)
            {
                culture = this.sourceDirectories[i].Culture;

                // A source without a known culture starts with the first culture of the array.
                if (culture == null)
                    culture = cultures[0];

                // Each culture is tried once; the culture variable is rotated at the end of each
                // pass.
                for (int k = 0; k < cultures.Length; k++)
                {
                    dayDir = Path.Combine(this.sourceDirectories[i].Path, time.ToString("yyyy-MM-dd", culture));
                    // The day of one hour earlier is also built, because a section that began in
                    // the previous hour, possibly on the previous day, can still cover time.
                    dayDirBefore = Path.Combine(this.sourceDirectories[i].Path, time.AddHours(-1).ToString("yyyy-MM-dd", culture));

                    if (Directory.Exists(dayDir) || Directory.Exists(dayDirBefore))
                    {
                        // The list indexer returns a copy of the struct, so the culture is set on
                        // a copy and written back.
                        var sourceTmp = this.sourceDirectories[i];
                        sourceTmp.Culture = culture;
                        this.sourceDirectories[i] = sourceTmp;

                        hourDir = Path.Combine(dayDir, time.Hour.ToString("00"));
                        hourDirBefore = Path.Combine(dayDirBefore, time.AddHours(-1).Hour.ToString("00"));
                        foundFilePath = null;

                        // A file from the previous hour is taken only if it began less than five
                        // minutes before time.
                        if (Directory.Exists(hourDirBefore))
                        {
                            string[] files;
                            int minutes, seconds;

                            files = Directory.GetFiles(hourDirBefore, "*.wav", SearchOption.TopDirectoryOnly).Where(p => fileNameRegex.IsMatch(p)).ToArray();

                            // Files are checked from the last in GetFiles order, and only the
                            // first one matching the pattern is considered; either it qualifies or
                            // the previous hour is given up.
                            for (int j = files.Length - 1; j >= 0; j--)
                            {
                                var match = this.fileNameRegex.Match(files[j]);

                                if (match.Success)
                                {
                                    minutes = int.Parse(match.Groups["Min"].Value);
                                    seconds = int.Parse(match.Groups["Sec"].Value);
                                    var beforeTime = time.AddHours(-1);
                                    // For time 10:02:00 and a file named ...-58-30.wav in hour 09,
                                    // the file starts at 09:58:30 and dif is 3 minutes 30 seconds,
                                    // under the section length, so it is chosen.
                                    dif = time.Subtract(
                                        new DateTime(beforeTime.Year, beforeTime.Month, beforeTime.Day, beforeTime.Hour, minutes,
                                            seconds)
                                        );
                                    if (dif.TotalMinutes >= sectionMinuteLength)
                                    {
                                        break;
                                    }

                                    foundFilePath = files[j];
                                    hourDir = hourDirBefore;
                                    dayDir = dayDirBefore;

                                    break;
                                }
                            }
                        }

                        if (foundFilePath == null)
                        {
                            if (Directory.Exists(hourDir))
                            {
                                string[] files;
                                int minutes, seconds;

                                // Sorted descending, so for names that differ only in minute and
                                // second the latest start is checked first.
                                files = Directory.GetFiles(hourDir, "*.wav", SearchOption.TopDirectoryOnly)
                                    .Where(
                                        p => fileNameRegex.IsMatch(p))
                                    .OrderByDescending(p => p).ToArray();
                                foreach (var file in files)
                                {
                                    var match = this.fileNameRegex.Match(file);

                                    if (match.Success)
                                    {
                                        minutes = int.Parse(match.Groups["Min"].Value);
                                        seconds = int.Parse(match.Groups["Sec"].Value);
                                        // Offset of time from the file's start within the hour;
                                        // negative means the file starts after time and is
                                        // skipped.
                                        dif = time.TimeOfDay.Subtract(new TimeSpan(time.Hour, minutes, seconds));

                                        if (dif.TotalSeconds < 0)
                                            continue;

                                        // The first file starting at or before time decides: for
                                        // time 10:07:20 with files -10-00, -05-00 and -00-00,
                                        // -10-00 is skipped and -05-00 is chosen with dif 2
                                        // minutes 20 seconds; a start five or more minutes earlier
                                        // means nothing in this hour covers time.
                                        if (dif.TotalMinutes >= sectionMinuteLength)
                                        {
                                            break;
                                        }

                                        foundFilePath = file;
                                        break;
                                    }
                                }
                            }
                        }

                        if (foundFilePath != null)
                        {
                            ret = new InternalTimeSectionInfo();

                            WaveInfo wi = WaveInfo.OpenWave(new MediaURI(foundFilePath));

                            if (!wi.IsFormatCorrupt)
                            {
                                double sampleToRead;
                                // Live sections are planned at full section length minus the
                                // elapsed part, since the file may still be growing; otherwise the
                                // samples actually in the file minus the elapsed part are used, at
                                // 48 samples per millisecond.
                                if (this.isLive)
                                {
                                    sampleToRead = this.sectionSampleCount - (uint)dif.TotalMilliseconds * 48u;
                                }
                                else
                                {
                                    sampleToRead = (new FileInfo(foundFilePath).Length - wi.FirstSamplePosInStream) / wi.BlockAlign - dif.TotalMilliseconds * 48;
                                }

                                // A non-positive count, such as a file that ends before time,
                                // leaves this source and culture without a result and the search
                                // goes on.
                                if (sampleToRead > 0)
                                {
                                    // With dif 140,000 ms, 48000 samples per second and block
                                    // align 6, reading starts 6,720,000 samples, or 40,320,000
                                    // bytes, past the header.
                                    ret.FilePath = foundFilePath;
                                    ret.DayPath = dayDir;
                                    ret.HourPath = hourDir;
                                    // Skips the same milliseconds as are subtracted from the sample
                                    // count.
                                    ret.ByteOffsetToFirstSample = (uint)(wi.FirstSamplePosInStream + wi.BlockAlign * ((long)dif.TotalMilliseconds * wi.SamplesPerSecond / 1000));
                                    ret.Format = wi.MediaFormat;
                                    ret.SamplesToRequestAfterFirstSample = (uint)sampleToRead;
                                    ret.Source = this.sourceDirectories[i];
                                    // The section start is the requested time, not the file's
                                    // start.
                                    ret.TimeSectionStart = time;

                                    // Moving the source to the front makes later searches try it
                                    // first.
                                    if (i != 0)
                                    {
                                        var source = this.sourceDirectories[i];
                                        this.sourceDirectories.RemoveAt(i);
                                        this.sourceDirectories.Insert(0, source);
                                    }

                                    return ret;
                                }
                            }
                        }
                    }

                    // Advances to the next culture in the array, wrapping around, so the k loop
                    // covers every culture once starting from the source's known one.
                    culture = this.cultures[(Array.IndexOf(this.cultures, culture) + 1) % this.cultures.Length];
                }
            }

            // With no match ret is the default value, whose null FilePath tells GetNextFile
            // nothing was found.
            return ret;
        }

        /// <summary>
        /// Finds file nearest to the given time but before the given upper limit and not before it. 
        /// The upper limit should be on a higher passion on tiem line.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="upperLimit">The upper limit.</param>
        /// <returns></returns>
        private InternalTimeSectionInfo FindNextFileNearestToTime(DateTime time, DateTime upperLimit)
        {
            string dayDir, hourDir;
            InternalTimeSectionInfo ret = new InternalTimeSectionInfo();
            CultureInfo culture;
            TimeSpan dif = TimeSpan.MinValue;
            // Best candidate so far; TimeStamp starts at MaxValue so the first qualifying file
            // replaces it, and later ones only if they start earlier.
            var nearestFile = new
            {
                Source = new SourceDirectory(),
                FilePath = string.Empty,
                TimeStamp = DateTime.MaxValue,
                WaveInf = (WaveInfo)null,
                SamplesAvailable = (double)0,
            };

            // Searches hour by hour; the first hour holding a candidate in any source ends the
            // search.
            while (time < upperLimit)
            {
                for (int i = 0; i < this.sourceDirectories.Count; i++)
                {
                    culture = this.sourceDirectories[i].Culture;

                    if (culture == null)
                        culture = cultures[0];

                    for (int k = 0; k < cultures.Length; k++)
                    {
                        dayDir = Path.Combine(this.sourceDirectories[i].Path, time.ToString("yyyy-MM-dd", culture));
                        if (Directory.Exists(dayDir))
                        {
                            var sourceTmp = this.sourceDirectories[i];
                            sourceTmp.Culture = culture;
                            this.sourceDirectories[i] = sourceTmp;
                            hourDir = Path.Combine(dayDir, time.Hour.ToString("00"));

                            if (Directory.Exists(hourDir))
                            {
                                string[] files;
                                int minutes, seconds;

                                files = Directory.GetFiles(hourDir, "*.wav", SearchOption.TopDirectoryOnly)
                                    .Where(p => fileNameRegex.IsMatch(p)).ToArray();
                                // Within one hour folder only the first file, in GetFiles order,
                                // that starts at or after time is looked at; it is taken or the
                                // folder is left.
                                foreach (var file in files)
                                {
                                    var match = this.fileNameRegex.Match(file);

                                    if (match.Success)
                                    {
                                        minutes = int.Parse(match.Groups["Min"].Value);
                                        seconds = int.Parse(match.Groups["Sec"].Value);
                                        var targetTime = time.Date.Add(new TimeSpan(time.Hour, minutes, seconds));
                                        // Both times share the same day and hour, so comparing
                                        // times of day gives the offset from time to the file's
                                        // start.
                                        dif = targetTime.TimeOfDay.Subtract(time.TimeOfDay);

                                        if (dif.TotalSeconds < 0)
                                            continue;

                                        // Files at or beyond the limit, or not earlier than a
                                        // candidate from another source, are not taken.
                                        if (targetTime >= upperLimit || targetTime >= nearestFile.TimeStamp)
                                            break;

                                        WaveInfo wf = WaveInfo.OpenWave(new MediaURI(file));
                                        if (wf.IsFormatCorrupt)
                                            break;

                                        // The whole file from the header onward is planned, since
                                        // the file starts at or after time.
                                        double sampleCount = (new FileInfo(file).Length - wf.FirstSamplePosInStream) / wf.BlockAlign;
                                        if (sampleCount <= 0)
                                            break;

                                        nearestFile = new
                                        {
                                            Source = this.sourceDirectories[i],
                                            FilePath = file,
                                            TimeStamp = targetTime,
                                            WaveInf = wf,
                                            SamplesAvailable = sampleCount,
                                        };

                                        break;
                                    }
                                }
                            }
                        }

                        culture = this.cultures[(Array.IndexOf(this.cultures, culture) + 1) % this.cultures.Length];
                    }

                }
                if (!string.IsNullOrEmpty(nearestFile.FilePath))
                {
                    ret.FilePath = nearestFile.FilePath;
                    // The hour and day folders are recovered as the parent folders of the file.
                    ret.HourPath = Path.GetDirectoryName(ret.FilePath);
                    ret.DayPath = Path.GetDirectoryName(ret.HourPath);
                    var wf = nearestFile.WaveInf;
                    ret.ByteOffsetToFirstSample = wf.FirstSamplePosInStream;
                    ret.Format = wf.MediaFormat;
                    ret.SamplesToRequestAfterFirstSample = (uint)nearestFile.SamplesAvailable;
                    ret.Source = nearestFile.Source;
                    ret.TimeSectionStart = nearestFile.TimeStamp;

                    // IndexOf and Remove compare the struct by value, that is by Path and Culture.
                    if (this.sourceDirectories.IndexOf(nearestFile.Source) != 0)
                    {
                        this.sourceDirectories.Remove(nearestFile.Source);
                        this.sourceDirectories.Insert(0, nearestFile.Source);
                    }

                    break;
                }
                else
                {
                    // No candidate in this hour: move to the top of the next hour, so 10:07:20
                    // becomes 11:00:00, and search again while still below the limit.
                    time = time.AddHours(1);
                    time = new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0);
                }
            }

            // If the limit is reached first, FilePath stays null.
            return ret;
        }


        /// <summary>
        /// Search root of one recording source plus the culture whose day folder names matched
        /// there; Culture is null until a search finds one.
        /// </summary>
        private struct SourceDirectory
        {
            public string Path;
            public CultureInfo Culture;

            public SourceDirectory(string path)
            {
                this.Culture = null;
                this.Path = path;
            }
        }

        /// <summary>
        /// Planned section of output: which file, where in it to start and how many samples to
        /// deliver; a null FilePath means a gap to be generated, and SourceStream and BytesReadable
        /// hold Read's progress through it.
        /// </summary>
        private struct InternalTimeSectionInfo
        {
            public string FilePath;
            public SourceDirectory Source;
            public string DayPath;
            public string HourPath;
            /// <summary>
            /// Byte position in the file of the first sample to deliver, header included.
            /// </summary>
            public uint ByteOffsetToFirstSample;
            public uint SamplesToRequestAfterFirstSample;
            public WaveFormat Format;
            public DateTime TimeSectionStart;
            public Stream SourceStream;
            public long BytesReadable;
        }

        /// <summary>
        /// Length of one recorded section in minutes; sets the search windows, the live sample
        /// count and the spacing IsFileAfter expects.
        /// </summary>
        const int sectionMinuteLength = 5;

        private DateTime startDate;
        /// <summary>
        /// End of the audio already planned by GetNextFile; each returned section advances it by
        /// its duration.
        /// </summary>
        private DateTime foundUptoDate;
        private DirectoryPath[] sourceDirectoryPaths;
        /// <summary>
        /// Search order of the sources; the source that last supplied a file is kept at index 0.
        /// </summary>
        private List<SourceDirectory> sourceDirectories;
        /// <summary>
        /// Section being read; its BytesReadable counts down to zero before the next one is
        /// fetched.
        /// </summary>
        private InternalTimeSectionInfo currentFile;
        private int sectionSampleCount;
        private int bytesPerSample;
        private int sourceBlockAlign;
        private CultureInfo[] cultures;
        /// <summary>
        /// Set by GetNextFile when playback starts live; sections are then planned at full section
        /// length and gaps as whole sections of silence.
        /// </summary>
        private bool isLive;
        private Regex fileNameRegex;
        private TestToneGenerator toneGen;

        private InternalTimeSectionInfo GetNextFile(InternalTimeSectionInfo current)
        {
            // On the first call the planned time starts at startDate; a MinValue startDate then
            // falls into the live branch below.
            if (this.foundUptoDate == DateTime.MinValue)
            {
                this.foundUptoDate = this.startDate;
            }

            if (this.foundUptoDate.Equals(DateTime.MinValue))
            {
                this.foundUptoDate = DateTime.Now.AddSeconds(-Properties.Settings.Default.LiveOffset);
                this.isLive = true;
            }

            InternalTimeSectionInfo ret = new InternalTimeSectionInfo();

            // Use last path to search for next file.
            if (current.FilePath != null)
            {
                string newPath = null;
                string fileName;
                int index;

                // Neighbours of the current file are taken from its own folder; a successor must
                // start five minutes, within a second, after it.
                string[] fileNames = Directory.GetFiles(Path.GetDirectoryName(current.FilePath)).Where(p => fileNameRegex.IsMatch(p)).ToArray();
                fileName = Path.GetFileName(current.FilePath);
                // IndexOf compares full paths as GetFiles returns them; if the current file is no
                // longer listed, the search falls through to FindFileAtTime.
                index = Array.IndexOf(fileNames, current.FilePath);

                if (index != -1)
                {
                    if (index == fileNames.Length - 1)
                    {
                        string hourStr = Path.GetFileName(current.HourPath);
                        // Next hour folder name, wrapping 23 to 00; 09 gives 10.
                        hourStr = (((int.Parse(hourStr)) + 1) % 24).ToString("00");

                        string hour = null;
                        var culture = current.Source.Culture;
                        // Hour 00 lives in the next day's folder, whose name is parsed and built
                        // with the culture that matched the current day.
                        if (hourStr == "00")
                        {
                            var dayName = Path.GetFileName(current.DayPath);
                            var dayDate = DateTime.ParseExact(dayName, "yyyy-MM-dd", culture);
                            dayDate = dayDate.AddDays(1);
                            var nextDayPath = Path.Combine(Path.GetDirectoryName(current.DayPath),
                                dayDate.ToString("yyyy-MM-dd", culture));
                            if (Directory.Exists(nextDayPath))
                            {
                                hour = Path.Combine(nextDayPath, hourStr);
                            }
                        }
                        else
                        {
                            hour = Path.Combine(current.DayPath, hourStr);
                        }

                        if (hour != null && Directory.Exists(hour))
                        {
                            string[] nextHourFiles = Directory.GetFiles(hour).Where(p => fileNameRegex.IsMatch(p)).ToArray();
                            if (nextHourFiles.Length > 0)
                            {
                                var first = nextHourFiles[0];
                                // The first entry of the next hour folder is taken as the
                                // successor only if it fits the five-minute spacing, such as
                                // -58-00 followed by -03-00.
                                if (this.IsFileAfter(fileName, Path.GetFileName(first)))
                                {
                                    newPath = first;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (this.IsFileAfter(fileName, fileNames[index + 1]))
                            newPath = fileNames[index + 1];
                    }
                }

                if (newPath != null)
                {
                    var wf = WaveInfo.OpenWave(new MediaURI(newPath));
                    if (!wf.IsFormatCorrupt)
                    {
                        double sampleCount;
                        // Live sections are planned at full length; otherwise the file's own
                        // sample count is used.
                        if (this.isLive)
                        {
                            sampleCount = sectionSampleCount;
                        }
                        else
                        {
                            sampleCount = (new FileInfo(newPath).Length - wf.FirstSamplePosInStream) / wf.BlockAlign;
                        }

                        if (sampleCount > 0)
                        {
                            ret.FilePath = newPath;
                            ret.Source = current.Source;
                            ret.HourPath = Path.GetDirectoryName(newPath);
                            ret.DayPath = Path.GetDirectoryName(ret.HourPath);
                            ret.ByteOffsetToFirstSample = wf.FirstSamplePosInStream;
                            ret.SamplesToRequestAfterFirstSample = (uint)sampleCount;

                            // Advances the planned time by the section's duration at 48 samples
                            // per millisecond, rounded up; 14,400,000 samples add 300,000 ms, five
                            // minutes.
                            this.foundUptoDate = this.foundUptoDate.Add(TimeSpan.FromMilliseconds(Math.Ceiling(ret.SamplesToRequestAfterFirstSample / (48000.0 / 1000))));

                            return ret;
                        }
                    }
                }
            }

            // Without a direct successor, the file covering the planned time is looked up across
            // all sources and cultures.
            ret = FindFileAtTime(this.foundUptoDate);
            if (ret.FilePath != null)
            {
                this.foundUptoDate = this.foundUptoDate.Add(TimeSpan.FromMilliseconds(Math.Ceiling(ret.SamplesToRequestAfterFirstSample / (48000.0 / 1000))));

                return ret;
            }
            else
            {
                // No file: the returned section has no FilePath and Read fills it with silence or
                // tone.
                if (this.isLive)
                {
                    ret.SamplesToRequestAfterFirstSample = (uint)this.sectionSampleCount;
                }
                else
                {
                    // Looks up to six minutes ahead, more than one section, for the next file
                    // start; the time until it becomes a gap.
                    var next = FindNextFileNearestToTime(this.foundUptoDate, this.foundUptoDate.AddMinutes(6));
                    if (next.FilePath == null)
                    {
                        // Nothing ahead: six minutes of gap, 360,000 ms * 48 = 17,280,000 samples.
                        ret.SamplesToRequestAfterFirstSample = (uint)(TimeSpan.FromMinutes(6).TotalMilliseconds * (48000.0 / 1000));
                    }
                    else
                    {
                        // Planned time 10:07:20 and a file at 10:10:00 give 160,000 ms * 48 =
                        // 7,680,000 samples of gap, so the planned time then reaches that file's
                        // start.
                        ret.SamplesToRequestAfterFirstSample = (uint)(next.TimeSectionStart.Subtract(this.foundUptoDate).TotalMilliseconds * (48000.0 / 1000));
                    }
                }

                this.foundUptoDate = this.foundUptoDate.Add(TimeSpan.FromMilliseconds(Math.Ceiling(ret.SamplesToRequestAfterFirstSample / (48000.0 / 1000))));

                return ret;
            }
        }

        /// <summary>
        /// Both names must match the file name pattern; otherwise the empty groups make int.Parse
        /// throw.
        /// </summary>
        private bool IsFileAfter(string firstFile, string followingFile)
        {
            var first = this.fileNameRegex.Match(firstFile);
            var following = this.fileNameRegex.Match(followingFile);
            var firstTS = new TimeSpan(0, int.Parse(first.Groups["Min"].Value), int.Parse(first.Groups["Sec"].Value));
            var followingTS = new TimeSpan(0, int.Parse(following.Groups["Min"].Value), int.Parse(following.Groups["Sec"].Value));

            // A following file with a smaller minute and second is taken to be in the next hour:
            // -58-00 then -03-00 gives 63:00 - 58:00 = 300 seconds.
            if (followingTS < firstTS)
                followingTS = followingTS.Add(TimeSpan.FromHours(1));

            var calc = followingTS.Subtract(firstTS);
            // Accepts spacing of 299 to 301 seconds, one second either side of the five-minute
            // section length.
            return (calc.TotalSeconds >= ((sectionMinuteLength * 60) - 1)) && (calc.TotalSeconds <= ((sectionMinuteLength * 60) + 1));
        }
    }
}
