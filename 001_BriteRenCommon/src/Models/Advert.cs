/*
 * Holds an advert's read-only data as an IExploreItem, all of it set once through the constructor.
 */
using System.Collections.Generic;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// An advert shown among the explore items; it links out to AdvertExternalLink.
    /// </summary>
    public class Advert : IExploreItem
    {
        public string Id { get; }
        public string Title { get; }
        public string Description { get; }
        public string CoverImage { get; }
        /// <summary>
        /// The collection is stored by reference, so later changes to the caller's collection show
        /// through here.
        /// </summary>
        public ICollection<string> Images { get; }
        public string AdvertExternalLink { get; }

        /// <summary>
        /// Every argument is stored as given with no checks, so any of them may be null.
        /// </summary>
        public Advert(string id, string title, string description, string coverImage, ICollection<string> images,
            string advertExternalLink)
        {
            Id = id;
            Title = title;
            Description = description;
            CoverImage = coverImage;
            Images = images;
            AdvertExternalLink = advertExternalLink;
        }
    }
}
