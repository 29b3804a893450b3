/*
 * A view model with no state or behaviour of its own, taking the generic ViewModelParameterBase as
 * its navigation parameter and passing its five services straight to BaseViewModel.
 */
using MvvmCross.Core.Navigation;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class ExploreDetailsContainerViewModel : BaseViewModel<ViewModelParameterBase>
    {
        /// <summary>
        /// The injected services are only forwarded to the base class, and none are stored here.
        /// </summary>
        public ExploreDetailsContainerViewModel(IMvxNavigationService navigationService,
                                              IUserInteractionService userInteractionService,
                                              IPushNotificationService pushNotificationService,
                                              IPlatformService platformService,
                                              IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }
    }
}
