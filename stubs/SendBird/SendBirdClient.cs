// Stands in for the SendBird chat SDK: the static client that talks to the chat server over HTTP.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SendBird
{
    public class SendBirdClient
    {
        private static readonly HttpClient _http = new HttpClient();
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, ConnectionHandler> _connectionHandlers = new Dictionary<string, ConnectionHandler>();
        private static readonly Dictionary<string, ChannelHandler> _channelHandlers = new Dictionary<string, ChannelHandler>();
        private static string _appId;
        private static CancellationTokenSource _polling;
        private static SynchronizationContext _mainThread;

        /// <summary>
        /// Base address of the chat server; the SENDBIRD_API environment variable overrides it.
        /// </summary>
        public static string ApiUrl { get; set; } = Environment.GetEnvironmentVariable("SENDBIRD_API") ?? "http://localhost:5080/sendbird";

        internal static User CurrentUser { get; private set; }

        public enum PushTokenRegistrationStatus
        {
            Success,
            Error
        }

        public class ConnectionHandler
        {
            public Action OnReconnectStarted { get; set; }
            public Action OnReconnectSucceeded { get; set; }
            /// <summary>
            /// This stub never raises OnReconnectFailed, because polling keeps retrying every 500
            /// ms until Disconnect; the real SDK reports a reconnect that gives up through this
            /// callback.
            /// </summary>
            public Action OnReconnectFailed { get; set; }
        }

        public class ChannelHandler
        {
            public Action<BaseChannel, BaseMessage> OnMessageReceived { get; set; }
            public Action<BaseChannel> OnChannelChanged { get; set; }
            public Action<GroupChannel> OnTypingStatusUpdated { get; set; }
            public Action<GroupChannel> OnReadReceiptUpdated { get; set; }
            public Action<GroupChannel, User> OnUserJoined { get; set; }
            public Action<GroupChannel, User> OnUserLeft { get; set; }
        }

        public static bool Init(string appId)
        {
            if (string.IsNullOrEmpty(appId))
            {
                return false;
            }

            _appId = appId;
            // Callbacks reach the app on the thread that initialised the client, its main thread.
            _mainThread = SynchronizationContext.Current;
            return true;
        }

        /// <summary>
        /// Creates the user on the server if needed, then polls the server for this user's channel
        /// events until Disconnect.
        /// </summary>
        public static void Connect(string userId, Action<User, SendBirdException> handler)
        {
            Call(async () =>
            {
                var json = await SendAsync(HttpMethod.Post, $"users/{Escape(userId)}/connect", null);
                var user = User.FromJson(json["user"]);
                lock (_lock)
                {
                    _polling?.Cancel();
                    CurrentUser = user;
                    _polling = new CancellationTokenSource();
                    var token = _polling.Token;
                    // The real SDK keeps a WebSocket open to receive live events. This stub
                    // instead starts a background task that asks the server for events newer than
                    // last_event_id every 500 ms.
                    Task.Run(() => PollEvents(user.UserId, (long)json["last_event_id"], token));
                }
                return user;
            }, handler);
        }

        public static void Disconnect(Action handler)
        {
            lock (_lock)
            {
                _polling?.Cancel();
                _polling = null;
                CurrentUser = null;
            }
            Dispatch(() => handler?.Invoke());
        }

        public static void UpdateCurrentUserInfo(string nickname, string profileUrl, Action<SendBirdException> handler)
        {
            Call(async () =>
            {
                var user = RequireUser();
                var json = await SendAsync(HttpMethod.Put, $"users/{Escape(user.UserId)}", new { nickname, profile_url = profileUrl });
                user.Nickname = (string)json["nickname"];
                user.ProfileUrl = (string)json["profile_url"];
            }, handler);
        }

        public static void RegisterAPNSPushTokenForCurrentUser(string token, Action<PushTokenRegistrationStatus, SendBirdException> handler)
        {
            RegisterPushToken("apns", token, handler);
        }

        public static void RegisterFCMPushTokenForCurrentUser(string token, Action<PushTokenRegistrationStatus, SendBirdException> handler)
        {
            RegisterPushToken("gcm", token, handler);
        }

        /// <summary>
        /// A handler added again under the same id replaces the earlier one.
        /// </summary>
        public static void AddConnectionHandler(string id, ConnectionHandler handler)
        {
            lock (_lock)
            {
                _connectionHandlers[id] = handler;
            }
        }

        public static void AddChannelHandler(string id, ChannelHandler handler)
        {
            lock (_lock)
            {
                _channelHandlers[id] = handler;
            }
        }

        static void RegisterPushToken(string kind, string token, Action<PushTokenRegistrationStatus, SendBirdException> handler)
        {
            Call(async () =>
            {
                await SendAsync(HttpMethod.Post, $"users/{Escape(RequireUser().UserId)}/push/{kind}", new { token });
                return PushTokenRegistrationStatus.Success;
            }, (status, e) => handler?.Invoke(e == null ? status : PushTokenRegistrationStatus.Error, e));
        }

        static async Task PollEvents(string userId, long lastEventId, CancellationToken token)
        {
            var online = true;
            while (!token.IsCancellationRequested)
            {
                JToken json = null;
                try
                {
                    json = await SendAsync(HttpMethod.Get, $"users/{Escape(userId)}/events?after={lastEventId}", null);
                }
                catch (Exception)
                {
                    if (online && !token.IsCancellationRequested)
                    {
                        online = false;
                        ForEachHandler(_connectionHandlers, h => h.OnReconnectStarted?.Invoke());
                    }
                }

                if (json != null)
                {
                    if (!online)
                    {
                        online = true;
                        ForEachHandler(_connectionHandlers, h => h.OnReconnectSucceeded?.Invoke());
                    }

                    foreach (var item in json["events"])
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        lastEventId = (long)item["event_id"];
                        RaiseEvent(item);
                    }
                }

                try
                {
                    await Task.Delay(500, token);
                }
                catch (TaskCanceledException)
                {
                }
            }
        }

        static void RaiseEvent(JToken item)
        {
            var channel = GroupChannel.FromJson(item["channel"]);
            switch ((string)item["kind"])
            {
                case "message":
                    var message = BaseMessage.FromJson(item["message"]);
                    ForEachHandler(_channelHandlers, h =>
                    {
                        h.OnMessageReceived?.Invoke(channel, message);
                        h.OnChannelChanged?.Invoke(channel);
                    });
                    break;
                case "changed":
                    ForEachHandler(_channelHandlers, h => h.OnChannelChanged?.Invoke(channel));
                    break;
                case "typing":
                    ForEachHandler(_channelHandlers, h => h.OnTypingStatusUpdated?.Invoke(channel));
                    break;
                case "read":
                    ForEachHandler(_channelHandlers, h => h.OnReadReceiptUpdated?.Invoke(channel));
                    break;
                case "joined":
                    var joined = User.FromJson(item["user"]);
                    ForEachHandler(_channelHandlers, h => h.OnUserJoined?.Invoke(channel, joined));
                    break;
                case "left":
                    var left = User.FromJson(item["user"]);
                    ForEachHandler(_channelHandlers, h => h.OnUserLeft?.Invoke(channel, left));
                    break;
            }
        }

        /// <summary>
        /// An exception thrown by the app's handler is written out, so polling goes on.
        /// </summary>
        static void ForEachHandler<T>(Dictionary<string, T> handlers, Action<T> raise)
        {
            List<T> current;
            lock (_lock)
            {
                current = handlers.Values.ToList();
            }

            Dispatch(() =>
            {
                foreach (var handler in current)
                {
                    try
                    {
                        raise(handler);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                }
            });
        }

        /// <summary>
        /// Runs the callback on the app's main thread when it has one, else on this thread.
        /// </summary>
        internal static void Dispatch(Action callback)
        {
            var mainThread = _mainThread;
            if (mainThread == null)
            {
                callback();
            }
            else
            {
                mainThread.Post(_ => callback(), null);
            }
        }

        internal static User RequireUser()
        {
            return CurrentUser ?? throw new SendBirdException("Not connected: call SendBirdClient.Connect first.");
        }

        internal static string Escape(string value)
        {
            return Uri.EscapeDataString(value ?? string.Empty);
        }

        /// <summary>
        /// Sends one request to {ApiUrl}/{appId}/v3/{path} as the connected user and returns the
        /// JSON answer; a failure becomes a SendBirdException.
        /// </summary>
        internal static async Task<JToken> SendAsync(HttpMethod method, string path, object body)
        {
            if (_appId == null)
            {
                throw new SendBirdException("SendBirdClient.Init has not been called.");
            }

            // The real SDK reaches SendBird's hosted servers for the app id. This stub builds
            // every request URL from ApiUrl and names the user only by a User-Id header.
            var request = new HttpRequestMessage(method, $"{ApiUrl.TrimEnd('/')}/{Escape(_appId)}/v3/{path}");
            var user = CurrentUser;
            if (user != null)
            {
                request.Headers.Add("User-Id", user.UserId);
            }
            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            using (request)
            using (var response = await _http.SendAsync(request).ConfigureAwait(false))
            {
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    throw new SendBirdException($"Chat server answered {(int)response.StatusCode}: {text}");
                }
                return string.IsNullOrEmpty(text) ? new JObject() : JToken.Parse(text);
            }
        }

        /// <summary>
        /// Runs the call on a background thread and hands its result or error to the handler on the main thread.
        /// </summary>
        internal static void Call<T>(Func<Task<T>> call, Action<T, SendBirdException> handler)
        {
            Task.Run(async () =>
            {
                var result = default(T);
                SendBirdException error = null;
                try
                {
                    result = await call().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    error = ex as SendBirdException ?? new SendBirdException(ex.Message, ex);
                }
                Dispatch(() => handler?.Invoke(result, error));
            });
        }

        internal static void Call(Func<Task> call, Action<SendBirdException> handler)
        {
            Call(async () =>
            {
                await call().ConfigureAwait(false);
                return true;
            }, (done, e) => handler?.Invoke(e));
        }
    }
}
