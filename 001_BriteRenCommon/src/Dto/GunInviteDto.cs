/*
 * Gun invitation entry with an id, email, phone number and organiser flag, using camelCase JSON
 * keys.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class GunInviteDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("organiser")]
        public bool Organiser { get; set; }
    }
}
