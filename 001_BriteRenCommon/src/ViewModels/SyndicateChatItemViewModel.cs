using System.Collections.Generic;
using SendBird;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Chat list row for a syndicate, showing its name.
    /// </summary>
    public class SyndicateChatItemViewModel : BaseChatItemViewModel
    {
        public Syndicate Syndicate { get; }

        public SyndicateChatItemViewModel(Syndicate syndicate, GroupChannel channel, CloudinaryOptions options, ICollection<Gun> guns)
            : base(channel, StringResources.NewSyndicate)
        {
            Syndicate = syndicate;
            // The channel's name, which a rename changes, is the syndicate's name, as in GunsInviteViewModel.
            syndicate.SetSyndicateName(channel.Name);
            Caption = syndicate.SyndicateName;
        }
    }
}
