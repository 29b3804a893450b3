/*
 * Hosts the onboarding pages in a view pager with a tab-layout page indicator. It reports each
 * newly selected page position to the view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading.Cross;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Droid.Views.SignIn.Adapter;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentation(typeof(SignInContainerViewModel), Resource.Id.content_frame, true)]
    [Register("briteren.droid.views.OnBoardFragment")]
    public class OnBoardFragment : BaseFragment<OnBoardViewModel>
    {
        private ViewPager _viewPager;
        
        protected override int LayoutId => Resource.Layout.fragment_onboard_container;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
            _viewPager.PageSelected += (sender, e) =>
            {
                ViewModel.CurrentPageId = e.Position;
            };

            // Keeps up to three pages on each side of the current one alive, so swiping back and
            // forth does not rebuild them.
            _viewPager.OffscreenPageLimit = 3;

            var pagerAdapter = new OnBoardViewPagerAdapter(Context, LayoutInflater);
            _viewPager.Adapter = pagerAdapter;
            TabLayout pageIndicator = view.FindViewById<TabLayout>(Resource.Id.tabs);
            // Builds the indicator tabs from the adapter's pages and keeps the selection in step
            // with the pager.
            pageIndicator.SetupWithViewPager(_viewPager);
            
            return view;
        }
    }
}
