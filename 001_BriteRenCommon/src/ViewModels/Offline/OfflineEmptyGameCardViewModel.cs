/*
 * Tracks whether the internet is reachable, but only while the card's view is on screen. On
 * appearing it reads the current state from the connectivity service and subscribes to changes. On
 * disappearing it unsubscribes, so the flag stops updating while the view is hidden.
 */
using MvvmCross.Core.Navigation;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Services;

namespace BriteRen.Common.ViewModels.Offline
{
	public class OfflineEmptyGameCardViewModel : BaseViewModel<ViewModelParameterBase>
	{
		#region properties
		private IConnectivityService _connectivityService;

		/// <summary>
		/// Starts as true, so the connected state shows until the view first appears.
		/// </summary>
		private bool _isConnectedToInternet = true;

		public bool IsConnectedToInternet
		{
			get { return _isConnectedToInternet; }
			set { SetProperty(ref _isConnectedToInternet, value); }
		}
		#endregion
		public OfflineEmptyGameCardViewModel(
			IMvxNavigationService navigationService,
			IUserInteractionService userInteractionService,
			IPushNotificationService pushNotificationService,
			IPlatformService platformService,
			IConnectivityService connectivityService, IAnalyticsService analyticsService)
			: base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
		{
			_connectivityService = connectivityService;
		}

		#region event handlers

		public override void ViewAppeared()
		{
			base.ViewAppeared();
			IsConnectedToInternet = _connectivityService.HasInternetConnection;
			_connectivityService.InternetConnectionChanged += ConnectionChanged;
		}

		public override void ViewDisappearing()
		{
			// Removing the handler before the base teardown leaves the service with no reference
			// to a hidden view; ViewAppeared adds it again on each appearance.
			_connectivityService.InternetConnectionChanged -= ConnectionChanged;
			base.ViewDisappearing();
		}

		private void ConnectionChanged(object sender, bool isConnected)
		{
			IsConnectedToInternet = isConnected;
		}
		#endregion
	}
}
