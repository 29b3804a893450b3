/*
 * Drives the guns screen: it gathers syndicate chats, one-to-one gun chats and pending gun
 * invitations, and exposes them for binding together with empty-state and banner flags.
 * LoadGunData starts a refresh: it loads invitations, asks the chat service for the channel list,
 * then merges sent requests. The channel list arrives later through OnListOfChannelsReceived,
 * which runs LoadChat to fetch syndicates and guns and build the item view models. _groupChannels
 * is shared state: syndicate matching removes channels from it, so gun matching and the contacts
 * screen see only the channels that remain. Loading is set in LoadGunData and cleared when
 * LoadChat ends, and ScreenUpdateDone marks that end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using SendBird;
using BriteRen.Common.Enum;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Guns;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// The channel-list handler is attached in LoadGunData only while the chat is connected, so
    /// LoadChat runs only if LoadGunData is called after ConnectChat has succeeded.
    /// </summary>
    public class GunsViewModel : BaseViewModel<ViewModelParameterBase>
    {
        private IAuthenticationService _authenticationService;
        private readonly IMvxMessenger _messenger;
        private readonly IChatService _chatService;
        private readonly IGunService _gunService;
        private readonly ISyndicateService _syndicateService;
        private readonly INotificationService _notificationService;
        private readonly ICapturePictureService _capturePictureService;

        /// <summary>
        /// Non-null while the ReloadDataMessage subscription is live, which keeps
        /// BuildSubscriptionToken from subscribing twice.
        /// </summary>
        private MvxSubscriptionToken _invitedGunEmailSubscriptionToken;
        private MvxSubscriptionToken _showToastSubscriptionToken;

        private ICollection<Gun> _guns;
        private ICollection<Syndicate> _syndicates;
        /// <summary>
        /// Channel list from the last OnListOfChannelsReceived; BuildSyndicateItemViewModels
        /// removes syndicate channels from it, leaving the rest for gun matching.
        /// </summary>
        private List<GroupChannel> _groupChannels;

        private bool _loading;
        private List<SyndicateChatItemViewModel> _syndicateChats;
        private MvxObservableCollection<GunChatItemViewModel> _gunChats;
        private ICollection<Notification> _invitationsList;
        private ICollection<Gun> _requestedGuns;

        /// <summary>
        /// Invoked when the chat service reports a channel change, just before the channel list is
        /// requested again.
        /// </summary>
        public Action WillUpdateScreenInfo { get; set; }

        /// <summary>
        /// Invoked from LoadChat's finally block, so it fires whether loading succeeded or failed.
        /// </summary>
        public Action ScreenUpdateDone { get; set; }

        public bool Loading 
        {
            get => _loading;            
            set 
            {
                // Both empty flags depend on Loading, so both are re-raised whenever it changes.
                SetProperty(ref _loading, value);
                RaisePropertyChanged(() => IsSyndicateEmpty);
                RaisePropertyChanged(() => IsGunsEmpty);                
            }
        }

        public List<SyndicateChatItemViewModel> SyndicateChats 
        {
            get => _syndicateChats;
            set
            {
                SetProperty(ref _syndicateChats, value);
                RaisePropertyChanged(() => IsSyndicateEmpty);
            }
        }

        public MvxObservableCollection<GunChatItemViewModel> GunChats 
        {
            get => _gunChats;
            set
            {
                SetProperty(ref _gunChats, value);
                RaisePropertyChanged(() => IsGunsEmpty);
            }
        }

        public ICollection<Notification> InvitationsList 
        {
            get => _invitationsList;
            set
            {
                SetProperty(ref _invitationsList, value);
                RaisePropertyChanged(() => ShowPendingInvitationsBanner);
                RaisePropertyChanged(() => PendingInvitationsText);
            }
        }

        public ICollection<Gun> RequestedGuns 
        {
            get => _requestedGuns;
            set
            {
                SetProperty(ref _requestedGuns, value);
                RaisePropertyChanged(() => ShowPendingInvitationsBanner);
                RaisePropertyChanged(() => PendingInvitationsText);
            }
        }

        public bool ShowPendingInvitationsBanner
        {
            get 
            {
                // Null-lifted comparisons give false for a null collection, so the banner shows
                // only when at least one invitation or requested gun exists.
                return InvitationsList?.Count > 0 || _requestedGuns?.Count > 0;
            }
        }

        public string PendingInvitationsText
        {
            get
            {
                // Empty text while the banner is hidden, so a bound label shows nothing.
                if (!ShowPendingInvitationsBanner)
                {
                    return string.Empty;
                }

                return StringResources.InvitationsCount;
            }
        }

        /// <summary>
        /// Image options handed to each chat item view model: 22 by 22 and rounded for syndicates,
        /// 36 by 36 and rounded for guns.
        /// </summary>
        public CloudinaryOptions SyndicateOptions { get; } = new CloudinaryOptions { Height = 22, Width = 22, Rounded = true};
        public CloudinaryOptions GunOptions { get; } = new CloudinaryOptions { Height = 36, Width = 36, Rounded = true };

        public bool IsSyndicateEmpty 
        {
            // False while loading so the empty state is not shown before data arrives; otherwise
            // true for a null list or a zero count.
            get => !Loading && (SyndicateChats == null || SyndicateChats?.Count == 0);            
        }
        
        public bool IsGunsEmpty
        {
            get => !Loading && (GunChats == null || GunChats?.Count == 0);            
        }

        /// <summary>
        /// Each read builds a new command object around the handler.
        /// </summary>
        public IMvxCommand InviteNewGunCommand
        {
            get => new MvxCommand(HandleInviteNewGun);
        }

        public IMvxCommand CreateNewSyndicateCommand
        {
            get => new MvxCommand(HandleCreateNewSyndicate);
        }

        public IMvxCommand ViewInvitesCommand
        {
            get => new MvxCommand(ViewInvites);
        }

        public IMvxCommand ItemSelectedCommand
        {
            get => new MvxCommand<BaseChatItemViewModel>(HandleChatSelected);
        }

        public GunsViewModel(IAuthenticationService authenticationService,
                                ICapturePictureService capturePictureService,
                                INotificationService notificationService,
                                IMvxMessenger messenger,
                                IChatService chatService,
                                IGunService gunService,
                                ISyndicateService syndicateService,
                                IMvxNavigationService navigationService,
                                IUserInteractionService userInteractionService,
                                IPushNotificationService pushNotificationService,
                                IPlatformService platformService,
                                IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;            
            _messenger = messenger;
            _chatService = chatService;
            _gunService = gunService;
            _syndicateService = syndicateService;
            _notificationService = notificationService;
            _capturePictureService = capturePictureService;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            CanOpenDrawer = true;
            // Channel-change notifications go to ChanelChanged, which refetches the channel list.
            _chatService.ConnectChat();
            _chatService.OnChanelChangedAction = ChanelChanged;            
        }

        void ChanelChanged()
        {         
            WillUpdateScreenInfo?.Invoke();
            _chatService.GetListOfChannels();
        }

        public override void UnsubscribeMessages()
        {
            // Nulling each token after unsubscribing lets BuildSubscriptionToken subscribe again
            // on a later navigation.
            if (_invitedGunEmailSubscriptionToken != null)
            {
                _messenger.Unsubscribe<ReloadDataMessage>(_invitedGunEmailSubscriptionToken);
                _invitedGunEmailSubscriptionToken = null;
            }

            if (_showToastSubscriptionToken != null)
            {
                _messenger.Unsubscribe<ShowToastMessage>(_showToastSubscriptionToken);
                _showToastSubscriptionToken = null;
            }
        }

        /// <summary>
        /// A RetrieveTokenException from LoadInvitations propagates out of here; this call then
        /// skips the channel request and UpdateInvitations and does not reset Loading.
        /// </summary>
        public async Task LoadGunData()
        {
            Loading = true;
            RaisePropertyChanged(() => IsSyndicateEmpty);
            RaisePropertyChanged(() => IsGunsEmpty);

            if (_chatService.ChatConnected)
            {
                // Removing before adding keeps a single subscription however often LoadGunData
                // runs.
                _chatService.OnListOfChannelsReceived -= OnListOfChannelsReceived;
                _chatService.OnListOfChannelsReceived += OnListOfChannelsReceived;
            } 

            _chatService.GetUnreadMessages();
            // Loaded first, so received invitations are not counted as sent requests.
            await LoadInvitations();
            // Only requests the list; the result arrives asynchronously in
            // OnListOfChannelsReceived, so UpdateInvitations may run before or after LoadChat.
            _chatService.GetListOfChannels();
            await UpdateInvitations();
        }

        private async Task LoadChat()
        {
            try
            {                
                // The two fetches run in order; a failure in either is tracked and skips building,
                // leaving the previous chat lists in place.
                _syndicates = await _syndicateService.GetSyndicatesAsync();
                _guns = await _gunService.GetGunsForUserAsync();

                // With no syndicates left, the earlier syndicate chats are cleared.
                if (_syndicates.Count > 0)
                {
                    BuildSyndicateItemViewModels(_syndicates);
                }
                else
                {
                    SyndicateChats = new List<SyndicateChatItemViewModel>();
                }
                BuildGunItemViewModels();
            }
            catch (Exception e)
            {
                var data = new Dictionary<string, string>
                {
                    { "Guns", "LoadChat Exception" }
                };
                AnalyticsService.TrackError(e, data);
            }
            finally
            {
                // Runs on success or failure, so the screen leaves the loading state either way.
                Loading = false;
                ScreenUpdateDone?.Invoke();
            }
        }

        /// <summary>
        /// async void event handler, so LoadChat tracks its own failures. A null argument asks for
        /// the channel list again.
        /// </summary>
        private async void OnListOfChannelsReceived(object sender, ChatEventArguments e)
        {
            if (e != null)
            {
                // Copied into a new list because BuildSyndicateItemViewModels removes entries from
                // it.
                _groupChannels = e.GroupChannels.ToList();
                await LoadChat();
            }
            else
            {
                _chatService.GetListOfChannels();
            }
        }

        private void HandleInviteNewGun()
        {            
            BuildSubscriptionToken();                        
            // Passes the channels left after syndicate matching plus the current guns, with
            // CreateInvite set.
            NavigationService.Navigate<ContactsViewModel, ContactsViewModel.Parameters>(new ContactsViewModel.Parameters { GroupChannels = _groupChannels, 
                                                                                                                         Guns = _guns, 
                                                                                                                         CreateInvite = true });
        }

        private void HandleCreateNewSyndicate()
        {
            BuildSubscriptionToken();           
            NavigationService.Navigate<CreateSyndicateViewModel, CreateSyndicateViewModel.Parameters>(new CreateSyndicateViewModel.Parameters { CreateSyndicate = true });
        }

        private void BuildSubscriptionToken() 
        {
            // Subscribes at most once and only on iOS; each ReloadDataMessage then reruns the
            // whole LoadGunData refresh until UnsubscribeMessages drops the token.
            if (_invitedGunEmailSubscriptionToken == null && PlatformService.DeviceOS() == DeviceType.iOS)
            {
                _invitedGunEmailSubscriptionToken = _messenger.Subscribe<ReloadDataMessage>(async (invitedGunMessage) =>
                {
                    await LoadGunData();
                });
            }
        }

        /// <summary>
        /// Pairs each syndicate with the channel whose Url equals its ChatUrl; syndicates without a
        /// channel get no item. Example: syndicates A and B with only A's ChatUrl in the list give
        /// one item for A, and A's channel leaves _groupChannels.
        /// </summary>
        private void BuildSyndicateItemViewModels(ICollection<Syndicate> syndicates)
        {
            var syndicatesWithChannel = new List<SyndicateChatItemViewModel>();
            var syndicateChatChanels = new Dictionary<Syndicate, GroupChannel>();

            foreach (var syndicate in syndicates)
            {
                var groupChannel = _groupChannels?.FirstOrDefault(channel => channel.Url == syndicate.ChatUrl);

                if (groupChannel != null)
                {
                    syndicateChatChanels.Add(syndicate, groupChannel);
                    // Removal keeps a syndicate channel from being matched to a gun later in
                    // BuildGunItemViewModels.
                    _groupChannels.Remove(groupChannel);
                }
            }

            foreach (var chatChannel in syndicateChatChanels)
            {
                if (chatChannel.Value != null)
                {
                    syndicatesWithChannel.Add(new SyndicateChatItemViewModel(chatChannel.Key, chatChannel.Value, SyndicateOptions, _guns));
                }
            }

            // Newest activity first, by MessageReceivedAt.
            SyndicateChats = syndicatesWithChannel.OrderByDescending(syndicate => syndicate.MessageReceivedAt).ToList();
            RaisePropertyChanged(() => IsSyndicateEmpty);
        }

        /// <summary>
        /// Accepted guns become chat items, using an existing channel that has the gun as a member
        /// or creating one; requested guns go to RequestedGuns unless that gun also sent the user
        /// an invitation.
        /// </summary>
        private void BuildGunItemViewModels()
        {
            // With no guns, GunChats keeps its previous value and only RequestedGuns is reset.
            if (_guns.IsNullOrEmpty())
            {
                RequestedGuns = new List<Gun>();
                RaisePropertyChanged(() => IsGunsEmpty);
                RaisePropertyChanged(() => ShowPendingInvitationsBanner);
                RaisePropertyChanged(() => PendingInvitationsText);
                return;
            }

            var gunWithChannel = new List<GunChatItemViewModel>();

            // Assigned before filling; the later Add calls do not notify, so the banner properties
            // are raised again at the end.
            RequestedGuns = new List<Gun>();

            foreach (var gun in _guns)
            {
                if (gun.Accepted == GunConnected.Accepted)
                {
                    var groupChannel = _groupChannels?.FirstOrDefault(channel => channel.Members.Any(member => member.UserId == gun.Id));

                    if(groupChannel == null)
                    {
                        // The new channel holds the gun and the current user; the callback adds to
                        // whatever GunChats holds when it runs, unsorted, and only when the
                        // channel has more than one member.
                        _chatService.CreateChatChannel(new List<string> { gun.Id, _authenticationService.UserDetails.UserId },
                            channel =>
                         {
                             if(channel.MemberCount > 1)
                             {
                                 GunChats?.Add(new GunChatItemViewModel(gun, channel, GunOptions));
                             }
                         });
                    }
                    else
                    {
                        gunWithChannel.Add(new GunChatItemViewModel(gun, groupChannel, GunOptions));
                    }
                }
                else if (gun.Accepted == GunConnected.Requested)
                {
                    // A gun that sent the user an invitation is shown as an invitation, not as a
                    // request from the user.
                    var notSelfInvite = InvitationsList?.FirstOrDefault(item => item.Sender.Id == gun.Id);
                    if (notSelfInvite == null)
                    {
                        RequestedGuns.Add(gun);
                    }

                }
            }

            // Sorted newest first; assigning through the setter raises IsGunsEmpty.
            GunChats = new MvxObservableCollection<GunChatItemViewModel>(gunWithChannel.OrderByDescending(gun => gun.MessageReceivedAt).ToList());
            RaisePropertyChanged(() => IsGunsEmpty);
            RaisePropertyChanged(() => ShowPendingInvitationsBanner);
            RaisePropertyChanged(() => PendingInvitationsText);
        }

        /// <summary>
        /// Refetches the guns and merges every Requested gun into RequestedGuns, skipping guns that
        /// sent an invitation and ids already present. Example: RequestedGuns holds gun 1 and the
        /// fetch returns Requested guns 1 and 2 with no invitations, so only gun 2 is added.
        /// </summary>
        private async Task UpdateInvitations()
        {
            if (RequestedGuns == null)
            {
                RequestedGuns = new List<Gun>();
            }

            try
            {
                // On failure the error is tracked and the previous _guns is reused.
                _guns = await _gunService.GetGunsForUserAsync();
            }
            catch (Exception e)
            {
                var data = new Dictionary<string, string>
                {
                    { "Guns", "UpdateInvitations Exception" }
                };
                AnalyticsService.TrackError(e, data);
            }

            // A null _guns is treated as an empty list.
            foreach (var gun in _guns ?? new List<Gun>())
            {
                if (gun.Accepted == GunConnected.Requested)
                {
                    var notSelfInvite = InvitationsList?.FirstOrDefault(item => item.Sender.Id == gun.Id);
                    if (notSelfInvite == null)
                    {
                        // Dedupes by Id, since BuildGunItemViewModels may already have added the
                        // same gun.
                        var invite = RequestedGuns?.FirstOrDefault(item => item.Id == gun.Id);
                        if (invite == null)
                        {
                            RequestedGuns.Add(gun);
                        }
                    }
                }
            }

            RaisePropertyChanged(() => ShowPendingInvitationsBanner);
            RaisePropertyChanged(() => PendingInvitationsText);
        }

        /// <summary>
        /// The token exception is rethrown to LoadGunData. REST failures, which the notification
        /// service turns into ShootServiceException, are only tracked and leave InvitationsList
        /// unchanged.
        /// </summary>
        private async Task LoadInvitations()
        {
            try
            {
                var notificationList = await _notificationService.GetNotificationsAsync();
                // Keeps only GunInvite notifications; the setter re-raises the banner properties.
                InvitationsList = notificationList.FindAll(item => item.NotificationType == AlertType.GunInvite);
            }
            catch (RetrieveTokenException e)
            {
                var data = new Dictionary<string, string>
                {
                    { "Guns", "LoadInvitations RetrieveTokenException" }
                };
                AnalyticsService.TrackError(e, data);
                throw e;
            }
            catch (ShootServiceException e)
            {
                var data = new Dictionary<string, string>
                {
                    { "Guns", "LoadInvitations ShootServiceException" }
                };
                AnalyticsService.TrackError(e, data);
            }
        }
        /// <summary>
        /// Unwraps the tapped item into a syndicate or a gun, leaving the other null; any other
        /// item type sends both as null.
        /// </summary>
        private void HandleChatSelected(BaseChatItemViewModel item)
        {
            Syndicate selectedSyndicate = null;
            Gun gun = null;

            if (item is SyndicateChatItemViewModel syndicateChatItemViewModel)
            {
                selectedSyndicate = syndicateChatItemViewModel.Syndicate;
            }
            else if (item is GunChatItemViewModel gunChatItemViewModel)
            {
                gun = gunChatItemViewModel.Gun;
            }

            // Clears the unread marker on the item before the chat screen opens.
            item.HasUnreadMessages = false;
            BuildSubscriptionToken();
            var data = new Dictionary<string, string>
            {
                { "Navigation", "Navigates to Chat screen" }
            };
            AnalyticsService.TrackEvent("Guns", data);
            // HasSyndicates is true only when at least one syndicate chat was built; a null list
            // gives false.
            NavigationService.Navigate<ChatViewModel, ChatViewModel.Parameters>(new ChatViewModel.Parameters { ChatChannel = item.Channel, 
                                                                                                               SelectedSyndicate = selectedSyndicate, 
                                                                                                               Gun = gun, 
                                                                                                               KnownGuns = _guns, 
                                                                                                               HasSyndicates = _syndicateChats?.Count > 0 });
        }

        private void ViewInvites()
        {
            BuildSubscriptionToken();
            var data = new Dictionary<string, string>
            {
                { "Navigation", "Navigates to Pending Invitations screen" }
            };
            AnalyticsService.TrackEvent("Guns", data);
            // Passes new lists built from both collections, so list changes on that screen do not
            // alter these; a null collection stays null.
            NavigationService.Navigate<PendingInvitationsViewModel, PendingInvitationsViewModel.Parameters>(new PendingInvitationsViewModel.Parameters 
            { 
                InvitationList = InvitationsList?.ToList(),
                RequestedGuns = _requestedGuns?.ToList()
            });
        }
    }
}
