/*
 * Messenger payload carrying a bag size number from its sender to subscribers.
 */
using MvvmCross.Plugins.Messenger;

namespace BriteRen.Common.Messages
{
    public class BagSizeMessage : MvxMessage
    {
        public int BagSize { get; }

        public BagSizeMessage(object sender, int bagSize) : base(sender)
        {
            BagSize = bagSize;
        }
    }
}
