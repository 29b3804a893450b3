using System.Collections.Generic;
using System.Linq;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A syndicate about to be created, with the guns to invite to it.
    /// </summary>
    public class NewSyndicateChannel
    {
        public string SyndicateName { get; }
        public IEnumerable<GunInvite> GunsToInvite { get; }

        /// <summary>
        /// Read when needed, so it holds the ids given to guns registered after construction.
        /// </summary>
        public IEnumerable<string> GunsIds => GunsToInvite.Select(gun => gun.Id);

        public NewSyndicateChannel(string syndicateName, List<GunInvite> gunsToInvite)
        {
            SyndicateName = syndicateName;
            GunsToInvite = gunsToInvite ?? new List<GunInvite>();
        }
    }
}
