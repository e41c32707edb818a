/*
 * Builds a sample-indexed timeline of recorded audio between a start and an end time. It reads
 * source roots laid out as day folders, then two-digit hour folders, holding files whose names end
 * in minutes and seconds before the extension. The constructor walks forward in 48 kHz samples: it
 * finds the file covering the current moment or the next one after it, then chains on files that
 * start five minutes after the previous one, and records silence entries for the gaps. Day folders
 * may be named in either of two calendars, so each source remembers the culture that matched, and
 * a source that yields a file moves to the front of the search order. Results are exposed as a
 * read-only dictionary keyed by start sample and as an ordered, clipped section array, both
 * rebuilt by CopyInternalResultToExternal.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System;
using AudioLogger.Common;
using System.Globalization;
using Galrovel.Common;

namespace AudioLogger.Server.Rebuild
{
	public class Timeline
	{
		/// <summary>
		/// A source root plus the culture whose date format matched its day folders; Culture stays
		/// null until a search finds a day folder there.
		/// </summary>
		struct SourceDirectory
		{
			public string Path;
			public CultureInfo Culture;

			public SourceDirectory(string path)
			{
				Culture = null;
				Path = path;
			}
		}
		/// <summary>
		/// One timeline entry as kept internally; a null FilePath stands for silence, and
		/// SamplesToRequestAfterFirstSample is the entry's length in 48 kHz samples.
		/// </summary>
		struct InternalTimeSectionInfo
		{
			public string FilePath;
			public SourceDirectory Source;
			public string DayPath;
			public string HourPath;
			public uint ByteOffsetToFirstSample;
			public uint SamplesToRequestAfterFirstSample;
			public RecordedFileInfo Format;
			public DateTime TimeSectionStart;
		}

		/// <summary>
		/// Expected length in minutes of each recorded file; both the chaining test and the
		/// covering-file search assume files start this far apart.
		/// </summary>
		internal const int SectionMinuteLength = 5;

		CultureInfo[] cultures;
		/// <summary>
		/// Maps the first sample of each section to its entry; the constructor adds keys in rising
		/// order, which the lookup in GetFileForSpecificSamplePos depends on.
		/// </summary>
		Dictionary<uint, InternalTimeSectionInfo> samplePosTimeline;
		List<SourceDirectory> sourceDirectories;
		string[] fileList;
		string fileName;
		Regex fileNameRegex;
		IDictionary<uint, TimeSectionInfo> timeLineResult;
		DateTime startDate;
		DateTime endDate;
		DirectoryPath[] sourceDirectoryPaths;
		uint totalSamples;
		TimeSectionInfo[] sections;

		public Timeline(DirectoryPath[] sourceDirectoryPaths, DateTime startDate, DateTime endDate, RebuildStrategy strategy)
		{
			samplePosTimeline = new Dictionary<uint, InternalTimeSectionInfo>();
			sourceDirectories = new List<SourceDirectory>();
			// Names must end in a dash, two digits of minutes, a dash, two digits of seconds and
			// the strategy's extension, matched without case; the Min and Sec groups give the
			// start within the hour.
			fileNameRegex = new Regex(@".+-(?<Min>\d{2})-(?<Sec>\d{2})\." + strategy.FileExtension + "$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
			this.startDate = startDate;
			this.endDate = endDate;
			this.sourceDirectoryPaths = sourceDirectoryPaths;
			Strategy = strategy;

			// Order matters: a source with no known culture starts with the first entry, and
			// searches rotate through the array from the current culture.
			cultures = new CultureInfo[] { CultureInfo.GetCultureInfo("en-US"), new PersianCulture("fa-IR", false) };
			foreach (var item in sourceDirectoryPaths)
			{
				sourceDirectories.Add(new SourceDirectory(item.Directory));
			}
			DirectoryPath.EnsureConnectionToDirectoriesOnShare(sourceDirectoryPaths);

			// The timeline runs at 48 samples per millisecond, and the millisecond total is
			// truncated before multiplying, so a one-hour range gives 3,600,000 × 48 = 172,800,000
			// samples.
			totalSamples = (uint)(endDate.Subtract(startDate)).TotalMilliseconds * 48;
			var lastSection = new InternalTimeSectionInfo();
			string found = null;
			for (uint i = 0; i < totalSamples; )
			{
				found = null;
				// With no current file, the search goes by time: first a file covering the moment,
				// else the next file before the end date.
				if (lastSection.FilePath == null)
				{
					DateTime current = startDate.AddMilliseconds(i / 48);
					lastSection = FindFileAtTime(current);
					if (lastSection.FilePath == null)
					{
						lastSection = FindNextFileNearestToTime(current, endDate);
						if (lastSection.FilePath == null)
						{
							// No file remains before the end, so a single silence entry fills the
							// rest and the loop ends.
							lastSection.SamplesToRequestAfterFirstSample = totalSamples - i;
							samplePosTimeline.Add(i, lastSection);
							i = totalSamples;
						}
						else
						{
							// A silence entry spans from the current moment to the found file's
							// start; a file starting 2 s later gives 2,000 × 48 = 96,000 samples,
							// and the file entry follows it.
							samplePosTimeline.Add(i, new InternalTimeSectionInfo() { SamplesToRequestAfterFirstSample = (uint)(lastSection.TimeSectionStart.Subtract(current).TotalMilliseconds * 48) });
							i += samplePosTimeline[i].SamplesToRequestAfterFirstSample;
							samplePosTimeline.Add(i, lastSection);
							i += lastSection.SamplesToRequestAfterFirstSample;
						}
					}
					else
					{
						samplePosTimeline.Add(i, lastSection);
						i += lastSection.SamplesToRequestAfterFirstSample;
					}
				}
				else
				{
					// Following mode looks for the file that continues the current one, either in
					// the same hour folder or in the next one.
					fileList = Directory.GetFiles(Path.GetDirectoryName(lastSection.FilePath)).Where(p => fileNameRegex.IsMatch(p)).ToArray();
					fileName = Path.GetFileName(lastSection.FilePath);

					var currentIndex = Array.IndexOf(fileList, lastSection.FilePath);

					// The current path is not in the listing, so the loop falls back to a
					// time-based search at the same sample position.
					if (currentIndex == -1)
					{
						lastSection.FilePath = null;
						continue;
					}

					if (currentIndex == fileList.Length - 1)
					{
						// Past the last file of the hour, the next hour folder is tried; hour 23
						// wraps to 00, which lives in the next day's folder, named with the
						// culture that matched this source.
						string nextHour = Path.GetFileName(lastSection.HourPath);
						nextHour = ((int.Parse(nextHour) + 1) % 24).ToString("00");

						string hourPath = null;
						if (nextHour == "00")
						{
							var culture = lastSection.Source.Culture;
							var date = DateTime.ParseExact(Path.GetFileName(lastSection.DayPath), "yyyy-MM-dd", culture);
							date = date.AddDays(1);

							var path = Path.Combine(Path.GetDirectoryName(lastSection.DayPath), date.ToString("yyyy-MM-dd", culture));
							if (Directory.Exists(path))
								hourPath = Path.Combine(path, nextHour);
						}
						else
							hourPath = Path.Combine(lastSection.DayPath, nextHour);


						if (hourPath != null && Directory.Exists(hourPath))
						{
							var nextHourFiles = Directory.GetFiles(hourPath).Where(p => fileNameRegex.IsMatch(p)).ToArray();
							if (nextHourFiles.Length > 0)
							{
								var firstFile = nextHourFiles[0];
								// The next file is accepted only when IsFileAfter finds that it
								// starts five minutes, within a second, after the current one.
								if (IsFileAfter(fileName, Path.GetFileName(firstFile)))
								{
									found = firstFile;
								}
							}
						}
					}
					else if (IsFileAfter(fileName, fileList[currentIndex + 1]))
						found = fileList[currentIndex + 1];

					// When no continuing file is found, FilePath is cleared so the next pass
					// searches by time from the same position.
					if (found != null)
					{
						var waveFile = Strategy.OpenFile(found);

						// A corrupt next file is treated the same as no file, and the time-based
						// search takes over.
						if (waveFile.IsFormatCorrupt)
						{
							lastSection.FilePath = null;
							continue;
						}

						lastSection.FilePath = found;
						// Whole sample frames only; a header-only or empty file gives zero and is
						// skipped.
						double samplesToRequest = waveFile.GetSampleCount(new FileInfo(lastSection.FilePath).Length - waveFile.FirstSamplePosInStream);
						if (samplesToRequest <= 0)
						{
							lastSection.FilePath = null;
							continue;
						}

						// Chained entries start at the file's first sample, with no skipped
						// offset, and the position advances by the file's whole length.
						lastSection.SamplesToRequestAfterFirstSample = (uint)samplesToRequest;
						lastSection.HourPath = Path.GetDirectoryName(found);
						lastSection.DayPath = Path.GetDirectoryName(lastSection.HourPath);
						lastSection.ByteOffsetToFirstSample = waveFile.FirstSamplePosInStream;
						samplePosTimeline.Add(i, lastSection);
						i += (uint)samplesToRequest;
					}
					else
						lastSection.FilePath = null;
				}
			}

			CopyInternalResultToExternal();
		}

		public IDictionary<uint, TimeSectionInfo> TimeLineResult
		{
			get
			{
				return timeLineResult;
			}
		}

		public RebuildStrategy Strategy
		{
			get;
			private set;
		}

		/// <summary>
		/// The sections in order, the last cut at the end of the range, each with its bytes in the
		/// strategy's format (silence where FilePath is null).
		/// </summary>
		public TimeSectionInfo[] Sections
		{
			get
			{
				return sections;
			}
		}

		public DateTime EndDate
		{
			get
			{
				return endDate;
			}
		}
		public DateTime StartDate
		{
			get
			{
				return startDate;
			}
		}

		public DirectoryPath[] SourceDirectoryPaths
		{
			get
			{
				// Returns a copy of the array so callers cannot replace the timeline's own
				// entries.
				return (DirectoryPath[])sourceDirectoryPaths.Clone();
			}
		}
		public CultureInfo DominantCulture
		{
			get
			{
				// The culture matched by the most sources; it is null until a search has matched
				// any day folder, and ties go to the culture first seen in source order.
				return sourceDirectories.Where(i => i.Culture != null).GroupBy(i => i.Culture).OrderByDescending(g=>g.Count()).Select(g => g.Key).FirstOrDefault();
			}
		}

		public uint CalculateTotalSamples(uint samplesPerSecond)
		{
			// For example, 90 seconds at 8,000 samples per second gives 720,000.
			return (uint)(endDate.Subtract(startDate).TotalSeconds * samplesPerSecond);
		}

		/// <summary>
		/// Returns the section holding samplePos, trimmed to start at it: for a section keyed 1,000
		/// with 500 samples, position 1,200 gives an offset of 200, a byte offset moved on by the
		/// format's size of 200 samples, and 300 samples left.
		/// </summary>
		public TimeSectionInfo GetFileForSpecificSamplePos(uint samplePos)
		{
			uint section = 0;
			// Keeps the last key not above samplePos, which relies on the keys coming out in
			// ascending order.
			foreach (uint item in samplePosTimeline.Keys)
			{
				if (item > samplePos)
					break;
				section = item;
			}
			var nearestSectionInfo = samplePosTimeline[section];

			var offsetInSection = samplePos - section;
			// Throws when the position falls after the end of the nearest section.
			if (nearestSectionInfo.SamplesToRequestAfterFirstSample <= offsetInSection)
				throw new InvalidOperationException("Requested Sample could not match timeline.");


			TimeSectionInfo info = new TimeSectionInfo()
			{
				FilePath = nearestSectionInfo.FilePath,
				ByteOffsetToRequestedSample = (uint)(nearestSectionInfo.ByteOffsetToFirstSample + nearestSectionInfo.Format.GetByteCount(offsetInSection)),
				SampleCountToRequest = (nearestSectionInfo.SamplesToRequestAfterFirstSample - offsetInSection),
			};
			return info;
		}

		public SilenceDescriptor[] GetSilenceRanges()
		{
			// Sample positions become ticks at 625/3 each, since one 48 kHz sample is 10,000,000 /
			// 48,000 ≈ 208.33 ticks; 48,000 samples give exactly one second.
			IList<SilenceDescriptor> silenceInfo = timeLineResult.Keys.Where(i => timeLineResult[i].FilePath == null).Select(i => new SilenceDescriptor(TimeSpan.FromTicks(i * 625L / 3), TimeSpan.FromTicks((i + timeLineResult[i].SampleCountToRequest) * 625L / 3))).ToList();
			if (silenceInfo.Count == 0)
				return new SilenceDescriptor[0];

			var res = new List<SilenceDescriptor>();
			res.Add(silenceInfo[0]);

			// Ranges that touch are merged by extending the last one in place, so two back-to-back
			// gaps become one.
			for (int i = 1; i < silenceInfo.Count; i++)
			{
				if (res.Last().To == silenceInfo[i].From)
					res.Last().To = silenceInfo[i].To;
				else
					res.Add(silenceInfo[i]);
			}

			return res.ToArray();
		}

		/// <summary>
		/// Turns entries whose file no longer exists into silence of the same length and start,
		/// then rebuilds the public views; returns true if any entry was rewritten.
		/// </summary>
		public bool RecheckSectionsTobeStillAvailable()
		{
			var res = false;

			foreach (var item in samplePosTimeline.Keys.ToArray())
			{
				var oldsection = samplePosTimeline[item];
				var section = oldsection;

				// File.Exists gives false for a null path, so existing silence entries are
				// rewritten too and also make the result true.
				if (!File.Exists(oldsection.FilePath))
				{
					samplePosTimeline[item] = new InternalTimeSectionInfo()
					{
						SamplesToRequestAfterFirstSample = section.SamplesToRequestAfterFirstSample,
						TimeSectionStart = section.TimeSectionStart
					};
					res = true;
				}
			}

			if (res)
				CopyInternalResultToExternal();

			return res;
		}

		void CopyInternalResultToExternal()
		{
			var tempLineResult = new Dictionary<uint, TimeSectionInfo>(samplePosTimeline.Count);
			foreach (uint item in samplePosTimeline.Keys)
			{
				var newItem = new TimeSectionInfo();
				var internalItem = samplePosTimeline[item];
				newItem.ByteOffsetToRequestedSample = internalItem.ByteOffsetToFirstSample;
				newItem.FilePath = internalItem.FilePath;

				newItem.SampleCountToRequest = internalItem.SamplesToRequestAfterFirstSample;
				tempLineResult.Add(item, newItem);
			}
			// The dictionary view keeps the unclipped section lengths and each file's first-sample
			// byte offset.
			timeLineResult = new ReadOnlyDictionary<uint, TimeSectionInfo>(tempLineResult);

			var tempSections = new List<TimeSectionInfo>();
			// Sections past the range end are dropped and the last one is cut to it: with 1,000
			// total samples, a section at 900 with 300 samples keeps 100.
			foreach (uint item in tempLineResult.Keys.OrderBy(k => k).Where(k => k < totalSamples))
			{
				var section = tempLineResult[item];
				section.SampleCountToRequest = Math.Min(section.SampleCountToRequest, totalSamples - item);
				// Silence is sized in the strategy's silence format, and files in the format
				// stored for their entry.
				section.ByteCountToRequest = (section.FilePath == null ? Strategy.SilenceFormat : samplePosTimeline[item].Format).GetByteCount(section.SampleCountToRequest);
				tempSections.Add(section);
			}
			sections = tempSections.ToArray();
		}

		/// <summary>
		/// Finds the file whose five-minute span covers time, checking the previous hour's folder
		/// first, since a file started up to five minutes earlier may lie there; on success it
		/// returns an entry trimmed to start at time, else an entry with a null FilePath.
		/// </summary>
		InternalTimeSectionInfo FindFileAtTime(DateTime time)
		{
			string day,previousHourDay, hour, previousHour, found;
			InternalTimeSectionInfo result = new InternalTimeSectionInfo();
			CultureInfo culture;
			string[] candidates;
			Match match;
			TimeSpan diff = TimeSpan.MinValue;
			int min, sec;

			for (int i = 0; i < sourceDirectories.Count; i++)
			{
				// Tries each culture in turn, starting with the one that matched this source
				// before.
				culture = sourceDirectories[i].Culture ?? cultures[0];

				for (int j = 0; j < cultures.Length; j++)
				{
					day = Path.Combine(sourceDirectories[i].Path, time.ToString("yyyy-MM-dd", culture));
					previousHourDay = Path.Combine(sourceDirectories[i].Path, time.AddHours(-1).ToString("yyyy-MM-dd", culture));
					// A matching day folder fixes the source's culture; the struct is copied,
					// changed and stored back, since list items are values.
					if (Directory.Exists(day) || Directory.Exists(previousHourDay))
					{
						var temp = sourceDirectories[i];
						temp.Culture = culture;
						sourceDirectories[i] = temp;

						hour = Path.Combine(day, time.Hour.ToString("00"));
						previousHour = Path.Combine(previousHourDay, time.AddHours(-1).Hour.ToString("00"));

						found = null;

						if (Directory.Exists(previousHour))
						{
							candidates = Directory.GetFiles(previousHour, "*." + Strategy.FileExtension, SearchOption.TopDirectoryOnly)
								.Where(p => fileNameRegex.IsMatch(p))
								.OrderBy(p => p)
								.ToArray();

							// Only the last file in sorted order is examined, as both branches
							// below leave the loop.
							for (int k = candidates.Length - 1; k >= 0; k--)
							{
								match = fileNameRegex.Match(candidates[k]);
								if (match.Success)
								{
									min = int.Parse(match.Groups["Min"].Value);
									sec = int.Parse(match.Groups["Sec"].Value);

									var oneHourAgo = time.AddHours(-1);
									diff = time.Subtract(new DateTime(oneHourAgo.Year, oneHourAgo.Month, oneHourAgo.Day, oneHourAgo.Hour, min, sec));

									// For example, time 10:03:00 and a file from 09:59:30 gives
									// 3.5 minutes, so that file still covers the moment.
									if (diff.TotalMinutes >= SectionMinuteLength)
										break;

									found = candidates[k];
									hour = previousHour;
									day = previousHourDay;
									break;
								}
							}
						}

						if (found == null && Directory.Exists(hour))
						{
							// Newest first, so the first file starting at or before time is the
							// latest such file.
							candidates = Directory.GetFiles(hour, "*." + Strategy.FileExtension, SearchOption.TopDirectoryOnly)
								.Where(p => fileNameRegex.IsMatch(p))
								.OrderByDescending(p => p)
								.ToArray();

							foreach (var item in candidates)
							{
								match = fileNameRegex.Match(item);
								if (match.Success)
								{
									min = int.Parse(match.Groups["Min"].Value);
									sec = int.Parse(match.Groups["Sec"].Value);

									// A negative difference means the file starts after time, so
									// it is skipped.
									diff = time.TimeOfDay - (new TimeSpan(time.Hour, min, sec));
									if (!(diff.TotalSeconds < 0))
									{
										if (diff.TotalMinutes >= SectionMinuteLength)
											break;

										found = item;
										break;
									}
								}
							}
						}

						if (found != null)
						{
							result = new InternalTimeSectionInfo();
							var waveFile = Strategy.OpenFile(found);

							if (!waveFile.IsFormatCorrupt)
							{
								// Skips the part of the file before time: a file started 2.5
								// minutes earlier loses 150,000 × 48 = 7,200,000 samples.
								double samplesToRequest = waveFile.GetSampleCount(new FileInfo(found).Length - waveFile.FirstSamplePosInStream) - diff.TotalMilliseconds * 48;
								if (samplesToRequest > 0)
								{
									result.SamplesToRequestAfterFirstSample = (uint)samplesToRequest;
									result.FilePath = found;
									result.DayPath = day;
									result.HourPath = hour;
									// The byte offset skips the same milliseconds at 48 kHz as the
									// sample count above.
									result.ByteOffsetToFirstSample = (uint)(waveFile.FirstSamplePosInStream + waveFile.GetByteCount((long)diff.TotalMilliseconds * 48));
									result.Format = waveFile;
									result.Source = sourceDirectories[i];
									result.TimeSectionStart = time;

									// The matching source moves to the front so that the next
									// search tries it first.
									if (i != 0)
									{
										var source = sourceDirectories[i];
										sourceDirectories.RemoveAt(i);
										sourceDirectories.Insert(0, source);
									}

									return result;
								}
							}

						}
					}

					// Moves to the next culture, wrapping around the array, for the next try on
					// this source.
					culture = cultures[(Array.IndexOf(cultures, culture) + 1) % cultures.Length];

				}
			}
			// Reached when no source gave a usable file, including when a found file was corrupt
			// or held nothing past time.
			return result;
		}

		/// <summary>
		/// Searches hour by hour from time up to upperLimit for the earliest file starting at or
		/// after time, across all sources and cultures, and returns at the first hour where any
		/// source yields one.
		/// </summary>
		InternalTimeSectionInfo FindNextFileNearestToTime(DateTime time, DateTime upperLimit)
		{
			string day, hour;
			InternalTimeSectionInfo result = new InternalTimeSectionInfo();
			CultureInfo culture;
			string[] candidates;
			Match match;
			TimeSpan diff;
			int min, sec;
			DateTime foundTime;
			// Best candidate so far; TimeStamp starts at DateTime.MaxValue so that any first
			// eligible file counts as earlier.
			var foundStamp = new { Source = default(SourceDirectory), FilePath = string.Empty, TimeStamp = DateTime.MaxValue, Format = default(RecordedFileInfo), SamplesAvailable = 0d };

			while (time < upperLimit)
			{
				for (int i = 0; i < sourceDirectories.Count; i++)
				{
					culture = sourceDirectories[i].Culture ?? cultures[0];

					for (int j = 0; j < cultures.Length; j++)
					{
						day = Path.Combine(sourceDirectories[i].Path, time.ToString("yyyy-MM-dd", culture));
						if (Directory.Exists(day))
						{
							var temp = sourceDirectories[i];
							temp.Culture = culture;
							sourceDirectories[i] = temp;

							hour = Path.Combine(day, time.Hour.ToString("00"));

							if (Directory.Exists(hour))
							{
								candidates = Directory.GetFiles(hour, "*." + Strategy.FileExtension, SearchOption.TopDirectoryOnly)
									.Where(p => fileNameRegex.IsMatch(p))
									.ToArray();

								// Files are taken in listing order, and the first eligible one
								// ends that folder's scan, as does a file past the limit or the
								// current best, a corrupt file or an empty one.
								foreach (var item in candidates)
								{
									match = fileNameRegex.Match(item);
									if (match.Success)
									{
										min = int.Parse(match.Groups["Min"].Value);
										sec = int.Parse(match.Groups["Sec"].Value);
										// The candidate's start combines the date and hour of time
										// with the minutes and seconds from the name.
										foundTime = time.Date.Add(new TimeSpan(time.Hour, min, sec));
										diff = foundTime.TimeOfDay - time.TimeOfDay;

										if (diff.TotalSeconds < 0)
											continue;

										if (foundTime >= upperLimit || foundTime >= foundStamp.TimeStamp)
											break;

										var waveFile = Strategy.OpenFile(item);
										if (waveFile.IsFormatCorrupt)
											break;

										double samplesUntillEnd = waveFile.GetSampleCount(new FileInfo(item).Length - waveFile.FirstSamplePosInStream);
										if (samplesUntillEnd <= 0)
											break;

										foundStamp = new { Source = sourceDirectories[i], FilePath = item, TimeStamp = foundTime, Format = waveFile, SamplesAvailable = samplesUntillEnd };
										break;
									}
								}
							}

						}
						culture = cultures[(Array.IndexOf(cultures, culture) + 1) % cultures.Length];
					}

				}
				if (!string.IsNullOrEmpty(foundStamp.FilePath))
				{
					result.FilePath = foundStamp.FilePath;
					result.HourPath = Path.GetDirectoryName(result.FilePath);
					result.DayPath = Path.GetDirectoryName(result.HourPath);
					result.ByteOffsetToFirstSample = foundStamp.Format.FirstSamplePosInStream;
					result.Format = foundStamp.Format;
					result.SamplesToRequestAfterFirstSample = (uint)foundStamp.SamplesAvailable;
					result.Source = foundStamp.Source;
					result.TimeSectionStart = foundStamp.TimeStamp;
					if (sourceDirectories.IndexOf(foundStamp.Source) != 0)
					{
						sourceDirectories.Remove(foundStamp.Source);
						sourceDirectories.Insert(0, foundStamp.Source);
					}
					return result;
				}
				// Nothing was found in this hour, so the search moves to the start of the next
				// one; 10:47:13 becomes 11:00:00.
				time = time.AddHours(1);
				time = new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0);
			}

			return result;
		}

		/// <summary>
		/// True when followingFile starts five minutes, within one second, after firstFile, reading
		/// only minutes and seconds from the names and wrapping across the hour: 58:00 followed by
		/// 03:00 counts as 63:00, which is 300 seconds apart.
		/// </summary>
		bool IsFileAfter(string firstFile, string followingFile)
		{
			var firstMatch = fileNameRegex.Match(firstFile);
			var followingMatch = fileNameRegex.Match(followingFile);
			TimeSpan from = new TimeSpan(0,int.Parse(firstMatch.Groups["Min"].Value), int.Parse(firstMatch.Groups["Sec"].Value));
			TimeSpan to = new TimeSpan(0, int.Parse(followingMatch.Groups["Min"].Value), int.Parse(followingMatch.Groups["Sec"].Value));

			if (to < from)
				to = to.Add(TimeSpan.FromHours(1));

			var difference = to.Subtract(from);

			return difference.TotalSeconds >= (SectionMinuteLength * 60 - 1) && difference.TotalSeconds <= (SectionMinuteLength * 60 + 1);
		}
	}
} 
