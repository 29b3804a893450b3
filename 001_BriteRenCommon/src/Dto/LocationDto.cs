/*
 * Location data from JSON, including bag range, quarry, coordinates and visiting guns. Id, Title,
 * Description, CoverImage and Images match IExploreItem's members by name and type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BriteRen.Common.Models;

namespace BriteRen.Common.Dto
{
    public class LocationDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        /// <summary>
        /// JSON "name" fills Title, and further down "fileList" fills Images.
        /// </summary>
        [JsonProperty("name")]
        public string Title { get; set; }

        public string Description { get; set; }

        public string CoverImage { get; set; }

        public string Address { get; set; }

        public string Postcode { get; set; }

        /// <summary>
        /// BagRangeMin and BagRangeMax are integers, unlike the string bounds in EnquiryDto.
        /// </summary>
        public int BagRangeMin { get; set; }

        public int BagRangeMax { get; set; }

        [JsonProperty("fileList")]
        public ICollection<string> Images { get; set; }

        public ICollection<QuarryDto> Quarry { get; set; }

        public CoordinatesDto Coordinates { get; set; }

        public bool Featured { get; set; }

        public LastVisitedEventDto LastVisitedEvent { get; set; }

        public ICollection<GunDto> GunsVisitedLocation { get; set; }
    }
}
