using System;
using Android.App;
using Android.Content;
using Android.Provider;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Droid.Services
{
    /// <summary>
    /// Writes the shoot straight into the device calendar; the caller has already asked for the
    /// calendar permission.
    /// </summary>
    public class CalendarService : ICalendarService
    {
        /// <summary>
        /// The shoot becomes an all-day event on its date in the first visible calendar, titled
        /// with the venue name. Nothing is written when the device has no visible calendar.
        /// </summary>
        public void AddEventToCalendar(DateTime date, string locationName, string address)
        {
            var contentResolver = Application.Context.ContentResolver;

            long calendarId;
            using (var cursor = contentResolver.Query(CalendarContract.Calendars.ContentUri,
                new[] { CalendarContract.Calendars.InterfaceConsts.Id },
                $"{CalendarContract.Calendars.InterfaceConsts.Visible} = 1", null, null))
            {
                if (cursor == null || !cursor.MoveToFirst())
                {
                    return;
                }
                calendarId = cursor.GetLong(0);
            }

            // All-day events are stored from UTC midnight to the next UTC midnight.
            var start = new DateTimeOffset(date.Year, date.Month, date.Day, 0, 0, 0, TimeSpan.Zero);

            var values = new ContentValues();
            values.Put(CalendarContract.Events.InterfaceConsts.CalendarId, calendarId);
            values.Put(CalendarContract.Events.InterfaceConsts.Title, locationName);
            values.Put(CalendarContract.Events.InterfaceConsts.EventLocation, address);
            values.Put(CalendarContract.Events.InterfaceConsts.Dtstart, start.ToUnixTimeMilliseconds());
            values.Put(CalendarContract.Events.InterfaceConsts.Dtend, start.AddDays(1).ToUnixTimeMilliseconds());
            values.Put(CalendarContract.Events.InterfaceConsts.AllDay, 1);
            values.Put(CalendarContract.Events.InterfaceConsts.EventTimezone, "UTC");

            contentResolver.Insert(CalendarContract.Events.ContentUri, values);
        }
    }
}
