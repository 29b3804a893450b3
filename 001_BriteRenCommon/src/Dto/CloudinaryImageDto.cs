/*
 * Upload result from Cloudinary. "public_id" maps to PublicID, while Url and Bytes bind by name.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class CloudinaryImageDto
    {
        public string Url { get; set; }

        [JsonProperty("public_id")]
        public string PublicID { get; set; }

        public int Bytes { get; set; }
    }
}
