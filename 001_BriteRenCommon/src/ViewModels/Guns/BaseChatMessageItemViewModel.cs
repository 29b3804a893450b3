/*
 * Wraps one SendBird chat message for display, holding its sender, timestamp, layout flags and
 * read-receipt state, and builds the footer text shown under the message. The setters of Sender,
 * TimeStamp, IsLastItemOfType, SeenBy and SeenByEveryone also raise the derived strings that
 * depend on them, so bound views refresh GunName and FooterMessage. The footer chooses between a
 * "sent at" timestamp and seen text. That choice depends on whether the message is the current
 * user's, whether everyone has seen it, and whether the chat is a syndicate chat. The constructor
 * stores _options and _isSyndicateChat before any setter runs, because the derived getters read
 * them.
 */
using System;
using SendBird;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;

namespace BriteRen.Common.ViewModels.Guns
{
    public class BaseChatMessageItemViewModel : BaseItemViewModel
    {
        CloudinaryOptions _options;
        /// <summary>
        /// Fixed at construction; in a syndicate chat the footer shows a seen count or "seen by
        /// everyone", otherwise a plain "seen" or the timestamp.
        /// </summary>
        bool _isSyndicateChat;

        public BaseMessage Message { get; }

        Gun _sender;
        public Gun Sender
        {
            get => _sender;
            set
            {
                SetProperty(ref _sender, value);
                RaisePropertyChanged(() => GunName);
            }
        }

        public string GunName => Sender.GunName;

        long _timestamp;
        public long TimeStamp
        {
            get => _timestamp;
            set
            {
                SetProperty(ref _timestamp, value);
                RaisePropertyChanged(() => TimestampMessage);
            }
        }

        bool _isCurrentUser;
        public virtual bool IsCurrentUser
        {
            get => _isCurrentUser;
            set => SetProperty(ref _isCurrentUser, value);
        }

        string _avatarImage;
        public virtual string AvatarImage
        {
            // The stored value is converted on every read with the constructor's Cloudinary
            // options, with the bundled empty-profile image passed as the default.
            get => _avatarImage.ToCloudinaryUrlWithDefaultImage("res:empty_profile.png", _options);
            set => SetProperty(ref _avatarImage, value);
        }

        bool _isFirstItemOfType;
        public virtual bool IsFirstItemOfType
        {
            get => _isFirstItemOfType;
            set => SetProperty(ref _isFirstItemOfType, value);
        }

        bool _isLastItemOfType;
        public virtual bool IsLastItemOfType
        {
            get => _isLastItemOfType;
            set
            {
                SetProperty(ref _isLastItemOfType, value);
                RaisePropertyChanged(() => FooterMessage);
            }

        }

        string _senderID;
        public virtual string SenderID
        {
            get => _senderID;
            set => SetProperty(ref _senderID, value);
        }

        int _seenBy;
        public int SeenBy
        {
            get => _seenBy;
            set
            {
                SetProperty(ref _seenBy, value);
                RaisePropertyChanged(() => FooterMessage);
            }
        }

        bool _seenByEveryone;
        public bool SeenByEveryone
        {
            get => _seenByEveryone;
            set
            {
                SetProperty(ref _seenByEveryone, value, broadcast: true);
                RaisePropertyChanged(() => FooterMessage);
            }
        }

        DateTime _dateTimeStamp => DateTimeHelper.UnixTimeStampToDateTime(TimeStamp, true);
        /// <summary>
        /// The current user's variant lower-cases the SentAt resource, so the same time reads with
        /// a capital for other senders and lower-case for the user's own messages.
        /// </summary>
        string TimestampMessage => $"{(_isCurrentUser ? StringResources.SentAt.ToLower() : StringResources.SentAt)} {GetDateFromTimeStamp()}";
        string SeenByEveryoneMessage => _isSyndicateChat ? StringResources.SeenByEveryone : StringResources.Seen;
        /// <summary>
        /// In a syndicate chat SeenBy is formatted into the resource, so SeenBy = 3 fills its
        /// placeholder with 3; outside syndicate chats an unseen message falls back to the
        /// timestamp text.
        /// </summary>
        string UnseenByMessage => _isSyndicateChat ? string.Format(StringResources.SeenBy, SeenBy) : TimestampMessage;
        string SeenByMessage => SeenByEveryone ? SeenByEveryoneMessage : UnseenByMessage;

        /// <summary>
        /// Traces: current user, not seen by everyone, not syndicate gives TimestampMessage;
        /// current user, seen by everyone, syndicate gives SeenByEveryone; any other sender always
        /// gets TimestampMessage.
        /// </summary>
        public string FooterMessage => _isCurrentUser ? SeenByMessage : TimestampMessage;

        public BaseChatMessageItemViewModel(BaseMessage message, string senderID, bool isCurrentUser, bool lastItem, CloudinaryOptions options, bool isSyndicateChat, Gun gun)
        {
            _options = options;
            _isSyndicateChat = isSyndicateChat;
            Message = message;

            // IsCurrentUser is set before TimeStamp because the TimeStamp setter raises
            // TimestampMessage, which reads _isCurrentUser.
            IsCurrentUser = isCurrentUser;
            TimeStamp = message.CreatedAt;
            IsLastItemOfType = lastItem;
            SenderID = senderID;

            Sender = gun;
        }

        string GetDateFromTimeStamp()
        {
            // When DateTimeHelper.DateBefore (third argument false) reports the message time as
            // before now, the full date and time are shown; otherwise only the short time.
            if (DateTimeHelper.DateBefore(_dateTimeStamp, DateTime.Now, false))
            {
                return _dateTimeStamp.ToString("MM/dd/yyyy h:mm tt");
            }
            return _dateTimeStamp.ToShortTimeString();
        }
    }
}
