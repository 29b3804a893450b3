using System;
using System.Collections.Generic;
using SendBird;

namespace BriteRen.Common.EventArguments
{
    /// <summary>
    /// Carries whatever a chat event has: a changed channel, the channel list, a joined or left
    /// user, or the unread count. The parameterless form only signals the event.
    /// </summary>
    public class ChatEventArguments : EventArgs
    {
        public BaseChannel UpdatedChannel { get; }
        public GroupChannel GroupChannel { get; }
        public List<GroupChannel> GroupChannels { get; }
        public User User { get; }
        public bool UserLeftChannel { get; }
        public int UnreadMessageCount { get; }

        public ChatEventArguments()
        {
        }

        public ChatEventArguments(BaseChannel updatedChannel)
        {
            UpdatedChannel = updatedChannel;
            GroupChannel = updatedChannel as GroupChannel;
        }

        public ChatEventArguments(GroupChannel groupChannel, User user, bool userLeftChannel)
        {
            GroupChannel = groupChannel;
            User = user;
            UserLeftChannel = userLeftChannel;
        }

        public ChatEventArguments(List<GroupChannel> groupChannels)
        {
            GroupChannels = groupChannels;
        }

        public ChatEventArguments(int unreadMessageCount)
        {
            UnreadMessageCount = unreadMessageCount;
        }
    }
}
