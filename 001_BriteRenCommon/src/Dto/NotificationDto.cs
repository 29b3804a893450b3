/*
 * Notification read from JSON. "_id" maps to Id and "event" maps to ShootEvent, alongside the
 * sender, syndicate, creation date and read flag.
 */
using Newtonsoft.Json;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;

namespace BriteRen.Common.Dto
{
    public class NotificationDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        /// <summary>
        /// Json.NET reads AlertType either from its integer value, 0 for GunInvite through 5 for
        /// ShootCancelled, or from the member name.
        /// </summary>
        [JsonProperty("notificationType")]
        public AlertType NotificationType { get; set; }

        public string Message { get; set; }
        public GunDto Sender { get; set; }

        [JsonProperty("event")]
        public ShootDto ShootEvent { get; set; }

        public SyndicateDto Syndicate { get; set; }

        public string CustomMessage { get; set; }

        public long CreationDate { get; set; }

        public bool Read { get; set; }
    }
}
