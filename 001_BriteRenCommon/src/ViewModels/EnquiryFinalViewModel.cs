/*
 * Shows the outcome screen after an enquiry or feedback is sent. Prepare copies the Sent and
 * IsFeedback flags from the navigation parameter. Each text property then picks one of three
 * resource strings: enquiry success, feedback success or failure. The confirm button ends the
 * whole flow on success; on failure it closes only this screen.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class EnquiryFinalViewModel : BaseViewModel<EnquiryFinalViewModel.Parameters>
    {
        /// <summary>
        /// Backing fields; HandleConfirmButtonClick reads _isSend directly.
        /// </summary>
        bool _isSend;
        bool _isFeedback;
        public bool IsSend
        {
            get => _isSend;
            set
            {
                // Changing the flag re-raises the texts that depend on it.
                SetProperty(ref _isSend, value);
                RaisePropertyChanged(() => StatusTitle);
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => ButtonText);
            }
        }

        public bool IsFeedback
        {
            get => _isFeedback;
            set
            {
                SetProperty(ref _isFeedback, value);
                RaisePropertyChanged(() => StatusTitle);
                RaisePropertyChanged(() => Description);
                RaisePropertyChanged(() => ButtonText);
            }
        }

        /// <summary>
        /// For example, Sent true with IsFeedback false gives ShootTitleEnquirySend, Sent true with
        /// IsFeedback true gives FeedbackSuccessTopbarTitle, and Sent false gives
        /// ShootTitleEnquiryFailed.
        /// </summary>
        public string StatusTitle => UpdateTextAccordingly(IsSend, IsFeedback,
            StringResources.ShootTitleEnquirySend,
            StringResources.FeedbackSuccessTopbarTitle,
            StringResources.ShootTitleEnquiryFailed);

        public string UnderImageTitle => UpdateTextAccordingly(IsSend, IsFeedback,
            StringResources.EnquirySendTitle,
            StringResources.FeedbackSuccessTitle,
            StringResources.EnquiryFailedTitle);

        public string Description => UpdateTextAccordingly(IsSend, IsFeedback,
            StringResources.EnquirySendDescription,
            StringResources.FeedbackSuccessSubtitle,
            StringResources.EnquiryFailedDescription);

        public string ButtonText => UpdateTextAccordingly(IsSend, IsFeedback,
            StringResources.EnquirySendButtonText,
            StringResources.FeedbackSuccessButton,
            StringResources.EnquiryFailedButtonText);

        #region Commands
        public IMvxCommand ConfirmButtonCommand => new MvxCommand(HandleConfirmButtonClick);
        #endregion

        public EnquiryFinalViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(
                  navigationService,
                  userInteractionService,
                  pushNotificationService,
                  platformService,
                  analyticsService)
        {
        }

        void HandleConfirmButtonClick()
        {
            if (_isSend)
            {
                // On success, a presentation hint finishes the current flow rather than returning
                // to the previous screen.
                NavigationService.ChangePresentation(new FinishCurrentFlowPresentationHint());
                return;
            }

            // On failure, only this screen closes, with the default bool result false.
            CloseCommand.ExecuteAsync();
        }

        /// <summary>
        /// The feedback flag matters only when screenStatus is true. Sent false with IsFeedback
        /// true still returns failedString.
        /// </summary>
        string UpdateTextAccordingly(bool screenStatus, bool IsFeedback, string enquiryString, string feedbackString, string failedString)
        {
            if (screenStatus)
            {
                if (IsFeedback)
                    return feedbackString;
                else
                    return enquiryString;
            }
            return failedString;
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves both flags false, so the failure texts are shown.
            if (parameter != null)
            {
                IsSend = parameter.Sent;
                IsFeedback = parameter.IsFeedback;
            }
        }

        /// <summary>
        /// Navigation parameter: Sent selects success or failure, and IsFeedback selects feedback
        /// or enquiry wording on success.
        /// </summary>
        public class Parameters
        {
            public bool Sent { get; set; }
            public bool IsFeedback { get; set; }
        }
    }
}
