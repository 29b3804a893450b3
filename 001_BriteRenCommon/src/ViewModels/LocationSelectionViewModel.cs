/*
 * A location picker built on the explore list. It keeps at most one selection and pins a blank
 * "private shoot" entry near the top of the list. _selectedLocation holds the chosen location, and
 * SelectedItem holds its list row. _privateShootAdded ensures the placeholder is inserted only
 * once per reload. On the first page, BuildLocationItems pins the chosen location as the first row
 * and removes its duplicate from the loaded data. Confirm publishes the chosen location in a
 * ShootLocationMessage and closes the screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class LocationSelectionViewModel : ExploreViewModel
    {
        private readonly IMvxMessenger _messenger;

        private bool _privateShootAdded;
        private Location _selectedLocation;

        public override bool ShowAds => false;

        public IMvxCommand ConfirmCommand => new MvxCommand(PublishLocation);

        public LocationSelectionViewModel(IMvxMessenger messenger,
            ILocationService locationService,
            IQuarryService quarryService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService,
            IAdvertService advertService,
            IExploreCacheService exploreCacheService)
            : base(messenger, locationService, quarryService, navigationService, userInteractionService, pushNotificationService, platformService, analyticsService, advertService, exploreCacheService)
        {
            _messenger = messenger;
        }

        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                _selectedLocation = parameter.selectedLocation;
            }
        }

        /// <summary>
        /// Advert rows are ignored. A private-shoot row is taken only when nothing is selected; its
        /// location is then a new empty Location. If another row is selected, a private-shoot click
        /// falls to the else branch and is compared by Location.Id like any other row.
        /// </summary>
        protected override Task OnItemClickAsync(BaseExploreItemViewModel item)
        {
            if (item.GetType() != typeof(AdvertExploreItemViewModel))
            {
                if (SelectedItem != null)
                {
                    SelectedItem.Selected = false;
                }

                if (item.IsPrivateShoot && SelectedItem == null)
                {
                    AnalyticsService.TrackEvent("LocationSelection", new Dictionary<string, string> { { "Click", "Private location selected" } });
                    SelectedItem = item;
                    _selectedLocation = new Location();
                }
                else
                {
                    AnalyticsService.TrackEvent("LocationSelection", new Dictionary<string, string> { { "Click", "Normal location selected" } });
                    // Tapping the row whose id matches the current selection clears it, so the
                    // same row toggles on and off.
                    SelectedItem = item.Location.Id == SelectedItem?.Location.Id ? null : item;
                    _selectedLocation = item.Location.Id == _selectedLocation?.Id ? null : item.Location;
                }
            }

            return Task.FromResult(0);
        }

        protected override Task ReloadAll()
        {
            // Clearing the flag lets the next build insert the placeholder again into the new
            // list.
            _privateShootAdded = false;
            return base.ReloadAll();
        }

        protected override async Task LoadMore()
        {
            await base.LoadMore();
            // Keeps the private-shoot option available when loading returned no rows at all.
            if (!Items.Any())
            {
                _privateShootAdded = true;
                Items.Insert(0, new ExploreItemViewModel(new Location(), CloudinaryOptionsExploreView));
            }
        }

        protected override void BuildLocationItems(ICollection<Location> locations)
        {
            // The previously chosen location is removed from the incoming batch, because the first
            // page pins it separately below and it would otherwise appear twice.
            var oldLocation = locations.FirstOrDefault(loc => loc.Id == _selectedLocation?.Id);
            if (oldLocation != null)
            {
                locations.Remove(oldLocation);
            }

            base.BuildLocationItems(locations);

            if (!_privateShootAdded)
            {
                // A chosen location with a blank Id skips the placeholder.
                if (_selectedLocation == null || !string.IsNullOrWhiteSpace(_selectedLocation?.Id))
                {
                    _privateShootAdded = true;
                    Items.Insert(0, new ExploreItemViewModel(new Location(), CloudinaryOptionsExploreView));
                }
            }

            // Pinning happens only while building the first page; later pages only append.
            if (CurrentPage > 1)
            {
                return;
            }

            if (_selectedLocation != null)
            {
                // Insertion at index 0 comes after the placeholder insert. With location A chosen,
                // the first page reads A, then the placeholder, then the rest.
                if (Items.FirstOrDefault()?.Location != _selectedLocation)
                {
                    BaseExploreItemViewModel itemToInsert;
                    if (_selectedLocation.Featured)
                    {
                        itemToInsert = new FeaturedExploreItemViewModel(_selectedLocation, CloudinaryOptionsExploreView);
                    }
                    else
                    {
                        itemToInsert = new ExploreItemViewModel(_selectedLocation, CloudinaryOptionsExploreView);
                    }

                    Items.Insert(0, itemToInsert);
                    itemToInsert.Selected = true;
                    SelectedItem = itemToInsert;
                }
            }
        }

        private void PublishLocation()
        {
            AnalyticsService.TrackEvent("LocationSelection", new Dictionary<string, string> { { "Click", $"isNormalLocationSelected = {SelectedItem?.IsPrivateShoot}" } });
            // _selectedLocation can be null here if the last tap cleared the selection.
            _messenger.Publish(new ShootLocationMessage(this, _selectedLocation));
            NavigationService.Close(this);
        }
    }
}
