/*
 * Image record from JSON with renamed keys: "ownerId" maps to ImageOwner and "imageUploader" maps
 * to UploadedBy.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class ImageDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        public string Url { get; set; }

        [JsonProperty("ownerId")]
        public string ImageOwner { get; set; }

        /// <summary>
        /// The "status" key holds a list of per-gun hidden flags, not a single state.
        /// </summary>
        [JsonProperty("status")]
        public ICollection<ImageStateDto> ImageStates { get; set; }

        [JsonProperty("imageUploader")]
        public string UploadedBy { get; set; }

        [JsonProperty("eventId")]
        public string EventId { get; set; }
    }
}
