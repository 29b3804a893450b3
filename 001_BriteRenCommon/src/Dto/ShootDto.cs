/*
 * Shoot event from JSON, where "_id" maps to Id. Date, status, bag, location, guns, images, notes
 * and birds bind by name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BriteRen.Common.Enum;

namespace BriteRen.Common.Dto
{
    public class ShootDto
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        public long Date { get; set; }

        /// <summary>
        /// Status is a per-shoot ShootStatus, while each GunDto carries its own
        /// ShootInvitationStatus.
        /// </summary>
        public ShootStatus Status { get; set; }

        public BagDto Bag { get; set; }

        public LocationDto Location { get; set; }
        public ICollection<GunDto> Guns { get; set; }
        public List<ImageDto> Images { get; set; }
        public ICollection<NoteDto> Notes { get; set; }

        public string PrivateEventLocation { get; set; }

        public List<QuarryDto> Birds { get; set; }
    }
}
