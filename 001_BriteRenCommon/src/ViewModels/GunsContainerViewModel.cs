/*
 * A view model with no state, commands or logic of its own: its constructor only forwards the
 * navigation, interaction, push, platform and analytics services to BaseViewModel, and it takes
 * the general ViewModelParameterBase as its navigation parameter.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Resources;
using BriteRen.Common.Models;
using BriteRen.Common.Enum;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Guns;
using MvvmCross;
using BriteRen.Common.Services;
using BriteRen.Common.Helpers;
namespace BriteRen.Common.ViewModels
{
    public class GunsContainerViewModel : BaseViewModel<ViewModelParameterBase>
    {
        public GunsContainerViewModel(IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
        }
    }
}
