/*
 * Adds one calendar entry from a date, a location name and an address.
 */
using System;

namespace BriteRen.Common.Services.Interfaces
{
    public interface ICalendarService
    {
        void AddEventToCalendar(DateTime date, string locationName, string address);
    }
}
