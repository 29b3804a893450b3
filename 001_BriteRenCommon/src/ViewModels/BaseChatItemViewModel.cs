/*
 * Turns a SendBird group channel into the text a chat list row shows. Setting Channel copies the
 * unread state, the last message time, the sender nickname and the message text into fields. It
 * then raises change notices for the computed properties that read those fields. When the channel
 * has no last message, the row falls back to the new-chat text passed to the constructor and the
 * new-gun resource.
 */
using SendBird;
using BriteRen.Common.Helpers;
using BriteRen.Common.Resources;

namespace BriteRen.Common.ViewModels
{
  public class BaseChatItemViewModel : BaseItemViewModel
  { 
    private string _newChatMessage;
    private string _gunNickname;
    private string _lastMessage;


    private GroupChannel _channel;
    public GroupChannel Channel
    {
      get => _channel;
      set
      {
        SetProperty(ref _channel, value);
        
        // A null channel gives a null comparison, which is false, so HasUnreadMessages becomes
        // false.
        HasUnreadMessages = _channel?.UnreadMessageCount > 0;
        
        if (_channel?.LastMessage != null)
        {
          HasLastMessage = true;
          MessageReceivedAt = _channel.LastMessage.CreatedAt;
          if (_channel.LastMessage is UserMessage userMessage)
          {
            _lastMessage = userMessage.Message;
            _gunNickname = userMessage.Sender.Nickname;
          }
          else if (_channel.LastMessage is FileMessage fileMessage)
          {
            // File messages carry no text, so a fixed resource stands in, and Message then reads
            // as the nickname, a colon and that resource.
            _lastMessage = StringResources.SentMediaFile;
            _gunNickname = fileMessage.Sender.Nickname;
          }
        
          // The nickname and text are written straight into fields, so these notices are what make
          // bound views refresh the derived strings.
          RaisePropertyChanged(() => LastMessageReceivedAt);
          RaisePropertyChanged(() => NewChat);
          RaisePropertyChanged(() => Message);
        }
      }
    }

    private bool _hasLastMessage;
    public bool HasLastMessage
    {
      get => _hasLastMessage;
      set => SetProperty(ref _hasLastMessage, value);
    }

    private long _messageReceivedAt;
    public long MessageReceivedAt
    {
      get => _messageReceivedAt;
      set => SetProperty(ref _messageReceivedAt, value);
    }

    private bool _hasUnreadMessages;
    public bool HasUnreadMessages
    {
      get => _hasUnreadMessages;
      set => SetProperty(ref _hasUnreadMessages, value);
    }

    public string LastMessageReceivedAt => HasLastMessage
      ? DateTimeHelper.LengthOfTimeSinceMilliseconds(MessageReceivedAt)
      : _newChatMessage;

    public bool NewChat => !HasLastMessage;

    public string Message => !HasLastMessage
      ? StringResources.NewGunMessage
      : $"{_gunNickname}: {_lastMessage}";

    public BaseChatItemViewModel(GroupChannel channel, string newChatMessage)
    {
      _newChatMessage = newChatMessage;
      Channel = channel;
      HasUnreadMessages = Channel?.UnreadMessageCount > 0;
    }
  }
}
