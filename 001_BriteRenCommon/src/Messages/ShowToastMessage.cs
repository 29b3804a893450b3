/*
 * Messenger payload carrying a flag about showing a toast, exposed as IsShowingToast.
 */
using MvvmCross.Plugins.Messenger;

namespace BriteRen.Common.Messages
{
    public class ShowToastMessage : MvxMessage
    {
        public bool IsShowingToast;

        public ShowToastMessage(object sender, bool showMessage) : base(sender)
        {
            IsShowingToast = showMessage;
        }
    }
}
