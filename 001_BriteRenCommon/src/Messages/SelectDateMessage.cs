/*
 * Messenger payload carrying a date to subscribers; the date may be null.
 */
using MvvmCross.Plugins.Messenger;
using System;

namespace BriteRen.Common.Messages
{
    public class SelectDateMessage : MvxMessage
    {

        public DateTime? Date { get; }

        public SelectDateMessage(object sender, DateTime? date) : base(sender)
        {
            Date = date;
        }
    }
}
