/*
 * Wraps the SendBird chat client for the app. ConnectChat initialises the client and connects as
 * the signed-in user, and the connect callback then sets the user's info, raises OnChatConnected,
 * fetches the unread count, adds connection and channel handlers, and registers the push token.
 * The other methods send messages, load history, and list or create channels, turning SendBird
 * callbacks into this class's events or Task results. Unqualified calls such as Init, Connect,
 * Disconnect and CreateMyGroupChannelListQuery are static SendBird members brought in by the using
 * static directives. _chatConnected stops a second connect, and _triedToGetChats remembers a
 * channel-list request that got no query so it can be repeated after connecting.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Flurl.Http;
using SendBird;
using BriteRen.Common.Enum;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using static SendBird.GroupChannel;
using static SendBird.SendBirdClient;

namespace BriteRen.Common.Services
{
    public class ChatService : IChatService
    {
        /// <summary>
        /// The same ID is used to add both the connection handler and the channel handler.
        /// </summary>
        private const string UNIQUE_HANDLER_ID = "ConnectionHandler";

        private readonly RestClient.Standard.IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        private readonly IPlatformService _platformService;
        private readonly IAnalyticsService _analyticsService;

        public bool ChatConnected => _chatConnected;
        /// <summary>
        /// The push token is only read inside the connect callback, so it must be set before
        /// ConnectChat completes to be registered in that session.
        /// </summary>
        private string _fireBaseToken = "";
        /// <summary>
        /// Set when GetListOfChannels could not create a query; HandleConnectedToSendBird clears it
        /// and asks for the list again once connected.
        /// </summary>
        private bool _triedToGetChats;
        /// <summary>
        /// Becomes true as soon as Init succeeds, before Connect reports back, so a repeated
        /// ConnectChat during the connect does nothing; cleared on a connect error or once
        /// Disconnect completes.
        /// </summary>
        private bool _chatConnected;

        public string FireBaseToken
        {
            get => _fireBaseToken;
            set => _fireBaseToken = value;
        }

        /// <summary>
        /// A plain delegate rather than an event, so ResetEventHandlers and ClearChatEvents leave
        /// it attached; it is called whenever a channel changes.
        /// </summary>
        public Action OnChanelChangedAction { get; set; }
        public event EventHandler<ChatEventArguments> OnChatConnected;
        public event EventHandler<ChatEventArguments> OnUnreadMessageCountReceived;
        public event EventHandler<ChatEventArguments> OnListOfChannelsReceived;
        public event EventHandler<ChatMessageArguments> OnMessageReceived;
        public event EventHandler<ChatEventArguments> OnChatTitleUpdated;
        public event EventHandler<ChatEventArguments> OnReadReceiptsUpdated;
        public event EventHandler<ChatEventArguments> OnChatDisconnected;
        public event EventHandler<ChatEventArguments> OnUserJoinedLeftChannel;
        public event EventHandler OnPersonTyping;

        public ChatService(IAuthenticationService authenticationService, IPlatformService platformService, RestClient.Standard.IRestClient restClient, IAnalyticsService analyticsService)
        {
            _authenticationService = authenticationService;
            _platformService = platformService;
            _restClient = restClient;
            _analyticsService = analyticsService;
        }

        public void ConnectChat()
        {
            // Does nothing when already flagged as connected or when no user is signed in; the
            // SendBird user ID is the signed-in user's UserId.
            if (!_chatConnected && _authenticationService.UserDetails != null)
            {
                _chatConnected = Init(SharedConfig.Instance.SendBirdAppID);
                if (_chatConnected)
                {
                    Connect(_authenticationService.UserDetails.UserId, HandleConnectedToSendBird);
                }
            }
        }

        /// <summary>
        /// Passing false keeps every subscriber attached, so the same listeners work after a later
        /// ConnectChat.
        /// </summary>
        public void DisconnectChat(bool resetHandlers = true)
        {
            if (!_chatConnected)
            {
                return;
            }

            Disconnect(() =>
            {
                _chatConnected = false;
                // Raised before ResetEventHandlers so the OnChatDisconnected listeners still hear
                // the disconnect before they are removed.
                OnChatDisconnected?.Invoke(this, new ChatEventArguments());

                if (resetHandlers)
                {
                    ResetEventHandlers();
                }
            });
        }

        public void GetUnreadMessages()
        {
            // A failed request raises nothing, so listeners only ever receive successful counts.
            GetTotalUnreadMessageCount((unreadMessageCount, e) =>
            {
                if (e == null)
                {
                    OnUnreadMessageCountReceived?.Invoke(this, new ChatEventArguments(unreadMessageCount));
                }
            });
        }

        public void GetListOfChannels()
        {
            GroupChannelListQuery groupChannelListQuery = CreateMyGroupChannelListQuery();
            if (groupChannelListQuery == null)
            {
                // With no query there is nothing to run; the flag makes HandleConnectedToSendBird
                // call this method again after connecting.
                _triedToGetChats = true;
                return;
            }

            groupChannelListQuery.IncludeEmpty = true;
            // Next is called once, so only the first page of up to 100 channels is reported;
            // IncludeEmpty keeps channels that have no messages.
            groupChannelListQuery.Limit = 100;

            groupChannelListQuery.Next((channels, e ) =>
            {
                // Runs before the error check; a failed query may give null channels.
                foreach (var channel in channels ?? new List<GroupChannel>())
                {
                    // Push is switched on for each listed channel every time the list is fetched;
                    // errors from this are only written to the console.
                    channel.SetPushPreference(true, PushResponseHandler);
                }

                ChatEventArguments arguments = null;

                // On error the event still fires, but with null arguments, so subscribers must
                // handle a null argument.
                if (e == null)
                {
                    arguments = new ChatEventArguments(channels);
                }

                OnListOfChannelsReceived?.Invoke(this, arguments);
            });
        }

        void PushResponseHandler(SendBirdException e)
        {
            if( e != null)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// The task completes when Load's callback gives the page; on error it gives an empty list.
        /// </summary>
        public Task<List<BaseMessage>> LoadPreviousMessages(GroupChannel groupChannel, int messagesPerPage, long fromTime)
        {
            var completionSource = new TaskCompletionSource<List<BaseMessage>>();

            // messagesPerPage is passed for both count arguments of Load; if the callback never
            // runs, the returned task never completes.
            groupChannel.CreateMessageListQuery().Load(fromTime, messagesPerPage, messagesPerPage, true, (queryResult, e) =>
            {
                completionSource.SetResult(e == null ? queryResult : new List<BaseMessage>());
            });

            return completionSource.Task;
        }

        public void SendMessage(GroupChannel groupChannel, string message)
        {
            // A sent message also raises OnMessageReceived, so the sender's own messages reach the
            // same listeners as incoming ones; a failed send raises nothing.
            groupChannel.SendUserMessage(message, (sentMessage, e) =>
            {
                if (e == null)
                {
                    OnMessageReceived?.Invoke(this, new ChatMessageArguments(sentMessage, groupChannel));
                }
            });
        }

        public void SendJoinedLeftMessage(GroupChannel groupChannel, string message, string customType)
        {
            // Works like SendMessage, but sends an empty data string and the given custom type.
            groupChannel.SendUserMessage(message, string.Empty, customType, (sentMessage, e) =>
            {
                if (e == null)
                {
                    OnMessageReceived?.Invoke(this, new ChatMessageArguments(sentMessage, groupChannel));
                }
            });
        }

        public void SendImageMessage(GroupChannel groupChannel, CloudinaryImage image)
        {
            // The image is sent by URL, with its byte count passed as the file size and its public
            // ID as the name.
            HandleSendImageMessage(groupChannel, image.Url, image.PublicID, SendBirdResources.CustomTypeFileImage, image.Bytes);
        }

        public void SendRecommendMessage(GroupChannel groupChannel, string fileUrl, string name, string data)
        {
            // Uses the same file-message path, with a size of 0 and the extra data string
            // attached.
            HandleSendImageMessage(groupChannel, fileUrl, name, SendBirdResources.CustomTypeRecommend, 0, data);
        }

        void HandleSendImageMessage(GroupChannel groupChannel, string url, string name, string type, int fileSize, string data = null)
        {
            groupChannel.SendFileMessageWithURL(url, name, type, fileSize, data, (sentMessage, e) =>
            {
                if (e == null)
                {
                    OnMessageReceived?.Invoke(this, new ChatMessageArguments(sentMessage, groupChannel));
                }
            });
        }

        public void ChangeChannelName(GroupChannel groupChannel, string channelName)
        {
            // Only the channel name is given; the other three arguments are null.
            groupChannel.UpdateChannel(channelName, null, null, null);
        }

        public void CreateSyndicateChannel(List<string> userEmails, string channelName, Action<string> completed)
        {
            // The emails are passed where SendBird takes user IDs; the flag is false here and true
            // in CreateChatChannel, and the custom type is "Syndicate". completed receives only
            // the channel URL and is not called on error.
            CreateChannelWithUserIds(userEmails, false, channelName, null, null, "Syndicate", (channel, e) =>
            {
                if (e == null)
                {
                    completed.Invoke(channel.Url);
                }
            });
        }

        public void CreateChatChannel(List<string> userEmails, Action<GroupChannel> completed)
        {
            // On error completed is never called, so a caller waiting on it gets no reply.
            CreateChannelWithUserIds(userEmails, true, (channel, e) =>
            {
                if (e == null)
                {
                    completed.Invoke(channel);
                }
            });
        }

        /// <summary>
        /// Creates the user through the SendBird REST API with Flurl instead of through the client
        /// SDK.
        /// </summary>
        public async Task CreateUser(string id, string nickname)
        {
            try
            {
                var options = new
                {
                    user_id = id,
                    nickname,
                    profile_url = ""
                };

                // IsDemo chooses both the app ID placed in the URL and the API token, so both
                // always come from the same environment.
                var appid = SharedConfig.Instance.IsDemo ? SendBirdResources.AppIDDemo : SendBirdResources.AppIDDev;
                var url = string.Format(SendBirdResources.UsersUrl, appid);
                var tok = SharedConfig.Instance.IsDemo ? SendBirdResources.DemoToken : SendBirdResources.DevToken;

                // The anonymous object is posted as JSON with keys user_id, nickname and an empty
                // profile_url, with a 30-second timeout.
                await url.WithHeader("api-token", tok).WithTimeout(30).PostJsonAsync(options);
            }
            catch (Exception ex)
            {
                // Any exception is sent to analytics and then swallowed, so the returned task
                // completes normally even when the user was not created.
                var dictionary = new Dictionary<string, string> { { "CreateSendbirdUser", "CreateSendbirdUser Exception" } };
                _analyticsService.TrackError(ex, dictionary);
            }
        }

        public void ClearChatEvents()
        {
            // Clears only the per-conversation events; OnChatConnected and the unread,
            // channel-list and disconnect events stay attached.
            OnMessageReceived = null;
            OnPersonTyping = null;
            OnChatTitleUpdated = null;
            OnReadReceiptsUpdated = null;
            OnUserJoinedLeftChannel = null;
        }

        /// <summary>
        /// On error the connected flag is cleared, so the next ConnectChat, when a screen appears,
        /// tries again.
        /// </summary>
        void HandleConnectedToSendBird(SendBird.User user, SendBirdException exception)
        {
            if (exception != null)
            {
                _chatConnected = false;
                return;
            }
            // Past the return the exception is null, so this line always sets the flag to true.
            _chatConnected = exception == null;
            // Sets the first name and keeps the profile URL SendBird already holds; everything
            // that needs a live session waits for this update's callback.
            UpdateCurrentUserInfo(_authenticationService.UserDetails.UserFirstName, user.ProfileUrl, e =>
            {
                OnChatConnected?.Invoke(this, new ChatEventArguments());

                GetUnreadMessages();

                SetUpConnectionHandler();

                SetUpChannelHandler();

                // A token is registered only if one was set: APNS on iOS and FCM on every other
                // OS.
                if (!string.IsNullOrWhiteSpace(FireBaseToken))
                {
                    if (_platformService.DeviceOS() == DeviceType.iOS)
                    {
                        RegisterAPNSPushTokenForCurrentUser(FireBaseToken, HandleRegisteredForPushNotifications);
                    }
                    else
                    {
                        RegisterFCMPushTokenForCurrentUser(FireBaseToken, HandleRegisteredForPushNotifications);
                    }
                }
            });

            // This runs right after the profile update starts, not inside its callback, so the
            // channel list can be requested before OnChatConnected fires.
            if (_triedToGetChats && _chatConnected)
            {
                _triedToGetChats = false;
                GetListOfChannels();
            }
        }

        void HandleRegisteredForPushNotifications(PushTokenRegistrationStatus status, SendBirdException e)
        {
            if (e != null)
            {
                return;
            }
        }

        void SetUpConnectionHandler()
        {
            var connectionHandler = new ConnectionHandler
            {
                OnReconnectFailed = () =>
                {
                },
                OnReconnectStarted = () =>
                {
                },
                OnReconnectSucceeded = () =>
                {
                    // After a reconnect only the unread count is refreshed; the failed and started
                    // callbacks do nothing.
                    GetUnreadMessages();
                }
            };

            AddConnectionHandler(UNIQUE_HANDLER_ID, connectionHandler);
        }

        void SetUpChannelHandler()
        {
            // Each SendBird callback is forwarded as the matching event. Typing raises
            // EventArgs.Empty with no channel, and the last argument is false for a join and true
            // for a leave.
            var channelHandler = new ChannelHandler
            {
                OnMessageReceived = (baseChannel, baseMessage) => OnMessageReceived?.Invoke(this, new ChatMessageArguments(baseMessage, baseChannel)),
                OnChannelChanged = baseChannel => OnChatTitleUpdated?.Invoke(this, new ChatEventArguments(baseChannel)),
                OnTypingStatusUpdated = channel => OnPersonTyping?.Invoke(this, EventArgs.Empty),
                OnReadReceiptUpdated = channel => OnReadReceiptsUpdated?.Invoke(this, new ChatEventArguments(channel)),
                OnUserJoined = (channel, user) => OnUserJoinedLeftChannel?.Invoke(this, new ChatEventArguments(channel, user, false)),
                OnUserLeft = (channel, user) =>  OnUserJoinedLeftChannel?.Invoke(this, new ChatEventArguments(channel, user, true))
            };
            // A changed channel updates an open chat's title and the list of chats.
            channelHandler.OnChannelChanged = channel =>
            {
                OnChatTitleUpdated?.Invoke(this, new ChatEventArguments(channel));
                OnChanelChangedAction?.Invoke();
            };

            AddChannelHandler(UNIQUE_HANDLER_ID, channelHandler);
        }

        void ResetEventHandlers()
        {
            // Clears the connection-level events and then the per-chat ones through
            // ClearChatEvents, but leaves OnChanelChangedAction in place.
            OnChatConnected = null;
            OnUnreadMessageCountReceived = null;
            OnListOfChannelsReceived = null;
            OnChatDisconnected = null;
            ClearChatEvents();
        }
    }
}
