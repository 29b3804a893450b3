/*
 * Wraps a Syndicate as a list item that shows at most eight member guns as
 * GunsInviteGunItemViewModel entries, with a "+ n" badge counting the rest. The constructor stores
 * the options, sets the flags and the Syndicate (whose setter updates Caption), then builds the
 * gun collection once. Setting Syndicate later updates the caption but does not rebuild the
 * collection or the badge.
 */
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Models;
using System.Linq;

namespace BriteRen.Common.ViewModels
{
    public class GunsInviteSyndicateItemViewModel : BaseItemViewModel
    {
        private readonly CloudinaryOptions _syndicateOptions;

        private Syndicate _syndicate;
        private bool _singleSelect;
        private bool _isClickable;
        private MvxObservableCollection<GunsInviteGunItemViewModel> _userGalleryItemCollection;

        public Syndicate Syndicate
        {
            get { return _syndicate; }
            set
            {
                SetProperty(ref _syndicate, value);
                Caption = _syndicate.SyndicateName;
            }
        }

        public bool SingleSelect
        {
            get { return _singleSelect; }
            set { SetProperty(ref _singleSelect, value); }
        }

        public bool IsClickable
        {
            get { return _isClickable; }
            set { SetProperty(ref _isClickable, value); }
        }

        public MvxObservableCollection<GunsInviteGunItemViewModel> UserGalleryItemCollection
        {
            get
            {
                return _userGalleryItemCollection;
            }

            set
            {
                SetProperty(ref _userGalleryItemCollection, value);
            }
        }

        /// <summary>
        /// Shown only when more than eight guns exist: with 11 guns it is true and GunBadgeText
        /// reads "+ 3"; with 8 it is false.
        /// </summary>
        public bool ShowGunBadge => Syndicate.Guns.Count > 8;

        public string GunBadgeText => $"+ {Syndicate.Guns.Count - 8}";

        public GunsInviteSyndicateItemViewModel(Syndicate syndicate, CloudinaryOptions syndicateOptions, bool singleSelect, bool isClickable)
        {
            // Stored before the build, since every gun item is created with these options.
            _syndicateOptions = syndicateOptions;
            SingleSelect = singleSelect;
            Syndicate = syndicate;
            IsClickable = isClickable;
            BuildSelectedGunsItemViewModel();
        }

        private void BuildSelectedGunsItemViewModel()
        {
            var collection = new MvxObservableCollection<GunsInviteGunItemViewModel>();
            // Stops once eight items are added: with 11 guns, only indexes 0 to 7 are wrapped.
            for(var i = 0; i < Syndicate.Guns.Count; ++i)
            {
                if (collection.Count >= 8)
                {
                    break;
                }

                // Guns is indexed through ToList, which builds a new list on each pass.
                collection.Add(new GunsInviteGunItemViewModel(Syndicate.Guns.ToList()[i], _syndicateOptions));
            }

            // The badge properties depend on Syndicate, so they are refreshed together with the
            // new collection.
            RaisePropertyChanged(() => ShowGunBadge);
            RaisePropertyChanged(() => GunBadgeText);
            UserGalleryItemCollection = collection;
        }
    }
}
