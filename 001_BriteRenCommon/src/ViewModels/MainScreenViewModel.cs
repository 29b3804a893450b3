/*
 * Hosts the main tab screen. It owns the home drawer's view model, turns navigate-to-screen
 * messages into a NavigateToScreen event on the main thread, and keeps the unread chat count. Each
 * time the view appears it registers again for unread-count events, then either asks a connected
 * chat for the count or starts the connection. The drawer and alert commands forward to
 * HomeDrawer, and the push token must be given through SetToken before the chat connects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Messages;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.MainView;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Host of the four main tabs and of the home tray, whose content is HomeDrawer.
    /// </summary>
    public class MainScreenViewModel : BaseViewModel<ViewModelParameterBase>
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IChatService _chatService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Kept for the life of this view model, because the MvvmCross messenger holds
        /// subscriptions weakly by default and drops one once its token is collected.
        /// </summary>
        private readonly MvxSubscriptionToken _navigateToScreenSubscriptionToken;
        private int _unreadChatCount;

        /// <summary>
        /// Created in the constructor from the same service instances this screen receives, plus
        /// the shoot and notification services, which only the drawer uses.
        /// </summary>
        public HomeDrawerViewModel HomeDrawer { get; }

        /// <summary>
        /// Indexed by tab position, in the order of the MainScreen enum.
        /// </summary>
        public IList<string> ScreenSelectedToTitle { get; } = new List<string>
        {
            StringResources.ShootsTab,
            StringResources.ExploreTab,
            StringResources.GunsTab,
            StringResources.MoreTab
        };

        /// <summary>
        /// Set only by UnreadMessageCountReceived, from the chat service's event.
        /// </summary>
        public int UnreadChatCount
        {
            get => _unreadChatCount;
            set => SetProperty(ref _unreadChatCount, value);
        }

        /// <summary>
        /// Null when no user details are loaded.
        /// </summary>
        public string UserID => _authenticationService.UserDetails?.UserId;

        public event EventHandler<NavigateToScreenEventArguments> NavigateToScreen;

        /// <summary>
        /// Opening the drawer reloads its notifications each time.
        /// </summary>
        public IMvxAsyncCommand HomeDrawerOpenCommand => new MvxAsyncCommand(() => HomeDrawer.LoadNotifications());

        public IMvxAsyncCommand ShowAlertsCommand => HomeDrawer.ShowAlertsCommand;

        public IMvxAsyncCommand ShowSearchCommand => new MvxAsyncCommand(() => NavigationService.Navigate<SearchViewModel>());

        public IMvxAsyncCommand UploadPhotoCommand => new MvxAsyncCommand(() => NavigationService.Navigate<UploadPhotoToViewModel>());

        public MainScreenViewModel(
            IAuthenticationService authenticationService,
            IChatService chatService,
            IShootService shootService,
            INotificationService notificationService,
            IMvxMessenger messenger,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _chatService = chatService;
            _messenger = messenger;

            HomeDrawer = new HomeDrawerViewModel(navigationService, userInteractionService, pushNotificationService,
                platformService, analyticsService, shootService, messenger, notificationService);

            // The event is wrapped in InvokeOnMainThread, so views receive it on the UI thread
            // whatever thread published the message.
            _navigateToScreenSubscriptionToken = _messenger.Subscribe<NavigateToScreenMessage>(message =>
                InvokeOnMainThread(() => NavigateToScreen?.Invoke(this, new NavigateToScreenEventArguments(message.NavigateTo, message.ShowDrawer))));
        }

        /// <summary>
        /// The chat service clears its handlers when a chat closes, so the unread handler is added
        /// again on every appearance. Connecting raises the count by itself.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Removing before adding keeps at most one registration of this handler, whether or
            // not the service cleared it since the last appearance.
            _chatService.OnUnreadMessageCountReceived -= UnreadMessageCountReceived;
            _chatService.OnUnreadMessageCountReceived += UnreadMessageCountReceived;

            if (_chatService.ChatConnected)
            {
                _chatService.GetUnreadMessages();
            }
            else
            {
                _chatService.ConnectChat();
            }
        }

        /// <summary>
        /// Called with the device's push token before the chat connects, so the chat registers it.
        /// </summary>
        public void SetToken(string token)
        {
            _chatService.FireBaseToken = token;
        }

        public Task LoadShootsForDrawer()
        {
            return HomeDrawer.LoadShootEventsAsync();
        }

        private void UnreadMessageCountReceived(object sender, ChatEventArguments e)
        {
            // The count is replaced with each event's value, not added to.
            UnreadChatCount = e.UnreadMessageCount;
        }
    }
}
