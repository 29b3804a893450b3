/*
 * Shows offers and converts the view model's Cloudinary image size from dp to pixels before the
 * view is built.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using BriteRen.Common.ViewModels.More;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Droid.Extensions;
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid.Views.More
{
    [MvxFragmentPresentation(typeof(MoreContainerViewModel), Resource.Id.content_frame, true)]
    [Register("OffersFragment")]
    public class OffersFragment : BaseFragment<OffersViewModel>
    {
        /// <summary>
        /// This guard makes the conversion run once per fragment instance. Without it, a recreated
        /// view would convert already converted values again.
        /// </summary>
        private bool _setUpImageSize = true;
        protected override int LayoutId => Resource.Layout.fragment_offers;
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                // This runs before base.OnCreateView, so any bindings created there read the pixel
                // values. For example, at a density of 2, a height of 100 becomes 200.
                ViewModel.CloudinaryOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.CloudinaryOptions.Height);
                ViewModel.CloudinaryOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.CloudinaryOptions.Width);
            }
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
