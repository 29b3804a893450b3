/*
 * Chat list row for a gun: setting Gun refreshes Avatar and sets the caption to the gun's name,
 * and Avatar builds a Cloudinary URL with the given options, falling back to the empty profile
 * image.
 */
namespace BriteRen.Common.ViewModels
{
    using SendBird;
    using BriteRen.Common.Helpers;
    using BriteRen.Common.Models;
    using BriteRen.Common.Resources;
    
    public class GunChatItemViewModel : BaseChatItemViewModel
    {
        private CloudinaryOptions _options;

        private Gun _gun;
        public Gun Gun
        {
            get
            {
                return _gun;
            }
            set
            {
                SetProperty(ref _gun, value);
                RaisePropertyChanged(() => Avatar);
                Caption = Gun?.GunName ?? string.Empty;
            }
        }
        
        public string Avatar
        {
            get
            {
                return (Gun?.Avatar).ToCloudinaryUrlWithDefaultImage("res:empty_profile.png", _options);
            }
        }


        public GunChatItemViewModel(Gun gun, GroupChannel channel, CloudinaryOptions options) : base(channel, StringResources.NewGun)
        {
            // Options are stored before Gun is assigned, because the Gun setter raises Avatar,
            // which reads them.
            _options = options;

            Gun = gun;
        }
    }
}
