using System;
using System.Linq;
using Galrovel.Common;

namespace AudioLogger.Recorder.Setting
{
    /// <summary>
    /// One recording slot of a timetable: from Start to End on each flagged day. Days is indexed
    /// from Saturday. An End not after Start runs on into the next day, so Start == End covers a
    /// whole day and flagged days then run into each other.
    /// </summary>
    [Serializable]
    public class TimeTableItem : BaseEntity<TimeTableItem>
    {
        private bool[] days = new bool[7];

        public TimeSpan Start { get; set; }

        public TimeSpan End { get; set; }

        public bool[] Days
        {
            get { return days; }
        }

        public bool SpansToNextDay
        {
            get { return End <= Start; }
        }

        /// <summary>
        /// Setting the value it already has changes nothing: Mono's grid writes a visited,
        /// unticked all-days cell back as false, which must not clear the days ticked one by one.
        /// </summary>
        public bool AllWeekDays
        {
            get { return days.All(d => d); }
            set
            {
                if (value == AllWeekDays)
                    return;
                for (int i = 0; i < days.Length; i++)
                    days[i] = value;
            }
        }

        public bool Saturday { get { return days[0]; } set { days[0] = value; } }
        public bool Sunday { get { return days[1]; } set { days[1] = value; } }
        public bool Monday { get { return days[2]; } set { days[2] = value; } }
        public bool Tuesday { get { return days[3]; } set { days[3] = value; } }
        public bool Wednesday { get { return days[4]; } set { days[4] = value; } }
        public bool Thursday { get { return days[5]; } set { days[5] = value; } }
        public bool Friday { get { return days[6]; } set { days[6] = value; } }

        /// <summary>
        /// True when the two slots share any moment of the week, counting the part of a slot that
        /// runs past midnight into the next day (and from Friday into Saturday).
        /// </summary>
        public bool Intersects(TimeTableItem other)
        {
            long week = TimeSpan.FromDays(7).Ticks;
            foreach (var a in GetWeekIntervals())
                foreach (var b in other.GetWeekIntervals())
                    for (long shift = -week; shift <= week; shift += week)
                        if (a.Item1 < b.Item2 + shift && b.Item1 + shift < a.Item2)
                            return true;
            return false;
        }

        private Tuple<long, long>[] GetWeekIntervals()
        {
            long day = TimeSpan.FromDays(1).Ticks;
            long length = (End - Start).Ticks + (SpansToNextDay ? day : 0);
            return Enumerable.Range(0, 7).Where(i => days[i])
                .Select(i => Tuple.Create(i * day + Start.Ticks, i * day + Start.Ticks + length)).ToArray();
        }

        public override bool Equals(object obj)
        {
            var other = obj as TimeTableItem;
            return other != null && other.Start == Start && other.End == End && other.Days.SequenceEqual(Days);
        }

        public override int GetHashCode()
        {
            return Start.GetHashCode() ^ End.GetHashCode();
        }
    }
}
