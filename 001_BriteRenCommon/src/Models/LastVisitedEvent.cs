using System;
using BriteRen.Common.Helpers;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// The user's latest shoot at a location.
    /// </summary>
    public class LastVisitedEvent
    {
        public string ShootId { get; }
        public DateTime Date { get; }

        public LastVisitedEvent(string shootId, long shootDate)
        {
            ShootId = shootId;
            Date = DateTimeHelper.UnixTimeStampToDateTime(shootDate, true);
        }
    }
}
