/*
 * Wraps one Gun as a list item. Setting Gun updates the caption to the gun's name and refreshes
 * Image. Image is a URL built from the avatar, with the optional Cloudinary options and a default
 * profile image. Transformations gives the image loader a circle crop.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    public class GunsInviteGunItemViewModel : BaseItemViewModel
    {
        private readonly CloudinaryOptions _options;
        private Gun _gun;

        private bool _syndicateSelection;

        public Gun Gun
        {
            get { return _gun; }
            set
            {
                SetProperty(ref _gun, value);
                Caption = Gun?.GunName ?? string.Empty;
                RaisePropertyChanged(() => Image);
            }
        }

        public bool SyndicateSelection
        {
            get
            {
                return _syndicateSelection;
            }
            set
            {
                SetProperty(ref _syndicateSelection, value);
            }
        }

        public string Image => CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(Gun?.Avatar, "res:empty_profile.png", _options);

        /// <summary>
        /// A new list with a new transformation is built on each read.
        /// </summary>
        public List<ITransformation> Transformations => new List<ITransformation>()
        {
            new CircleTransformation()
        };

        public GunsInviteGunItemViewModel(Gun gun, CloudinaryOptions options = null)
        {
            // Options are stored before Gun is set, so the Image refresh in the Gun setter already
            // uses them.
            _options = options;
            Gun = gun;
        }
    }
}
