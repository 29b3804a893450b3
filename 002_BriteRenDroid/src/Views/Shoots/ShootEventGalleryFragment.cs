/*
 * Drives the shoot gallery screen. The view model raises open and close events for a dropdown
 * panel, and this fragment answers them by sliding the panel in from above the top edge or back
 * out. Taps on the empty zone close the panel unless an upload is running, the camera button runs
 * the photo command, and the hidden-images checkbox and its label both resync the box to the view
 * model. It also converts the view model's image sizes once, tints the progress spinner, and shows
 * an offline banner on connection changes and on resume.
 */
using System;
using Android.OS;
using Android.App;
using Android.Widget;
using Android.Util;
using Android.Views;

using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Droid.Views.Attributes;

using BriteRen.Common.ViewModels;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Helpers;
using Android.Support.V4.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Android.Support.V7.Widget;
using System.ComponentModel;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace BriteRen.Droid.Views.Shoots
{
    [MvxFragmentPresentationAttribute(
    typeof(ShootsContainerViewModel),
    Resource.Id.content_frame,
    true,
    exitAnimation: Resource.Animation.slide_out_to_right,
    popEnterAnimation: Resource.Animation.slide_in_from_left)]
    public class ShootEventGalleryFragment : BaseFragment<ShootEventGalleryViewModel>
    {
        private View _dropdownView;
        private ImageButton _photoButton;
        private CheckBox _showHideHiddenBox;
        private TextView _showHiddenTextView;
        private TextView _offlineBannerView;
        private ProgressBar _progressBar;
        private View _dropDownEmptySpaceView;
        /// <summary>
        /// Same once-per-instance guard as in other fragments: a re-created view must not convert
        /// sizes that are already converted.
        /// </summary>
        bool _setUpImageSize = true;

        protected override int LayoutId => Resource.Layout.ShootGalleryView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _dropdownView = view.FindViewById<View>(Resource.Id.shootGallery_dropdown);
            _photoButton = view.FindViewById<ImageButton>(Resource.Id.shootGallery_camera_button);
            _showHideHiddenBox = view.FindViewById<CheckBox>(Resource.Id.viewHiddenImagesCheckbox);
            _showHiddenTextView = view.FindViewById<TextView>(Resource.Id.viewHiddenImagesText);
            _offlineBannerView = view.FindViewById<TextView>(Resource.Id.offlineBanner);
            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.commonProgressBar);
            _dropDownEmptySpaceView = view.FindViewById<View>(Resource.Id.shootGalleryEmptyDropDownZone);

            SetupProgressStyle();

            // These subscriptions use the field references set above, so they must be added after
            // the `FindViewById` calls.
            ViewModel.OnDropDownOpen += OnDropDownOpen;
            ViewModel.OnDropDownClose += OnDropDownClose;

            _showHideHiddenBox.Click += ShowHideHiddenBoxOnClick;
            // The label shares the checkbox handler, so tapping either one syncs the box to the
            // view model.
            _showHiddenTextView.Click += ShowHideHiddenBoxOnClick;

            _photoButton.Click += (sender, args) =>
            {
                ViewModel.TakePhotoCommand.Execute();
            };

            _dropDownEmptySpaceView.Click += (sender, args) =>
            {
                // Leaving the dropdown open during an upload ignores taps on the empty zone.
                if(ViewModel.IsUploading)
                {
                    return;
                }

                ViewModel.CloseDropdownCommand.Execute();
            };

            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.GalleryImageOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.GalleryImageOptions.Height);
                ViewModel.GalleryImageOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.GalleryImageOptions.Width);
                ViewModel.UserAvatarImageOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.UserAvatarImageOptions.Height);
                ViewModel.UserAvatarImageOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.UserAvatarImageOptions.Width);
            }


            // Removing the handler first prevents duplicate subscriptions when the view is
            // recreated on the same instance.
            ViewModel.PropertyChanged -= DoOnViewModelPropertyChanged;
            ViewModel.PropertyChanged += DoOnViewModelPropertyChanged;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            SetupOfflineBanner();
        }

        private void DoOnViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(ViewModel.IsConnectedToInternet))
            {
                _offlineBannerView.AnimateViewVisibility(!ViewModel.IsConnectedToInternet, 300);
            }
        }

        /// <summary>
        /// Slides the panel up by its own height over 500 ms, which moves it fully above its
        /// parent's top. `CanAddImage` is set only when the animation finishes, so a new image
        /// cannot be added mid-slide.
        /// </summary>
        private void OnDropDownClose(object sender, EventArgs eventArgs)
        {
           
            _dropdownView.Animate()
            .SetDuration(500)
            .Y(-_dropdownView.Height)
            .WithEndAction(new Java.Lang.Runnable(() => {
                ViewModel.CanAddImage = true;
            }))
            .Start();
        }

        /// <summary>
        /// The panel is made visible and placed one height above the top before animating, so it
        /// always slides down from off-screen to a Y of 0 rather than from wherever it last
        /// stopped.
        /// </summary>
        private void OnDropDownOpen(object sender, EventArgs eventArgs)
        {
            _dropdownView.Visibility = ViewStates.Visible;
            _dropdownView.SetY(-_dropdownView.Height);
            _dropdownView.Animate()
                .SetDuration(500)
                .Y(0f)
                .Start();
        }

        /// <summary>
        /// Overwrites the box's own click toggle with `IsHiddenImagesShown`, so the checkbox shows
        /// the view model's value at click time, not the user's toggle.
        /// </summary>
        private void ShowHideHiddenBoxOnClick(object sender, EventArgs e)
        {
            _showHideHiddenBox.Checked = ViewModel.IsHiddenImagesShown;
        }

        /// <summary>
        /// Only the offline case is reapplied on resume. The online case relies on the banner's
        /// layout state.
        /// </summary>
        private void SetupOfflineBanner()
        {
            if (!ViewModel.IsConnectedToInternet)
            {
                _offlineBannerView.AnimateViewVisibility(!ViewModel.IsConnectedToInternet, 0);
            }
        }


        private void SetupProgressStyle()
        {
            // `Mutate` gives this progress bar its own drawable state, so the black tint does not
            // spread to other views that share the same drawable. `SrcIn` keeps the drawable's
            // shape and alpha while replacing its colour.
            Drawable mDrawable = _progressBar.IndeterminateDrawable.Mutate();
            mDrawable.SetColorFilter(Color.Black, PorterDuff.Mode.SrcIn);
        }
    }
}
