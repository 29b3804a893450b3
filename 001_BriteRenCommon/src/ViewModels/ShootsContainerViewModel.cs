/*
 * Mirrors the device's internet connection into IsConnectedToInternet, but only while the view is
 * shown. ViewAppeared reads the current state and then subscribes to change events, and
 * ViewDisappearing unsubscribes.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;

using BriteRen.Common.Enum;
using BriteRen.Common.ViewModels.Guns;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class ShootsContainerViewModel : BaseViewModel<ViewModelParameterBase>
    {
        private readonly IConnectivityService _connectivityService;
        /// <summary>
        /// False until ViewAppeared reads the real state.
        /// </summary>
        private bool _isConnectedToInternet;
        public bool IsConnectedToInternet
        {
            get => _isConnectedToInternet;
            set
            {
                SetProperty(ref _isConnectedToInternet, value);
            }
        }

        public ShootsContainerViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService,
            IConnectivityService connectivityService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _connectivityService = connectivityService;

        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Reading the state before subscribing gives the right value even if no change event
            // follows.
            IsConnectedToInternet = _connectivityService.HasInternetConnection;
            _connectivityService.InternetConnectionChanged += ConnectionChanged;
        }

        public override void ViewDisappearing()
        {
            // Detaching the handler stops updates while the view is hidden and stops the service's
            // event from keeping a reference to this view model.
            _connectivityService.InternetConnectionChanged -= ConnectionChanged;
            base.ViewDisappearing();
        }

        private void ConnectionChanged(object sender, bool isConnected)
        {
            IsConnectedToInternet = isConnected;
        }
    }

}
