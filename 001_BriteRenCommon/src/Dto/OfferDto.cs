/*
 * Offer data where "_id" maps to Id and ExpiryDate is a raw long timestamp. Title, description,
 * cover image and external link bind by name.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class OfferDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string CoverImage { get; set; }

        public string OfferExternalLink { get; set; }

        public long ExpiryDate { get; set; }
    }
}
