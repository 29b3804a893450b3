/*
 * Contact data read from JSON with camelCase keys, where "_id" maps to Id.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class ContactDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// JsonIgnore keeps ContactAdded out of JSON in both directions, so it holds only local
        /// state and is false after deserialization.
        /// </summary>
        [JsonIgnore] public bool ContactAdded { get; set; }
    }
}
