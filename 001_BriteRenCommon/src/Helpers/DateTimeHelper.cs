using System;
using System.Collections.Generic;
using System.Globalization;

namespace BriteRen.Common.Helpers
{
    /// <summary>
    /// Date comparisons look at the calendar day only; the time of day is ignored.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Converts to local time; the flag tells milliseconds (true) from seconds (false).
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(this long unixTimeStamp, bool inMilliseconds = true)
        {
            var dateTimeOffset = inMilliseconds
                ? DateTimeOffset.FromUnixTimeMilliseconds(unixTimeStamp)
                : DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp);
            return dateTimeOffset.LocalDateTime;
        }

        public static bool DateEquals(this DateTime date, DateTime otherDate)
        {
            return date.Date == otherDate.Date;
        }

        public static bool DateAfter(this DateTime date, DateTime otherDate, bool orSameDay = false)
        {
            return date.Date > otherDate.Date || (orSameDay && date.Date == otherDate.Date);
        }

        public static bool DateBefore(this DateTime date, DateTime otherDate, bool orSameDay = false)
        {
            return date.Date < otherDate.Date || (orSameDay && date.Date == otherDate.Date);
        }

        public static DateTime FirstDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        public static DateTime LastDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }

        public static IEnumerable<DateTime> GetDaysInGivenMonth(this DateTime date)
        {
            var firstDay = date.FirstDayOfMonth();
            for (var day = 0; day < DateTime.DaysInMonth(date.Year, date.Month); day++)
            {
                yield return firstDay.AddDays(day);
            }
        }

        /// <summary>
        /// For example "Saturday 5 October 2019".
        /// </summary>
        public static string ToFullDateString(this DateTime date)
        {
            return date.ToString("dddd d MMMM yyyy", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Short age of a Unix time in milliseconds: "now", "5m", "3h", "2d", or the date after a
        /// week.
        /// </summary>
        public static string LengthOfTimeSinceMilliseconds(long unixTimeMilliseconds)
        {
            var date = unixTimeMilliseconds.UnixTimeStampToDateTime();
            var elapsed = DateTime.Now - date;

            if (elapsed.TotalMinutes < 1)
                return "now";
            if (elapsed.TotalHours < 1)
                return $"{(int)elapsed.TotalMinutes}m";
            if (elapsed.TotalDays < 1)
                return $"{(int)elapsed.TotalHours}h";
            if (elapsed.TotalDays < 7)
                return $"{(int)elapsed.TotalDays}d";
            return date.ToString("dd/MM/yy");
        }
    }
}
