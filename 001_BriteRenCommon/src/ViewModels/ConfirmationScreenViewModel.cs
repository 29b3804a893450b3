/*
 * Stores which confirmation to show, taken from the navigation parameter. On close it tells
 * listening lists to reload, then ends the current flow.
 */
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.Messages;
using BriteRen.Common.Presenters;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Last screen of the shoot, recommend and gun-invite flows. Without parameters it confirms a
    /// shoot. Leaving it ends the whole flow and asks the lists behind it to reload.
    /// </summary>
    public class ConfirmationScreenViewModel : BaseViewModel<ConfirmationScreenViewModel.Parameters>
    {
        /// <summary>
        /// Set by the screen that opens this one, to choose which confirmation is shown.
        /// </summary>
        public class Parameters
        {
            public ConfirmationScreenType ConfirmationScreenType { get; set; }
        }

        private readonly IMvxMessenger _messenger;
        private ConfirmationScreenType _confirmationScreenType;

        public ConfirmationScreenType ConfirmationScreenType
        {
            get => _confirmationScreenType;
            set => SetProperty(ref _confirmationScreenType, value);
        }

        public ConfirmationScreenViewModel(
            IMvxMessenger messenger,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
        }

        public override void Prepare(Parameters parameter)
        {
            // Without a parameter, the type keeps the enum's default value.
            if (parameter != null)
            {
                ConfirmationScreenType = parameter.ConfirmationScreenType;
            }
        }

        public override Task OnCloseAsync()
        {
            // Published before the flow is finished; subscribers receive it with this view model
            // as the sender.
            _messenger.Publish(new ReloadDataMessage(this));
            // Ends the whole current flow, not just this screen, through the hint's type.
            ChangePresentation(new FinishCurrentFlowPresentationHint());
            // Nothing here is awaited, so an already completed task is returned.
            return Task.FromResult(0);
        }
    }
}
