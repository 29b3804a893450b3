using MvvmCross.Core.Navigation;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Container screen for the More flows; it has no state of its own.
    /// </summary>
    public class MoreContainerViewModel : BaseViewModel<ViewModelParameterBase>
    {
        public MoreContainerViewModel(IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }
    }
}
