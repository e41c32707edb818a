using System;
using System.Globalization;
using System.Reflection;

namespace Galrovel.Common
{
    /// <summary>
    /// A culture that formats and parses dates on the Persian (solar hijri) calendar, with
    /// Persian month names; everything else comes from the named culture.
    /// </summary>
    public class PersianCulture : CultureInfo
    {
        private static readonly string[] PersianMonthNames =
        {
            "فروردین", "اردیبهشت", "خرداد", "تیر", "مرداد", "شهریور",
            "مهر", "آبان", "آذر", "دی", "بهمن", "اسفند", ""
        };

        private static readonly string[] LatinMonthNames =
        {
            "Farvardin", "Ordibehesht", "Khordad", "Tir", "Mordad", "Shahrivar",
            "Mehr", "Aban", "Azar", "Dey", "Bahman", "Esfand", ""
        };

        private readonly Calendar _calendar = new PersianCalendar();
        private DateTimeFormatInfo _dateTimeFormat;

        public PersianCulture(string name, bool useUserOverride)
            : base(name, useUserOverride)
        {
        }

        public override Calendar Calendar
        {
            get { return _calendar; }
        }

        public override Calendar[] OptionalCalendars
        {
            get { return new[] { _calendar }; }
        }

        public override DateTimeFormatInfo DateTimeFormat
        {
            get
            {
                if (_dateTimeFormat == null)
                {
                    // Taken from a plain culture of the same name: the base getter would apply the
                    // overridden Calendar before it can be set past the check.
                    var format = (DateTimeFormatInfo)new CultureInfo(Name, UseUserOverride).DateTimeFormat.Clone();
                    try
                    {
                        format.Calendar = _calendar;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // The culture's data does not list the Persian calendar (Mono, or a
                        // non-Persian culture), so it is set past the check.
                        typeof(DateTimeFormatInfo).GetField("calendar", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(format, _calendar);
                    }
                    var monthNames = TwoLetterISOLanguageName == "fa" ? PersianMonthNames : LatinMonthNames;
                    format.MonthNames = monthNames;
                    format.AbbreviatedMonthNames = monthNames;
                    format.MonthGenitiveNames = monthNames;
                    format.AbbreviatedMonthGenitiveNames = monthNames;
                    _dateTimeFormat = format;
                }
                return _dateTimeFormat;
            }
            set { _dateTimeFormat = value; }
        }
    }
}
