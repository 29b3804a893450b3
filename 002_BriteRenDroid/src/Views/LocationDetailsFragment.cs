/*
 * Shows a location's details: a cover image, a horizontal image gallery that animates open, and a
 * non-interactive map with one marker. OnCreateView converts the view model's image sizes from dp
 * to pixels once per fragment instance, finds the views, starts the asynchronous map load and
 * binds three view-model properties to setters here. The map and the coordinates can arrive in
 * either order. Both OnMapReady and the LocationCoordinates setter therefore call
 * PlaceLocationMarker, which acts only once both are present. The fragment forwards its resume,
 * pause, destroy-view and low-memory calls to the map view.
 */
using Android.Animation;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.Models;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views
{
    /// <summary>
    /// Shown over the details container in the shared content frame.
    /// </summary>
    [MvxFragmentPresentation(typeof(ExploreDetailsContainerViewModel), Resource.Id.content_frame, true, int.MinValue, Resource.Animation.slide_out_to_right, Resource.Animation.slide_in_from_left)]
    [Register(nameof(LocationDetailsFragment))]
    public class LocationDetailsFragment : BaseFragment<LocationDetailsViewModel>, IOnMapReadyCallback, ValueAnimator.IAnimatorUpdateListener
    {
        protected override int LayoutId => Resource.Layout.fragment_location_details;
        private bool _locationMarkerAdded = false;
        /// <summary>
        /// The gallery's full height, read from the layout in OnCreateView. Opening the gallery
        /// animates the list from 0 up to this value.
        /// </summary>
        private int _galleryHeight = 0;
        private MapView _mapView;
        private GoogleMap _map;
        private RecyclerView _recyclerView;
        private MvxCachedImageView _coverImage;
        /// <summary>
        /// Cleared after the first conversion so the view model's sizes are changed only once.
        /// Converting again would treat the pixel values as dp and enlarge them a second time.
        /// </summary>
        private bool _setUpImageSize = true;

        /// <summary>
        /// The position of the marker on the current map. It stays null until a marker is placed,
        /// and each new view resets it.
        /// </summary>
        private LatLng _lastDisplayedCoordinates;

        private bool? _showGallery;
        public bool ShowGallery
        {
            get => _showGallery ?? false;
            set
            {
                _showGallery = value;
                // Opening animates the height over 300 ms, and OnAnimationUpdate applies each
                // frame. For example, with a layout height of 240 px the list grows 0 → 240.
                // Closing collapses the list to zero height at once.
                if (_showGallery == true)
                {
                    ValueAnimator valueAnimator = ValueAnimator.OfInt(0, _galleryHeight);
                    valueAnimator.SetDuration(300);
                    valueAnimator.AddUpdateListener(this);
                    valueAnimator.Start();
                }
                else
                {
                    _recyclerView.LayoutParameters.Height = 0;
                    _recyclerView.RequestLayout();
                }
            }
        }

        private Coordinates _locationCoordinates;

        public Coordinates LocationCoordinates
        {
            get => _locationCoordinates;
            // With no map yet this call places nothing, and OnMapReady repeats it later.
            set { _locationCoordinates = value; PlaceLocationMarker(); }
        }

        private bool? _isAdvert;

        public bool IsAdvert
        {
            get => _isAdvert ?? false;
            set
            {
                _isAdvert = value;
                // Only non-adverts switch the cover to CenterCrop; adverts keep the scale type set
                // in the layout.
                if (_isAdvert != true)
                    _coverImage.SetScaleType(ImageView.ScaleType.CenterCrop);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.SmallGalleryOptions.Height = (int)this.Context.ConvertDpToPixels(ViewModel.SmallGalleryOptions.Height);
                ViewModel.SmallGalleryOptions.Width = (int)this.Context.ConvertDpToPixels(ViewModel.SmallGalleryOptions.Width);
                ViewModel.GunOptions.Height = (int)this.Context.ConvertDpToPixels(ViewModel.GunOptions.Height);
                ViewModel.GunOptions.Width = (int)this.Context.ConvertDpToPixels(ViewModel.GunOptions.Width);
            }

            ImageView backButton = view.FindViewById<ImageView>(Resource.Id.go_back_button);
            // Closes through the host activity's view model rather than this fragment's.
            backButton.Click += (sender, e) => Activity.ViewModel.CloseCommand.Execute();
            LinearLayoutManager layout = new LinearLayoutManager(view.Context, LinearLayoutManager.Horizontal, false);
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);
            _recyclerView.SetLayoutManager(layout);
            // Read before any animation changes the height, so it holds the size from the layout.
            _galleryHeight = _recyclerView.LayoutParameters.Height;
            _mapView = view.FindViewById<MapView>(Resource.Id.location_map);
            // The saved state is passed through, as MapView needs its own OnCreate call before
            // use.
            _mapView.OnCreate(savedInstanceState);
            _mapView.Visibility = ViewStates.Gone;
            // A view created again has a new map view, which gets its own map and marker.
            _map = null;
            _locationMarkerAdded = false;
            _lastDisplayedCoordinates = null;
            _mapView.GetMapAsync(this);
            _coverImage = view.FindViewById<MvxCachedImageView>(Resource.Id.location_cover);

            if (ViewModel.IsAdvert)
            {
                LinearLayout linIsVerified = view.FindViewById<LinearLayout>(Resource.Id.frag_location_is_verified_ad);
                RelativeLayout.LayoutParams param = (RelativeLayout.LayoutParams)linIsVerified.LayoutParameters;
                // The value is added to the top margin, so the badge moves 30 dp down for adverts.
                int verticalNudge = (int)view.Context.ConvertDpToPixels(30);
                param.SetMargins(param.LeftMargin, param.TopMargin + verticalNudge, param.RightMargin, param.BottomMargin);
                linIsVerified.LayoutParameters = param;
            }

            var bindingSet = this.CreateBindingSet<LocationDetailsFragment, LocationDetailsViewModel>();
            bindingSet.Bind(this).For(s => s.ShowGallery).To(vm => vm.ShowGallery);
            bindingSet.Bind(this).For(s => s.LocationCoordinates).To(vm => vm.LocationCoordinates);
            bindingSet.Bind(this).For(s => s.IsAdvert).To(vm => vm.IsAdvert);

            // The bound setters use _recyclerView and _coverImage. Those fields must therefore be
            // assigned before Apply pushes the first values.
            bindingSet.Apply();

            return view;
        }

        public override void OnResume()
        {
            // The map view is resumed before the base call and paused before the base call too.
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


        public void OnMapReady(GoogleMap googleMap)
        {
            if (googleMap != null)
            {
                _map = googleMap;
                _map.MapType = GoogleMap.MapTypeNormal;
                _map.UiSettings.MyLocationButtonEnabled = false;
                // Gestures and the map's controls are turned off, so the map only shows the
                // location.
                _map.UiSettings.SetAllGesturesEnabled(false);
                _map.UiSettings.MapToolbarEnabled = false;
                _map.UiSettings.CompassEnabled = false;
                _map.MyLocationEnabled = false;

                PlaceLocationMarker();
            }
        }

        /// <summary>
        /// The marker is added once for each map; later calls just recentre the camera on the
        /// first position shown.
        /// </summary>
        private void PlaceLocationMarker()
        {
            // The marker needs both coordinates and a map, and the flag keeps a second marker off
            // the same map. The position itself is read from the view model, which the binding
            // mirrors into LocationCoordinates.
            if (!_locationMarkerAdded && LocationCoordinates != null && _map != null)
            {
                _locationMarkerAdded = true;
                _lastDisplayedCoordinates = new LatLng(ViewModel.LocationCoordinates.Latitude, ViewModel.LocationCoordinates.Longitude);
                var options = new MarkerOptions().SetPosition(_lastDisplayedCoordinates);
                options.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_location__minimap));
                // Anchoring at (0.5, 0.5) centres the icon on the point instead of placing its
                // bottom edge there.
                options.Anchor(0.5f, 0.5f);
                _map.AddMarker(options);
            }

            if (_lastDisplayedCoordinates != null)
            {
                MoveCameraToLocation(_lastDisplayedCoordinates);
            }
        }

        private void MoveCameraToLocation(LatLng markerLatLng)
        {
            CameraPosition.Builder builder = new CameraPosition.Builder();
            builder.Target(markerLatLng).Zoom(15);
            CameraPosition cameraPosition = builder.Build();

            var cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
            // The camera jumps to the target at zoom 15 at once, then also animates to the same
            // position.
            _map.MoveCamera(cameraUpdate);
            _map.AnimateCamera(cameraUpdate);
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            // The animator was built with OfInt, so each value is an integer between 0 and
            // _galleryHeight.
            var number = (int)animation.AnimatedValue;
            _recyclerView.LayoutParameters.Height = number;
            _recyclerView.RequestLayout();
        }
    }
}
