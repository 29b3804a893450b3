using System.Collections.Generic;
using System.Linq;
using SendBird;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Chat list row for a syndicate, showing its name and its members' avatars.
    /// </summary>
    public class SyndicateChatItemViewModel : BaseChatItemViewModel
    {
        private readonly CloudinaryOptions _options;
        private readonly ICollection<Gun> _guns;

        public Syndicate Syndicate { get; }

        /// <summary>
        /// A member found among the user's guns shows that gun's avatar, which the syndicate's own
        /// member list may lack.
        /// </summary>
        public List<string> GunAvatars => (Syndicate.Guns ?? new List<Gun>())
            .Select(gun => (_guns?.FirstOrDefault(known => known.Id == gun.Id) ?? gun).Avatar
                .ToCloudinaryUrlWithDefaultImage("res:empty_profile.png", _options))
            .ToList();

        public SyndicateChatItemViewModel(Syndicate syndicate, GroupChannel channel, CloudinaryOptions options, ICollection<Gun> guns)
            : base(channel, StringResources.NewSyndicate)
        {
            _options = options;
            _guns = guns;
            Syndicate = syndicate;
            // The channel's name, which a rename changes, is the syndicate's name, as in GunsInviteViewModel.
            syndicate.SetSyndicateName(channel.Name);
            Caption = syndicate.SyndicateName;
        }
    }
}
