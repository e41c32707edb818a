/*
 * Lets remote clients list the daily log files in the application's Log folder and read their
 * entries. A single entry may span several physical lines. Reading by date range first narrows the
 * files by the date in each file name. It then keeps only the entries whose leading timestamp
 * falls inside the range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;
using AudioLogger.Common;

namespace AudioLogger.Server
{
    public class LogService : MarshalByRefObject , ILogService
    {
        /// <summary>
        /// This accepts only names like AudioLogger_yyyy-MM-dd.txt. The Date group is what the
        /// range query parses to pick files.
        /// </summary>
        private Regex regExFileName = new Regex(@"^AudioLogger_(?<Date>\d{4}\-\d{2}\-\d{2}).txt$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Singleline);
        
        /// <summary>
        /// A line that starts with "yyyy/MM/dd HH:mm:ss" followed by a tab opens a new entry. Any
        /// other line continues the previous entry.
        /// </summary>
        private Regex regExBeginOfLine = new Regex(@"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2}\t",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Singleline);


        /// <summary>
        /// Return a file list
        /// </summary>
        /// <returns></returns>
        public string[] GetFileList()
        {
            // Only bare file names are returned, not full paths, and GetLogLines expects exactly
            // these names.
            return Directory.GetFiles(GetLogDirectory()).
                Select(i => new { fullFileName = i, fileName = Path.GetFileName(i) }).
                Where(a => regExFileName.IsMatch(a.fileName)).Select(a => a.fileName).ToArray();
        }

        /// <summary>
        /// Return the log lines from a log file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string[] GetLogLines(string fileName)
        {
            // The trailing separator matters for the prefix check below. Without it, a sibling
            // folder named like "Log2" would pass as well.
            string logDirectory = Path.GetFullPath(GetLogDirectory()).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string filePath = Path.GetFullPath(Path.Combine(logDirectory, fileName));
            // Any name that resolves outside the log directory, such as "..\x.txt", yields an
            // empty array, as does a file that does not exist.
            if (!filePath.StartsWith(logDirectory, StringComparison.OrdinalIgnoreCase)) return new string[] { };
            if (!File.Exists(filePath)) return new string[] { };

            List<string> returnValue = new List<string>();
            // Any read failure yields an empty array instead of partial results.
            try
            {
                string str = null;
                StringBuilder text = new StringBuilder();

                using (StreamReader reader = File.OpenText(filePath))
                {
                    while (!reader.EndOfStream)
                    {
                        str = reader.ReadLine();
                        // Lines that come before the first timestamped line are gathered and
                        // returned as an entry of their own.
                        if (!regExBeginOfLine.IsMatch(str)) text.AppendLine(str);
                        else
                        {
                            // The buffer is flushed when a new entry begins. The last character of
                            // the appended line break is dropped first, and the buffer is then
                            // reset with the new header line.
                            if (text.Length > 1)
                            {
                                text.Length--;
                                returnValue.Add(text.ToString());
                            }
                            text.Length = 0;
                            text.AppendLine(str);
                        }
                    }

                    // The final entry is still in the buffer after the loop ends, so it is flushed
                    // here.
                    if (text.Length > 1)
                    {
                        text.Length--;
                        returnValue.Add(text.ToString());
                    }
                }
                return returnValue.ToArray();
            }
            catch { return new string[] { }; }
        }

        /// <summary>
        /// return log lines with specific time and date.
        /// </summary>
        public string[] GetLogLines(DateTime startDate, DateTime endDate)
        {
            IFormatProvider cultureProvider = CultureInfo.InvariantCulture;
            // A file is kept when its name's date lies within the day range. Each entry's text
            // before the first tab is then parsed as its time and compared exactly. For a range
            // from noon to 09:00 the next day, both files are read, but only entries between those
            // two times are returned.
            return GetFileList().Select(fullFileName => new { fullFileName, fileName = Path.GetFileName(fullFileName) }).
                Select(a => new { a, fileDate = DateTime.ParseExact(regExFileName.Match(a.fileName).Groups["Date"].Value, "yyyy-MM-dd", cultureProvider) }).
                Where(a => a.fileDate >= startDate.Date && a.fileDate <= endDate.Date).
                SelectMany(a => GetLogLines(a.a.fileName), (a, l) => new { a, l }).
                Select(a => new { a.a, a.l, lineDate = DateTime.ParseExact(a.l.Substring(0, a.l.IndexOf("\t")), "yyyy/MM/dd HH:mm:ss", cultureProvider) }).
                Where(a => a.lineDate >= startDate && a.lineDate <= endDate).Select(a => a.l).ToArray();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Logs are expected in a "Log" folder beside the application's base directory.
        /// </summary>
        private static string GetLogDirectory()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
        }
    }
}
