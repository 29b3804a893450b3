/*
 * Wraps a Unix timestamp as a DateTime, converted the same way as in Shoot's timestamp
 * constructors.
 */
using BriteRen.Common.Helpers;
using System;

namespace BriteRen.Common.Models
{
    public class ShootDate
    {
        public DateTime Date { get; }

        public ShootDate(long date)
        {
            Date = DateTimeHelper.UnixTimeStampToDateTime(date, true);
        }
    }
}
