/*
 * Bag data for a shoot. DefaultValueHandling.Ignore leaves RequestedBag out of serialized JSON
 * when it is 0, and ActualBag when it is null.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class BagDto
    {
        [JsonProperty(PropertyName = "requestedBag", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int RequestedBag { get; set; }

        [JsonProperty(PropertyName = "actualBag", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public ActualBagDto ActualBag { get; set; }
    }
}
