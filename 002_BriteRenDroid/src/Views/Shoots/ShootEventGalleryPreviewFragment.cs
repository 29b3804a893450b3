/*
 * Shows a shoot's images in a full-screen horizontal list that snaps from one image to the next.
 * Each scroll event reads the first visible position; when it differs from the last known one, it
 * is written back to the view model as SelectedImage and UpdateIndex runs. When no item is
 * visible, the gallery closes. View model events slide a dropdown panel in or out and open an
 * options popup with a single action chosen by the image's state. An offline banner follows
 * IsConnectedToInternet.
 */
using System;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Models;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Shoots;
using BriteRen.Droid.Helpers;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.ShootContentFrame, addToBackStack: true, exitAnimation: Resource.Animation.slide_out_to_right, popEnterAnimation: Resource.Animation.slide_in_from_left)]
    public class ShootEventGalleryPreviewFragment : BaseFragment<ShootEventGalleryPreviewViewModel>
    {
        private View _view;
        private MvxRecyclerView _largeGalleryRecyclerView;
        private LinearLayoutManager _layoutManager;
        private ImageView _optionsButton;
        /// <summary>
        /// The index last reported to the view model. It starts at SelectedIndex, so scroll events
        /// that stay on the opening image change nothing.
        /// </summary>
        private int _currentImage;
        private View _dropdownView;
        private TextView _offlineBannerView;

        protected override int LayoutId => Resource.Layout.shoot_event_gallery_large;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _view = view;

            _optionsButton = view.FindViewById<ImageView>(Resource.Id.fullScreenMenu);
            _layoutManager = new LinearLayoutManager(view.Context, LinearLayoutManager.Horizontal, false);
            _largeGalleryRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.shootLargeGalleryView);
            _largeGalleryRecyclerView.SetLayoutManager(_layoutManager);
            _offlineBannerView = view.FindViewById<TextView>(Resource.Id.offlineBanner);
            _dropdownView = view.FindViewById<View>(Resource.Id.dropdownView);

            // Removing before adding keeps one handler each when the view is recreated for the
            // same view model.
            ViewModel.OnDropDownOpen -= OnDropDownOpen;
            ViewModel.OnDropDownOpen += OnDropDownOpen;
            ViewModel.OnDropDownClose -= OnDropDownClose;
            ViewModel.OnDropDownClose += OnDropDownClose;
            // The snap helper makes each scroll settle on a single image instead of stopping
            // partway between two.
            SnapHelper helper = new LinearSnapHelper();
            helper.AttachToRecyclerView(_largeGalleryRecyclerView);
            // The recycler view is new for each created view, so this handler is added once per
            // view.
            _largeGalleryRecyclerView.ScrollChange += OnScroll;
            ViewModel.OnOptionsClicked -= ViewModel_OnOptionsClicked;
            ViewModel.OnOptionsClicked += ViewModel_OnOptionsClicked;
            _currentImage = ViewModel.SelectedIndex;
            // Opens the list at the image that was selected before navigating here.
            _largeGalleryRecyclerView.ScrollToPosition(_currentImage);
            ViewModel.PropertyChanged -= DoOnViewModelPropertyChanged;
            ViewModel.PropertyChanged += DoOnViewModelPropertyChanged;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            SetupOfflineBanner();
        }

        private void DoOnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(ViewModel.IsConnectedToInternet):
                    // The banner animates in over 300 ms when the connection drops and out when it
                    // returns.
                    AnimationHelpers.AnimateViewVisibility(_offlineBannerView, !ViewModel.IsConnectedToInternet, 300);
                    break;
            }
        }

        private void ViewModel_OnOptionsClicked(object sender, OptionsMenuEventArguments e)
        {
            // itemToActivate indexes both the Keys and the Values of e.Options, which enumerate in
            // matching order. The options need at least three entries. For example, HideImage adds
            // the second key and a click invokes the second value. If GetImageOptions returns
            // anything else, no item is added and index 0 stays.
            int itemToActivate = 0;
            PopupMenu popup = new PopupMenu(_view.Context, _optionsButton);
            popup.Inflate(Resource.Menu.ImageOptions);
            switch (ViewModel.GetImageOptions())
            {
                case Common.Enum.ImageOptions.DeleteImage:
                    popup.Menu.Add(e.Options.Keys.ToList()[0]);
                    itemToActivate = 0;
                    break;
                case Common.Enum.ImageOptions.HideImage:
                    popup.Menu.Add(e.Options.Keys.ToList()[1]);
                    itemToActivate = 1;
                    break;
                case Common.Enum.ImageOptions.UnhideImage:
                    popup.Menu.Add(e.Options.Keys.ToList()[2]);
                    itemToActivate = 2;
                    break;
            }

            // Every item in the popup, including any from the inflated ImageOptions menu, runs the
            // same chosen action.
            popup.MenuItemClick += (sen, arg) => { e.Options.Values.ToList()[itemToActivate]?.Invoke(); };

            popup.Show();
        }

        private void OnScroll(object sender, View.ScrollChangeEventArgs e)
        {
            // FindFirstVisibleItemPosition returns -1 when no item is visible, and that case
            // closes the gallery.
            int position = _layoutManager.FindFirstVisibleItemPosition();
            if (position != _currentImage)
            {
                if (position < 0)
                {
                    ViewModel.CloseCommand.Execute();
                    return;
                }

                // Example: scrolling from image 2 to image 3 sets SelectedImage to
                // ListOfImages[3], runs UpdateIndex and stores 3. Later events that still report 3
                // do nothing.
                ViewModel.SelectedImage = ViewModel.ListOfImages[position];
                ViewModel.UpdateIndex.Execute();
                _currentImage = position;
            }
        }

        private void OnDropDownClose()
        {
            // Slides the panel up by its own height over 500 ms. It stays Visible, only off
            // screen.
            _dropdownView.Animate().SetDuration(500).Y(-_dropdownView.Height).Start();
        }

        private void OnDropDownOpen()
        {
            _dropdownView.Visibility = ViewStates.Visible;
            // The panel is placed just above the top edge before it animates down to 0, so it
            // always enters from above.
            _dropdownView.SetY(-_dropdownView.Height);

            _dropdownView.Animate().SetDuration(500).Y(0).Start();
        }

        private void SetupOfflineBanner()
        {
            // The banner is shown on resume with a 0 ms duration, and only when offline. When
            // online, its state is left to the property-change handler.
            if (!ViewModel.IsConnectedToInternet)
                AnimationHelpers.AnimateViewVisibility(_offlineBannerView, !ViewModel.IsConnectedToInternet, 0);
        }
    }
}
