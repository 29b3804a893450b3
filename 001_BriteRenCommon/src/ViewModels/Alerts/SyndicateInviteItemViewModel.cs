/*
 * Alert row for a syndicate invite that turns each gun in the notification's syndicate into a
 * gallery item built with the given Cloudinary options. The gallery is rebuilt whenever
 * Notification is set and once more in the constructor.
 */
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels.Alerts
{
    public class SyndicateInviteItemViewModel : AlertItemViewModel
    {
        private CloudinaryOptions _cloudinaryOptions;

        public override Notification Notification
        {
            get => base.Notification;
            set
            {
                base.Notification = value;
                // Also runs from the base constructor, before _cloudinaryOptions is assigned; the
                // constructor then builds the gallery again with the options.
                BuildUsersList();
            }
        }

        public SyndicateInviteItemViewModel(Notification notification, CloudinaryOptions cloudinaryOptions)
            : base(notification)
        {
            _cloudinaryOptions = cloudinaryOptions;
            BuildUsersList();
        }

        private MvxObservableCollection<GunsInviteGunItemViewModel> _userGalleryItemCollection;

        public MvxObservableCollection<GunsInviteGunItemViewModel> UserGalleryItemCollection
        {
            get => _userGalleryItemCollection;
            set => SetProperty(ref _userGalleryItemCollection, value);
        }

        private void BuildUsersList()
        {
            // A notification without a syndicate leaves the current gallery, possibly null, in
            // place.
            if (Notification?.Syndicate == null)
            {
                return;
            }

            // Filling a local list and assigning it once raises a single change for
            // UserGalleryItemCollection instead of one per gun.
            var tempList = new MvxObservableCollection<GunsInviteGunItemViewModel>();
            foreach (var gun in Notification.Syndicate.Guns)
            {
                tempList.Add(new GunsInviteGunItemViewModel(gun, _cloudinaryOptions));
            }

            UserGalleryItemCollection = tempList;
        }
    }
}
