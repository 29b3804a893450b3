/*
 * Backs the forgot-password screen: Prepare prefills Email from the login screen's input, and the
 * reset command sends a reset email for it. A blank email gets an alert and no service call is
 * made. On success, an alert is shown whose callback goes back. A ResetPasswordException is logged
 * as an analytics error and shown as a server error alert. IsBusy is raised around the service
 * call and cleared in finally whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel<ForgotPasswordViewModel.Parameters>
    {
        private readonly IAuthenticationService _authenticationService;

        private string _email;
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public IMvxAsyncCommand ResetEmailCommand => new MvxAsyncCommand(HandleResetButtonClickAsync);

        public ForgotPasswordViewModel(
            IAuthenticationService authenticationService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
        }

        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                // Assigned through the property rather than the field, so a bound input is
                // notified of the prefilled value.
                Email = parameter.UserInputedEmail;
            }
        }

        public override void ViewAppeared()
        {
            IgnorePushNotifications = true;
            base.ViewAppeared();
        }

        private async Task HandleResetButtonClickAsync()
        {
            // Whitespace-only input counts as blank, so no request is sent for it.
            if (string.IsNullOrWhiteSpace(Email))
            {
                UserInteractionService.ShowAlert(ErrorResources.ErrorForgotPasswordTitle, ErrorResources.ErrorForgotPasswordMessage);
            }
            else
            {
                try
                {
                    IsBusy = true;
                    await _authenticationService.SendResetPasswordEmailAsync(Email);
                    AnalyticsService.TrackEvent("ForgotPassword", new Dictionary<string, string> { { "ResetPassword", "Successful" } });
                    // OnGoBackAsync runs only when the alert invokes its callback, so the screen
                    // stays open until then.
                    UserInteractionService.ShowAlert(MessageResources.ForgotPasswordResetTitle, MessageResources.ForgotPasswordResetDescription, async () => await OnGoBackAsync());
                }
                catch (ResetPasswordException e)
                {
                    var properties = new Dictionary<string, string> { { "ForgotPassword", "HandleResetButtonClickAsync ResetPasswordException" } };
                    AnalyticsService.TrackError(e, properties);
                    UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                }
                finally
                {
                    // This runs after success, after the caught exception, and when any other
                    // exception escapes, so the busy state is always cleared when this method
                    // ends.
                    IsBusy = false;
                }
            }
        }

        public class Parameters
        {
            public string UserInputedEmail { get; set; }
        }
    }
}
