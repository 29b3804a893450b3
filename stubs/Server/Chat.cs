// Stands in for the SendBird chat service: users, group channels, messages, read marks and typing, in memory.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Mvc;

/// <summary>
/// Chat routes under /sendbird/{appId}/v3. Each app id has its own store. The calling user is named
/// by the User-Id header; each change is logged as an event that the members' clients poll for.
/// </summary>
public static class Chat
{
    private static readonly ConcurrentDictionary<string, ChatApp> _apps = new();
    private static readonly JsonSerializerOptions _json = new();

    public static void MapChat(this IEndpointRouteBuilder app)
    {
        // The real Platform API requires an Api-Token header on each request; these routes check
        // no token.
        var v3 = app.MapGroup("/sendbird/{appId}/v3");

        v3.MapPost("/users", (string appId, UserBody body) =>
        {
            if (string.IsNullOrEmpty(body?.UserId))
            {
                return Error(400, "user_id is required");
            }
            var store = Store(appId);
            lock (store)
            {
                // Posting an id that already exists gives back the stored user unchanged, whereas
                // the real Platform API rejects a duplicate user id with an error.
                if (!store.Users.TryGetValue(body.UserId, out var user))
                {
                    user = new ChatUser { Id = body.UserId, Nickname = body.Nickname ?? "", ProfileUrl = body.ProfileUrl ?? "" };
                    store.Users[user.Id] = user;
                }
                return Ok(UserJson(user));
            }
        });

        v3.MapPost("/users/{userId}/connect", (string appId, string userId) =>
        {
            var store = Store(appId);
            lock (store)
            {
                if (!store.Users.TryGetValue(userId, out var user))
                {
                    user = new ChatUser { Id = userId, Nickname = "", ProfileUrl = "" };
                    store.Users[userId] = user;
                }
                return Ok(new { user = UserJson(user), last_event_id = store.Events.Count == 0 ? 0 : store.Events[^1].Id });
            }
        });

        v3.MapPut("/users/{userId}", (string appId, string userId, UserBody body) =>
        {
            var store = Store(appId);
            lock (store)
            {
                if (!store.Users.TryGetValue(userId, out var user))
                {
                    return Error(404, "user not found");
                }
                user.Nickname = body?.Nickname ?? user.Nickname;
                user.ProfileUrl = body?.ProfileUrl ?? user.ProfileUrl;
                return Ok(UserJson(user));
            }
        });

        v3.MapPost("/users/{userId}/push/{kind}", (string appId, string userId, string kind, PushBody body) =>
        {
            var store = Store(appId);
            lock (store)
            {
                if (!store.Users.TryGetValue(userId, out var user) || string.IsNullOrEmpty(body?.Token))
                {
                    return Error(400, "unknown user or empty token");
                }
                // Tokens are only stored here, and nothing sends push notifications, which the
                // real service delivers to members' devices.
                user.PushTokens[kind] = body.Token;
                return Ok(new { type = kind, token = body.Token });
            }
        });

        v3.MapGet("/users/{userId}/unread_message_count", (string appId, string userId) =>
        {
            var store = Store(appId);
            lock (store)
            {
                var count = store.Channels.Values.Where(c => c.Members.Contains(userId)).Sum(c => Unread(c, userId));
                return Ok(new { unread_count = count });
            }
        });

        v3.MapGet("/users/{userId}/my_group_channels", (string appId, string userId, int? limit, int? offset, [FromQuery(Name = "show_empty")] bool? showEmpty) =>
        {
            var store = Store(appId);
            lock (store)
            {
                var channels = store.Channels.Values
                    .Where(c => c.Members.Contains(userId) && (showEmpty == true || c.Messages.Count > 0))
                    .OrderByDescending(c => c.Messages.Count > 0 ? c.Messages[^1].CreatedAt : c.CreatedAt)
                    .Skip(offset ?? 0)
                    .Take(limit ?? 20)
                    .Select(c => ChannelJson(store, c, userId))
                    .ToList();
                return Ok(new { channels });
            }
        });

        v3.MapGet("/users/{userId}/events", (string appId, string userId, long? after) =>
        {
            var store = Store(appId);
            lock (store)
            {
                // An event's id is its place in the log plus one, so the ones after `after` are skipped to.
                var events = store.Events.Skip((int)Math.Min(Math.Max(after ?? 0, 0), store.Events.Count))
                    .Where(e => e.To.Contains(userId))
                    .Select(e => new
                    {
                        event_id = e.Id,
                        kind = e.Kind,
                        channel = ChannelJson(store, store.Channels[e.ChannelUrl], userId),
                        message = e.Message == null ? null : MessageJson(store, e.Message),
                        user = e.UserId == null ? null : UserJson(store.Users[e.UserId])
                    })
                    .ToList();
                return Ok(new { events });
            }
        });

        v3.MapPost("/group_channels", (string appId, HttpRequest request, ChannelBody body) =>
        {
            var store = Store(appId);
            var caller = Caller(request);
            lock (store)
            {
                // Ids the service does not know are left out, so a channel may have one member.
                var members = (body?.UserIds ?? new List<string>()).Append(caller)
                    .Where(id => id != null && store.Users.ContainsKey(id))
                    .Distinct()
                    .ToList();
                if (body?.IsDistinct == true)
                {
                    var existing = store.Channels.Values.FirstOrDefault(c => c.IsDistinct && c.Members.Count == members.Count && !c.Members.Except(members).Any());
                    if (existing != null)
                    {
                        return Ok(ChannelJson(store, existing, caller));
                    }
                }

                var channel = new ChatChannel
                {
                    Url = "sendbird_group_channel_" + Guid.NewGuid().ToString("N"),
                    Name = body?.Name ?? "",
                    CoverUrl = body?.CoverUrl ?? "",
                    Data = body?.Data ?? "",
                    CustomType = body?.CustomType ?? "",
                    IsDistinct = body?.IsDistinct == true,
                    CreatedAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    Members = members
                };
                store.Channels[channel.Url] = channel;
                return Ok(ChannelJson(store, channel, caller));
            }
        });

        v3.MapGet("/group_channels/{url}", (string appId, string url, HttpRequest request) =>
            WithChannel(appId, url, (store, channel) => Ok(ChannelJson(store, channel, Caller(request)))));

        v3.MapPut("/group_channels/{url}", (string appId, string url, HttpRequest request, ChannelBody body) =>
            WithChannel(appId, url, (store, channel) =>
            {
                channel.Name = body?.Name ?? channel.Name;
                channel.CoverUrl = body?.CoverUrl ?? channel.CoverUrl;
                channel.Data = body?.Data ?? channel.Data;
                AddEvent(store, channel, "changed");
                return Ok(ChannelJson(store, channel, Caller(request)));
            }));

        v3.MapPost("/group_channels/{url}/invite", (string appId, string url, HttpRequest request, ChannelBody body) =>
            WithChannel(appId, url, (store, channel) =>
            {
                var added = (body?.UserIds ?? new List<string>())
                    .Where(id => id != null && store.Users.ContainsKey(id) && !channel.Members.Contains(id))
                    .Distinct()
                    .ToList();
                foreach (var id in added)
                {
                    channel.Members.Add(id);
                    AddEvent(store, channel, "joined", userId: id);
                }
                return Ok(ChannelJson(store, channel, Caller(request)));
            }));

        v3.MapPut("/group_channels/{url}/leave", (string appId, string url, HttpRequest request) =>
            WithMember(appId, url, request, (store, channel, caller) =>
            {
                channel.Members.Remove(caller);
                channel.ReadAt.Remove(caller);
                channel.Typing.Remove(caller);
                channel.PushOff.Remove(caller);
                AddEvent(store, channel, "left", userId: caller);
                return Ok(new { });
            }));

        v3.MapPut("/group_channels/{url}/push_preference", (string appId, string url, HttpRequest request, PushPreferenceBody body) =>
            WithMember(appId, url, request, (store, channel, caller) =>
            {
                if (body?.Enable == false)
                {
                    // This setting is only recorded and read back, since this stub sends no push
                    // notifications for it to switch off.
                    channel.PushOff.Add(caller);
                }
                else
                {
                    channel.PushOff.Remove(caller);
                }
                return Ok(new { enable = !channel.PushOff.Contains(caller) });
            }));

        v3.MapPost("/group_channels/{url}/messages", (string appId, string url, HttpRequest request, MessageBody body) =>
            WithMember(appId, url, request, (store, channel, caller) =>
            {
                if (body == null || (body.MessageType != "MESG" && body.MessageType != "FILE"))
                {
                    return Error(400, "message_type must be MESG or FILE");
                }

                // Times are unique within a channel, so paging by time never skips a message.
                var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                var last = channel.Messages.Count > 0 ? channel.Messages[^1].CreatedAt : 0;
                var message = new ChatMessage
                {
                    Id = ++store.LastMessageId,
                    ChannelUrl = channel.Url,
                    Type = body.MessageType,
                    UserId = caller,
                    Text = body.Message ?? "",
                    Data = body.Data ?? "",
                    CustomType = body.CustomType ?? "",
                    Url = body.Url,
                    Name = body.Name,
                    FileType = body.FileType,
                    FileSize = body.FileSize,
                    CreatedAt = Math.Max(now, last + 1)
                };
                channel.Messages.Add(message);
                channel.ReadAt[caller] = message.CreatedAt;
                AddEvent(store, channel, "message", message: message, except: caller);
                return Ok(MessageJson(store, message));
            }));

        v3.MapGet("/group_channels/{url}/messages", (string appId, string url, [FromQuery(Name = "message_ts")] long? messageTs,
            [FromQuery(Name = "prev_limit")] int? prevLimit, [FromQuery(Name = "next_limit")] int? nextLimit, bool? reverse) =>
            WithChannel(appId, url, (store, channel) =>
            {
                var ts = messageTs ?? long.MaxValue;
                var before = channel.Messages.Where(m => m.CreatedAt < ts).TakeLast(prevLimit ?? 15);
                var after = channel.Messages.Where(m => m.CreatedAt >= ts).Take(nextLimit ?? 15);
                var messages = before.Concat(after);
                if (reverse == true)
                {
                    messages = messages.Reverse();
                }
                return Ok(new { messages = messages.Select(m => MessageJson(store, m)).ToList() });
            }));

        v3.MapPut("/group_channels/{url}/messages/mark_as_read", (string appId, string url, HttpRequest request) =>
            WithMember(appId, url, request, (store, channel, caller) =>
            {
                var last = channel.Messages.Count > 0 ? channel.Messages[^1].CreatedAt : 0;
                channel.ReadAt[caller] = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), last);
                AddEvent(store, channel, "read");
                return Ok(ChannelJson(store, channel, caller));
            }));

        v3.MapPost("/group_channels/{url}/typing", (string appId, string url, HttpRequest request) =>
            WithMember(appId, url, request, (store, channel, caller) =>
            {
                channel.Typing.Add(caller);
                AddEvent(store, channel, "typing");
                return Ok(ChannelJson(store, channel, caller));
            }));

        v3.MapDelete("/group_channels/{url}/typing", (string appId, string url, HttpRequest request) =>
            WithMember(appId, url, request, (store, channel, caller) =>
            {
                channel.Typing.Remove(caller);
                AddEvent(store, channel, "typing");
                return Ok(ChannelJson(store, channel, caller));
            }));
    }

    static ChatApp Store(string appId) => _apps.GetOrAdd(appId, _ => new ChatApp());

    static string Caller(HttpRequest request) => request.Headers["User-Id"].FirstOrDefault();

    static IResult Ok(object value) => Results.Json(value, _json);

    /// <summary>
    /// Real SendBird error bodies also carry a numeric error code, while this stub sends only the
    /// error flag and the message.
    /// </summary>
    static IResult Error(int status, string message) => Results.Json(new { error = true, message }, _json, statusCode: status);

    static IResult WithChannel(string appId, string url, Func<ChatApp, ChatChannel, IResult> action)
    {
        var store = Store(appId);
        lock (store)
        {
            return store.Channels.TryGetValue(url, out var channel) ? action(store, channel) : Error(404, "channel not found");
        }
    }

    static IResult WithMember(string appId, string url, HttpRequest request, Func<ChatApp, ChatChannel, string, IResult> action)
    {
        var caller = Caller(request);
        return WithChannel(appId, url, (store, channel) =>
            channel.Members.Contains(caller) ? action(store, channel, caller) : Error(403, "not a member of this channel"));
    }

    /// <summary>
    /// The event goes to the channel's members at this moment (a leaving user is already out).
    /// </summary>
    static void AddEvent(ChatApp store, ChatChannel channel, string kind, ChatMessage message = null, string userId = null, string except = null)
    {
        store.Events.Add(new ChatEvent
        {
            Id = store.Events.Count + 1,
            Kind = kind,
            ChannelUrl = channel.Url,
            Message = message,
            UserId = userId,
            To = channel.Members.Where(m => m != except).ToList()
        });
    }

    static int Unread(ChatChannel channel, string userId)
    {
        var readAt = channel.ReadAt.TryGetValue(userId, out var at) ? at : 0;
        return channel.Messages.Count(m => m.UserId != userId && m.CreatedAt > readAt);
    }

    static object UserJson(ChatUser user) => new { user_id = user.Id, nickname = user.Nickname, profile_url = user.ProfileUrl };

    static object MessageJson(ChatApp store, ChatMessage message) => new
    {
        message_id = message.Id,
        type = message.Type,
        channel_url = message.ChannelUrl,
        user = UserJson(store.Users[message.UserId]),
        message = message.Text,
        data = message.Data,
        custom_type = message.CustomType,
        url = message.Url,
        name = message.Name,
        file_type = message.FileType,
        file_size = message.FileSize,
        created_at = message.CreatedAt
    };

    /// <summary>
    /// The channel as seen by userId (its unread count).
    /// </summary>
    static object ChannelJson(ChatApp store, ChatChannel channel, string userId) => new
    {
        channel_url = channel.Url,
        name = channel.Name,
        cover_url = channel.CoverUrl,
        data = channel.Data,
        custom_type = channel.CustomType,
        is_distinct = channel.IsDistinct,
        created_at = channel.CreatedAt,
        members = channel.Members.Select(id => UserJson(store.Users[id])).ToList(),
        member_count = channel.Members.Count,
        last_message = channel.Messages.Count > 0 ? MessageJson(store, channel.Messages[^1]) : null,
        unread_message_count = userId != null && channel.Members.Contains(userId) ? Unread(channel, userId) : 0,
        read_receipt = channel.ReadAt.Where(r => channel.Members.Contains(r.Key)).ToDictionary(r => r.Key, r => r.Value),
        typing_members = channel.Typing.Select(id => UserJson(store.Users[id])).ToList()
    };

    private sealed class ChatApp
    {
        public Dictionary<string, ChatUser> Users { get; } = new();
        public Dictionary<string, ChatChannel> Channels { get; } = new();
        public List<ChatEvent> Events { get; } = new();
        public long LastMessageId { get; set; }
    }

    private sealed class ChatUser
    {
        public string Id { get; set; }
        public string Nickname { get; set; }
        public string ProfileUrl { get; set; }
        public Dictionary<string, string> PushTokens { get; } = new();
    }

    private sealed class ChatChannel
    {
        public string Url { get; set; }
        public string Name { get; set; }
        public string CoverUrl { get; set; }
        public string Data { get; set; }
        public string CustomType { get; set; }
        public bool IsDistinct { get; set; }
        public long CreatedAt { get; set; }
        public List<string> Members { get; set; } = new();
        public List<ChatMessage> Messages { get; } = new();
        public Dictionary<string, long> ReadAt { get; } = new();
        public HashSet<string> Typing { get; } = new();
        public HashSet<string> PushOff { get; } = new();
    }

    private sealed class ChatMessage
    {
        public long Id { get; set; }
        public string ChannelUrl { get; set; }
        public string Type { get; set; }
        public string UserId { get; set; }
        public string Text { get; set; }
        public string Data { get; set; }
        public string CustomType { get; set; }
        public string Url { get; set; }
        public string Name { get; set; }
        public string FileType { get; set; }
        public int FileSize { get; set; }
        public long CreatedAt { get; set; }
    }

    private sealed class ChatEvent
    {
        public long Id { get; set; }
        public string Kind { get; set; }
        public string ChannelUrl { get; set; }
        public ChatMessage Message { get; set; }
        public string UserId { get; set; }
        public List<string> To { get; set; }
    }

    public sealed class UserBody
    {
        [JsonPropertyName("user_id")]
        public string UserId { get; set; }

        [JsonPropertyName("nickname")]
        public string Nickname { get; set; }

        [JsonPropertyName("profile_url")]
        public string ProfileUrl { get; set; }
    }

    public sealed class ChannelBody
    {
        [JsonPropertyName("user_ids")]
        public List<string> UserIds { get; set; }

        [JsonPropertyName("is_distinct")]
        public bool IsDistinct { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("cover_url")]
        public string CoverUrl { get; set; }

        [JsonPropertyName("data")]
        public string Data { get; set; }

        [JsonPropertyName("custom_type")]
        public string CustomType { get; set; }
    }

    public sealed class MessageBody
    {
        [JsonPropertyName("message_type")]
        public string MessageType { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonPropertyName("data")]
        public string Data { get; set; }

        [JsonPropertyName("custom_type")]
        public string CustomType { get; set; }

        [JsonPropertyName("url")]
        public string Url { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("file_type")]
        public string FileType { get; set; }

        [JsonPropertyName("file_size")]
        public int FileSize { get; set; }
    }

    public sealed class PushBody
    {
        [JsonPropertyName("token")]
        public string Token { get; set; }
    }

    public sealed class PushPreferenceBody
    {
        [JsonPropertyName("enable")]
        public bool Enable { get; set; }
    }
}
