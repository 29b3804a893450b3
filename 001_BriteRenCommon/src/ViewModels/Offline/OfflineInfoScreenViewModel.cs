/*
 * A screen model with no state or commands of its own that only hands its services to the base
 * view model. The gallery item's offline info command opens it.
 */
using MvvmCross.Core.Navigation;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Services;

namespace BriteRen.Common.ViewModels.Offline
{
	public class OfflineInfoScreenViewModel : BaseViewModel<ViewModelParameterBase>
	{
		public OfflineInfoScreenViewModel(
			IMvxNavigationService navigationService,
			IUserInteractionService userInteractionService,
			IPushNotificationService pushNotificationService,
			IPlatformService platformService,
			IAnalyticsService analyticsService)
			: base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
		{
		}
	}
}
