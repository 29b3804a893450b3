/*
 * Request body for arranging a shoot event, with an explicit camelCase JSON key on every property.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class ArrangeEventDto
    {
        [JsonProperty("locationId")]
        public string LocationID { get; set; }

        [JsonProperty("organiserId")]
        public string OrganiserID { get; set; }

        [JsonProperty("bag")]
        public BagRequestDto Bag { get; set; }

        /// <summary>
        /// Guns holds identifiers as plain strings, not GunDto objects.
        /// </summary>
        [JsonProperty("guns")]
        public List<string> Guns { get; set; }

        /// <summary>
        /// Date is carried as a raw long, and nothing here converts it to or from DateTime.
        /// </summary>
        [JsonProperty("date")]
        public long Date { get; set; }

        [JsonProperty("customMessage")]
        public string CustomMessage { get; set; }

        [JsonProperty("privateEventLocation")]
        public string PrivateEventLocation { get; set; }

        [JsonProperty("birds")]
        public List<QuarryDto> Birds { get; set; }

        [JsonProperty("privateEventPostcode")]
        public string PrivateEventPostcode { get; set; }
    }
}
