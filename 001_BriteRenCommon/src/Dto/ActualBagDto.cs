/*
 * JSON shape of the actual bag: a list of quarry entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class ActualBagDto
    {
        [JsonProperty("quarry")]
        public List<QuarryDto> Quarry { get; set; }
    }
}
