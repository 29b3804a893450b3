/*
 * Request-side bag holding only the requested count, which is always written.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class BagRequestDto
    {
        [JsonProperty("requestedBag")]
        public int RequestedBag { get; set; }
    }
}
