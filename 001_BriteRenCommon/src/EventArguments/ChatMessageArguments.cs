/*
 * Event data that pairs a SendBird chat message with a channel; both are set once and cannot
 * change afterwards.
 */
using System;
using SendBird;

namespace BriteRen.Common.EventArguments
{
    public class ChatMessageArguments : EventArgs
    {
        public BaseMessage Message { get; }
        public BaseChannel Channel { get; }

        public ChatMessageArguments(BaseMessage message, BaseChannel channel)
        {
            Message = message;
            Channel = channel;
        }
    }
}
