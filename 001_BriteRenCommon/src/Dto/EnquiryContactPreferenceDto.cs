/*
 * Contact preference flags bound to the JSON keys "none", "phone" and "email". EnquiryDto uses
 * this class.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
        public class EnquiryContactPreferenceDto
        {
            [JsonProperty("none")]
            public bool NoPreference { get; set; }

            [JsonProperty("phone")]
            public bool Phone { get; set; }

            [JsonProperty("email")]
            public bool Email { get; set; }
        }
}
