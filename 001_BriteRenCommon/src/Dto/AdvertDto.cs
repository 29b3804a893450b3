/*
 * Advert data read from JSON. Only Id is renamed, from "_id", and the other properties bind by
 * their own names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class AdvertDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public string CoverImage { get; set; }

        public ICollection<string> Images { get; set; }

        public string AdvertExternalLink { get; set; }
    }
}
