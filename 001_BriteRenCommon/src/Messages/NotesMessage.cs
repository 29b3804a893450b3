/*
 * Messenger payload carrying a single user note from sender to subscribers.
 */
using MvvmCross.Plugins.Messenger;
using BriteRen.Common.Models;

namespace BriteRen.Common.Messages
{
    public class NotesMessage : MvxMessage
    {
        public Note UserNote { get; }

        public NotesMessage(object sender, Note userNote) : base(sender)
        {
            UserNote = userNote;
        }
    }
}
