using System.Collections.Generic;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// Guns, locations and shoots found by a search; an empty result has empty lists, not null.
    /// </summary>
    public class SearchResult
    {
        public int Count { get; }
        public ICollection<Gun> Guns { get; }
        public ICollection<Location> Locations { get; }
        public ICollection<Shoot> Shoots { get; }

        public SearchResult() : this(0, new List<Gun>(), new List<Location>(), new List<Shoot>())
        {
        }

        public SearchResult(int count, ICollection<Gun> guns, ICollection<Location> locations, ICollection<Shoot> shoots)
        {
            Count = count;
            Guns = guns ?? new List<Gun>();
            Locations = locations ?? new List<Location>();
            Shoots = shoots ?? new List<Shoot>();
        }
    }
}
