// Stands in for the SendBird chat SDK: loads a channel's message history from the chat server.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SendBird
{
    public class PreviousMessageListQuery
    {
        private readonly GroupChannel _channel;
        private long _oldest = long.MaxValue;

        internal PreviousMessageListQuery(GroupChannel channel)
        {
            _channel = channel;
        }

        /// <summary>
        /// Each call loads up to limit messages older than those loaded before; reverse gives the
        /// newest first.
        /// </summary>
        public void Load(int limit, bool reverse, Action<List<BaseMessage>, SendBirdException> handler)
        {
            SendBirdClient.Call(async () =>
            {
                var messages = await _channel.LoadMessagesAsync(_oldest, limit, 0, reverse);
                if (messages.Count > 0)
                {
                    _oldest = messages.Min(m => m.CreatedAt);
                }
                return messages;
            }, handler);
        }
    }

    public class MessageListQuery
    {
        private readonly GroupChannel _channel;

        internal MessageListQuery(GroupChannel channel)
        {
            _channel = channel;
        }

        /// <summary>
        /// Loads up to prevLimit messages before timestamp and nextLimit from it on.
        /// </summary>
        public void Load(long timestamp, int prevLimit, int nextLimit, bool reverse, Action<List<BaseMessage>, SendBirdException> handler)
        {
            SendBirdClient.Call(() => _channel.LoadMessagesAsync(timestamp, prevLimit, nextLimit, reverse), handler);
        }
    }
}
