using System.Collections.Generic;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// The guns and shoots the user shares with another gun; an empty one has empty lists.
    /// </summary>
    public class InCommonDetails
    {
        public ICollection<Gun> Guns { get; }
        public ICollection<Shoot> Events { get; }

        public InCommonDetails() : this(new List<Gun>(), new List<Shoot>())
        {
        }

        public InCommonDetails(ICollection<Gun> guns, ICollection<Shoot> events)
        {
            Guns = guns ?? new List<Gun>();
            Events = events ?? new List<Shoot>();
        }
    }
}
