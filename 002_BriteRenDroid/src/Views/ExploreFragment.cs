/*
 * Shows explore items as a list and, when the view model turns the map on, as markers on a Google
 * map. Bindings push the view model's map flag into MapVisible and its items into
 * LocationItemViewModels. The first visible state requests the map, and OnMapReady configures it
 * and places the user and location markers. Marker placement runs both when the items are replaced
 * and when the map arrives, and it only draws once both exist, so whichever comes second fills the
 * map. Clicking a marker enlarges it, shrinks the previous one and reports the item's index to the
 * view model. The map view is driven through the fragment's lifecycle calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;

namespace BriteRen.Droid.Views
{
    /// <summary>
    /// Shown inside the main screen's content frame and added to the back stack, so going back can
    /// return here and create the view again.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainScreenViewModel), Resource.Id.fragment_content, addToBackStack: true)]
    public class ExploreFragment : BaseFragment<ExploreViewModel>, IOnMapReadyCallback, GoogleMap.IOnMarkerClickListener, IOnPageSelectedHandler
    {
        /// <summary>
        /// Makes sure GetMapAsync is requested only once for each map view, the first time the map
        /// becomes visible, even if the binding toggles MapVisible many times.
        /// </summary>
        private bool _firstLoad = true;
        /// <summary>
        /// Unlike _firstLoad, this flag is not reset in OnCreateView, so a recreated view does not
        /// convert the already-converted pixel sizes again.
        /// </summary>
        private bool _setUpImageSize = true;

        /// <summary>
        /// True while InitialLoad runs.
        /// </summary>
        private bool _loadingData;
        private MapView _mapView;
        private GoogleMap _map;
        /// <summary>
        /// Markers for the current items. The list is rebuilt on each placement, and its markers
        /// are removed from the map when the item collection is replaced.
        /// </summary>
        private List<Marker> _locationMarkers;
        /// <summary>
        /// The featured subset of the location markers. Click handling uses it to choose between
        /// featured and normal icons.
        /// </summary>
        private List<Marker> _featuredMarkers;
        /// <summary>
        /// The selected marker shows the big icon; clicks on the user marker are ignored.
        /// </summary>
        private Marker _selectedMarker, _userLocationMarker;
        private ProgressBar _progressBar;

        /// <summary>
        /// Maps a marker Id to the item's index in the full bound collection, adverts and private
        /// shoots included, not to its index in the filtered list.
        /// </summary>
        private Dictionary<string, int> _locationMarkerToViewModelIndex;
        private bool _mapVisible = false;
        private MvvmCross.Core.ViewModels.MvxObservableCollection<BaseExploreItemViewModel> _locations;

        protected override int LayoutId => Resource.Layout.fragment_explore;

        public bool MapVisible
        {
            get => _mapVisible;
            set
            {
                _mapVisible = value;
                // Turning the flag off does nothing to the map; only the first true value per view
                // asks for it.
                if (_mapVisible
                    && _firstLoad)
                {
                    _firstLoad = false;
                    _mapView.GetMapAsync(this);
                }

            }
        }

        public MvvmCross.Core.ViewModels.MvxObservableCollection<BaseExploreItemViewModel> LocationItemViewModels
        {
            get => _locations;
            set
            {
                // Old markers leave the map before the new collection is placed, and the selection
                // is cleared with them.
                if (_locationMarkers?.Count > 0)
                {
                    foreach (var oldMarker in _locationMarkers)
                    {
                        oldMarker.Remove();
                        _selectedMarker = null;
                    }
                }

                _locations = value;
                // If the map is not ready yet, this only resets the marker lists; OnMapReady
                // places the markers later.
                PlaceLocationMarkers();
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.explore_loading_indicator);
            SetupProgressStyle();

            // Converts the explore image sizes from dp to pixels in place on the view model, once
            // per fragment instance.
            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.CloudinaryOptionsExploreView.Height = (int)Context.ConvertDpToPixels(ViewModel.CloudinaryOptionsExploreView.Height);
                ViewModel.CloudinaryOptionsExploreView.Width = (int)Context.ConvertDpToPixels(ViewModel.CloudinaryOptionsExploreView.Width);
                ViewModel.CloudinaryOptionsFeaturedExploreView.Height = (int)Context.ConvertDpToPixels(ViewModel.CloudinaryOptionsFeaturedExploreView.Height);
                ViewModel.CloudinaryOptionsFeaturedExploreView.Width = (int)Context.ConvertDpToPixels(ViewModel.CloudinaryOptionsFeaturedExploreView.Width);
            }

            var recyclerView = view.FindViewById<EndlessRecyclerView>(Resource.Id.recyclerView);

            recyclerView.ItemTemplateSelector = new LocationTemplateSelector(Resource.Layout.layout_location_item, Resource.Layout.layout_featured_location_item, Resource.Layout.layout_page_indicator_item);

            //map initializing
            _mapView = view.FindViewById<MapView>(Resource.Id.map_view);
            // The map view needs OnCreate with the saved state before its other lifecycle calls,
            // which are forwarded in OnResume, OnPause, OnDestroyView and OnLowMemory.
            _mapView.OnCreate(savedInstanceState);
            // A view created again (back from the back stack or another tab) has a new map view,
            // which asks for its own map; the old map and its markers went with the old view.
            _firstLoad = true;
            _map = null;
            _locationMarkers = null;
            _selectedMarker = _userLocationMarker = null;

            try
            {
                // Initialize throws when Play services are unavailable; the exception is printed
                // so the rest of the view is still built.
                MapsInitializer.Initialize(Activity);
            }
            catch (Android.Gms.Common.GooglePlayServicesNotAvailableException e)
            {
                e.PrintStackTrace();
            }

            var set = this.CreateBindingSet<ExploreFragment, ExploreViewModel>();
            // Applying the set pushes the current values, so MapVisible and LocationItemViewModels
            // run their setters right away with the view model's state.
            set.Bind(this).For(e => e.MapVisible).To(vm => vm.ShowMapView);
            set.Bind(this).For(e => e.LocationItemViewModels).To(vm => vm.Items);
            set.Apply();

            return view;
        }

        public override void OnResume()
        {
            _mapView.OnResume();
            base.OnResume();
        }

        public override void OnPause()
        {
            _mapView.OnPause();
            base.OnPause();
        }

        /// <summary>
        /// The map view goes with the fragment's view; a view created again makes a new one.
        /// </summary>
        public override void OnDestroyView()
        {
            _mapView.OnDestroy();
            base.OnDestroyView();
        }

        public override void OnLowMemory()
        {
            _mapView.OnLowMemory();
            base.OnLowMemory();
        }

        /// <summary>
        /// Guards against running InitialLoad twice at once. The flag is cleared even if
        /// InitialLoad throws, so a later call loads again.
        /// </summary>
        public async Task LoadData()
        {
            // A call made while a load is running returns at once without waiting for that load.
            if (_loadingData == false)
            {
                _loadingData = true;
                try
                {
                    await ViewModel.InitialLoad();
                }
                finally
                {
                    _loadingData = false;
                }
            }
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // A null map is ignored, and then no markers are placed for this view.
            if (googleMap != null)
            {
                _map = googleMap;
                _map.MapType = GoogleMap.MapTypeNormal;
                _map.UiSettings.MyLocationButtonEnabled = false;
                _map.UiSettings.SetAllGesturesEnabled(true);
                _map.UiSettings.MapToolbarEnabled = false;
                _map.UiSettings.CompassEnabled = false;
                _map.SetOnMarkerClickListener(this);
                // All built-in map buttons are off; the only user marker is the custom one placed
                // next.
                _map.MyLocationEnabled = false;

                PlaceUserLocationMarker();
                PlaceLocationMarkers();
            }
        }

        public bool OnMarkerClick(Marker marker)
        {
            // Returning true consumes the click, so the user marker never becomes the selected
            // marker.
            if (_userLocationMarker != null && _userLocationMarker.Equals(marker))
            {
                return true;
            }

            // The previously selected marker goes back to its small icon, using the featured icon
            // if it is in the featured list.
            if (_selectedMarker != null && !_selectedMarker.Equals(marker))
            {
                var smallIconId = Resource.Drawable.icn_marker;

                if (_featuredMarkers.Any(mark => mark.Id == _selectedMarker.Id))
                {
                    smallIconId = Resource.Drawable.Featured;
                }

                _selectedMarker.SetIcon(BitmapDescriptorFactory.FromResource(smallIconId));
            }

            var bigIconId = Resource.Drawable.big_marker;

            if (_featuredMarkers.Any(mark => mark.Id == marker.Id))
            {
                bigIconId = Resource.Drawable.big_marker_featured;
            }

            marker.SetIcon(BitmapDescriptorFactory.FromResource(bigIconId));
            _selectedMarker = marker;

            // Only markers created by PlaceLocationMarkers are in the dictionary, so other markers
            // change icon without changing the view model's selection.
            if (_locationMarkerToViewModelIndex.ContainsKey(marker.Id))
            {
                ViewModel.SelectNewLocation(_locationMarkerToViewModelIndex[marker.Id]);
            }

            // Returning true stops the map's default click handling, so the camera does not move
            // to the marker.
            return true;
        }

        private void PlaceUserLocationMarker()
        {
            // Placed at most once per map, and only once the view model knows the user's position.
            if (_userLocationMarker == null && ViewModel.UserPosition != null)
            {
                var markerOptions = new MarkerOptions()
                                        .SetPosition(new LatLng(ViewModel.UserPosition.Latitude, ViewModel.UserPosition.Longitude));

                markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_user_location));
                markerOptions.Anchor(0.5f, 0.5f);

                _userLocationMarker = _map.AddMarker(markerOptions);
            }
        }

        private void PlaceLocationMarkers()
        {
            // The lists are reset on every call, even when nothing gets placed.
            _locationMarkers = new List<Marker>();
            _featuredMarkers = new List<Marker>();
            Marker markerToClick = null;

            // Advert items and private shoots get no marker.
            var itemsToShow = LocationItemViewModels
                        ?.Where(item => item.GetType() != typeof(AdvertExploreItemViewModel) && !item.IsPrivateShoot)
                        ?.ToList();

            if (itemsToShow == null)
            {
                itemsToShow = new List<BaseExploreItemViewModel>();
            }

            // Nothing is drawn until there is at least one item and the map exists.
            if (itemsToShow.Count > 0 && _map != null)
            {
                _locationMarkerToViewModelIndex = new Dictionary<string, int>();

                foreach (var item in itemsToShow)
                {
                    // IndexOf looks in the full collection. With an advert at index 0 and a
                    // location at index 1, that location's marker maps to 1.
                    var index = LocationItemViewModels.IndexOf(item);
                    var markerOptions = new MarkerOptions()
                                            .SetPosition(new LatLng(item.Location.Coordinates.Latitude, item.Location.Coordinates.Longitude));

                    markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.icn_marker));
                    markerOptions.Anchor(0.5f, 0.5f);
                    var mapMarker = _map.AddMarker(markerOptions);

                    // Featured items are created with the normal icon and then switched to the
                    // featured icon.
                    if (item is FeaturedExploreItemViewModel)
                    {
                        mapMarker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.Featured));
                        _featuredMarkers.Add(mapMarker);
                    }

                    // The view model's selection is matched among featured and normal items alike;
                    // with no match the first marker is selected.
                    if (ViewModel.SelectedLocation?.Location?.Id == item.Location.Id)
                    {
                        markerToClick = mapMarker;
                    }

                    _locationMarkers.Add(mapMarker);
                    _locationMarkerToViewModelIndex.Add(mapMarker.Id, index);
                }

                var locationArray = itemsToShow
                    .Select(x => new LatLng(x.Location.Coordinates.Latitude, x.Location.Coordinates.Longitude))
                    .ToArray();

                // The bounds cover every marker plus the user's position, or the configured
                // default position when the user's position is unknown, with 80 px of padding.
                var cu = CameraUpdateFactory.NewLatLngBounds(CreateClosestLocationBounds(locationArray), 80);

                _map.MoveCamera(cu);
                _map.AnimateCamera(cu);

                // Runs the normal click logic on the preselected marker, or the first one, so the
                // big icon and the view model selection agree after each placement.
                OnMarkerClick(markerToClick ?? _locationMarkers.First());
            }
        }

        private LatLngBounds CreateClosestLocationBounds(LatLng[] locationPoints)
        {
            if (locationPoints != null)
            {
                var builder = new LatLngBounds.Builder();
                // Used as the extra bounds point when there is no user position.
                var defaultCoordinates = SharedConfig.Instance.DefaultCoordinates;
                var userCoordinates = new LatLng(defaultCoordinates.Latitude, defaultCoordinates.Longitude);

                if (ViewModel.UserPosition != null)
                {
                    userCoordinates = new LatLng(ViewModel.UserPosition.Latitude, ViewModel.UserPosition.Longitude);
                }

                builder.Include(userCoordinates);
                locationPoints.ToList().ForEach(l => builder.Include(l));

                return builder.Build();
            }

            return null;
        }

        private void SetupProgressStyle()
        {
            // Mutate keeps the black color filter on this progress bar's drawable instead of the
            // shared drawable state.
            var drawable = _progressBar.IndeterminateDrawable.Mutate();
            drawable.SetColorFilter(Color.Black, PorterDuff.Mode.SrcIn);
        }
    }
}
