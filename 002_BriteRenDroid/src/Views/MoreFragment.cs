/*
 * Fourth tab of the main screen. It converts the avatar size to pixels once and loads view model
 * data when the pager selects it, ignoring calls while a load runs. It also turns off user push
 * notifications when the view model raises TurnOffPushNotifications.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using UrbanAirship;
using BriteRen.Droid.Extensions;

namespace BriteRen.Droid.Views
{
    [MvxFragmentPresentation(typeof(MainScreenViewModel), Resource.Id.ViewPager, true)]
    public class MoreFragment : BaseFragment<MoreViewModel>, IOnPageSelectedHandler
    {
        /// <summary>
        /// OnCreateView can run again when the view is rebuilt; without this flag 40 dp at density
        /// 2 would become 80 px, then 160.
        /// </summary>
        bool _setUpImageSize = true;
        bool _loadingData;

        protected override int LayoutId => Resource.Layout.screen_more;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            if (_setUpImageSize)
            {
                _setUpImageSize = false;
                ViewModel.AvatarOptions.Height = (int)Context.ConvertDpToPixels(ViewModel.AvatarOptions.Height);
                ViewModel.AvatarOptions.Width = (int)Context.ConvertDpToPixels(ViewModel.AvatarOptions.Width);
            }

            ViewModel.TurnOffPushNotifications += delegate {
                UrbanAirship.UAirship.Shared().PushManager.UserNotificationsEnabled = false;
            };

            return view;
        }

        public async Task LoadData()
        {
            // The flag is set before the await and cleared after, so repeated scroll-driven calls
            // return at once while InitialLoad runs.
            if (!_loadingData)
            {
                _loadingData = true;
                await ViewModel.InitialLoad();
                _loadingData = false;
            }
        }
    }
}
