/*
 * Wraps a Location as an explore tile and derives every display value from it. A location whose Id
 * is null or blank, or a null Location, counts as a private shoot. Such a tile shows the
 * private-shoot name, no bag size, a fixed distance text and a local tile image. Setting Location
 * raises change events for all the derived properties so bound views refresh together.
 */
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;

namespace BriteRen.Common.ViewModels
{
    public class BaseExploreItemViewModel : BaseItemViewModel
    {
        /// <summary>
        /// Options are passed to CloudinaryHelper when building cover image URLs, so they must be
        /// set before CoverImage is read.
        /// </summary>
        protected CloudinaryOptions Options;

        Location _location;

        public Location Location
        {
            get => _location;
            set
            {
                SetProperty(ref _location, value);
                RaisePropertyChanged(() => Name);
                RaisePropertyChanged(() => BagRange);
                RaisePropertyChanged(() => DistanceShown);
                RaisePropertyChanged(() => DistanceToLocation);
                RaisePropertyChanged(() => CoverImage);
                RaisePropertyChanged(() => FeaturedShoot);
                RaisePropertyChanged(() => ShowBagSize);
                RaisePropertyChanged(() => IsPrivateShoot);
            }
        }

        /// <summary>
        /// A null Location makes Id null here, so a tile without a location is private.
        /// </summary>
        public bool IsPrivateShoot => string.IsNullOrWhiteSpace(Location?.Id);

        public string Name
        {
            get
            {
                // A public shoot with a blank title still falls back to the private-shoot text.
                if (!IsPrivateShoot && !string.IsNullOrWhiteSpace(Location?.Title))
                {
                    return Location.Title;
                }

                return StringResources.PrivateShoot;
            }
        }

        public string BagRange
        {
            get
            {
                if (!IsPrivateShoot)
                {
                    return Location?.BagRangeMinText;
                }

                return string.Empty;
            }
        }

        public bool ShowBagSize => !IsPrivateShoot;

        public bool DistanceShown => IsPrivateShoot;

        public bool FeaturedShoot => Location?.Featured ?? false;

        /// <summary>
        /// Location is dereferenced only when Id is non-blank, which implies Location is non-null.
        /// </summary>
        public string DistanceToLocation => IsPrivateShoot ? "Custom location" : Location.DistanceToLocationText;

        public virtual string CoverImage => IsPrivateShoot ? "private_tile_new" : CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(Location.CoverImage, "res:empty.png", Options);

        public BaseExploreItemViewModel(Location location, CloudinaryOptions options)
        {
            Options = options;
            // Assigned through the property so the derived-property events are raised during
            // construction.
            Location = location;
        }

        /// <summary>
        /// Leaves Location null, so IsPrivateShoot is true until Location is set.
        /// </summary>
        public BaseExploreItemViewModel(CloudinaryOptions options)
        {
            Options = options;
        }
    }
}
