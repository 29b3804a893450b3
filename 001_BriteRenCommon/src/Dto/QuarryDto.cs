/*
 * A quarry type with its id, name and actual count. ActualCount stays 0 when the key is absent.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class QuarryDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("actualCount")]
        public int ActualCount { get; set; }
    }
}
