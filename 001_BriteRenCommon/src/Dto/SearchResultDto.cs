/*
 * Search page holding guns, locations and shoots, with a count and offset. Shoots arrive under the
 * key "privateEvents".
 */
using BriteRen.Common.Dto;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace BriteRen.Common.Dto
{
    public class SearchResultDto
    {
        public int Count { get; set; }
        public int Offset { get; set; }
        public ICollection<GunDto> Guns { get; set; }
        public ICollection<LocationDto> Locations { get; set; }

        [JsonProperty("privateEvents")]
        public ICollection<ShootDto> Shoots { get; set; }
    }
}
