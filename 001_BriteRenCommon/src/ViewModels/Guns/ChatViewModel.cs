/*
 * Drives a chat screen over a SendBird group channel: a two-person chat with one gun, or a
 * syndicate chat when a syndicate is passed in. Prepare stores the channel and its context from
 * the navigation parameters, and ViewCreated builds the title from them. ViewAppeared loads the
 * first page of history and attaches chat-service event handlers; ViewDisappeared calls the
 * service's ClearChatEvents. History pages are inserted at the top of Items and live messages are
 * appended at the bottom, with sender grouping flags and read receipts updated on the list. The
 * options menu leads to syndicate and friend actions that call the syndicate, gun and chat
 * services and report failures to analytics.
 */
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
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BriteRen.Common.ViewModels.Guns
{
    public class ChatViewModel : BaseListViewModel<BaseItemViewModel, ChatViewModel.Parameters>
    {
        private readonly IChatService _chatService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ICapturePictureService _capturePictureService;
        private readonly ISyndicateService _syndicateService;
        private readonly IGunService _gunService;
        private readonly IMvxMessenger _messenger;
        private readonly ILocationService _locationService;
        /// <summary>
        /// Guns from the parameters, used only to turn email addresses in a syndicate title into
        /// first names.
        /// </summary>
        private ICollection<Gun> _knownGuns;
        /// <summary>
        /// Created on the first page load and then reused, so each later LoadMore continues from
        /// the same query object.
        /// </summary>
        private PreviousMessageListQuery _previousMessageListQuery;
        private GroupChannel _chatChannel;
        /// <summary>
        /// Non-null marks this as a syndicate chat; _syndicateChat and every syndicate-only branch
        /// test it.
        /// </summary>
        private Syndicate _chatSyndicate;
        /// <summary>
        /// The other gun in a two-person chat; when it is set, GetMessageSender returns it for any
        /// sender who is not the signed-in user.
        /// </summary>
        private Gun _gun;
        /// <summary>
        /// Held while a gun picker is open so that its GunsSelectedMessage is handled by one
        /// subscription; UnsubscribeMessages clears it.
        /// </summary>
        private MvxSubscriptionToken _pickGunsSubscriptionToken;
        private string _message;
        private bool _isTyping;
        private bool _personTyping;
        private bool _hasSyndicates;
        private bool _syndicateChat => _chatSyndicate != null;
        /// <summary>
        /// Nickname of the first channel member who is not the signed-in user, or null if there is
        /// none; in a two-person chat this is the other gun.
        /// </summary>
        private string _userNickname => _chatChannel.Members.FirstOrDefault(user => user.UserId != _authenticationService.UserDetails.UserId)?.Nickname;
        private string _addToConversationText => string.Format(StringResources.AddToSyndicate, _userNickname ?? string.Empty);
        /// <summary>
        /// A new arguments object and new option dictionaries are built on each read, so the
        /// removal done in HandleOptionsClicked affects one menu only.
        /// </summary>
        private OptionsMenuEventArguments _optionsArgs => new OptionsMenuEventArguments(_syndicateChat ? _syndicateChatOptions : _twoPersonChatOptions, _syndicateChat ? StringResources.SyndicateOptions : _userNickname);
        /// <summary>
        /// Keys are the visible labels; HandleOptionsClicked removes the add-to-syndicate entry by
        /// matching this same label text.
        /// </summary>
        private Dictionary<string, Action> _twoPersonChatOptions => new Dictionary<string, Action>
        {
            { $"{StringResources.InCommonWithYou}{_userNickname}", ShowGunsShootsInCommonWithGun },
            { _addToConversationText, AddGunToSyndicate },
            { StringResources.UnfriendThisGun, UnfriendGun },
        };
        private Dictionary<string, Action> _syndicateChatOptions => new Dictionary<string, Action>
        {
            { StringResources.GunsInThisSyndicate, GunsInSyndicate },
            { StringResources.AddGunToSyndicate, AddGunToSyndicate },
            { StringResources.RenameSyndicate, RenameSyndicate },
            { StringResources.LeaveSyndicate, LeaveSyndicate },
        };

        /// <summary>
        /// Each read of these properties creates a new command instance.
        /// </summary>
        public IMvxCommand OptionsCommand => new MvxCommand(HandleOptionsClicked);
        public IMvxCommand SendMessageCommand => new MvxCommand(SendMessage);
        public IMvxAsyncCommand TakePhotoCommand => new MvxAsyncCommand(TakePhotoAsync);
        public IMvxAsyncCommand SelectPhotoCommand => new MvxAsyncCommand(SelectPhotoAsync);

        public event EventHandler<OptionsMenuEventArguments> OptionsPressed;
        public event EventHandler ScrollToBottom;

        /// <summary>
        /// Setting the text also drives IsTyping, so the channel's typing indicator follows whether
        /// the box holds non-blank text.
        /// </summary>
        public string Message
        {
            get => _message;
            set
            {
                SetProperty(ref _message, value);
                IsTyping = !string.IsNullOrWhiteSpace(_message);
            }
        }
        /// <summary>
        /// The setter calls StartTyping or EndTyping on every assignment, even when the value is
        /// unchanged, and needs _chatChannel to be set.
        /// </summary>
        public bool IsTyping
        {
            get => _isTyping;
            set
            {
                _isTyping = value;
                if (IsTyping)
                {
                    _chatChannel.StartTyping();
                }
                else
                {
                    _chatChannel.EndTyping();
                }
            }
        }
        public bool PersonTyping
        {
            get => _personTyping;
            set => SetProperty(ref _personTyping, value);
        }

        /// <summary>
        /// Resolves the first member the channel reports as typing through GetMessageSender;
        /// HandlePersonTyping reads it only after seeing at least one typing member.
        /// </summary>
        public Gun GunTyping => GetMessageSender(_chatChannel.TypingMembers[0].UserId);

        public bool HasSyndicates
        {
            get => _hasSyndicates;
            set
            {
                SetProperty(ref _hasSyndicates, value);
            }
        }

        /// <summary>
        /// Cleared in the first successful page callback, so later appearances skip the initial
        /// LoadMore and the first-load scroll.
        /// </summary>
        bool _firstLoad = true;

        /// <summary>
        /// Image sizes handed to item view models: sender avatars in messages, avatars in the
        /// syndicate guns list, and covers of recommendation messages.
        /// </summary>
        public CloudinaryOptions GunOptions { get; } = new CloudinaryOptions { Height = 28, Width = 28, Rounded = true };
        public CloudinaryOptions GunListOptions { get; } = new CloudinaryOptions { Height = 40, Width = 40, Rounded = true };
        public CloudinaryOptions CoverImageOptions { get; } = new CloudinaryOptions { Height = 144, Width = 277, CornerRadius = 18, TopLeftCornerRound = true, TopRightCornerRound = true };

        public ChatViewModel(ICapturePictureService capturePictureService, IChatService chatService, ISyndicateService syndicateService, IMvxMessenger messenger, IGunService gunService, IAuthenticationService authenticationService, ILocationService locationService, IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _chatService = chatService;
            _authenticationService = authenticationService;
            _capturePictureService = capturePictureService;
            _syndicateService = syndicateService;
            _messenger = messenger;
            _gunService = gunService;
            _locationService = locationService;
        }

        /// <summary>
        /// With no channel given, every field stays unset; ViewCreated then skips the title and
        /// ViewAppeared closes the screen.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter?.ChatChannel == null)
            {
                return;
            }

            _chatChannel = parameter.ChatChannel;
            _chatSyndicate = parameter.SelectedSyndicate;
            _gun = parameter.Gun;
            _knownGuns = parameter.KnownGuns;
            HasSyndicates = parameter.HasSyndicates;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            if (_chatChannel == null)
            {
                return;
            }

            // Member nicknames give HandleChatTitleName a longer list to use when the channel name
            // lists fewer people than the channel holds.
            var members = _chatChannel.Members.Select(item => item.Nickname).ToArray();
            Title = HandleChatTitleName(_syndicateChat, _knownGuns, members);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Close does not end this method, so it returns before the code below reads the channel.
            if (_chatChannel == null)
            {
                NavigationService.Close(this);
                return;
            }

            // Page size for the history query, used by the first load and by later LoadMore calls.
            ItemsPerPage = 25;

            if (_firstLoad)
            {
                LoadMore();
            }

            // Runs on every appearance, not only the first, so returning to the chat marks it read
            // again.
            _chatChannel.MarkAsRead();
            // Handlers are attached on each appearance; ViewDisappeared calls ClearChatEvents on
            // the service before the next appearance attaches them again.
            _chatService.OnMessageReceived += HandleMessageReceived;
            _chatService.OnPersonTyping += HandlePersonTyping;

            // Title updates are followed only for syndicate chats; a two-person title comes from
            // the other member's nickname.
            if (_syndicateChat)
            {
                _chatService.OnChatTitleUpdated += HandleChatTitleUpdate;
            }

            _chatService.OnReadReceiptsUpdated += HandleReadReceipts;
            _chatService.OnUserJoinedLeftChannel += OnUserJoinedLeftChannelHandler;
        }

        /// <summary>
        /// Starts the page query and returns a completed task at once; the items appear later, when
        /// the query callback runs.
        /// </summary>
        protected override Task LoadMore()
        {
            LoadPreviousMessages(_chatChannel);

            return Task.FromResult(0);
        }

        /// <summary>
        /// Drops the gun-picker subscription if one is held, so the next AddGunToSyndicate
        /// subscribes afresh.
        /// </summary>
        public override void UnsubscribeMessages()
        {
            if (_pickGunsSubscriptionToken != null)
            {
                _messenger.Unsubscribe<GunsSelectedMessage>(_pickGunsSubscriptionToken);
                _pickGunsSubscriptionToken = null;
            }
        }

        /// <summary>
        /// Only recommendation items react to a tap: the location is fetched by its id and its
        /// details screen is opened; taps on other items do nothing.
        /// </summary>
        protected override async Task OnItemClickAsync(BaseItemViewModel item)
        {
            if (item is ChatRecommendItemViewModel vm)
            {
                var locationItem = await _locationService.GetLocationByIdAsync(vm.LocationId);
                await NavigationService.Navigate<LocationDetailsViewModel, LocationDetailsViewModel.Parameters>(new LocationDetailsViewModel.Parameters { ExploreItem = locationItem });
            }
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            // On iOS only, a ReloadDataMessage is published as the view goes away.
            if (PlatformService.DeviceOS() == DeviceType.iOS)
            {
                _messenger.Publish(new ReloadDataMessage(this));
            }

            // The null-conditional call covers a screen that got no channel in Prepare and is
            // being closed.
            _chatChannel?.EndTyping();
            _chatService.ClearChatEvents();
        }

        /// <summary>
        /// Appends a live message at the bottom. A trailing typing item is removed before the
        /// channel check, so a message on any channel clears it. File messages become
        /// recommendation or image items by their Type; user messages without a custom type become
        /// text items, and joined or left notices are shown only in syndicate chats. Only the
        /// signed-in user's own messages scroll the list to the bottom, and the channel is marked
        /// read after any message for this channel.
        /// </summary>
        void HandleMessageReceived(object sender, ChatMessageArguments args)
        {
            if (Items.LastOrDefault() is TypingViewModel typing)
            {
                Items.Remove(typing);
            }

            if (args.Channel.Url != _chatChannel.Url)
            {
                return;
            }

            var isCurrentUser = false;

            if (args.Message is FileMessage imageMessage)
            {
                isCurrentUser = imageMessage.Sender.UserId == _authenticationService.UserDetails.UserId;
                var gun = GetMessageSender(imageMessage.Sender.UserId);

                if (imageMessage.Type == SendBirdResources.CustomTypeRecommend)
                {
                    Items.Add(new ChatRecommendItemViewModel(imageMessage, isCurrentUser, true, GunOptions, _syndicateChat, gun, CoverImageOptions));
                }
                else
                {
                    Items.Add(new ChatImageItemViewModel(imageMessage, isCurrentUser, true, GunOptions, _syndicateChat, gun));
                }
            }

            if (args.Message is UserMessage stringMessage)
            {
                if (string.IsNullOrWhiteSpace(stringMessage.CustomType))
                {
                    isCurrentUser = stringMessage.Sender.UserId == _authenticationService.UserDetails.UserId;
                    var gun = GetMessageSender(stringMessage.Sender.UserId);
                    var vm = new ChatMessageItemViewModel(stringMessage, isCurrentUser, true, GunOptions, _syndicateChat, gun);
                    // Starts a new sender group when the previous item is a chat message from a
                    // different sender; on an empty list or after a non-message item it is false.
                    // Example: with A, A shown, an arriving B gets true and a second B gets false.
                    vm.IsFirstItemOfType = Items.Count > 0 && Items[Items.Count - 1] is BaseChatMessageItemViewModel lastItem ? vm.SenderID != lastItem.SenderID : false;
                    Items.Add(vm);
                }
                else if (_syndicateChat)
                {
                    Items.Add(new GunJoinedLeftChatItemViewModel(stringMessage.Message, stringMessage.CustomType == SendBirdResources.CustomTypeJoined));
                }
            }

            if (isCurrentUser)
            {
                InvokeOnMainThread(() =>
                {
                    ScrollToBottom?.Invoke(this, EventArgs.Empty);
                });
            }

            _chatChannel.MarkAsRead();
        }

        /// <summary>
        /// Resolves a user id to a Gun. The signed-in user is rebuilt from the authentication
        /// details with accepted statuses; in a two-person chat any other id maps to _gun without
        /// comparing ids; otherwise the syndicate's guns are searched by id, and null is returned
        /// when none matches.
        /// </summary>
        Gun GetMessageSender(string id)
        {
            if (id == _authenticationService.UserDetails.UserId)
            {
                var user = _authenticationService.UserDetails;
                return new Gun(user.UserId, user.UserFirstName, user.UserLastName, string.Empty, user.UserEmail, string.Empty, false, GunConnected.Accepted, ShootInvitationStatus.Accepted);
            }
            if (_gun != null)
            {
                return _gun;
            }

            foreach (var gun in _chatSyndicate.Guns)
            {
                if (gun.Id == id)
                {
                    return gun;
                }
            }

            return null;
        }

        void ShowGunsShootsInCommonWithGun()
        {
            NavigationService.Navigate<InCommonViewModel, InCommonViewModel.Parameters>(new InCommonViewModel.Parameters { Gun = _gun });
        }

        /// <summary>
        /// Ignores events where the only typist is the signed-in user. Otherwise PersonTyping
        /// follows whether anyone is typing; on iOS a single typing item is kept as the last entry
        /// and updated in place rather than added again, then the list is scrolled down. When
        /// nobody is typing, a trailing typing item is removed on any platform.
        /// </summary>
        void HandlePersonTyping(object sender, EventArgs args)
        {
            if (_chatChannel.TypingMembers.Count == 1 && _chatChannel.TypingMembers[0].UserId == _authenticationService.UserDetails.UserId)
            {
                return;
            }

            PersonTyping = _chatChannel.TypingMembers.Count > 0;

            if (PersonTyping)
            {
                if (PlatformService.DeviceOS() == DeviceType.iOS)
                {
                    if (Items.LastOrDefault() is TypingViewModel typing)
                    {
                        typing.GunTyping = GunTyping;
                    }
                    else
                    {
                        Items.Add(new TypingViewModel(GunTyping, GunOptions));
                    }
                }

                InvokeOnMainThread(() =>
                {
                    ScrollToBottom?.Invoke(this, EventArgs.Empty);
                });
            }
            else
            {
                if (Items.LastOrDefault() is TypingViewModel typing)
                {
                    Items.Remove(typing);
                }
            }
        }

        /// <summary>
        /// Ignores updates without a channel or for another channel; otherwise the new channel name
        /// replaces the title built by HandleChatTitleName.
        /// </summary>
        void HandleChatTitleUpdate(object sender, ChatEventArguments args)
        {
            if (args.UpdatedChannel is null || args.UpdatedChannel.Url != _chatChannel.Url)
            {
                return;
            }
            Title = args.UpdatedChannel.Name;
        }

        /// <summary>
        /// Recomputes seen counts when the service reports new read receipts for this chat's
        /// channel.
        /// </summary>
        void HandleReadReceipts(object sender, ChatEventArguments args)
        {
            if (args.UpdatedChannel is null || args.UpdatedChannel.Url != _chatChannel.Url)
            {
                return;
            }
            SetReadReceipts((GroupChannel)args.UpdatedChannel);
        }

        /// <summary>
        /// Loads one page of ItemsPerPage messages with the reverse flag set. On success it makes
        /// sure Items exists, inserts the page above the current items, recomputes grouping flags
        /// over the whole list, refreshes read receipts and, on the first load, scrolls to the
        /// bottom if anything is shown. Errors are only reported to analytics.
        /// </summary>
        void LoadPreviousMessages(GroupChannel groupChannel)
        {
            _previousMessageListQuery ??= groupChannel.CreatePreviousMessageListQuery();

            _previousMessageListQuery.Load(ItemsPerPage, true, (queryResult, e) =>
            {
                if (e == null)
                {
                    // A null or empty list is replaced by a new collection before any insert.
                    if (Items.IsNullOrEmpty())
                    {
                        Items = new MvxObservableCollection<BaseItemViewModel>();
                    }

                    BuildItems(queryResult);
                    UpdateItemFlags();
                    SetReadReceipts(groupChannel);

                    if (_firstLoad)
                    {
                        if (Items.Count > 0)
                        {
                            InvokeOnMainThread(() =>
                            {
                                ScrollToBottom?.Invoke(this, EventArgs.Empty);
                            });
                        }
                        _firstLoad = false;
                    }
                }
                else
                {
                    var properties = new Dictionary<string, string>
                    {
                        { "Chat", "LoadPreviousMessages SendBirdException" }
                    };
                    AnalyticsService.TrackError(e, properties);
                }
            });
        }

        /// <summary>
        /// Each message is inserted at index 0, so the page's order is reversed above the existing
        /// items: a page listed newest first ends up reading oldest to newest. Messages that are
        /// neither file nor user messages are skipped.
        /// </summary>
        void BuildItems(List<BaseMessage> items)
        {
            foreach (var message in items)
            {
                if (message is FileMessage imageMessage)
                {
                    BuildFileMessageTypes(imageMessage);
                }

                if (message is UserMessage stringMessage)
                {
                    BuildUserMessageTypes(stringMessage);
                }
            }

            _chatChannel.MarkAsRead();
        }

        /// <summary>
        /// Puts a file message at the top of the list as a recommendation card or a plain image
        /// item, with sender and ownership resolved per message.
        /// </summary>
        void BuildFileMessageTypes(FileMessage imageMessage)
        {
            var isCurrentUser = imageMessage.Sender.UserId == _authenticationService.UserDetails.UserId;
            var gun = GetMessageSender(imageMessage.Sender.UserId);
            // The recommend tag travels as the file message's Type, as ChatService sends it.
            if (imageMessage.Type == SendBirdResources.CustomTypeRecommend)
            {
                Items.Insert(0, new ChatRecommendItemViewModel(imageMessage, isCurrentUser, true, GunOptions, _syndicateChat, gun, CoverImageOptions));
            }
            else
            {
                Items.Insert(0, new ChatImageItemViewModel(imageMessage, isCurrentUser, true, GunOptions, _syndicateChat, gun));
            }
        }

        /// <summary>
        /// Same rule as for live messages: text items for messages without a custom type, joined or
        /// left notices only in syndicate chats, and anything else dropped.
        /// </summary>
        void BuildUserMessageTypes(UserMessage stringMessage)
        {
            if (string.IsNullOrWhiteSpace(stringMessage.CustomType))
            {
                Items.Insert(0, new ChatMessageItemViewModel(stringMessage, stringMessage.Sender.UserId == _authenticationService.UserDetails.UserId, true, GunOptions, _syndicateChat, GetMessageSender(stringMessage.Sender.UserId)));
            }
            else if (_syndicateChat)
            {
                Items.Insert(0, new GunJoinedLeftChatItemViewModel(stringMessage.Message, stringMessage.CustomType == SendBirdResources.CustomTypeJoined));
            }
        }

        /// <summary>
        /// Marks the first and last message of each run by one sender so the views can group them.
        /// A message right after a non-message item is not marked first unless it sits at index 0,
        /// since the test needs the previous item to be a message. Example: A, A, B gives the first
        /// A first, the second A last, and B both first and last.
        /// </summary>
        void UpdateItemFlags()
        {
            for (var i = 0; i < Items.Count; i++)
            {
                if (Items[i] is BaseChatMessageItemViewModel item)
                {
                    item.IsFirstItemOfType = i == 0 || Items[i - 1] is BaseChatMessageItemViewModel previousItem && item.SenderID != previousItem.SenderID;
                    item.IsLastItemOfType = (Items.Count > 0 && i == Items.Count - 1) || Items[i + 1] is BaseChatMessageItemViewModel nextItem && item.SenderID != nextItem.SenderID;
                }
            }
        }

        /// <summary>
        /// Blank text is not sent; after sending, clearing Message also sets IsTyping to false,
        /// which ends the typing indicator.
        /// </summary>
        void SendMessage()
        {
            if (string.IsNullOrWhiteSpace(Message))
            {
                return;
            }
            _chatService.SendMessage(_chatChannel, Message);
            Message = string.Empty;
        }

        /// <summary>
        /// Both photo commands end in SendImageAsync, which does nothing for a null or blank path.
        /// </summary>
        async Task TakePhotoAsync()
        {
            AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Click", "Takes new photo" } });

            var path = await _capturePictureService.TakePhotoFromPhoneCamera();
            await SendImageAsync(path);
        }

        async Task SelectPhotoAsync()
        {
            AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Click", "Selects photo from gallery" } });

            var image = await _capturePictureService.SelectPhotoFromPhoneGallery();
            await SendImageAsync(image);
        }

        /// <summary>
        /// Opens the confirm screen with the local path and waits for the uploaded image it
        /// returns; only a non-null result is sent to the channel.
        /// </summary>
        async Task SendImageAsync(string image)
        {
            if (!string.IsNullOrWhiteSpace(image))
            {
                var bundle = new ConfirmImageMessageViewModel.Parameters { ImagePath = image };
                AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Navigation", "Navigates to Confirm Image Message screen" } });
                var uploadedImage = await NavigationService.Navigate<ConfirmImageMessageViewModel, ConfirmImageMessageViewModel.Parameters, CloudinaryImage>(bundle);
                if (uploadedImage != null)
                {
                    _chatService.SendImageMessage(_chatChannel, uploadedImage);
                }
            }
        }

        /// <summary>
        /// After confirmation, removes the user by lower-cased email from the syndicate and, only
        /// if that returns true, leaves the channel; the chat closes only when leaving succeeds.
        /// Syndicate service exceptions and channel errors are sent to analytics.
        /// </summary>
        void LeaveSyndicate()
        {
            UserInteractionService.ShowConfirmationDialog(MessageResources.LeaveSyndicateMessage,
                async () =>
                {
                    try
                    {
                        AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Data", "User leaves Syndicate" } });

                        if (await _syndicateService.RemoveFromSyndicate(_authenticationService.UserDetails.UserEmail.ToLower(), _chatSyndicate.Id))
                        {
                            _chatChannel.Leave((SendBirdException e) =>
                            {
                                if (e == null)
                                {
                                    CloseChat();
                                }
                                else
                                {
                                    var properties = new Dictionary<string, string>
                                    {
                                        { "Chat", "LeaveSyndicate SendBirdException" }
                                    };
                                    AnalyticsService.TrackError(e, properties);
                                }
                            });
                        }
                    }
                    catch (SyndicateServiceException e)
                    {
                        var properties = new Dictionary<string, string>
                        {
                            { "Chat", "LeaveSyndicate SyndicateServiceException" }
                        };
                        AnalyticsService.TrackError(e, properties);
                    }
                });
        }

        /// <summary>
        /// The entered name goes to ChangeChannelName; the title here changes through
        /// HandleChatTitleUpdate when the service reports the renamed channel.
        /// </summary>
        void RenameSyndicate()
        {
            var successAction = new Action<string>((name) =>
            {
                _chatService.ChangeChannelName(_chatChannel, name);
            });
            UserInteractionService.ShowTextInputDialog(StringResources.RenameThisSyndicate, StringResources.Name, StringResources.Rename, successAction, StringResources.Cancel);
        }

        /// <summary>
        /// Offered only in the two-person menu, since it uses _gun: after confirmation removes the
        /// gun, then leaves the channel and closes the chat if leaving succeeds.
        /// </summary>
        void UnfriendGun()
        {
            UserInteractionService.ShowConfirmationDialog(MessageResources.RemoveGunMessage, async () =>
            {
                if (await _gunService.RemoveGunAsync(_gun.Id))
                {
                    _chatChannel.Leave((SendBirdException e) =>
                    {
                        if (e == null)
                        {
                            AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Data", "Removes gun and closes chat between two guns" } });

                            CloseChat();
                        }
                        else if (e != null)
                        {
                            var dictionary = new Dictionary<string, string>
                            {
                                { "Chat", "UnfriendGun SendBirdException" }
                            };
                            AnalyticsService.TrackError(e, dictionary);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Ends the current flow through a presentation hint rather than calling Close on this view
        /// model.
        /// </summary>
        void CloseChat()
        {
            ChangePresentation(new FinishCurrentFlowPresentationHint());
        }

        /// <summary>
        /// Shows the syndicate's guns ordered by GunName in a list screen whose cells cannot be
        /// tapped.
        /// </summary>
        void GunsInSyndicate()
        {
            var convertToViewmodel = new MvxObservableCollection<BaseItemViewModel>(_chatSyndicate.Guns.OrderBy(gun => gun.GunName).Select(item => new GunsInviteGunItemViewModel(item, GunListOptions)));

            AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Navigation", "Navigates to Guns Invite screen" } });
            NavigationService.Navigate<InCommonListViewModel, InCommonListViewModel.Parameters>(new InCommonListViewModel.Parameters { ScreenTitle = StringResources.GunsInThisSyndicate.ToUpper(), Items = convertToViewmodel, CanClickOnCells = false });
        }

        /// <summary>
        /// Subscribes once to the picker's GunsSelectedMessage, then opens the picker: a syndicate
        /// chat picks guns to add to this syndicate, and a two-person chat picks a syndicate for
        /// the other gun.
        /// </summary>
        void AddGunToSyndicate()
        {
            if (_pickGunsSubscriptionToken == null)
            {
                _pickGunsSubscriptionToken = _messenger.Subscribe<GunsSelectedMessage>(async (message) =>
                {
                    await HandleSelectedGuns(message);
                });
            }

            AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Navigation", "Navigates to Guns Invite screen" } });
            NavigationService.Navigate<GunsInviteViewModel, GunsInviteViewModel.Parameters>(new GunsInviteViewModel.Parameters { InviteType = _syndicateChat ? InvitationTypes.GunsOnly : InvitationTypes.SyndicatesOnly, SelectedSyndicate = _chatSyndicate });
        }

        /// <summary>
        /// In a syndicate chat, a selected gun without an id is first created through AddGunAsync
        /// from its email and phone; each gun that has an id afterwards is added to the syndicate
        /// one at a time and invited into this channel, and a gun still without an id is skipped.
        /// </summary>
        async Task HandleSelectedGuns(GunsSelectedMessage message)
        {
            if (_syndicateChat)
            {
                foreach (var gun in message.SelectedGuns)
                {
                    var gunId = gun.Id;
                    if (string.IsNullOrWhiteSpace(gunId))
                    {
                        gunId = await _gunService.AddGunAsync(gun.Email, gun.PhoneNumber, string.Empty);
                    }
                    if (!string.IsNullOrWhiteSpace(gunId))
                    {
                        await AddGunToSyndicate(gunId, _chatSyndicate, () =>
                        {
                            OnGunAddedToSyndicate(gunId);
                        });
                    }
                }
            }
            else
            {
                // Two-person chat: the chat's gun joins the syndicate chosen in the picker (sent as
                // the custom syndicate), then joins its channel once the channel list, asked for
                // here, is received.
                await AddGunToSyndicate(_gun.Id, message.CustomSyndicate, () =>
                                {
                                    // A new handler is attached on each call; it removes itself
                                    // once a list holding the channel arrives, so later lists do
                                    // not invite the gun again.
                                    EventHandler<ChatEventArguments> invite = null;
                                    invite = (object sender, ChatEventArguments args) =>
                                    {
                                        var channel = args?.GroupChannels.FirstOrDefault(c => c.Url == message.CustomSyndicate.ChatUrl);
                                        if (channel == null)
                                        {
                                            return;
                                        }
                                        _chatService.OnListOfChannelsReceived -= invite;
                                        channel.InviteWithUserId(_gun.Id, (e) =>
                                        {
                                            if (e != null)
                                            {
                                                var properties = new Dictionary<string, string>
                                                {
                                                    { "Chat", "HandleSelectedGuns SendBirdException" }
                                                };
                                                AnalyticsService.TrackError(e, properties);
                                            }
                                        });
                                    };
                                    _chatService.OnListOfChannelsReceived += invite;
                                    _chatService.GetListOfChannels();
                                });
            }

            // Runs after either branch, so the picker subscription handles a single selection and
            // the next AddGunToSyndicate subscribes again.
            UnsubscribeMessages();
        }

        /// <summary>
        /// Invites the gun into this chat's channel; an error is only reported to analytics.
        /// </summary>
        private void OnGunAddedToSyndicate(string gunId)
        {
            _chatChannel.InviteWithUserId(gunId, (e) =>
            {
                if (e != null)
                {
                    var properties = new Dictionary<string, string>
                        {
                            { "Chat", "HandleSelectedGuns SendBirdException" }
                        };
                    AnalyticsService.TrackError(e, properties);
                }
            });
        }

        /// <summary>
        /// Adds a gun id to a syndicate; completed runs only when the service returns true.
        /// SyndicateServiceException is reported rather than thrown, while other exceptions reach
        /// the caller.
        /// </summary>
        async Task AddGunToSyndicate(string gunToAdd, Syndicate syndicateToAddto, Action completed)
        {
            try
            {
                AnalyticsService.TrackEvent("UpcomingShoot", new Dictionary<string, string> { { "Data", "Adds guns to Syndicate" } });

                if (await _syndicateService.AddToSyndicate(gunToAdd, syndicateToAddto.Id))
                {
                    completed?.Invoke();
                }
            }
            catch (SyndicateServiceException e)
            {
                var properties = new Dictionary<string, string>
                {
                    { "Chat", "AddGunToSyndicate SyndicateServiceException" }
                };
                AnalyticsService.TrackError(e, properties);
            }
        }

        /// <summary>
        /// Only the signed-in user's messages that end a sender run get receipts. The value from
        /// GetReadReceipt is used as the count of members who have not read the message, and
        /// seen-by subtracts it and the sender from the member count. Example: 5 members with 1
        /// unread gives SeenBy 3; 0 unread sets SeenByEveryone instead.
        /// </summary>
        void SetReadReceipts(GroupChannel channel)
        {
            var items = Items.Where(obj => obj is BaseChatMessageItemViewModel item && item.IsLastItemOfType && item.IsCurrentUser);
            if (items != null && items.Any())
            {
                foreach (var item in items)
                {
                    var chatMessageItem = (BaseChatMessageItemViewModel)item;

                    var unreadCount = channel.GetReadReceipt(chatMessageItem.Message);
                    var seenBy = _chatChannel.MemberCount - unreadCount - 1;

                    if (unreadCount == 0)
                    {
                        chatMessageItem.SeenByEveryone = true;
                    }
                    else
                    {
                        chatMessageItem.SeenByEveryone = false;
                        chatMessageItem.SeenBy = seenBy;
                    }
                }
            }
        }

        /// <summary>
        /// For a join or leave on this channel, sends a notice message carrying the user's nickname
        /// and the matching joined or left custom type.
        /// </summary>
        void OnUserJoinedLeftChannelHandler(object sender, ChatEventArguments e)
        {
            if (e.GroupChannel.Url == _chatChannel.Url)
            {
                _chatService.SendJoinedLeftMessage(_chatChannel, e.User.Nickname, e.UserLeftChannel ? SendBirdResources.CustomTypeLeft : SendBirdResources.CustomTypeJoined);
            }
        }

        string HandleChatTitleName(bool isSyndicate, ICollection<Gun> listOfKnownGuns, string[] members)
        {
            if (!isSyndicate)
            {
                return IsEmail(_userNickname) ? _userNickname.Split('@')[0] : _userNickname;
            }

            var names = _chatChannel.Name.Split(',');
            if (names.Length <= 1)
            {
                return _chatChannel.Name;
            }

            names = members.Length > names.Length ? members : names;
            var allNames = new System.Text.StringBuilder();
            int numOfExtraNames = 0;
            var userName = string.Empty;

            for (int i = 0; i < names.Length; i++)
            {
                if (i > 2)
                {
                    numOfExtraNames++;
                    continue;
                }
                userName = names[i];
                userName = userName.TrimStart(' ');

                if (IsEmail(userName))
                {
                    var gun = listOfKnownGuns == null ? null : listOfKnownGuns.FirstOrDefault(item => item.Email == userName);
                    if (!string.IsNullOrWhiteSpace(gun?.FirstName))
                    {
                        allNames.Append($"{gun.FirstName}, ");
                    }
                    else
                    {
                        allNames.Append($"{userName.Split('@')[0]}, ");
                    }
                }
                else
                {
                    allNames.Append($"{userName.Split(' ')[0]}, ");
                }
            }

            var chatTitle = allNames.ToString();
            chatTitle = chatTitle.TrimEnd(',', ' ');

            if (numOfExtraNames > 0)
            {
                chatTitle = $"{chatTitle} +{numOfExtraNames}";
            }

            return chatTitle;
        }

        /// <summary>
        /// Uses MailAddress parsing as the test; any exception, including the one for null, counts
        /// as not an email.
        /// </summary>
        private bool IsEmail(string email)
        {
            try
            {
                new System.Net.Mail.MailAddress(email);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// In a two-person chat where the user has no syndicates, the add-to-syndicate entry is
        /// removed by its label before OptionsPressed is raised.
        /// </summary>
        void HandleOptionsClicked()
        {
            var args = _optionsArgs;
            if (!_syndicateChat && !_hasSyndicates)
            {
                args.Options.Remove(_addToConversationText);
            }

            OptionsPressed?.Invoke(this, args);
        }

        /// <summary>
        /// Navigation input for Prepare; when ChatChannel is null the other values are ignored.
        /// </summary>
        public class Parameters
        {
            public GroupChannel ChatChannel { get; set; }
            public Syndicate SelectedSyndicate { get; set; }
            public Gun Gun { get; set; }
            public ICollection<Gun> KnownGuns { get; set; }
            public bool HasSyndicates { get; set; }
        }
    }
}
