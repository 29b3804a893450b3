/*
 * Backs the screen where a user who signed in with a temporary password chooses a new one. Prepare
 * stores the email and temporary password passed in from login. The two bound password fields
 * drive a chain of computed validation properties, and CanCreateNewPassword gates the command. The
 * command sends the email, new password and temporary password to the authentication service, then
 * finishes the current flow and opens the main screen. If that call throws
 * CreateNewPasswordException, it shows a server error alert instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class CreateNewPasswordViewModel : BaseViewModel<CreateNewPasswordViewModel.Parameters>
    {
        private readonly IAuthenticationService _authenticationService;

        /// <summary>
        /// These two fields are set only in Prepare. If Prepare gets a null parameter they stay
        /// null and are sent as null to CreateNewPassword.
        /// </summary>
        private string _email;
        private string _tempPassword;
        private string _password;
        private string _repeatPassword;

        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                // SetProperty notifies only for Password itself, so each computed property that
                // reads Password is raised by hand.
                RaisePropertyChanged(() => CanCreateNewPassword);
                RaisePropertyChanged(() => ShowPasswordErrorBorder);
                // The repeat-field error depends on Password only through the mismatch check. That
                // check is false while RepeatPassword is blank, so the notification is skipped
                // then.
                if (!string.IsNullOrWhiteSpace(RepeatPassword))
                {
                    RaisePropertyChanged(() => ShowRepeatPasswordErrorMessage);
                    RaisePropertyChanged(() => RepeatPasswordErrorMessage);
                }
            }
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set
            {
                SetProperty(ref _repeatPassword, value);
                RaisePropertyChanged(() => CanCreateNewPassword);
                RaisePropertyChanged(() => ShowRepeatPasswordErrorMessage);
                RaisePropertyChanged(() => RepeatPasswordErrorMessage);
            }
        }

        public bool ShowPasswordErrorBorder => ValidationHelper.ValidateFieldLengthIsLessThan(Password, 6);

        /// <summary>
        /// string.Equals is ordinal and case-sensitive, so "Secret1" and "secret1" count as a
        /// mismatch. A blank or whitespace-only repeat never counts as a mismatch.
        /// </summary>
        public bool RepeatPasswordDoNotMatch => !string.IsNullOrWhiteSpace(RepeatPassword) && !string.Equals(Password, RepeatPassword);

        public bool RepeatPasswordNotLongEnough => ValidationHelper.ValidateFieldLengthIsLessThan(RepeatPassword, 6);

        public bool ShowRepeatPasswordErrorMessage => RepeatPasswordNotLongEnough || RepeatPasswordDoNotMatch;

        public string RepeatPasswordErrorMessage
        {
            get
            {
                // The length message takes priority. When the helper flags RepeatPassword, that
                // message is returned even if the two values also differ. string.Empty is returned
                // when neither check applies.
                if (RepeatPasswordNotLongEnough)
                {
                    return ErrorResources.PasswordNotLongEnough;
                }

                if (RepeatPasswordDoNotMatch)
                {
                    return ErrorResources.PasswordDoNotMatch;
                }

                return string.Empty;
            }
        }

        public bool CanCreateNewPassword => !ShowPasswordErrorBorder && !ShowRepeatPasswordErrorMessage;

        /// <summary>
        /// A new command is built on every read. Its can-execute callback reads
        /// CanCreateNewPassword at the moment it is queried.
        /// </summary>
        public IMvxAsyncCommand CreateNewPasswordCommand => new MvxAsyncCommand(HandleCreateNewPasswordAsync, () => CanCreateNewPassword);

        public override void Prepare(CreateNewPasswordViewModel.Parameters parameter)
        {
            if (parameter != null)
            {
                _email = parameter.Email;
                _tempPassword = parameter.TempPassword;
            }
        }

        public CreateNewPasswordViewModel(
            IAuthenticationService authenticationService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
        }

        public override void ViewAppeared()
        {
            IgnorePushNotifications = true;
            base.ViewAppeared();
        }

        /// <summary>
        /// Only CreateNewPasswordException is caught here; any other exception from the service
        /// call propagates to the command. On success, the analytics event, the presentation hint
        /// and the navigation run in that order.
        /// </summary>
        private async Task HandleCreateNewPasswordAsync()
        {
            try
            {
                await _authenticationService.CreateNewPassword(_email, Password, _tempPassword);
                AnalyticsService.TrackEvent("CreateNewPassword", new Dictionary<string, string> { { "New Password Created", "Navigate to Main Screen" } });

                ChangePresentation(new FinishCurrentFlowPresentationHint());
                await NavigationService.Navigate<MainScreenViewModel>();
            }
            catch (CreateNewPasswordException e)
            {
                var properties = new Dictionary<string, string> { { "CreateNewPassword", "HandleCreateNewPasswordAsync CreateNewPasswordException" } };
                AnalyticsService.TrackError(e, properties);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
        }

        public class Parameters
        {
            public string Email;
            public string TempPassword;
        }
    }
}
