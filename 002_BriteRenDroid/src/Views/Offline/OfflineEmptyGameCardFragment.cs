/*
 * Offline screen for creating a game card, showing a banner while the device has no internet
 * connection. OnCreateView finds the banner and subscribes to the view model's PropertyChanged, so
 * later connectivity changes animate the banner in or out. OnResume covers the state at arrival by
 * showing the banner at once if already offline.
 */
using System.ComponentModel;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Views.Attributes;
using BriteRen.Common.ViewModels;
using BriteRen.Common.ViewModels.Offline;
using BriteRen.Droid.Extensions;
using BriteRen.Droid.Helpers;

namespace BriteRen.Droid.Views.Offline
{
    [Register("OfflineEmptyGameCardFragment")]
    [MvxFragmentPresentation(typeof(ShootsContainerViewModel), Resource.Id.content_frame, true,
        int.MinValue, Resource.Animation.slide_out_to_right,
        Resource.Animation.slide_in_from_left, int.MinValue)]
    public class OfflineEmptyGameCardFragment : BaseFragment<OfflineEmptyGameCardViewModel>
    {
        private View _view;
        private TextView _offlineBannerView;

        protected override int LayoutId => Resource.Layout.fragment_offline_create_gamecard;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _view = view;
            
            _offlineBannerView = view.FindViewById<TextView>(Resource.Id.offline_banner_text);

            // Removing before adding keeps a single subscription when OnCreateView runs again for
            // the same view model, so one change never fires the handler twice.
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
            if (args.PropertyName == nameof(OfflineEmptyGameCardViewModel.IsConnectedToInternet))
            {
                // A 300 duration fades the banner in when the connection drops and out when it
                // returns.
                _offlineBannerView.AnimateViewVisibility(!ViewModel.IsConnectedToInternet, 300);
            }
        }

        private void SetupOfflineBanner()
        {
            // Acts only when offline: a duration of 0 shows the banner instantly, while when
            // online the banner keeps whatever visibility it already had.
            if (!ViewModel.IsConnectedToInternet)
            {
                _offlineBannerView.AnimateViewVisibility(!ViewModel.IsConnectedToInternet, 0);
            }
        }
    }
}
