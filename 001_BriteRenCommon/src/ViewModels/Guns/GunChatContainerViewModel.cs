/*
 * A chat container view model with no behaviour of its own. It takes the navigation,
 * user-interaction, push-notification, platform and analytics services and passes them all
 * unchanged to BaseViewModel, with ViewModelParameterBase as its parameter type.
 */
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using MvvmCross.Core.Navigation;

namespace BriteRen.Common.ViewModels.Guns
{
    public class GunChatContainerViewModel : BaseViewModel<ViewModelParameterBase>
    {
        public GunChatContainerViewModel(
           IMvxNavigationService navigationService,
           IUserInteractionService userInteractionService,
           IPushNotificationService pushNotificationService,
           IPlatformService platformService,
           IAnalyticsService analyticsService)
           : base(navigationService, userInteractionService, pushNotificationService,
                 platformService, analyticsService)
        {
        }
    }
}
