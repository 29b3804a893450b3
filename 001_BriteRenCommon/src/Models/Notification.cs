using BriteRen.Common.Enum;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// An alert for the user; depending on its type it carries the shoot or syndicate it is about.
    /// </summary>
    public class Notification
    {
        public string Id { get; }
        public AlertType NotificationType { get; }
        public string Message { get; }
        public Gun Sender { get; }
        public Shoot ShootEvent { get; }
        public Syndicate Syndicate { get; }
        public string CustomMessage { get; }
        public bool Read { get; }

        /// <summary>
        /// The location of the shoot the notification is about.
        /// </summary>
        public Location InviteLocation => ShootEvent?.Location;

        public Notification(string id, AlertType notificationType, string message, Gun sender, Shoot shootEvent,
            Syndicate syndicate, string customMessage, bool read)
        {
            Id = id;
            NotificationType = notificationType;
            Message = message;
            Sender = sender;
            ShootEvent = shootEvent;
            Syndicate = syndicate;
            CustomMessage = customMessage;
            Read = read;
        }
    }
}
