/*
 * Syndicate with a name, chat URL and member guns, where "_id" maps to Id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class SyndicateDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        public string Name { get; set; }
        public string ChatUrl { get; set; }
        public ICollection<GunDto> Guns { get; set; }
    }
}
