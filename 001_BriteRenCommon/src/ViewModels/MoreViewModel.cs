/*
 * Drives the account menu screen. InitialLoad fetches the user's gun details, then their shoot
 * events and their guns, and turns them into a name and two counts for display, with commands
 * disabled while the first load runs. Opening the profile or licence screen subscribes to
 * ReloadDataMessage, so a later save there reruns InitialLoad; UnsubscribeMessages drops that
 * subscription. Logout is confirmed by a dialog, then ends the auth session and disconnects chat,
 * and the chat disconnect event finishes the main flow and returns to onboarding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Navigation;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Enum;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.More;
using Xamarin.Essentials;

namespace BriteRen.Common.ViewModels
{
    public class MoreViewModel : BaseViewModel<ViewModelParameterBase>
    {
        private readonly IMvxMessenger _messenger;
        private readonly IAuthenticationService _authenticationService;
        private readonly IShootService _shootService;
        private readonly IGunService _gunService;
        private readonly IChatService _chatService;
        /// <summary>
        /// Null until the profile or licence screen is opened; a non-null value means the reload
        /// subscription is active.
        /// </summary>
        private MvxSubscriptionToken _reloadValueSubscriptionToken;
        private Gun _userGun;
        /// <summary>
        /// Only the first InitialLoad sets Loading, so reloads triggered by ReloadDataMessage
        /// refresh the values without disabling the menu.
        /// </summary>
        private bool _firstLoad = true;
        private bool _loading;

        /// <summary>
        /// Fixed 90 by 90 rounded image options, created once per instance and exposed for binding.
        /// </summary>
        public CloudinaryOptions AvatarOptions { get; } = new CloudinaryOptions
        {
            Height = 90,
            Width = 90,
            Rounded = true
        };

        public Gun UserGun
        {
            get => _userGun;
            set
            {
                // Username is computed from UserGun, so its change is raised together with this
                // one.
                SetProperty(ref _userGun, value, true);
                RaisePropertyChanged(() => Username);
            }
        }

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        private int _shootCount;
        public int ShootCount
        {
            get => _shootCount;
            set
            {
                SetProperty(ref _shootCount, value);
                // ShootCountText is derived from ShootCount, so it needs its own notification;
                // GunCount below follows the same pattern.
                RaisePropertyChanged(() => ShootCountText);
            }
        }

        private int _gunCount;
        public int GunCount
        {
            get => _gunCount;
            set
            {
                SetProperty(ref _gunCount, value);
                RaisePropertyChanged(() => GunCountText);
            }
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
        /// <summary>
        /// True once the constructor has run, because the formatted version string always contains
        /// the brackets, even when both parts are empty.
        /// </summary>
        public bool ShowDebugMessage =>
            !string.IsNullOrWhiteSpace(DebugVersionMessage);

        /// <summary>
        /// Empty rather than null until a user gun has loaded.
        /// </summary>
        public string Username => UserGun?.GunName ?? string.Empty;

        /// <summary>
        /// The count is placed straight before the resource text with no separator, e.g. 3 becomes
        /// "3" followed by StringResources.ShootsCount.
        /// </summary>
        public string ShootCountText => $"{ShootCount}{StringResources.ShootsCount}";
        public string GunCountText => $"{GunCount}{StringResources.GunsCount}";

        /// <summary>
        /// Each command getter builds a new command, so CanExecute reads the current Loading value
        /// and the menu stays inert during the first load. The profile and licence entries also
        /// wait for UserGun, which a failed load leaves unset.
        /// </summary>
        public IMvxCommand OpenUpdateAccountDetailsCommand => new MvxCommand(OpenUpdateAccountDetails, () => !Loading && UserGun != null);

        public IMvxCommand ViewShotgunLicenceCommand => new MvxCommand(ViewShotgunLicence, () => !Loading && UserGun != null);

        public IMvxCommand ViewShootingGuidelinesCommand => new MvxCommand(ViewShootingGuidelines, () => !Loading);

        public IMvxCommand OpenFeedbackCommand => new MvxCommand(OpenFeedback, () => !Loading);

        public IMvxCommand OpenDirectoryCommand => new MvxCommand(OpenDirectory, () => !Loading);

        public IMvxCommand OpenOffersCommand => new MvxCommand(OpenOffers, () => !Loading);

        /// <summary>
        /// Only opens a confirmation; the logout itself runs from the dialog's yes action.
        /// </summary>
        public IMvxCommand LogoutCommand => new MvxCommand(HandleLogout, () => !Loading);

        /// <summary>
        /// Invoked after chat disconnects following a successful logout; when left null, that step
        /// is skipped.
        /// </summary>
        public Action TurnOffPushNotifications;

        public MoreViewModel(
            IMvxMessenger messenger,
            IAuthenticationService authenticationService,
            IShootService shootService,
            IGunService gunService,
            IChatService chatService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService) :
            base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
            _authenticationService = authenticationService;
            _shootService = shootService;
            _gunService = gunService;
            _chatService = chatService;

            // Formats the version followed by the build in brackets, e.g. "2.3 (41)".
            DebugVersionMessage = string.Format("{0} ({1})", AppInfo.VersionString, AppInfo.BuildString);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // A static flag set through BaseViewModel, so it applies beyond this instance; it is
            // set again on every appearance.
            BaseViewModel.CanOpenDrawer = true;

            // Re-raises UserGun on each appearance, so bound views refresh even when the object
            // itself is unchanged.
            RaisePropertyChanged(() => UserGun);
        }

        /// <summary>
        /// The requests run in sequence, and the counts are only fetched once a user gun has been
        /// returned. Any exception ends the load silently and keeps whatever values were already
        /// set. The finally block clears Loading in every case, including the early return.
        /// </summary>
        public async Task InitialLoad()
        {
            try
            {
                if (_firstLoad)
                {
                    _firstLoad = false;
                    Loading = true;
                }
                var userGun = await _gunService.GetGunUserDetailsAsync();

                // A null result shows the server error alert and skips both counts; the finally
                // block still clears Loading.
                if(userGun == null)
                {
                    UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
                    return;
                }

                UserGun = userGun;

                var shoots = await _shootService.GetShootEventsAsync();
                // Counts are only written when the list has entries, so an empty list keeps the
                // previous value (zero on the first load).
                if (shoots.Count > 0)
                {
                    // Cancelled events are excluded: five events with two cancelled give a count
                    // of three.
                    ShootCount = shoots.Count(shoot => shoot.Status != ShootStatus.Cancelled);
                }

                var guns = await _gunService.GetGunsForUserAsync();
                if (guns.Count > 0)
                {
                    // Only guns whose Accepted value equals GunConnected.Accepted are counted.
                    GunCount = guns.Count(gun => gun.Accepted == GunConnected.Accepted);
                }
            }
            catch (Exception)
            { }
            finally
            {
                Loading = false;
            }
        }

        public override void UnsubscribeMessages()
        {
            // Clearing the token lets CreateReloadValueSubscription subscribe again on the next
            // navigation.
            if (_reloadValueSubscriptionToken != null)
            {
                _messenger.Unsubscribe<ReloadDataMessage>(_reloadValueSubscriptionToken);
                _reloadValueSubscriptionToken = null;
            }
        }

        public override Task OnCloseAsync()
        {
            // Removes the handler that LogoutUser may have attached; removing a handler that was
            // never added has no effect.
            _chatService.OnChatDisconnected -= OnChatDisconnected;
            return base.OnCloseAsync();
        }

        private void OpenUpdateAccountDetails()
        {
            // Subscribes before navigating, so the ReloadDataMessage published after a successful
            // save on the next screen reruns InitialLoad here.
            CreateReloadValueSubscription();

            AnalyticsService.TrackEvent("More",
                new Dictionary<string, string> { { "Click", "Navigates to Update User Details screen" } });

            // Passes the loaded UserGun, which the command's CanExecute requires to be set.
            NavigationService.Navigate<UpdateUserDetailsViewModel, UpdateUserDetailsViewModel.Parameters>(
                new UpdateUserDetailsViewModel.Parameters { UserGun = UserGun });
        }

        private void ViewShootingGuidelines()
        {
            AnalyticsService.TrackEvent("More",
                new Dictionary<string, string> { { "Click", "Navigates to Shooting Guidelines screen" } });

            NavigationService.Navigate<ShootingGuidelinesViewModel>();
        }

        private void ViewShotgunLicence()
        {
            // UserGun is loaded here, as the command requires; its licence is passed straight to
            // the next screen.
            CreateReloadValueSubscription();

            AnalyticsService.TrackEvent("More",
                new Dictionary<string, string> { { "Click", "Navigates to Gun Licence screen" } });

            NavigationService.Navigate<GunLicenceViewModel, GunLicenceViewModel.Parameters>(
                new GunLicenceViewModel.Parameters { GunLicence = UserGun.GunLicence });
        }

        private void CreateReloadValueSubscription()
        {
            // The null check stops repeated navigations from stacking duplicate subscriptions. The
            // InitialLoad task started by each message is not awaited.
            if (_reloadValueSubscriptionToken == null)
            {
                _reloadValueSubscriptionToken = _messenger.Subscribe<ReloadDataMessage>(msg => InitialLoad());
            }
        }

        private void HandleLogout()
        {
            // The second argument is empty, and the no action is an empty lambda, so declining
            // only closes the dialog.
            UserInteractionService.ShowConfirmationDialog(
                MessageResources.LogoutMessage,
                string.Empty,
                MessageResources.LogoutYes,
                async () => await LogoutUser(),
                MessageResources.LogoutNo,
                () => { });
        }

        private void OpenFeedback()
        {
            AnalyticsService.TrackEvent("More",
                new Dictionary<string, string> { { "Click", "Navigates to Feedback screen" } });

            NavigationService.Navigate<FeedbackMainPageViewModel>();
        }

        private void OpenDirectory()
        {
            AnalyticsService.TrackEvent("More",
                new Dictionary<string, string> { { "Click", "Navigates to Directory screen" } });

            NavigationService.Navigate<DirectoryViewModel>();
        }

        private void OpenOffers()
        {
            AnalyticsService.TrackEvent("More",
                new Dictionary<string, string> { { "Click", "Navigates to Offers screen" } });

            NavigationService.Navigate<OffersViewModel>();
        }

        /// <summary>
        /// On success IsBusy stays true until OnChatDisconnected clears it. A false result or an
        /// exception clears it in finally, and only an exception shows the alert.
        /// </summary>
        private async Task LogoutUser()
        {
            var loggedOut = false;
            try
            {
                AnalyticsService.TrackEvent("More",
                    new Dictionary<string, string> { { "Click", "User logout" } });
                IsBusy = true;
                loggedOut = await _authenticationService.LogoutAsync();
                if (loggedOut)
                {
                    AnalyticsService.TrackEvent("More",
                        new Dictionary<string, string> { { "Logout", "Successful" } });
                    // The handler is attached before DisconnectChat, so a disconnect event raised
                    // during that call reaches it.
                    _chatService.OnChatDisconnected += OnChatDisconnected;
                    _chatService.DisconnectChat(true);
                }
            }
            catch (Exception ex)
            {
                var attributes = new Dictionary<string, string> { { "More", "LogoutUser Exception" } };
                AnalyticsService.TrackError(ex, attributes);
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                if (!loggedOut)
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Runs in a fixed order: clear the busy state, run the push notification hook, finish the
        /// main flow, then open onboarding.
        /// </summary>
        private async void OnChatDisconnected(object sender, ChatEventArguments e)
        {
            AnalyticsService.TrackEvent("More",
                new Dictionary<string, string> { { "Logout", "Disconnecting Chat from app" } });
            IsBusy = false;
            TurnOffPushNotifications?.Invoke();
            ChangePresentation(new FinishMainFlowPresentationHint());
            await NavigationService.Navigate<OnBoardViewModel>();
        }
    }
}
