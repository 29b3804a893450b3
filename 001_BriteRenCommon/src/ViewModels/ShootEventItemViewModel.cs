/*
 * Presents one shoot as a list tile, deriving its display strings and flags from the wrapped Shoot
 * on each read instead of storing them. Setting Shoot or ShowFullEventDetails raises change
 * notifications for every value computed from them, so bindings re-read the getters.
 * ShowFullEventDetails switches location and date between a compact and a full form, and it gates
 * the bag results. Reading InvitedGuns builds at most eight gun items and also records the full
 * gun count, and the overflow badge depends on that count.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using Xamarin.Essentials;

namespace BriteRen.Common.ViewModels
{
    public class ShootEventItemViewModel : BaseItemViewModel
    {
        /// <summary>
        /// Image settings used for the shoot's cover picture, while the gun items are built with
        /// _syndicateOptions instead.
        /// </summary>
        private CloudinaryOptions _options;
        private CloudinaryOptions _syndicateOptions;
        /// <summary>
        /// Total gun count on the shoot, written only by BuildSelectedGunsItemViewModel, so it
        /// stays 0 and no badge shows until InvitedGuns has been read.
        /// </summary>
        private int _amountGunsSelected;
        private bool _showFullEventDetails;
        private Shoot _shoot;
        private ShootInvitationStatus _shootInvitationStatus;
        private bool _isMostRecent;

        public bool ShowFullEventDetails
        {
            get => _showFullEventDetails;
            set
            {
                // LocationName and EventDate switch format on this flag, and ShowEventBagResults
                // reads it, so they are refreshed along with it.
                SetProperty(ref _showFullEventDetails, value);
                RaisePropertyChanged(() => LocationName);
                RaisePropertyChanged(() => EventDate);
                RaisePropertyChanged(() => ShowEventBagResults);
            }
        }

        public Shoot Shoot
        {
            get => _shoot;
            set
            {
                SetProperty(ref _shoot, value);
                RaisePropertyChanged(() => CoverImage);
                RaisePropertyChanged(() => LocationName);
                RaisePropertyChanged(() => EventDate);
                RaisePropertyChanged(() => InvitedGuns);
                RaisePropertyChanged(() => QuarryBag);
                RaisePropertyChanged(() => BagSize);
                RaisePropertyChanged(() => ShowCancelledOverView);
                RaisePropertyChanged(() => ShowEventBagResults);
                RaisePropertyChanged(() => PrivateShoot);
            }
        }

        public ShootInvitationStatus ShootInvitationStatus
        {
            get => _shootInvitationStatus;
            set
            {
                SetProperty(ref _shootInvitationStatus, value);
            }
        }

        public bool IsMostRecent
        {
            get => _isMostRecent;
            set
            {
                SetProperty(ref _isMostRecent, value);
            }
        }

        /// <summary>
        /// Private shoots get the fixed private tile resource, and other shoots get the location's
        /// cover image URL, which falls back to the empty placeholder resource.
        /// </summary>
        public string CoverImage => !PrivateShoot
            ? CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(Shoot?.Location.CoverImage, "res:empty.png", _options)
            : "res:private_tile_new";

        public string LocationName => GetLocationName();

        public string EventDate
        {
            get
            {
                if (Shoot == null)
                {
                    return string.Empty;
                }

                return GetEventDate();
            }
        }

        public List<GunsInviteGunItemViewModel> InvitedGuns => BuildSelectedGunsItemViewModel();

        /// <summary>
        /// Keeps only quarry actually shot, largest count first, so counts 3, 0 and 7 give [7, 3].
        /// The result is null if any link in the chain is missing.
        /// </summary>
        public List<Quarry> QuarryBag => Shoot?.Bag?.ActualBag?.Quarry
            .Where(q => q.ActualCount > 0)
            .OrderByDescending(item => item.ActualCount)
            .ToList();

        public string BagSize => Shoot?.Bag?.ActualBag?.ActualCount.ToString();

        /// <summary>
        /// Eight gun items fit on the tile, and any beyond that are summed into a badge, so 11 guns
        /// show eight items and the text "+ 3".
        /// </summary>
        public bool ShowGunBadge => _amountGunsSelected > 8;

        public string GunBadgeText => $"+ {_amountGunsSelected - 8}";

        public bool ShowCancelledOverView => Shoot.Status == ShootStatus.Cancelled;

        /// <summary>
        /// A null anywhere in the chain makes the lifted comparison false, so a shoot without bag
        /// data never shows results.
        /// </summary>
        public bool ShowEventBagResults => ShowFullEventDetails && Shoot?.Bag?.ActualBag?.Quarry?.Sum(quarry => quarry.ActualCount) > 0;

        public bool PrivateShoot => Shoot.Location.Id == null;

        public ShootEventItemViewModel(
            Shoot shoot,
            CloudinaryOptions options,
            CloudinaryOptions syndicateOptions,
            ShootInvitationStatus shootInvitationStatus,
            bool mostRecent = false,                       
            bool showView = true)
        {
            // Both options are stored before Shoot is assigned, so any getter run from the Shoot
            // notifications already has them.
            _options = options;
            _syndicateOptions = syndicateOptions;
            ShootInvitationStatus = shootInvitationStatus;
            Shoot = shoot;
            IsMostRecent = mostRecent;
            ShowFullEventDetails = showView;
        }

        /// <summary>
        /// No change notification is raised here, so only gun items built on a later read of
        /// InvitedGuns use the new options.
        /// </summary>
        public void SetSyndicateOptions(CloudinaryOptions options)
        {
            _syndicateOptions = options;
        }

        private List<GunsInviteGunItemViewModel> BuildSelectedGunsItemViewModel()
        {
            var invitedGuns = new List<GunsInviteGunItemViewModel>();
            if (Shoot != null)
            {
                for (var i = 0; i < Shoot.Guns.Count; i++)
                {
                    // Stops once eight items exist, and the remaining guns are counted but not
                    // built.
                    if (invitedGuns.Count >= 8)
                    {
                        break;
                    }
                    invitedGuns.Add(new GunsInviteGunItemViewModel(Shoot.Guns.ToList()[i], _syndicateOptions));
                }

                // Set from the full count, not from invitedGuns.Count, and the badge properties
                // are then notified because they read this field.
                _amountGunsSelected = Shoot.Guns.Count;
                RaisePropertyChanged(() => ShowGunBadge);
                RaisePropertyChanged(() => GunBadgeText);

            }

            return invitedGuns;
        }

        private string GetEventDate()
        {
            var dateString = string.Empty;
            // Compact tiles use a two-digit day/month/year form, and the full view defers to
            // DateTimeHelper.
            if (!_showFullEventDetails)
            {
                dateString = Shoot.Date.ToString("dd/MM/yy");
            }
            else
            {
                dateString = DateTimeHelper.ToFullDateString(Shoot.Date);
            }

            return dateString;
        }

        private string GetLocationName()
        {
            var name = Shoot?.Location?.Title ?? string.Empty;

            // In compact mode a title over 24 characters is cut to 21 plus an ellipsis, so the
            // result stays at 24 and a 30-character title becomes its first 21 characters followed
            // by "...".
            if (Shoot?.Location != null && !_showFullEventDetails && Shoot?.Location?.Title?.Length > 24)
            {
                name = $"{name.Substring(0, 21)}...";
            }

            // A non-blank private event location replaces the title entirely and is never
            // truncated.
            if (!string.IsNullOrWhiteSpace(Shoot?.PrivateEventLocation))
            {
                name = Shoot?.PrivateEventLocation;
            }

            return name;
        }
    }
}
