using BriteRen.Common.Helpers;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels.Guns
{
    /// <summary>
    /// Chat row shown while another gun is typing, with that gun's avatar and name.
    /// </summary>
    public class TypingViewModel : BaseItemViewModel
    {
        private readonly CloudinaryOptions _options;
        private Gun _gunTyping;

        public Gun GunTyping
        {
            get => _gunTyping;
            set
            {
                SetProperty(ref _gunTyping, value);
                RaisePropertyChanged(() => Avatar);
                Caption = _gunTyping?.GunName ?? string.Empty;
            }
        }

        public string Avatar => (GunTyping?.Avatar).ToCloudinaryUrlWithDefaultImage("res:empty_profile.png", _options);

        public TypingViewModel(Gun gunTyping, CloudinaryOptions options)
        {
            // Options first, because setting the gun raises Avatar.
            _options = options;
            GunTyping = gunTyping;
        }
    }
}
