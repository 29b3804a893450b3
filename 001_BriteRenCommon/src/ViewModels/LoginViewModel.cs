/*
 * Backs the login screen: the username and password fields feed LoginButtonEnabled, and the login
 * command authenticates with them and routes by the result. A user with a normal password finishes
 * the current flow and goes to the main screen. A temporary-password user is sent to the
 * create-new-password screen with the credentials just entered. A null user or an
 * AuthenticationException clears the password and sets ShowPasswordError. The forgot-password
 * command passes the entered username on to that screen.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Presenters;
using System.Threading.Tasks;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Resources;
using System.Collections.Generic;

namespace BriteRen.Common.ViewModels
{
    public class LoginViewModel : BaseViewModel<ViewModelParameterBase>
    {
        private readonly IAuthenticationService _authenticationService;

        private string _username;
        public string Username
        {
            // Reads are lowercased using the current culture, while the stored field keeps what
            // was typed. So authentication, the create-new-password email and the forgot-password
            // prefill all receive the lowercased value.
            get => _username?.ToLower();
            set
            {
                SetProperty(ref _username, value);
                RaisePropertyChanged(() => LoginButtonEnabled);
            }
        }

        private string _password;
        public string Password
        {
            get => _password;
            set
            {
                SetProperty(ref _password, value);
                RaisePropertyChanged(() => LoginButtonEnabled);
                // Typing a new password hides the error flag set by a failed login.
                ShowPasswordError = false;
            }
        }

        private bool _showPasswordError;
        public bool ShowPasswordError
        {
            get => _showPasswordError;
            set => SetProperty(ref _showPasswordError, value);
        }

        private string _debugVersionMessage;
        public string DebugVersionMessage
        {
            get => _debugVersionMessage;
            set
            {
                SetProperty(ref _debugVersionMessage, value);
                RaisePropertyChanged(() => ShowDebugMessage);
            }
        }
        public bool ShowDebugMessage => !string.IsNullOrWhiteSpace(DebugVersionMessage);

        public bool LoginButtonEnabled => !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password);

        public IMvxAsyncCommand LoginCommand => new MvxAsyncCommand(HandleLoginClickedAsync);

        public IMvxCommand ForgotPasswordCommand => new MvxCommand(HandleForgotPasswordClick);

        public LoginViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService,
            IAuthenticationService authenticationService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;

            // Demo builds show no version text; otherwise ServicesResources.Debug is formatted
            // with the platform version number. Assigning through the property also raises
            // ShowDebugMessage.
            DebugVersionMessage = SharedConfig.Instance.IsDemo
                    ? string.Empty
                    : string.Format(ServicesResources.Debug, platformService.GetVersionNumber());
        }

        public override void ViewAppeared()
        {
            IgnorePushNotifications = true;
            base.ViewAppeared();
        }

        private async Task HandleLoginClickedAsync()
        {
            try
            {
                IsBusy = true;
                var user = await _authenticationService.AuthenticateAsync(Username, Password);
                // Busy is cleared as soon as the call returns, before any navigation or alert, so
                // the busy state does not cover what follows.
                IsBusy = false;
                if (user != null)
                {
                    if (!user.IsTempPassword)
                    {
                        ChangePresentation(new FinishCurrentFlowPresentationHint());
                        AnalyticsService.TrackEvent("Login", new Dictionary<string, string> { { "Not Temp Password", "Navigate to Main Screen" } });
                        await NavigationService.Navigate<MainScreenViewModel>();
                    }
                    else
                    {
                        AnalyticsService.TrackEvent("Login", new Dictionary<string, string> { { "Temp Password", "Navigate to Create New Password Screen" } });
                        // The parameters capture Username and Password before the fields are
                        // cleared below. The next screen therefore gets the entered credentials
                        // while the login fields are emptied.
                        await NavigationService.Navigate<CreateNewPasswordViewModel, CreateNewPasswordViewModel.Parameters>(new CreateNewPasswordViewModel.Parameters { Email = Username, TempPassword = Password });
                        Password = string.Empty;
                        Username = string.Empty;
                    }
                }
                else
                {
                    LoginFailed();
                    AnalyticsService.TrackEvent("Login", new Dictionary<string, string> { { "Incorrect Credentials", Username } });
                    UserInteractionService.ShowAlert(ErrorResources.EmailPasswordIncorrectTitle, ErrorResources.EmailPasswordIncorrectMessage);
                }
            }
            catch (AuthenticationException e)
            {
                LoginFailed();
                var properties = new Dictionary<string, string> { { "Login", "HandleLoginClickedAsync AuthenticationException" } };
                AnalyticsService.TrackError(e, properties);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
        }

        /// <summary>
        /// Order matters here. Clearing Password goes through its setter, which sets
        /// ShowPasswordError to false, so the flag must be set true afterwards or it would be
        /// cleared again.
        /// </summary>
        private void LoginFailed()
        {
            IsBusy = false;
            Password = string.Empty;
            ShowPasswordError = true;
        }

        private void HandleForgotPasswordClick()
        {
            Password = string.Empty;
            var parameters = new ForgotPasswordViewModel.Parameters() { UserInputedEmail = Username };
            // The navigation task is not awaited, so the analytics event is tracked as soon as
            // navigation starts.
            NavigationService.Navigate<ForgotPasswordViewModel, ForgotPasswordViewModel.Parameters>(parameters);
            AnalyticsService.TrackEvent("Login", new Dictionary<string, string> { { "Click", "ForgotPasswordButton" } });
        }
    }
}
