/*
 * Backs the onboarding screen. CurrentPageId selects one of three title and description pairs from
 * two lookup tables. Two commands each log an analytics click and open either the signup or the
 * login screen.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using System.Collections.Generic;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    public class OnBoardViewModel : BaseViewModel<ViewModelParameterBase>
    {
        private int _currentPageId;
        public int CurrentPageId
        {
            get => _currentPageId;
            set
            {
                // Title and description are computed from CurrentPageId, so both are raised
                // whenever the page changes.
                SetProperty(ref _currentPageId, value);
                RaisePropertyChanged(() => OnBoardTitle);
                RaisePropertyChanged(() => OnBoardDescription);
            }
        }

        /// <summary>
        /// Valid ids are 0 to 2, the keys of the tables; any other id makes these getters throw
        /// KeyNotFoundException. The default value of 0 shows the first page.
        /// </summary>
        public string OnBoardTitle => _onBoardingViewingToTitle[CurrentPageId];
        public string OnBoardDescription => _onBoardingViewingToDescription[CurrentPageId];

        public IMvxCommand RegisterCommand => new MvxCommand(NavigateToSignupViewModel);

        public IMvxCommand LoginCommand => new MvxCommand(NavigateToLoginViewModel);

        /// <summary>
        /// The resource strings are read once, when the view model is constructed, so each instance
        /// holds the texts current at that moment.
        /// </summary>
        private Dictionary<int, string> _onBoardingViewingToTitle = new Dictionary<int, string>()
        {
            {0, StringResources.OnBoardingScreenOneTitle},
            {1, StringResources.OnBoardingScreenTwoTitle},
            {2, StringResources.OnBoardingScreenThreeTitle}
        };

        private Dictionary<int, string> _onBoardingViewingToDescription = new Dictionary<int, string>()
        {
            {0, StringResources.OnBoardingScreenOneDescription},
            {1, StringResources.OnBoardingScreenTwoDescription},
            {2, StringResources.OnBoardingScreenThreeDescription}
        };

        public OnBoardViewModel(IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {

        }

        public override void ViewAppeared()
        {
            IgnorePushNotifications = true;
            base.ViewAppeared();
        }

        private void NavigateToSignupViewModel()
        {
            AnalyticsService.TrackEvent("OnBoard", new Dictionary<string, string> { { "Click", "Navigate to Signup Sreen" } });
            // Navigation is started without awaiting it, after the click has been tracked.
            NavigationService.Navigate<SignupViewModel>();
        }

        private void NavigateToLoginViewModel()
        {
            AnalyticsService.TrackEvent("OnBoard", new Dictionary<string, string> { { "Click", "Navigate to Login Sreen" } });
            NavigationService.Navigate<LoginViewModel>();
        }
    }
}
