/*
 * Weekly recording schedule: a list of items plus a round-the-clock flag, compared by value.
 */
namespace AudioLogger.Recorder.Setting
{
    using Galrovel.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable]
    public class TimeTable : BaseEntity<TimeTable>
    {
        private List<TimeTableItem> items = new List<TimeTableItem>();

        public TimeTable()
        {
            TwentyFourHour = true;
        }

        /// <summary>
        /// True when the flag is set, or when some item starts and ends at the same time with every
        /// entry in Days true, for example 00:00 to 00:00 on all days.
        /// </summary>
        public bool IsLogicallyTwentyFourHour()
        {
            if (!TwentyFourHour)
                return this.Items.Any(p => p.Start == p.End && p.Days.All(p2 => p2));
            else
                return true;
        }

        public bool TwentyFourHour { get; set; }

        public IList<TimeTableItem> Items
        {
            get { return items; }
        }

        public override bool Equals(object obj)
        {
            TimeTable other = obj as TimeTable;

            if (other == null || other.TwentyFourHour != this.TwentyFourHour)
                return false;

            if (other.items.Count != this.items.Count)
                return false;

            // Counts each own item that has no equal item in other; with duplicates, [a, a] and
            // [a, b] still compare equal from this side.
            return (from o in this.items
                    join q in other.items on o equals q into grp
                    from g in grp.DefaultIfEmpty()
                    where g == null
                    select o).Count() == 0;
        }
    }
}
