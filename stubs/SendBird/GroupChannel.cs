// Stands in for the SendBird chat SDK: group channels kept by the chat server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace SendBird
{
    public class BaseChannel
    {
        public string Url { get; internal set; }
        public string Name { get; internal set; }
    }

    public class GroupChannel : BaseChannel
    {
        // One instance per channel url, updated in place whenever the server sends the channel,
        // so a screen holding a channel sees its members, typing and read state change.
        private static readonly Dictionary<string, GroupChannel> _channels = new Dictionary<string, GroupChannel>();
        private Dictionary<string, long> _readAt = new Dictionary<string, long>();

        public List<User> Members { get; private set; } = new List<User>();
        public int MemberCount { get; private set; }
        public BaseMessage LastMessage { get; private set; }
        public int UnreadMessageCount { get; private set; }
        public List<User> TypingMembers { get; private set; } = new List<User>();

        private string Path => $"group_channels/{SendBirdClient.Escape(Url)}";

        public static GroupChannelListQuery CreateMyGroupChannelListQuery()
        {
            var user = SendBirdClient.CurrentUser;
            return user == null ? null : new GroupChannelListQuery(user.UserId);
        }

        public static void CreateChannelWithUserIds(List<string> userIds, bool isDistinct, Action<GroupChannel, SendBirdException> handler)
        {
            CreateChannelWithUserIds(userIds, isDistinct, null, null, null, null, handler);
        }

        /// <summary>
        /// The connected user is always a member; ids the server does not know are left out. A
        /// distinct channel with the same members is returned instead of a new one.
        /// </summary>
        public static void CreateChannelWithUserIds(List<string> userIds, bool isDistinct, string name, string coverUrl, string data, string customType,
            Action<GroupChannel, SendBirdException> handler)
        {
            var body = new { user_ids = userIds, is_distinct = isDistinct, name, cover_url = coverUrl, data, custom_type = customType };
            CallForChannel(HttpMethod.Post, "group_channels", body, handler);
        }

        public static void GetChannel(string channelUrl, Action<GroupChannel, SendBirdException> handler)
        {
            CallForChannel(HttpMethod.Get, $"group_channels/{SendBirdClient.Escape(channelUrl)}", null, handler);
        }

        public static void GetTotalUnreadMessageCount(Action<int, SendBirdException> handler)
        {
            SendBirdClient.Call(async () =>
            {
                var user = SendBirdClient.RequireUser();
                var json = await SendBirdClient.SendAsync(HttpMethod.Get, $"users/{SendBirdClient.Escape(user.UserId)}/unread_message_count", null);
                return (int)json["unread_count"];
            }, handler);
        }

        public void MarkAsRead()
        {
            CallForChannel(HttpMethod.Put, $"{Path}/messages/mark_as_read", null, null);
        }

        public void StartTyping()
        {
            CallForChannel(HttpMethod.Post, $"{Path}/typing", null, null);
        }

        public void EndTyping()
        {
            CallForChannel(HttpMethod.Delete, $"{Path}/typing", null, null);
        }

        /// <summary>
        /// Number of members, other than the sender, who have not read the message yet.
        /// </summary>
        public int GetReadReceipt(BaseMessage message)
        {
            lock (_channels)
            {
                return Members.Count(m => m.UserId != message.SenderId && (!_readAt.TryGetValue(m.UserId, out var readAt) || readAt < message.CreatedAt));
            }
        }

        public void Leave(Action<SendBirdException> handler)
        {
            SendBirdClient.Call(() => SendBirdClient.SendAsync(HttpMethod.Put, $"{Path}/leave", null), handler);
        }

        public void InviteWithUserId(string userId, Action<SendBirdException> handler)
        {
            InviteWithUserIds(new List<string> { userId }, handler);
        }

        public void InviteWithUserIds(List<string> userIds, Action<SendBirdException> handler)
        {
            CallForChannel(HttpMethod.Post, $"{Path}/invite", new { user_ids = userIds }, (channel, e) => handler?.Invoke(e));
        }

        public void SetPushPreference(bool enable, Action<SendBirdException> handler)
        {
            SendBirdClient.Call(() => SendBirdClient.SendAsync(HttpMethod.Put, $"{Path}/push_preference", new { enable }), handler);
        }

        /// <summary>
        /// A null name, cover url or data leaves that value as it is.
        /// </summary>
        public void UpdateChannel(string name, string coverUrl, string data, Action<GroupChannel, SendBirdException> handler)
        {
            CallForChannel(HttpMethod.Put, Path, new { name, cover_url = coverUrl, data }, handler);
        }

        public void SendUserMessage(string message, Action<UserMessage, SendBirdException> handler)
        {
            SendUserMessage(message, null, null, handler);
        }

        public void SendUserMessage(string message, string data, string customType, Action<UserMessage, SendBirdException> handler)
        {
            SendMessage(new { message_type = "MESG", message, data, custom_type = customType }, handler);
        }

        public void SendFileMessageWithURL(string url, string name, string type, int size, string data, Action<FileMessage, SendBirdException> handler)
        {
            SendMessage(new { message_type = "FILE", url, name, file_type = type, file_size = size, data }, handler);
        }

        public PreviousMessageListQuery CreatePreviousMessageListQuery()
        {
            return new PreviousMessageListQuery(this);
        }

        public MessageListQuery CreateMessageListQuery()
        {
            return new MessageListQuery(this);
        }

        internal async Task<List<BaseMessage>> LoadMessagesAsync(long timestamp, int prevLimit, int nextLimit, bool reverse)
        {
            var query = $"message_ts={timestamp}&prev_limit={prevLimit}&next_limit={nextLimit}&reverse={(reverse ? "true" : "false")}";
            var json = await SendBirdClient.SendAsync(HttpMethod.Get, $"{Path}/messages?{query}", null);
            return json["messages"].Select(BaseMessage.FromJson).ToList();
        }

        void SendMessage<T>(object body, Action<T, SendBirdException> handler) where T : BaseMessage
        {
            SendBirdClient.Call(async () =>
            {
                var json = await SendBirdClient.SendAsync(HttpMethod.Post, $"{Path}/messages", body);
                var message = BaseMessage.FromJson(json);
                lock (_channels)
                {
                    LastMessage = message;
                }
                return (T)message;
            }, handler);
        }

        static void CallForChannel(HttpMethod method, string path, object body, Action<GroupChannel, SendBirdException> handler)
        {
            SendBirdClient.Call(async () => FromJson(await SendBirdClient.SendAsync(method, path, body)), handler);
        }

        /// <summary>
        /// Returns the one instance for the channel's url, updated from the server's answer.
        /// </summary>
        internal static GroupChannel FromJson(JToken json)
        {
            if (json == null || json.Type == JTokenType.Null)
            {
                return null;
            }

            lock (_channels)
            {
                var url = (string)json["channel_url"];
                if (!_channels.TryGetValue(url, out var channel))
                {
                    channel = new GroupChannel { Url = url };
                    _channels[url] = channel;
                }

                channel.Name = (string)json["name"];
                channel.Members = json["members"].Select(User.FromJson).ToList();
                channel.MemberCount = (int)json["member_count"];
                channel.LastMessage = BaseMessage.FromJson(json["last_message"]);
                channel.UnreadMessageCount = (int)json["unread_message_count"];
                channel.TypingMembers = json["typing_members"].Select(User.FromJson).ToList();
                channel._readAt = ((JObject)json["read_receipt"]).Properties().ToDictionary(p => p.Name, p => (long)p.Value);
                return channel;
            }
        }
    }
}
