/*
 * Chat contract built on SendBird GroupChannel and BaseMessage types. Connection, unread counts,
 * channel lists, incoming messages, title and read-receipt changes, membership changes and typing
 * all arrive as events. Most actions are void calls. Only LoadPreviousMessages and CreateUser
 * return Tasks, and channel creation reports its result through a completion callback.
 */
using SendBird;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IChatService
    {
        event EventHandler<ChatEventArguments> OnChatConnected;

        event EventHandler<ChatEventArguments> OnUnreadMessageCountReceived;

        event EventHandler<ChatEventArguments> OnListOfChannelsReceived;

        event EventHandler<ChatMessageArguments> OnMessageReceived;

        event EventHandler<ChatEventArguments> OnChatTitleUpdated;

        event EventHandler<ChatEventArguments> OnReadReceiptsUpdated;

        event EventHandler<ChatEventArguments> OnChatDisconnected;

        event EventHandler<ChatEventArguments> OnUserJoinedLeftChannel;

        /// <summary>
        /// Uses a plain EventHandler, so typing notifications carry no chat-specific arguments,
        /// unlike the other events.
        /// </summary>
        event EventHandler OnPersonTyping;

        bool ChatConnected { get; }

        string FireBaseToken { get; set; }

        Action OnChanelChangedAction { get; set; }

        void ConnectChat();

        void DisconnectChat(bool resetHandlers = true);

        void GetUnreadMessages();

        void GetListOfChannels();

        void SendMessage(GroupChannel groupChannel, string message);

        void SendJoinedLeftMessage(GroupChannel groupChannel, string message, string customType);

        void SendImageMessage(GroupChannel groupChannel, CloudinaryImage image);

        void SendRecommendMessage(GroupChannel groupChannel, string fileUrl, string name, string data);

        void ChangeChannelName(GroupChannel groupChannel, string channelName);

        /// <summary>
        /// The callback receives a string, while CreateChatChannel hands back the GroupChannel
        /// itself.
        /// </summary>
        void CreateSyndicateChannel(List<string> userEmails, string channelName, Action<string> completed);

        void CreateChatChannel(List<string> userEmails, Action<GroupChannel> completed);

        /// <summary>
        /// Gives up to messagesPerPage messages before and after fromTime once they are loaded.
        /// </summary>
        Task<List<BaseMessage>> LoadPreviousMessages(GroupChannel groupChannel, int messagesPerPage, long fromTime);

        void ClearChatEvents();

        Task CreateUser(string id, string nickname);
    }
}
