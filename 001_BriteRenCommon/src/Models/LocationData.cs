using System;
using SQLite;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// An explore location serialised as JSON, with the time the cache was written.
    /// </summary>
    public class LocationData
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string LocationJson { get; set; }

        public DateTime CachedAt { get; set; }
    }
}
