/*
 * Runs the startup check when the sign-in container appears. It first applies the stored analytics
 * preference, then asks the authentication service for a token. It routes to the main screen when
 * an access token exists and to onboarding otherwise. Loading stays true for the whole check and
 * is reset in finally. An AuthenticationException from the token lookup is logged, shown as a
 * server error alert, and followed by navigation to onboarding.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using System;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using Xamarin.Essentials;
using System.Collections.Generic;
using BriteRen.Common.Enum;
// Xamarin.Essentials has a DeviceType of its own.
using DeviceType = BriteRen.Common.Enum.DeviceType;

namespace BriteRen.Common.ViewModels
{
    public class SignInContainerViewModel : BaseViewModel<ViewModelParameterBase>
    {
        /// <summary>
        /// Key under which the analytics opt-in is stored in Xamarin.Essentials Preferences.
        /// </summary>
        private const string AnalyticsPreference = "AnalyticsPreference";

        public Action<bool> ToogleUxCamRecorder;

        private readonly IAuthenticationService _authenticationService;
        private readonly IPlatformService _platformService;

        private bool _loading;
        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        public SignInContainerViewModel(
            IAuthenticationService authenticationService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _platformService = platformService;
        }

        /// <summary>
        /// Declared async void because it overrides a void lifecycle method.
        /// </summary>
        public override async void ViewAppeared()
        {
            IgnorePushNotifications = true;
            base.ViewAppeared();
            try
            {
                Loading = true;

                // Any failure while reading or applying the preference is swallowed, so the token
                // check below still runs.
                try
                {
                    // The preference defaults to false, so analytics is disabled until a value of
                    // true has been stored.
                    bool analyticsPreference = Preferences.Get(AnalyticsPreference, false);
                    await AnalyticsService.SetEnabledAsync(analyticsPreference);
                }
                catch (Exception)
                {
                }

                var token = await _authenticationService.GetTokenAsync();
                // A null token and a token whose AccessToken is null are treated alike: both lead
                // to onboarding.
                if (token?.AccessToken == null)
                {
                    AnalyticsService.TrackEvent("SignInContainer", new Dictionary<string, string> { { "Auto Login", "Failed navigate to On Board Screen" } });
                    await NavigationService.Navigate<OnBoardViewModel>();
                }
                else
                {
                    // The presentation hint is issued only on iOS; other platforms navigate to the
                    // main screen without it.
                    if (_platformService.DeviceOS() == DeviceType.iOS)
                    {
                        ChangePresentation(new FinishCurrentFlowPresentationHint());
                    }
                    AnalyticsService.TrackEvent("SignInContainer", new Dictionary<string, string> { { "Auto Login", "Successful navigate to Main Screen" } });
                    await NavigationService.Navigate<MainScreenViewModel>();
                }
            }
            catch (AuthenticationException e)
            {
                var properties = new Dictionary<string, string> { { "SignInContainer", "ViewAppeared AuthenticationException" } };
                AnalyticsService.TrackError(e, properties);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                // ShowAlert is not awaited, so navigation to onboarding starts right after the
                // alert is requested.
                await NavigationService.Navigate<OnBoardViewModel>();
            }
            finally
            {
                Loading = false;
            }
        }
    }
}
