using MvvmCross.Core.Navigation;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Fixes the result type to bool, which is what OnCloseAsync in AlertsViewModel returns through
    /// the close call.
    /// </summary>
    public abstract class BaseListViewModel<TItemViewModel, TParameter> : BaseListViewModel<TItemViewModel, TParameter, bool> where TItemViewModel : BaseItemViewModel
    {
        public BaseListViewModel(IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }
    }
}
