/*
 * Payload-free messenger signal asking subscribers to reload their data.
 */
using MvvmCross.Plugins.Messenger;

namespace BriteRen.Common.Messages
{
    public class ReloadDataMessage : MvxMessage
    {
        public ReloadDataMessage(object sender) : base(sender)
        {
        }
    }
}
