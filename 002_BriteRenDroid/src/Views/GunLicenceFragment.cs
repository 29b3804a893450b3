/*
 * Shows the gun licence screen inside the "more" container. The licence photo area is sized
 * relative to the screen, and the picture button opens a dialog that offers the view model's
 * take-photo and select-photo commands.
 */
using System;

using Android.OS;
using Android.Runtime;
using Android.Views;

using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.CustomComponents.CustomDialogs;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentationAttribute(
        typeof(MoreContainerViewModel),
        Resource.Id.content_frame,
        true,
        exitAnimation: Resource.Animation.slide_out_to_right,
        popEnterAnimation: Resource.Animation.slide_in_from_left)]
    [Register("briteren.droid.views.GunLicenceFragment")]
    public class GunLicenceFragment : BaseFragment<GunLicenceViewModel>
    {
        private PhotoOptionsCustomDialog _customDialog;

        protected override int LayoutId => Resource.Layout.GunLicenceView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var metrics = Resources.DisplayMetrics;

            // The parent must be a `RelativeLayout`, because the cast below throws
            // `InvalidCastException` for any other layout params type.
            var licencePhotosContainer = view.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.viewPagerLicence);
            var photoPickerContainerParams = (Android.Widget.RelativeLayout.LayoutParams)licencePhotosContainer.LayoutParameters;
            // Sets the height to 68% of the screen height in pixels, truncated toward zero: a 1920
            // px screen gives (int)(0.68 × 1920) = 1305. Assigning the params back afterwards
            // makes the view apply the new height.
            photoPickerContainerParams.Height = (int)(0.68 * metrics.HeightPixels);
            licencePhotosContainer.LayoutParameters = photoPickerContainerParams;

            var pictureButton = view.FindViewById<Android.Widget.Button>(Resource.Id.button);
            pictureButton.Click += OnPictureButtonPressed;

            return view;
        }

        /// <summary>
        /// Each press builds a new dialog and overwrites the field with it.
        /// </summary>
        private void OnPictureButtonPressed(object sender, EventArgs e)
        {
            _customDialog = new PhotoOptionsCustomDialog(Context, ViewModel.TakePhotoCommand, ViewModel.SelectPhotoCommand);
            _customDialog.Show();
        }
    }
}
