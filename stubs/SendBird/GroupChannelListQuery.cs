// Stands in for the SendBird chat SDK: pages through the connected user's group channels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace SendBird
{
    public class GroupChannelListQuery
    {
        private readonly string _userId;
        private int _offset;

        internal GroupChannelListQuery(string userId)
        {
            _userId = userId;
        }

        public bool IncludeEmpty { get; set; }
        public int Limit { get; set; } = 20;

        /// <summary>
        /// Loads the next page, most recently active channels first; gives an empty list when done
        /// or on error.
        /// </summary>
        public void Next(Action<List<GroupChannel>, SendBirdException> handler)
        {
            SendBirdClient.Call(async () =>
            {
                var query = $"limit={Limit}&offset={_offset}&show_empty={(IncludeEmpty ? "true" : "false")}";
                var json = await SendBirdClient.SendAsync(HttpMethod.Get, $"users/{SendBirdClient.Escape(_userId)}/my_group_channels?{query}", null);
                var channels = json["channels"].Select(GroupChannel.FromJson).ToList();
                _offset += channels.Count;
                return channels;
            }, (channels, e) => handler?.Invoke(channels ?? new List<GroupChannel>(), e));
        }
    }
}
