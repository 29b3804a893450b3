/*
 * Backs the shooting directory screen and holds no state or commands of its own; it only passes
 * the shared navigation, interaction, push, platform and analytics services to the base view
 * model.
 */
using MvvmCross.Core.Navigation;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels.More
{
    /// <summary>
    /// Shooting directory; its content is all in the view's layout.
    /// </summary>
    public class DirectoryViewModel : BaseViewModel<ViewModelParameterBase>
    {
        public DirectoryViewModel(IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }
    }
}
