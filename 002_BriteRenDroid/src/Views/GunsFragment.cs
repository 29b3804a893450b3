/*
 * Shows the guns screen in the main screen's fragment container and slides a pending-invitations
 * banner open or shut. OnCreateView converts the view model's image sizes from dp to pixels once,
 * finds the banner, two recycler views and the progress bar, then binds ShowBanner to the view
 * model's ShowPendingInvitationsBanner. The ShowBanner setter starts a 300 ms integer animator
 * with this fragment as listener, and OnAnimationUpdate writes each animated value into the
 * banner's layout height. LoadData asks the view model for gun data only while it is not already
 * loading.
 */
using Android.App;
using Android.Animation;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using System;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Views.CustomComponents;
using System.Threading.Tasks;
using MvvmCross.Plugins.Visibility;
using Android.Graphics;
using Android.Views;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentation(
        typeof(MainScreenViewModel),
        Resource.Id.load_fragment_container,
        true)]
    [Register("GunsFragment")]
    public class GunsFragment : BaseFragment<GunsViewModel>, ValueAnimator.IAnimatorUpdateListener, IOnPageSelectedHandler
    {
        protected override int LayoutId => Resource.Layout.guns_fragment;

        private int _originalBannerHeight;
        private LinearLayout _bannerView;
        private ProgressBar _progressBar;
        private bool _showBanner;
        /// <summary>
        /// Starts true so the dp-to-pixel conversion runs on the first OnCreateView only; the view
        /// can be rebuilt for the same fragment, and converting again would scale the stored sizes
        /// a second time.
        /// </summary>
        private bool _setUpImageSize = true;

        public bool ShowBanner
        {
            get => _showBanner;
            set
            {
                _showBanner = value;
                // The height to end at is the full banner height when showing and 0 when hiding;
                // the animation starts from the other end, so showing runs from 0 up to the full
                // height and hiding runs back down to 0.
                int currentHeight = _showBanner ? _originalBannerHeight : 0;
                int newHeight = _showBanner ? 0 : _originalBannerHeight;

                // Skips the animation when the banner already has the target height, e.g. setting
                // false while the banner is already at 0.
                if (currentHeight != _bannerView.Height)
                {
                    ValueAnimator valueAnimator = ValueAnimator.OfInt(newHeight, currentHeight);
                    valueAnimator.SetDuration(300);
                    valueAnimator.AddUpdateListener(this);
                    valueAnimator.Start();
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = base.OnCreateView(inflater, container, savedInstanceState);
            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.SyndicateOptions.Height = (int)this.Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Height);
                ViewModel.SyndicateOptions.Width = (int)this.Context.ConvertDpToPixels(ViewModel.SyndicateOptions.Width);
                ViewModel.GunOptions.Height = (int)this.Context.ConvertDpToPixels(ViewModel.GunOptions.Height);
                ViewModel.GunOptions.Width = (int)this.Context.ConvertDpToPixels(ViewModel.GunOptions.Width);
                // Full banner height, 50 dp in pixels, used as the open end of the animation.
                _originalBannerHeight = (int)this.Context.ConvertDpToPixels(50);
            }

            _bannerView = rootView.FindViewById<LinearLayout>(Resource.Id.banner_layout);

            var gunRecyclerView = rootView.FindViewById<MvxExpandableHeightRecyclerView>(Resource.Id.gunRecyclerView);
            gunRecyclerView.Expanded = true;

            var syndicateRecyclerView = rootView.FindViewById<MvxExpandableHeightRecyclerView>(Resource.Id.syndicateRecyclerView);
            syndicateRecyclerView.Expanded = true;

            _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.progressBar);
            SetupProgressStyle();

            // The binding is applied last because the ShowBanner setter reads _bannerView and
            // _originalBannerHeight, which must be set by then.
            var set = this.CreateBindingSet<GunsFragment, GunsViewModel>();
            set.Bind(this)
                .For(x => x.ShowBanner)
                .To(vm => vm.ShowPendingInvitationsBanner);

            set.Apply();
            return rootView;
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            var value = (int)animation.AnimatedValue;

            // Changing the layout params alone does not resize the view; RequestLayout makes the
            // new height take effect.
            _bannerView.LayoutParameters.Height = value;
            _bannerView.RequestLayout();
        }

        public async Task LoadData()
        {
            if (ViewModel.Loading == false)
            {
                await ViewModel.LoadGunData();
            }
        }

        private void SetupProgressStyle()
        {
            // Mutate gives this progress bar its own drawable state so the black tint does not
            // spread to other views sharing the same drawable.
            var indeterminateDrawable = _progressBar.IndeterminateDrawable.Mutate();
            indeterminateDrawable.SetColorFilter(Color.Black, PorterDuff.Mode.SrcIn);
        }

    }
}
