/*
 * Builds the explore list: it pages locations from the location service or a local cache, works
 * out each one's distance from the user, and mixes in shuffled featured locations and adverts at
 * fixed spacing. InitialLoad runs the set-up order: quarries, then location permission, then user
 * position, then either a full reload or a first page. LoadMore, ReloadAll, GetLocationsAsync and
 * BuildLocationItems share _offset, Items, the filter fields and one cancellation source. A newer
 * load cancels the older one. Picked filters come back through a messenger subscription that is
 * made on the first visit to the filter screen and kept until UnsubscribeMessages.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using Plugin.Permissions.Abstractions;
using Plugin.Geolocator.Abstractions;
using BriteRen.Common.Models;
using Plugin.Geolocator;
using Plugin.Permissions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Messages;
using BriteRen.Common.ViewModels.Common;

namespace BriteRen.Common.ViewModels
{
    public class ExploreViewModel : BaseListViewModel<BaseExploreItemViewModel, ExploreViewModel.Parameters>
    {
        public class Parameters
        {
            public Location selectedLocation { get; set; }
        }

        readonly ILocationService _locationService;
        IQuarryService _quarryService;
        readonly IMvxMessenger _messenger;
        readonly IAdvertService _advertService;
        readonly IExploreCacheService _exploreCacheService;

        /// <summary>
        /// Lets the permission prompt be shown at most once; it is cleared only after a request has
        /// been made.
        /// </summary>
        private bool _firstLoad = true;
        /// <summary>
        /// Shuffled adverts from the latest load that the insertion methods read; stays empty when
        /// ShowAds is false.
        /// </summary>
        private List<Advert> _adverts = new List<Advert>();
        /// <summary>
        /// One source per load; LoadMore cancels the previous one before it replaces it, so a
        /// slower older load cannot add its results.
        /// </summary>
        private CancellationTokenSource _loadLocationsCancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Regular rows between inserted rows: one featured item or advert is inserted after every
        /// five rows, so every sixth row is an insertion.
        /// </summary>
        private const int _spaceBetweenAdditions = 5;
        /// <summary>
        /// Zero leaves the bag filter off, because GetLocationsAsync filters only when _bagSize is
        /// greater than zero.
        /// </summary>
        private const int _defaultBagSize = 0;
        private const int _defaultDistance = 250;

        /// <summary>
        /// Number of locations already fetched from the service; it is the next page's start and is
        /// reset by ReloadAll and on a cache refresh.
        /// </summary>
        private int _offset = 0;
        private int _bagSize = _defaultBagSize;
        private string[] _filterByQuarry = null;
        private int _distance = _defaultDistance;
        /// <summary>
        /// Set when an item's details page is opened, so that returning to this screen keeps the
        /// filters and the list instead of reloading them.
        /// </summary>
        private bool _locationsDetailsOpened = false;
        private MvxSubscriptionToken _filterBySubscriptionToken;
       
        private PermissionStatus _status;

        public ExploreViewModel(IMvxMessenger messenger, ILocationService locationService, IQuarryService quarryService, IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService, IAdvertService advertService, IExploreCacheService exploreCacheService ) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
            _locationService = locationService;
            _quarryService = quarryService;
            _advertService = advertService;
            _exploreCacheService = exploreCacheService;
             
            // Serves both as the service page size and as the LoadMore threshold: a list with
            // fewer than 200 items is taken as already complete.
            ItemsPerPage = 200;
        }
       
        public CloudinaryOptions CloudinaryOptionsExploreView { get; } = new CloudinaryOptions
        {
            Height = 117,
            Width = 117
        };

        public CloudinaryOptions CloudinaryOptionsFeaturedExploreView { get; } = new CloudinaryOptions
        {
            Height = 136,
            Width = 126
        };

        /// <summary>
        /// Virtual so a derived view model can stop advert fetching and insertion; here it is
        /// always on.
        /// </summary>
        public virtual bool ShowAds
        {
            get { return true; }
        }

        public bool LocationPermissionGranted
        {
            get { return _locationPermissionGranted; }
            set { SetProperty(ref _locationPermissionGranted, value); }
        }

        private bool _showMapView = false;

        public bool ShowMapView
        {
            get { return _showMapView; }
        }

        private bool _showLocationDisabledErrorMessage = false;

        public bool ShowLocationDisabledErrorMessage
        {
            get { return _showLocationDisabledErrorMessage; }
        }

        private bool _locationPermissionGranted = false;

        private MvxObservableCollection<SelectionItemViewModel> _quarryItems;
        public MvxObservableCollection<SelectionItemViewModel> QuarryItems
        {
            get { return _quarryItems; }
            private set { _quarryItems = value; }
        }

        private Position _userPosition;
        public Position UserPosition
        {
            get { return _userPosition; }
            // Falling back to the shared default coordinates also resets the distance filter,
            // because distances from the default point are not the user's own.
            set
            {
                this.SetProperty(ref _userPosition, value);

                if (_userPosition.Latitude == SharedConfig.Instance.DefaultCoordinates.Latitude &&
                    _userPosition.Longitude == SharedConfig.Instance.DefaultCoordinates.Longitude)
                {
                    _distance = _defaultDistance;

                    RaisePropertyChanged(() => Filtering);
                    RaisePropertyChanged(() => FilterButtonText);
                }
            }
        }

        private BaseExploreItemViewModel _selectedLocation;

        public BaseExploreItemViewModel SelectedLocation
        {
            get { return _selectedLocation; }
            // ShowSelectedLocationView depends on this value, so its change is raised as well.
            set 
            {
                SetProperty(ref _selectedLocation, value);

                RaisePropertyChanged(() => ShowSelectedLocationView);
            }
        }

        public override string SearchQuery
        {
            get
            {
                return base.SearchQuery;
            }
            // Each change of search text starts the list again from offset zero, and the new text
            // goes to the service on the next fetch.
            set
            {
                base.SearchQuery = value;

                if (string.IsNullOrWhiteSpace(SearchQuery) || SearchQuery.Length >= 1)
                {
                    ReloadAll();
                }
            }
        }

        public IMvxCommand ToggleExploreModeCommand => new MvxCommand(() =>
        {

        });

        /// <summary>
        /// Disabled while a load runs, so filters cannot change halfway through a page.
        /// </summary>
        public IMvxCommand FilterLocationsCommand => new MvxCommand(HandleFilterLocation, () => !Loading);

        /// <summary>
        /// Opens the details of the item that the map or list selection currently holds.
        /// </summary>
        public IMvxAsyncCommand LocationSelectedCommand => new MvxAsyncCommand(async () =>
        {
            await OnItemClickAsync(SelectedLocation);
        });

        #region Properties

        /// <summary>
        /// True when any filter differs from its default or search text is present. A true value
        /// makes GetLocationsAsync skip the cache and stops the fetched results from being written
        /// back to it.
        /// </summary>
        public bool Filtering
        {
            get
            {
                return _bagSize != _defaultBagSize || 
                       (_filterByQuarry != null && _filterByQuarry.Length > 0) ||
                       _distance != _defaultDistance || 
                       SearchQuery.Length >= 1;
            }
        }
        
        public string FilterButtonText
        {
            get
            {
                return Filtering ? StringResources.Filtering : StringResources.Filter;
            }
        }

        public string ToggleButtonText
        {
            get
            {
                return "";
            }
        }

        public bool ShowSelectedLocationView
        {
            get
            {
                return SelectedLocation != null;
            }
        }

        #endregion Properties

        #region Override Methods

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            CanOpenDrawer = true;
        }

        /// <summary>
        /// Clears the loading state when the view is left, even if a load is still running.
        /// </summary>
        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            Loading = false;
        }

        /// <summary>
        /// Skipped when coming back from a details page, so the list, its scroll position and the
        /// filters survive the round trip.
        /// </summary>
        public async Task ReloadOnAppear()
        {
            if (_locationsDetailsOpened) return;

            await InitialLoad();
        }

        public async Task InitialLoad()
        {
            // Read before the reset, because ResetFilterValues can turn filtering off. A filtered
            // list then needs a full reload, while an unfiltered one only needs its first page.
            var wasFiltering = Filtering;

            ResetFilterValues();

            await LoadQuarries();
            // Must run before the next step, because LocationPermissionGranted is built from the
            // _status it sets.
            await CheckForLocationPermissions();

            try
            {
                // Needs both the permission and device location services to be on. GetUserPosition
                // returns early when this is false.
                LocationPermissionGranted = _status == PermissionStatus.Granted && CrossGeolocator.Current.IsGeolocationEnabled;
                await GetUserPosition();
            }
            catch (NotImplementedException)
            {
                // The geolocator is treated as unavailable, so distances are not calculated and
                // the list is not sorted by distance.
                LocationPermissionGranted = false;
            }

            if (wasFiltering)
            {
                await ReloadAll();
            }
            else
            {
                await LoadMore();
            }
        }

        /// <summary>
        /// An empty list shows the loading state for the first page. A non-empty list that holds
        /// less than a page is taken as complete, so nothing is fetched.
        /// </summary>
        protected override async Task LoadMore()
        {
            if (ItemsCount == 0)
            {
                Loading = true;
            }
            else
            {
                if (ItemsCount < ItemsPerPage) return;
            }

            _loadLocationsCancellationTokenSource?.Cancel();
            _loadLocationsCancellationTokenSource = new CancellationTokenSource();

            try
            {
                // Can return an empty list when the cache is current and items are already shown;
                // the build step is then skipped and CurrentPage stays the same.
                var locations = await GetLocationsAsync(_loadLocationsCancellationTokenSource.Token);

                if (ShowAds)
                {
                    var adverts = await GetAdvertsAsync(_loadLocationsCancellationTokenSource.Token);

                    var rand = new Random();
                    // Sorting by random keys shuffles the adverts, so each load shows them in a
                    // different order.
                    _adverts = adverts?.OrderBy(c => rand.Next()).ToList() ?? new List<Advert>();
                }

                if (locations != null && locations.Count > 0)
                {
                    locations = await CalculateDistanceToLocation(locations);

                    BuildLocationItems(locations.ToList());

                    // Advanced only when locations were returned.
                    CurrentPage++;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                var analyticEvent = new Dictionary<string, string>
                {
                    {"Explore", "LoadMore Exception"}
                };

                AnalyticsService.TrackError(ex, analyticEvent);

                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Adverts open details for their Advert and other items for their Location; both go to the
        /// same details screen together with the user's position.
        /// </summary>
        protected override Task OnItemClickAsync(BaseExploreItemViewModel item)
        {
            IExploreItem itemSelected;

            if (item is AdvertExploreItemViewModel)
            {
                AnalyticsService.TrackEvent("Explore", new Dictionary<string, string>()
                    {
                        {"Click", "Advert Clicked"}
                    });

                itemSelected = ((AdvertExploreItemViewModel) item).Advert;
            }
            else
            {
                AnalyticsService.TrackEvent("Explore", new Dictionary<string, string>()
                    {
                        {"Click", "Location Clicked"}
                    });

                itemSelected = item.Location;
            }

            // Set before navigating so that the reappear path and ResetFilterValues keep the
            // current list and filters.
            _locationsDetailsOpened = true;

            return
                NavigationService.Navigate<LocationDetailsViewModel, LocationDetailsViewModel.Parameters>(new LocationDetailsViewModel.Parameters
                {
                    ExploreItem = itemSelected,
                    UserLocation = UserPosition
                });
        }

        /// <summary>
        /// Makes the filter subscription again possible: HandleFilterLocation subscribes only while
        /// the token is null.
        /// </summary>
        public override void UnsubscribeMessages()
        {
            if (_filterBySubscriptionToken != null)
            {
                _messenger.Unsubscribe<PickedFilterOptionsMessage>(_filterBySubscriptionToken);

                _filterBySubscriptionToken = null;
            }
        }

        #endregion Override Methods

        #region Methods

        /// <summary>
        /// The index counts every row in Items, including inserted adverts and featured items; null
        /// clears the selection.
        /// </summary>
        public void SelectNewLocation(int? locationIndex)
        {
            if (locationIndex.HasValue)
            {
                SelectedLocation = Items[locationIndex.Value];
            }
            else
            {
                SelectedLocation = null;
            }
        }

        /// <summary>
        /// Clears the offset and the items before the base reload, and cancels any load in progress
        /// so that its results cannot land in the new list.
        /// </summary>
        protected override Task ReloadAll()
        {
            _offset = 0;
            Items = new MvxObservableCollection<BaseExploreItemViewModel>();

            _loadLocationsCancellationTokenSource?.Cancel();

            _locationsDetailsOpened = false;

            return base.ReloadAll();
        }

        /// <summary>
        /// Filters are cleared only on a fresh visit. The details flag is then cleared in every
        /// case, so the next appearance counts as fresh.
        /// </summary>
        private void ResetFilterValues()
        {
            if (!_locationsDetailsOpened)
            {
                _bagSize = _defaultBagSize;
                _filterByQuarry = null;
                _distance = _defaultDistance;

                RaisePropertyChanged(() => Filtering);
                RaisePropertyChanged(() => FilterButtonText);
            }

            _locationsDetailsOpened = false;
        }

        private async Task LoadQuarries()
        {
            // Fetched once. A failed fetch leaves QuarryItems null, so the next InitialLoad tries
            // again.
            if (QuarryItems == null)
            {
                try
                {
                    var results = await _quarryService.GetQuarryAsync();

                    QuarryItems = new MvxObservableCollection<SelectionItemViewModel>();

                    foreach (var quarry in results)
                    {
                        QuarryItems.Add(new SelectionItemViewModel
                        {
                            Caption = quarry.Name,
                            ItemId = quarry.Id
                        });
                    }
                }
                catch (Exception ex)
                {
                    var analyticEvent = new Dictionary<string, string>
                    {
                        {"Explore", "LoadQuarries Exception"}
                    };

                    AnalyticsService.TrackError(ex, analyticEvent);

                    UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                }
            }
        }

        private async Task CheckForLocationPermissions()
        {
            try
            {
                _status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.LocationWhenInUse);

                // The prompt is shown only on the first load. Later loads use the checked status
                // only, so a refused permission is not asked for again.
                if (_status != PermissionStatus.Granted && _firstLoad)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.LocationWhenInUse);

                    // The status is left as checked if the result does not contain the requested
                    // permission.
                    if (results.ContainsKey(Plugin.Permissions.Abstractions.Permission.LocationWhenInUse))
                    {
                        _status = results[Plugin.Permissions.Abstractions.Permission.LocationWhenInUse];
                    }

                    _firstLoad = false;
                }
            }
            catch (Exception)
            {

            }
        }

        private async Task GetUserPosition()
        {
            if (!LocationPermissionGranted)
            {
                return;
            }

            // Uses the last known location instead of a new fix. When none exists, the shared
            // default coordinates are used, and the UserPosition setter then resets the distance
            // filter.
            var position = await CrossGeolocator.Current.GetLastKnownLocationAsync();

            if (position != null)
            {
                UserPosition = position;
            }
            else
            {
                UserPosition = SharedConfig.Instance.DefaultCoordinates;
            }
        }

        #region Locations

        /// <summary>
        /// Chooses between the cache and the service. The service is used when the cache is stale,
        /// a filter is active or the list is empty. The result is then narrowed by bag size if that
        /// filter is set.
        /// </summary>
        private async Task<ICollection<Location>> GetLocationsAsync(CancellationToken cancellationToken)
        {
            DateTime lastLocationsUpdateTime = await _locationService.GetLatestUpdateTime();
            var cacheNeedsUpdated = await _exploreCacheService.CacheNeedsUpdatedAsync(lastLocationsUpdateTime);
            var locations = new List<Location>();

            /*
             * If a filter has been used or is this a new service signleton then call the api service else return the cached values 
             */

            if (cacheNeedsUpdated || Filtering || Items.IsNullOrEmpty())
            {
                // When none of the three conditions holds, the list already shows the current
                // data. An empty list is returned so that nothing is added again.
                cancellationToken.ThrowIfCancellationRequested();
                var hasMore = true;

                if (!cacheNeedsUpdated && !Filtering)
                {
                    // Cache does not need updating so populate the locations from what we have in the cache
                    var cachedLocations = await _exploreCacheService.GetLocationsAsync();
                    locations = cachedLocations.ToList();
                    hasMore = false;
                }

                // There is a new crag population. Clear the cache and create a new cache from the returned locations.
                if (cacheNeedsUpdated)
                {
                    Items = new MvxObservableCollection<BaseExploreItemViewModel>();
                    // A stale cache starts over from the first page, so locations already shown
                    // are not mixed with the new data.
                    _offset = 0;
                }

                // Pages until a short page arrives. With 450 matches and pages of 200, the calls
                // return 200, 200 and 50 rows, the loop stops after the third, and _offset ends at
                // 450.
                while (hasMore)
                {
                    var results = await _locationService.GetLocationsAsync(ItemsPerPage, _offset, _filterByQuarry, _distance, UserPosition, SearchQuery);
                    // A cancelled load stops here, before it moves the offset that a newer load uses.
                    cancellationToken.ThrowIfCancellationRequested();
                    locations.AddRange(results);
                    _offset += results.Count;

                    hasMore = results.Count >= ItemsPerPage;
                }

                // Only a full, unfiltered fetch is written to the cache, so filtered or searched
                // subsets never replace the cached locations.
                if (!Filtering && cacheNeedsUpdated)
                {
                    await _exploreCacheService.ReplaceLocationsAsync(locations);
                }

                cancellationToken.ThrowIfCancellationRequested();
            }

            cancellationToken.ThrowIfCancellationRequested();

            // Both bounds are inclusive: with _bagSize 3, a location with range 2 to 4 is kept,
            // and one with range 4 to 6 is dropped.
            return _bagSize > 0 ? locations.Where(location => _bagSize >= location.BagRangeMin && _bagSize <= location.BagRangeMax).ToList() : locations;
        }

        private async Task<ICollection<Advert>> GetAdvertsAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var results = await _advertService.GetAdvertsAsync();

            cancellationToken.ThrowIfCancellationRequested();

            return results;
        }

        /// <summary>
        /// Changes the given locations in place and returns the same collection. Without
        /// permission, distances are left unset.
        /// </summary>
        private async Task<ICollection<Location>> CalculateDistanceToLocation(ICollection<Location> locations)
        {
            if (LocationPermissionGranted)
            {
                foreach (var location in locations)
                {
                    // A location without stored coordinates is looked up from its postcode, one
                    // service call per such location.
                    var coordinates = location.Coordinates ?? await _locationService.GetLocationFromPostcode(location.Postcode);

                    var distance = CoordinatesHelper.DistanceToInMiles(UserPosition.Latitude, UserPosition.Longitude,
                            coordinates.Latitude, coordinates.Longitude);

                    location.SetDistanceToLocation(distance);
                }
            }

            return locations;
        }

        /// <summary>
        /// Merges new locations into the rows already shown. Earlier rows of exactly
        /// ExploreItemViewModel type are kept, and earlier inserted adverts and featured rows are
        /// dropped. New featured locations are taken out of the regular rows and go back in only
        /// through the insertion step.
        /// </summary>
        protected virtual void BuildLocationItems(ICollection<Location> locations)
        {
            // Get all the current location items
            var locationsItems = Items.Where(itemViewModel => itemViewModel.GetType() == typeof(ExploreItemViewModel)).ToList();
            // Becomes the insertion offset, so new insertions fall among the newly added rows
            // rather than among the earlier ones.
            var currentSize = locationsItems.Count;

            var featuredLocations = locations.Where(location => location.Featured).ToList();

            if (!featuredLocations.IsNullOrEmpty())
            {
                var locationsWithoutFeatured = locations.ToList();

                // Contains uses the Location type's equality, so only items that match a featured
                // entry are removed.
                locationsWithoutFeatured.RemoveAll(item => featuredLocations.Contains(item));

                locations = locationsWithoutFeatured;
            }

            if (LocationPermissionGranted)
            {
                // Sorted only when distances were calculated; otherwise the order from the service
                // or cache is kept.
                locations = locations.OrderBy(location => location.DistanceToLocation).ToList();
            }

            foreach (var location in locations)
            {
                // Locations with a blank title are not shown.
                if (string.IsNullOrWhiteSpace(location.Title))
                {
                    continue;
                }

                locationsItems.Add(new ExploreItemViewModel(location, CloudinaryOptionsExploreView));
            }

            if (!featuredLocations.IsNullOrEmpty())
            {
                var rand = new Random();
                // Featured locations are shuffled so a different one comes first on each build.
                AddFeaturedShootsToList(locationsItems, featuredLocations.OrderBy(c => rand.Next()).ToList(), _adverts, currentSize);
            }
            else
            {
                AddAdverts(locationsItems, currentSize);
            }

            // The first build picks a default selection; a selection the user already made is
            // kept.
            if (SelectedLocation == null)
            {
                SelectedLocation = GetClosestFeaturedLocation(locationsItems);
            }

            // A new collection replaces Items, and the change is raised explicitly.
            Items = new MvxObservableCollection<BaseExploreItemViewModel>(locationsItems);
            RaisePropertyChanged(() => Items);
        }

        /// <summary>
        /// Inserts featured items and adverts in turn, starting with a featured one, at positions
        /// 5, 11, 17 and so on after startingCount; every inserted item moves the later positions
        /// on by one. With 12 rows, 12 / 5 gives two insertions: a featured row at 5 and an advert
        /// at 11. If an advert turn has no adverts, a featured row is inserted there. Both lists
        /// wrap around when they run out, and a position past the end of the list stops the loop.
        /// </summary>
        private void AddFeaturedShootsToList(List<BaseExploreItemViewModel> items, List<Location> featuredLocations, List<Advert> adverts, int startingCount)
        {
            var featuredLocationCount = featuredLocations.Count;
            var advertCount = adverts.Count;

            if (items.Count > _spaceBetweenAdditions)
            {
                var numberOfAdditions = items.Count / _spaceBetweenAdditions;
                var featuredLocationIndex = 0;
                var advertIndex = 0;
                var showAdvert = false;

                for (var i = 1; i <= numberOfAdditions; i++)
                {
                    var featuredIndex = i * _spaceBetweenAdditions + (i - 1);
                    var focusedStartingCount = startingCount + featuredIndex;

                    // Entered only on every second pass, and only when ads are on and at least one
                    // advert exists.
                    if (showAdvert && ShowAds && advertCount > 0)
                    {
                        if (advertIndex >= advertCount)
                        {
                            advertIndex = 0;
                        }
                        
                        var advert = new AdvertExploreItemViewModel(_adverts[advertIndex], CloudinaryOptionsExploreView);

                        // A position equal to the count is allowed and appends; only a position
                        // beyond the end ends the insertions.
                        if (focusedStartingCount > items.Count)
                        {
                            break;
                        }

                        items.Insert(focusedStartingCount, advert);

                        advertIndex++;
                    }
                    else if (featuredLocationCount > 0)
                    {
                        if (featuredLocationIndex >= featuredLocationCount)
                        {
                            featuredLocationIndex = 0;
                        }

                        var featured = new FeaturedExploreItemViewModel(featuredLocations[featuredLocationIndex], CloudinaryOptionsExploreView);

                        if (focusedStartingCount > items.Count)
                        {
                            break;
                        }

                        items.Insert(focusedStartingCount, featured);

                        featuredLocationIndex++;
                    }

                    showAdvert = !showAdvert;
                }
            }
            else
            {
                // Lists of five rows or fewer get one featured item appended at the end instead of
                // spaced insertions.
                if (featuredLocationCount > 0)
                {
                    items.Add(new FeaturedExploreItemViewModel(featuredLocations.First(), CloudinaryOptionsExploreView));
                }
            }
        }

        /// <summary>
        /// Uses the same spacing as AddFeaturedShootsToList but inserts adverts only, cycling
        /// through _adverts from its first entry. With nothing to insert, the pass makes no change.
        /// </summary>
        private void AddAdverts(List<BaseExploreItemViewModel> items, int startingCount)
        {
            var advertCount = _adverts.Count;

            if (items.Count > _spaceBetweenAdditions)
            {
                var numberOfAdditions = items.Count / _spaceBetweenAdditions;
                var advertIndex = 0;

                for (var i = 1; i <= numberOfAdditions; i++)
                {
                    var featuredIndex = i * _spaceBetweenAdditions + (i - 1);
                    var focusedStartingCount = startingCount + featuredIndex;

                    if (ShowAds && advertCount > 0)
                    {
                        if (advertIndex >= advertCount)
                        {
                            advertIndex = 0;
                        }

                        var advert = new AdvertExploreItemViewModel(_adverts[advertIndex], CloudinaryOptionsExploreView);

                        if (focusedStartingCount > items.Count)
                        {
                            break;
                        }

                        items.Insert(focusedStartingCount, advert);

                        advertIndex++;
                    }
                }
            }
            else
            {
                // Lists of five rows or fewer get the first advert appended at the end instead of
                // spaced insertions.
                if (advertCount > 0)
                {
                    items.Add(new AdvertExploreItemViewModel(_adverts.First(), CloudinaryOptionsExploreView));
                }
            }
        }

        #endregion

        /// <summary>
        /// The filter screen's answer comes back as a message, not as a navigation result, so the
        /// subscription is made before navigating. The screen gets the current values as its
        /// starting state, and its distance option is shown only when location permission is
        /// granted.
        /// </summary>
        private async void HandleFilterLocation()
        {
            if (_filterBySubscriptionToken == null)
            {
                _filterBySubscriptionToken = _messenger.Subscribe<PickedFilterOptionsMessage>((message) => HandlePickedFilterOptions(message));
            }

            AnalyticsService.TrackEvent("Explore", new Dictionary<string, string>()
            {
                {"Click", "Navigate to Filter screen"}
            });

            await NavigationService.Navigate<FilterViewModel, FilterViewModel.Parameters>(new FilterViewModel.Parameters
            {
                QuarryItems = QuarryItems,
                BagSize = _bagSize,
                Distance = _distance,
                ShowDistanceFilter = LocationPermissionGranted
            });
        }

        /// <summary>
        /// Replaces every filter value with the one picked, including the quarry selection states,
        /// updates the button state and then reloads from the first page.
        /// </summary>
        private void HandlePickedFilterOptions(PickedFilterOptionsMessage message)
        {
            AnalyticsService.TrackEvent("Explore", new Dictionary<string, string>()
                    {
                        {"Filter", "New explore screen filters picked"}
                    });

            QuarryItems = message.Items;
            _bagSize = message.BagSize;
            _filterByQuarry = message.GetQuarryFilterValues();
            _distance = message.Distance;

            RaisePropertyChanged(() => Filtering);
            RaisePropertyChanged(() => FilterButtonText);

            ReloadAll();
        }

        /// <summary>
        /// Picks the nearest featured row, by DistanceToLocation, as the default selection. Without
        /// featured rows it falls back to the first row, or null for an empty list.
        /// </summary>
        private BaseExploreItemViewModel GetClosestFeaturedLocation(ICollection<BaseExploreItemViewModel> items)
        {
            var closest = items.FirstOrDefault();
            var openFeatured = items.Select(location => location).Where(location => location.FeaturedShoot).OrderBy(location => location.DistanceToLocation).ToList();

            if (openFeatured.Count > 0)
            {
                closest = openFeatured.First();
            }

            return closest;
        }

        #endregion Methods
    }
}
