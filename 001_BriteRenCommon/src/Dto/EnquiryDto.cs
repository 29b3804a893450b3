/*
 * Enquiry about a location, serialized with an explicit camelCase key on every property.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class EnquiryDto
    {
        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("locationId")]
        public string LocationId { get; set; }

        /// <summary>
        /// The bag size bounds are strings here, whereas LocationDto holds its bag range as
        /// integers.
        /// </summary>
        [JsonProperty("bagSizeMin")]
        public string BagSizeMin { get; set; }

        [JsonProperty("bagSizeMax")]
        public string BagSizeMax { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        /// <summary>
        /// Nested object carrying the none, phone and email flags.
        /// </summary>
        [JsonProperty("contactPreferences")]
        public EnquiryContactPreferenceDto ContactPreferences { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }
    }
}
