/*
 * Shows an upcoming shoot with a list and a small static map centred on the shoot's location, plus
 * an offline banner. Binding pushes the view model's Coordinates into the fragment's property,
 * whose setter starts map loading; OnMapReady then styles the map, adds a pin and moves the camera
 * there. The embedded MapView gets the fragment's create, resume, pause, destroy-view and
 * low-memory calls forwarded to it, and connectivity changes reach the banner through a
 * PropertyChanged handler.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Android.Gms.Common;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Support.V7.Widget;
using Java.Lang;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.Models;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Helpers;
using MvvmCross.Plugins.Visibility;
using Android.OS;
using Android.Views;
using Android.Widget;
using Exception = System.Exception;
using Object = Java.Lang.Object;
using BriteRen.Droid.Views.CustomComponents;
using System;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.content_frame, true, int.MinValue, Resource.Animation.slide_out_to_right, Resource.Animation.slide_in_from_left, int.MinValue)]
    [MvxFragmentPresentation(typeof(ExploreDetailsContainerViewModel), Resource.Id.content_frame, true, Resource.Animation.slide_in_from_right, Resource.Animation.slide_out_to_right, Resource.Animation.slide_in_from_left, Resource.Animation.slide_out_to_left)]
    public class UpcomingShootFragment : BaseFragment<UpcomingShootViewModel>, IOnMapReadyCallback
    {
        /// <summary>
        /// Guards the one-time dp-to-pixel conversion of the image size, which must not repeat when
        /// the view is created again for the same instance.
        /// </summary>
        private bool _setUpImageSize = true;
        private MvxRecyclerView _mvxRecyclerView;
        private MapView _mapView;
        private GoogleMap _map;
        private View _view;
        private TextView _offlineBannerView;

        private Coordinates _coordinates;
        public Coordinates Coordinates
        {
            get { return _coordinates; }
            // Each assignment, normally from the binding, requests the map asynchronously;
            // OnMapReady places the marker once the map is available.
            set
            {
                _coordinates = value;
                try 
                {
                    // The maps library must be initialised before GetMapAsync; without Google Play
                    // Services the exception is printed and no map loads.
                    MapsInitializer.Initialize(Activity);
                    _mapView.GetMapAsync(this);
                }
                catch (GooglePlayServicesNotAvailableException exception) 
                {
                    exception.PrintStackTrace();
                }
            }
        }

        protected override int LayoutId => Resource.Layout.fragment_upcoming_shoot; 

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _view = view;
            // Converting twice would scale the size twice: at a density of 2, 100 becomes 200 on
            // the first pass and would become 400 on a second.
            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.SyndicateOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Height);
                ViewModel.SyndicateOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Width);
            }

            _mvxRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.upcoming_shoot_recycler_view);
            // The null-conditional tolerates a layout without the recycler view, whereas the map
            // view below is assumed present.
            _mvxRecyclerView?.AddItemDecoration(new UpcommingShootsItemDecoration());

            _mapView = view.FindViewById<MapView>(Resource.Id.mapView);
            // MapView requires its host to forward lifecycle calls, starting with OnCreate here
            // and continuing in OnResume, OnPause, OnDestroyView and OnLowMemory.
            _mapView.OnCreate(savedInstanceState);

            _offlineBannerView = view.FindViewById<TextView>(Resource.Id.offline_banner_text);

            // Bindings are applied only after _mapView is assigned, because setting Coordinates
            // calls GetMapAsync on it.
            SetupBindings();

            return view;
        }

        public override void OnResume()
        {
            _mapView.OnResume();
            base.OnResume();
            SetupOfflineBanner();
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
        /// Invoked through GetMapAsync; each call adds a marker and recentres the camera for the
        /// current Coordinates.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            if (googleMap == null) return;

            _map = googleMap;
            _map.MapType = GoogleMap.MapTypeNormal;
            _map.UiSettings.MyLocationButtonEnabled = false;
            // Gestures, the toolbar, the compass and location controls are all turned off, so the
            // map acts as a fixed preview.
            _map.UiSettings.SetAllGesturesEnabled(false);
            _map.UiSettings.MapToolbarEnabled = false;
            _map.UiSettings.CompassEnabled = false;
            _map.MyLocationEnabled = false;
            PlaceLocationMarker();
        }

        private void DoOnViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(UpcomingShootViewModel.IsConnectedToInternet))
            {
                _offlineBannerView.AnimateViewVisibility(!ViewModel.IsConnectedToInternet, 300);
            }
        }

        private void PlaceLocationMarker()
        {
            // Without coordinates the map stays at its default view and no marker is added.
            if (Coordinates != null)
            {
                var marker = new LatLng(ViewModel.Coordinates.Latitude,ViewModel.Coordinates.Longitude);
                var markerOptions = new MarkerOptions().SetPosition(marker);
                markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pin));
                // An anchor of 0.5, 0.5 centres the pin image on the location instead of placing
                // its bottom edge there.
                markerOptions.Anchor(0.5f, 0.5f);
                _map.AddMarker(markerOptions);

                MoveCameraToLocation(marker);
            }
        }

        private void MoveCameraToLocation(LatLng markerLatLng)
        {
            var position = new CameraPosition.Builder();
            position.Target(markerLatLng);
            // Zoom 15 frames the surrounding streets around the pin.
            position.Zoom(15);
            var cameraPosition = position.Build();
            var camera = CameraUpdateFactory.NewCameraPosition(cameraPosition);

            // MoveCamera jumps straight to the position, and the AnimateCamera call that follows
            // targets the same camera update.
            _map.MoveCamera(camera);
            _map.AnimateCamera(camera);
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<UpcomingShootFragment, UpcomingShootViewModel>();
            set.Bind(this).For(vc => vc.Coordinates).To(vm => vm.Coordinates);
            // The inverted visibility converter hides the map when IsGameCardView is true and
            // shows it when false.
            set.Bind(_mapView).For(v => v.Visibility).To(vm => vm.IsGameCardView).WithConversion<MvxInvertedVisibilityValueConverter>();
            set.Apply();
            
            // Unsubscribing first keeps a single handler if the view is created again for the same
            // view model.
            ViewModel.PropertyChanged -= DoOnViewModelPropertyChanged;
            ViewModel.PropertyChanged += DoOnViewModelPropertyChanged;
        }

        private void SetupOfflineBanner()
        {
            // Only an offline state is applied on resume, showing the banner instantly with a
            // duration of 0; online, the banner's visibility is left unchanged.
            if (!ViewModel.IsConnectedToInternet)
            {
                _offlineBannerView.AnimateViewVisibility(!ViewModel.IsConnectedToInternet, 0);
            }
        }
    }
}
