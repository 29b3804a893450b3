/*
 * Payload-free messenger signal telling subscribers to close a view model.
 */
using MvvmCross.Plugins.Messenger;

namespace BriteRen.Common.Messages
{
    public class CloseViewModelMessage : MvxMessage
    {
        public CloseViewModelMessage(object sender) : base(sender)
        {
        }
    }
}
