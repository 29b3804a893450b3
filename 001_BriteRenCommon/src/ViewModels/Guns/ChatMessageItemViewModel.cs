/*
 * Presents a SendBird user message as a text chat item: the base class receives the sender's user
 * id and the display flags, and the constructor copies the message text into the bindable Message
 * property.
 */
using SendBird;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels.Guns
{
    public class ChatMessageItemViewModel : BaseChatMessageItemViewModel
    {
        #region Properties

        private string _message;
        public string Message
        {
            get { return _message; }
            set => SetProperty(ref _message, value);
        }

        #endregion

        public ChatMessageItemViewModel(UserMessage message, bool isCurrentUser, bool lastItem, CloudinaryOptions options, bool isSyndicateChat, Gun gun)
            : base(message, message.Sender.UserId, isCurrentUser, lastItem, options, isSyndicateChat, gun)
        {
            Message = message.Message;
        }

    }
}
