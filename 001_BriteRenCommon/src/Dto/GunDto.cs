/*
 * A gun as sent in JSON. Identity and contact fields use explicit camelCase keys, and "_id" maps
 * to Id.
 */
using Newtonsoft.Json;
using BriteRen.Common.Enum;

namespace BriteRen.Common.Dto
{
    public class GunDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phoneNumber")]
        public  string PhoneNumber { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        /// <summary>
        /// Organiser, Accepted and Status have no attribute, so Json.NET binds them by property
        /// name. By default it writes the two enums as their underlying integers.
        /// </summary>
        public bool Organiser { get; set; }

        [JsonProperty("gunLicence")]
        public string GunLicence { get; set; }

        public GunConnected Accepted { get; set; }

        public ShootInvitationStatus Status { get; set; }
    }
}
