/*
 * Messenger payload telling subscribers whether a photo button should be shown.
 */
using MvvmCross.Plugins.Messenger;

namespace BriteRen.Common.Messages
{
    public class TogglePhotoButtonMessage : MvxMessage
    {
        public bool ShowButton { get; }

        public TogglePhotoButtonMessage(object sender, bool showButton) : base(sender)
        {
            ShowButton = showButton;
        }
    }
}
