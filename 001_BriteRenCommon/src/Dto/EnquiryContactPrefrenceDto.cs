/*
 * Same JSON keys as EnquiryContactPreferenceDto, under a different class name and property name.
 * EnquiryDto does not use it.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class EnquiryContactPrefrenceDto
    {
        [JsonProperty("none")]
        public bool NoPrefrence { get; set; }

        [JsonProperty("phone")]
        public bool Phone { get; set; }

        [JsonProperty("email")]
        public bool Email { get; set; }
    }
}
